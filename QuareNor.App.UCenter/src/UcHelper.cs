/*
 * Builds the user-center left menu from a cached template and runs count and paged-list queries
 * over a named table. Each query method puts " and sys_model_id= N" in front of the caller's
 * andWhere when the id is positive, so callers write further conditions starting with " and ".
 */
namespace QuareNor.App.UCenter
{
    using QuareNor.Cms.Custom;
    using QuareNor.Cms.Utility;
    using QuareNor.Database;
    using QuareNor.Database.Common.Simple;
    using System.Data;
    using System.Text;

    public class UcHelper
    {
        /// <summary>
        /// The cached file is used as a format string: its {0} placeholder receives the
        /// concatenated left-menu markup of each installed app, in appList order.
        /// </summary>
        public static string GetLeftFormat(string filepath)
        {
            string dataString = DataHelper.GetCacheFile(filepath);
            StringBuilder builder = new StringBuilder();
            foreach (AppModel model in AppPlugin.appList)
            {
                if (model.setuped)
                {
                    builder.Append(model.ucLeftmenu);
                }
            }
            return string.Format(dataString, builder.ToString());
        }

        public static int GetCount(int sysModelId, string tabName, string andWhere)
        {
            // With "where 1=1", every condition can start with " and ". For example, sysModelId 3
            // and andWhere " and x=1" yield "where 1=1  and sys_model_id= 3 and x=1"; a sysModelId
            // of 0 drops the model condition.
            string sql = "select count(1) from [" + tabName + "] where 1=1 " + ((sysModelId > 0) ? (" and sys_model_id= " + sysModelId) : "") + andWhere;
            return (int)DbHelper.GetSingle(sql);
        }

        /// <summary>
        /// isReverse selects the reverse-paging builder. Both builders page on the id column, and
        /// the table name is wrapped in brackets.
        /// </summary>
        public static DataTable GetList(int sysModelId, string tabName, int pageSize, int currPage, string andWhere, bool isReverse)
        {
            string sql = "";
            if (isReverse)
            {
                sql = Sql.GetRePagingString(pageSize, currPage, "[" + tabName + "]", "id", ((sysModelId > 0) ? (" and sys_model_id= " + sysModelId) : "") + andWhere);
            }
            else
            {
                sql = Sql.GetPagingString(pageSize, currPage, "[" + tabName + "]", "id", ((sysModelId > 0) ? (" and sys_model_id= " + sysModelId) : "") + andWhere);
            }
            return DbHelper.GetDataTable(sql);
        }

        /// <summary>
        /// Unlike the overload above, tabName goes to the paging builder unbracketed, together with
        /// the column list and the join info.
        /// </summary>
        public static DataTable GetList(int sysModelId, string tabName, int pageSize, int currPage, string columns, string andWhere, bool isReverse, LeftJoinInfo joininfo)
        {
            string sql = "";
            if (isReverse)
            {
                sql = Sql.GetRePagingString(pageSize, currPage, tabName, "id", columns, ((sysModelId > 0) ? (" and sys_model_id= " + sysModelId) : "") + andWhere, joininfo);
            }
            else
            {
                sql = Sql.GetPagingString(pageSize, currPage, tabName, "id", columns, ((sysModelId > 0) ? (" and sys_model_id= " + sysModelId) : "") + andWhere, joininfo);
            }
            return DbHelper.GetDataTable(sql);
        }
    }
}
