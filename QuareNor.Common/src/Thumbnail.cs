/*
 * Makes thumbnails with GDI+. Both MakeThumbnailImage overloads load the source fully into memory
 * and pass Save a target size and a source rectangle. That rectangle is either the whole image
 * scaled down or a cut-out region. Save draws it onto a new white bitmap and writes the result in
 * the source's format.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace QuareNor.Common
{
    /// <summary>
    /// 缩略图与裁剪
    /// </summary>
    public class Thumbnail
    {
        /// <summary>
        /// 按比例缩小到 maxWidth*maxHeight 以内（不放大），保存为 thumbnailPath
        /// </summary>
        public static bool MakeThumbnailImage(string fileName, string thumbnailPath, int maxWidth, int maxHeight)
        {
            // Reading all bytes first leaves no file handle on fileName, so the output may replace
            // the source. A missing or undecodable file throws here, outside Save's try.
            using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(fileName))))
            {
                // Scale never exceeds 1: fitting 800×600 into 200×200 uses min(0.25, 0.333) =
                // 0.25, giving 200×150.
                double scale = Math.Min(1.0, Math.Min((double)maxWidth / image.Width, (double)maxHeight / image.Height));
                // Truncation could give 0 for a very thin image; Max keeps each side at least 1
                // pixel.
                int width = Math.Max(1, (int)(image.Width * scale));
                int height = Math.Max(1, (int)(image.Height * scale));
                return Save(image, thumbnailPath, width, height, new Rectangle(0, 0, image.Width, image.Height));
            }
        }

        /// <summary>
        /// 从原图 (x, y) 处截取 cutWidth*cutHeight，缩放成 width*height 保存为 thumbnailPath（可与原图同一文件）
        /// </summary>
        public static bool MakeThumbnailImage(string fileName, string thumbnailPath, int width, int height, int cutWidth, int cutHeight, int x, int y)
        {
            using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(fileName))))
            {
                return Save(image, thumbnailPath, width, height, new Rectangle(x, y, cutWidth, cutHeight));
            }
        }

        private static bool Save(Image image, string thumbnailPath, int width, int height, Rectangle src)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        // The white fill remains wherever the source has transparency.
                        g.Clear(Color.White);
                        g.DrawImage(image, new Rectangle(0, 0, width, height), src, GraphicsUnit.Pixel);
                    }
                    // libgdiplus writes the path as given (MONO_IOMAP does not reach it)
                    bitmap.Save(thumbnailPath.Replace('\\', Path.DirectorySeparatorChar), image.RawFormat);
                }
                return true;
            }
            catch
            {
                // Any failure while drawing or saving is reported as false.
                return false;
            }
        }
    }
}
