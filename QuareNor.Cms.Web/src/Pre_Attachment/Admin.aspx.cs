/*
 * Lists attachments in a paged repeater for the admin page, filtered by an exact title match on
 * the keyword query parameter. On the first GET, a request with t=delete and a numeric id removes
 * that attachment before the list is bound, so the list shown no longer has it. The bulk-delete
 * button walks the repeater rows bound on that first request, deletes every checked one and
 * reports how many deletions succeeded.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Admin.Pre_Attachment
{
    public partial class Admin : AdminPager
    {
        Attachment bllAttachment = new Attachment();
        public string keyword = "";
        
        int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                keyword = (Request.QueryString["keyword"] == null) ? "" : Request.QueryString["keyword"].Trim();
                string action = (Request.QueryString["t"] == null) ? "" : Request.QueryString["t"];
                string id = (Request.QueryString["id"] == null) ? "" : Request.QueryString["id"];
                if (action == "delete" && Utils.IsNumeric(id))
                {
                    bllAttachment.Delete(Int32.Parse(id));
                }
                rptAdmin_bind(keyword);
            }
        }

        void rptAdmin_bind(string keyword)
        {
            string page = (Request.QueryString["page"] == null) ? "0" : Request.QueryString["page"].Trim();
            int intPage = Int32.Parse(page);
            // The keyword is carried in every pager link so the filter survives paging, and the
            // {0} slot is left for Pager.Pagination to fill with a page number.
            string strCol = "?keyword="+keyword+"&page={0}";
            // Single quotes are doubled for the SQL literal: keyword O'Brien becomes " and
            // title='O''Brien'". An empty keyword adds no condition, so every attachment is
            // listed.
            string where = (keyword == "") ? "" : " and title='" + keyword.Replace("'", "''") + "'";
            int totalrecord = 0;
            // GetList receives the page number minus one, so page=3 passes 2. With no page
            // parameter the default "0" passes -1. A non-numeric page makes Int32.Parse above
            // throw.
            DataTable rList = bllAttachment.GetList(pageSize, intPage - 1, where, "id", out totalrecord);
            litPager.Text = Pager.Pagination(totalrecord, pageSize, intPage, strCol, "", true, true);
            rptAdmin.DataSource = rList.DefaultView;
            rptAdmin.DataBind();
        }

        protected void ImageButton_all_del_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int del_count = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // The id is read from the row's Label_id label, so that label must be bound in
                // every repeater item.
                int id = Convert.ToInt32(((Label)rptAdmin.Items[i].FindControl("Label_id")).Text);
                CheckBox del_ID_list = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (del_ID_list.Checked)
                {
                    //删除操作
                    if (bllAttachment.Delete(id))
                    {
                        del_count++;
                    }
                }
            }
            // A count of zero covers both cases: nothing was checked, or every checked delete
            // returned false.
            if (del_count == 0)
            {
                //批量删除信息失败！
                ShowMessager("批量删除信息失败！", QuareNor.Cms.Custom.MessageType.Error);
            }
            else
            {
                //批量删除信息成功
                ShowMessager("批量删除<b>" + del_count + "</b>条信息成功！", QuareNor.Cms.Custom.MessageType.Ok);
            }
        }
    }
}
