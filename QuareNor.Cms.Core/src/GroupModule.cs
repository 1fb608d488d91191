/*
 * Data access for group module rows, which appear to be menu entries, through a BaseMaper created
 * on first use. Most methods pass their filters straight to that mapper. The transactional methods
 * first build a list of statements and then run them in one DbHelper.ExecuteSqlTran call,
 * returning true when it reports a positive result. The tree is stored in the orderlist column: a
 * row and everything below it share its orderlist as a prefix, so a LIKE 'prefix%' match selects a
 * whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Database.Common;
using QuareNor.Database.Common.Simple;

namespace QuareNor.Cms.Core
{
    /// <summary>
    /// 数据访问类
    /// </summary>
    public class GroupModule
    {
        /// <summary>
        /// A .NET custom numeric format that pads to five digits, so 7 formats as "00007".
        /// </summary>
        public const string orderFormat = "00000";

        /// <summary>
        /// Read once when the type is initialised. Other classes can reach it as
        /// GroupModule.currTableName, the same way this class uses GroupAction.currTableName.
        /// </summary>
        internal static string currTableName = BaseMaper<GroupModuleInfo>.GetTableName();

        #region BasicMethod

        private BaseMaper<GroupModuleInfo> _maper = null;
        /// <summary>
        /// 获取实体对象数据保存类
        /// </summary>
        private BaseMaper<GroupModuleInfo> maper
        {
            get
            {
                // The mapper is created on the first access and then reused for the life of this
                // instance.
                if (_maper == null)
                {
                    _maper = new BaseMaper<GroupModuleInfo>();
                }
                return _maper;
            }
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <returns></returns>
        public bool Add(GroupModuleInfo model)
        {
            return maper.Insert(model);
        }

        /// <summary>
        /// 获取单个字段值数组集合
        /// </summary>
        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            return maper.GetArray(colNames, andWhereOrderBy);
        }

        /// <summary>
        /// 获得单个字段值（异常返回null）
        /// </summary>
        public object GetSingle(string colName, string andWhereOrderBy)
        {
            return maper.GetSingle(colName, andWhereOrderBy);
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="andWhereOrderBy">自定义(以and打头的[id=..]或[name=..]格式的Where条件)</param>
        /// <returns>是否存在</returns>
        public bool Exists(string andWhereOrderBy)
        {
            // Only the id column is asked for. Per GetSingle's summary, an error also yields null,
            // so Exists returns false in that case too.
            object obj = maper.GetSingle("id", andWhereOrderBy);
            return obj != null;
        }


        /// <summary>
        /// 获取一个实体对象
        /// </summary>
        /// <param name="id">id</param>
        public GroupModuleInfo GetModel(int id)
        {
            // The int id is appended to the condition, giving for example "and id=5".
            return maper.GetModel("and id=" + id);
        }

        /// <summary>
        /// 计算实体类数量
        /// </summary>
        /// <param name="andWhereOrderBy">自定义(以and打头的[id=..]或[name=..]格式的Where条件)</param>
        public int GetCount(string andWhereOrderBy)
        {
            return maper.GetCount(andWhereOrderBy);
        }

        /// <summary>
        /// 获得一列数据集
        /// </summary>
        /// <param name="andWhereOrderBy">自定义(以and打头的[id=..]或[name=..]格式的Where条件)</param>
        /// <returns>DataTable</returns>
        public DataTable GetList(string andWhereOrderBy)
        {
            return maper.GetList(-1, "*", andWhereOrderBy);
        }


        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="gModel">菜单栏实体对象(不含子菜单)</param>
        /// <param name="aList">操作节点列表</param>
        /// <returns></returns>
        public bool AddByTran(GroupModuleInfo gModel, List<GroupActionInfo> aList)
        {
            var dbParamList = new List<DbParamInfo>();
            // The module insert goes first, then one insert per action. An empty aList writes only
            // the module.
            dbParamList.Add(maper.GetDbParamInfoByInsert(gModel));
            var iMaper = new BaseMaper<GroupActionInfo>();
            foreach (var item in aList)
            {
                dbParamList.Add(iMaper.GetDbParamInfoByInsert(item));
            }
            return DbHelper.ExecuteSqlTran(dbParamList) > 0;
        }


        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gModel">菜单栏实体对象(不含子菜单)</param>
        /// <param name="aList">操作节点列表</param>
        /// <returns></returns>
        public bool UpdateByTran(GroupModuleInfo gModel, List<GroupActionInfo> aList)
        {
            var dbParamList = new List<DbParamInfo>();
            // Updates the module, then replaces its action set and removes rules whose actions are
            // gone, all in one transaction.
            dbParamList.Add(maper.GetDbParamInfoByUpdate(gModel, null));

            var aMaper = new BaseMaper<GroupActionInfo>();
            // Every existing action for this code_no is deleted before the new list is inserted.
            // An empty aList therefore leaves the module with no actions.
            dbParamList.Add(aMaper.GetDbParamInfoByDelete("and code_no=" + SqlHelper.FieldFilter(gModel.code_no)));
            foreach (var item in aList)
            {
                dbParamList.Add(aMaper.GetDbParamInfoByInsert(item));
            }
            var r = new BaseMaper<GroupRuleInfo>();
            var w = new StringBuilder();
            w.Append("and code_no=" + SqlHelper.FieldFilter(gModel.code_no));
            // This rule delete comes after the inserts, so inside the transaction the subquery
            // sees the new action set. Rules whose action_key is not in that set are removed.
            w.Append(" and action_key not in (select action_key from " + GroupAction.currTableName + " where code_no=" + SqlHelper.FieldFilter(gModel.code_no) + ")");
            dbParamList.Add(r.GetDbParamInfoByDelete(w.ToString()));
            return DbHelper.ExecuteSqlTran(dbParamList) > 0;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="gModel">菜单栏实体对象(不含子菜单)</param>
        /// <param name="mList">菜单栏实体对象列表(不含起始节点)</param>
        /// <returns></returns>
        public bool UpdateByTran(GroupModuleInfo gModel, List<GroupModuleInfo> mList)
        {
            var dbParamList = new List<DbParamInfo>();
            // Updates the edited module together with the nodes listed in mList, so their position
            // changes are saved as a single unit.
            dbParamList.Add(maper.GetDbParamInfoByUpdate(gModel, null));

            var iMaper = new BaseMaper<GroupModuleInfo>();
            foreach (var item in mList)
            {
                // Only orderlist, depth and id go to the update builder, not the whole entity.
                var model = new { orderlist = item.orderlist, depth = item.depth, id = item.id };
                dbParamList.Add(iMaper.GetDbParamInfoByUpdate(model, null));
            }
            return DbHelper.ExecuteSqlTran(dbParamList) > 0;
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="id">id</param>
        public bool DeleteByTran(int id)
        {
            // The subtree to delete is located by this row's orderlist. If no row has this id,
            // nothing is deleted and the method returns false.
            object order = maper.GetSingle("orderlist", "and id=" + id);
            if (order == null)
            {
                return false;
            }
            // Single quotes are doubled because the value is placed inside a quoted SQL literal.
            string orderValue = order.ToString().Replace("'", "''");
            var dbParamList = new List<string>();
            var sql = new StringBuilder();
            sql.Append("delete from ");
            sql.Append(GroupAction.currTableName);
            sql.Append(" where code_no in (select code_no from ");
            sql.Append(currTableName);
            // The prefix match covers the row itself and every descendant. For example, "00001"
            // matches any orderlist starting with 00001, such as 0000100003.
            sql.Append(" where orderlist like '");
            sql.Append(orderValue);
            sql.Append("%')");
            dbParamList.Add(sql.ToString());

            sql.Clear();
            sql.Append("delete from ");
            // Actions and rules are deleted before the module rows. Their subqueries read code_no
            // from the module table, which the third statement clears for this subtree.
            sql.Append(GroupRule.currTableName);
            sql.Append(" where code_no in (select code_no from ");
            sql.Append(currTableName);
            sql.Append(" where orderlist like '");
            sql.Append(orderValue);
            sql.Append("%')");
            dbParamList.Add(sql.ToString());

            sql.Clear();
            sql.Append("delete from ");
            sql.Append(currTableName);
            sql.Append(" where orderlist like '");
            sql.Append(orderValue);
            sql.Append("%'");
            // The module rows go last, once nothing else in the batch needs them.
            dbParamList.Add(sql.ToString());

            return DbHelper.ExecuteSqlTran(dbParamList) > 0;
        }
        #endregion  BasicMethod
    }
}
