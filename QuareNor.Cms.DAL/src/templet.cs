/*
 * Reads and writes templet rows in the table named by SiteConfig.TablePrefix plus "templet",
 * mapping each row to and from TempletInfo. Both GetTempletInfo overloads fetch at most one row
 * through GetReader and copy its columns into a new model. Add, Update, Delete and Replace build
 * parameter arrays and report success when DbHelper.ExecuteSql affects more than zero rows. Delete
 * looks the row up first. Replace walks the rows returned by GetList. GetHasTempletDictionary and
 * GetCount give summary views of the same table.
 */
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using System.Collections.Generic;

namespace QuareNor.Cms.DAL
{
	/// <summary>
	/// 模板操作
	/// </summary>
	public class Templet
	{
        //表名
        internal static string currTableName = SiteConfig.TablePrefix + "templet";

        ///<summary> 
        /// 获得数据实体
        ///</summary> 
        /// <param name="id">编号</param>
        public TempletInfo GetTempletInfo(int id)
        {
            // Fields with no usable column value keep the defaults of a new TempletInfo. The
            // instance is returned only if a row was actually read.
            TempletInfo templetInfo = new TempletInfo();
            bool isFind = false;
            // GetReader is asked for top 1, and the integer id is appended as the extra condition
            // placed after "where 1=1".
            IDataReader Idr = GetReader(1, "[id], [no], channel_id, [type], [enable], [description], file_path, file_create_path, file_name, file_ext_name, has_site_map, [order]", " and id=" + id);
            // A null reader or an empty result leaves isFind false, so the caller gets null rather
            // than a blank model.
            if (Idr != null)
            {
                if (Idr.Read())
                {
                    // A database null turns into empty text through ToString, so the parse is
                    // skipped and the field keeps its default. Non-numeric text would make
                    // int.Parse throw.
                    if (Idr["id"].ToString() != "")
                    {
                        templetInfo.id = int.Parse(Idr["id"].ToString());
                    }
                    if (Idr["channel_id"].ToString() != "")
                    {
                        templetInfo.channel_id = int.Parse(Idr["channel_id"].ToString());
                    }
                    if (Idr["type"].ToString() != "")
                    {
                        templetInfo.type = int.Parse(Idr["type"].ToString());
                    }
                    if (Idr["enable"].ToString() != "")
                    {
                        // Only the exact text "1" gives true; any other non-empty value, such as
                        // "0", gives false. This matches Add and Update, which store flags as 1 or
                        // 0.
                        templetInfo.enable = (Idr["enable"].ToString() == "1") ? true : false;
                    }

                    // String columns are copied as they are, and a null column becomes an empty
                    // string.
                    templetInfo.description = Idr["description"].ToString();
                    templetInfo.file_path = Idr["file_path"].ToString();
                    templetInfo.file_create_path = Idr["file_create_path"].ToString();
                    templetInfo.file_name = Idr["file_name"].ToString();
                    templetInfo.file_ext_name = Idr["file_ext_name"].ToString();

                    if (Idr["has_site_map"].ToString() != "")
                    {
                        templetInfo.has_site_map = (Idr["has_site_map"].ToString() == "1") ? true : false;
                    }
                    if (Idr["order"].ToString() != "")
                    {
                        templetInfo.order = int.Parse(Idr["order"].ToString());
                    }
                    // Set only after a successful Read, so a missing id yields null.
                    isFind = true;
                }
                // The reader is closed before returning, but only when one was obtained.
                Idr.Close();
            }
            return isFind ? templetInfo : null;
        }

