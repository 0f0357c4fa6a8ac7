// Stand-in for the Unity engine's Canvas (namespace UnityEngine, as in the engine): a holder for the
// sorting settings the game changes; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        int m_SortingOrder;
        int m_SortingLayerID;
        bool m_OverrideSorting;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        // Nothing to lay out headless.
        public static void ForceUpdateCanvases()
        {
        }
    }
}
