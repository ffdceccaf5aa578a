using UnityEngine;

public class Sound_val : MonoBehaviour
{

    /// <summary>
    /// Copies the static Map.Sound to this source every frame, so changes apply at once.
    /// </summary>
    public void Update()//изменяет значение фона от переменной
    {
        GetComponent<AudioSource>().volume = Map.Sound;
    }
}
