/*
 * Lists and edits editor templates kept in an XML file under the editor folder. On first load, a
 * non-empty action query value sends the request to PostData; otherwise InitData reads every
 * Template element into a DataTable for the Repeater. PostData takes all of its values from the
 * query string, finds the target template by its title attribute through FindTemplate, changes the
 * document and saves it over the same file. The restore action instead copies the backup file over
 * the live one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.IO.Compression;
using System.Xml;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Systems
{
    public class FckTemplets : AdminPager
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater rptAdmin;

        /// <summary>
        /// Both are virtual paths, mapped with Server.MapPath before use.
        /// </summary>
        private string path = "~/tools/editer/fck/fcktemplates.xml";
        private string repath = "~/tools/editer/fck/fcktemplates_back.xml";
        private string action = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                // The action is read only when the page is not a postback, so a postback neither
                // lists nor changes templates.
                action = Request.QueryString["action"] == null ? "" : Request.QueryString["action"].Trim();
                if (action != "")
                {
                    PostData(action);
                }
                else
                {
                    InitData();
                }
            }
        }

        private void InitData()
        {
            // Every column is untyped, so each value is stored as a string.
            DataTable dt = new DataTable();
            dt.Columns.Add("id");
            dt.Columns.Add("title");
            dt.Columns.Add("image");
            dt.Columns.Add("description");
            dt.Columns.Add("html");

            XmlDocument xmldoc = new XmlDocument();
            string xmlName = Server.MapPath(path);
            xmldoc.Load(xmlName);
            // The file must have a Templates root element. Otherwise xmlNode is null and the loop
            // below throws.
            XmlNode xmlNode = xmldoc.SelectSingleNode("/Templates");

            // The id is the 1-based position among Template elements and is not stored in the
            // file. For a comment followed by two Templates, the ids are 1 and 2.
            int i = 1;

            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Comment && node.Name == "Template")
                {
                    DataRow dr = dt.NewRow();

                    XmlAttribute titleNode = node.Attributes["title"];
                    XmlAttribute imageNode = node.Attributes["image"];
                    
                    dr["id"] = i.ToString();
                    // A missing attribute leaves the cell as DBNull.
                    if (titleNode != null) dr["title"] = titleNode.Value.Trim();
                    if (imageNode != null) dr["image"] = imageNode.Value.Trim();
                    // If a template has more than one Description or Html child, the last one
                    // wins.
                    foreach (XmlNode cnode in node.ChildNodes)
                    {
                        if (cnode.NodeType != XmlNodeType.Comment && cnode.Name == "Description")
                        {
                            dr["description"] = cnode.InnerText.Trim();
                        }
                        if (cnode.NodeType != XmlNodeType.Comment && cnode.Name == "Html")
                        {
                            dr["html"] = cnode.InnerText.Trim();
                        }
                    }
                    dt.Rows.Add(dr);
                    i += 1;
                }
            }
           
            rptAdmin.DataSource = dt.DefaultView;
            rptAdmin.DataBind();
        }

        /// <summary>
        /// 按标题查找模板节点
        /// </summary>
        private XmlNode FindTemplate(XmlNode root, string title)
        {
            // Returns the first Template whose title matches exactly, case-sensitively, or null
            // when there is no root or no match.
            if (root == null) return null;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Comment && node.Name == "Template")
                {
                    XmlAttribute titleNode = node.Attributes["title"];
                    if (titleNode != null && titleNode.Value == title) return node;
                }
            }
            return null;
        }

        private void PostData(string action)
        {
            // The read-only check runs before any value is read or any file is opened.
            CheckReadOnly();
            string txtTitle = Request.QueryString["title"] == null ? "" : Request.QueryString["title"].Trim();
            string txtImage = Request.QueryString["image"] == null ? "" : Request.QueryString["image"].Trim();
            string txtScript = Request.QueryString["description"] == null ? "" : Request.QueryString["description"].Trim();
            string txtHtml = Request.QueryString["html"] == null ? "" : Request.QueryString["html"].Trim();
            
            if (action == "add" || action == "edit" || action == "delete" || action == "restore")
            {
                // XmlDataDocument derives from XmlDocument, so loading, editing and saving work as
                // on a plain document.
                XmlDataDocument xmldoc = new XmlDataDocument();
                string xmlName = Server.MapPath(path);
                xmldoc.Load(xmlName);
                XmlNode root = xmldoc.SelectSingleNode("/Templates");
                XmlNode xmlNode = null;

                switch (action)
                {
                    case "add":
                        // Titles act as keys: add refuses a title that already exists.
                        xmlNode = FindTemplate(root, txtTitle);
                        if (xmlNode == null)
                        {
                            XmlElement xmlElementHtml = xmldoc.CreateElement("Template");
                            xmlElementHtml.SetAttribute("title", txtTitle);
                            xmlElementHtml.SetAttribute("image", txtImage);
                            XmlElement xmlElementDec = xmldoc.CreateElement("Description");
                            xmlElementDec.InnerText = txtScript;
                            xmlElementHtml.AppendChild(xmlElementDec);
                            XmlElement xmlElementScript = xmldoc.CreateElement("Html");
                            // Setting InnerXml parses the string, so the html is kept as CDATA
                            // text. InitData reads it back as literal markup through InnerText.
                            xmlElementScript.InnerXml ="<![CDATA[" + txtHtml + "]]>";
                            xmlElementHtml.AppendChild(xmlElementScript);
                            root.AppendChild(xmlElementHtml);
                            xmldoc.Save(xmlName);
                            ShowMessager("Fck模板文件添加成功！", QuareNor.Cms.Custom.Type_Message.Ok);
                        }
                        else
                        {
                            ShowMessager("Fck模板文件添加失败，该模板文件已存在！", QuareNor.Cms.Custom.Type_Message.Error);
                        }
                        break;

                    case "edit":
                        xmlNode = FindTemplate(root, txtTitle);
                        if (xmlNode != null)
                        {
                            // Edit removes the old node and appends a rebuilt one, so the edited
                            // template moves to the end. Editing the first of three templates
                            // changes its list id from 1 to 3.
                            root.RemoveChild(xmlNode);

                            XmlElement xmlElementHtml = xmldoc.CreateElement("Template");
                            xmlElementHtml.SetAttribute("title", txtTitle);
                            xmlElementHtml.SetAttribute("image", txtImage);
                            XmlElement xmlElementDec = xmldoc.CreateElement("Description");
                            xmlElementDec.InnerText = txtScript;
                            xmlElementHtml.AppendChild(xmlElementDec);
                            XmlElement xmlElementScript = xmldoc.CreateElement("Html");
                            xmlElementScript.InnerXml = "<![CDATA[" + txtHtml + "]]>";
                            xmlElementHtml.AppendChild(xmlElementScript);
                            root.AppendChild(xmlElementHtml);
                            xmldoc.Save(xmlName);
                            ShowMessager("Fck模板文件修改成功！", QuareNor.Cms.Custom.Type_Message.Ok);
                        }
                        else
                        {
                            ShowMessager("Fck模板文件修改失败，该模板文件不存在！", QuareNor.Cms.Custom.Type_Message.Error);
                        }
                        break;

                    case "delete":
                        xmlNode = FindTemplate(root, txtTitle);
                        if (xmlNode != null)
                        {
                            // Delete removes only the first template with that title, then saves
                            // at once.
                            root.RemoveChild(xmlNode);
                            xmldoc.Save(xmlName);
                            ShowMessager("Fck模板文件删除成功！", QuareNor.Cms.Custom.Type_Message.Ok);
                        }
                        else
                        {
                            ShowMessager("Fck模板文件修改失败，该模板文件不存在！", QuareNor.Cms.Custom.Type_Message.Error);
                        }
                        break;

                    case "restore":
                        string repathmap = Server.MapPath(repath);
                        // The overwrite flag replaces the live file with the backup, discarding
                        // every change since the backup was made.
                        File.Copy(repathmap, xmlName, true);
                        ShowMessager("Fck模板文件还原成功！", QuareNor.Cms.Custom.Type_Message.Ok);
                        break;
                      
                    default:
                        ShowMessager("Fck模板文件修改失败！", QuareNor.Cms.Custom.Type_Message.Error);
                        break;
                }
            }
        }
    }
}
