/*
 * Lists the comments for the current admin's model in a paged repeater, filtered by the keyword,
 * exact-match and locked flags from the query string. On the first GET, a "t" action of delete or
 * updatetip is applied to the comment named by id before the list binds; both actions first pass
 * CheckReadOnly. Two buttons act on the checked repeater rows: one deletes them, the other unlocks
 * them. Each reports how many calls succeeded.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Common;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin.Pre_Comment
{
    public partial class Admin : QuareNor.Cms.Page.AdminPager
    {
        private Comment bllComment = new Comment();
        public string keyword = "";
        public string isexact = "";
        public string islocked = "";
        private int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string actions = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                switch (actions)
                {
                    case "delete":
                        CheckReadOnly();
                        // Request["id"] looks in the query string and then the other request
                        // collections. int.Parse throws if id is missing or not numeric.
                        bllComment.Delete(int.Parse(Request["id"]));
                        break;
                    case "updatetip":
                        CheckReadOnly();
                        bllComment.UpdateTip(int.Parse(Request["id"]), int.Parse(Request["value"]));
                        break;
                }
                rptAdmin_bind();
            }
        }


        private void rptAdmin_bind()
        {
            keyword = Request.QueryString["keyword"] == null ? "" : Request.QueryString["keyword"].Trim();
            // Both flags default to "0" and count as true only when exactly "1", so any other
            // value means false.
            isexact = Request.QueryString["isexact"] == null ? "0" : Request.QueryString["isexact"].Trim();
            islocked = Request.QueryString["islocked"] == null ? "0" : Request.QueryString["islocked"].Trim();
            // Each filter is URL-encoded into the pager link so it survives paging. For example,
            // keyword "a b" is written as "a+b".
            string queryString = "keyword=" + HttpUtility.UrlEncode(keyword) + "&isexact=" + HttpUtility.UrlEncode(isexact) + "&islocked=" + HttpUtility.UrlEncode(islocked) + "&page={0}";

            bool isexactbool = isexact == "1" ? true : false;
            bool islockedbool = islocked == "1" ? true : false;

            string page = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            int pageIndex = int.Parse(page);
            int count = 0;

            // Only comments for the admin's sys_model_id are fetched. The page number is passed
            // minus one, so page=2 becomes index 1, and no page parameter gives -1.
            DataTable list = bllComment.GetList(adminer.sys_model_id, pageSize, pageIndex - 1, keyword, isexactbool, islockedbool, true, out count);
            this.litPager.Text = Pager.Pagination(count, pageSize, pageIndex, queryString);
            rptAdmin.DataSource = list.DefaultView;
            rptAdmin.DataBind();
        }

        protected void ImageButton_all_del_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int sucCount = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                int id = int.Parse(((System.Web.UI.WebControls.Label)rptAdmin.Items[i].FindControl("labId")).Text);
                System.Web.UI.WebControls.CheckBox ID_list_cb = (System.Web.UI.WebControls.CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (ID_list_cb.Checked)
                {
                    if (bllComment.Delete(id))
                    {
                        sucCount++;
                    }
                }
            }
            // Zero means nothing was checked, or every checked delete failed.
            if (sucCount == 0)
            {
                ShowMessager("批量删除信息失败！", Custom.MessageType.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + sucCount + "</b>条信息成功！");
            }
        }

        protected void ImageButton_all_unlock_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int sucCount = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Row ids come from the labId label in each item, as in the delete handler.
                int id = Convert.ToInt32(((System.Web.UI.WebControls.Label)rptAdmin.Items[i].FindControl("labId")).Text);
                System.Web.UI.WebControls.CheckBox ID_list_cb = (System.Web.UI.WebControls.CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (ID_list_cb.Checked)
                {
                    // UpdateLocked with false clears the lock, and the message counts this as an
                    // approval.
                    if (bllComment.UpdateLocked(id, false))
                    {
                        sucCount++;
                    }
                }
            }
            if (sucCount == 0)
            {
                ShowMessager("批量审核信息失败！", Custom.MessageType.Error);
            }
            else
            {
                ShowMessager("批量审核<b>" + sucCount + "</b>条信息成功！");
            }
        }
    }
}
