/*
 * Business layer for categories that mostly passes calls on to DAL.Category, plus one cache file
 * per category. SetCacheJson takes the ordered list the data layer returns for the category's
 * noList and writes it into ~/Logs/Cache/Category_<id>.js as a JavaScript array. GetCacheJson
 * serves that file and creates it on first use.
 */
using System.Text;
using System.Data;
using QuareNor.Common;

namespace QuareNor.Cms.BLL
{
    /// <summary>
    /// 分类管理
    /// </summary>
    public class Category
    {
        /// <summary>
        /// One data-access instance is created per Category instance and used by every method.
        /// </summary>
        private readonly DAL.Category dal = new DAL.Category();

        /// <summary>
        /// 获取一个类别对象
        /// </summary>
        public QuareNor.Cms.Model.CategoryInfo GetCategoryInfo(int id)
        {
            return dal.GetCategoryInfo(id);
        }

        /// <summary>
        /// 获取某类型的noList
        /// </summary>
        public string GetNoList(int id)
        {
            return dal.GetNoList(id);
        }

        /// <summary>
        /// 获取某类型的名称
        /// </summary>
        public string GetName(int id)
        {
            return dal.GetName(id);
        }

        /// <summary>
        /// 获取当前类别Hvalue
        /// </summary>
        public string GetHvalue(int id)
        {
            return dal.GetHvalue(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(QuareNor.Cms.Model.CategoryInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(QuareNor.Cms.Model.CategoryInfo model, bool isSubModel)
        {
            return dal.Update(model, isSubModel);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// 判断某分类是否有子分类
        /// </summary>
        public bool ExistsParent(int id)
        {
            return dal.ExistsParent(id);
        }

        /// <summary>
        /// 生成json格式的列表缓存
        /// </summary>
        /// <param name="id">当前分类Id</param>
        /// <returns></returns>
        public void SetCacheJson(int id)
        {
            string f = Utils.GetMapPath("~/Logs/Cache/Category_" + id + ".js");
            bool isfrist = true;
            DataTable dt = dal.GetOrderList(dal.GetNoList(id));
            StringBuilder strTemp = new StringBuilder();
            // Each row becomes an object with text, value and layer, all as strings, inside var
            // category_<id>=[...]; id 3 with one row named A gives var
            // category_3=[{"text":"A",...}].
            strTemp.Append("var category_" + id + "=[");
            foreach (DataRow dr in dt.Rows)
            {
                string layer = dr["no_list_len"].ToString();
                string text = System.Web.HttpUtility.JavaScriptStringEncode(dr["name"].ToString());
                // value is h_value when is_h_value is "1", and no_list otherwise.
                string val = dr["is_h_value"].ToString() == "1" ? dr["h_value"].ToString() : dr["no_list"].ToString();
                // The flag puts a comma before every entry except the first; an empty table gives
                // var category_<id>=[].
                strTemp.Append((isfrist == false ? "," : "") + "{\"text\":\"" + text + "\",\"value\":\"" + val + "\",\"layer\":\"" + layer + "\"}");
                if (isfrist == true)
                {
                    isfrist = false;
                }
            }
            strTemp.Append("]");
            // Written as UTF-8, the same encoding GetCacheJson reads with.
            Utils.CreateFile(f, strTemp.ToString(), System.Text.Encoding.GetEncoding("UTF-8"));
        }

        /// <summary>
        /// 获取json格式的列表缓存
        /// </summary>
        public string GetCacheJson(int id)
        {
            string f = Utils.GetMapPath("~/Logs/Cache/Category_" + id + ".js");
            // An existing file is returned unchanged; only SetCacheJson rewrites it, so the list
            // stays as written until SetCacheJson is called again.
            if (!Utils.FileExists(f))
            {
                SetCacheJson(id);
            }
            return Utils.ReadFileToEnd(f, System.Text.Encoding.GetEncoding("UTF-8"));
        }

        /// <summary>
        /// 获取节点列表
        /// </summary>
        public DataTable GetOrderList(string noList)
        {
            return dal.GetOrderList(noList);
        }

        /// <summary>
        /// 获取节点
        /// </summary>
        public DataTable GetNolistList(string noList)
        {
            return dal.GetNolistList(noList);
        }

        /// <summary>
        /// 获取当前类别的子类
        /// </summary>
        public DataTable GetSubList(int id, bool incCurrent)
        {
            return dal.GetSubList(id, incCurrent);
        }

        /// <summary>
        /// 获取当前类别的子类
        /// </summary>
        public DataTable GetSubList(string noList, bool incCurrent)
        {
            return dal.GetSubList(noList, incCurrent);
        }

        /// <summary>
        /// 获取当前行类别信息以及当前类别的子类
        /// </summary>
        public DataTable GetListRow(int id)
        {
            return dal.GetListRow(id);
        }
    }
}
