/*
 * Shows one article to site visitors for the fixed site model 1. It loads the row for the query
 * id, hands every column to the template as a named value, and adds previous and next links within
 * the same channel. A missing row sends the visitor to the error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using QuareNor.Cms.Page;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Utility;
using QuareNor.Common;

namespace QuareNor.Cms.Web
{
    /// <summary>
    /// 信息内容页
    /// </summary>
    public class _Detail : SitePager
    {
        #region 接收参数
        /// <summary>
        /// 站点模型id
        /// </summary>
        int sysModelId = 1;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                int id = 0;
                // A missing or non-numeric id leaves id at 0.
                int.TryParse(Request.QueryString["id"], out id);

                DataRow dr = new Article().GetDataRow(sysModelId, id);
                if (dr == null)
                {
                    Response.Redirect("/error.html");
                    return;
                }
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    // Each column is assigned under its own column name, so template names match
                    // the database column names.
                    AssignData(dc.ColumnName, dr[dc.ColumnName]);
                }
                AssignData("gid", sysModelId);
                // The "id,title" field list fills {0} with the id and {1} with the title; an empty
                // result means there is no neighbour, and the text "没有了" is shown instead.
                string prevstr = new Article().GetPrevFormat(sysModelId, int.Parse(dr["channel_id"].ToString()), id, "id,title", "<a href='/detail-{0}.aspx'>{1}</a>");
                AssignData("prevlink", prevstr != "" ? prevstr : "没有了");
                string nextstr = new Article().GetNextFormat(sysModelId, int.Parse(dr["channel_id"].ToString()), id, "id,title", "<a href='/detail-{0}.aspx'>{1}</a>");
                AssignData("nextlink", nextstr != "" ? nextstr : "没有了");
            }
        }
    }
}
