// Заглушка движка Unity (не сам Unity): аниматор, звук, текст, клавиатура
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            if (!gameObject.activeInHierarchy || GetBool(name) == value)
                return;
            parameters[name] = value;
            Engine.Log($"{gameObject.name} {name} = {value}");
        }

        /// <summary>
        /// In Unity, a transition that uses a trigger resets it; here the trigger only drops when
        /// the animator is cleared.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);//ждёт, пока аниматор не сброшен

        internal void Clear() => parameters.Clear();
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        float end;

        public bool isPlaying => clip != null && Time.time < end;

        public void Play()
        {
            if (clip == null)
                return;
            end = Time.time + clip.length;
            Engine.Log($"{gameObject.name} plays {clip.name}");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.InputSystem
{
    public class KeyControl
    {
        public bool isPressed;
    }

    public class Keyboard
    {
        public static Keyboard current = new Keyboard();
        public KeyControl aKey = new KeyControl(), dKey = new KeyControl(), eKey = new KeyControl(), fKey = new KeyControl();
        public KeyControl leftArrowKey = new KeyControl(), rightArrowKey = new KeyControl();
        public KeyControl digit0Key = new KeyControl(), digit1Key = new KeyControl(), digit2Key = new KeyControl();
        public KeyControl digit3Key = new KeyControl(), digit4Key = new KeyControl(), digit5Key = new KeyControl();
    }
}

namespace UnityEngine.Scripting
{
    public class PreserveAttribute : System.Attribute
    {
    }
}
