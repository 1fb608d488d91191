/*
 * Shows the administrator log in pages of 15, filtered by an action text from the query string,
 * and deletes log entries singly via t=delete or in bulk from checked rows. The filter is read on
 * every request, echoed into txtAction on first load and reused in the pager links. Single deletes
 * run before binding, so the removed entry is already gone from the list.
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
using QuareNor.Cms.Model;
using QuareNor.Common;
using QuareNor.Safe;
using System.Data.SqlClient;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_Adminer
{
    public partial class LogList : AdminPager
    {
        Adminer bllAdminer = new Adminer();
        private string action = "";
        private int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            this.action = Request.QueryString["action"] == null ? "" : Request.QueryString["action"].Trim();
            if (!this.IsPostBack)
            {
                string t = (Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim());
                string id = (Request.QueryString["id"] == null ? "" : Request.QueryString["id"].Trim());
                // CheckReadOnly runs for any t=delete, even when the id is not numeric and nothing
                // is deleted.
                if (t == "delete")
                {
                    CheckReadOnly();
                    if (Utils.IsNumeric(id))
                    {
                        bllAdminer.DeleteLog(int.Parse(id));
                    }
                }

                txtAction.Text = this.action;
                this.rptAdmin_bind();
            }
        }
        #region rptAdmin_bind()方法========
        private void rptAdmin_bind()
        {
            string page = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();

            // Page defaults to 0; a non-numeric value makes Int32.Parse throw.
            int currentPage = Int32.Parse(page);

            int pageCounts = 0;
            // The out value feeds Pagination together with pageSize and currentPage, and the link
            // template keeps the encoded action filter so paging stays on the same filter.
            DataTable dt = bllAdminer.GetLogList(this.pageSize, currentPage, this.action, "id", out pageCounts);
            this.litPager.Text = QuareNor.Common.Pager.Pagination(pageCounts, this.pageSize, currentPage, "?action=" + HttpUtility.UrlEncode(action) + "&page={0}"+this.GetBaseParams("&"), "", true, true);

            this.rptAdmin.DataSource = dt;
            this.rptAdmin.DataBind();
        }
        #endregion

        #region  多选删除记录========
        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            int counter = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Every row's hidden id is parsed before its checkbox is looked at, so a
                // non-integer value throws even for unchecked rows.
                int intId = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox cb = (CheckBox)rptAdmin.Items[i].FindControl("ID_list") as System.Web.UI.WebControls.CheckBox;
                if (cb.Checked)
                {
                    bllAdminer.DeleteLog(intId);
                    counter++;
                }
            }
            // counter is zero when no box was checked, and that is reported as a failure.
            if (counter == 0)
            {
                this.ShowMessager("批量删除信息失败！",Type_Message.Error);
            }
            else
            {
                this.ShowMessager("批量删除<b>"+counter+"</b>条信息成功！",Type_Message.Ok);
            }
        }
        #endregion
    }
}
