// Stand-in for UnityEngine.Rendering: the SortingGroup's order, which nothing draws.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
