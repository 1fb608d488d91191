/*
 * Serves AJAX requests that upload attachments and answers each one with a hand-built JSON string.
 * Page_Load dispatches on the "a" parameter, and only "add_attachment" does any work.
 * AddAttachment checks the upload's presence, size, extension and content. It then saves the file
 * under a year/month/day folder with a generated name, stores an attachment row, and can delete an
 * earlier attachment named by "delid". Any exception inside the upload path turns into a generic
 * failure reply.
 */
using System;
using System.IO;
using QuareNor.Cms.BLL;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Page;
using QuareNor.Common;
using QuareNor.Cms.Model;

namespace QuareNor.Cms.Web.Admin.Pre_Attachment
{
    public partial class AttachAjax : AdminPager
    {
        private Attachment bllAttachment = new Attachment();
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckPower();
            string menu = Request["a"];
            // Sent unchanged when "a" is missing or names no handled action.
            string resultString = "{\"success\": false, \"error\": \"未知错误！\"}";
            switch (menu)
            {
                case "add_attachment":
                    resultString = AddAttachment();
                    break;
            }
            Response.Write(resultString);
        }

        private string AddAttachment()
        {
            CheckReadOnly();
            try
            {
                string fileId = Request["fileid"];
                string title = Request["title"];
                string delId = Request["delid"];
                // "fileid" names the posted form field that holds the upload. The indexer gives
                // null when no such field was posted, and that is caught just below.
                System.Web.HttpPostedFile file = Request.Files[fileId];
                if (file == null)
                {
                    return "{\"success\": false, \"error\": \"还没有选择文件，上传文件失败\", \"text\":\"null\"}";
                }
                // The extension keeps its dot, so "Photo.JPG" gives ".JPG". A name with no dot
                // makes LastIndexOf return -1 and Substring throw, which ends in the generic
                // failure reply from the catch block.
                string newFileType = file.FileName.Substring(file.FileName.LastIndexOf("."));
                if (file.ContentLength > SiteConfig.UploadFileSize)
                {
                    return "{\"success\": false, \"error\": \"上传文件不能超过" + SiteConfig.UploadFileSize + "字节！\", \"text\":\"null\"}";
                }
                // The allowed list is matched as "|ext|" (SiteConfig wraps it in pipes), ignoring case.
                if (!SiteConfig.UploadFileType.ToLower().Contains("|" + newFileType.TrimStart('.').ToLower() + "|"))
                {
                    return "{\"success\": false, \"error\": \"不允许这种类型的文件上传\", \"text\":\"null\"}";
                }
                //安全检查
                MemoryStream fileStream = FileHelper.CopyStream(file);
                // Checks the content of a copied stream, not just the name, before anything is
                // written to disk.
                if (!FileHelper.IsSafeFile(fileStream, false))
                {
                    return "{\"success\": false, \"error\": \"不允许上传此类型的文件\", \"text\":\"null\"}";
                }
                //文件名
                string trueName = Path.GetFileName(file.FileName);

                // Month and day are not zero-padded, so month 3, day 5 gives a folder ending in
                // "3/5".
                string newDir = DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString();
                string newFileName = SysManager.GetNoString() + newFileType;
                // The disk path is built with backslashes. The path stored in the record uses
                // forward slashes and is relative to the site root.
                string newFileDir = SiteConfig.RootPath + "\\" + SiteConfig.UploadFilePath + "\\" + newDir.Replace('/', '\\');
                string newFileFull = newFileDir + "\\" + newFileName;
                if (!Directory.Exists(newFileDir))
                {
                    Directory.CreateDirectory(newFileDir);
                }
                // The file is saved before the database row is added. If AddAttachment then fails,
                // the file stays on disk and the reply says so.
                file.SaveAs(newFileFull);

                AttachmentInfo info = new AttachmentInfo
                {
                    title = title,
                    addtime = DateTime.Now,
                    file_size = file.ContentLength,
                    file_type = newFileType,
                    file_path = SiteConfig.UploadFilePath + "/" + newDir + "/" + newFileName
                };
                if (bllAttachment.AddAttachment(info))
                {
                    int id = 0;
                    // A missing or non-numeric "delid" parses to 0, so nothing is deleted. The old
                    // attachment is removed only after the new row has been added.
                    int.TryParse(delId, out id);
                    if (id > 0)
                    {
                        bllAttachment.Delete(id);
                    }
                    // AddAttachment returns only a bool, so the new id is looked up again by the
                    // stored file path to build the download link.
                    return "{\"success\": true, \"error\": \"null\", \"text\":\"/Tools/Attach.ashx?id=" + bllAttachment.GetIdByFilePath(info.file_path) + "\"}";
                }
                return "{\"success\": false, \"error\": \"保存文件成功，上传文件失败\", \"text\":\"null\"}";
            }
            catch
            {
                return "{\"success\": false, \"error\": \"上传文件失败，上传文件异常！\", \"text\":\"null\"}";
            }
        }
    }
}
