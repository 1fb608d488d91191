/*
 * Streams a stored forum attachment as a download after a fixed chain of checks, in this order:
 * the id parses, the forum is installed, the attachment record and the forum settings exist, the
 * session holds a user name, and that user's grade is numeric and not above the attachment's
 * grade. Each failed check shows an error page through PageHelper.ShowError and returns. Only
 * after all checks pass is the file found on disk, its download counter raised, headers and a
 * content type set, and the bytes written.
 */
using System.Web;
using System.Web.SessionState;
using System.IO;
using System.Text;
using QuareNor;
using QuareNor.Common;
using QuareNor.Cms.Custom;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Model;
using QuareNor.Cms.Page;
using QuareNor.App.Bbs.BLL;
using QuareNor.App.Bbs.Model;
using QuareNor.App.Bbs;

namespace QuareNor.App.Bbs.Web
{
    /// <summary>
    /// IRequiresSessionState is what makes context.Session readable for the login check below.
    /// </summary>
    public class Attach : IHttpHandler, IRequiresSessionState
    {
        #region IHttpHandler 成员

        public void ProcessRequest(HttpContext context)
        {
            int id = 0;
            if (!int.TryParse(context.Request.Params["id"], out id))
            {
                PageHelper.ShowError(context, "非法获取附件 :)", "非法获取附件，", "/");
                return;
            }

            if (!BbsConfig.assSetuped)
            {
                PageHelper.ShowError(context, "论坛没安装 :)", "论坛没安装，", "/");
                return;
            }

            QuareNor.Cms.BLL.Attachment bll = new QuareNor.Cms.BLL.Attachment();
            AttachmentInfo model = bll.GetAttachmentInfo(id);
            if (model == null)
            {
                PageHelper.ShowError(context, "附件不存在 :)", "附件不存在，", "/");
                return;
            }

            BbsInfo bbsInfo = BbsConfig.GetBbsInfo();
            if (bbsInfo == null)
            {
                PageHelper.ShowError(context, "没安装论坛模块 :)", "没安装论坛模块，", "/");
                return;
            }

            // Login is judged only by the QuareNor_User session value. A missing or empty value
            // sends the user to the login page.
            string userName = context.Session["QuareNor_User"] != null ? context.Session["QuareNor_User"].ToString() : "";
            if (userName == "")
            {
                PageHelper.ShowError(context, "您未登陆 :)", "您未登陆，请先登陆后再操作", "/ucenter/login.aspx");
                return;
            }

            // Reads the user's grade column by user name. Both column names come from UserConfig,
            // and the name goes through SqlHelper.FieldFilter before it is joined into the filter.
            string userGrade = IUser.GetObjectString(UserConfig.GetFieldName("grade"), "and " + UserConfig.GetFieldName("username") + "=" + SqlHelper.FieldFilter(userName));
            if (!Utils.IsNumeric(userGrade))
            {
                PageHelper.ShowError(context, "您的级别错误 :)", "您的级别错误", "/");
                return;
            }
            // A larger grade number is refused. With an attachment grade of 2, a user of grade 3
            // is blocked, while grades 2 and 1 may download.
            if (int.Parse(userGrade) > model.grade)
            {
                PageHelper.ShowError(context, "您没有权限下载 :)", "您没有权限下载", "/");
                return;
            }

            string filePath = Utils.GetMapPath(model.file_path);
            if (!File.Exists(filePath))
            {
                PageHelper.ShowError(context, "文件不存在 :)", "文件不存在", "/");
                return;
            }
            // The counter is raised before any bytes are sent, so a download interrupted later is
            // still counted.
            bll.OperationDownCount(id, "+", 1);

            FileInfo downInfo = new FileInfo(filePath);
            context.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            // URL-encoding keeps non-ASCII file names intact inside the header.
            context.Response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(downInfo.Name));
            context.Response.AddHeader("Content-length", downInfo.Length.ToString());

            // The type comes from the stored file_type, not from the file on disk. Matching is
            // exact and case-sensitive, so "JPG" falls through to the generic download type.
            switch (model.file_type)
            {
                case "txt":
                    context.Response.ContentType = "text/plain";
                    break;
                case "css":
                    context.Response.ContentType = "text/css";
                    break;
                case "gif":
                    context.Response.ContentType = "image/gif";
                    break;
                case "png":
                    context.Response.ContentType = "image/png";
                    break;
                case "jpg":
                    context.Response.ContentType = "image/jpeg";
                    break;
                case "avi":
                    context.Response.ContentType = "video/x-msvideo";
                    break;
                case "ra":
                    context.Response.ContentType = "audio/x-realaudio";
                    break;
                case "wav":
                    context.Response.ContentType = "audio/x-wav";
                    break;
                case "pdf":
                    context.Response.ContentType = "application/pdf";
                    break;
                case "xls":
                    context.Response.ContentType = "application/vnd.ms-excel";
                    break;
                case "doc":
                    context.Response.ContentType = "application/msword";
                    break;
                case "ppt":
                    context.Response.ContentType = "application/powerpoint";
                    break;
                default:
                    context.Response.ContentType = "application/x-msdownload";
                    break;
            }
            context.Response.WriteFile(downInfo.FullName);
            // Ending the response stops anything later in the pipeline from appending output after
            // the file.
            context.Response.End();
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for every request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
