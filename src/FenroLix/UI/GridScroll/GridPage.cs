/*
 * Holds one page of a paged grid. Its items live under a child object that is created on first use
 * and stretched over the page, and the page places them in cells row by row. The owning scroll
 * creates each page, passes items in through CreateItem, and during layout calls UpdatePageSize
 * before UpdatePageLayout, because the centred alignments read the page size that the first call
 * stores. Clear returns every item to the scroll's pool and then destroys the page object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenroLix.UI.GridScroll
{
    public class GridPage : MonoBehaviour
    {
        RectTransform m_pageRectTrans;
        RectTransform pageRectTrans
        {
            get
            {
                if (!m_pageRectTrans)
                {
                    m_pageRectTrans = gameObject.GetComponent<RectTransform>();
                }
                return m_pageRectTrans;
            }
        }

        GridScroll parentScroll;
        Vector2 pageSize;

        Transform m_itemParent;
        /// <summary>
        /// Created on first access as a child stretched to the page's full rect with zero offsets,
        /// so ShowPage can hide or show all items at once while the page object itself stays
        /// active.
        /// </summary>
        Transform itemParent
        {
            get
            {
                if (!m_itemParent)
                {
                    GameObject itemParentGO = new GameObject("itemParent");
                    RectTransform rectTrans = itemParentGO.AddComponent<RectTransform>();
                    m_itemParent = itemParentGO.transform;
                    m_itemParent.SetParent(transform, false);
                    rectTrans.localScale = Vector3.one;
                    rectTrans.anchorMin = Vector2.zero;
                    rectTrans.anchorMax = Vector2.one;
                    rectTrans.offsetMin = Vector2.zero;
                    rectTrans.offsetMax = Vector2.zero;
                }
                return m_itemParent;
            }
        }

        public int pageIndex;

        /// <summary>
        /// The order of this list decides which cell each item fills in UpdatePageLayout.
        /// </summary>
        List<GridItem> gridItemList = new List<GridItem>();

        layoutInfo layoutInfo = new layoutInfo();

        public void Init(int pageIndex, GridScroll parentScroll)
        {
            this.pageIndex = pageIndex;
            this.parentScroll = parentScroll;
        }

        /// <summary>
        /// Toggles only the item holder, not the page itself; the check skips SetActive when the
        /// state already matches.
        /// </summary>
        public void ShowPage(bool yn)
        {
            if (itemParent.gameObject.activeSelf != yn)
            {
                itemParent.gameObject.SetActive(yn);
            }
        }

        /// <summary>
        /// Reparents the object without keeping its world position, names it after the current item
        /// count and registers it. itemGo must already carry a GridItem, which GetItemfromPool adds
        /// to every fresh clone.
        /// </summary>
        public GridItem CreateItem(GameObject itemGo)
        {
            itemGo.transform.SetParent(itemParent,false);
            itemGo.name = "item" + gridItemList.Count;
            GridItem gridItem = itemGo.GetComponent<GridItem>();
            gridItem.Init(gridItemList.Count, this);
            gridItemList.Add(gridItem);
            return gridItem;
        }

        /// <summary>
        /// An index at or past the count is ignored, while a negative one reaches RemoveAt, which
        /// throws. Later items shift down in the list but keep the indexInPage they were given.
        /// </summary>
        public void RemoveItem(int index)
        {
            if (index < gridItemList.Count)
            {
                gridItemList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Walks backwards, sending each item to the scroll's pool before the list is emptied.
        /// Destroy removes the page at the end of the frame, and the cached RectTransform reference
        /// is dropped.
        /// </summary>
        public void Clear()
        {
            for (int i = gridItemList.Count - 1; i >= 0; i--)
            {
                parentScroll.RecycleItemToPool(gridItemList[i].gameObject);
                gridItemList[i].Clear();
            }
            gridItemList.Clear();
            Destroy(gameObject);
            m_pageRectTrans = null;
        }

        /// <summary>
        /// Stores the size for GetEdgeInfo, then places page n at n page widths from the parent's
        /// left edge, at full width and height. Example: width 600 and pageIndex 2 give a left
        /// inset of 1200.
        /// </summary>
        public void UpdatePageSize(Vector2 pageSize)
        {
            this.pageSize = pageSize;
            pageRectTrans.SetInsetAndSizeFromParentEdge(
                RectTransform.Edge.Left
                , pageSize.x * pageIndex
                , pageSize.x
                );

            pageRectTrans.SetInsetAndSizeFromParentEdge(
                RectTransform.Edge.Top
                , 0
                , pageSize.y
                );
        }

        /// <summary>
        /// Returns early when there are no columns or no items. Only the first rowCount ×
        /// columnCount items are placed.
        /// </summary>
        public void UpdatePageLayout(RectOffset padding,int rowCount, int columnCount, Vector2 cellSize, Vector2 spacing, TextAnchor childAlignment)
        {
            if (columnCount <= 0)
                return;

            if (gridItemList.Count <= 0)
                return;

            int itemIndex = 0;

            // The single layoutInfo instance is reused, and every field is overwritten on each
            // call.
            layoutInfo.childAlignment = childAlignment;
            layoutInfo.cellCount = new IntVector2(columnCount, rowCount);
            layoutInfo.cellSize = cellSize;
            layoutInfo.spacing = spacing;
            layoutInfo.padding = padding;

            float edgeOffsetX;
            float edgeOffsetY;
            RectTransform.Edge edgeHor;
            RectTransform.Edge edgeVer;
            GetEdgeInfo(layoutInfo, out edgeOffsetX, out edgeOffsetY, out edgeHor, out edgeVer);

            // Row-major order: item k goes to column k % columnCount and row k / columnCount,
            // counted from the edges that GetEdgeInfo picks.
            for (int j = 0; j < rowCount; j++)
            {
                for (int i = 0; i < columnCount; i++)
                {
                    if (itemIndex < gridItemList.Count)
                    {
                        gridItemList[itemIndex].SetAnchor(Vector2.up, Vector2.up);
                        // The offset of column i is the edge offset plus i cells and i gaps.
                        // Example: offset 10, cell width 100, spacing 20 and i = 2 give 10 + 40 +
                        // 200 = 250.
                        gridItemList[itemIndex].SetRectTransformAnchors(edgeHor, edgeOffsetX + spacing.x * i + cellSize.x * i, cellSize.x);
                        gridItemList[itemIndex].SetRectTransformAnchors(edgeVer, edgeOffsetY + spacing.y * j + cellSize.y * j, cellSize.y);
                        itemIndex++;
                    }
                }
            }
        }


        /// <summary>
        /// Picks the page edges that cells are measured from and the inset of the first cell. Left,
        /// right, upper and lower alignments use the matching padding directly. Centred axes
        /// measure from Left or Top and add half the free space, which is the page extent minus all
        /// cells and the gaps between them, shifted by left-minus-right or top-minus-bottom
        /// padding.
        /// </summary>
        void GetEdgeInfo(layoutInfo layoutInfo,out float edgeOffsetX,out float edgeOffsetY,out RectTransform.Edge edgeHor,out RectTransform.Edge edgeVer)
        {
            switch (layoutInfo.childAlignment)
            {
                case TextAnchor.UpperLeft:
                    {
                        edgeHor = RectTransform.Edge.Left;
                        edgeVer = RectTransform.Edge.Top;
                        edgeOffsetX = layoutInfo.padding.left;
                        edgeOffsetY = layoutInfo.padding.top;
                        return;
                    }

                case TextAnchor.UpperCenter:
                    {
                        edgeHor = RectTransform.Edge.Left;
                        edgeVer = RectTransform.Edge.Top;
                        // Example: page width 600, 3 columns of width 100, spacing 20 and zero
                        // padding leave 600 - 40 - 300 = 260 of free space, so the first cell
                        // starts at 130.
                        edgeOffsetX = layoutInfo.padding.left - layoutInfo.padding.right + (pageSize.x - layoutInfo.spacing.x * (layoutInfo.cellCount.x - 1) - layoutInfo.cellCount.x * layoutInfo.cellSize.x) * 0.5f;
                        edgeOffsetY = layoutInfo.padding.top;
                        return;
                    }

                case TextAnchor.UpperRight:
                    {
                        // Measuring from the right edge puts column 0 at the far right, with later
                        // columns running leftwards.
                        edgeHor = RectTransform.Edge.Right;
                        edgeVer = RectTransform.Edge.Top;
                        edgeOffsetX = layoutInfo.padding.right;
                        edgeOffsetY = layoutInfo.padding.top;
                        return;
                    }

                case TextAnchor.MiddleLeft:
                    {
                        edgeHor = RectTransform.Edge.Left;
                        edgeVer = RectTransform.Edge.Top;
                        edgeOffsetX = layoutInfo.padding.left;
                        // Same centring as the horizontal case, applied to rows and the page
                        // height, so the block of rows sits in the middle vertically.
                        edgeOffsetY = layoutInfo.padding.top - layoutInfo.padding.bottom + (pageSize.y - layoutInfo.spacing.y * (layoutInfo.cellCount.y - 1) - layoutInfo.cellCount.y * layoutInfo.cellSize.y) * 0.5f;
                        return;
                    }

                case TextAnchor.MiddleCenter:
                    {
                        edgeHor = RectTransform.Edge.Left;
                        edgeVer = RectTransform.Edge.Top;
                        edgeOffsetX = layoutInfo.padding.left - layoutInfo.padding.right + (pageSize.x - layoutInfo.spacing.x * (layoutInfo.cellCount.x - 1) - layoutInfo.cellCount.x * layoutInfo.cellSize.x) * 0.5f;
                        edgeOffsetY = layoutInfo.padding.top - layoutInfo.padding.bottom + (pageSize.y - layoutInfo.spacing.y * (layoutInfo.cellCount.y - 1) - layoutInfo.cellCount.y * layoutInfo.cellSize.y) * 0.5f;
                        return;
                    }

                case TextAnchor.MiddleRight:
                    {
                        edgeHor = RectTransform.Edge.Right;
                        edgeVer = RectTransform.Edge.Top;
                        edgeOffsetX = layoutInfo.padding.right;
                        edgeOffsetY = layoutInfo.padding.top - layoutInfo.padding.bottom + (pageSize.y - layoutInfo.spacing.y * (layoutInfo.cellCount.y - 1) - layoutInfo.cellCount.y * layoutInfo.cellSize.y) * 0.5f;
                        return;
                    }

                case TextAnchor.LowerLeft:
                    {
                        edgeHor = RectTransform.Edge.Left;
                        // Measuring from the bottom edge puts row 0 lowest, with later rows
                        // stacking upwards.
                        edgeVer = RectTransform.Edge.Bottom;
                        edgeOffsetX = layoutInfo.padding.left;
                        edgeOffsetY = layoutInfo.padding.bottom;
                        return;
                    }

                case TextAnchor.LowerCenter:
                    {
                        edgeHor = RectTransform.Edge.Left;
                        edgeVer = RectTransform.Edge.Bottom;
                        edgeOffsetX = layoutInfo.padding.left - layoutInfo.padding.right + (pageSize.x - layoutInfo.spacing.x * (layoutInfo.cellCount.x - 1) - layoutInfo.cellCount.x * layoutInfo.cellSize.x) * 0.5f;
                        edgeOffsetY = layoutInfo.padding.bottom;
                        return;
                    }

                case TextAnchor.LowerRight:
                    {
                        edgeHor = RectTransform.Edge.Right;
                        edgeVer = RectTransform.Edge.Bottom;
                        edgeOffsetX = layoutInfo.padding.right;
                        edgeOffsetY = layoutInfo.padding.bottom;
                        return;
                    }

                // Any other alignment falls back to upper-left placement.
                default:
                    {
                        edgeHor = RectTransform.Edge.Left;
                        edgeVer = RectTransform.Edge.Top;
                        edgeOffsetX = layoutInfo.padding.left;
                        edgeOffsetY = layoutInfo.padding.top;
                        return;
                    }
            }
        }
    }
}
