/*
 * Category tree admin page. Without no_list in the query string it lists the top-level categories.
 * With no_list it lists that one branch, ordered by the Order column unless orderby=no_list picks
 * the branch-code ordering. Each repeater row is indented by its no_list_len and gets operation
 * links from GetOperation, which the markup calls per row. The manage link carries both no_list
 * and orderby, so the chosen ordering survives navigation into a branch. Delete commands pass the
 * read-only check and then rebind the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Category
{
    public partial class Admin : AdminPager
    {
        Category bllCategory = new Category();

        /// <summary>
        /// Set to false only when orderby equals no_list, compared case-insensitively.
        /// </summary>
        private bool isOrder = true;//是否根据Order排序
        private string orderby = "";
        
        /// <summary>
        /// An empty string means the top level; otherwise it holds the branch code being viewed.
        /// GetOperation also reads it to choose which links to emit.
        /// </summary>
        protected string bindNoList = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            base.CheckPower();
            bindNoList = Request.QueryString["no_list"] == null ? "" : Request.QueryString["no_list"].Trim();
            orderby = Request.QueryString["orderby"] == null ? "" : Request.QueryString["orderby"].Trim();

            if (orderby.ToLower() == "no_list")
            {
                isOrder = false;   
            }
            
            if (!IsPostBack)
            {
                BindData();
            }

        }

        private void BindData()
        {
            // Three cases. With no branch it calls GetSubList(0, true). With a branch and isOrder
            // it calls GetOrderList. With a branch and orderby=no_list it calls GetNolistList.
            System.Data.DataTable dt = bindNoList == "" ? bllCategory.GetSubList(0, true) : isOrder ? bllCategory.GetOrderList(bindNoList) : bllCategory.GetNolistList(bindNoList);
            rptMenuList.DataSource = dt.DefaultView;
            rptMenuList.DataBind();
        }

        protected void rptMenuList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Literal litFirst = (Literal)e.Item.FindControl("litFirst");
                Label labName = (Label)e.Item.FindControl("labName");

                string cssStyle = "<span style=\" width:{0}px; display:block; float:left; text-align:right; vertical-align:middle; line-height:25px; height:25px;\">{1}{2}</span>";
                string faImgUrl = "<img src=../images/openfolder.gif align=absmiddle />";
                string folderImgUrl = "<img src=../images/folder.gif align=absmiddle />";
                string lineImgUrl = "<img src=../images/t.gif align=absmiddle />";

                System.Data.DataRowView drv= (System.Data.DataRowView)e.Item.DataItem;
                // no_list_len gives the row's depth. A value of 1 marks a top-level row, which is
                // drawn bold with the open-folder icon.
                int noLen = int.Parse(drv["no_list_len"].ToString());

                if (noLen == 1)
                {
                    labName.Font.Bold = true;
                    litFirst.Text = faImgUrl;
                }
                else
                {
                    // Deeper rows get a right-aligned span 20px wide per level holding the line
                    // and folder icons; for example, no_list_len 3 gives a 60px span.
                    litFirst.Text = string.Format(cssStyle, noLen * 20, lineImgUrl, folderImgUrl);
                }
            }
        }

        protected void rptMenuList_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            base.CheckReadOnly();

            HiddenField hidId = (HiddenField)e.Item.FindControl("hidId");
            switch (e.CommandName)
            {
                case "btnDelete":
                    if (bllCategory.Delete(int.Parse(hidId.Value)))
                    {
                        // BindData runs only on first load, so after a postback delete the
                        // repeater is rebound here to drop the removed row. On failure the old
                        // list stays and a message is shown.
                        BindData();
                    }
                    else
                    {
                        ShowMessager("删除操作失败!", MessageType.Error);
                    }
                    break;
                default:
                    break;
            }
        }

        protected string GetOperation(object objId, object objNoList)
        {
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            
            // At the top level each row links to its own branch view; inside a branch it links to
            // adding a child instead. The edit link is always appended, and the returned string
            // ends with a trailing separator.
            if (bindNoList == "")
            {
                stb.Append("<a href=\"Admin.aspx?no_list=" + objNoList.ToString() + "&orderby=" + HttpUtility.UrlEncode(orderby) + "\">管理</a> | ");
            }
            else
            {
                stb.Append("<a href=\"Add.aspx?id=" + objId.ToString() + "\">添加</a> | ");
            }
            
            stb.Append("<a href=\"Edit.aspx?id=" + objId.ToString() + "\">编辑</a> | ");
            return stb.ToString();  
        }
    }
}
