/*
 * Renders a server-side image manager for a web page. It lists the folders and allowed image files
 * under a configured upload directory, and it creates and deletes folders, deletes images, crops
 * them, and uploads several files at once with an optional watermark and thumbnail. All of the
 * work happens in RenderContents. That method reads the posted current folder, and when one is
 * present, PostData passes the posted event argument to the matching private handler;
 * InitFileInfoList then rebuilds the gallery HTML. The handlers report through the shared
 * strStatus and flgStatus fields and raise UploadChanged when something on disk changed. Settings
 * are kept in ViewState, and the last folder shown is kept in a cookie.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using QuareNor.Common;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.IO;
using QuareNor.Pack.Imager;

namespace QuareNor.Pack.Upload
{
    /// <summary>
    /// Obvalor GoogleWave风格编辑器的图片上传控件
    /// </summary>
    [AspNetHostingPermission(SecurityAction.Demand,Level=AspNetHostingPermissionLevel.Minimal),
    ToolboxData("<{0}:UploadImage runat=server></{0}:UploadImage>"), DefaultProperty("RootPath"), DefaultEvent("UploadChanged")]
    public class UploadImage : Panel, INamingContainer
    {
        /// <summary>
        /// Trimmed copy of WaterText, taken in RenderContents before PostData runs so that a text
        /// watermark applied in SaveImages can read it.
        /// </summary>
        private string _watertext = "";
        /// <summary>
        /// Folder being shown, relative to the site root, such as /upload/a. RenderContents sets it
        /// from the posted field or the cookie, and InitFileInfoList sets it again. Every command
        /// in PostData uses it as the working folder.
        /// </summary>
        private string _currentpath = "";
        /// <summary>
        /// Gallery HTML built by InitFileInfoList, or the error text set by PostData; it replaces
        /// the $ObvalorImageGallery$ token when the control renders.
        /// </summary>
        private string _aguiimagegallery = "";
        /// <summary>
        /// HTML log of the last crop or upload. When it is empty, the status tab shows a fixed
        /// notice instead.
        /// </summary>
        private string strStatus = "";
        /// <summary>
        /// Starts true; any failed crop, failed upload or rejected file sets it false. When it is
        /// false, the rendered script switches to the status tab with SwapDiv(3).
        /// </summary>
        private bool flgStatus = true;
        #region 属性
        /// <summary>
        /// 组件根目录
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string RootPath
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorRootPath"];
                // Always ends in a slash once set, so template paths such as
                // $RootPath$images/new.ico join correctly. For example, 'res' reads as 'res/' and
                // 'res/' stays 'res/'. When unset it reads as an empty string, which
                // RenderContents treats as missing configuration.
                return tmpstr == null ? string.Empty : tmpstr.EndsWith("/") ? tmpstr : tmpstr + "/";
            }
            set
            {
                // Stored exactly as given; the getter adds the slash on each read.
                ViewState["ObvalorRootPath"] = value;
            }
        }
        /// <summary>
        /// 上传路径
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string UploadPath
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorUploadPath"];
                // TrimEnd removes every trailing slash, so '/upload//' reads as '/upload'.
                // IsInUploadPath and the length checks that detect the upload root all compare
                // against this slash-free form.
                return tmpstr == null ? string.Empty : tmpstr.EndsWith("/") ? tmpstr.TrimEnd('/') : tmpstr;
            }
            set
            {
                ViewState["ObvalorUploadPath"] = value;
            }
        }
        /// <summary>
        /// 是否添加水印
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("false")]
        public string IsWaterImage
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorIsWaterImage"];
                // RenderContents compares this with the exact text 'true' to pre-check the
                // watermark box. The upload itself uses the flag posted in the UploadImage
                // argument, not this value.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorIsWaterImage"] = value;
            }
        }
        /// <summary>
        /// 生成缩略图
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("false")]
        public string IsThumbnail
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorIsThumbnail"];
                // Only pre-checks the thumbnail box. Whether a thumbnail is made depends on the
                // posted argument and on ThumbnailSize in SaveImages.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorIsThumbnail"] = value;
            }
        }
        /// <summary>
        /// 水印状态（2=图片水印，其他=文字水印）
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("0")]
        public string WaterType
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorWaterType"];
                // SaveImages uses an image watermark only when this is exactly '2'; any other
                // text, including an empty value, gives a text watermark.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorWaterType"] = value;
            }
        }
        /// <summary>
        /// 水印图片路径（加水印时必须设置）
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string WaterPath
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorWaterPath"];
                // Passed through Server.MapPath for image watermarks. RenderContents refuses to
                // render the gallery while this is empty, even if watermarking is never used.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorWaterPath"] = value;
            }
        }
        /// <summary>
        /// 水印文字内容
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string WaterText
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorWaterText"];
                // Read once per render into _watertext, which SaveImages uses for text watermarks.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorWaterText"] = value;
            }
        }
        /// <summary>
        /// 加载后与图片的位置(1=左上角,2=中上方,3=右上方,4=左中,5=中部,6=右中,7=左下方,8=中下方,9=右下方)
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("9")]
        public string WaterPostion
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorWaterPostion"];
                // Parsed with int.Parse in SaveImages only when a watermark is applied, so a
                // non-numeric value throws at upload time, not when it is set.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorWaterPostion"] = value;
            }
        }
        /// <summary>
        /// 水印图片质量
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("80")]
        public string WaterQuality
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorWaterQuality"];
                // Parsed as an integer in SaveImages for both kinds of watermark.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorWaterQuality"] = value;
            }
        }
        /// <summary>
        /// 水印透明度
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("8")]
        public string WaterTrans
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorWaterTrans"];
                // Parsed as an integer only on the image-watermark path of SaveImages.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorWaterTrans"] = value;
            }
        }
        /// <summary>
        /// 生成缩略图大小("0","75*75","120*160","160*120")
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("0")]
        public string ThumbnailSize
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorThumbnailSize"];
                // Must be written as width*height. SaveImages splits it on '*', so '120*160' gives
                // 120 and 160. Any value without '*', such as '0', turns thumbnails off.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorThumbnailSize"] = value;
            }
        }
        /// <summary>
        /// 允许文件大小
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("1240")]
        public string AllowFileLength
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorAllowFileLength"];
                // Size limit in kilobytes. SaveImages parses it with int.Parse for every file it
                // checks, so an empty or non-numeric value throws during upload.
                return tmpstr == null ? string.Empty : tmpstr;
            }
            set
            {
                ViewState["ObvalorAllowFileLength"] = value;
            }
        }
        /// <summary>
        /// 允许图片后缀名
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(".gif|.jpg|.jpeg|.png")]
        public string AllowExtNames
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorAllowExtNames"];
                // Wrapped in pipes and lower-cased so that a lookup for '|.jpg|' can only match a
                // whole entry. For example, '.gif|.JPG' reads as '|.gif|.jpg|', which contains
                // '|.jpg|' but not '|.jp|'. When unset it reads as an empty string, so no file
                // matches.
                return tmpstr == null ? string.Empty : "|" + tmpstr.Trim().ToLower() + "|";
            }
            set
            {
                ViewState["ObvalorAllowExtNames"] = value;
            }
        }
        /// <summary>
        /// 图片双击插入文本是否自适应
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string IsFullScreen
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorIsFullScreen"];
                // Normalised so that 'True ' compares equal to 'true'. That value hides the side
                // bar and drops the double-click insert handler from image tiles.
                return tmpstr == null ? string.Empty : tmpstr.Trim().ToLower();
            }
            set
            {
                ViewState["ObvalorIsFullScreen"] = value;
            }
        }
        /// <summary>
        /// 高度
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string ScreenHeight
        {
            get
            {
                string tmpstr = (string)ViewState["ObvalorScreenHeight"];
                // Inserted as a CSS height; RenderContents uses 300px when this is empty.
                return tmpstr == null ? string.Empty : tmpstr.Trim();
            }
            set
            {
                ViewState["ObvalorScreenHeight"] = value;
            }
        }
        /// <summary>
        /// 要滚动的客户端对象
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("false")]
        public string ClientObjectString
        {
            get
            {
                string tmpstr = ((string)ViewState["ClientObjectString"] ?? "").Trim();
                // Builds the argument list for the client Obvalor_InsertImage call. For example,
                // value 'editor1' with type 'object' gives 'editor1','object', each part in single
                // quotes. If both parts are empty, the result stays empty and the call gets no
                // arguments.
                if (tmpstr != "" || ClientObjectType != "")
                {
                    tmpstr = "'" + tmpstr +"','"+
                        ClientObjectType+"'";
                }
                return tmpstr;
            }
            set
            {
                ViewState["ClientObjectString"] = value;
            }
        }
        /// <summary>
        /// 要滚动对象类型转换器
        /// </summary>
        public class ClientObjectTypeControlsConverter : StringConverter
        {
            /// <summary>
            /// Gives ClientObjectType a designer drop-down of four suggested values. Because
            /// GetStandardValuesExclusive returns false, other text can still be typed in.
            /// </summary>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                ArrayList arrList = new ArrayList();
                arrList.Add("text");
                arrList.Add("object");
                arrList.Add("function");
                arrList.Add("func-obj");
                return new StandardValuesCollection(arrList);
            }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return false; }
        }
        /// <summary>
        /// 要滚动的对象类型
        /// </summary>
        [Description("要滚动的对象。"), Category("Behavior"), Bindable(false), DefaultValue("text")]
        [TypeConverter(typeof(ClientObjectTypeControlsConverter))]
        public string ClientObjectType
        {
            get
            {
                string tmpstr = (string)ViewState["ClientObjectType"];
                // RenderContents hides the image-attribute rows of the side bar when this is
                // 'text' or 'function'. The same value is also the second quoted argument built by
                // ClientObjectString.
                return tmpstr == null ? string.Empty : tmpstr.Trim();
            }
            set
            {
                ViewState["ClientObjectType"] = value;
            }
        }
        #endregion
        /// <summary>
        /// 路径是否在上传目录内
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns></returns>
        private bool IsInUploadPath(string path)
        {
            string folderpath = HttpContext.Current.Server.MapPath("/");
            // The upload directory and the candidate path both get a trailing slash and go through
            // Path.GetFullPath, which resolves '..' segments, before an ordinal, case-sensitive
            // prefix test. The added slash keeps sibling folders apart. With UploadPath '/upload',
            // the candidate '/upload2' ends in upload2\ and does not start with the upload\
            // prefix. By contrast, '/upload/a/../b' resolves inside and passes, and so does the
            // upload directory itself.
            string uploadpath = Path.GetFullPath((folderpath + UploadPath.Trim() + "/").Replace("\\", "/"));
            return Path.GetFullPath((folderpath + path + "/").Replace("\\", "/")).StartsWith(uploadpath, StringComparison.Ordinal);
        }
        /// <summary>
        /// 初始化图片列表
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns></returns>
        private string InitFileInfoList(string path)
        {
            // Records the folder being listed, so the hidden __CURRENTPATH field written later
            // refers to the folder actually shown.
            _currentpath = path;

            StringBuilder sb = new StringBuilder();

            //文件夹物理路径
            string folderpath = HttpContext.Current.Server.MapPath("/");
            // The relative path is appended as text to the physical site root. If the resulting
            // folder does not exist, the two directory listings below throw.
            folderpath += path;
            //文件列表
            string[] filenames = Directory.GetFiles(folderpath);
            //文件夹列表     
            string[] foldernames = Directory.GetDirectories(folderpath);

            // An 'up' tile appears only below the upload root, because a path longer than
            // UploadPath is a subfolder. Its target is everything before the last slash, so
            // '/upload/a/b' leads to '/upload/a'.
            if (path.Length > UploadPath.Trim().Length)
            {
                string PrePath = path.Substring(0, path.LastIndexOf('/'));

                sb.Append("<div class=\"thumbnail\">");
                // Values that sit inside a JavaScript string within an HTML attribute are
                // JavaScript-encoded first and then attribute-encoded, matching the two layers of
                // quoting.
                sb.Append("<div class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_FolderClick(this);\" ondblclick=\"Obvalor_GoToFolder('ObvalorImageGallery','" + RootPath.Trim() + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(PrePath)) + "');\">");
                sb.Append("<img src=\"" + RootPath.Trim() + "images/folder.up.gif\" title=\"向上\" unselectable=\"on\" align=\"absmiddle\" vspace=\"26\" />");
                sb.Append("</div>");
                sb.Append("<div class=\"titleHolder\">向上</div>");
                sb.Append("</div>");
            }

            //显示文件夹
            for (int j = 0; j < foldernames.Length; j++)
            {
                FileInfo NewImage = new FileInfo(foldernames[j]);
                // An entry named Thumbs.db is skipped. Every other subfolder becomes a tile whose
                // double-click passes path plus '/' plus the folder name to the client
                // Obvalor_GoToFolder.
                if (NewImage.Name != "Thumbs.db")
                {
                    sb.Append("<div class=\"thumbnail\">");
                    sb.Append("<div class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_FolderClick(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(NewImage.Name)) + "');\" ondblclick=\"Obvalor_GoToFolder('ObvalorImageGallery','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path)) + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path + "/" + NewImage.Name)) + "');\">");
                    sb.Append("<img src=\"" + RootPath.Trim() + "images/folder.big.gif\" title=\"" + HttpUtility.HtmlAttributeEncode(path + "/" + NewImage.Name) + "\" unselectable=\"on\" align=\"absmiddle\" vspace=\"19\" />");
                    sb.Append("</div>");
                    sb.Append("<div class=\"titleHolder\">" + HttpUtility.HtmlEncode(NewImage.Name) + "</div>");
                    sb.Append("</div>");
                }
            }
            //显示文件
            for (int i = 0; i < filenames.Length; i++)
            {
                FileInfo NewImage = new FileInfo(filenames[i]);
                if (NewImage.Name != "Thumbs.db")
                {
                    int index = NewImage.Name.LastIndexOf(".");
                    // The extension runs from the last dot and is lower-cased, so 'Photo.JPG'
                    // gives '.jpg'. With no dot, or with a dot only at the start, the whole name
                    // is used instead, which matches only if that whole name is itself listed.
                    string ExtName = (index > 0 ? NewImage.Name.Substring(index).ToLower() : NewImage.Name);
                    // Only files whose extension is a whole entry in AllowExtNames get a tile; all
                    // other files in the folder stay hidden.
                    if (AllowExtNames.Contains("|" + ExtName + "|"))
                    {
                        sb.Append("<div class=\"thumbnail\">");
                        // In full-screen mode a tile only previews on click. Otherwise a
                        // double-click also calls Obvalor_InsertImage with the ClientObjectString
                        // arguments.
                        if (IsFullScreen == "true")
                        {
                            // Element ids use the file's position i in the full listing. They stay
                            // unique on the page, but skipped files leave gaps, for example imgr0
                            // followed by imgr2.
                            sb.Append("<div id='imgr" + i + "' class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_PreviewImage('imgr" + i + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path)) + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(NewImage.Name)) + "','" + NewImage.Length + " KB');\">");
                        }
                        else
                        {
                            sb.Append("<div id='imgr" + i + "' class=\"imageholder\" unselectable=\"on\" onclick=\"Obvalor_PreviewImage('imgr" + i + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path)) + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(NewImage.Name)) + "','" + NewImage.Length + " KB');\" ondblclick=\"Obvalor_InsertImage(" + ClientObjectString + ");\">");
                        }
                        // The src is the relative folder path plus the file name, so it works as a
                        // URL only because path is relative to the site root. The picture is drawn
                        // at a fixed 100 by 71 pixels.
                        sb.Append("<img id='cimgr" + i + "' src=\"" + HttpUtility.HtmlAttributeEncode(path + "/" + NewImage.Name) + "\" alt='" + HttpUtility.HtmlAttributeEncode(NewImage.Name) + "' unselectable=\"on\" align=\"absmiddle\" width=\"100\" height=\"71\" vspace=\"5\" />");
                        sb.Append("</div>");
                        sb.Append("<div class=\"titleHolder\">" + HttpUtility.HtmlEncode(NewImage.Name) + "</div>");
                        sb.Append("</div>");
                    }
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 刷新处理
        /// </summary>
        private void PostData()
        {
            // Reads the event target and argument that the template's own __doPostBack function
            // writes into its hidden fields.
            string action = HttpContext.Current.Request.Params["__EVENTTARGET"];
            string args = HttpContext.Current.Request.Params["__EVENTARGUMENT"];

            Control target = null;
            bool callback = false;

            // Walks the posted form keys and stops at the first one that names a child control
            // implementing IPostBackEventHandler. If such a control exists, no gallery command
            // runs and the gallery shows the error text instead.
            foreach (String key in HttpContext.Current.Request.Form)
            {
                target = FindControl(key);
                callback = target is IPostBackEventHandler;
                if (callback)
                    break;
            }
            if (!callback && HttpContext.Current.Request.Form["__EVENTTARGET"] != null)
            {
                // A gallery command runs only when the posted __EVENTTARGET equals
                // ObvalorImageGallery, after an optional UniqueID-plus-colon prefix is removed.
                // For any other target nothing runs, and the gallery markup keeps its current
                // value.
                if (HttpContext.Current.Request.Form["__EVENTTARGET"].Replace(this.UniqueID + ":","") == "ObvalorImageGallery")
                {
                    string prefix;
                    // The listing defaults to the current folder, so after any command that folder
                    // is shown again with its new contents.
                    string path = _currentpath;

                    // The argument is a command prefix followed by its payload, for example
                    // 'CreateFolder:photos' or 'CutImage:a.jpg:10,20,100,80'. StartsWith picks the
                    // handler and Substring strips the prefix. Every handler works inside
                    // _currentpath, which RenderContents has already checked lies within the
                    // upload directory.
                    if (args.StartsWith("CreateFolder:"))
                    {
                        //创建文件夹
                        prefix = "CreateFolder:";
                        CreatFolder(args.Substring(prefix.Length), _currentpath);
                    }
                    else if (args.StartsWith("DeleteFolder:"))
                    {
                        //删除文件夹
                        prefix = "DeleteFolder:";
                        DeleteFolder(args.Substring(prefix.Length), _currentpath);
                    }
                    else if (args.StartsWith("DeleteImage:"))
                    {
                        //删除文件
                        prefix = "DeleteImage:";
                        DeleteImg(args.Substring(prefix.Length), _currentpath);
                    }
                    else if (args.StartsWith("CutImage:"))
                    {
                        //裁剪图片
                        prefix = "CutImage:";
                        CutImage(args.Substring(prefix.Length), _currentpath);
                    }
                    else if (args.StartsWith("UploadImage:"))
                    {
                        //上传文件
                        prefix = "UploadImage:";
                        UploadImages(args.Substring(prefix.Length), _currentpath);
                    }
                    else if (args.StartsWith("GoToFolder:"))
                    {
                        //返回文件夹
                        prefix = "GoToFolder:";
                        // Navigation is followed only when the target passes IsInUploadPath;
                        // otherwise the current folder is listed again.
                        path = IsInUploadPath(args.Substring(prefix.Length)) ? args.Substring(prefix.Length) : _currentpath;
                    }
                    // Rebuilt after the command, so new folders, deletions and uploads appear in
                    // the same response.
                    _aguiimagegallery = InitFileInfoList(path);
                }
            }
            else
            {
                _aguiimagegallery = "初始化错误！";
            }
        }
        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="name">文件名</param>
        /// <param name="path">路径</param>
        private void CreatFolder(string name, string path)
        {
            //文件夹名不能含路径
            if (name.IndexOfAny(new char[] { '/', '\\' }) >= 0 || name == "..")
            {
                // Names containing a slash or a backslash, and the name '..', are dropped
                // silently: nothing is created and no status is written.
                return;
            }
            string folderpath = HttpContext.Current.Server.MapPath("/");
            // Forward slashes become backslashes, forming a Windows path under the physical site
            // root.
            folderpath += path.Replace("/", "\\");
            //文件夹列表     
            string[] foldernames = Directory.GetDirectories(folderpath);

            folderpath = folderpath + "\\" + name;

            bool flg = false;
            // Looks for an existing subfolder with exactly the same name, using case-sensitive
            // string equality. If one is found, nothing is created and UploadChanged is not
            // raised.
            for (int j = 0; j < foldernames.Length; j++)
            {
                FileInfo NewImage = new FileInfo(foldernames[j]);
                if (NewImage.Name.ToString() == name)
                {
                    flg = true;
                    break;
                }
            }
            //检查文件是否已存在
            if (!flg)
            {
                DirectoryInfo folder = new DirectoryInfo(folderpath);
                //创建新文件夹
                folder.Create();

                // UploadChanged fires only after a folder has been created.
                OnUploadChanged(new EventArgs());
            }

        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="name">文件名</param>
        /// <param name="path">路径</param>
        private void DeleteFolder(string name, string path)
        {
            string folderpath = HttpContext.Current.Server.MapPath("/");
            folderpath += path.Replace("/", "\\");
            //文件夹列表     
            string[] foldernames = Directory.GetDirectories(folderpath);

            // Deletion happens only when name equals the name of a subfolder listed directly under
            // path. A listed name never contains a separator, so a name that does contain one
            // never matches.
            folderpath = folderpath + "\\" + name;

            //检查文件是否已存在
            bool flg = false;
            for (int j = 0; j < foldernames.Length; j++)
            {
                FileInfo NewImage = new FileInfo(foldernames[j]);
                if (NewImage.Name != "Thumbs.db" && name == NewImage.Name)
                {
                    //文件夹存在
                    if (Directory.Exists(folderpath))
                    {
                        // Delete(true) removes the folder together with every file and subfolder
                        // inside it.
                        DirectoryInfo folder = new DirectoryInfo(folderpath);
                        //删除此文件夹
                        folder.Delete(true);

                        flg = true;
                        break;
                    }
                }
            }
            // UploadChanged fires only after a folder was removed; an unknown name does nothing.
            if (flg)
            {
                OnUploadChanged(new EventArgs());
            }

        }
        /// <summary>
        /// 删除图片
        /// </summary>
        /// <param name="name">文件名</param>
        /// <param name="path">路径</param>
        private void DeleteImg(string name, string path)
        {
            string folderpath = HttpContext.Current.Server.MapPath("/");
            folderpath += path.Replace("/", "\\");
            string[] filenames = Directory.GetFiles(folderpath);

            //删除文件
            int SuccessNo = 0;
            for (int j = 0; j < filenames.Length; j++)
            {
                FileInfo NewImage = new FileInfo(filenames[j]);
                // name is a pipe-separated list of file names. Wrapping it in pipes means each
                // file in the folder matches only a whole entry. For example, 'a.jpg|b.png'
                // becomes '|a.jpg|b.png|', which deletes a.jpg and b.png but not ba.jpg. Only
                // files present in the current folder are touched, and the match is
                // case-sensitive.
                if (NewImage.Name != "Thumbs.db" && ("|" + name + "|").IndexOf("|" + NewImage.Name + "|") >= 0)
                {
                    //删除此文件
                    NewImage.Delete();
                    SuccessNo++;
                }
            }
            // UploadChanged fires once, after the loop, when at least one file was deleted.
            if (SuccessNo > 0)
            {
                OnUploadChanged(new EventArgs());
            }
        }
        /// <summary>
        /// 裁剪图片
        /// </summary>
        /// <param name="args">参数</param>
        /// <param name="path">路径</param>
        private void CutImage(string args, string path)
        {
            string[] paramarr = args.Split(':');
            // args is a file name, a colon, then four comma-separated integers. For example,
            // 'a.jpg:10,20,100,80' gives paramarr ['a.jpg', '10,20,100,80'] and param
            // ['10','20','100','80'].
            string[] param = paramarr[1].Split(',');

            //文件路径
            string folderpath = HttpContext.Current.Server.MapPath("/");
            folderpath += path.Replace("/", "\\");
            // The source and destination are the same file, so the crop overwrites the original.
            // The separator check runs first and && short-circuits, so for a name containing a
            // separator neither int.Parse nor MakeThumbnailImage runs, and the crop counts as
            // failed. For the example above the call is MakeThumbnailImage(file, file, 100, 80,
            // 100, 80, 10, 20): the third and fourth numbers are passed twice, then the first and
            // second.
            string filepath = folderpath + "\\" + paramarr[0];

            //执行裁剪处理（文件名不能含路径）
            bool flg = paramarr[0].IndexOfAny(new char[] { '/', '\\' }) < 0 && Thumbnail.MakeThumbnailImage(filepath, filepath, int.Parse(param[2]), int.Parse(param[3]), int.Parse(param[2]), int.Parse(param[3]), int.Parse(param[0]), int.Parse(param[1]));

            if (flg)
            {
                OnUploadChanged(new EventArgs());
            }
            else
            {
                // A failed crop replaces any earlier status text with its own message and flags
                // the status tab to open.
                strStatus = "裁剪图片状态<hr color=\"red\" />保存图片失败!";
                flgStatus = false;
            }
        }
        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="args">参数</param>
        /// <param name="path">路径</param>
        private void UploadImages(string args, string path)
        {
            //根目录不允许上传文件
            if (path.Length <= UploadPath.Trim().Length)
            {
                // A path no longer than UploadPath is the upload root itself, because
                // RenderContents lets through only paths inside the upload directory. Uploads
                // there are refused with a status message.
                strStatus = "上传图片状态<hr color=\"red\" />根目录不允许上传图片!";
                flgStatus = false;
            }
            else
            {
                //判断是否加水印及生成缩略图
                string[] paramarr = args.Split(',');
                // The payload is two comma-separated flags. For example, 'true,false' gives
                // iswater 'true' and isthumbnail 'false'. In SaveImages, only the exact trimmed
                // text 'true' turns either one on.
                bool sucess = SaveImages(paramarr[0], paramarr[1], path);
                if (sucess)
                {
                    OnUploadChanged(new EventArgs());
                }
            }
        }
        /// <summary>
        /// 页面中上传图片
        /// </summary>
        /// <param name="iswater">是否加水印</param>
        /// <param name="isthumbnail">是否生成缩略图</param>
        /// <param name="path">文件上传的路径</param>
        /// <returns>是否成功</returns>
        private bool SaveImages(string iswater, string isthumbnail, string path)
        {
            // Each posted file is handled on its own. A rejected file adds a line to the status
            // log, sets flgStatus false, and the loop moves on; SuccessNo counts the saved files.
            HttpFileCollection uploadFiles = HttpContext.Current.Request.Files;
            StringBuilder sb = new StringBuilder();

            sb.Append("上传状态<hr color=\"red\" />");
            int SuccessNo = 0;
            //缩略图大小为"0"时不生成缩略图
            if (!ThumbnailSize.Contains("*")) isthumbnail = "false";

            for (int i = 0; i < uploadFiles.Count; i++)
            {
                HttpPostedFile file = uploadFiles[i];

                // An empty file input posts an empty name and is skipped without a message.
                if (file.FileName.Trim() == "")
                {
                    continue;
                }
                //图片名
                string filename = Path.GetFileName(file.FileName);
                //缩略图名
                string filenameThumbnail;

                // Path.GetFileName keeps only the last segment of the client-supplied name. The
                // extension runs from the last dot and is lower-cased, so 'Photo.JPG' gives '.jpg'
                // and the thumbnail name 'Photo_small.jpg'. With no dot, index becomes the name's
                // length, the extension is empty, and the file is refused unless AllowExtNames has
                // an empty entry.
                int index = filename.LastIndexOf(".");
                if (index < 0) index = filename.Length;   //无后缀名的文件后缀为空，不被允许
                string ExtName = (filename.Substring(index).ToLower());
                filenameThumbnail = filename.Substring(0, index) + "_small" + ExtName;

                //判断是允许的文件后缀
                if (!AllowExtNames.ToLower().Contains("|" + ExtName.ToLower() + "|"))
                {
                    sb.Append("文件　" + filename + "　格式不正确！<br><hr>");
                    flgStatus = false;
                    continue;
                }
                // The limit is AllowFileLength times 1024 bytes, so '1240' allows up to 1,269,760
                // bytes. A file of exactly that size is still accepted.
                if (file.ContentLength > int.Parse(AllowFileLength) * 1024)
                {
                    sb.Append("文件　" + filename + "　不能超过" + AllowFileLength + "KB！<br><hr>");
                    flgStatus = false;
                    continue;
                }
                //错误日志
                string thisErrStatus = "";

                //根据路径字符串保存文件
                string serverpath = HttpContext.Current.Server.MapPath("/");
                serverpath += path.Replace("/", "\\") + "\\";
                string fullFileName = serverpath + filename;
                // Both the image and its thumbnail go into the current folder, whose path is
                // converted to backslashes for the physical location.
                string fullFileNameThumbnail = serverpath + filenameThumbnail;

                //检查文件是否已存在
                if (System.IO.File.Exists(fullFileName))
                {
                    // An existing file with the same name is never overwritten; the new file is
                    // skipped with a message.
                    sb.Append("文件　" + filename + "　已存在！<br><hr>");
                    flgStatus = false;
                    continue;
                }

                MemoryStream oMemoryStream = QuareNor.Common.FileHelper.CopyStream(file);
                // The content check runs on a MemoryStream copy made by FileHelper.CopyStream. A
                // file that fails FileHelper.IsSafeFile is reported as not being an image and is
                // skipped, even if its extension is allowed.
                bool fileOK = QuareNor.Common.FileHelper.IsSafeFile(oMemoryStream, true);
                if (!fileOK)
                {
                    sb.Append("文件　" + filename + "　不是图片类型！<br><hr>");
                    flgStatus = false;
                    continue;
                }

                //是否加水印
                if (iswater.Trim() == "true")
                {
                    // '2' selects an image watermark, read from WaterPath mapped to a physical
                    // path. Any other WaterType draws _watertext in a fixed font at size 12.
                    if (WaterType == "2")
                    {
                        WaterMark water = new WaterMark();
                        water.WaterImagePath = HttpContext.Current.Server.MapPath(WaterPath);
                        water.SavePath = fullFileName;
                        water.ImgStream =file.InputStream;
                        water.Waterstatus = int.Parse(WaterPostion);
                        water.Transparency = int.Parse(WaterTrans);
                        water.Quality = int.Parse(WaterQuality);
                        // On both watermark paths the WaterMark object is given SavePath, and the
                        // file is not saved any other way. A non-empty returned text is treated as
                        // an error for this file.
                        thisErrStatus = water.SaveImageWater();
                    }
                    else
                    {
                        WaterMark water = new WaterMark();
                        water.SavePath = fullFileName;
                        water.ImgStream = file.InputStream;
                        water.Waterstatus = int.Parse(WaterPostion);
                        water.WaterFontName = "宋体";
                        water.WaterFontSize = 12;
                        water.WaterText = _watertext;
                        water.Quality = int.Parse(WaterQuality);
                        thisErrStatus = water.SaveStringWater();
                    }
                }
                else
                {
                    // Without a watermark the posted file is written unchanged, and thisErrStatus
                    // stays empty.
                    file.SaveAs(fullFileName);
                }
                //生成缩略图(水印失败时图片未保存)
                if (thisErrStatus == "" && isthumbnail.Trim() == "true")
                {
                    string[] ThumbnailSizeArr = ThumbnailSize.Split('*');
                    // A thumbnail is made only after a successful save, and only when the flag
                    // survived the ThumbnailSize check. For example, '120*160' gives a 120 by 160
                    // request written next to the original. The call's result does not affect the
                    // success count.
                    Thumbnail.MakeThumbnailImage(fullFileName, fullFileNameThumbnail, int.Parse(ThumbnailSizeArr[0]), int.Parse(ThumbnailSizeArr[1]));
                }

                if (thisErrStatus != "")
                {
                    sb.Append("文件　" + filename + "　上传失败！" + thisErrStatus + "<br><hr>");
                    flgStatus = false;
                }
                else
                {
                    // Success entries list the content type, the physical folder, the thumbnail
                    // name when requested, and the file name.
                    SuccessNo = SuccessNo + 1;
                    sb.Append("文件类型：" + file.ContentType.ToString() + "<br>");
                    sb.Append("文件路径：" + serverpath + "<br>");
                    if (isthumbnail.Trim() == "true")
                    {
                        sb.Append("缩略图：" + filenameThumbnail + "<br>");
                    }
                    sb.Append("文件名：" + filename + "<br>");
                    sb.Append("文件　" + filename + "　上传成功！<br><hr>");
                }
            }
            // The whole log replaces strStatus, so only the latest upload's messages are shown.
            strStatus = sb.ToString();

            // Returns true when at least one file was saved, even if others in the same post were
            // rejected; UploadImages then raises UploadChanged.
            if (SuccessNo > 0)
            {
                return true;
            }

            return false;
        }

        #region 事件(如果需要的话)
        /// <summary>
        /// 图片上传事件
        /// </summary>
        private static readonly object EventUploadChanged = new object();

        /// <summary>
        /// 图片上传事件名
        /// </summary>
        public event EventHandler UploadChanged
        {
            add
            {
                // Handlers are stored in the control's Events list under the static
                // EventUploadChanged key, not in a field of their own.
                Events.AddHandler(EventUploadChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventUploadChanged, value);
            }
        }
        #endregion
        #region 重写事件
        /// <summary>
        /// 重写Init事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // Only forwards to Panel; no setup happens at init.
            base.OnInit(e);
        }
        /// <summary>
        /// 重写Page_Load事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            EventArgs ea = new EventArgs();
            // Only forwards to Panel; commands are not handled at load time but later, in
            // RenderContents.
            base.OnLoad(e);
        }
        /// <summary>
        /// 重写PreRender事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            // Adds nothing of its own before rendering.
            base.OnPreRender(e);
        }
        /// <summary>
        /// 图片上传触发
        /// </summary>
        protected virtual void OnUploadChanged(EventArgs e)
        {
            // Looks up the combined delegate stored under the key; with no subscribers it is null
            // and nothing is called. Commands run from RenderContents, so handlers are invoked
            // during rendering, and any change they make to controls that have already rendered
            // does not appear in this response.
            EventHandler valueChanged = (EventHandler)Events[EventUploadChanged];
            if (valueChanged != null)
                valueChanged(this, e);
        }
        #endregion
        /// <summary>
        /// 输出控件
        /// </summary>
        /// <param name="output"></param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            string Contents = "";
            // Each missing setting adds a message. If any setting is missing, only the messages
            // are written: no listing, no command and no form. WaterPath counts as required here
            // whether or not watermarks are used.
            if (RootPath.Trim() == "")
            {
                Contents +="<br><pre>      组件（UploadImage.css，UploadImage.js，及images下的图片）根目录未设置！</pre>";
            }
            if (UploadPath.Trim() == "")
            {
                Contents += "<br><pre>      图片上传路径未设置！</pre>";
            }
            if (WaterPath.Trim() == "")
            {
                Contents += "<br><pre>      水印图片路径未设置（如果启用水印文字可设置水印文字）！</pre>";
            }
            if (Contents != "")
            {
                output.Write(Contents);
                return;
            }

            // The current folder comes back from the hidden __CURRENTPATH field that the template
            // writes, so it survives each post of the control's own form. A missing field gives an
            // empty path.
            _currentpath = HttpContext.Current.Request.Form["__CURRENTPATH"] == null ? "" : HttpContext.Current.Request.Form["__CURRENTPATH"].Trim();
            //当前路径须在上传目录内
            if (_currentpath != "" && !IsInUploadPath(_currentpath))
            {
                // A posted path outside the upload directory is dropped, which also sends the
                // request down the no-command branch below.
                _currentpath = "";
            }

            // Must be set before PostData, because an upload with a text watermark reads
            // _watertext.
            _watertext = WaterText.Trim();

            if (_currentpath != "")
            {
                // PostData can move _currentpath through InitFileInfoList, for example after
                // GoToFolder. The cookie is therefore set afterwards and records the folder
                // actually listed.
                PostData();
                Utils.SetCookie("QuareNor_FilePath", _currentpath);
            }
            else
            {
                // A request without a current folder lists UploadPath. The exception is a cookie
                // holding a folder that still passes IsInUploadPath and exists on disk, so the
                // user comes back to the folder last shown.
                string currentpath = UploadPath.Trim();
                string filepath = Utils.GetCookie("QuareNor_FilePath");
                if (filepath != "")
                {
                    if (IsInUploadPath(filepath) && Directory.Exists(HttpContext.Current.Server.MapPath("~/" + filepath.TrimStart('/'))))
                    {
                        currentpath = filepath;
                    }
                }
                _aguiimagegallery = InitFileInfoList(currentpath);
            }

            ///无图片预览区不显示全屏
            ///图片对齐方式等一般是只对图片编辑器
            string tmpstr = @"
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
	                    <div id='ObvalorImageGallery' class='frm_show'>
                         $ObvalorImageGallery$
                        </div>
                        <div id='statusdiv' class='frm_hid'>
                            <div id='strStatus' style=' width:100%' >
                                $strStatus$
                            </div>          
                        </div>
                        <div style='list-style:none; float:left;'>
                            <table border='0' cellpadding='0' cellspacing='0'>
                                <tr>
                                    <td style=' width:103px; height:17px;' id='span2' class='select_span' onclick='SwapDiv(1);'>&nbsp;&nbsp;文件列表&nbsp;</td>         
                                    <td style=' width:103px; height:17px;' id='span1' class='unselect_span' onclick='SwapDiv(2);'>&nbsp;&nbsp;批量上传&nbsp;</td>
                                    <td style=' width:103px; height:17px;' id='span3' class='unselect_span' onclick='SwapDiv(3);'>&nbsp;&nbsp;操作状态&nbsp;</td>
                                </tr>
                            </table>
                        </div>
                        <div style='clear:both;'>
			                <table>
			                <tr><td colspan='2'><div>图片效果</div></td>
				                <td>
				                    <input id='cmdIsWaterImage' type='checkbox' $IsWaterImage$ /><span style=' cursor:pointer;' onclick='SetWater();' >添加水印</span>
				                    <input id='cmdIsThumbnail' type='checkbox' $IsThumbnail$ /><span style=' cursor:pointer;' onclick='SetThumbnail();' >添加缩略图</span>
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
				                <input type='button' id='command_UploadButton' class='button' value='上传文件' onclick='UploadImages();' />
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
                        </div>
                    </td>
                    <td id='TdGallerySideBar' width='235' valign='top' style='padding:5px;'>
	                   <div id='GallerySideBar'>
	                    <fieldset style='width:220px;'><legend>当前图片视图</legend>
		                    <div id='cut_div' style='width:212px; height:150px; overflow:auto; position:relative; top:0px; left:0px; cursor:pointer;'>
			                    <img id='img_preview' src='$RootPath$images/spacer.gif' />	
			                    <img id='cut_img' style='position:absolute; top:-105px; left:0px; border:1px solid #000000;' src='$RootPath$images/cut.png' />				
		                    </div>
	                    </fieldset>
                        <fieldset style='width:220px; margin-top:3px;'><legend>是否网络图片</legend>
                            <table>
                                <tr>
                                    <td><input id='img_web_cbx' type='checkbox' onclick='Obvalor_PreviewImageSrc();' /></td>
                                    <td><input id='img_web_url' type='text' style='width:180px;' disabled='true' onPropertyChange='Obvalor_PreviewImageSrc();' value='http://' /></td>
                                </tr>
                            </table>
                        </fieldset>
	                    <fieldset style='width:220px; margin-top:3px;'><legend>当前图片属性</legend>
		                    <table>
			                    <tr>
				                    <td valign='top'><input type='radio' id='img_dim_original' name='img_dim' onclick='Obvalor_DimensionChange(this);' /><label for='img_dim_original'>裁剪大小</a></td>
				                    <td>
				                      <input type='hidden' id='img_width' onchange='Obvalor_UpdatePreview(this);' value='96' /><input type='hidden' id='img_height' onchange='Obvalor_UpdatePreview(this);' value='96' />
				                      <input type='text' id='cut_pos' style='width:120px;' value='0,0,100,100' onkeyup='Obvalor_ResizeImage();' onclick='Obvalor_ResizeImage();' disabled='true' />
				                    </td>
			                    </tr>
			                    <tr style='$ClientObjectType$'>
				                    <td valign='top'><input type='radio' id='img_dim_custom' name='img_dim' onclick='Obvalor_DimensionChange(this);' checked='true' /><label for='img_dim_custom'>重置大小</a></td>
				                    <td><input type='text' id='img_width_custom' style='width:55px;' onkeyup='Obvalor_UpdatePreview(this);' />x<input type='text' id='img_height_custom' style='width:55px;' onkeyup='Obvalor_UpdatePreview(this);' />
				                    </td>
			                    </tr>
			                    <tr style='$ClientObjectType$'><td valign='top'></td>
				                    <td><input type='checkbox' id='img_lockRatio' checked='checked'  /> <label for='img_lockRatio'>锁定比例</label></td>
				                </tr>
			                    <tr style='$ClientObjectType$'>
				                    <td><input type='radio' id='img_dim_percentage' name='img_dim' onclick='Obvalor_DimensionChange(this);' /><label for='img_dim_percentage'>百分比</label></td>
				                    <td><input type='text' id='img_percentage' style='width:120px;' onkeyup='Obvalor_UpdatePreview(this);' disabled='true' />									
				                    </td>
			                    </tr>
			                    <tr style='$ClientObjectType$'><td class='f_title'>对齐方式</td>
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
			                    <tr style='$ClientObjectType$'><td class='f_title'>垂直边距</td>
				                    <td><input type='text' id='img_vspace' style='width:30px;'/>&nbsp;&nbsp;水平边距<input type='text' id='img_hspace' style='width:30px;'/></td>
				                </tr>
			                    <tr style='$ClientObjectType$'><td class='f_title'>图片Alt属性</td>
				                    <td><input type='text' id='img_alt' style='width:120px;'/></td>
				                </tr>																						
		                    </table>
	                    </fieldset>
	                    <div style='text-align:center;'>
		                    <input id='btnCut' type='button' class='button' value='裁剪保存' onclick=$'$Obvalor_CutImage('ObvalorImageGallery');$'$ disabled='true' />
		                    <input type='button' class='button' value='插入图片' onclick=$'$Obvalor_InsertImage($ClientObjectString$);$'$ /> 
	                    </div>
	                   </div>
                     </td>
                     <td width='1'><div style='display:block; height:$ScreenHeight$; width:1px;'></div></td>
                </tr>
            </table>
            <script language='javascript' type='text/javascript'>
            $funStatus$
            </script>
            </form>
            ";
            // A verbatim string needs every double quote doubled, so the template writes '$'$' for
            // one quote and turns it into a real quote first. The other $Name$ tokens are then
            // filled from settings and state.
            tmpstr = tmpstr.Replace("$'$", "\"");
            tmpstr = tmpstr.Replace("$RootPath$", RootPath.Trim());
            // Gallery HTML is inserted as built, because InitFileInfoList already encoded the
            // names inside it.
            tmpstr = tmpstr.Replace("$ObvalorImageGallery$", _aguiimagegallery);
            // The hidden field's value is attribute-encoded; posting it back restores _currentpath
            // on the next request.
            tmpstr = tmpstr.Replace("$CurrentPath$", HttpUtility.HtmlAttributeEncode(_currentpath));

            // 'true' hides the TdGallerySideBar cell through the style rule that holds the
            // $IsFullScreen$ token.
            tmpstr = (IsFullScreen == "true" ? tmpstr.Replace("$IsFullScreen$", "display:none;") : tmpstr.Replace("$IsFullScreen$", ""));
            tmpstr = (IsWaterImage == "true" ? tmpstr.Replace("$IsWaterImage$", " checked='checked'") : tmpstr.Replace("$IsWaterImage$", ""));
            tmpstr = (IsThumbnail == "true" ? tmpstr.Replace("$IsThumbnail$", " checked='checked'") : tmpstr.Replace("$IsThumbnail$", ""));
            // An empty ScreenHeight becomes 300px for the 1-pixel-wide spacer cell, whose height
            // sets the layout height.
            tmpstr = (ScreenHeight == "" ? tmpstr.Replace("$ScreenHeight$", "300px") : tmpstr.Replace("$ScreenHeight$", ScreenHeight));
            // For ClientObjectType 'text' or 'function' the image-attribute rows are hidden; any
            // other value, including an empty one, shows them.
            tmpstr = (ClientObjectType == "text" || ClientObjectType == "function" ? tmpstr.Replace("$ClientObjectType$", "display:none;") : tmpstr.Replace("$ClientObjectType$", ""));
            tmpstr = tmpstr.Replace("$ClientObjectString$", ClientObjectString);
            
            // When a handler wrote a status, it is shown in the status tab. SwapDiv(3) is emitted
            // only if some step set flgStatus false, so a fully successful upload keeps the file
            // list in front.
            if (strStatus != "")
            {
                tmpstr = tmpstr.Replace("$strStatus$", strStatus);
                tmpstr = (flgStatus == false ? tmpstr.Replace("$funStatus$", "SwapDiv(3);") : tmpstr.Replace("$funStatus$", ""));
            }
            else
            {
                // With no status, the tab shows a fixed notice and no tab-switch script is
                // emitted.
                tmpstr = tmpstr.Replace("$strStatus$", "<br><pre>    您还没有上传过文件！</pre>");
                tmpstr = tmpstr.Replace("$funStatus$", "");
            }
            output.Write(tmpstr);
        }
        /// <summary>
        /// 帮助联系方式
        /// </summary>
        /// <returns>返回</returns>
        public static string Help() { return "mailto:webmaster@mail.example"; }
    }
}
