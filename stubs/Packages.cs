// Stand-in for the Unity engine and the Unity packages that the scripts name, not the engine: scene loading,
// UnityEvent, the Input System's actions and TextMeshPro's text. Namespaces that the scripts only name in a using
// line get one internal placeholder type.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private static readonly List<InputAction> enabled = new List<InputAction>();
        private readonly string binding;

        /// <summary>
        /// The name is dropped in this stub; an Input System action keeps it as its name.
        /// </summary>
        public InputAction(string name = null, string binding = null)
        {
            this.binding = binding;
        }

        public event Action<CallbackContext> performed;

        public void Enable()
        {
            if (!enabled.Contains(this))
            {
                enabled.Add(this);
            }
        }

        public void Disable() => enabled.Remove(this);

        /// <summary>
        /// Only a "&lt;Mouse&gt;/delta" binding yields a value in this stub, the mouse delta; every
        /// other binding reads as default, where the Input System reads its bound control.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct =>
            binding == "<Mouse>/delta" ? (TValue)(object)Input.mouseDelta : default;

        /// <summary>
        /// A button action bound to a key is performed when that key goes down.
        /// </summary>
        internal static void Perform()
        {
            foreach (InputAction action in enabled.ToArray())
            {
                string control = action.binding.Substring(action.binding.IndexOf('/') + 1);
                if (action.binding.StartsWith("<Keyboard>/") && Enum.TryParse(control, true, out KeyCode key) && Input.GetKeyDown(key))
                {
                    action.performed?.Invoke(new CallbackContext());
                }
            }
        }

        public struct CallbackContext
        {
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace Unity.Mathematics
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Windows
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.VFX
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.UIElements
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.XR
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.UI
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal static class Placeholder
    {
    }
}
