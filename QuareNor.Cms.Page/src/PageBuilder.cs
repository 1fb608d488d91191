/*
 * Writes static pages from templates and regenerates output for every templet. CreateFile runs a
 * dynamic page inside the current request through Server.Execute, saves the captured output to a
 * mapped physical path, then removes the previous file. CreateStatic picks the FileBuilder method
 * for a page type and turns an HtmlException into an error string. UpdatePages records an update
 * count and time, then walks all templet rows, builds a FileBuilder for each row's type and passes
 * it to CreateStatic.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;

namespace QuareNor.Cms.Page
{

    #region 创建页面
    /// <summary>
    /// 创建页面
    /// </summary>
    public class PageBuilder
    {
        #region 创建文件
        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="tmpDynamicPath">模板动态文件路径</param>
        /// <param name="lastCreatePath">旧静态文件路径</param>
        /// <param name="createPath">新静态文件路径</param>
        /// <returns>是否成功</returns>
        public static bool CreateFile(string tmpDynamicPath, string lastCreatePath, string createPath)
        {
            try
            {
                // The trimmed virtual path is mapped to a physical one; an empty result skips
                // writing, but the old file below is still deleted.
                createPath = HttpContext.Current.Server.MapPath(createPath.Trim());
                if (createPath != "")
                {
                    // The saved file uses the current response's content encoding, so its bytes
                    // match what the executed page would have sent.
                    System.Text.Encoding encoding = HttpContext.Current.Response.ContentEncoding;

                    StringWriter writer = new StringWriter();
                    // Server.Execute renders the template page within this request and captures
                    // its HTML in the writer instead of the response.
                    HttpContext.Current.Server.Execute(tmpDynamicPath, writer);

                    string pageCode = writer.ToString();
                    // The directory is everything before the last backslash, e.g.
                    // C:\site\news\a.html gives C:\site\news, which is created if absent; no
                    // backslash, or one only at index 0, skips this.
                    int lastIndex = createPath.LastIndexOf("\\");
                    if (lastIndex > 0)
                    {
                        string dirpath = createPath.Substring(0, lastIndex);
                        if (!Directory.Exists(dirpath))
                        {
                            Directory.CreateDirectory(dirpath);
                        }
                    }
                    // FileMode.Create overwrites an existing file or creates a new one.
                    using (FileStream fs = new FileStream(createPath, FileMode.Create, FileAccess.Write, FileShare.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(fs, encoding))
                        {
                            streamWriter.Write(pageCode);
                        }
                    }
                }

                // The old path is not passed through MapPath, so it must already be physical for
                // File.Exists to find it.
                lastCreatePath = lastCreatePath.Trim();
                if (lastCreatePath != "" && File.Exists(lastCreatePath))
                {
                    File.Delete(lastCreatePath);
                }
                return true;
            }
            catch
            {
                // Any exception, whether from Execute, file IO or a null argument, gives false
                // with no detail.
                return false;
            }
        }
        #endregion

        #region 处理静态页
        /// <summary>
        /// 处理静态页
        /// </summary>
        /// <param name="fbFile">文件</param>
        /// <param name="pageType">页面类型(0:aspx  1:index  2:list  3:show)</param>
        /// <returns>错误信息</returns>
        public static string CreateStatic(FileBuilder fbFile, int pageType)
        {
            // An empty string means success; only HtmlException is caught, and any other exception
            // reaches the caller.
            string errMsg = "";
            try
            {
                if (fbFile.FilePath.Trim() != "")
                {
                    string filePath = fbFile.FilePath.Trim().Replace("{tmp:templetdir}", WebConfig.TempletDir);
                    // Types 0 and 1 both use CreateSingle; any other value does nothing and
                    // returns an empty string.
                    switch (pageType)
                    {
                        case 0:
                        case 1:
                            fbFile.CreateSingle();
                            break;
                        case 2:
                            fbFile.CreateList();
                            break;
                        case 3:
                            fbFile.CreateShow();
                            break;
                    }
                }
            }
            catch (HtmlException err)
            {
                // The message names the output file from create path, name and extension, then an
                // HTML line break, then the exception text.
                errMsg = "出错文件:" + fbFile.FileCreatePath + fbFile.FileName + fbFile.FileExtName + "<br>" + err.Message;
            }
            return errMsg;
        }
        #endregion

        #region 更新静态页
        /// <summary>
        /// 更新静态页
        /// </summary>
        public static void UpdatePages()
        {
            // The count and time are saved before any generation, so they change even if later
            // steps throw.
            Sys.Info.updated_count++;
            Sys.Info.updated_time = DateTime.Now;
            Sys.UpdateCountAndTime();
            DataTable dt = new Templet().GetList(-1, -1, -1);
            string _sys_model_id = "0";
            bool is_ziphtml = false;
            bool is_create_static = false;
            foreach (DataRow dr in dt.Rows)
            {
                string type = dr["type"].ToString();
                // A row has one type, so at most one of these four flags is "1": 0 is aspx, 1
                // index, 2 list, 3 show.
                string has_index_templet = type == "1" ? "1" : "0";
                string has_list_templet = type == "2" ? "1" : "0";
                string has_show_templet = type == "3" ? "1" : "0";
                string has_aspx_templet = type == "0" ? "1" : "0";
                string create_path = dr["file_create_path"].ToString();
                string file_path = dr["file_path"].ToString();
                string file_name = dr["file_name"].ToString();
                string file_ext_name = dr["file_ext_name"].ToString();
                string channel_id = dr["channel_id"].ToString();
                // int.Parse throws on a non-numeric channel_id, and since nothing here catches it,
                // the remaining rows are not processed.
                string sys_model_id = Channel.GetSysModelId(int.Parse(channel_id)).ToString();
                // Model info is fetched only when the model id differs from the previous row's;
                // consecutive rows of one model reuse the flags. Because the tracker starts at
                // "0", a first row with model 0 keeps both flags false.
                if (_sys_model_id != sys_model_id)
                {
                    _sys_model_id = sys_model_id;
                    QuareNor.Cms.Model.SysModelInfo modelInfo = SysModel.GetSysModelInfoFromDictionary(int.Parse(sys_model_id));
                    //栏目不存在时不生成
                    is_ziphtml = modelInfo != null && modelInfo.is_ziphtml;
                    is_create_static = modelInfo != null && modelInfo.is_create_static;
                }
                FileBuilder fbFile;
                // Index, list and show output is produced only when the model enables static
                // creation.
                if (is_create_static)
                {
                    if (has_index_templet != "0")//有首页模板
                    {
                        fbFile = new FileBuilder();
                        fbFile.SysModelId = int.Parse(sys_model_id);
                        fbFile.ChannelId = int.Parse(channel_id);
                        fbFile.FileCreatePath = create_path;
                        fbFile.FilePath = file_path;
                        fbFile.FileName = file_name;
                        fbFile.FileExtName = file_ext_name;
                        fbFile.IsZipFile = is_ziphtml;
                        // The error string from CreateStatic is discarded here, so HtmlException
                        // failures leave no trace.
                        CreateStatic(fbFile, 1);
                    }
                    if (has_list_templet != "0")//有列表模板
                    {
                        fbFile = new FileBuilder();
                        fbFile.SysModelId = int.Parse(sys_model_id);
                        fbFile.ChannelId = int.Parse(channel_id);
                        fbFile.FileCreatePath = create_path;
                        fbFile.FilePath = file_path;
                        fbFile.FileName = file_name;
                        fbFile.FileExtName = file_ext_name;
                        fbFile.IsZipFile = is_ziphtml;
                        CreateStatic(fbFile, 2);
                    }
                    if (has_show_templet != "0")//有内容模板
                    {
                        // Show pages receive only the templet path, with no create path, name or
                        // extension.
                        fbFile = new FileBuilder();
                        fbFile.SysModelId = int.Parse(sys_model_id);
                        fbFile.ChannelId = int.Parse(channel_id);
                        fbFile.FilePath = file_path;
                        fbFile.IsZipFile = is_ziphtml;
                        CreateStatic(fbFile, 3);
                    }
                }
                // ASPX templets are generated whatever is_create_static says, but still take
                // is_ziphtml from the model lookup.
                if (has_aspx_templet != "0")//有ASPX模板
                {
                    fbFile = new FileBuilder();
                    fbFile.SysModelId = int.Parse(sys_model_id);
                    fbFile.ChannelId = int.Parse(channel_id);
                    fbFile.FileCreatePath = create_path;
                    fbFile.FilePath = file_path;
                    fbFile.FileName = file_name;
                    fbFile.FileExtName = file_ext_name;
                    fbFile.IsZipFile = is_ziphtml;
                    CreateStatic(fbFile, 0);
                }
            }
        }
        #endregion
    }
    #endregion
}