        ///<summary> 
        /// 获得数据实体
        ///</summary> 
        /// <param name="no">编号</param>
        public TempletInfo GetTempletInfo(string no)
        {
            TempletInfo templetInfo = new TempletInfo();
            bool isFind = false;
            // Same column list and mapping as the id overload; the number passes through
            // SqlHelper.FieldFilter before being appended after [no]=. A column change must be
            // made in both overloads.
            IDataReader Idr = GetReader(1, "[id], [no], channel_id, [type], [enable], [description], file_path, file_create_path, file_name, file_ext_name, has_site_map, [order]", " and [no]=" + SqlHelper.FieldFilter(no));
            if (Idr != null)
            {
                if (Idr.Read())
                {
                    if (Idr["id"].ToString() != "")
                    {
                        templetInfo.id = int.Parse(Idr["id"].ToString());
                    }
                    if (Idr["channel_id"].ToString() != "")
                    {
                        templetInfo.channel_id = int.Parse(Idr["channel_id"].ToString());
                    }
                    if (Idr["type"].ToString() != "")
                    {
                        templetInfo.type = int.Parse(Idr["type"].ToString());
                    }
                    if (Idr["enable"].ToString() != "")
                    {
                        templetInfo.enable = (Idr["enable"].ToString() == "1") ? true : false;
                    }

                    templetInfo.description = Idr["description"].ToString();
                    templetInfo.file_path = Idr["file_path"].ToString();
                    templetInfo.file_create_path = Idr["file_create_path"].ToString();
                    templetInfo.file_name = Idr["file_name"].ToString();
                    templetInfo.file_ext_name = Idr["file_ext_name"].ToString();

                    if (Idr["has_site_map"].ToString() != "")
                    {
                        templetInfo.has_site_map = (Idr["has_site_map"].ToString() == "1") ? true : false;
                    }
                    if (Idr["order"].ToString() != "")
                    {
                        templetInfo.order = int.Parse(Idr["order"].ToString());
                    }
                    // Marks the row as found so the populated model is returned.
                    isFind = true;
                }
                Idr.Close();
            }
            return isFind ? templetInfo : null;
        }

        #region 执行指令

        ///<summary>
        /// 增加一个新元素
        ///</summary>
        /// <param name="model"> 模型 </param>
        public bool Add(TempletInfo model)
        {
            // Every row gets a number from SysManager.GetNoString, unless the type-3 rule below
            // replaces it.
            string no = SysManager.GetNoString();

            // For type 3 the number is derived from type and channel, so type 3 with channel_id 7
            // gives "3-7". This allows at most one such row per channel, and a second one returns
            // false without inserting.
            if (model.type == 3)
            {
                // 通道模板存在？
                no = model.type + "-" + model.channel_id;
                // The derived number is built only from two integers and is quoted directly into
                // the existence query.
                if (DbHelper.Exists("select top 1 [id] from " + currTableName + " where [no]='" + no + "'"))
                {
                    return false;
                }
            }

            // 插入sql
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ");
            strSql.Append(currTableName);
            strSql.Append("([no],channel_id,[type],[enable],[description],file_path,file_create_path,file_name,file_ext_name,has_site_map,[order])");
            strSql.Append(" values (");
            strSql.Append("@no,@channel_id,@type,@enable,@description,@file_path,@file_create_path,@file_name,@file_ext_name,@has_site_map,@order)");

            // Eleven parameters, listed in the same order as the column list. The booleans are
            // converted to 1 or 0.
            DbParameter[] pars = new DbParameter[11];

            pars[0] = ParamHelper.MakeParam("@no", no);
            pars[1] = ParamHelper.MakeParam("@channel_id", model.channel_id);
            pars[2] = ParamHelper.MakeParam("@type", model.type);
            pars[3] = ParamHelper.MakeParam("@enable", (model.enable ? 1 : 0));
            pars[4] = ParamHelper.MakeParam("@description", model.description);
            pars[5] = ParamHelper.MakeParam("@file_path", model.file_path);
            pars[6] = ParamHelper.MakeParam("@file_create_path", model.file_create_path);
            pars[7] = ParamHelper.MakeParam("@file_name", model.file_name);
            pars[8] = ParamHelper.MakeParam("@file_ext_name", model.file_ext_name);
            pars[9] = ParamHelper.MakeParam("@has_site_map", (model.has_site_map ? 1 : 0));
            pars[10] = ParamHelper.MakeParam("@order", model.order);

            // True when the insert affected at least one row.
            return ((DbHelper.ExecuteSql(strSql.ToString(), pars) > 0) ? true : false);
        }

