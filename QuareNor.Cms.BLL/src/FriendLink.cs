/*
 * Forwards friend-link records to the data layer and adds a class filter for the paged list.
 * CreateLinks passes a class id and a separator string to the data layer and returns the string it
 * builds.
 */
using System.Data;
using System.Text;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 友情连接表(业务逻辑层)
    /// </summary>
    public class FriendLink
    {
        private readonly DAL.FriendLink dal = new DAL.FriendLink();

        #region 基本方法=================

        public string CreateLinks(int classId, string splitString)
        {
            return dal.CreateLinks(classId, splitString);
        }
        public FriendLinkInfo GetFriendLinkInfo(int id)
        {
            return dal.GetFriendLinkInfo(id);
        }

        public bool Add(FriendLinkInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(FriendLinkInfo model)
        {
            return dal.Update(model);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        public bool DeleteByClassId(int classId)
        {
            return dal.DeleteByClassId(classId);
        }
        #endregion

        public DataTable GetCDataList(int pageSize, int currPageCount, int classId, string orderBy, out int recordCount)
        {
            StringBuilder strTemp = new StringBuilder();
            // A classId of 0 or less adds no filter, so all classes are listed; for 3 the fragment
            // is ' and [class_id]=3'. Unlike the other paged lists here, the data layer fills
            // recordCount itself.
            if (classId > 0)
                strTemp.Append(" and [class_id]=" + classId);
            return dal.GetCDataList(pageSize, currPageCount, strTemp.ToString(), orderBy, out recordCount);
        }
    }
}
