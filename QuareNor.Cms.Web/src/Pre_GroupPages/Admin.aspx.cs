/*
 * Pages through group-page records in a repeater, 15 to a page, with a pager built from the total
 * count. Records are deleted either singly through the query string or in bulk from checked rows.
 * The single delete runs inside the bind step before the list is read, so the page shown already
 * leaves the removed record out.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.Web.Admin;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_GroupPages
{
    public partial class Admin : AdminPager
    {
        GroupPages bllGroupPages = new GroupPages();
        int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                rptAdmin_bind();
            }
        }

        void rptAdmin_bind()
        {
            string action = (Request.QueryString["t"] == null) ? "" : Request.QueryString["t"].Trim();
            string id = (Request.QueryString["id"] == null) ? "0" : Request.QueryString["id"].Trim();
            if (action == "delete")
            {
                CheckReadOnly();
                bllGroupPages.Delete(int.Parse(id));
            }

            string page = (Request.QueryString["page"] == null) ? "0" : Request.QueryString["page"].Trim();
            // Pages are 1-based in the query string and 0-based for GetList, so page=3 asks for
            // index 2. Without a page value intPage is 0 and GetList receives -1.
            int intPage = Int32.Parse(page);
            int totalrecord = 0;
            DataTable rList = bllGroupPages.GetList(pageSize, intPage - 1, "id", out totalrecord);
            litPager.Text = Pager.Pagination(totalrecord, pageSize, intPage, "?page={0}", "", true, true);
            rptAdmin.DataSource = rList;
            rptAdmin.DataBind();
        }

        protected void ImageButton_all_del_Click(object sender, ImageClickEventArgs e)
        {
            CheckReadOnly();
            int del_count = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Each repeater row carries its record id in the hidden field hidid and its
                // selection in the checkbox ID_list.
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox del_ID_list = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (del_ID_list.Checked)
                {
                    //删除操作
                    if (bllGroupPages.Delete(id))
                    {
                        del_count += 1;
                    }
                }
            }
            // del_count counts only deletes that returned true. The error message therefore
            // appears when nothing was removed, and otherwise the message reports how many rows
            // were.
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