        #region 修改

        ///<summary>
        /// 修改一项记录
        ///</summary>
        /// <param name="model"> 模型 </param>
        public bool Update(TempletInfo model)
        {
            // The no column is never updated, so a type-3 row keeps its "3-channel" number even if
            // its type or channel_id is changed here.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ");
            strSql.Append(currTableName);
            strSql.Append(" set ");
            strSql.Append("channel_id=@channel_id,");
            strSql.Append("[type]=@type,");
            strSql.Append("[enable]=@enable,");
            strSql.Append("[description]=@description,");
            strSql.Append("file_path=@file_path,");
            strSql.Append("file_create_path=@file_create_path,");
            strSql.Append("file_name=@file_name,");
            strSql.Append("file_ext_name=@file_ext_name,");
            strSql.Append("has_site_map=@has_site_map,");
            strSql.Append("[order]=@order");
            strSql.Append(" where [id]=@id ");

            DbParameter[] pars = new DbParameter[11];
            pars[0] = ParamHelper.MakeParam("@channel_id", model.channel_id);
            pars[1] = ParamHelper.MakeParam("@type", model.type);
            pars[2] = ParamHelper.MakeParam("@enable", (model.enable ? 1 : 0));
            pars[3] = ParamHelper.MakeParam("@description", model.description);
            pars[4] = ParamHelper.MakeParam("@file_path", model.file_path);
            pars[5] = ParamHelper.MakeParam("@file_create_path", model.file_create_path);
            pars[6] = ParamHelper.MakeParam("@file_name", model.file_name);
            pars[7] = ParamHelper.MakeParam("@file_ext_name", model.file_ext_name);
            pars[8] = ParamHelper.MakeParam("@has_site_map", (model.has_site_map ? 1 : 0));
            pars[9] = ParamHelper.MakeParam("@order", model.order);
            // The id is used only in the where clause, so a model whose id matches no row updates
            // nothing and returns false.
            pars[10] = ParamHelper.MakeParam("@id", model.id);

            return ((DbHelper.ExecuteSql(strSql.ToString(), pars) > 0) ? true : false);
        }
        #endregion

        #region 删除

