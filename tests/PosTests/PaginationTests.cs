/*
 * Covers paging a list or a query with GetPaged, and building pager links with PopulatePager
 * around the current page.
 */
using Draveza.ClassLib;

namespace PosTests;

public class PaginationTests
{
    public class Row
    {
        public int Number { get; set; }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GetPaged_CountsRowsAndPagesAndClampsTheLastPage(bool asQuery)
    {
        List<Row> rows = Enumerable.Range(1, 25).Select(i => new Row { Number = i }).ToList();

        // Both overloads, the IQueryable one and the in-memory one, are run and must agree.
        PagedResult<Row> page = asQuery ? rows.AsQueryable().GetPaged(3, 10) : rows.GetPaged(3, 10);

        Assert.Equal(25, page.RowCount);
        // 25 rows at 10 per page give 3 pages. Page 3 starts at (3 − 1) × 10 + 1 = 21 and ends at
        // 25 rather than 30.
        Assert.Equal(3, page.PageCount);
        Assert.Equal(21, page.FirstRowOnPage);
        Assert.Equal(25, page.LastRowOnPage);
        Assert.Equal(Enumerable.Range(21, 5), page.Results.Select(r => r.Number));
    }

    /// <summary>
    /// With 10 per page, 70 records make 7 pages. Pages 1 and 2 show links 1 to 5, page 7 shows 3
    /// to 7, and 50 records (5 pages) get no navigation links.
    /// </summary>
    [Theory]
    [InlineData(70, 1, "1,2,3,4,5", 4)]
    [InlineData(70, 2, "1,2,3,4,5", 4)]
    [InlineData(70, 7, "3,4,5,6,7", 4)]
    [InlineData(50, 3, "1,2,3,4,5", 0)]
    public void PopulatePager_ShowsFiveLinksAroundThePageAndNavigationOnlyPastFivePages(int records, int current, string numbers, int navigation)
    {
        List<Pagination.Page> pages = Pagination.PopulatePager(records, current, 10);

        // Links whose text is a number are page links; the rest are counted as navigation.
        List<Pagination.Page> numbered = pages.Where(p => int.TryParse(p.Text, out _)).ToList();
        Assert.Equal(numbers, string.Join(",", numbered.Select(p => p.Value)));
        Assert.Equal(current.ToString(), numbered.Single(p => p.Selected).Value);
        Assert.Equal(navigation, pages.Count - numbered.Count);
        if (navigation > 0)
        {
            Assert.Equal(current == 1, pages[0].Disabled);
            // records / 10 is the last page for these row counts, for example 70 / 10 = 7.
            Assert.Equal(current == records / 10, pages[^1].Disabled);
        }
    }
}
