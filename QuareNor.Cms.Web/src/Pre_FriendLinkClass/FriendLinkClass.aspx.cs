/*
 * Manages friend link categories from one form: a drop-down lists the existing categories, a text
 * box holds a name, and three buttons add, rename or delete. Add uses only the name, while rename
 * and delete act on the category picked in the drop-down. Each change handler runs the read-only
 * check first. The drop-down is filled only on the first request and is not rebound after a
 * change, so a new or renamed category appears in it only when the page is loaded again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Common;

/// <summary>
/// 配置列表
/// </summary>
namespace QuareNor.Cms.Web.Admin.Pre_FriendLinkClass
{
    public class Admin : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlMenu;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox txtClsno;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txtClsname;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button btnAdd;
        protected Button btnUpdate;
        protected Button btnDelete;

        #region 实例BLL

        FriendLinkClass bllFriendLinkClass = new FriendLinkClass();
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            //管理员权限验证标记
            CheckPower();
            if (!IsPostBack)
            {
                //初始化菜单列表
                BindData();
            }
        }

        #region 初始化菜单列表 cms_friendlink_class
        private void BindData()
        {
            DataTable dt = bllFriendLinkClass.GetList();
            this.ddlMenu.Items.Clear();
            // This prompt entry has an empty value, while the update and delete handlers parse the
            // selected value as an integer.
            this.ddlMenu.Items.Add(new ListItem("请选择所属分类", ""));
            foreach (DataRow dr in dt.Rows)
            {
                string value = dr["id"].ToString();
                string name = dr["name"].ToString();
                ListItem li = new ListItem(name, value);
                this.ddlMenu.Items.Add(li);
            }
        }
        #endregion

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // A new category gets only its name; no id is set here.
            FriendLinkClassInfo model = new FriendLinkClassInfo();
            model.name = txtClsname.Text;

            if (bllFriendLinkClass.Add(model))
            {
                ShowMessager("添加成功！", MessageType.Ok);
            }
            else
            {
                ShowMessager("添加失败！", MessageType.Error);
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            FriendLinkClassInfo model = new FriendLinkClassInfo();
            // The category to change is the one selected in the drop-down, so its id comes from
            // the list value and not from typed text.
            model.id = int.Parse(ddlMenu.SelectedValue);
            model.name = txtClsname.Text;

            if (bllFriendLinkClass.Update(model))
            {
                ShowMessager("修改成功！", MessageType.Ok);
            }
            else
            {
                ShowMessager("修改失败！", MessageType.Error);
            }
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            CheckReadOnly();
            // The delete targets the drop-down selection, and the result of Delete chooses between
            // the success and failure messages.
            if (bllFriendLinkClass.Delete(int.Parse(ddlMenu.SelectedValue)))
            {
                ShowMessager("删除成功！", MessageType.Ok);
            }
            else
            {
                ShowMessager("删除失败！", MessageType.Error);
            }
        }

    }
}
