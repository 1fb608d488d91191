/*
 * Manages plugins described in plugin.config under the config path. It lists every
 * /configs/plugitem, and on t=enable or t=disable with a name parameter it flips that item's plug
 * setuped attribute and runs the item's install or uninstall SQL. Page_Load stores the name in
 * uName before dispatching, because EnableApp and DisableApp match on it. On success both actions
 * save the file and redirect back to Admin.aspx, which ends the response, so the binding after the
 * switch is not reached. On Access databases they only show an error, and the list is then bound.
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
using System.Xml;
using QuareNor.Safe;
using QuareNor.Cms.Custom;
using System.Collections.Generic;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Web.Admin.Pre_App
{
    public partial class Admin : QuareNor.Cms.Page.AdminPager
    {
        /// <summary>
        /// Plugin name from the query string; it is compared exactly against each plugitem's name
        /// attribute.
        /// </summary>
        private string uName = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string actions = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                this.uName = Request.QueryString["name"] == null ? "" : Request.QueryString["name"].Trim();
                switch (actions)
                {
                    case "enable":
                        EnableApp();
                        break;
                    case "disable":
                        DisableApp();
                        break;
                }
                rptAdmin_bind();
            }
        }


        private void rptAdmin_bind()
        {
            // Rows are built by hand from the XML, with every column a string and one row per
            // plugitem in file order.
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("title");
            dt.Columns.Add("version");
            dt.Columns.Add("setuped");
            dt.Columns.Add("article");
            dt.Columns.Add("text");

            XmlDataDocument xpath_config = new XmlDataDocument();
            xpath_config.Load(IConfig.ConfigPath + "plugin.config");
            XmlNodeList xpath_plugList = xpath_config.SelectNodes("/configs/plugitem");
            foreach (XmlNode plugNode in xpath_plugList)
            {
                DataRow dr = dt.NewRow();
                // Each plugitem must carry a name attribute and plug and text children, with plug
                // holding assversion and setuped attributes; a missing one yields null, and
                // reading its Value or InnerText throws.
                dr["name"] = plugNode.Attributes["name"].Value;
                dr["title"] = plugNode.SelectSingleNode("plug").InnerText;
                dr["version"] = plugNode.SelectSingleNode("plug").Attributes["assversion"].Value;
                dr["setuped"] = plugNode.SelectSingleNode("plug").Attributes["setuped"].Value;
                // article is "true" only when the item has an assembly/article node.
                dr["article"] = plugNode.SelectSingleNode("assembly/article") == null ? "false" : "true";
                dr["text"] = plugNode.SelectSingleNode("text").InnerText;
                dt.Rows.Add(dr);
            }
            xpath_config = null;
            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }
        private void EnableApp()
        {
            CheckReadOnly();
            if (!WebConfig.IsAccess)
            {
                XmlDataDocument xpath_config = new XmlDataDocument();
                xpath_config.Load(IConfig.ConfigPath + "plugin.config");
                XmlNodeList xpath_plugList = xpath_config.SelectNodes("/configs/plugitem");
                foreach (XmlNode plugNode in xpath_plugList)
                {
                    // Only the first plugitem whose name matches is handled; the break stops the
                    // search.
                    if (plugNode.Attributes["name"].Value == this.uName)
                    {
                        // Items already enabled are left alone, so a repeated enable runs no SQL
                        // again.
                        if (plugNode.SelectSingleNode("plug").Attributes["setuped"].Value != "true")
                        {
                            // The attribute changes only in memory here and reaches disk at Save,
                            // after the SQL, so if execution throws, the file keeps its old value.
                            plugNode.SelectSingleNode("plug").Attributes["setuped"].Value = "true";
                            XmlNodeList insqlList = plugNode.SelectNodes("insql/sql");
                            if (insqlList != null && insqlList.Count > 0)
                            {
                                List<string> sqlList = new List<string>();
                                foreach (XmlNode sqlNode in insqlList)
                                {
                                    string sql = sqlNode.InnerText.Trim();
                                    // Blank sql nodes are skipped; the remaining statements are
                                    // sent together in document order.
                                    if (sql != "")
                                    {
                                        sqlList.Add(sql);
                                    }
                                }
                                if (sqlList.Count > 0)
                                {
                                    TableHelper.SqlClient_ExecuteSqlList(sqlList);
                                }
                            }
                        }
                        break;
                    }
                }
                // The file is saved even when no item matched, in which case its content stays as
                // loaded.
                xpath_config.Save(IConfig.ConfigPath + "plugin.config");
                xpath_config = null;
                // Redirecting to the bare page drops t and name from the URL, so a refresh does
                // not repeat the action.
                Response.Redirect("./Admin.aspx");
            }
            else
            {
                ShowMessager("启用插件失败，Access数据库无此项功能", MessageType.Error);
            }
        }

        private void DisableApp()
        {
            CheckReadOnly();
            if (!WebConfig.IsAccess)
            {
                XmlDataDocument xpath_config = new XmlDataDocument();
                xpath_config.Load(IConfig.ConfigPath + "plugin.config");
                XmlNodeList xpath_plugList = xpath_config.SelectNodes("/configs/plugitem");
                foreach (XmlNode plugNode in xpath_plugList)
                {
                    if (plugNode.Attributes["name"].Value == this.uName)
                    {
                        // Only an item currently marked "true" is disabled and has its unsql/sql
                        // statements run; any other value leaves it untouched.
                        if (plugNode.SelectSingleNode("plug").Attributes["setuped"].Value == "true")
                        {
                            plugNode.SelectSingleNode("plug").Attributes["setuped"].Value = "false";
                            XmlNodeList unsqlList = plugNode.SelectNodes("unsql/sql");
                            if (unsqlList != null && unsqlList.Count > 0)
                            {
                                List<string> sqlList = new List<string>();
                                foreach (XmlNode sqlNode in unsqlList)
                                {
                                    string sql = sqlNode.InnerText.Trim();
                                    if (sql != "")
                                    {
                                        sqlList.Add(sql);
                                    }
                                }
                                if (sqlList.Count > 0)
                                {
                                    TableHelper.SqlClient_ExecuteSqlList(sqlList);
                                }
                            }
                        }
                        break;
                    }
                }
                xpath_config.Save(IConfig.ConfigPath + "plugin.config");
                xpath_config = null;
                Response.Redirect("./Admin.aspx");
            }
            else
            {
                ShowMessager("禁用插件失败，Access数据库无此项功能", MessageType.Error);
            }
        }
    }
}
