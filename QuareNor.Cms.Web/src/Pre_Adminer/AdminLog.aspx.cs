/*
 * Lists admin operation log entries a page at a time, filtered by the action query value. Entries
 * can be deleted one at a time through the query string or in bulk through the checkboxes in the
 * repeater. Page_Load checks power first and reads the action filter on every request, so later
 * handlers see it on postbacks too. On the first request a single delete runs before the bind, so
 * the list shown already lacks that entry. The bulk delete handler works on the repeater items
 * restored after postback, not on a fresh query.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Page;
using QuareNor.Cms.Model;
using QuareNor.Cms.Utility;
using QuareNor.Common;


namespace QuareNor.Cms.Web.Admin.Pre_Adminer
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class AdminLog : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txtAction;
        protected Repeater rptAdmin;
        protected ImageButton ImageButton_all_del;
        protected Literal litPager;

        /// <summary>
        /// 实例化BLL
        /// </summary>
        Adminer bllAdminer = new Adminer();
        /// <summary>
        /// 接收参数 操作类型
        /// </summary>
        private string action = "";
        /// <summary>
        /// Rows per page; the same value goes to the log query and to the pager, so the page links
        /// match the data.
        /// </summary>
        int pageSize = 15;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            // This is read outside the IsPostBack check, so the filter is also set when the bulk
            // delete button posts back.
            action = Request.QueryString["action"] == null ? "" : Request.QueryString["action"].Trim();
            if (!IsPostBack)
            {
                string type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                string logid = Request.QueryString["id"] == null ? "" : Request.QueryString["id"].Trim();
                // A delete runs only when t is exactly "delete" and id is numeric; any other
                // combination just shows the list.
                if (type == "delete" && Utils.IsNumeric(logid))
                {
                    bllAdminer.DeleteLog(int.Parse(logid));
                }
                //业务管理列表
                txtAction.Text = action;
                rptAdmin_bind();
            }
        }

        /// <summary>
        /// 绑定
        /// </summary>
        private void rptAdmin_bind()
        {
            string page = Request.QueryString["page"] == null ? "0" : Request.QueryString["page"].Trim();
            int _page = int.Parse(page);


            //取得分页数
            int count = 0;
            // The query receives the page number minus one while the pager receives it unchanged,
            // so page 3 in the link asks the query for index 2; count comes back as the total
            // matching rows for the pager.
            DataTable dt = bllAdminer.GetLogList(pageSize, _page - 1, action, "id", out count);
            //初始化分页数值
            litPager.Text = Pager.Pagination(count, pageSize, _page, "?action=" + HttpUtility.UrlEncode(action) + "&page={0}", "", true, true); ;
            rptAdmin.DataSource = dt;
            rptAdmin.DataBind();
        }


        /// <summary>
        /// 删除选择
        /// </summary>
        protected void ImageButton_all_del_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CheckReadOnly();
            int del_number = 0;
            for (int i = 0; i < rptAdmin.Items.Count; i++)
            {
                // Each row's log id is carried in the hidid hidden field and is trimmed before
                // conversion.
                int id = Convert.ToInt32(((HiddenField)rptAdmin.Items[i].FindControl("hidid")).Value.Trim());
                CheckBox ID_list = (CheckBox)rptAdmin.Items[i].FindControl("ID_list");
                if (ID_list.Checked)
                {
                    bllAdminer.DeleteLog(id);
                    del_number += 1;
                }
            }
            // Every ticked row is counted whatever DeleteLog does, so zero here means no box was
            // ticked.
            if (del_number == 0)
            {
                ShowMessager("批量删除信息失败！", MessageType.Error);
            }
            else
            {
                ShowMessager("批量删除<b>" + del_number + "</b>条信息成功！", MessageType.Ok);
            }
        }
    }
}
