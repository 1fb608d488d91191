/*
 * Handles group permission rules, rows keyed by group power id, module code and action key. Delete
 * and Exists use hand-written SQL against a table name resolved once from GroupRuleInfo's
 * TableAttribute, while Add goes through a lazily created BaseMaper. The two list queries
 * left-join this table onto the GroupAction and GroupModule tables, so every action or module is
 * listed and the joined column shows whether a rule exists for it.
 */
using System.Data;
using System.Data.Common;
using System.Text;
using QuareNor.Cms.Model;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Core
{
    public class GroupRule
    {
        /// <summary>
        /// Resolved when the class is initialized; a missing attribute throws a
        /// TypeInitializationException on first use of GroupRule.
        /// </summary>
        internal static string currTableName = BaseMaper<GroupRuleInfo>.GetTableName();

        private BaseMaper<GroupRuleInfo> _maper = null;
        /// <summary>
        /// The mapper is created on first Add and then reused, keeping its reflection cache.
        /// </summary>
        private BaseMaper<GroupRuleInfo> maper
        {
            get
            {
                if (_maper == null)
                {
                    _maper = new BaseMaper<GroupRuleInfo>();
                }
                return _maper;
            }
        }

        /// <summary>
        /// 删除信息
        /// </summary>
        public bool Delete(int groupPowerId, string codeNo, string actionKey)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ");
            strSql.Append(currTableName);
            strSql.Append(" where group_power_id=@group_power_id and code_no=@code_no and action_key=@action_key");
            // Parameters follow the same order as their placeholders in the text.
            DbParameter[] sqlParams = new DbParameter[] { ParamHelper.MakeParam("@group_power_id", groupPowerId), ParamHelper.MakeParam("@code_no", codeNo), ParamHelper.MakeParam("@action_key", actionKey) };
            return DbHelper.ExecuteSql(strSql.ToString(), sqlParams) > 0;
        }

        /// <summary>
        /// 添加信息
        /// </summary>
        public bool Add(GroupRuleInfo model)
        {
            // GroupRuleInfo is the mapper's T, so the cached property list drives the insert.
            return maper.Insert(model);
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        public bool Exists(int groupPowerId, string codeNo, string actionKey)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [group_power_id] from ");
            strSql.Append(currTableName);
            strSql.Append(" where 1=1 ");
            // The id is concatenated as a number, while the string keys are embedded through
            // SqlHelper.FieldFilter instead of parameters.
            strSql.Append(" and group_power_id=" + groupPowerId);
            strSql.Append(" and code_no=" + SqlHelper.FieldFilter(codeNo));
            strSql.Append(" and action_key=" + SqlHelper.FieldFilter(actionKey));
            return DbHelper.Exists(strSql.ToString());
        }


        /// <summary>
        /// 读取指定模块的动作信息
        /// </summary>
        public DataTable GetActionList(int topCount, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // Lists every action, with group_power_id filled from a matching rule and null
            // otherwise; e.g. " and group_power_id=3" limits the rule subquery to that group, so a
            // non-null value marks an action granted to it.
            strSql.Append("select a.*,b.group_power_id from ");
            strSql.Append(GroupAction.currTableName);
            strSql.Append(" as a left join (select * from ");
            strSql.Append(currTableName);
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            strSql.Append(") as b on a.code_no=b.code_no and a.action_key=b.action_key");
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 读取所有的模块信息
        /// </summary>
        public DataTable GetModuleList(int topCount, string andWhereOrderBy)
        {
            StringBuilder strSql = new StringBuilder();
            // has_code_no is non-null for modules that have at least one rule within the filtered
            // subquery.
            strSql.Append("select a.*,b.code_no as has_code_no from ");
            strSql.Append(GroupModule.currTableName);
            strSql.Append(" as a left join (select distinct code_no from ");
            strSql.Append(currTableName);
            if (andWhereOrderBy != "")
            {
                strSql.Append(" where 1=1 " + andWhereOrderBy);
            }
            strSql.Append(") as b on a.code_no=b.code_no");
            // Access needs its IsNull() function, while other databases use IS NOT NULL; both keep
            // non-page modules and modules with rules, ordered by orderlist.
            if (SiteConfig.IsAccess)
            {
                strSql.Append(" where a.is_page=0 or not IsNull(b.code_no) order by a.orderlist ");
            }
            else
            {
                strSql.Append(" where a.is_page=0 or b.code_no is not null order by a.orderlist ");
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }

    }
}
