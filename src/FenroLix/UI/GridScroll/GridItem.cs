/*
 * Lets a grid cell remember its slot within its page, and gives the page a way to place the cell's
 * RectTransform by its anchors and by edge insets.
 */
using UnityEngine;

namespace FenroLix.UI.GridScroll
{
    public class GridItem : MonoBehaviour
    {
        [HideInInspector]
        public int indexInPage;

        GridPage parentPage;

        RectTransform m_itemRectTrans;
        /// <summary>
        /// Looked up on first use and then cached.
        /// </summary>
        RectTransform itemRectTrans
        {
            get
            {
                if (!m_itemRectTrans)
                {
                    m_itemRectTrans = gameObject.GetComponent<RectTransform>();
                }
                return m_itemRectTrans;
            }
        }

        public void Init(int index, GridPage page)
        {
            indexInPage = index;
            parentPage = page;
        }

        /// <summary>
        /// Sets position and size along one axis, measured from the given parent edge; the page
        /// calls it once per axis.
        /// </summary>
        public void SetRectTransformAnchors(RectTransform.Edge edge, float inset, float size)
        {
            itemRectTrans.SetInsetAndSizeFromParentEdge(edge, inset, size);
        }

        public void SetAnchor(Vector2 anchorMin, Vector2 anchorMax)
        {
            itemRectTrans.anchorMin = anchorMin;
            itemRectTrans.anchorMax = anchorMax;
        }

        public void Clear()
        {

        }

    }
}
