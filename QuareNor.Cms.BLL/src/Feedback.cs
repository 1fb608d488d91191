/*
 * Business layer for guestbook feedback. Single-record operations forward to one shared
 * data-access object. The two paged lists build " and ..." filter fragments and use the same
 * fragment both for the total in recordCount and for the page of rows.
 */
using System.Data;
using QuareNor.Cms.Model;
using QuareNor.Cms.DAL;

namespace QuareNor.Cms.BLL
{
	/// <summary>
	/// Feedback 的摘要说明。
	/// </summary>
	public class Feedback
	{
        #region 获取/添加/修改/删除

        /// <summary>
        /// Static, so all Feedback instances share one data-access object.
        /// </summary>
        static readonly QuareNor.Cms.DAL.Feedback dal = new QuareNor.Cms.DAL.Feedback();

        public FeedbackInfo GetFeedbackInfo(int id)
        {
            return dal.GetFeedbackInfo(id);
        }

        public bool Add(FeedbackInfo model)
        {
            return dal.Add(model);
        }

        public bool Update(FeedbackInfo model)
        {
            return dal.Update(model);
        }

        public bool UpdateLocked(int id, bool locked)
        {
            return dal.UpdateLocked(id, locked);
        }

        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        #endregion

        #region 获取列表

        public DataTable GetList(int sysModelId, string andWhere)
        {
            return dal.GetList(sysModelId, andWhere);
        }

        // 留言管理
        public DataTable GetList(int sysModelId, int pageSize, int currPage, string keyword, bool isexact, bool locked, out int recordCount)
        {
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            // An empty keyword skips the title filter; otherwise the keyword passes through
            // SqlFilter and matches the title exactly or as a LIKE substring.
            if (keyword != "")
            {
                if (isexact)
                {
                    strWhere.Append(" and [title]='" + QuareNor.Safe.StringHelper.SqlFilter(keyword) + "'");
                }
                else
                {
                    strWhere.Append(" and [title] like '%" + QuareNor.Safe.StringHelper.SqlFilter(keyword) + "%'");
                }
            }

            // Only true narrows the list to locked=1; false lists every entry.
            if (locked)
            {
                strWhere.Append(" and [locked]=1 ");
            }

            recordCount = dal.GetCount(sysModelId, strWhere.ToString());
            return dal.GetList(sysModelId, pageSize, currPage, strWhere.ToString());
        }

        // 留言列表
        public DataTable GetList(int sysModelId, int pageSize, int currPage, int locked, out int recordCount)
        {
            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            // -1 means no filter, 1 selects locked=1, and any other value selects locked=0.
            if (locked != -1)
            {
                strWhere.Append(" and [locked]=" + ((locked == 1) ? "1" : "0"));
            }

            // recordCount is taken with the same filter before the page is fetched, so paging
            // totals agree with the rows.
            recordCount = dal.GetCount(sysModelId, strWhere.ToString());
            return dal.GetList(sysModelId, pageSize, currPage, strWhere.ToString());
        }

        #endregion


	}
}
