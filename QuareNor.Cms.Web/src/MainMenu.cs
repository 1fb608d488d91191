/*
 * Builds the data for the admin main menu, taking the menu JSON for the signed-in administrator's
 * power value from GroupAdmin.GetMenuJson. Only when that returns an empty string on a first
 * (non-postback) load does it fall back to LoadPlugs. LoadPlugs reads plugin.config from the
 * config path and turns each installed plugin's backstage menu items into comma-separated JSON
 * key/value entries in pluginChildren. It also records the key of the first usable entry in
 * pluginDefault. The three protected string fields are the only state, and they are filled during
 * Page_Load.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using QuareNor.Safe;
using QuareNor.Cms.Page;
using QuareNor.Cms.BLL;

namespace QuareNor.Cms.Web.Admin
{
    /// <summary>
    /// MainMenu:系统菜单树集合类
    /// </summary>
    public class MainMenu : AdminPager
    {
        protected string pluginDefault = "";    //默认插件
        protected string pluginChildren = "";   //插件列表
        protected string subMainMenu = "";      //系统菜单

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.subMainMenu = GroupAdmin.GetMenuJson(adminer.power);
                if (this.subMainMenu == "")
                {
                    LoadPlugs();
                }
            }
        }

        //加载插件
        private void LoadPlugs()
        {
            StringBuilder sb = new StringBuilder();
            string plugFile = IConfig.ConfigPath + "plugin.config";
            if (File.Exists(plugFile))
            {
                int t = 0;
                int t2 = 0;
                int i = 0;
                bool flg = false;
                bool isOne = true;

                // Setting XmlResolver to null stops the document from resolving external DTDs or
                // entities while plugin.config loads.
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(plugFile);

                XmlNodeList nodes = doc.SelectNodes("/configs/plugitem");
                foreach (XmlNode node in nodes)
                {
                    XmlNode subNode0 = node.SelectSingleNode("plug");
                    // Only plugins whose plug element has setuped="true" (compared
                    // case-insensitively) add menu entries; every skipped plugin increments t.
                    if (subNode0.Attributes["setuped"].Value.ToLower() == "true")
                    {
                        XmlNode subNode1 = node.SelectSingleNode("backstage/menu");
                        foreach (XmlNode item in subNode1.ChildNodes)
                        {
                            // flg turns true after the first entry, so every later entry is
                            // preceded by ", " and the built text never starts with a comma.
                            if (flg)
                            {
                                sb.AppendLine(", ");
                            }
                            else
                            {
                                flg = true;
                            }
                            // i counts every child node, including ones without both attributes,
                            // so keys stay unique across all plugins: the third child seen gives
                            // "uid10003".
                            i++;

                            XmlAttribute att_x = item.Attributes["switchmodel"];
                            XmlAttribute att_y = item.Attributes["name"];
                            if (att_x != null && att_y != null)
                            {
                                // A switchmodel="true" item gets the "smi_" prefix on its key,
                                // e.g. "smi_uid10003".
                                string tailX = att_x.Value.ToLower() == "true" ? "smi_" : "";
                                if (isOne)
                                {
                                    pluginDefault = tailX + "uid1000" + i;
                                    isOne = false;
                                }
                                sb.AppendLine("\"" + tailX + "uid1000" + i + "\": { \"text\": \"" + att_y.Value + "\", \"url\": \"" + item.InnerText + "\" }");
                            }
                        }
                        t2++;
                        // Adds a spliter entry after each installed plugin while t2 is below the
                        // item count minus the skipped ones. With three installed plugins,
                        // separators follow the first (1 < 3) and the second (2 < 3), but not the
                        // third.
                        if (flg && t2 < (nodes.Count - t))
                        {
                            sb.AppendLine(",  \"spliter1000" + t2 + "\": { \"text\": \"spliter\", \"url\": \"javascript:void();\" }");
                        }
                    }
                    else
                    {
                        t++;
                    }
                }
            }

            pluginChildren = sb.ToString();
        }
    }
}
