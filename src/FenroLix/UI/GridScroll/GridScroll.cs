/*
 * Turns cloned item objects into horizontal pages of rowCount × columnCount cells and flips
 * between those pages by drag or by call. CreateItems clears the old pages, takes items from a
 * pool, assigns them to pages and widens a shared page holder to cover all the pages; the
 * LayoutGroup vertical pass then sizes each page and places its items. The scroll position is kept
 * as a fraction, curLerp, which runs from 0 at the first page to 1 at the last: drags set it
 * directly, and Update eases it toward the target page when no drag is under way. SetPos moves the
 * holder, works out the current page, calls the Lua page callback when that page changes, and
 * keeps only nearby pages shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

namespace FenroLix.UI.GridScroll
{
    public class GridScroll : LayoutGroup, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Rows and columns per page; no clamping is applied here.
        /// </summary>
        [SerializeField] protected int m_columnCount;
        [SerializeField] protected int m_rowCount;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            // SetProperty assigns the value and marks the layout for a rebuild only when the value
            // actually changes.
            set { SetProperty(ref m_CellSize, value); }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { SetProperty(ref m_Spacing, value); }
        }
        public int columnCount
        {
            get { return m_columnCount; }
            set { SetProperty(ref m_columnCount, value); }
        }
        public int rowCount
        {
            get { return m_rowCount; }
            set { SetProperty(ref m_rowCount, value); }
        }

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        RectTransform m_scrollRectTrans;
        RectTransform scrollRectTrans
        {
            get
            {
                if (!m_scrollRectTrans)
                {
                    m_scrollRectTrans = gameObject.GetComponent<RectTransform>();
                }
                return m_scrollRectTrans;
            }
        }

        /// <summary>
        /// All items across every page, in creation order; this is the array the Lua callback
        /// receives.
        /// </summary>
        List<GridItem> gridItemList = new List<GridItem>();

        List<GridPage> pageList = new List<GridPage>();

        /// <summary>
        /// Inactive item objects waiting to be reused; items are taken from the end of the list and
        /// added to the end.
        /// </summary>
        List<GameObject> gridObjPool = new List<GameObject>();

        RectTransform m_pageParent;
        /// <summary>
        /// Rebuilt whenever it is missing. A transparent Image serves as the raycast target, so
        /// drag events arrive even between items. It starts one view wide, and CreateItems later
        /// widens it to cover every page.
        /// </summary>
        RectTransform pageParent
        {
            get
            {
                if (!m_pageParent || !m_pageParent.gameObject)
                {
                    var go = new GameObject("pageParent");
                    m_pageParent = go.AddComponent<RectTransform>();
                    m_pageParent.SetParent(transform, false);
                    m_pageParent.localScale = Vector3.one;
                    m_pageParent.pivot = new Vector2(0, 0.5f);
                    Image parentImage = go.AddComponent<Image>();
                    parentImage.raycastTarget = true;
                    parentImage.color = new Color(0, 0, 0, 0);
                    SetPageParentTransInfo(m_pageParent, scrollRectTrans.rect.width, scrollRectTrans.rect.height);
                }
                return m_pageParent;
            }
        }

        LuaInterface.LuaFunction OnLuaPageChangeCall;

        /// <summary>
        /// -1 matches no real page, so after Clear the first SetPos that has at least one page
        /// fires the page callback.
        /// </summary>
        int lastPageIndex = -1;

        RectTransform itemPoolRoot;

        /// <summary>
        /// One page is exactly one view width.
        /// </summary>
        float pageSize
        {
            get
            {
                return scrollRectTrans.rect.width;
            }
        }

        bool isDraging = false;

        int targetPageIndex = 0;

        /// <summary>
        /// The distance the holder travels from the first page to the last; it is zero with a
        /// single page, and drag handling and Update check for that before dividing.
        /// </summary>
        float moveMaxSize
        {
            get { return (pageList.Count - 1) * pageSize; }
        }

        Vector2 lastDragScreenPos;

        /// <summary>
        /// Used as a Lerp factor per second: each frame closes flipSpeed × smoothDeltaTime of the
        /// remaining gap.
        /// </summary>
        public float flipSpeed = 5;
        float curLerp = 0;
        public int curPageIndex;

        /// <summary>
        /// curLerp at the start of the drag, which OnEndDrag uses to measure how far the drag went.
        /// </summary>
        float beginDraglerp = 0;

        public void OnBeginDrag(PointerEventData eventData)
        {
            isDraging = true;
            beginDraglerp = curLerp;
            lastDragScreenPos = eventData.position;
        }

        /// <summary>
        /// Converts the horizontal pointer movement since the last event into a fraction of the
        /// total travel. Dragging right lowers curLerp, which moves toward earlier pages. Making
        /// the target the nearest page keeps the view there if the drag ends short.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (moveMaxSize == 0) return;
            float moveScreenLength = (eventData.position.x - lastDragScreenPos.x) / FenroLix.Const.ConstScreen.GetScreenScale();
            // SetPos stores this value unclamped, so curLerp can pass 0 or 1 during a drag; only
            // the displayed position is clamped.
            SetPos(curLerp - moveScreenLength / moveMaxSize);
            targetPageIndex = curPageIndex;
            lastDragScreenPos = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (moveMaxSize == 0) return;

            if (targetPageIndex == curPageIndex)
            {
                // The share of curLerp that one page takes up; with 4 pages it is w / 3w = 1/3.
                float onePageLerp = pageSize / moveMaxSize;

                float threshold = 0.2f;

                float offsetLerpFromBeginDrag = curLerp - beginDraglerp;
                // A drag of more than a fifth of a page turns to the next page the view is moving
                // toward, which the drag may already have made the current one; shorter drags
                // settle back on the nearest page.
                if (offsetLerpFromBeginDrag / onePageLerp > threshold)
                {
                    // Example with 4 pages: a drag from 0 to 0.1 covers 0.3 of a page, and
                    // floor(0.1 / (1/3)) + 1 gives page 1.
                    GoToPage(Mathf.FloorToInt(curLerp / onePageLerp) + 1);
                }
                else if (offsetLerpFromBeginDrag / onePageLerp < -threshold)
                {
                    // On a backward drag, flooring the current position picks the page on its
                    // left.
                    GoToPage(Mathf.FloorToInt(curLerp / onePageLerp));
                }
            }

            // Clearing the flag hands control back to Update, which eases the view toward
            // targetPageIndex.
            isDraging = false;
        }
        public override void CalculateLayoutInputVertical() { }

        public override void SetLayoutHorizontal() { }

        /// <summary>
        /// All layout work happens in this pass, and each page is sized before its items are
        /// placed, because the centred alignments read the stored page size.
        /// </summary>
        public override void SetLayoutVertical()
        {
            Vector2 pageSize = new Vector2(scrollRectTrans.rect.width, scrollRectTrans.rect.height);
            for (int i = 0; i < pageList.Count; i++)
            {
                pageList[i].UpdatePageSize(pageSize);
                pageList[i].UpdatePageLayout(padding, rowCount, columnCount, cellSize, spacing, childAlignment);
            }
        }

        /// <summary>
        /// 获取GridItem对象,若有对象池则从对象池取，否则生成新的
        /// </summary>
        public GameObject GetItemfromPool(GameObject itemTemplate)
        {
            // Reuses the most recently pooled object, or otherwise clones the template under the
            // template's own parent and adds a GridItem. Either way, the object is activated
            // before it is returned.
            GameObject gridObj = null;
            if (gridObjPool.Count > 0)
            {
                gridObj = gridObjPool[gridObjPool.Count - 1];
                gridObjPool.RemoveAt(gridObjPool.Count - 1);
            }
            else
            {
                gridObj = Instantiate(itemTemplate, itemTemplate.transform.parent);
                gridObj.AddComponent<GridItem>();
            }
            gridObj.SetActive(true);
            return gridObj;
        }

        /// <summary>
        /// 将GridItem对象回收到对象池，以便重复利用	
        /// 注意：不要直接Destroy掉GridItem对象
        /// </summary>
        public void RecycleItemToPool(GameObject gridObj)
        {
            // Null or destroyed objects are skipped. The pool root is created under this object on
            // first need, and pooled objects keep their GridItem for the next GetItemfromPool.
            if (gridObj)
            {
                if (!itemPoolRoot)
                {
                    itemPoolRoot = new GameObject("itemPoolRoot").AddComponent<RectTransform>();
                    itemPoolRoot.SetParent(transform, false);
                    itemPoolRoot.localScale = Vector3.one;
                }
                gridObj.SetActive(false);
                gridObj.transform.SetParent(itemPoolRoot, false);
                gridObjPool.Add(gridObj);
            }
        }

        /// <summary>
        /// <param name="itemTemplate">GridItem模版,非prefab</param>
        /// <param name="itemCount">itemCount 模版数量</param>
        /// <param name="OnLuaGetItemsCall">所有Item生成后所调用的lua回调</param>
        /// <param name="OnLuaPageChangeCall">每次翻页Scroll内触发的lua回调</param> 
        /// </summary>  
        public void CreateItems(GameObject itemTemplate, int itemCount, LuaInterface.LuaFunction OnLuaGetItemsCall, LuaInterface.LuaFunction OnLuaPageChangeCall)
        {
            // Neither clearing nor creation happens when the template is missing or the count is
            // not positive.
            if (!itemTemplate || itemCount <= 0)
                return;

            // Clear destroys the old page holder, so the pageParent getter below builds a fresh
            // one.
            Clear();
            itemTemplate.SetActive(true);
            for (int i = 0; i < itemCount; i++)
            {
                // Item i goes to page i / (rows × columns), and pages are created in order as
                // items arrive. Example: 2 × 3 cells and 14 items give pages 0, 1 and 2 holding 6,
                // 6 and 2 items.
                GridPage gridPage = GetOrCreatePage(GetPageIndexByItemIndex(i));
                gridItemList.Add(gridPage.CreateItem(GetItemfromPool(itemTemplate)));
            }
            // Widened to pageList.Count view widths so that every page's left inset falls inside
            // it.
            SetPageParentTransInfo(pageParent, pageList.Count * scrollRectTrans.rect.width, scrollRectTrans.rect.height);
            // The template is hidden again, so only the clones show.
            itemTemplate.SetActive(false);

            this.OnLuaPageChangeCall = OnLuaPageChangeCall;
            if (OnLuaGetItemsCall != null)
            {
                OnLuaGetItemsCall.Call(gridItemList.ToArray());
            }
        }

        /// <summary>
        /// Resets all paging state. Each page returns its items to the pool before destroying
        /// itself, and the holder is destroyed and its reference dropped so the next access builds
        /// a new one.
        /// </summary>
        public void Clear()
        {
            for (int i = pageList.Count - 1; i >= 0; i--)
            {
                pageList[i].Clear();
            }
            gridItemList.Clear();
            pageList.Clear();
            isDraging = false;
            lastPageIndex = -1;
            curPageIndex = 0;
            targetPageIndex = 0;
            OnLuaPageChangeCall = null;
            curLerp = 0;

            Destroy(pageParent.gameObject);
            m_pageParent = null;
        }

        /// <summary>
        /// Steps from the target page rather than the page on screen, so repeated calls during a
        /// flip animation keep advancing.
        /// </summary>
        public void GoNextPage()
        {
            GoToPage(targetPageIndex + 1);
        }

        public void GoPrePage()
        {
            GoToPage(targetPageIndex - 1);
        }

        /// <summary>
        /// Indices out of range are clamped to the first or last page.
        /// </summary>
        private void GoToPage(int pageIndex)
        {
            targetPageIndex = Mathf.Clamp(pageIndex, 0, pageList.Count - 1);
        }

        void Update()
        {
            if (Application.isPlaying && !isDraging)
            {
                float targetLerp = 0;
                if (moveMaxSize != 0)
                {
                    // Example: target page 2 of 5 gives 2w / 4w = 0.5.
                    targetLerp = targetPageIndex * pageSize / moveMaxSize;
                }
                SetPos(Mathf.Lerp(curLerp, targetLerp, flipSpeed * Time.smoothDeltaTime));
            }
        }

        /// <summary>
        /// The clamped fraction becomes a negative left inset for the holder, which slides later
        /// pages into view. The current page is rounded to the nearest one: an offset of 1.6 page
        /// widths gives floor 1 with a remainder of 0.6, so page 2.
        /// </summary>
        private void SetPos(float f)
        {
            curLerp = f;
            f = Mathf.Clamp01(f);
            float x = -f * moveMaxSize;
            pageParent.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, x, pageParent.rect.width);
            float abs = Math.Abs(x / pageSize);
            int floor = Mathf.FloorToInt(abs);
            float resid = abs - floor;
            curPageIndex = floor + (resid > 0.5f ? 1 : 0);
            curPageIndex = Mathf.Clamp(curPageIndex, 0, pageList.Count - 1);
            if (lastPageIndex != curPageIndex)
            {
                lastPageIndex = curPageIndex;
                OnPageChange(curPageIndex);
            }
            for (int i = 0; i < pageList.Count; i++)
            {
                // Only the current page and its direct neighbours keep their items active; pages
                // farther away stay hidden.
                pageList[i].ShowPage(Mathf.Abs(pageList[i].pageIndex - curPageIndex) <= 1);
            }
        }

        private void OnPageChange(int index)
        {
            if (OnLuaPageChangeCall != null)
            {
                // The Lua side receives a 1-based page number.
                OnLuaPageChangeCall.Call(index + 1);
            }
        }

        /// <summary>
        /// Stretch anchors are set first, then each axis is pinned to the left and top edges with
        /// an explicit width and height.
        /// </summary>
        private void SetPageParentTransInfo(RectTransform rectTrans, float width, float height)
        {
            rectTrans.anchorMin = Vector2.zero;
            rectTrans.anchorMax = Vector2.one;
            rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
            rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, height);
        }

        /// <summary>
        /// Uses integer page buckets: with 6 cells per page, item 13 gives floor(13 / 6) = 2. When
        /// rows × columns is not positive, every item goes to page 0.
        /// </summary>
        private int GetPageIndexByItemIndex(int itemIndex)
        {
            int onePageItemCount = rowCount * columnCount;
            int pageIndex = 0;
            if (onePageItemCount <= 0)
            {
                pageIndex = 0;
            }
            else
            {
                pageIndex = Mathf.FloorToInt((float)itemIndex / onePageItemCount);
            }
            return pageIndex;
        }

        private GridPage GetOrCreatePage(int pageIndex)
        {
            // CreateItems requests pages in order, so pageIndex is at most pageList.Count here and
            // a single new page fills the gap.
            if (pageList.Count <= pageIndex)
            {
                GameObject pageGo = new GameObject("page" + pageIndex);
                pageGo.AddComponent<RectTransform>();
                pageGo.transform.SetParent(pageParent, false);
                pageGo.transform.localScale = Vector3.one;
                GridPage gridPage = pageGo.AddComponent<GridPage>();
                pageList.Add(gridPage);
                gridPage.Init(pageIndex, this);
                return gridPage;
            }
            else
            {
                return pageList[pageIndex];
            }
        }
    }
}
