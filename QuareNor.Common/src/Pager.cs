/*
 * Builds HTML page navigation. Each shorter Pagination overload fills in defaults and calls the
 * next one, ending in the 15-argument version. That version computes the page count and a window
 * of at most ItemCount page numbers around the current page. It adds first, prev, next and last
 * links, or placeholder HTML where there is no page to link to.
 */
using System;
using System.Text;

namespace QuareNor.Common
{
    /// <summary>
    /// 分页码HTML
    /// </summary>
    public class Pager
    {
        /// <summary>
        /// 显示的页码个数
        /// </summary>
        private const int ItemCount = 10;

        /// <summary>
        /// 默认格式的分页码
        /// </summary>
        public static string Pagination(int recordCount, int pageSize, int currPage, string urlFormat)
        {
            // Defaults: no anchor, and both first/last and prev/next links shown.
            return Pagination(recordCount, pageSize, currPage, urlFormat, "", true, true);
        }

        /// <summary>
        /// 默认格式的分页码；anchor 接在每个链接URL后，showFirstLast/showPrevNext 是否显示首页末页/上一页下一页
        /// </summary>
        public static string Pagination(int recordCount, int pageSize, int currPage, string urlFormat, string anchor, bool showFirstLast, bool showPrevNext)
        {
            // The anchor is appended to the URL format. A hidden link gets an empty format, which
            // AppendLink skips, and the matching placeholder parts are dropped too.
            return Pagination(recordCount, pageSize, currPage, urlFormat + anchor,
                showFirstLast ? "<a class=\"page-start\" href=\"{0}\">首页</a>" : "",
                showPrevNext ? "<a class=\"page-prev\" href=\"{0}\">上一页</a>" : "",
                showPrevNext ? "<a class=\"page-next\" href=\"{0}\">下一页</a>" : "",
                showFirstLast ? "<a class=\"page-end\" href=\"{0}\">末页</a>" : "",
                "<span class=\"page-cur\">{0}</span>",
                "<a class=\"page-item\" href=\"{0}\">{1}</a>",
                "<span class=\"page-break\">{0}</span>",
                (showFirstLast ? "<span class=\"page-break\">首页</span>" : "") + (showPrevNext ? "<span class=\"page-break\">上一页</span>" : ""),
                (showPrevNext ? "<span class=\"page-break\">下一页</span>" : "") + (showFirstLast ? "<span class=\"page-break\">末页</span>" : ""),
                false, false);
        }

        /// <summary>
        /// 分页码，其它页用 &lt;a class="page-item"&gt;
        /// </summary>
        public static string Pagination(int recordCount, int pageSize, int currPage, string urlFormat,
            string startFormat, string prevFormat, string nextFormat, string endFormat, string currFormat,
            string breakFormat, string firstNoneHtml, string lastNoneHtml, bool isAjax, bool isReplace)
        {
            return Pagination(recordCount, pageSize, currPage, urlFormat, startFormat, prevFormat, nextFormat, endFormat, currFormat,
                "<a class=\"page-item\" href=\"{0}\">{1}</a>", breakFormat, firstNoneHtml, lastNoneHtml, isAjax, isReplace);
        }

        /// <summary>
        /// 分页码。urlFormat 中 {0} 为页码（无 ? 和 / 时当作查询串，前面补 ?）；
        /// start/prev/next/end/item 格式 {0} 为URL（item 的 {1} 为页码），空串不显示；currFormat {0} 为当前页码；
        /// breakFormat {0} 为省略的页码“...”；在第一页/最后一页时以 firstNoneHtml/lastNoneHtml 代替首页上一页/下一页末页；
        /// isAjax 不改变输出的链接；isReplace 把结果中的特殊标记 [1] 替换为当前页码
        /// </summary>
        public static string Pagination(int recordCount, int pageSize, int currPage, string urlFormat,
            string startFormat, string prevFormat, string nextFormat, string endFormat, string currFormat, string itemFormat,
            string breakFormat, string firstNoneHtml, string lastNoneHtml, bool isAjax, bool isReplace)
        {
            // "page={0}" becomes "?page={0}", while "/list-{0}.aspx" or "?a=1&page={0}" stay as
            // given.
            if (urlFormat.IndexOf('?') < 0 && urlFormat.IndexOf('/') < 0)
            {
                urlFormat = "?" + urlFormat;
            }
            // Ceiling division with at least one page: 31 records at 15 per page give 3, and 0
            // records or a pageSize of 0 give 1.
            int pageCount = pageSize > 0 ? Math.Max(1, (recordCount + pageSize - 1) / pageSize) : 1;
            // Clamped into 1..pageCount, so page 0 shows as 1 and page 9 of 3 shows as 3.
            currPage = Math.Min(Math.Max(currPage, 1), pageCount);
            // The window starts ItemCount/2 pages before the current page and moves back when it
            // would run past the end. With 20 pages, page 12 covers 7–16, page 19 covers 11–20,
            // and with 3 pages it covers 1–3.
            int endPage = Math.Min(pageCount, Math.Max(currPage - ItemCount / 2, 1) + ItemCount - 1);
            int beginPage = Math.Max(1, endPage - ItemCount + 1);

            StringBuilder sb = new StringBuilder();
            if (currPage > 1)
            {
                AppendLink(sb, startFormat, urlFormat, 1);
                AppendLink(sb, prevFormat, urlFormat, currPage - 1);
            }
            else
            {
                sb.Append(firstNoneHtml);
            }
            // "..." marks each side where pages fall outside the window.
            if (beginPage > 1)
            {
                sb.AppendFormat(breakFormat, "...");
            }
            for (int i = beginPage; i <= endPage; i++)
            {
                if (i == currPage)
                {
                    sb.AppendFormat(currFormat, i);
                }
                else
                {
                    // itemFormat gets the URL as {0} and the page number as {1}.
                    sb.AppendFormat(itemFormat, string.Format(urlFormat, i), i);
                }
            }
            if (endPage < pageCount)
            {
                sb.AppendFormat(breakFormat, "...");
            }
            if (currPage < pageCount)
            {
                AppendLink(sb, nextFormat, urlFormat, currPage + 1);
                AppendLink(sb, endFormat, urlFormat, pageCount);
            }
            else
            {
                sb.Append(lastNoneHtml);
            }
            // With isReplace, every "[1]" in the finished HTML becomes the current page, including
            // any inside URLs.
            return isReplace ? sb.Replace("[1]", currPage.ToString()).ToString() : sb.ToString();
        }

        private static void AppendLink(StringBuilder sb, string format, string urlFormat, int page)
        {
            // An empty format means that link is hidden.
            if (format != "")
            {
                sb.AppendFormat(format, string.Format(urlFormat, page));
            }
        }
    }
}
