/*
 * Lays out 14 items in a GridScroll of 2x3 pages, then drags it with synthetic pointer events. It
 * checks the item positions, which pages are active, and the page number reported to Lua after
 * each turn or snap back.
 */
using FenroLix.UI.GridScroll;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class GridScrollTests : GameTest
{
    /// <summary>
    /// One OnDrag by dx, then release. The 90 frames give the strip time to finish moving before
    /// anything is asserted.
    /// </summary>
    static void Drag(GridScroll grid, float dx)
    {
        PointerEventData e = new PointerEventData(null);
        e.position = new Vector2(600, 500);
        grid.OnBeginDrag(e);
        e.position = new Vector2(600 + dx, 500);
        grid.OnDrag(e);
        grid.OnEndDrag(e);
        Frames(90);
    }

    /// <summary>14 items in 2x3 pages make 3 laid-out pages; a drag past a fifth of a page turns it by one, a shorter one settles back.</summary>
    [Fact]
    public void ItemsPageAndDragsTurnOrSettle()
    {
        // With 6 items per page, 14 items fill pages of 6, 6 and 2. Item 4 sits at row 1, column
        // 1, so its position is 50 + 110 = 160 across and -160 down.
        EngineHost.ScreenWidth = 1152;
        EngineHost.ScreenHeight = 2048;
        GameObject root = new GameObject("grid", typeof(RectTransform));
        ((RectTransform)root.transform).sizeDelta = new Vector2(720, 400);
        GridScroll grid = root.AddComponent<GridScroll>();
        grid.rowCount = 2;
        grid.columnCount = 3;
        grid.cellSize = new Vector2(100, 100);
        grid.spacing = new Vector2(10, 10);
        GameObject tpl = new GameObject("tpl", typeof(RectTransform));
        tpl.transform.SetParent(root.transform, false);
        Lua.DoString("pages = '' function GridItems(items) itemCount = items.Length end function GridPage(p) pages = pages .. p end");
        grid.CreateItems(tpl, 14, Lua.GetFunction("GridItems"), Lua.GetFunction("GridPage"));
        Frames(2);
        Transform strip = root.transform.Find("pageParent");
        Assert.Equal(14.0, Lua["itemCount"]);
        Assert.False(tpl.activeSelf);
        Assert.Equal(new Vector2(160, -160), ((RectTransform)strip.Find("page0/itemParent/item4")).anchoredPosition);
        Assert.Equal(new Vector2(50, -50), ((RectTransform)strip.Find("page1/itemParent/item0")).anchoredPosition);
        Assert.Equal(2, strip.Find("page2/itemParent").childCount);
        // The third page's items stay inactive until the second page is shown. The Lua callback
        // adds "1" for the first page.
        Assert.False(strip.Find("page2/itemParent").gameObject.activeSelf);
        Assert.Equal("1", Lua["pages"]);

        Drag(grid, -216);
        Assert.Equal(1, grid.curPageIndex);
        Assert.Equal("12", Lua["pages"]);
        Assert.True(strip.Find("page2/itemParent").gameObject.activeSelf);
        // This shorter drag must settle back, leaving the strip one 720-wide page to the left at x
        // = -720.
        Drag(grid, -72);
        Assert.Equal(1, grid.curPageIndex);
        Assert.Equal(-720f, ((RectTransform)strip).anchoredPosition.x, 0);
        Drag(grid, 200);
        Assert.Equal(0, grid.curPageIndex);
        Assert.Equal("121", Lua["pages"]);
        // Dragging right from the first page has no page to turn to, so no callback is added.
        Drag(grid, 300);
        Assert.Equal(0, grid.curPageIndex);
        Assert.Equal("121", Lua["pages"]);
        // A drag of 504 turns only one page. Starting from the third page, a drag of +504 likewise
        // ends on the second page.
        Drag(grid, -504);
        Assert.Equal(1, grid.curPageIndex);
        Drag(grid, -216);
        Drag(grid, 504);
        Assert.Equal(1, grid.curPageIndex);
    }
}
