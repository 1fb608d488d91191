/*
 * Hands user group lookups, inserts, updates, deletes and list queries straight to one shared
 * data-access object. Its only logic of its own is a fallback name for when no group name is
 * found.
 */
using System.Web;
using System.Data;
using QuareNor.Cms.Model;
namespace QuareNor.Cms.BLL
{
    public class UserGrade
    {
        /// <summary>
        /// This field is static so the instance methods and the static GetGradeName all share one
        /// data-access object.
        /// </summary>
        private static readonly QuareNor.Cms.DAL.UserGrade dal = new QuareNor.Cms.DAL.UserGrade();

        public static string GetTableName()
        {
            return QuareNor.Cms.DAL.UserGrade.currTableName;
        }

        public UserGradeInfo GetUserGradeInfo(int id)
        {
            return dal.GetUserGradeInfo(id);
        }

        /// 添加用户组
        public bool Add(UserGradeInfo model)
        {
            return dal.Add(model);
        }

        /// 更新用户组
        public bool Update(UserGradeInfo model)
        {
            return dal.Update(model);
        }

        /// ID删除用户组
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        /// 获取用户组名
        public static string GetGradeName(string dicGrade)
        {
            string gradeName = dal.GetGradeName(dicGrade);
            // When the data layer returns an empty name, the method returns the fixed guest label
            // instead of an empty string.
            if (gradeName == "")
            {
                return "游客";
            }
            return gradeName;
        }

        /// 返回会员组列表类型
        public DataTable GetList()
        {
            return dal.GetList();
        }
        public DataTable GetList(int id)
        {
            return dal.GetList(id);
        }
    }
}
