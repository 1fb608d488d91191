/*
 * Forwards every call, with no logic of its own, to one private group pages DAL instance. Records
 * are addressed by a string codeno or, for one delete, by an integer id.
 */
using QuareNor.Cms.Model;
using QuareNor.Cms.DAL;
using System.Data;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// GroupPages
    /// </summary>
    public class GroupPages
    {
        private readonly QuareNor.Cms.DAL.GroupPages dal = new QuareNor.Cms.DAL.GroupPages();
        public GroupPages()
        { }

        #region  BasicMethod
        #region 公共方法===================================================================
        public GroupPagesInfo GetGroupPagesInfo(string codeno) {return dal.GetGroupPagesInfo(codeno);}
        public bool Exist(string codeno) { return dal.Exist(codeno); }
        public string GetPageName(string codeno) {return dal.GetPageName(codeno);}
        public bool Add(QuareNor.Cms.Model.GroupPagesInfo model) { return dal.Add(model); }
        public bool Update(QuareNor.Cms.Model.GroupPagesInfo model) {return dal.Update(model);}
		public bool Delete(string codeno) { return dal.Delete(codeno); }
		public bool Delete(int id) { return dal.Delete(id); }
        /// <summary>
        /// Passes an empty filter, so every row is returned.
        /// </summary>
        public DataTable GetList(){return dal.GetList("");}
		/// <summary>
		/// Counts all rows with an empty filter, then requests every column ("*") for one page,
		/// using that total, the page size, the page number and the given order.
		/// </summary>
		public DataTable GetList(int pageSize, int currPageCount, string orderBy, out int recordCount){
			recordCount = dal.GetCount("");
			return dal.GetList(pageSize,currPageCount,recordCount,"*","",orderBy);}
        
        #endregion

        #endregion  BasicMethod
    }
}
