/*
 * Cuts a query or a list down to one page of results with its counts, and builds the page links
 * for a pager. GetPaged counts all rows first, then skips to the requested page and loads only
 * that page, so an IQueryable source is queried twice. PopulatePager works from counts alone. It
 * returns at most five numbered links, framed by first, previous, next and last links when there
 * are more than five pages.
 */
using System.Collections.Generic;
using System.Linq;

namespace Draveza.ClassLib
{
    public class PagedResult<T> : PagedResultBase where T : class
    {
        public IList<T> Results { get; set; }
        public PagedResult()
        {
            Results = new List<T>();
        }
    }
    public abstract class PagedResultBase
    {
        public int CurrentPage { get; set; }
        public int PageCount { get; set; }
        public int PageSize { get; set; }
        public int RowCount { get; set; }
        /// <summary>
        /// Page 3 with size 10 starts at row 21. LastRowOnPage is capped at RowCount, so with 25
        /// rows that page ends at 25, not 30.
        /// </summary>
        public int FirstRowOnPage
        {
            get { return (CurrentPage - 1) * PageSize + 1; }
        }
        public int LastRowOnPage
        {
            get { return System.Math.Min(CurrentPage * PageSize, RowCount); }
        }
    }
    public static class Pagination
    {
        public static PagedResult<T> GetPaged<T>(this IQueryable<T> query,
                                                 int page, int pageSize) where T : class
        {
            var result = new PagedResult<T>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            result.RowCount = query.Count();

            var pageCount = (double)Extensions.SafeDivision(result.RowCount, pageSize);
            // The quotient is rounded up, so a partial last page still counts as a page.
            result.PageCount = (int)System.Math.Ceiling(pageCount);

            // Pages are 1-based: page 3 with size 10 skips 20 rows and takes the next 10, or fewer
            // at the end.
            var skip = (page - 1) * pageSize;
            result.Results = query.Skip(skip).Take(pageSize).ToList();

            return result;
        }

        public static PagedResult<T> GetPaged<T>(this List<T> query,
                                                 int page, int pageSize) where T : class
        {
            var result = new PagedResult<T>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            result.RowCount = query.Count;

            var pageCount = (double)Extensions.SafeDivision(result.RowCount, pageSize);
            result.PageCount = (int)System.Math.Ceiling(pageCount);

            var skip = (page - 1) * pageSize;
            result.Results = query.Skip(skip).Take(pageSize).ToList();

            return result;
        }
        #region static
        /// <summary>
        /// One pager entry. Text is the label or icon markup, Value is the target page number,
        /// Selected marks the current page and Disabled marks a link with nowhere to go.
        /// </summary>
        public class Page
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public bool Selected { get; set; }
            public bool Disabled { get; set; }
        }
        public static List<Page> PopulatePager(int recordCount, int currentPage, int pageSize)
        {
            var pages = new List<Page>();
            int maxPgCount = 5;
            // A pageSize of 0 throws on this decimal division.
            int nTotalPages = (int)System.Math.Ceiling((decimal)recordCount / System.Convert.ToDecimal(pageSize));
            int pageLowerBound = (currentPage > 1 && (currentPage + maxPgCount - 1) < maxPgCount) ? currentPage : 1;
            // The window normally ends two pages past the current one. When the current page is 1
            // or 2 it ends at page 5 instead, so the start of the range still shows five links.
            int pageUpperBound = ((currentPage <= ((maxPgCount % 2))) ? (maxPgCount - currentPage + 1) : ((currentPage == 2) ? (currentPage + 3) : (currentPage + 2)));
            // The lower bound is pulled up so the window holds at most five pages: at page 7 of 20
            // it runs from 5 to 9.
            if ((pageUpperBound - (maxPgCount - 1)) > pageLowerBound)
                pageLowerBound = pageUpperBound - (maxPgCount - 1);
            // Near the end the window is clamped to the last page and shifted back: page 20 of 20
            // shows 16 to 20, and with only 3 pages it shows 1 to 3. With no records the total is
            // 0 and no numbered links are added.
            if (pageUpperBound > nTotalPages)
            {
                pageUpperBound = nTotalPages;
                pageLowerBound = ((pageUpperBound - maxPgCount + 1) <= 0) ? 1 : pageUpperBound - maxPgCount + 1;
            }
            // First and previous links appear only with more than five pages. On page 1 they are
            // added disabled, and the previous link still carries page 0.
            if (nTotalPages > maxPgCount)
            {
                if ((currentPage) > 1)
                    pages.Add(new Page { Text = "<i class='fa fa-angle-double-left nav_angle_icon'></i>", Value = "1" });
                else
                    pages.Add(new Page { Text = "<i class='fa fa-angle-double-left nav_angle_icon'></i>", Value = "1", Disabled = true });
                if ((currentPage) > 1)
                    pages.Add(new Page { Text = "<i class='fa fa-angle-left nav_angle_icon'></i>", Value = (currentPage - 1).ToString() });
                else
                    pages.Add(new Page { Text = "<i class='fa fa-angle-left nav_angle_icon'></i>", Value = (currentPage - 1).ToString(), Disabled = true });
            }
            for (int pageIndex = pageLowerBound; pageIndex <= pageUpperBound; pageIndex++)
                pages.Add(new Page { Text = pageIndex.ToString(), Value = pageIndex.ToString(), Selected = pageIndex == currentPage });

            // Next and last links mirror the first and previous links and are disabled on the
            // final page.
            if (nTotalPages > maxPgCount)
            {
                if (currentPage < nTotalPages)
                    pages.Add(new Page { Text = "<i class='fa fa-angle-right nav_angle_icon'></i>", Value = (currentPage + 1).ToString() });
                else
                    pages.Add(new Page { Text = "<i class='fa fa-angle-right nav_angle_icon'></i>", Value = (currentPage + 1).ToString(), Disabled = true });
                if ((currentPage) != nTotalPages)
                    pages.Add(new Page { Text = "<i class='fa fa-angle-double-right nav_angle_icon'></i>", Value = nTotalPages.ToString() });
                else
                    pages.Add(new Page { Text = "<i class='fa fa-angle-double-right nav_angle_icon'></i>", Value = nTotalPages.ToString(), Disabled = true });
            }
            return pages;
        }
        #endregion
    }
    /// <summary>
    /// Pairs one page of results with a single summary object of the same type.
    /// </summary>
    public class PaginationResult<T> where T : class
    {
        public PagedResult<T> Page { get; set; }
        public T Summary { get; set; }
    }
}
