/*
 * Admin page for user accounts. Each request runs CheckPower and reads the optional username
 * filter "u". The first request then either deletes users (t=delete with an id, or a comma list in
 * ids) or builds the user table. rptAdmin_bind writes the table as raw HTML into litDataString and
 * the pager into litPager. It also stores the column count in hidColspan, which Page_Load then
 * copies into colspan.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Page;
using QuareNor.Cms.Web.Admin;

namespace QuareNor.Cms.Web.Admin.Pre_User
{
    public partial class Admin : AdminPager
    {
        int pageSize = 15;

      
        private string username = "";

        protected int colspan = 1;

        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            username = (Request.QueryString["u"] == null) ? "" : Request.QueryString["u"].Trim();
            txtUsername.Text = username;
            if (!IsPostBack)
            {
                string action = (Request.QueryString["t"] == null) ? "" : Request.QueryString["t"].Trim();
                string id = (Request.QueryString["id"] == null) ? "" : Request.QueryString["id"].Trim();
                string uids = (Request.QueryString["ids"] == null) ? "" : Request.QueryString["ids"].Trim();
                // A delete request never calls rptAdmin_bind: a single delete redirects on
                // success, and a batch delete only shows the count.
                if (action == "delete")
                {
                    if (id != "")
                    {
                        Delete_user(Int32.Parse(id));
                    }
                    if (uids != "")
                    {
                        Delete_users(uids.Split(','));
                    }
                }
                else
                {
                    rptAdmin_bind();
                }
            }
            // On the first request this reads the value rptAdmin_bind has just stored; on postback
            // it comes from the posted hidden field.
            colspan = Int32.Parse(hidColspan.Value);  
        }

        void Delete_user(int uid)
        {
            CheckReadOnly();
            //指定ID单删
            if (QuareNor.Cms.BLL.User.Delete(uid))
            {
                // Redirecting to the bare page drops t=delete from the URL, so a refresh won't
                // repeat the delete.
                Response.Redirect("Admin.aspx");
            }
            else
            {
                ShowMessager("删除用户失败！", QuareNor.Cms.Custom.MessageType.Error);
            }
        }

        void Delete_users(string[] uids)
        {
            CheckReadOnly();
            int del_count = 0;
            //批量删除
            foreach (string str in uids)
            {
                // Entries equal to "0" are skipped, and only deletions that User.Delete reports as
                // done are counted: "3,0,5" with one failure reports 1.
                if (str != "0")
                {
                    if (QuareNor.Cms.BLL.User.Delete(int.Parse(str)))
                    {
                        del_count++;
                    }
                }
            }

            //显示操作
            ShowMessager("批量删除<b>" + del_count + "</b>条信息成功！", QuareNor.Cms.Custom.MessageType.Ok);
        }

        void rptAdmin_bind()
        {
            // The page number is 1-based and defaults to "0"; GetList gets intPage - 1, while
            // Pagination clamps its own copy to at least 1.
            string page = (Request.QueryString["page"] == null) ? "0" : Request.QueryString["page"].Trim();
            int intPage = Int32.Parse(page);

            int totalrecord = 0;
            // An empty username gives an empty fragment and no filter; otherwise the fragment
            // starts with " and " and compares the configured username column.
            string where = (username == "") ? "" : " and " + WebConfig.GetUserField("username") + "='" + StringHelper.SqlFilter(username) + "'";
            DataTable dt = QuareNor.Cms.BLL.User.GetList(pageSize, intPage - 1, where, WebConfig.UsersSelectFields, out totalrecord);
            // "page={0}" has no '?' or '/', so Pagination prefixes '?', giving links like
            // "?page=3".
            litPager.Text = Pager.Pagination(totalrecord, pageSize, intPage, "page={0}", "", true, true);

            string thStr2 = "<td align=\"center\" {0} height=\"25\" nowrap=\"nowrap\" bgcolor=\"#DDE9FF\">{1}</td>";
            string tdStr2 = "<td align=\"center\" nowrap=\"nowrap\" bgcolor=\"#F4FBFF\">{0}</td>";
            StringBuilder sb = new StringBuilder();

            int fieldCount = dt.Columns.Count;
            // Integer share per data column: with 4 columns each data header gets width 25%.
            int tdWidth = 100 / fieldCount;
            string keyFieldName = WebConfig.GetUserField("id");

            sb.AppendLine("<tr>");
            // The blank checkbox header, plus the "操作" header after the fields, is why hidColspan
            // is set to fieldCount + 2.
            sb.AppendLine(String.Format(thStr2, "width=\"25\"", ""));
            for (int i = 0; i < fieldCount; i++)
            {
                string fieldName = dt.Columns[i].ColumnName;
                sb.AppendLine(String.Format(thStr2, "width=\"" + tdWidth + "%\"", fieldName));
            }

            //操作
            sb.AppendLine(String.Format(thStr2, "width=\"100\"", "操作"));
            sb.AppendLine("</tr>");

            foreach (DataRow dr in dt.Rows)
            {
                sb.AppendLine("<tr>");
                sb.AppendLine(String.Format(tdStr2, "<input name=\"iptbox\" type=\"checkbox\" value=\"" + dr[keyFieldName] + "\" />"));
                for (int i = 0; i < fieldCount; i++)
                {
                    sb.AppendLine(String.Format(tdStr2, HttpUtility.HtmlEncode(dr[i].ToString())));
                }
                // For key 7 this emits "SetUser.aspx?t=edit&id=7" and a confirm-guarded
                // "?t=delete&id=7", which Page_Load handles as a single delete.
                sb.AppendLine(String.Format(tdStr2, "<a href=\"SetUser.aspx?t=edit&id=" + dr[keyFieldName] + "\">编辑</a> | <a href=\"?t=delete&id=" + dr[keyFieldName] + "\" onClick=\"return window.confirm('确定删除 [" + dr[keyFieldName] + "] 吗?');\">删除</a>"));
                sb.AppendLine("</tr>");
            }

            this.hidColspan.Value = (fieldCount + 2).ToString();
            litDataString.Text = sb.ToString();
        }
}
}
