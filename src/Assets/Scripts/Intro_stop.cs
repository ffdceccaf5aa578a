using UnityEngine;

public class Intro_stop : StateMachineBehaviour
{
    /// <summary>
    /// Sets the static flag that Map.Update polls to start level one.
    /// </summary>
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) //ивент срабатывает при выходе из интро
    {
        Map.Intro_start = true;
    }
}
