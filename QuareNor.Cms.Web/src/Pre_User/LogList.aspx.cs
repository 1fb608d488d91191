/*
 * Admin page listing log entries, filtered by the query "action" keyword. The first request may
 * delete one entry (t=delete with a numeric id) and then binds a page of logs to rptAdmin. The
 * image button deletes every checked Repeater row, reading each row's id from its hidden field.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using QuareNor.Cms.Custom;

namespace QuareNor.Cms.Web.Admin.Pre_User
{
    public class LogList : QuareNor.Cms.Page.AdminPager
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtAction;
        protected global::System.Web.UI.WebControls.Repeater rptAdmin;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton_all_del;
        protected global::System.Web.UI.WebControls.Literal litPager;

        private string action = "";
        private int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // Read on every request, postbacks included; the keyword filters GetLogList and is
            // carried in every pager link.
            action = Request.QueryString["action"] == null ? "" : Request.QueryString["action"].Trim();

            if (!IsPostBack)
            {
                string actionType = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                string delete_id = Request.QueryString["id"] == null ? "" : Request.QueryString["id"].Trim();
                // The list is bound after the delete, so the removed entry is already gone from
                // this response.
                if (actionType == "delete" && QuareNor.Common.Utils.IsNumeric(delete_id))
                {
                    CheckReadOnly();
                    new QuareNor.Cms.BLL.IUser().DeleteLog(int.Parse(delete_id));

                }
                txtAction.Text = action;
                rptAdmin_bind();
            }
        }

        #region 绑定资料=====================================
        private void rptAdmin_bind()
        {
            string page = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            // A missing page defaults to 0 and goes to GetLogList unchanged; Pagination clamps its
            // own copy to at least 1.
            int pageIndex = int.Parse(page);
            int count = 0;
            DataTable dt = new QuareNor.Cms.BLL.IUser().GetLogList(pageSize, pageIndex, action, "id", out count);
            // The format already holds '?', so Pagination adds none; UrlEncode keeps the keyword a
            // single query value.
            litPager.Text = QuareNor.Common.Pager.Pagination(count, pageSize, pageIndex, "?action=" + Server.UrlEncode(action) + "&page={0}", "", true, true);
            rptAdmin.DataSource = dt;
            rptAdmin.DataBind();

        }

        #endregion

        #region 批量删除资料=====================================
        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            //从rptAdmin中读取出相应checkbox和隐藏域控件
            QuareNor.Cms.BLL.IUser BLL = new QuareNor.Cms.BLL.IUser();
            int t = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Convert.ToInt32 throws if a row's hidid value isn't numeric, which stops the
                // loop after the earlier rows are already deleted.
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox item_chk = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (item_chk.Checked)
                {
                    BLL.DeleteLog(id);
                    // t counts checked rows; with no row checked, the failure message is shown.
                    t++;
                }
            }
            if (t==0 )
            {
                ShowMessager("批量删除信息失败！");
            }
            else
            {
                ShowMessager("批量删除<b>" + t + "</b>条信息成功！", Type_Message.Ok);
            }
        }
        #endregion
    }
}
