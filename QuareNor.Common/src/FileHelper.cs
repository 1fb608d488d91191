/*
 * Helpers for uploaded files: CopyStream buffers the upload in memory, and IsSafeFile checks the
 * first two bytes of that buffer against known file headers.
 */
using System.IO;
using System.Web;

namespace QuareNor.Common
{
    /// <summary>
    /// 上传文件辅助方法
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// 把上传文件复制到内存流（上传流位置复原，可再次读取或保存）
        /// </summary>
        public static MemoryStream CopyStream(HttpPostedFile file)
        {
            Stream input = file.InputStream;
            input.Position = 0;
            MemoryStream ms = new MemoryStream();
            input.CopyTo(ms);
            // Restoring position 0 on both streams lets the upload be saved again and the copy be
            // read from its start.
            input.Position = 0;
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// 按文件头判断是否安全：isImage 为 true 时只允许 jpg/gif/png/bmp，否则拒绝可执行文件(MZ)与服务器脚本(&lt;%)
        /// </summary>
        public static bool IsSafeFile(MemoryStream stream, bool isImage)
        {
            byte[] head = new byte[2];
            stream.Position = 0;
            int len = stream.Read(head, 0, 2);
            // Reset so the caller can read the stream from its start.
            stream.Position = 0;
            if (len < 2)
            {
                // Fewer than two bytes passes as a non-image and fails as an image.
                return !isImage;
            }
            // Decimal byte values are joined with no separator: bytes 12 and 34 give "1234".
            string code = head[0].ToString() + head[1].ToString();
            if (isImage)
            {
                //255216 jpg, 7173 gif, 13780 png, 6677 bmp
                return code == "255216" || code == "7173" || code == "13780" || code == "6677";
            }
            //7790 exe/dll, 6037 "<%"
            return code != "7790" && code != "6037";
        }
    }
}
