// Stand-in for UnityEngine.EventSystems: the one question the game asks, whether the pointer is
// over a UI element; the host answers it while it clicks a UI button.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        internal static bool pointerOverUI;
        static EventSystem shared;
        public static EventSystem current { get { return shared ??= new EventSystem(); } }
        public bool IsPointerOverGameObject() { return pointerOverUI; }
    }
}
