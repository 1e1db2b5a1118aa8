// Stand-in for UnityEngine.UI and UnityEngine.Events: Canvas, Image, Text and Button keep their
// state; a Button's onClick holds the persistent calls the scene wires (cloned with the prefab,
// pointing at the clone's scripts) and the listeners scripts add at run time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        /// <summary>An object, or an int, float, string or bool, as the inspector allows.</summary>
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        /// <summary>What the editor's inspector would wire: a method of a script, with an optional object argument.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }
        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToList())
            {
                if (call.target != null && call.target is MonoBehaviour mb)
                    Engine.Send(mb, call.methodName, call.argument == null ? new object[0] : new[] { call.argument });
            }
            foreach (Action a in listeners.ToList()) a();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        /// <summary>A player's click: only an interactable, active and enabled button answers.</summary>
        public void Click()
        {
            if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }
}
