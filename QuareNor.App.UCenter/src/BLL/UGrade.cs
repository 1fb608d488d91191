/*
 * Wraps user-grade data access: each method passes its arguments straight to one shared
 * data-access object and returns that object's result unchanged, adding no checks of its own.
 */
using System.Data;
using QuareNor.App.UCenter.Model;
namespace QuareNor.App.UCenter.BLL
{
    /// <summary>
    /// 用户等级(UGrade)业务类
    /// </summary>
    public class UGrade
    {
        /// <summary>
        /// Static and readonly, so every UGrade instance shares one data-access object, and the
        /// static GetFormatGradeNames can reach it without an instance.
        /// </summary>
        private static readonly QuareNor.App.UCenter.DAL.UGrade dal = new QuareNor.App.UCenter.DAL.UGrade();

        /// <summary>
        /// 获取一条UGradeInfo
        /// </summary>
        public UGradeInfo GetUGradeInfo(int id)
        {
            return dal.GetUGradeInfo(id);
        }

        /// <summary>
        /// 添加(等级0-9)
        /// </summary>
        public bool Add(UGradeInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新
        /// </summary>
        public bool Update(UGradeInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// 等级列表(id,grade,grade_name)
        /// </summary>
        public DataTable GetList()
        {
            return dal.GetList();
        }

        /// <summary>
        /// 按格式输出全部等级({0}等级,{1}名称)
        /// </summary>
        public static string GetFormatGradeNames(string strFormat)
        {
            // Static, so callers can get the formatted grade names without creating a UGrade; the
            // format string is passed on as given.
            return dal.GetFormatGradeNames(strFormat);
        }
    }
}
