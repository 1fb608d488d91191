/*
 * Gives the channel tree a business layer: static helpers and one shared static data-access object
 * serve all instances, and most members forward to it. The breadcrumb builders read one channel's
 * id, url, title and parent_id through GetArray, then recurse toward the root and put each
 * parent's link in front. UpdateKeyHtml builds a one-field update list. Many lookups take raw
 * condition fragments beginning with ' and ', so callers supply that text themselves.
 */
using System.Collections.Generic;
using System.Data;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 栏目故事板(业务逻辑层)
    /// </summary>
    public class Channel
    {
        /// <summary>
        /// Static and internal, so every Channel instance and the other classes in this assembly
        /// share one data-access object.
        /// </summary>
        internal static readonly DAL.Channel dal = new DAL.Channel();
        #region 基本方法=================

        public static string GetTableName()
        {
            return DAL.Channel.currTableName;
        }

        public static string GetTitle(int id)
        {
            return DAL.Channel.GetTitle(id);
        }

        public static int GetSysModelId(int id)
        {
            return DAL.Channel.GetSysModelId(id);
        }
        //返回keylist['xxkey'],keylist null返回空
        public static string GetKeyList(int id)
        {
            return DAL.Channel.GetKeyList(id);
        }
        //匹配key对应的value,匹配成功返回true
        public static bool ContainsKeyValue(string keylist, string key, string value)
        {
            return DAL.Channel.ContainsKeyValue(keylist, key, value);
        }

        public static bool Exists(int id)
        {
            return DAL.Channel.Exists(id);
        }
        public string GetObjectString(string colName, string andWhereOrderBy)
        {
            return dal.GetObjectString(colName, andWhereOrderBy);
        }

        public string GetNoList(int id)
        {
            return dal.GetNoList(id);
        }

        public int GetParentId(int id)
        {
            return dal.GetParentId(id);
        }
        public int GetId(string no)
        {
            return dal.GetId(no);
        }

        /// <summary>
        /// 获取栏目的url受站点设置影响
        /// </summary>
        public string GetUrl(int id)
        {
            return dal.GetUrl(id);
        }

        public ChannelInfo GetChannelInfo(int id)
        {
            return dal.GetChannelInfo(id);
        }
        public ChannelInfo GetChannelInfo(string no)
        {
            return dal.GetChannelInfo(no);
        }
        public DataRow GetChannelRow(int id)
        {
            return dal.GetChannelRow(id);
        }

        public string[] GetArray(string colNames, string andWhereOrderBy)
        {
            return dal.GetArray(colNames, andWhereOrderBy);
        }
        /// <summary>
        /// 获取导航字符串
        /// </summary>
        public string GetNavigation(int id, string target, string spliter)
        {
            var strTemp = new System.Text.StringBuilder();
            // The four requested columns come back in order, so arr[1] is url, arr[2] is title and
            // arr[3] is parent_id. A null array means no channel has this id, and the result is an
            // empty string.
            string[] arr = GetArray("id,url,title,parent_id", "and [id]=" + id);
            if (arr != null)
            {
                int parent_id = int.Parse(arr[3]);
                strTemp.Append("<a href='" + arr[1] + "'  target='" + target + "'>" + arr[2] + "</a>" + spliter);
                if (parent_id > 0)
                {
                    // Ancestors come first: for channel 5 whose parent is root channel 2, the
                    // result is the link for 2, then spliter, then the link for 5, then spliter.
                    // Every link, the last included, ends with spliter. Recursion stops when
                    // parent_id is 0 or less.
                    return GetNavigation(parent_id, target, spliter) + strTemp.ToString();
                }
                return strTemp.ToString();
            }
            return "";
        }
        /// <summary>
        /// lenCount&lt;=0 则只返回当前级的值,
        /// &gt; 0 则向上返回对应级数的值
        /// </summary>
        public string GetNavigation(int id, int lenCount, string target, string spliter)
        {
            var strTemp = new System.Text.StringBuilder();
            string[] arr = GetArray("id,url,title,parent_id", "and [id]=" + id);
            if (arr != null)
            {
                int parent_id = int.Parse(arr[3]);
                strTemp.Append("<a href='" + arr[1] + "'  target='" + target + "'>" + arr[2] + "</a>" + spliter);
                // lenCount counts how many ancestor levels remain. With lenCount 1 for channel 5
                // under 2 under 1, the call for 2 gets 0 and stops there, so only the links for 2
                // and 5 appear.
                if (lenCount > 0)
                {
                    if (parent_id > 0)
                    {
                        return GetNavigation(parent_id, lenCount - 1, target, spliter) + strTemp.ToString();
                    }
                    return strTemp.ToString();
                }
                return strTemp.ToString();
            }
            return "";
        }


        public bool Add(ChannelInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(ChannelInfo model)
        {
            return dal.Update(model);
        }

        public bool Delete(int id)
        {
            return dal.Delete(id);
        }
        #endregion

        /// <summary>
        /// Updates only the keyhtml column, as a string field, on the row whose id matches, and
        /// leaves the other columns untouched.
        /// </summary>
        public bool UpdateKeyHtml(int id, string keyhtml)
        {
            var fields = new List<Model_Field>();
            fields.Add(new Model_Field { fieldName = "keyhtml", fieldType = "string", fieldValue = keyhtml });
            return dal.Update(fields, "and [id]=" + id);
        }

        /// <summary>
        /// 交换两个栏目的Orderid值
        /// </summary>
        public bool SwapOrder(int id, int tarId)
        {
            return dal.SwapOrder(id, tarId);
        }
        public bool ExistsParent(int id)
        {
            return dal.ExistsParent(id);
        }

        public DataTable GetMenuList(string noList)
        {
            return dal.GetMenuList(noList);
        }

        public DataTable GetList(string andWhereOrderBy)
        {
            return dal.GetList(andWhereOrderBy);
        }
        public DataTable GetOrderList(string noList)
        {
            return dal.GetOrderList(noList);
        }
        public DataTable GetOrderList(string noList, int lenIndex)
        {
            return dal.GetOrderList(noList, lenIndex);
        }
        public DataTable GetNolistList(string noList)
        {
            return dal.GetNolistList(noList);
        }

        public DataTable GetSubList(int id, bool incCurrent)
        {
            return dal.GetSubList(id, incCurrent);
        }
        public DataTable GetSubList(string noList, bool incCurrent)
        {
            return dal.GetSubList(noList, incCurrent);
        }
    }
}
