/*
 * Builds an HTML pagination bar from a record count, a page size and a 1-based current page.
 * PageCount derives and caches the page total. GetPagination picks a window of at most
 * ExtendPageCount page numbers around the current page and makes first, previous, next and last
 * either links or inactive spans, depending on where that window sits. All markup comes from
 * public format strings with {0} and {1} slots, so callers such as HandleHelper.InitCssPager can
 * restyle it, or route clicks to a script through JsCallbackFormat.
 */
using System.Text;


namespace QuareNor.Cms.Page
{
    /// <summary>
    /// 常用分页内核类
    /// </summary>
    public class LargePager {
        
        #region 相关属性
        /// <summary>
        /// 总页数
        /// </summary>
        public int PageCount {
            get{
                // The total is computed once and cached in allPage, so call ReSetPageCount after
                // changing RecordCount or PageSize. Example: 95 records at 10 per page gives 9
                // full pages plus one for the remainder, 10 in all; zero records still gives 1
                // page.
                if (this.allPage == -1) 
                {
                    this.allPage = this.RecordCount / this.PageSize;
                    this.allPage = this.RecordCount % this.PageSize != 0 ? this.allPage + 1 : this.allPage;
                    this.allPage = this.allPage <= 0 ? 1 : this.allPage;
                }
                return this.allPage;
            }
        }

        /// <summary>
        /// 重新设置总页数的属性值
        /// </summary>
        public void ReSetPageCount() 
        {
            // Restores the -1 marker so the next PageCount read recalculates.
            allPage = -1;
        }

        /// <summary>
        /// 记录数
        /// </summary>
        public int RecordCount = 0;
        /// <summary>
        /// 分页大小
        /// </summary>
        public int PageSize = 15;
        /// <summary>
        /// 当前页码(Skip ,${start})
        /// </summary>
        public int CurrPageIndex = 0;
        /// <summary>
        /// 扩展页
        /// </summary>
        public int ExtendPageCount = 10;

        /// <summary>
        /// 第一页显示文本
        /// </summary>
        public string FirstStr = "首页";
        /// <summary>
        /// 上一页显示文本
        /// </summary>
        public string PrevStr = "上页";
        /// <summary>
        /// 下一页显示文本
        /// </summary>
        public string NextStr = "下页";
        /// <summary>
        /// 最后一页显示文本
        /// </summary>
        public string LastStr = "末页";

        /// <summary>
        /// 点击分页时的URL格式{0}页码
        /// </summary>
        public string UrlFormat = "{0}";
        /// <summary>
        /// 当有指定了Js回调时的执行脚本
        /// </summary>
        public string JsCallbackFormat = string.Empty;
        
        /// <summary>
        /// 第一页的格式{0}url,{1}文本
        /// </summary>
        public string FirstLinkFormat = "<a class=\"p_first\" href=\"{0}\">{1}</a>";

        /// <summary>
        /// 上一页的格式{0}url,{1}文本
        /// </summary>
        public string PrevLinkFormat = "<a class=\"p_prev\" href=\"{0}\">{1}</a>";

        /// <summary>
        /// 下一页的格式{0}url,{1}文本
        /// </summary>
        public string NextLinkFormat = "<a class=\"p_next\" href=\"{0}\">{1}</a>";
        
        /// <summary>
        /// 最后一页的格式{0}url,{1}文本
        /// </summary>
        public string LastLinkFormat = "<a class=\"p_last\" href=\"{0}\">{1}</a>";
        
        /// <summary>
        /// 名称为数字的分页格式{0}url,{1}文本
        /// </summary>
        public string ItemLinkFormat = "<a class=\"p_item\" href=\"{0}\">{1}</a>";
        
        /// <summary>
        /// 当前页码的格式{0}文本
        /// </summary>
        public string CurrFormat = "<span class=\"p_curr\">{0}</span>";
        
        /// <summary>
        /// 不可点击的格式{0}文本
        /// </summary>
        public string NoneFormat = "<span class=\"p_none\">{0}</span>";
        
        /// <summary>
        /// 数据总记录数的格式{0}记录数
        /// </summary>
        public string DataCountFormat = "<span class=\"p_datacount\">({0})</span>";
       
        /// <summary>
        /// 数据总页数的格式{0}记录数
        /// </summary>
        public string PageCountFormat = "<span class=\"p_pagecount\">共{0}页</span>";

        #region 扩展方法
        /// <summary>
        /// -1 marks the page total as not yet computed; PageCount fills it on first read.
        /// </summary>
        private int allPage = -1;
        #endregion
        #endregion

