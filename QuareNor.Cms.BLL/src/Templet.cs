/*
 * Forwards render-template records to one per-instance data-access object, looked up by id or by
 * no, and builds the optional type and enable filters for listing a channel's templates. Replace
 * forwards a channel id with the old and new strings and returns the data layer's int.
 * GetHasTempletDictionary returns the data layer's dictionary of template names to values.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 渲染模板数据表(业务逻辑层)
    /// </summary>
    public class Templet
    {
        private readonly DAL.Templet dal = new DAL.Templet();
        #region 基本方法=================

        public TempletInfo GetTempletInfo(int id)
        {
            return dal.GetTempletInfo(id);
        }
        public TempletInfo GetTempletInfo(string no)
        {
            return dal.GetTempletInfo(no);
        }

        public bool Add(TempletInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(TempletInfo model)
        {
            return dal.Update(model);
        }
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        public int Replace(int channelId, string oldString, string newString)
        {
            return dal.Replace(channelId, oldString, newString);
        }
        #endregion


        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetList(int channelId, int type, int enableType)
        {
            StringBuilder strTemp = new StringBuilder();
            // A negative type or enableType means no filter for that column. GetList(4, -1, 1)
            // sends ' and [enable]=1', while GetList(4, 2, -1) sends ' and type=2'.
            if (type >= 0)
            {
                strTemp.Append(" and type=" + type);
            }
            if (enableType >= 0)
            {
                strTemp.Append(" and [enable]=" + enableType);
            }
            return dal.GetList(channelId, strTemp.ToString());
        }

        /// <summary>
        /// 获得模板名与模板值的字典
        /// </summary>
        public Dictionary<string, string> GetHasTempletDictionary()
        {
            return dal.GetHasTempletDictionary();
        }
    }
}
