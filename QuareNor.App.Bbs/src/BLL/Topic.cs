/*
 * Business-layer facade for forum topics. Every method passes its arguments unchanged to the
 * matching method of the data-layer Topic and returns that result, with no checks or caching
 * added. Filter arguments are SQL fragments. Callers start them with " and " and may follow them
 * with an order by clause.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.App.Bbs.DAL;
using QuareNor.App.Bbs.Model;

namespace QuareNor.App.Bbs.BLL
{
    /// <summary>
	/// 类 Topic 的摘要说明。
	/// </summary>
    public class Topic
    {
        /// <summary>
        /// Created with the facade and used by every method, so all calls on one facade go through
        /// this one data-layer object.
        /// </summary>
        private readonly QuareNor.App.Bbs.DAL.Topic dal = new QuareNor.App.Bbs.DAL.Topic();
        public Topic()
		{}
		#region  BasicMethod

        public bool Add(TopicInfo model)
        {
            return dal.Add(model);
        }

        public bool Update(TopicInfo model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// Updates the listed fields on the rows that match the andWhere fragment. The bool is
        /// whatever the data layer reports.
        /// </summary>
        public bool Update(List<Model_Field> fields, string andWhere)
        {
            return dal.Update(fields, andWhere);
        }

		public bool Delete(int id)
		{
			return dal.Delete(id);
		}
	
        public TopicInfo GetTopicInfo(int id)
        {
            return dal.GetTopicInfo(id);
        }

        /// <summary>
        /// Loads a topic from values in a request collection. The data layer decides which keys it
        /// reads.
        /// </summary>
        public TopicInfo GetTopicInfo(NameValueCollection requests)
        {
            return dal.GetTopicInfo(requests);
        }

        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            return dal.GetArray(colNames, andWhereOrderBy);
        }

        /// <summary>
        /// Returns one column value from the first matching row. Pre_Redirect passes fragments such
        /// as " and id&lt;10 and [section_id]=3 order by id desc" and treats a null result as no
        /// match.
        /// </summary>
        public object GetSingle(string colName, string andWhereOrderBy)
        {
            return dal.GetSingle(colName, andWhereOrderBy);
        }

        public bool Exists(int id)
        {
            return dal.Exists(id);
        }
        public bool Exists(string andWhere)
        {
            return dal.Exists(andWhere);
        }


        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(string andWhereOrderBy)
        {
            return dal.GetList(andWhereOrderBy);
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataTable GetList(int topCount, string andWhereOrderBy)
        {
            return dal.GetList(topCount, andWhereOrderBy);
        }
        /// <summary>
        /// 获得分页数据列表
        /// </summary>
        public DataTable GetList(int pageSize, int currPageCount, int recordCount, string colNames, string andWhere, string orderBy)
        {
            return dal.GetList(pageSize, currPageCount, recordCount, colNames, andWhere, orderBy);
        }

        public int GetCount(string andWhereOrderBy)
        {
            return dal.GetCount(andWhereOrderBy);
        }

        public DataTable GetUDataList(string andWhere)
        {
            return dal.GetUDataList(andWhere);
        }
        /// <summary>
        /// Paged variant. pageSize and currPageCount choose the slice, and the total matching row
        /// count comes back through recordCount, which Pre_Forum passes to its pager.
        /// </summary>
        public DataTable GetUDataList(int pageSize, int currPageCount, string andWhere, string orderBy, out int recordCount)
        {
            return dal.GetUDataList(pageSize, currPageCount, andWhere, orderBy, out recordCount);
        }

		#endregion  BasicMethod
    }
}
