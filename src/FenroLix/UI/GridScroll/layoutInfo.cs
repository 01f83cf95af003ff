/*
 * Bundles the alignment, cell counts, cell size, spacing and padding that a page's edge-offset
 * calculation reads.
 */
using UnityEngine;

namespace FenroLix.UI.GridScroll
{
    public class layoutInfo
    {
        public TextAnchor childAlignment;

        public IntVector2 cellCount;
        public Vector2 cellSize;
        public Vector2 spacing;
        public RectOffset padding;
    }

}