        ///<summary>
        /// 删除一条记录
        ///</summary>
        /// <param name="id">  代码 </param>
        public bool Delete(int id)
        {
            // Existence is checked with a full read first; an unknown id returns false without
            // issuing the delete.
            TempletInfo templetInfo = GetTempletInfo(id);
            if (templetInfo != null)
            {
                // 删除sql
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from ");
                strSql.Append(currTableName);
                strSql.Append(" where [id]=@id");

                DbParameter[] pars = new DbParameter[]{
					ParamHelper.MakeParam("@id",id)
				};

                return ((DbHelper.ExecuteSql(strSql.ToString(), pars) > 0) ? true : false);
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 文本替换
        /// </summary>
        public int Replace(int channelId, string oldString, string newString)
        {
            // Counts rows whose update affected a row, not rows whose text actually changed.
            int rtn = 0;
            // A channelId of 0 or less selects every row, because GetList then uses 1=1. The empty
            // string adds no further condition.
            DataTable dt = GetList(channelId, "");
            foreach (DataRow dr in dt.Rows)
            {
                #region 更新

                StringBuilder strSql = new StringBuilder();
                strSql.Append("update ");
                strSql.Append(currTableName);
                strSql.Append(" set ");
                strSql.Append("file_path=@file_path");
                strSql.Append(" where [id]=@id ");

                DbParameter[] pars = new DbParameter[2];
                pars[0] = ParamHelper.MakeParam("@id", int.Parse(dr["id"].ToString()));
                // String.Replace substitutes every occurrence, so "/a/x.htm" with "/a/" to "/b/"
                // becomes "/b/x.htm". Rows that lack oldString are still rewritten and counted,
                // and a null or empty oldString makes Replace throw.
                pars[1] = ParamHelper.MakeParam("@file_path", dr["file_path"].ToString().Replace(oldString, newString)); 

                #endregion

                // Each row is updated in its own statement; a failure partway leaves the earlier
                // rows changed.
                if (DbHelper.ExecuteSql(strSql.ToString(), pars) > 0)
                {
                    rtn++;
                }
            }
            return rtn;
        }
        #endregion

        /// <summary>
        /// 获得数据列表读取器
        /// </summary>
        private static IDataReader GetReader(int topCount, string colNames, string andWhere)
        {
            // A topCount of -1 omits TOP so all rows are returned. With topCount 1 and andWhere "
            // and id=5" the text is "select top 1 cols from table where 1=1 and id=5", so andWhere
            // must begin with "and" or be empty.
            string strSql = "select "
                + (topCount == -1 ? "" : "top " + topCount)
                + " " + colNames + " from " + currTableName + " where 1=1 " + andWhere;
            return DbHelper.ExecuteReader(strSql);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="channelId"> 通道编号 </param>
        /// <param name="andWhere"> 其他条件 </param>
        /// <returns></returns>
        public DataTable GetList(int channelId, string andWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // Unlike GetReader, this query puts brackets around the table name.
            strSql.Append("select id,channel_id,type,enable,description,file_path,file_name,file_ext_name,file_create_path,has_site_map,[order] from  [" + currTableName + "] ");
            strSql.Append(" where " + (channelId > 0 ? " channel_id=" + channelId + " " : " 1=1 ") + andWhere);
            // On Access, id is added as a second sort key so rows with equal order come out by id.
            // Otherwise only [order] decides.
            strSql.Append(SiteConfig.IsAccess ? " Order By [order],id Asc" : " Order By [order] Asc");
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 获得有功能模板的通道字典表
        /// </summary>
        public Dictionary<string, string> GetHasTempletDictionary()
        {
            Dictionary<string, string> dtry = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();
            // Distinct channel/type pairs sorted by channel_id, so each channel's types arrive
            // together. The grouping loop below depends on this ordering.
            strSql.Append("select distinct channel_id,[type] from [" + currTableName + "]");
            strSql.Append(" Order By [channel_id] Asc");
            IDataReader Idr = DbHelper.ExecuteReader(strSql.ToString());
            if (Idr != null)
            {
                string typeStr = "";
                string currChannelId = "";
                bool update = false;
                // Example: the rows (1,2), (1,3), (5,1) produce "1" mapped to ",2,3," and "5"
                // mapped to ",1,". Every value starts and ends with a comma, so a type can be
                // matched as ",2,".
                while (Idr.Read())
                {
                    string channelId = Idr["channel_id"].ToString();
                    if (channelId != currChannelId)
                    {
                        // On the first row update is false, so nothing is flushed before a group
                        // has begun.
                        if (update)
                        {
                            dtry.Add(currChannelId, typeStr);
                            typeStr = "";
                        }

                        // Each new group opens with the leading comma before its first type is
                        // appended.
                        typeStr += ",";
                        currChannelId = channelId;
                        update = true;
                    }
                    typeStr += Idr["type"].ToString() +",";
                }
                Idr.Close();
                // The last group is flushed after the loop; an empty table leaves the dictionary
                // empty.
                if (currChannelId != "")
                {
                    dtry.Add(currChannelId, typeStr);
                }
            }
            return dtry;
        }

        /// <summary>
        /// 获得记录总数
        /// </summary>
        public int GetCount(string andWhereOrderBy)
        {
            // The filter text is appended after "where 1=1", so it must start with "and"; an empty
            // string counts every row.
            string strSql = "select count(1) from [" + currTableName + "] where 1=1 " + andWhereOrderBy;
            object obj = DbHelper.GetSingle(strSql);
            // A null scalar result gives 0.
            return (obj == null) ? 0 : int.Parse(obj.ToString());
        }
	}
}
