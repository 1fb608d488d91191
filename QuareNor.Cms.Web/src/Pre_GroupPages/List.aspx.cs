/*
 * Admin list page for permission pages. It shows them one page at a time with a pager, deletes a
 * single page when the query asks for it, and deletes the checked rows when the batch button is
 * pressed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using QuareNor;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_GroupPages
{
    public class List : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater rptAdmin;
        protected ImageButton ImageButton_all_del;
        protected Literal litPager;

        private GroupPages bllGroupPages = new GroupPages();
        /// <summary>
        /// Rows per listing page, also passed to the pager.
        /// </summary>
        int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            // 权限检查
            CheckPower();

            if (!this.IsPostBack)
            {
                this.rptAdmin_bind();
            }
        }

        //绑定数据
        private void rptAdmin_bind()
        {
            string act = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
            string curid = Request.QueryString["id"] == null ? "0" : Request.QueryString["id"].Trim();

            // A single delete runs before the list is read, so the listing that follows no longer
            // contains the removed row.
            if (act == "delete")
            {
                // 权限设置：只读权限
                CheckReadOnly();

                bllGroupPages.Delete(int.Parse(curid));
            }

            string currentPage = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            // The page index defaults to 0 when no page value is given.
            int pageIndex = int.Parse(currentPage);

            int recordCount;
            DataTable ds = bllGroupPages.GetList(this.pageSize, pageIndex, "id", out recordCount);

            // Pager links take the form ?page=N.
            this.litPager.Text = Common.Pager.Pagination(recordCount, this.pageSize, pageIndex, "?page={0}", "", true, true);
            this.rptAdmin.DataSource = ds;
            this.rptAdmin.DataBind();
        }

        //批量删
        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // 权限设置：只读权限
            CheckReadOnly();

            int i = 0;
            for (int ii = 0; ii < rptAdmin.Items.Count; ii++)
            {
                // Every row's hidden id is parsed, whether or not its box is checked.
                int curcid = Convert.ToInt32(((HiddenField)rptAdmin.Items[ii].FindControl("hidid")).Value.Trim());
                CheckBox ID_list = (CheckBox)rptAdmin.Items[ii].FindControl("ID_list");

                if (ID_list.Checked)
                {
                    if (bllGroupPages.Delete(curcid))
                    {
                        i += 1;
                    }
                }
            }

            // i counts only deletions that returned true, so a batch in which every Delete failed
            // reports failure.
            if (i == 0)
            {
                ShowMessager("批量删除信息失败！", Type_Message.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + i + "</b>条信息成功！", Type_Message.Ok);
            }
        }
    }
}
