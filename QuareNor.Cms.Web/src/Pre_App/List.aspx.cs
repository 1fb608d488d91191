/*
 * Admin page that lists the plugins described in plugin.config and lets an administrator switch
 * one on or off. On a first request Page_Load reads the action from the "t" query parameter and
 * the plugin name from "name", runs EnableApp or DisableApp, and then rebuilds the list from the
 * same file. Both actions change the plug element's setuped attribute, run the SQL statements
 * stored under that plugin's insql or unsql element, save the file and redirect back to the list.
 * Both actions match against uName, so it must be set before either one runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;

using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Cms.Utility;
using QuareNor.Common;
using QuareNor.Safe;

/// <summary>
/// 已安装的插件列表
/// </summary>

namespace QuareNor.Cms.Web.Admin.Pre_App
{
    public class List : AdminPager
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater rptAdmin;

        string uName = "";

        // ------------------------页面事件----------------
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string Type = Request.QueryString["t"] == null ? "" : Request.QueryString["t"].Trim();
                uName = Request.QueryString["name"] == null ? "" : Request.QueryString["name"].Trim();

                // Any other value of "t", including the empty default, skips both actions and only
                // lists the plugins. After a successful action, Response.Redirect(string) ends the
                // response, so the binding below runs only when no action ran or when the Access
                // branch showed its message.
                switch (Type)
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
        // ------------------------自定义函数----------------

        /// <summary>
        /// 绑定资料到repeater
        /// </summary>
        private void rptAdmin_bind()
        {
            // All six columns hold strings. version is the assembly version or "unknown", article
            // is "true" or "false", and setuped copies the attribute as it is written in the file.
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("title");
            dt.Columns.Add("version");
            dt.Columns.Add("setuped");
            dt.Columns.Add("article");
            dt.Columns.Add("text");
            
            XmlDataDocument plugXml = new XmlDataDocument();
            // With no resolver, the loader does not fetch external resources that the file refers
            // to.
            plugXml.XmlResolver = null;
            plugXml.Load(IConfig.ConfigPath + "plugin.config");
            XmlNodeList nodeList = plugXml.SelectNodes("/configs/plugitem");
            // Each plugitem needs a name attribute, a plug child with filename and setuped
            // attributes, and a text child. If any of these is missing, a NullReferenceException
            // is thrown and the page fails.
            foreach (XmlNode node in nodeList)
            {
                DataRow dr = dt.NewRow();
                // The plugin's assembly is looked for in the site's bin folder under the file name
                // given in the config, so a filename of "Foo.dll" gives RootPath + "bin\Foo.dll".
                string filePath = SiteConfig.RootPath + "bin\\" + node.SelectSingleNode("plug").Attributes["filename"].Value;
                dr["name"] = node.Attributes["name"].Value;
                dr["title"] = node.SelectSingleNode("plug").InnerText;
                dr["version"] = File.Exists(filePath) ? 
                    Utils.GetAssemblyVersion(SiteConfig.RootPath + "bin\\" + node.SelectSingleNode("plug").Attributes["filename"].Value) : "unknown";
                dr["setuped"] = node.SelectSingleNode("plug").Attributes["setuped"].Value;
                dr["article"] = node.SelectSingleNode("assembly/article") == null ? "false" : "true";
                dr["text"] = node.SelectSingleNode("text").InnerText;
                dt.Rows.Add(dr);
            }
            plugXml = null;

            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }

        private void EnableApp()
        {
            CheckReadOnly();
            // On an Access site the action is refused: an error message is shown and the config
            // file is left untouched.
            if (!SiteConfig.IsAccess)
            {
                XmlDataDocument plugXml = new XmlDataDocument();
                plugXml.XmlResolver = null;
                plugXml.Load(IConfig.ConfigPath + "plugin.config");
                XmlNodeList nodeList = plugXml.SelectNodes("/configs/plugitem");
                foreach (XmlNode node in nodeList)
                {
                    // Only the first plugitem with a matching name is handled, and the break ends
                    // the scan. A plugin that is already enabled is left as it is, and no SQL is
                    // run for it.
                    if (node.Attributes["name"].Value == uName)
                    {
                        if (node.SelectSingleNode("plug").Attributes["setuped"].Value != "true")
                        {
                            // The attribute is changed in memory before the SQL runs. If the SQL
                            // call throws, Save below is never reached and the file on disk keeps
                            // its old value.
                            node.SelectSingleNode("plug").Attributes["setuped"].Value = "true";
                            XmlNodeList nodeList2 = node.SelectNodes("insql/sql");
                            if (nodeList2 != null && nodeList2.Count > 0)
                            {
                                List<string> list = new List<string>();
                                foreach (XmlNode node2 in nodeList2)
                                {
                                    string strsql = node2.InnerText.Trim();
                                    if (strsql != "") list.Add(strsql);
                                }
                                if (list.Count > 0)
                                    TableHelper.SqlClient_ExecuteSqlList(list);
                            }
                        }
                        break;
                    }
                }
                // The file is saved even when no plugitem matched; in that case it is written back
                // unchanged.
                plugXml.Save(IConfig.ConfigPath + "plugin.config");
                plugXml = null;
                Response.Redirect("./List.aspx" + GetBaseParams("?"));
            }
            else
            {
                ShowMessager("启用插件失败，Access数据库无此项功能", Type_Message.Error);
            }
        }

        private void DisableApp()
        {
            CheckReadOnly();
            if (!SiteConfig.IsAccess)
            {
                XmlDataDocument plugXml = new XmlDataDocument();
                plugXml.XmlResolver = null;
                plugXml.Load(IConfig.ConfigPath + "plugin.config");
                XmlNodeList nodeList = plugXml.SelectNodes("/configs/plugitem");
                foreach (XmlNode node in nodeList)
                {
                    if (node.Attributes["name"].Value == uName)
                    {
                        // Disabling mirrors enabling: only a plugin whose setuped is exactly
                        // "true" is switched to "false", and its unsql statements run instead of
                        // insql.
                        if (node.SelectSingleNode("plug").Attributes["setuped"].Value == "true")
                        {
                            node.SelectSingleNode("plug").Attributes["setuped"].Value = "false";
                            XmlNodeList nodeList2 = node.SelectNodes("unsql/sql");
                            if (nodeList2 != null && nodeList2.Count > 0)
                            {
                                List<string> list = new List<string>();
                                foreach (XmlNode node2 in nodeList2)
                                {
                                    string strsql = node2.InnerText.Trim();
                                    if (strsql != "") list.Add(strsql);
                                }
                                if (list.Count > 0)
                                    TableHelper.SqlClient_ExecuteSqlList(list);
                            }
                        }
                        break;
                    }
                }
                plugXml.Save(IConfig.ConfigPath + "plugin.config");
                plugXml = null;
                Response.Redirect("./List.aspx" + GetBaseParams("?"));
            }
            else
            {
                ShowMessager("禁用插件失败，Access数据库无此项功能", Type_Message.Error);
            }
        }
    }
}
