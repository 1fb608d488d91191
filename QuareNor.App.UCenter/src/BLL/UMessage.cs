/*
 * Business layer for message records. It passes single-record reads, insert-statement building and
 * deletes straight to the data-access class in dal, and builds the filter text for paged listings
 * itself. GetList and GetJoinList each count the matching rows first and pass that count into the
 * paging call, so the total and the page share one filter. GetJoinList also left-joins the
 * configured users table to add the user name, email and picture columns.
 */
using System.Data;
using System.Text;
using QuareNor.Cms.Custom;
namespace QuareNor.App.UCenter.BLL
{
    /// <summary>
    /// 信息表(UMessage)数据访问类
    /// </summary>
    public class UMessage
    {
        private readonly QuareNor.App.UCenter.DAL.UMessage dal = new QuareNor.App.UCenter.DAL.UMessage();

        #region GetModel
        /// <summary>
        /// 获取一条UMessageInfo
        /// </summary>
        public QuareNor.App.UCenter.Model.UMessageInfo GetUMessageInfo(int id)
        {
            return dal.GetUMessageInfo(id);
        }
        #endregion

        #region GetAddSql
        /// <summary>
        /// 获取添加语句
        /// </summary>
        public static string GetAddSql(QuareNor.App.UCenter.Model.UMessageInfo model)
        {
            return QuareNor.App.UCenter.DAL.UMessage.GetAddSql(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete(string andWhere)
        {
            return dal.Delete(andWhere);
        }
        #endregion

        #region GetList
        /// <summary>
        /// 获取分页数据
        /// </summary>
        public DataTable GetList(int pageSize, int currPage, int userId, int msgType, out int recordCount)
        {
            StringBuilder andWhere = new StringBuilder();
            // A userId of 0 or less adds no user filter, and a msgType below 0 adds no type
            // filter. Example: userId 5 and msgType 1 give " and [user_id]=5 and [type]=1".
            if (userId > 0) andWhere.Append(" and [user_id]=" + userId);
            if (msgType >= 0) andWhere.Append(" and [type]=" + msgType);
            recordCount = dal.GetCount(andWhere.ToString());

            return dal.GetList(pageSize, currPage, recordCount, "*", andWhere.ToString(), "id");
        }
        /// <summary>
        /// 获取分页数据
        /// </summary>
        public DataTable GetJoinList(int pageSize, int currPage, int userId, int msgType, out int recordCount)
        {
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("select a.*,");
            sqlStr.Append("b." + UserConfig.GetFieldName("username") + ",");
            sqlStr.Append("b." + UserConfig.GetFieldName("email") + ",");
            sqlStr.Append("b." + UserConfig.GetFieldName("pic"));
            // The where 1=1 lets every later filter start with " and", whether or not an earlier
            // one was added.
            sqlStr.Append(" from ucl_message"); sqlStr.Append(" as a left join " + UserConfig.UsersTableName + " as b on a.user_id=b." + UserConfig.GetFieldName("id") + " where 1=1 ");
            StringBuilder andWhere = new StringBuilder();
            // Each filter is written twice: once with the a. alias inside the joined select, and
            // once bare for GetCount, which receives only the filter text and not the join.
            if (userId > 0) { sqlStr.Append(" and a.[user_id]=" + userId); andWhere.Append(" and [user_id]=" + userId); }
            if (msgType >= 0) { sqlStr.Append(" and a.[type]=" + msgType); andWhere.Append(" and [type]=" + msgType); }

            recordCount = dal.GetCount(andWhere.ToString());
            return dal.GetList(pageSize, currPage, recordCount, sqlStr.ToString(), UserConfig.GetFieldName("id"));
        }
        #endregion
    }
}
