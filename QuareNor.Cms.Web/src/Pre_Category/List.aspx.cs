/*
 * Shows the category tree in a repeater and handles deletes from it. The no_list and orderby query
 * values choose between the whole tree and one scoped sub-list, and they also shape the links that
 * GetOperation builds for each row. Page_Load reads these values on every request but binds only
 * on first load. ItemDataBound indents each row by its depth. The delete command rebinds the list
 * only after a successful delete.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;

using QuareNor.Common;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Category
{
    /// <summary>
    /// 类别列表
    /// </summary>
    public partial class List : AdminPager
    {
        #region 属性定义========================================
        Category bllCategory = new Category();
        /// <summary>
        /// Starts true; Page_Load clears it when orderby is no_list, so a scoped list uses
        /// GetNolistList instead of GetOrderList.
        /// </summary>
        bool isOrder = true;
        string orderby = "";
        protected string bindNoList = "";
        #endregion

        #region 页面加载========================================
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            
            // A missing no_list gives an empty string, which means the whole tree from the root;
            // values are only trimmed.
            this.bindNoList = (Request.QueryString["no_list"] == null) ? "" : Request.QueryString["no_list"].Trim();
            this.orderby = (Request.QueryString["orderby"] == null) ? "" : Request.QueryString["orderby"].Trim();
            // 如果参数里面带了orderby="no_list"，则调用“bllCategory.GetNolistList(bindNoList)”方法
            if (orderby.ToLower() == "no_list")
            {
                this.isOrder = false;
            }

            // After a postback the repeater keeps its bound items, and the delete handler rebinds
            // on its own.
            if (!(IsPostBack))
            {
                this.BindData();
            }
        }
        #endregion

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            // For example, an empty no_list calls GetSubList(0, true); a set no_list with
            // orderby=no_list calls GetNolistList(no_list); any other orderby calls
            // GetOrderList(no_list).
            DataTable dt = (bindNoList == "") ?
                this.bllCategory.GetSubList(0, true) :
                ((isOrder) ? this.bllCategory.GetOrderList(bindNoList) : this.bllCategory.GetNolistList(bindNoList));
            this.rptMenuList.DataSource = dt.DefaultView;
            this.rptMenuList.DataBind();
        }

        #region 列表RPT==========================================
        protected void rptMenuList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem
                ||
                e.Item.ItemType == ListItemType.Item)
            {
                Literal litFirst = (Literal)e.Item.FindControl("litFirst");
                Label labName = (Label)e.Item.FindControl("labName");
                string itemTxt = "<span style=\" width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string strFolderOpen = "<img src=../images/openfolder.gif align=absmiddle />";
                string strFolder = "<img src=../images/folder.gif align=absmiddle />";
                string strFolderT = "<img src=../images/t.gif align=absmiddle />";

                DataRowView drv = (DataRowView)e.Item.DataItem;
                // no_list_len is the row's depth and must parse as an int. Depth 1 gets bold text
                // and the open-folder icon. Deeper rows get a right-aligned span of depth times 20
                // px holding the branch and folder icons, so depth 3 gives 60 px.
                int nolistlen = int.Parse(drv["no_list_len"].ToString());
                if (nolistlen == 1)
                {
                    labName.Font.Bold = true;
                    litFirst.Text = strFolderOpen;
                }
                else
                {
                    litFirst.Text = string.Format(itemTxt, nolistlen * 20, strFolderT, strFolder);
                }
            }
        }
        #endregion

        #region rptMenuList_ItemCommand============================
        protected void rptMenuList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // 判断是否为演示系统
            CheckReadOnly();

            HiddenField hidId = ((HiddenField)e.Item.FindControl("hidId"));
            switch (e.CommandName)
            {
                case "btnDelete":
                    // hidId holds the row's id and must parse as an int; the list is rebound only
                    // when the delete succeeds.
                    if (this.bllCategory.Delete(int.Parse(hidId.Value)))
                    {
                        this.BindData();
                    }
                    else
                    {
                        // 删除操作失败!
                        this.ShowMessager("删除操作失败!", Type_Message.Error);
                    }
                    break;
            }
        }
        #endregion

        #region protected string GetOperation(object objId, object objNoList)=================
        protected string GetOperation(object objId, object objNoList)
        {
            StringBuilder sb = new StringBuilder();
            // In the full tree each row links back to this page scoped to its no_list, with
            // orderby URL-encoded. Inside a scoped list the first link adds under the row's id
            // instead.
            if (bindNoList == "")
            {
                sb.Append("<a href=\"List.aspx?no_list=" + objNoList.ToString() + "&orderby=" + Server.UrlEncode(orderby) + GetBaseParams("&") + "\">管理</a> | ");
            }
            else
            {
                sb.Append("<a href=\"Add.aspx?id=" + objId.ToString() + GetBaseParams("&") + "\">添加</a> | ");
            }
            sb.Append("<a href=\"Edit.aspx?id=" + objId.ToString() + GetBaseParams("&") + "\">编辑</a> | ");
            // The returned text ends with a separator after the edit link.
            return sb.ToString();
        }
        #endregion
    }
}
