/*
 * Adds a category under the parent whose id comes from the "id" query string value, where an
 * absent value means top level. On the first load it stores the referring URL and shows the
 * parent's name. The click handler builds a CategoryInfo and saves it, then returns to the stored
 * URL or to List.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_Category
{
    /// <summary>
    /// Category_Add:后台类别添加类
    /// </summary>
    public class Add : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Literal litParent;
        protected TextBox txtNo;
        protected RequiredFieldValidator RequiredFieldValidator9;
        protected TextBox txtName;
        protected RequiredFieldValidator RequiredFieldValidator8;
        protected TextBox txtOrder;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txtHvalue;
        protected RadioButtonList rblIsHvalue;
        protected Button btnAdd;
        protected HiddenField hidReUrl;

        private string sid = "";

        /// <summary>
        /// 页面加载事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // sid stays a string here and is parsed with int.Parse both on load and on click, so a
            // non-numeric id throws.
            sid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();
            if (!IsPostBack)
            {
                // The referrer is captured only on the first load because on postback it would be
                // this page itself. The hidden field carries it to btnAdd_Click.
                hidReUrl.Value = Request.UrlReferrer == null ? "" : Request.UrlReferrer.ToString();
                string parent_name = "无类别";
                int uid = int.Parse(sid);
                if (uid > 0)
                {
                    parent_name = new Category().GetName(uid);
                }
                litParent.Text = parent_name;
            }
        }

        /// <summary>
        /// 添加按钮事件
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            //获取数据
            string no = this.txtNo.Text.Trim();
            string no_list = "";
            // no_list is the category's path of numbers, each followed by "_". For a parent whose
            // no_list is "01_" and whose no_list_len is 1, the new number "03" gives "01_03_" at
            // depth 2. At top level it is just "03_" with depth 1.
            int parentid = int.Parse(sid);
            int no_list_len = 1;
            if (parentid > 0)
            {
                CategoryInfo parentInfo = new Category().GetCategoryInfo(parentid);
                no_list = parentInfo.no_list + no + "_";
                no_list_len = parentInfo.no_list_len + 1;
                // parentid is replaced with the id read back from the stored parent record.
                parentid = parentInfo.id;
            }
            else
            {
                no_list = no + "_";
            }

            CategoryInfo m = new CategoryInfo();
            m.no = no;
            m.name = this.txtName.Text.Trim();
            m.no_list = no_list;
            m.parent_id = parentid;
            m.no_list_len = no_list_len;
            // Sort order must be an integer; int.Parse throws on anything else.
            m.order = int.Parse(this.txtOrder.Text.Trim());
            m.h_value = this.txtHvalue.Text.Trim();
            m.is_h_value = rblIsHvalue.SelectedValue == "1";

            if (new Category().Add(m))
            {
                if (hidReUrl.Value != "")
                {
                    Response.Redirect(hidReUrl.Value);
                }
                else
                {
                    Response.Redirect("List.aspx");
                }
            }
            else
            {
                // A false result from Add is reported as a duplicate category number.
                ShowMessager("添加类别失败！类别编号已存在!", Type_Message.Error);
            }
        }
    }
}