        #region 构造方法
        /// <summary>
        /// 初始分页实例对象
        /// </summary>
        /// <param name="recordCount"></param>
        /// <param name="currPageIndex"></param>
        public LargePager(int recordCount, int currPageIndex, string urlFormat = null) {
            // The page size stays at its default of 15 unless the other constructor sets it; a
            // null urlFormat keeps the default "{0}", which uses the bare page number as the link.
            this.RecordCount = recordCount;
            this.CurrPageIndex = currPageIndex;
            if (urlFormat != null) 
            {
                UrlFormat = urlFormat;
            }
        }
        /// <summary>
        /// 初始分页实例对象
        /// </summary>
        /// <param name="recordCount"></param>
        /// <param name="pageSize"></param>
        /// <param name="currPageIndex"></param>
        public LargePager(int recordCount, int pageSize, int currPageIndex, string urlFormat = null)
        {
            this.RecordCount = recordCount;
            this.PageSize = pageSize;
            this.CurrPageIndex = currPageIndex;
            if (urlFormat != null)
            {
                UrlFormat = urlFormat;
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 分页样式输出
        /// </summary>
        /// <returns></returns>
        public string GetPagination()
        {
            // A zero page size would divide by zero in PageCount, so a message string is returned
            // instead of markup.
            if (this.PageSize == 0) 
            {
                return "PageSize必须大于0";
            }

            int beginIndex = 1;
            int endIndex = 1;
            int currPageIndex = this.CurrPageIndex;
            int maxBlock = this.ExtendPageCount;

            // An empty public format gets a two-slot placeholder here so later formatting still
            // works, but the output stage checks the public fields and leaves out any part whose
            // format is empty.
            string firstLinkFormat = this.FirstLinkFormat == string.Empty ? "{0},{1}" : this.FirstLinkFormat;
            string lastLinkFormat = this.LastLinkFormat == string.Empty ? "{0},{1}" : this.LastLinkFormat;
            string prevLinkFormat = this.PrevLinkFormat == string.Empty ? "{0},{1}" : this.PrevLinkFormat;
            string nextLinkFormat = this.NextLinkFormat == string.Empty ? "{0},{1}" : this.NextLinkFormat;
            string itemLinkFormat = this.ItemLinkFormat;

            string urlFormat = this.UrlFormat;

            bool isShowFirstNo = false;
            bool isShowLastNo = false;
            bool isShowPrevNo = false;
            bool isShowNextNo = false;
            


            // With a callback, the URL slot of each link format is filled with javascript:; plus
            // an onclick holding the callback, leaving {0} for the page argument; for instance
            // JsCallbackFormat "go({0})" turns href="{0}" into href="javascript:;"
            // onclick="go({0})".
            if (!string.IsNullOrEmpty(JsCallbackFormat))
            {
                firstLinkFormat = string.Format(firstLinkFormat,"javascript:;\" onclick=\""+string.Format(JsCallbackFormat,"{0}"),"{1}");
                lastLinkFormat = string.Format(lastLinkFormat,"javascript:;\" onclick=\""+string.Format(JsCallbackFormat,"{0}"),"{1}");
                prevLinkFormat = string.Format(prevLinkFormat,"javascript:;\" onclick=\""+string.Format(JsCallbackFormat,"{0}"),"{1}");
                nextLinkFormat = string.Format(nextLinkFormat,"javascript:;\" onclick=\""+string.Format(JsCallbackFormat,"{0}"),"{1}");
                itemLinkFormat = string.Format(itemLinkFormat, "javascript:;\" onclick=\"" + string.Format(JsCallbackFormat, "{0}"), "{1}");
            }
            
            
            // Windows narrower than three are forced to two pages, so an ExtendPageCount of 0
            // shows two page numbers.
            if (maxBlock < 3) { maxBlock = 2; }
            // When all pages fit, every page is listed and the four navigation parts stay
            // inactive. Otherwise the window is centred on the current page: with 20 pages, a
            // window of 10 and current page 8, pages 3 to 12 are listed and all four parts are
            // live.
            if (PageCount > maxBlock) {
                if (currPageIndex - maxBlock / 2 > 0)
                {
                    if (currPageIndex + maxBlock / 2 < PageCount)
                    {
                        beginIndex = currPageIndex - maxBlock / 2;
                        endIndex = beginIndex + maxBlock - 1;

                        // Filling only the text slot leaves {0} in place for the URL, which is
                        // added when the bar is assembled.
                        firstLinkFormat = string.Format(firstLinkFormat, "{0}", FirstStr);
                        lastLinkFormat = string.Format(lastLinkFormat, "{0}", LastStr);
                        prevLinkFormat = string.Format(prevLinkFormat, "{0}", PrevStr);
                        nextLinkFormat = string.Format(nextLinkFormat, "{0}", NextStr);
                        isShowFirstNo = true;
                        isShowLastNo = true;
                        isShowPrevNo = true;
                        isShowNextNo = true;
                    }
                    else
                    {
                        // Near the end, e.g. current page 17 of 20, the window is pinned to pages
                        // 11 to 20 and next and last become NoneFormat spans.
                        endIndex = this.PageCount;
                        beginIndex = endIndex - maxBlock + 1;

                        firstLinkFormat = string.Format(firstLinkFormat, "{0}", FirstStr); 
                        lastLinkFormat = string.Format(NoneFormat, LastStr);
                        prevLinkFormat = string.Format(prevLinkFormat, "{0}", PrevStr);
                        nextLinkFormat = string.Format(NoneFormat, NextStr);

                        isShowFirstNo = true;
                        isShowPrevNo = true;
                    }
                }
                else
                {
                    // Near the start, e.g. current page 4 or 5 with a window of 10, pages 1 to 10
                    // are listed and first and previous become inactive.
                    endIndex = maxBlock;

                    firstLinkFormat = string.Format(NoneFormat, FirstStr);
                    lastLinkFormat = string.Format(lastLinkFormat, "{0}", LastStr);
                    prevLinkFormat = string.Format(NoneFormat, PrevStr);
                    nextLinkFormat = string.Format(nextLinkFormat, "{0}", NextStr);
                    
                    isShowLastNo = true;
                    isShowNextNo = true;
                }
            }
            else
            {
                firstLinkFormat = string.Format(NoneFormat, FirstStr);
                lastLinkFormat = string.Format(NoneFormat, LastStr);
                prevLinkFormat = string.Format(NoneFormat, PrevStr);
                nextLinkFormat = string.Format(NoneFormat, NextStr);
                beginIndex = 1;
                endIndex = this.PageCount;
            }

            // Clamping comes after the window is chosen, so it only affects which number is
            // highlighted and where previous and next point.
            if (currPageIndex <= 0) { currPageIndex = 1; }
            
            StringBuilder sbResult = new StringBuilder();
            
            // Parts are appended in a fixed order: page total, record count, first, previous, page
            // numbers, next, last.
            if (PageCountFormat != string.Empty) {
                sbResult.Append(string.Format(this.PageCountFormat, this.PageCount));
            }

            if (this.DataCountFormat != string.Empty) {
                sbResult.Append(string.Format(this.DataCountFormat, this.RecordCount));
            }

            if (FirstLinkFormat != string.Empty) {
                // Live links still carry the {0} URL slot and are filled from UrlFormat; inactive
                // ones were fully formatted earlier and are appended unchanged.
                sbResult.Append(isShowFirstNo ? string.Format(firstLinkFormat, string.Format(urlFormat, 1 )) : firstLinkFormat);
            }

            if (PrevLinkFormat != string.Empty)
            {
                // Previous and next point at the current page minus and plus one; the window rules
                // make them live only when that page lies within 1 to PageCount.
                sbResult.Append(isShowPrevNo ? string.Format(prevLinkFormat, string.Format(urlFormat, currPageIndex - 1)) : prevLinkFormat);
            }

            for (int iPage = beginIndex; iPage <= endIndex; iPage++) 
            {
                // The current page uses CurrFormat with no link; every other number uses the item
                // format, with its URL and the number as text.
                if (iPage == currPageIndex)
                {
                    sbResult .Append(string.Format(CurrFormat, iPage));
                }
                else 
                {
                    sbResult.Append(string.Format(itemLinkFormat, string.Format(urlFormat, iPage), iPage));
                }
            }

            if (NextLinkFormat != string.Empty)
            {
                sbResult.Append(isShowNextNo ? string.Format(nextLinkFormat, string.Format(urlFormat, currPageIndex + 1)) : nextLinkFormat);
            }

            if (LastLinkFormat != string.Empty) 
            {
                sbResult.Append(isShowLastNo ? string.Format(lastLinkFormat, string.Format(urlFormat, this.PageCount)) : lastLinkFormat);
            }

            return sbResult.ToString(); 
        }
        #endregion
    }
}
