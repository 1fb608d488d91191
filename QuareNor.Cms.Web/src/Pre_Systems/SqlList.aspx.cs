/*
 * Shows the stored SQL entries as table rows in the admin area. rptAdmin_bind builds a single row
 * template with {0} and {1} slots and hands it to WebConfig.GetSqlFormat. The returned markup is
 * written into the page literal.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.Cms.Model;
using System.Text;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    /// <summary>
    /// sql列表
    /// </summary>
    public class SqlList : AdminPager
    {
        protected HtmlForm form1;
        protected Literal litSqlstr;

        protected void Page_Load(object sender, EventArgs e)
        {
            //管理员权限验证标记
            CheckPower();
            if (!IsPostBack)
            {
                rptAdmin_bind();
            }
        }

        private void rptAdmin_bind()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<tr align='center'>");
            // The {0} and {1} slots are left in the template for WebConfig.GetSqlFormat; {0} also
            // becomes the name parameter of the edit and delete links below.
            sb.AppendLine("<td  bgcolor='#F4FBFF' title='{0}'> {0} </td>");
            sb.AppendLine("<td  bgcolor='#F4FBFF' title='{1}'> {1} </td>          ");
            sb.AppendLine("<td align='center' nowrap bgcolor='#F4FBFF'>");
            sb.AppendLine("<a href='EditSqls.aspx?t=edit&name={0}'>修改</a> | ");
            // The delete link's click handler returns the result of CheckSubmit, so a false result
            // keeps the browser from following the link.
            sb.AppendLine("<a href='EditSqls.aspx?t=delete&name={0}' onclick=\"return CheckSubmit('删除');\">删除</a>");
            sb.AppendLine("</td>");
            sb.AppendLine("</tr>");
            litSqlstr.Text = WebConfig.GetSqlFormat(sb.ToString());
        }
    }
}
