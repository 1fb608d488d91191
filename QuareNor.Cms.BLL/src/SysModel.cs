/*
 * Wraps DAL.SysModel for model records and keeps a static cache from id to model that all
 * instances share. GetSysModelInfoFromDictionary reads through that cache and loads a model from
 * the data layer on a miss. Every Add, Update and Delete empties the whole cache before writing,
 * so later cached reads reload fresh data. All other reads go straight to the data layer.
 */
using System.Collections.Specialized;
using System.Data;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.DAL;
using System.Collections.Generic;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// SysModel
    /// </summary>
    public class SysModel
    {
        private readonly QuareNor.Cms.DAL.SysModel dal = new QuareNor.Cms.DAL.SysModel();
        private static Dictionary<int, QuareNor.Cms.Model.SysModelInfo> dicSysModel = new Dictionary<int, QuareNor.Cms.Model.SysModelInfo>();
        public SysModel()
        { }

        /// <summary>
        /// 从缓存字典获得模型(增删改后重新读取)
        /// </summary>
        public static QuareNor.Cms.Model.SysModelInfo GetSysModelInfoFromDictionary(int id)
        {
            QuareNor.Cms.Model.SysModelInfo model;
            // Locking the dictionary keeps the lookup and the insert as one step for concurrent
            // callers.
            lock (dicSysModel)
            {
                if (!dicSysModel.TryGetValue(id, out model))
                {
                    // A fresh DAL object is created here because this static method cannot use the
                    // instance field dal.
                    model = new QuareNor.Cms.DAL.SysModel().GetSysModelInfo(id);
                    // A null result is not cached, so a missing id is queried again on every call.
                    if (model != null) dicSysModel[id] = model;
                }
            }
            return model;
        }

        #region  BasicMethod
        #region 公共方法===================================================================
        /// <summary>
        /// The cache is cleared before the write, so it is emptied even when the write returns
        /// false.
        /// </summary>
        public bool Add(QuareNor.Cms.Model.SysModelInfo model) { dicSysModel.Clear(); return dal.Add(model); }
        public bool Update(QuareNor.Cms.Model.SysModelInfo model) { dicSysModel.Clear(); return dal.Update(model); }
        public bool Update(List<Model_Field> fields, string andWhere) { dicSysModel.Clear(); return dal.Update(fields, andWhere); }
        public bool Delete(int id){dicSysModel.Clear(); return dal.Delete(id);}
        /// <summary>
        /// These reads bypass the cache and always query the data layer.
        /// </summary>
        public QuareNor.Cms.Model.SysModelInfo GetSysModelInfo(int id){return dal.GetSysModelInfo(id);}
		public QuareNor.Cms.Model.SysModelInfo GetSysModelInfo(NameValueCollection requests) { return dal.GetSysModelInfo(requests); }
        public string[] GetArray(string colNames, string andWhereOrderBy){return dal.GetArray(colNames, andWhereOrderBy);}
        public object GetSingle(string colName, string andWhereOrderBy){return dal.GetSingle(colName, andWhereOrderBy);}
        public bool Exists(int id){return dal.Exists(id);}
        public bool Exists(string andWhere){return dal.Exists(andWhere);}
        public DataTable GetList(string andWhereOrderBy){return dal.GetList(andWhereOrderBy);}
        public DataTable GetList(int topCount, string andWhereOrderBy){return dal.GetList(topCount, andWhereOrderBy);}

        public int GetCount(string andWhereOrderBy) {return dal.GetCount(andWhereOrderBy);}
        
        #endregion
		/// <summary>
		/// 获得文章页面头部html
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public string GetArticleHeadcode(int id)
		{
			// id is an int, so the concatenation yields a plain number; a missing row gives an
			// empty string instead of null.
			object obj = dal.GetSingle("article_headcode", " and id=" + id);
			return (obj == null) ? "" : obj.ToString();
		}
		/// <summary>
		/// 修改文章页头部html
		/// </summary>
		/// <param name="id"></param>
		/// <param name="headCode"></param>
		/// <returns></returns>
		public bool UpdateArticleHeadcode(int id, string headCode)
		{
			return dal.UpdateArticleHeadcode(id, headCode);
		}
        #endregion  BasicMethod
    }
}
