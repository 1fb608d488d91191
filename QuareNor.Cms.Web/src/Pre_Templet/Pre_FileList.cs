/*
 * Lets an administrator browse the current template directory and pick a template file. Page_Load
 * accepts the path query value only if it begins with the relative template root and maps inside
 * the physical root; otherwise it falls back to the root with an error message. GetFileTable puts
 * the folder's subfolders and files with template-like extensions into a table for the repeater,
 * adding parent and root links below the root. GetPathTitle and GetPathUrl turn each row into a
 * browse link or a setTemplet call.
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
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;

namespace QuareNor.Cms.Web.Admin.Pre_Templet
{
    public class Pre_FileList : AdminPager
    {
        protected System.Web.UI.WebControls.Repeater rptList;

        /// <summary>
        /// 模板存放路径的根目录
        /// </summary>
        private string rootpath = "templets/" + SiteConfig.TempletDir;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CheckPower();
            if (!IsPostBack)
            {
                string path = Request.QueryString["path"] != null ? Request.QueryString["path"] : "";
                string rootFull = HttpContext.Current.Server.MapPath("/" + this.rootpath);

                // Two checks apply: the raw value must start with the relative root, and the
                // mapped path must still lie inside the physical root after normalising, so
                // segments such as .. cannot lead outside.
                if (path != "" && path.StartsWith(this.rootpath))
                {
                    string mapped = HttpContext.Current.Server.MapPath("/" + path);
                    if (IsInFolder(mapped, rootFull))
                    {
                        path = mapped;
                    }
                    else
                    {
                        base.ShowMessager("请从正确的地址访问！", Type_Message.Error);
                        path = rootFull;
                    }
                }
                else if (path == "")
                {
                    path = rootFull;
                }
                else
                {
                    base.ShowMessager("请从正确的地址访问！", Type_Message.Error);
                    path = rootFull;
                }
                // Set before BindData because GetFileTable decides from it whether to add the back
                // links.
                this.rootpath = rootFull;
                BindData(path);
            }
        }
        /// <summary>
        /// Normalises both paths and strips trailing separators, then accepts equality or a prefix
        /// followed by a separator, ignoring case; with root C:\site\templets\a, the path
        /// C:\site\templets\a\x passes but C:\site\templets\ab does not.
        /// </summary>
        private static bool IsInFolder(string path, string root)
        {
            string full = Path.GetFullPath(path).TrimEnd('\\', '/');
            string baseDir = Path.GetFullPath(root).TrimEnd('\\', '/');
            return full.Equals(baseDir, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
        private void BindData(string path)
        {
            DataTable dt = GetFileTable(path);

            rptList.DataSource = dt.DefaultView;
            rptList.DataBind();
        }
        /// <summary>
        /// 将物理路径转成页面相对路径
        /// </summary>
        /// <param name="fullname"></param>
        protected string GetPathUrl(string fullname)
        {
            // Strips the site root, turns backslashes into slashes and swaps the template
            // directory for the {tmp:templetdir} placeholder, so templets/<dir>/index.html becomes
            // templets/{tmp:templetdir}/index.html.
            return fullname.Replace(SiteConfig.RootPath, "").Replace("\\", "/").Replace("templets/" + SiteConfig.TempletDir, "templets/{tmp:templetdir}");
        }
        /// <summary>
        /// 将物理路径转成页面相对路径
        /// </summary>
        /// <param name="fullname"></param>
        protected string GetPathTitle(string istop, string isfolder, string name, string fullname)
        {
            // The placeholder URL is built from the unstripped path; fullname is then reduced to
            // its site-relative form for display and browse links.
            string fullnameurl = GetPathUrl("/" + fullname);
            fullname = fullname.Replace(SiteConfig.RootPath, "").Replace("\\", "/");
            //是否为顶级
            if (istop == "1")
            {
                // Top rows are the parent and root links and show their label instead of the path.
                return "<a href='?path=" + fullname + "'>" + name + "</a>";
            }
            else//是文件夹
            {
                if (isfolder == "1")
                {
                    return "<a href='?path=" + fullname + "'>" + fullname + "</a>";
                }
                else
                {
                    // Files are not browsed into; they call setTemplet in the page with the
                    // placeholder URL.
                    return "<a href=\"javascript:setTemplet('" + fullnameurl + "');\">" + fullname + "</a>";
                }
            }
        }
        /// <summary>
        /// 获取文件表
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected DataTable GetFileTable(string path)
        {
            // Folders are added before files, each in the order the file system returns them.
            string[] dirs = Directory.GetDirectories(path);
            string[] files = Directory.GetFiles(path);
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("fullname");
            dt.Columns.Add("isfolder");
            dt.Columns.Add("istop");

            // Below the root, two top rows lead to the parent folder and to the root; the
            // case-insensitive compare works because rootpath now holds the physical root.
            if (path.ToLower() != this.rootpath.ToLower())
            {
                DirectoryInfo info2 = new DirectoryInfo(path).Parent;
                DataRow row2 = dt.NewRow();
                row2["name"] = "[<b><font color=red>返回上一级</font></b>]";
                row2["fullname"] = info2.FullName;
                row2["isfolder"] = "1";
                row2["istop"] = "1";
                dt.Rows.Add(row2);

                DirectoryInfo info = new DirectoryInfo(this.rootpath);
                DataRow row = dt.NewRow();
                row["name"] = "[<b><font color=red>返回根目录</font></b>]";
                row["fullname"] = info.FullName;
                row["isfolder"] = "1";
                row["istop"] = "1";
                dt.Rows.Add(row);
            }

            //循环加载文件夹到表格
            foreach (string dirname in dirs)
            {
                DirectoryInfo info = new DirectoryInfo(dirname);
                DataRow folderrow = dt.NewRow();
                folderrow["name"] = info.Name;
                folderrow["fullname"] = info.FullName;
                folderrow["isfolder"] = "1";
                folderrow["istop"] = "0";
                dt.Rows.Add(folderrow);
            }

            int lastdian;
            //循环加载文件到表格
            foreach (string filename in files)
            {
                FileInfo info = new FileInfo(filename);
                lastdian = info.FullName.LastIndexOf('.');
                // The extension is taken from the last dot and must occur in the allowed list
                // string; a path with no dot is skipped.
                if (lastdian <= 0 || (".asp,.aspx,.cs,.htm,.html,.shtml,.jsp,.php,.config,.js,.css,.json").Contains(info.FullName.Substring(lastdian)) == false)
                {
                    continue;
                }

                DataRow filerow = dt.NewRow();
                filerow["name"] = info.Name;
                filerow["fullname"] = info.FullName;
                filerow["isfolder"] = "0";
                filerow["istop"] = "0";
                dt.Rows.Add(filerow);
            }

            return dt;
        }
    }
}
