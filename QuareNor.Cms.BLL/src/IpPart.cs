/*
 * Business layer for IP address ranges. Dotted IPv4 strings are each turned into one number, so a
 * range is stored as a numeric start and end. A visitor's address can then be tested against all
 * ranges with a single comparison query. Add and Update keep both the numeric and the original
 * text forms.
 */
using System;
using System.Data;

using QuareNor.Cms.Model;
using QuareNor.Cms.DAL;

namespace QuareNor.Cms.BLL
{
	/// <summary>
	/// IpPart 的摘要说明。
	/// </summary>
	public class IpPart
	{
        #region 获取/添加/修改/删除

        /// <summary>
        /// Static, shared by every IpPart instance.
        /// </summary>
        static readonly QuareNor.Cms.DAL.IpPart dal = new QuareNor.Cms.DAL.IpPart();

        public IpPartInfo GetIpPartInfo(int id)
        {
            return dal.GetIpPartInfo(id);
        }

        public bool HasCurrent()
        {
            // An address that does not split into exactly four dot-separated parts, such as the
            // IPv6 "::1", returns false without querying.
            string ip = System.Web.HttpContext.Current.Request.UserHostAddress.ToString();
            string[] strArray = (ip.Split('.'));
            if (strArray.Length != 4)
            {
                return false;
            }
            else
            {
                double r = (long)int.Parse(strArray[0]) * (256 * 256 * 256) + int.Parse(strArray[1]) * (256 * 256) + int.Parse(strArray[2]) * 256 + int.Parse(strArray[3]);
                // True when any stored range has its start at or below the number and its end at
                // or above it, so both ends are inclusive.
                return dal.Exists(" and ip_start<=" + r + " and ip_end>=" + r);
            }
        }

        public bool Add(string ipStart, string ipEnd)
        {
            IpPartInfo model = new IpPartInfo();
            // Each input needs at least four numeric dot-separated parts, since int.Parse throws
            // on a non-number and indexing past the split throws on fewer parts.
            string[] strArray = ipStart.Split('.');
            double ipstart = (long)int.Parse(strArray[0]) * (256 * 256 * 256) + int.Parse(strArray[1]) * (256 * 256) + int.Parse(strArray[2]) * 256 + int.Parse(strArray[3]);
            model.ip_start = ipstart;
            model.ip_start_str = ipStart;
            strArray = ipEnd.Split('.');
            double ipend = (long)int.Parse(strArray[0]) * (256 * 256 * 256) + int.Parse(strArray[1]) * (256 * 256) + int.Parse(strArray[2]) * 256 + int.Parse(strArray[3]);
            model.ip_end = ipend;
            model.ip_end_str = ipEnd;
            // The creation time is stamped with the server's local clock.
            model.addtime = DateTime.Now;
            return dal.Add(model);
        }

        public bool Update(int id, string ipStart, string ipEnd)
        {
            IpPartInfo model = new IpPartInfo();
            string[] strArray = ipStart.Split('.');
            double ipstart = (long)int.Parse(strArray[0]) * (256 * 256 * 256) + int.Parse(strArray[1]) * (256 * 256) + int.Parse(strArray[2]) * 256 + int.Parse(strArray[3]);
            model.ip_start = ipstart;
            model.ip_start_str = ipStart;
            strArray = ipEnd.Split('.');
            double ipend = (long)int.Parse(strArray[0]) * (256 * 256 * 256) + int.Parse(strArray[1]) * (256 * 256) + int.Parse(strArray[2]) * 256 + int.Parse(strArray[3]);
            model.ip_end = ipend;
            model.ip_end_str = ipEnd;
            // Uses the same conversion as Add, and the row to change is chosen by id.
            model.id = id;

            return dal.Update(model);
        }

        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        #endregion

        #region 获取列表

        public DataTable GetList(string andWhere)
        {
            return dal.GetList(andWhere);
        }
        #endregion
	}
}
