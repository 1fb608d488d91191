/*
 * Renders an image manager for the folder tree under UploadPath: it lists subfolders and allowed
 * images, creates and deletes folders, deletes images, and uploads one or many images with an
 * optional image or text watermark. All server work runs in RenderContents, which checks the
 * required paths, restores the posted folder and confines it with IsInUploadPath, then lets
 * PostData dispatch the posted event argument to the action methods. Per-request fields carry
 * state between these calls, so _currentpath and _watertext must be set before PostData runs.
 * InitFileInfoList then rebuilds the listing, and one HTML template receives it through token
 * replacement.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Text;
using System.Drawing.Drawing2D;
using System.Web.Security;  
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Pelnolia.Pack.Imager;

namespace Pelnolia.Pack.Upload
{
    /// <summary>
    /// Upload V1.0
    /// 1. 在本地客户端批量文件上传
    /// 2. 根许用户上传指定类型文件，并将不符合要求的文件进行过滤
    /// 3. 自动为上传过的文件生成图片统计清单
    /// </summary>

    [DefaultProperty("RootPath"),
        DefaultEvent("UploadChanged"),
        ToolboxData("<{0}:UploadImage runat=server></{0}:UploadImage>"),
        AspNetHostingPermission(SecurityAction.Demand,
            Level = AspNetHostingPermissionLevel.Minimal)
    ]
    public class UploadImage : Panel, INamingContainer
    {
        /// <summary>
        /// Copied from WaterText.Trim() at the start of each render, before any upload runs. When
        /// it is empty, watermarked uploads use the image watermark; any other value makes them use
        /// the text watermark.
        /// </summary>
        private string _watertext = "";
        /// <summary>
        /// Site-relative folder being shown, such as "/upload/pics". It is restored from the posted
        /// __CURRENTPATH field, reset to empty when it lies outside the upload root, and
        /// overwritten by every InitFileInfoList call. The template writes it back into the hidden
        /// field so the next post acts on the same folder.
        /// </summary>
        private string _currentpath = "";
        /// <summary>
        /// Gallery markup built by InitFileInfoList and placed raw into the template. It stays
        /// empty when a post targets some other event name.
        /// </summary>
        private string _aguiimagegallery = "";
        /// <summary>
        /// Status markup for the operation-status tab. Empty means no upload ran this request, and
        /// the template then shows a placeholder message instead.
        /// </summary>
        private string strStatus = "";
        /// <summary>
        /// Starts true on each request, and any failed upload step sets it false. A false value
        /// makes the rendered script call SwapDiv(3), which opens the status tab.
        /// </summary>
        private bool flgStatus = true;
        /// <summary>
        /// 路径管理
        /// </summary>
        /// 组件(UploadImage.css，UploadImage.js)根目录
        [
            Bindable(true),
            Category("Appearance"),
            Localizable(true),
            DefaultValue("")
            ]
        public string RootPath
        {
            get
            {
                // All these properties keep their values in ViewState, so settings made in markup
                // or code survive postbacks. This getter adds a trailing slash because the
                // template appends file names directly: "/tools" becomes "/tools/", which yields
                // "/tools/UploadImage.js".
                string s = (string)ViewState["ObvalorRootPath"];
                return (s == null) ? String.Empty : (s.EndsWith("/") ? s : s + "/");
            }
            set
            {
                ViewState["ObvalorRootPath"] = value;
            }
        }
        /// 设置图片存放文件夹
        [
            Bindable(true),
            Category("Appearance"),
            Localizable(true),
            DefaultValue("")
            ]
        public string UploadPath
        {
            get
            {
                string s = (string)ViewState["ObvalorUploadPath"];
                // TrimEnd strips every trailing slash, so "/upload/" and "/upload//" both yield
                // "/upload". Several methods compare path lengths against this value to tell the
                // upload root from its subfolders, so they depend on this stripped form.
                return (s == null) ? String.Empty : (s.EndsWith("/") ? s.TrimEnd('/') : s);
            }
            set
            {
                ViewState["ObvalorUploadPath"] = value;
            }
        }
        /// 水印图片路径
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue("")
            ]
        public string WaterPath
        {
            get
            {
                string s = (string)ViewState["ObvalorWaterPath"];
                // Read by CreateWaterImage. RenderContents refuses to draw the control while this
                // is blank, even when a text watermark is configured.
                return (s == null) ? String.Empty : (s); ;
            }
            set
            {
                ViewState["ObvalorWaterPath"] = value;
            }
        }
        /// 水印文字
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue("")
            ]
        public string WaterText
        {
            get
            {
                string s = (string)ViewState["ObvalorWaterText"];
                // Any non-empty text switches watermarking from the image in WaterPath to this
                // text. The value is trimmed once per render into _watertext.
                return (s == null) ? String.Empty : (s);
            }
            set
            {
                ViewState["ObvalorWaterText"] = value;
            }
        }
        /// <summary>
        ///  设置水印位置
        /// </summary>
        [
            Bindable(true),
            DefaultValue("9"),
            Category("Appearance")
            ]
        public string WaterPostion
        {
            get
            {
                string s = (string)ViewState["ObvalorWaterPostion"];
                // Falls back to "9" when unset. Both watermark helpers pass the value through
                // int.Parse after Trim, so a non-numeric value raises FormatException at upload
                // time.
                return (s == null) ? "9" : (s);
            }
            set
            {
                ViewState["ObvalorWaterPostion"] = value;
            }
        }
        /// 设置允许上传的文件扩展名
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(".gif|.jpg|.jpeg|.png")
            ]
        public string AllowExtNames
        {
            get
            {
                string s = (string)ViewState["ObvalorAllowExtNames"];
                // Wraps the list in pipes so each check can search for "|ext|" as an exact entry.
                // For example, ".GIF|.jpg" becomes "|.gif|.jpg|", which contains "|.gif|" but not
                // "|.jp|". When the property was never set the result is empty, so no file is
                // listed or accepted; the DefaultValue attribute only informs the designer.
                return (s == null) ? String.Empty : "|" + s.Trim().ToLower() + "|";
            }
            set
            {
                ViewState["ObvalorAllowExtNames"] = value;
            }
        }
        /// <summary>
        /// 行为管理
        ///  图片编辑器是否全屏显示
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue("")
            ]
        public string IsFullScreen
        {
            get
            {
                string s = (string)ViewState["ObvalorIsFullScreen"];
                // Compared only with "true"; trimming and lower-casing let " True " count. When it
                // is true, the side bar is hidden and double-clicking a thumbnail no longer
                // inserts the image.
                return (s == null) ? String.Empty : s.Trim().ToLower();
            }
            set
            {
                ViewState["ObvalorIsFullScreen"] = value;
            }
        }
        /// <summary>
        /// 定义中间层高度
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue("")
            ]
        public string ScreenHeight
        {
            get
            {
                string s = (string)ViewState["ObvalorScreenHeight"];
                // Inserted verbatim as a CSS height in the template, with "300px" used when it is
                // empty, so the value must carry its own unit.
                return (s == null) ? String.Empty : s.Trim();
            }
            set
            {
                ViewState["ObvalorScreenHeight"] = value;
            }
        }
        /// 批量上传文件是否默认添加水印
        [
            DefaultValue("false"),
            Bindable(true),
            Category("Appearance")
            ]
        public string IsWaterImage
        {
            get
            {
                string s = (string)ViewState["ObvalorIsWaterImage"];
                // Only "true", after trim and lower-casing, pre-checks the watermark checkbox in
                // the page. Each upload takes its watermark flag from the posted event argument,
                // not from this property.
                return (s == null) ? String.Empty : s.Trim().ToLower();
            }
            set
            {
                ViewState["ObvalorIsWaterImage"] = value;
            }
        }
        /// <summary>
        /// 客户端对像管理
        ///  接收客户端对象
        /// </summary>
        /// js中指定对象ID，例如：document.getElementById('sdfsdf')
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue("false")
        ]
        public string ClientObjectString
        {
            get
            {
                // Builds the argument list for the client call Obvalor_InsertImage from the stored
                // value and ClientObjectType, each wrapped in single quotes. For example,
                // "txtImage" with type "text" gives "'txtImage','text'". When both are empty the
                // result is "", and the call gets no arguments.
                string str = ((string)ViewState["ClientObjectString"] ?? "").Trim();
                if (str != "" || ClientObjectType != "")
                {
                    str = "'" + str + "','" + ClientObjectType + "'";
                }
                return (str == null) ? String.Empty : str;
            }
            set
            {
                ViewState["ClientObjectString"] = value;
            }
        }
        /// 设置客户端对象类型，例如：text、object、function、func-obj，如果不设置默认为预览图片，不执行插入到客户端对象的操作
        [
            Bindable(false),
            Category("Behavior"),
            Description("要滚动的对象。"),
            TypeConverter(typeof(ClientObjectTypeControlsConverter)),
            DefaultValue("text")
            ]
        public string ClientObjectType
        {
            get
            {
                string str = (string)ViewState["ClientObjectType"];
                // RenderContents hides the size and property fieldsets when this is exactly "text"
                // or "function". The comparison is case-sensitive after Trim, so "Text" leaves
                // them visible.
                return (str == null) ? String.Empty : str.Trim();
            }
            set
            {
                ViewState["ClientObjectType"] = value;
            }
        }
        /// <summary>
        /// ClientObjectType 类型转换
        /// </summary>
        public class ClientObjectTypeControlsConverter : StringConverter
        {
            public ClientObjectTypeControlsConverter()
                : base()
            {
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// Supplies the four values that the designer offers in a drop-down list. Because
            /// GetStandardValuesExclusive returns false, any other string can still be typed.
            /// </summary>
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                System.Collections.ArrayList values = new System.Collections.ArrayList();
                values.Add("text");
                values.Add("object");
                values.Add("function");
                values.Add("func-obj"); 
                return new TypeConverter.StandardValuesCollection(values);
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return false;
            }
        }
        // 路径是否在上传目录内
        private bool IsInUploadPath(string path)
        {
            // Resolves both the upload root and the candidate under the site's physical root,
            // letting GetFullPath collapse "." and ".." segments, and then requires an ordinal,
            // case-sensitive prefix match. The "/" appended to both lets the root itself pass and
            // keeps siblings out. With UploadPath "/upload", the paths "/upload" and
            // "/upload/pics" pass, while "/uploadx" and "/upload/../bin" fail.
            string apppath = HttpContext.Current.Server.MapPath("/");
            string uploadpath = Path.GetFullPath((apppath + UploadPath.Trim() + "/").Replace("\\", "/"));
            return Path.GetFullPath((apppath + path + "/").Replace("\\", "/")).StartsWith(uploadpath, StringComparison.Ordinal);
        }
        // 从指定路径中读取图片列表
        private string InitFileInfoList(string path)
        {
            //保存当前路径
            _currentpath = path;

            // Maps the site-relative path under the physical site root. Directory.GetFiles and
            // GetDirectories throw when that folder does not exist, and nothing here catches the
            // exception.
            StringBuilder sb = new StringBuilder();
            string InitPhysicsPath = HttpContext.Current.Server.MapPath("/");
            InitPhysicsPath = InitPhysicsPath + path;
            //文件
            string[] files = Directory.GetFiles(InitPhysicsPath);
            //文件夹
            string[] folders = Directory.GetDirectories(InitPhysicsPath);

            //返回上层目录
            if (path.Length > UploadPath.Trim().Length)
            {
                // The parent entry appears only below the upload root, judged by length. For
                // "/upload/pics" under the root "/upload", it points to "/upload", the text before
                // the last '/'.
                string pathup = path.Substring(0, path.LastIndexOf('/'));
                sb.Append("<div class=\"thumbnail\">");
                // Values pass through JavaScriptStringEncode first and HtmlAttributeEncode second.
                // The browser decodes the attribute before it runs the script, so each layer
                // undoes one encoding in reverse order.
                sb.Append("<div class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_FolderClick(this);\" ondblclick=\"Obvalor_GoToFolder('ObvalorImageGallery','" + RootPath.Trim() + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(pathup)) + "');\">");
                sb.Append("<img src=\"" + RootPath.Trim() + "images/folder.up.gif\" title=\"向上\" unselectable=\"on\" align=\"absmiddle\" vspace=\"26\" />");
                sb.Append("</div>");
                sb.Append("<div class=\"titleHolder\">向上</div>");
                sb.Append("</div>");
            }
            //文件夹
            for (int i = 0; i < folders.Length; i++)
            {
                FileInfo mfile = new FileInfo(folders[i]);
                // Entries named Thumbs.db are skipped both here and in the file loop.
                if (mfile.Name != "Thumbs.db")
                {
                    sb.Append("<div class=\"thumbnail\">");
                    // A single click passes just the folder name. A double click passes the
                    // current path and the child path "path/name" to the client handler.
                    sb.Append("<div class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_FolderClick(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(mfile.Name)) + "');\" ondblclick=\"Obvalor_GoToFolder('ObvalorImageGallery','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path)) + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path + "/" + mfile.Name)) + "');\">");
                    sb.Append("<img src=\"" + RootPath.Trim() + "images/folder.big.gif\" title=\"" + HttpUtility.HtmlAttributeEncode(path + "/" + mfile.Name) + "\" unselectable=\"on\" align=\"absmiddle\" vspace=\"19\" />");
                    sb.Append("</div>");
                    sb.Append("<div class=\"titleHolder\">" + HttpUtility.HtmlEncode(mfile.Name) + "</div>");
                    sb.Append("</div>");
                }
            }
            //图片
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo mfile = new FileInfo(files[i]);
                if (mfile.Name != "Thumbs.db")
                {
                    // The extension is the text from the last dot, lower-cased, so "Photo.JPG"
                    // yields ".jpg". A name without a dot yields "", and it is listed only if the
                    // allowed list has an empty entry, as in ".gif||.png".
                    int index = mfile.Name.LastIndexOf(".");
                    string ext = index < 0 ? "" : mfile.Name.Substring(index).ToLower();
                    if (AllowExtNames.Contains("|" + ext + "|"))
                    {
                        sb.Append("<div class=\"thumbnail\">");
                        // With IsFullScreen set to "true", the thumbnail gets only the preview
                        // handler. Otherwise a double click also calls Obvalor_InsertImage with
                        // ClientObjectString as its arguments.
                        if (IsFullScreen == "true") // 预览图片前是否调用图片编辑器
                        {
                            sb.Append("<div class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_PreviewImage(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path)) + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(mfile.Name)) + "','" + mfile.Length + " KB');\">");  // 是 
                        }
                        else
                        {
                            sb.Append("<div class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_PreviewImage(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path)) + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(mfile.Name)) + "','" + mfile.Length + " KB');\" ondblclick=\"Obvalor_InsertImage(" + ClientObjectString + ");\">");//否
                        }
                        // The thumbnail src is the site-relative "path/name", so the browser loads
                        // the real file and scales it to 100 by 71 for display.
                        sb.Append("<img src=\"" + HttpUtility.HtmlAttributeEncode(path + "/" + mfile.Name) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(path + mfile.Name) + "\" unselectable=\"on\" align=\"absmiddle\" width=\"100\" height=\"71\" vspace=\"5\" />");
                        sb.Append("</div>");
                        sb.Append("<div class=\"titleHolder\">" + HttpUtility.HtmlEncode(mfile.Name) + "</div>");
                        sb.Append("</div>");
                    }
                }
            }
            return sb.ToString();
        }
        // 解析客户端提交数据
        private void PostData()
        {
            // Reads the standard postback fields, which the template's __doPostBack fills before
            // it submits the form.
            string __EVENTTARGET, __EVENTARGUMENT;
            __EVENTTARGET = HttpContext.Current.Request.Params["__EVENTTARGET"];
            __EVENTARGUMENT = HttpContext.Current.Request.Params["__EVENTARGUMENT"];

            Control ctlPostBack;
            bool isControl = false;
            // If any posted form key names a child control that handles postback events, that
            // control owns the post and the gallery action is not processed.
            foreach (string ctl in HttpContext.Current.Request.Form)
            {
                ctlPostBack = FindControl(ctl);
                if (ctlPostBack is IPostBackEventHandler)
                {
                    isControl = true;
                    break;
                }
            }
            // The else branch covers both a post owned by such a control and a post without
            // __EVENTTARGET. Either way, an error text replaces the listing.
            if (!isControl && HttpContext.Current.Request.Form["__EVENTTARGET"] != null)
            {
                // Removing "UniqueID:" lets the target match with or without this control's naming
                // prefix. Any other target leaves the gallery markup empty.
                if (HttpContext.Current.Request.Form["__EVENTTARGET"].Replace(this.UniqueID + ":", "") == "ObvalorImageGallery")
                {
                    string names;
                    // cpath is the folder listed after the action. Only GoToFolder changes it, and
                    // only to a path that IsInUploadPath accepts, so a rejected target simply
                    // shows the current folder again.
                    string cpath = _currentpath;
                    if (__EVENTARGUMENT.StartsWith("CreateFolder:"))
                    {
                        names = "CreateFolder:";
                        // Each action works on _currentpath, which RenderContents has already
                        // confined to the upload root. The text after the prefix is taken as a
                        // single entry name.
                        CreatFolder(__EVENTARGUMENT.Substring(names.Length), _currentpath);
                    }
                    else if (__EVENTARGUMENT.StartsWith("DeleteFolder:"))
                    {
                        names = "DeleteFolder:";
                        DeleteFolder(__EVENTARGUMENT.Substring(names.Length), _currentpath);
                    }
                    else if (__EVENTARGUMENT.StartsWith("DeleteImage:"))
                    {
                        names = "DeleteImage:";
                        DeleteImg(__EVENTARGUMENT.Substring(names.Length), _currentpath);
                    }
                    else if (__EVENTARGUMENT.StartsWith("GoToFolder:"))
                    {
                        names = "GoToFolder:";
                        cpath = IsInUploadPath(__EVENTARGUMENT.Substring(names.Length)) ? __EVENTARGUMENT.Substring(names.Length) : _currentpath;
                    }
                    else if (__EVENTARGUMENT.StartsWith("UploadImage"))
                    {
                        names = "UploadImage:";
                        // The substring starts right after the 11-character "UploadImage" prefix,
                        // so "UploadImagetrue" passes "true" as the watermark flag. Any other
                        // remainder, including one that starts with ':', means no watermark.
                        // "UploadAllImage" does not start with "UploadImage", so the order of
                        // these two tests does not matter.
                        UploadImages(false, __EVENTARGUMENT.Substring(names.Length - 1), _currentpath);
                    }
                    else if (__EVENTARGUMENT.StartsWith("UploadAllImage"))
                    {
                        names = "UploadAllImage:";
                        // Slices the argument the same way with the 14-character "UploadAllImage"
                        // prefix. This branch saves every posted file instead of only
                        // command_UploadFile.
                        UploadImages(true, __EVENTARGUMENT.Substring(names.Length - 1), _currentpath);
                    }
                    // Rebuilds the listing after the action so that created or deleted entries
                    // show at once. It also sets _currentpath to cpath, which the template writes
                    // back into the hidden field.
                    _aguiimagegallery = InitFileInfoList(cpath);
                }
            }
            else
            {
                _aguiimagegallery = "初始化错误！";
            }
        }
        //创建一个目录
        private void CreatFolder(string name, string path)
        {
            //目录名不能含路径
            if (name.IndexOfAny(new char[] { '/', '\\' }) >= 0 || name == "..")
            {
                // Rejecting separators and ".." keeps the new folder a direct child of the current
                // one. In that case the call does nothing and sets no status.
                return;
            }
            string apppath = HttpContext.Current.Server.MapPath("/");
            // Turns every '/' into '\\' to build a physical path, and then scans the existing
            // subfolders with ordinal, case-sensitive name equality.
            apppath += path.Replace("/", "\\");
            string[] folders = Directory.GetDirectories(apppath);
            apppath = apppath + "\\" + name;
            bool rst = false;
            for (int i = 0; i < folders.Length; i++)
            {
                FileInfo mfile = new FileInfo(folders[i]);
                if (mfile.Name.ToString() == name)
                {
                    rst = true;
                    break;
                }
            }
            // The folder is created only when no subfolder already has exactly that name.
            if (!rst)
            {
                DirectoryInfo di = new DirectoryInfo(apppath);
                di.Create();
            }
        }
        //删除目录
        private void DeleteFolder(string name, string path)
        {
            string apppath = HttpContext.Current.Server.MapPath("/");
            apppath += path.Replace("/", "\\");
            string[] folders = Directory.GetDirectories(apppath);
            apppath = apppath + "\\" + name;
            // A folder is deleted only when the requested name equals an existing subfolder's
            // name, so a name containing separators or ".." never matches. Delete(true) removes
            // the folder with all of its contents, and a name that matches nothing is ignored
            // without a status.
            for (int i = 0; i < folders.Length; i++)
            {
                FileInfo mfile = new FileInfo(folders[i]);
                if (mfile.Name != "Thumbs.db" && name == mfile.Name)
                {
                    if (Directory.Exists(apppath))
                    {
                        DirectoryInfo di = new DirectoryInfo(apppath);
                        di.Delete(true);
                        return;
                    }
                }
            }
        }
        //删除图片
        private void DeleteImg(string name, string path)
        {
            string apppath = HttpContext.Current.Server.MapPath("/");
            apppath += path.Replace("/", "\\");
            string[] files = Directory.GetFiles(apppath);
            // Uses the same exact-name match against the files of the current folder. The first
            // match is deleted, and nothing happens when no file matches.
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo mfile = new FileInfo(files[i]);
                if (mfile.Name != "Thumbs.db" && name == mfile.Name)
                {
                    mfile.Delete();
                    return;
                }
            }
        }
        // 客户端批量上传文件
        private void UploadImages(bool isall, string iswater, string path)
        {
            // Uploads are refused at the upload root itself, judged by length: with UploadPath
            // "/upload", the path "/upload" is rejected and "/upload/pics" is accepted. A refusal
            // sets a status but does not raise UploadChanged.
            if (path.Length > UploadPath.Trim().Length)
            {
                if (isall)
                {
                    SaveImages(iswater, path);
                }
                else
                {
                    string apppath = HttpContext.Current.Server.MapPath("/");
                    apppath += path.Replace("/", "\\");

                    HttpFileCollection uploadedFiles = HttpContext.Current.Request.Files;
                    // Only the form field named command_UploadFile is read here. GetFileName drops
                    // any client-side directory part of the posted name, so "C:\pics\a.png"
                    // becomes "a.png".
                    HttpPostedFile ImageUpFile = uploadedFiles["command_UploadFile"];
                    string filePath = ImageUpFile.FileName;
                    int index = filePath.LastIndexOf(".");
                    string ext = index < 0 ? "" : filePath.Substring(index).ToLower();
                    string fileName = System.IO.Path.GetFileName(filePath);
                    string fileFullName = apppath + "\\" + fileName;
                    if (AllowExtNames.Contains("|" + ext + "|"))
                    {
                        // An existing file with the same name is never overwritten; the upload is
                        // reported as failed instead.
                        if (File.Exists(fileFullName))
                        {
                            strStatus = "上传图片状态<hr color=\"red\" />文件  " + fileName + "　已存在！";
                            flgStatus = false;
                        }
                        else
                        {
                            string errsString = "";
                            // The flag sliced from the event argument decides whether to
                            // watermark, and _watertext chooses between the image and the text
                            // watermark. The helpers receive the target folder and the input
                            // stream, so SaveAs runs only on the plain path.
                            if (iswater.Trim() == "true")
                            {
                                if (_watertext == "")
                                {
                                    errsString = CreateWaterImage(apppath, fileName, ImageUpFile.InputStream);
                                }
                                else
                                {
                                    errsString = CreateWaterText(apppath, fileName, ImageUpFile.InputStream);
                                }
                            }
                            else
                            {
                                apppath = apppath + "\\" + fileName;
                                ImageUpFile.SaveAs(apppath);
                            }
                            // A non-empty string from a watermark helper is taken as its error
                            // message.
                            if (errsString != "")
                            {
                                strStatus = "文件  " + fileName + "　上传失败！" + errsString + "<br><hr>";
                                flgStatus = false;
                            }
                            else
                            {
                                StringBuilder stb = new StringBuilder();
                                stb.Append("上传状态<hr color=\"red\" />");
                                stb.Append("文件类型：" + ImageUpFile.ContentType.ToString() + "<br>");
                                stb.Append("文件全路径：" + ImageUpFile.FileName + "<br>");
                                stb.Append("文件名：" + fileName + "<br>");
                                stb.Append(fileName + "　上传成功！<br><hr>");
                                strStatus = stb.ToString();
                            }
                        }
                        // Refreshes the listing for the upload folder, which also resets
                        // _currentpath to path.
                        InitFileInfoList(path);
                    }
                    else
                    {
                        strStatus = "上传图片状态<hr color=\"red\" />文件  " + fileName + "  格式不正确!"; 
                        flgStatus = false;
                        InitFileInfoList(path);
                    }
                }
                // Raised after every attempt in a subfolder, single or batch, whether or not any
                // file was saved.
                OnUploadChanged(new EventArgs());
            }
            else
            {
                strStatus = "上传图片状态<hr color=\"red\" />根目录不允许上传图片!";
                flgStatus = false;
            }
        }
        //批量上传文件
        private bool SaveImages(string iswater, string path)
        {
            // Walks every posted file, including command_UploadFile, and skips inputs left blank
            // (empty file name). Each file goes through the same existence and extension checks as
            // a single upload. A failure adds a line to the report and moves on to the next file,
            // so one bad file does not stop the rest.
            HttpFileCollection uploadedFiles = HttpContext.Current.Request.Files;
            StringBuilder stb = new StringBuilder();
            String fileFullName = "";
            stb.Append("上传状态<hr color=\"red\" />");
            try
            {
                for (int i = 0; i < uploadedFiles.Count; i++)
                {
                    HttpPostedFile userPostedFile = uploadedFiles[i];
                    String fileName = System.IO.Path.GetFileName(userPostedFile.FileName);
                    if (fileName != "")
                    {
                        string apppath = HttpContext.Current.Server.MapPath("/");
                        apppath += path.Replace("/", "\\");
                        apppath += "\\";
                        fileFullName = apppath + fileName;
                        if (File.Exists(fileFullName))
                        {
                            stb.Append("文件　" + fileName + "　已存在！<br><hr>");
                            flgStatus = false;
                            continue;
                        }
                        int index = fileName.LastIndexOf(".");
                        string ext = index < 0 ? "" : fileName.Substring(index).ToLower();
                        if (!AllowExtNames.Contains("|" + ext + "|"))
                        {
                            stb.Append("文件　" + fileName + "　格式不正确！<br><hr>");
                            flgStatus = false;
                            continue;
                        }
                        string ExtName = System.IO.Path.GetExtension(fileName);
                        string errorString = "";
                        if (iswater.Trim() == "true")
                        {
                            if (_watertext == "")
                            {
                                errorString = CreateWaterImage(apppath, fileName, userPostedFile.InputStream);
                            }
                            else
                            {
                                errorString = CreateWaterText(apppath, fileName, userPostedFile.InputStream);
                            }
                        }
                        else
                        {
                            userPostedFile.SaveAs(fileFullName);
                        }
                        if (errorString != "")
                        {
                            stb.Append("文件　" + fileName + "　上传失败！" + errorString + "<br><hr>");
                            flgStatus = false;
                            continue;
                        }
                        stb.Append("文件类型：" + userPostedFile.ContentType.ToString() + "<br>");
                        stb.Append("文件全路径：" + userPostedFile.FileName + "<br>");
                        stb.Append("文件名：" + fileName + "<br>");
                        stb.Append(fileName + "　上传成功！<br><hr>");
                    }
                }
                // The report replaces any earlier status text. flgStatus stays false if any file
                // failed, so the status tab opens even when other files succeeded.
                strStatus = stb.ToString();
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        //对图片添加水印
        private string CreateWaterImage(string path, string filename, System.IO.Stream inputstream)
        {
            // Configures a WaterMark for one upload: the watermark image from WaterPath, the
            // target file path, the posted stream, the position parsed from WaterPostion, and
            // fixed transparency and quality values. Its return value is passed back unchanged,
            // and callers treat anything other than "" as an error message.
            Pelnolia.Pack.Imager.WaterMark mark = new Pelnolia.Pack.Imager.WaterMark();
            mark.WaterImagePath = WaterPath;
            mark.SavePath = path + "\\" + filename;
            mark.ImgStream = inputstream;
            mark.Waterstatus = int.Parse(WaterPostion.Trim());
            mark.Transparency = 8;
            mark.Quality = 80;
            return mark.SaveImageWater();
        }
        //对图片添加文字水印
        private string CreateWaterText(string path, string filename, System.IO.Stream inputstream)
        {
            // Works like CreateWaterImage but draws _watertext in a fixed font and size. WaterPath
            // is not used here.
            Pelnolia.Pack.Imager.WaterMark mark = new Pelnolia.Pack.Imager.WaterMark();
            mark.SavePath = path + "\\" + filename;
            mark.ImgStream = inputstream;
            mark.Waterstatus = int.Parse(WaterPostion.Trim());
            mark.WaterFontName = "宋体";
            mark.WaterFontSize = 12;
            mark.WaterText = _watertext;
            mark.Quality = 80;
            return mark.SaveStringWater();
        }
        //获取新文件名
        private string GetImgName(string oldName, int img_count)
        {
            // Concatenates the current year, month, day, hour, minute, second and millisecond,
            // then the counter, then the original extension taken from the last '.'. Nothing is
            // zero-padded, so month 1 contributes "1" rather than "01" and the name length varies.
            // A name without a dot makes Substring(-1) throw ArgumentOutOfRangeException.
            StringBuilder builder = new StringBuilder();
            builder.Append(DateTime.Now.Year.ToString());
            builder.Append(DateTime.Now.Month.ToString());
            builder.Append(DateTime.Now.Day.ToString());
            builder.Append(DateTime.Now.Hour.ToString());
            builder.Append(DateTime.Now.Minute.ToString());
            builder.Append(DateTime.Now.Second.ToString());
            builder.Append(DateTime.Now.Millisecond.ToString() + img_count.ToString()); ;
            string extension = oldName.Substring(oldName.LastIndexOf('.'));
            string imgname = builder.ToString() + extension;
            return imgname;
        }

        /// <summary>
        /// These lifecycle overrides only pass through to the base class, so no work happens before
        /// RenderContents.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            EventArgs e1 = new EventArgs();
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        /// <summary>
        /// Key object for the control's Events list. Because it is static, one key serves every
        /// instance, while each instance keeps its own list of handlers.
        /// </summary>
        private static readonly object EventUploadChanged = new object();
        //实现事记录　当上传文件时有事件记录 
        public event EventHandler UploadChanged
        {
            add
            {
                Events.AddHandler(EventUploadChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventUploadChanged, value);
            }
        }

        protected virtual void OnUploadChanged(EventArgs e)
        {
            // Looks up the combined delegate stored under the key. With no subscribers it is null,
            // and nothing is called.
            EventHandler uploadchanged = (EventHandler)Events[EventUploadChanged];
            if (uploadchanged != null)
                uploadchanged(this, e);
        }

        //页面主体及框架绘制
        protected override void RenderContents(HtmlTextWriter output)
        {
            // Every posted action is handled here, during rendering, so the file operations and
            // UploadChanged run in the render phase. A missing RootPath, UploadPath or WaterPath
            // stops rendering with one message line per missing setting, and no posted action is
            // processed.
            string showerr = "";
            if (RootPath.Trim() == "")
            {
                showerr += "<br><pre>      组件（UploadImage.css，UploadImage.js，及images下的图片）根目录未设置！</pre>";
            }
            if (UploadPath.Trim() == "")
            {
                showerr += "<br><pre>      图片上传路径未设置！</pre>";
            }
            if (WaterPath.Trim() == "")
            {
                showerr += "<br><pre>      水印图片路径未设置（如果启用水印文字可设置水印文字）！</pre>";
            }

            if (showerr != "")
            {
                output.Write(showerr);
                return;
            }
            //返回上次浏览路径
            _currentpath = HttpContext.Current.Request.Form["__CURRENTPATH"] == null ? "" : HttpContext.Current.Request.Form["__CURRENTPATH"].Trim();
            //当前路径须在上传目录内
            if (_currentpath != "" && !IsInUploadPath(_currentpath))
            {
                // A folder outside the upload root is treated as no folder at all. The code below
                // then lists the upload root without running any action.
                _currentpath = "";
            }
            // This must be set before PostData, because the upload helpers read it to choose the
            // kind of watermark.
            _watertext = WaterText.Trim();
            // Actions run only when a current folder was posted back. The first request has no
            // __CURRENTPATH and just lists the upload root.
            if (_currentpath != "")
            {
                PostData();
            }
            else
            {
                _aguiimagegallery = InitFileInfoList(UploadPath.Trim());
            }
            //界面内容绘制
            string newString = @"
            <link href='$RootPath$UploadImage.css' rel='stylesheet' type='text/css' />
            <style type='text/css'>
            #TdGallerySideBar{ $IsFullScreen$}
            </style>
            <script type='text/javascript' src='$RootPath$UploadImage.js'></script> 
            <form id='ObvalorForm1' name='ObvalorForm1' method='post' enctype='multipart/form-data'>
            <input type='hidden' name='__EVENTTARGET' id='__EVENTTARGET' value='' />
            <input type='hidden' name='__EVENTARGUMENT' id='__EVENTARGUMENT' value='' />
            <input type='hidden' name='__CURRENTPATH' id='__CURRENTPATH' value='$CurrentPath$'  />
            <input type='hidden' name='toolsimgpath' id='toolsimgpath' value='$RootPath$'  />
            <script type='text/javascript'>
            //<![CDATA[
            var theForm = document.forms['ObvalorForm1'];
            if (!theForm) {
                theForm = document.ObvalorForm1;
            }
            function __doPostBack(eventTarget, eventArgument) {
                if (!theForm.onsubmit || (theForm.onsubmit() != false)) {
                    theForm.__EVENTTARGET.value = eventTarget;
                    theForm.__EVENTARGUMENT.value = eventArgument;
                    theForm.submit();
                }
            }
            //]]>
            </script>
            <table width='100%' height='100%' cellpadding='0' cellspacing='0' border='0'>
                <tr>
                    <td style='width:100%; float:left;' valign='top' align='left'>
	                    <div id='ObvalorImageGallery' class='frm_show'>
                         $ObvalorImageGallery$
                        </div>
                        <div id='loadfilesdiv' class='frm_hid'>
                            <input id='img_table_cols' type='hidden' value='4'>
                            <div>
                                <table border=0 cellpadding=0 cellspacing=0 width=100%>
                                    <tr id=uploadTr runat=server>
                                        <td>
                                            <TABLE id='uploadTab' style='HEIGHT: 46px' cellSpacing='1' cellPadding='1' width='100%' border='0'>
	                                            <TR class='tab_tr'>           
		                                            <TD style='WIDTH: 250px'>
			                                            <TABLE>
				                                            <TR class='tab_tr'>
					                                            <TD><SPAN style='CURSOR: hand' onclick='ReSetFile()'><IMG src='$RootPath$images/new.ico' border='0'></SPAN></TD>
					                                            <TD><SPAN style='CURSOR: hand' onclick='RefreshFile()'><IMG src='$RootPath$images/refresh.ico' border='0'></SPAN></TD>
					                                            <TD><SPAN style='CURSOR: hand' onclick='AddFile();'><IMG src='$RootPath$images/add.ico' border='0'></SPAN></TD>
				                                            </TR>
			                                            </TABLE>
		                                            </TD>
		                                            <TD style='display:none;'>
		                                                <a href='#' title='上传'><img onclick='UploadImages();' style=' border:0px;' src='$RootPath$images/upload.gif' /></a>
			                                        </TD>
	                                            </TR>
	                                            <TR class='tab_tr'>
		                                            <TD colSpan='2'>
			                                            <DIV id='filesdiv' style=' display:block;'></DIV>
			                                            <DIV id='uploadState' style='display: none;' align='center'>
				                                            <TABLE cellSpacing='0' cellPadding='0' border='0' style=' width:100%; height:350px;'>
					                                            <TR>
						                                            <TD align='center' valign='middle'><IMG  style=' border:0px;' src='$RootPath$images/uploading.gif'><br /><br />正在上传文件请稍后...</TD>
					                                            </TR>
				                                            </TABLE>
			                                            </DIV>
		                                            </TD>
	                                            </TR>
                                            </TABLE>
                                        </td>
                                    </tr>
                                </table>
                            </div>
                        </div>
                        <div id='statusdiv' class='frm_hid'>
                            <div id='strStatus' style=' width:100%' >
                                $strStatus$
                            </div>          
                        </div>
                        <div style=' list-style:none; float:left;'>
                            <table border='0' cellpadding='0' cellspacing='0'>
                                <tr>
                                    <td style=' width:103px; height:17px;' id='span1' class='unselect_span' onclick='SwapDiv(1);'>&nbsp;批量上传文件&nbsp;</td>
                                    <td style=' width:103px; height:17px;' id='span2' class='select_span' onclick='SwapDiv(2);'>文件列表&nbsp;</td>                
                                    <td style=' width:103px; height:17px;' id='span3' class='unselect_span' onclick='SwapDiv(3);'>&nbsp;文件操作状态&nbsp;</td>
                                </tr>
                            </table>
                        </div>
                    </td>
                    <td id='TdGallerySideBar' width='235' valign='top' style='padding:5px;'>
	                    <div id='GallerySideBar'>
	                    <fieldset style='width:220px;'><legend>当前图片视图</legend>
		                    <div style='width:212px; height:150px;overflow:auto;'>
			                    <img id='img_preview' src='$RootPath$images/spacer.gif' />				
		                    </div>
	                    </fieldset>
                        <br/>
                        <fieldset style='width:220px;'><legend>网络图片</legend>
                            <table>
                                <tr>
                                    <td><input id='img_web_cbx' type='checkbox' onclick='Obvalor_PreviewImageSrc();' /></td>
                                    <td><input id='img_web_url' type='text' style='width:180px;' disabled='true' onPropertyChange='Obvalor_PreviewImageSrc();' value='http://' /></td>
                                </tr>
                            </table>
                        </fieldset>
                        <br/>
	                    <fieldset style='width:220px;$ClientObjectType$'><legend>尺寸</legend>
		                    <table>
			                    <tr>
				                    <td valign='top'><input type='radio' id='img_dim_original' name='img_dim' onclick='Obvalor_DimensionChange(this);' checked='true' /><label for='img_dim_original'>原始大小</a></td>
				                    <td><input type='text' id='img_width' style='width:45px;' onchange='Obvalor_UpdatePreview(this);' disabled='true' />x<input type='text' id='img_height' style='width:45px;' onchange='Obvalor_UpdatePreview(this);' disabled='true' />
				                    </td>
			                    </tr>
			                    <tr>
				                    <td valign='top'><input type='radio' id='img_dim_custom' name='img_dim' onclick='Obvalor_DimensionChange(this);' /><label for='img_dim_custom'>重置大小</a></td>
				                    <td><input type='text' id='img_width_custom' style='width:45px;' onkeyup='Obvalor_UpdatePreview(this);' disabled='true' />x<input type='text' id='img_height_custom' style='width:45px;' onkeyup='Obvalor_UpdatePreview(this);' disabled='true' />
					                    <br />
					                    <input type='checkbox' id='img_lockRatio' checked='checked'  /> <label for='img_lockRatio'>锁定图象比例</label>
				                    </td>
			                    </tr>
			                    <tr>
				                    <td><input type='radio' id='img_dim_percentage' name='img_dim' onclick='Obvalor_DimensionChange(this);' /><label for='img_dim_percentage'>百分比</label></td>
				                    <td><input type='text' id='img_percentage' style='width:45px;' onkeyup='Obvalor_UpdatePreview(this);' disabled='true' />									
				                    </td>
			                    </tr>
		                    </table>
	                    </fieldset>
                        <br/>
	                    <fieldset style='width:220px;$ClientObjectType$'><legend>属性</legend>
		                    <table>
			                    <tr>
			                    <tr><td class='f_title'>对齐方式</td>
				                    <td><select id='img_align' >
						                    <option value=''>无设置</option>
						                    <option value='top'>上边</option>
						                    <option value='bottom'>下边</option>
						                    <option value='left'>左边</option>
						                    <option value='right'>右边</option>
						                    <option value='center'>中间</option>
						                    <option value='absmiddle'>正中心</option>
					                    </select>
					                    边框<input type='text' id='img_border' style='width:30px;' />					
					                    </td>
				                    </tr>	
			                    <tr><td class='f_title'>垂直边距</td>
				                    <td><input type='text' id='img_vspace' style='width:30px;'/>&nbsp;&nbsp;水平边距<input type='text' id='img_hspace' style='width:30px;'/></td>
				                    </tr>
			                    <tr>
			                    <tr><td class='f_title'>Alt属性</td>
				                    <td><input type='text' id='img_alt' style='width:150px;'/></td>
				                    </tr>
			                    <tr style='display:none;'><td class='f_title'>标题</td>
				                    <td><input type='text' id='img_title' style='width:150px;'/></td>
				                </tr>																						
		                    </table>
	                    </fieldset>
	                    <div style='text-align:center;'>
		                    <input type='button' class='button' value='插入' onclick=$'$Obvalor_InsertImage($ClientObjectString$);$'$ />         <!-- Obvalor_InsertImage(); //-->
	                    </div>
	                    </div>
                     </td>
                     <td width='1'><div style='display:block; height:$ScreenHeight$; width:1px;'></div></td>
                </tr>
                <tr id='GalleryBottom'>
                    <td colspan='3' style='height:60px;padding-left:10px;'>
			            <table>
			            <tr><td colspan='2'><div>图片效果</div></td>
				            <td>
				                <input id='IsWaterImage' type='checkbox'$IsWaterImage$ /><span style=' cursor:hand;' onclick='SetWater();' >是否添加水印</span>
				            </td>			
				            <td></td>
			            </tr>			
			            <tr><td colspan='2'><div id='img_feedback_title'>选择状态</div></td>
				            <td><input type='text' id='img_feedback_message' disabled='disabled' style='width:300px;' /></td>			
				            <td>	
					            <input type='button' id='command_DeleteFolderButton' class='button' value='删除文件夹' onclick=$'$if(confirm('删除文件夹会导致应用程序重起而使Session过期，确定删除此目录吗！')){Obvalor_DeleteFolder('ObvalorImageGallery');}$'$ style='display:none;' />
					            <input type='button' id='command_DeleteImageButton' class='button' value='删除图片' onclick=$'$Obvalor_DeleteImage('ObvalorImageGallery');$'$ style='display:none;' />
				            </td>
			            </tr>

			            <tr><td>文件</td>
			            <td><img src='$RootPath$images/image.gif' width='16' height='16' /></td>
			            <td>			
                            <input name='command_UploadFile' type='file' id='command_UploadFile' class='button' size='42' style='width: 300px;' />
			            </td><td>
				            <input type='button' id='command_UploadButton' class='button' value='上传' onclick='UploadImages();' />
			            </td><td>
				            &nbsp;
			            </td>
			            </tr>
			            <tr><td>文件夹名</td>
			            <td><img src='$RootPath$images/folder.small.gif' width='16' height='16' /></td>
			            <td>
				            <input type='text' id='command_NewFolderName' style='width:300px;' />
			            </td><td>
				            <input type='button' id='command_NewFolderButton' class='button' value='创建文件夹' onclick=$'$Obvalor_CreateFolder('ObvalorImageGallery');$'$ />
			            </td><td>
				            &nbsp;				
			            </td>
			            </tr>
			            </table>
		            </td>
                </tr>
            </table>
            <script language='javascript' type='text/javascript'>
            function FrmReSize()
            {
                var tdiv1=document.getElementById('ObvalorImageGallery');
                var tdiv2=document.getElementById('loadfilesdiv');
                var tdiv3=document.getElementById('statusdiv');
                var clienth=document.body.clientHeight-100;
                tdiv1.style.height=clienth+'px';
                tdiv2.style.height=clienth+'px';
                tdiv3.style.height=clienth+'px';    
            }
            FrmReSize();
            $funStatus$
            </script>
            </form>
            ";

            //第二种方法绘制页面，接受后台传递过来的值
            newString = newString.Replace("$'$", "\"");
            // Tokens are replaced one after another. The gallery markup and status text go in raw,
            // while the current path is attribute-encoded because it lands in the value of the
            // hidden __CURRENTPATH field, which the next post reads back.
            newString = newString.Replace("$RootPath$", RootPath.Trim());
            newString = newString.Replace("$ObvalorImageGallery$", _aguiimagegallery);
            newString = newString.Replace("$CurrentPath$", HttpUtility.HtmlAttributeEncode(_currentpath));
            //是否需要全屏
            newString = IsFullScreen == "true" ? newString.Replace("$IsFullScreen$", "display:none;") : newString.Replace("$IsFullScreen$", "");
            //是否默认添加水印
            newString = IsWaterImage == "true" ? newString.Replace("$IsWaterImage$", " checked='checked'") : newString.Replace("$IsWaterImage$", "");
            // An empty ScreenHeight falls back to "300px" for the spacer cell that sets the layout
            // height.
            newString = ScreenHeight == "" ? newString.Replace("$ScreenHeight$", "300px") : newString.Replace("$ScreenHeight$", ScreenHeight);
            //设置客户端服务类型
            newString = ClientObjectType == "text" || ClientObjectType == "function" ? newString.Replace("$ClientObjectType$", "display:none;") : newString.Replace("$ClientObjectType$", "");
            // Fills the argument list of the insert button; the thumbnails received the same
            // string in InitFileInfoList.
            newString = newString.Replace("$ClientObjectString$", ClientObjectString);
            if (strStatus != "")
            {
                newString = newString.Replace("$strStatus$", strStatus);
                // When status text is present, a failure adds SwapDiv(3) to the closing script so
                // the page opens on the status tab; a success keeps the default tab.
                newString = flgStatus == false ? newString.Replace("$funStatus$", "SwapDiv(3);") : newString.Replace("$funStatus$", "");
            }
            else
            {
                newString = newString.Replace("$strStatus$", "<br><pre>    您还没有上传过文件！</pre>");
                newString = newString.Replace("$funStatus$", "");
            }

            output.Write(newString);
        }

        public static string Help()
        {
            // Returns a fixed contact string that does not depend on any control state.
            return "mailto:author@mail.example";
        }
    }
}
