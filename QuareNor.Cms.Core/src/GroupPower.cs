/*
 * Manages permission groups stored in the table named by GroupPowerInfo's mapping, with help from
 * the rule table that GroupRule names. Simple reads and writes go through a lazily created mapper,
 * while deletion and merging build raw SQL that touches both tables. Id 0 is never read from the
 * database: GetModel and GetPowerName answer it with a fixed built-in group name.
 */
namespace QuareNor.Cms.Core
{
    using QuareNor.Cms.Custom;
    using QuareNor.Cms.Model;
    using QuareNor.Database.Common;
    using QuareNor.Database.Common.Simple;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Text;

    public class GroupPower
    {
        /// <summary>
        /// Resolved once for the type; it is internal so that other classes can build SQL against
        /// it, as this class does with GroupRule.currTableName.
        /// </summary>
        internal static string currTableName = BaseMaper<GroupPowerInfo>.GetTableName();
        private BaseMaper<GroupPowerInfo> _maper = null;

        public bool Add(GroupPowerInfo model)
        {
            return this.maper.Insert(model);
        }

        /// <summary>
        /// Rules that point at the group are deleted before the group row, and both statements go
        /// to ExecuteSqlTran together, so no rule is left referring to a removed group. Returns
        /// true only when the reported count is above zero.
        /// </summary>
        public bool DeleteByTran(int id)
        {
            List<DbParamInfo> list = new List<DbParamInfo>();
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from ");
            builder.Append(GroupRule.currTableName);
            builder.Append(" where group_power_id=@group_power_id");
            list.Add(new DbParamInfo(builder.ToString(), new DbParameter[] { ParamHelper.MakeParam("@group_power_id", id) }));
            builder.Clear();
            builder.Append("delete from ");
            builder.Append(currTableName);
            builder.Append(" where [id]=@id");
            list.Add(new DbParamInfo(builder.ToString(), new DbParameter[] { ParamHelper.MakeParam("@id", id) }));
            return (DbHelper.ExecuteSqlTran(list) > 0);
        }

        /// <summary>
        /// The caller's clause is passed on unchanged, so it must start with "and" or "order by" as
        /// the mapper expects.
        /// </summary>
        public bool Exists(string andWhereOrderBy)
        {
            return (this.maper.GetSingle("id", andWhereOrderBy) != null);
        }

        public int GetIdByPowerName(string powerName)
        {
            object single = this.maper.GetSingle("id", "and power_name=" + SqlHelper.FieldFilter(powerName));
            if (single == null)
            {
                // 0 also stands for the built-in group in GetModel, so callers cannot tell that id
                // from a missing name.
                return 0;
            }
            return int.Parse(single.ToString());
        }

        public DataTable GetList(string andWhereOrderBy)
        {
            return this.maper.GetList(-1, "*", andWhereOrderBy);
        }

        public GroupPowerInfo GetModel(int id)
        {
            GroupPowerInfo info = new GroupPowerInfo();
            // Id 0 yields a built-in group with is_readonly 0 and no database read.
            if (id == 0)
            {
                info.id = 0;
                info.is_readonly = 0;
                info.power_name = "超级管理员";
                return info;
            }
            return this.maper.GetModel(" and id=" + id);
        }

        public string GetPowerName(int id)
        {
            if (id == 0)
            {
                return "超级管理员";
            }
            object single = this.maper.GetSingle("power_name", "and id=" + id);
            if (single == null)
            {
                // A missing row gives a fixed fallback name instead of null.
                return "未知权限组";
            }
            return single.ToString();
        }

        public bool Merge(List<int> targetListId, int intoId)
        {
            // An empty list returns false without running any SQL.
            if (targetListId.Count <= 0)
            {
                return false;
            }
            StringBuilder builder = new StringBuilder();
            string str = string.Empty;
            foreach (int num in targetListId)
            {
                builder.Append(num + ",");
            }
            // For targets [3, 5] this gives "3,5" for the IN clause.
            str = builder.ToString().TrimEnd(new char[] { ',' });
            builder.Clear();
            builder.Append("insert into ");
            builder.Append(GroupRule.currTableName);
            builder.Append("(group_power_id,code_no,action_key)");
            builder.Append(" select ");
            builder.Append(intoId);
            builder.Append(",code_no,action_key from ");
            builder.Append("(select distinct code_no,action_key from ");
            builder.Append(GroupRule.currTableName);
            builder.Append(" where group_power_id in (");
            builder.Append(str);
            // Pairs are compared as concatenated code_no+action_key, so a pair that intoId already
            // has is not copied again.
            builder.Append(") and code_no+action_key not in ");
            builder.Append("(select code_no+action_key from ");
            builder.Append(GroupRule.currTableName);
            builder.Append(" where group_power_id=");
            builder.Append(intoId);
            builder.Append(")) as t");
            // False when no new pair was found, even though the query ran without error.
            return (DbHelper.ExecuteSql(builder.ToString()) > 0);
        }

        public bool Update(GroupPowerInfo model)
        {
            return this.maper.Update(model, null);
        }

        /// <summary>
        /// Each GroupPower instance creates its own mapper on first use and reuses it afterwards.
        /// </summary>
        private BaseMaper<GroupPowerInfo> maper
        {
            get
            {
                if (this._maper == null)
                {
                    this._maper = new BaseMaper<GroupPowerInfo>();
                }
                return this._maper;
            }
        }
    }
}
