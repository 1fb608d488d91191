/*
 * Data access for the category tree in the table named SiteConfig.TablePrefix + "category". Each
 * row's no_list holds its path, so a prefix LIKE on no_list selects a node and all its
 * descendants. parent_id links a row to its direct parent, and has_sub records whether any row
 * points to it. Add and Delete refresh the parent's has_sub after changing rows, and Update
 * recomputes it from the database instead of taking it from the model. When SiteConfig.IsAccess is
 * set, ordered queries add id as a second sort key.
 */
using System.Data;
using System.Text;
using System.Data.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.DAL
{
	/// <summary>
	/// 栏目操作
	/// </summary>
	public class Category
	{

        //表名
        private static string currTableName = SiteConfig.TablePrefix + "category";
		
		public Category()
		{}

        #region 获取列表

        /// <summary>
        /// 获得编号列表(编号->箭头符)
        /// </summary>
        /// <returns></returns>
        public string GetNoList(int id)
        {
            // An unknown ID returns "", and Delete relies on that to stop without deleting
            // anything.
            string strSql = "Select top 1 [no_list] From " + currTableName + " where [id]=" + id;
            object obj = DbHelper.GetSingle(strSql);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 获得栏目名称
        /// </summary>
        /// <returns></returns>
        public string GetName(int id)
        {
            string strSql = "Select top 1 [name] From " + currTableName + " where [id]=" + id;
            object obj = DbHelper.GetSingle(strSql);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 获得H值
        /// </summary>
        /// <returns></returns>
        public string GetHvalue(int id)
        {
            string strSql = "Select top 1 [h_value] From " + currTableName + " where [id]=" + id;
            object obj = DbHelper.GetSingle(strSql);
            return obj == null ? "" : obj.ToString();
        }

        ///<summary> 
        /// 获得数据实体
        ///</summary> 
        public CategoryInfo GetCategoryInfo(int id)
        {
            CategoryInfo CategoryInfo = new CategoryInfo();
            bool isFind = false;
            // Reads at most one row through GetReader, passing the ID as an " and " fragment.
            IDataReader Idr = GetReader(1, "[id], [no], [name], no_list, parent_id, no_list_len, has_sub, [order], h_value, is_h_value", " and id=" + id);
            if (Idr != null)
            {
                if (Idr.Read())
                {
                    // Null columns read as "" and are skipped, leaving the CategoryInfo defaults;
                    // a non-numeric value would make int.Parse throw.
                    if (Idr["id"].ToString() != "")
                    {
                        CategoryInfo.id = int.Parse(Idr["id"].ToString());
                    }

                    CategoryInfo.no = Idr["no"].ToString();
                    CategoryInfo.name = Idr["name"].ToString();
                    CategoryInfo.no_list = Idr["no_list"].ToString();

                    if (Idr["parent_id"].ToString() != "")
                    {
                        CategoryInfo.parent_id = int.Parse(Idr["parent_id"].ToString());
                    }
                    if (Idr["no_list_len"].ToString() != "")
                    {
                        CategoryInfo.no_list_len = int.Parse(Idr["no_list_len"].ToString());
                    }
                    if (Idr["has_sub"].ToString() != "")
                    {
                        // Flags are stored as 0/1, and only the text "1" maps to true.
                        CategoryInfo.has_sub = (Idr["has_sub"].ToString() == "1") ? true : false;
                    }
                    if (Idr["order"].ToString() != "")
                    {
                        CategoryInfo.order = int.Parse(Idr["order"].ToString());
                    }
                    CategoryInfo.h_value = Idr["h_value"].ToString();
                    if (Idr["is_h_value"].ToString() != "")
                    {
                        CategoryInfo.is_h_value = (Idr["is_h_value"].ToString() == "1") ? true : false;
                    }
                    isFind = true;
                }
                // The reader is closed on both the found and the not-found path.
                Idr.Close();
            }
            // null means no row; Delete dereferences this result only after GetNoList has found
            // the row.
            return isFind ? CategoryInfo : null;
        }

        /// <summary>
        /// 获得结构列表
        /// </summary>
        /// <param name="noList"></param>
        /// <returns></returns>
        public DataTable GetOrderList(string noList)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + currTableName);
            if (noList != "")
            {
                // Prefix match: noList "A" selects "A" itself and every path beginning with it,
                // such as "AB"; an empty noList returns the whole table.
                strSql.Append(" where no_list like " + SqlHelper.FieldFilter(noList + "%") + " ");
            }
            // With IsAccess, rows with equal order are further sorted by id; otherwise ties are
            // left to the database.
            if (SiteConfig.IsAccess)
            {
                strSql.Append(" Order By [order],id Asc");
            }
            else
            {
                strSql.Append(" Order By [order] Asc");
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 获得结构列表
        /// </summary>
        /// <param name="noList">编号列表(编号->箭头符)</param>
        /// <returns></returns>
        public DataTable GetNolistList(string noList)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + currTableName);
            if (noList != "")
            {
                strSql.Append(" where no_list like " + SqlHelper.FieldFilter(noList + "%") + " ");
            }
            if (SiteConfig.IsAccess)
            {
                // Sorting on no_list places each node before its descendants, because a path sorts
                // before any longer path it prefixes.
                strSql.Append(" Order By no_list,id Asc");
            }
            else
            {
                strSql.Append(" Order By no_list Asc");
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 获得相同父ID列表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetSubList(int id, bool incCurrent)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + currTableName);
            // incCurrent adds the node itself to its direct children, so id 5 gives "where [id]=5
            // or parent_id=5".
            strSql.Append(" where" + (incCurrent ? " [id]=" + id + " or" : "") + " parent_id=" + id);
            if (SiteConfig.IsAccess)
            {
                strSql.Append(" Order By [order],id Asc");
            }
            else
            {
                strSql.Append(" Order By [order] Asc");
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 获得相同父ID列表
        /// </summary>
        /// <param name="noList"></param>
        /// <returns></returns>
        public DataTable GetSubList(string noList, bool incCurrent)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + currTableName);
            // The parent ID comes from a subquery on the exact path, so an unknown path returns an
            // empty table.
            strSql.Append(" where " + (incCurrent ? " no_list=" + SqlHelper.FieldFilter(noList) + " or" : "") + " parent_id=(select top 1 id from " + currTableName + " where no_list=" + SqlHelper.FieldFilter(noList) + ")");
            if (SiteConfig.IsAccess)
            {
                strSql.Append(" Order By [order],id Asc");
            }
            else
            {
                strSql.Append(" Order By [order] Asc");
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }

        /// <summary>
        /// 获取栏目项
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetListRow(int id)
        {
            StringBuilder strSql = new StringBuilder();
            // id is unique per row here, so this returns that row or an empty table.
            strSql.Append("select top 1 * from " + currTableName);
            strSql.Append(" where id=" + id);
            if (SiteConfig.IsAccess)
            {
                strSql.Append(" Order By no_list,id Asc");
            }
            else
            {
                strSql.Append(" Order By no_list Asc");
            }
            return DbHelper.GetDataTable(strSql.ToString());
        }
        #endregion

        #region 执行指令

        ///<summary>
        /// 增加一个新元素
        ///</summary>
        public bool Add(CategoryInfo model)
        {
            //编号路径已存在
            if (DbHelper.Exists("select top 1 [id] from " + currTableName + " where no_list=@no_list", new DbParameter[] { ParamHelper.MakeParam("@no_list", model.no_list) }))
            {
                // A duplicate path is refused without inserting, because the prefix queries need
                // each path to name exactly one node.
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ");
            strSql.Append(currTableName);
            strSql.Append("([no],[name],no_list,parent_id,no_list_len,has_sub,[order],h_value,is_h_value)");
            strSql.Append(" values (");
            strSql.Append("@no,@name,@no_list,@parent_id,@no_list_len,@has_sub,@order,@h_value,@is_h_value)");
            DbParameter[] pars = new DbParameter[9];
            pars[0] = ParamHelper.MakeParam("@no", model.no);
            pars[1] = ParamHelper.MakeParam("@name", model.name);
            pars[2] = ParamHelper.MakeParam("@no_list", model.no_list);
            pars[3] = ParamHelper.MakeParam("@parent_id", model.parent_id);
            pars[4] = ParamHelper.MakeParam("@no_list_len", model.no_list_len);
            // Boolean fields are written as 1/0 to match the "1" test used when reading.
            pars[5] = ParamHelper.MakeParam("@has_sub", (model.has_sub ? 1 : 0));
            pars[6] = ParamHelper.MakeParam("@order", model.order);
            pars[7] = ParamHelper.MakeParam("@h_value", model.h_value);
            pars[8] = ParamHelper.MakeParam("@is_h_value", (model.is_h_value ? 1 : 0));
            // The parent is flagged has_sub=1 only after the insert succeeds.
            if (DbHelper.ExecuteSql(strSql.ToString(), pars) > 0)
            {
                Update(model.parent_id, true);
                return true;
            }
            return false;
        }

        #region 修改


        /// <summary>
        /// 修改是否存在子项
        /// </summary>
        private void Update(int id, bool hasSub)
        {
            // Writes has_sub for one row; this private overload is called by Add and Delete to
            // keep the parent's flag in step.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + currTableName);
            strSql.Append(" set ");
            if (hasSub)
            {
                strSql.Append("has_sub=1");
            }
            else
            {
                strSql.Append("has_sub=0");
            }
            strSql.Append(" where id=" + id);
            DbHelper.ExecuteSql(strSql.ToString());
        }

        ///<summary>
        /// 修改一项记录
        ///</summary>
        public bool Update(CategoryInfo model, bool isSubModel)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ");
            strSql.Append(currTableName);
            strSql.Append(" set ");
            strSql.Append("[name]=@name,");
            strSql.Append("no_list=@no_list,");
            strSql.Append("parent_id=@parent_id,");
            strSql.Append("no_list_len=@no_list_len,");
            strSql.Append("has_sub=@has_sub,");
            strSql.Append("[order]=@order,");
            strSql.Append("h_value=@h_value,");
            strSql.Append("is_h_value=@is_h_value");
            // The no column is not in the set list, so a row keeps the code it was inserted with.
            strSql.Append(" where [id]=@id ");
            DbParameter[] pars = new DbParameter[9];
            pars[0] = ParamHelper.MakeParam("@name", model.name);
            pars[1] = ParamHelper.MakeParam("@no_list", model.no_list);
            pars[2] = ParamHelper.MakeParam("@parent_id", model.parent_id);
            pars[3] = ParamHelper.MakeParam("@no_list_len", model.no_list_len);
            // has_sub is recomputed from whether any row names this one as its parent, so
            // model.has_sub is ignored.
            pars[4] = ParamHelper.MakeParam("@has_sub", (ExistsParent(model.id) ? 1 : 0));
            pars[5] = ParamHelper.MakeParam("@order", model.order);
            pars[6] = ParamHelper.MakeParam("@h_value", model.h_value);
            pars[7] = ParamHelper.MakeParam("@is_h_value", (model.is_h_value ? 1 : 0));
            pars[8] = ParamHelper.MakeParam("@id", model.id);
            return ((DbHelper.ExecuteSql(strSql.ToString(), pars) > 0) ? true : false);
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <returns></returns>
        public bool Delete(int id)
        {
            // An unknown ID yields "" and the method returns false without deleting.
            string noList = GetNoList(id);
            if (noList != "")
            {
                // The parent ID is read before the delete, because the row is gone afterwards.
                int parentId = GetCategoryInfo(id).parent_id;
                // 批量删除子类结构
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Delete From " + currTableName);
                // Removes the node and every descendant in one statement by path prefix, not by
                // parent_id.
                strSql.Append(" where no_list like " + SqlHelper.FieldFilter(noList + "%"));
                if (DbHelper.ExecuteSql(strSql.ToString()) > 0)
                {
                    // The parent's has_sub is recomputed, so it drops to 0 when the deleted node
                    // was its last child.
                    Update(parentId, ExistsParent(parentId));
                    return true;
                }
                return false;
            }
            return false;
        }
        #endregion

        #region 子级处理

        /// <summary>
        /// 是否存在子项
        /// </summary>
        /// <returns></returns>
        public bool ExistsParent(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select top 1 [id] from " + currTableName);
            strSql.Append(" where parent_id=" + id);
            // True when at least one row has parent_id equal to id, meaning the category has
            // children.
            return DbHelper.Exists(strSql.ToString());
        }
        #endregion

        /// <summary>
        /// 获得数据列表读取器
        /// </summary>
        public IDataReader GetReader(int topCount, string colNames, string andWhereOrderBy)
        {
            StringBuilder sb = new StringBuilder();
            // A topCount of 0 or less omits TOP and returns every match; colNames and
            // andWhereOrderBy are used as given. The caller owns the open reader and must close
            // it.
            sb.Append("select " + (topCount > 0 ? "top " + topCount : "") + " " + colNames + " from " + currTableName + "  where 1=1 " + andWhereOrderBy);
            return DbHelper.ExecuteReader(sb.ToString());
        }
        #endregion
	}
}
