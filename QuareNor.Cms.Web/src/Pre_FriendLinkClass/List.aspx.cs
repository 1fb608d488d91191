/*
 * Admin page that manages link categories with a single drop-down and one name box. Add creates a
 * category from the typed name, while update and delete act on the category currently selected in
 * the drop-down. The drop-down is filled only on the first load, so categories added, renamed or
 * removed on a postback don't appear in it until the page is loaded again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin.Pre_FriendLinkClass
{
    public partial class List : QuareNor.Cms.Page.AdminPager
    {
        private BLL.FriendLinkClass bllFriendLinkClass = new BLL.FriendLinkClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();

            if (!IsPostBack)
            {
                BindData();
            }
        }


        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            DataTable dt = bllFriendLinkClass.GetList();
            ddlMenu.Items.Clear();
            // The placeholder has an empty value. Update and delete pass that value to int.Parse,
            // so choosing the placeholder makes those buttons throw before they reach the business
            // object.
            ddlMenu.Items.Add(new ListItem("请选择所属分类", ""));
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();

                ListItem item = new ListItem(name, id);
                ddlMenu.Items.Add(item);
            }
        }

        /// <summary>
        /// 增加
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            FriendLinkClassInfo fModel = new FriendLinkClassInfo();
            // The name is saved exactly as typed, without trimming.
            fModel.name = this.txtClsname.Text;
            if (bllFriendLinkClass.Add(fModel))
            {
                ShowMessager("添加成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("添加失败！", Type_Message.Error);
            }
        }



        /// <summary>
        ///修改
        /// </summary>
        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            // Loads the selected category first, so the update keeps its other values and changes
            // only the name.
            FriendLinkClassInfo fModel = bllFriendLinkClass.GetFriendLinkClassInfo(int.Parse(ddlMenu.SelectedValue));
            fModel.name = this.txtClsname.Text;
            if (bllFriendLinkClass.Update(fModel))
            {
                ShowMessager("修改成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("修改失败！", Type_Message.Error);
            }
        }

        /// <summary>
        ///删除
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            CheckReadOnly();

            // Deletes by the selected id directly, without loading the category first.
            if (bllFriendLinkClass.Delete(int.Parse(ddlMenu.SelectedValue)))
            {
                ShowMessager("删除成功！", Type_Message.Ok);
            }
            else
            {
                ShowMessager("删除失败！", Type_Message.Error);
            }
        }
    }
}
