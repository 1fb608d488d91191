/*
 * Stamps a watermark onto an image read from ImgStream and saves it as JPEG to SavePath, either as
 * white text or as a second image pinned to the bottom-right corner. Callers set the properties
 * first, then call one Save method. Each Save method returns an empty string on success and
 * otherwise a validation message or the caught exception's message, so nothing throws to the
 * caller.
 */
namespace Pelnolia.Pack.Imager
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    public class SimpleWaterMark
    {
        private string _savepath;
        private Stream _imgstream;
        private string _watertext;
        private string _waterimagepath;

        public string WaterImagePath
        {
            get
            {
                return this._waterimagepath;
            }
            set
            {
                this._waterimagepath = value;
            }
        }

        public string SavePath
        {
            get
            {
                return this._savepath;
            }
            set
            {
                this._savepath = value;
            }
        }

        public Stream ImgStream
        {
            get
            {
                return this._imgstream;
            }
            set
            {
                this._imgstream = value;
            }
        }

        public string WaterText
        {
            get
            {
                return this._watertext;
            }
            set
            {
                this._watertext = value;
            }
        }

        /// <summary>
        /// Only a null WaterText is refused; an empty string passes. WaterImagePath is optional
        /// here and, when set, only its size is used, to position the text; the image itself is not
        /// drawn.
        /// </summary>
        public string SaveStringWater()
        {
            if ((this.SavePath == null) || (this.SavePath == ""))
            {
                return "保存图片的路径不能为空！";
            }
            if (this.ImgStream == null)
            {
                return "水印图片流对象不能为空！";
            }
            if (this.WaterText == null)
            {
                return "水印文字不能为空！";
            }
            try
            {
                Image image = Image.FromStream(this.ImgStream);
                Image waterImage = string.IsNullOrEmpty(this.WaterImagePath) ? null : Image.FromFile(this.WaterImagePath);
                // A watermark image must be strictly smaller than the photo in both dimensions, so
                // equal sizes are refused too.
                if ((waterImage != null) && ((waterImage.Height >= image.Height) || (waterImage.Width >= image.Width)))
                {
                    image.Dispose();
                    waterImage.Dispose();
                    return "水印图片宽度和高度不能大于上传图片的值！";
                }
                Graphics graphics = Graphics.FromImage(image);
                Font font = new Font("宋体", 20f);
                SizeF textSize = graphics.MeasureString(this.WaterText, font);
                // The text's top-left is set back from the bottom-right corner by the text size,
                // or by the watermark image's size when one is loaded: an 800x600 photo with text
                // measuring 120x30 draws it at (680, 570).
                graphics.DrawString(this.WaterText, font, new SolidBrush(Color.White), (float) (image.Width - ((waterImage != null) ? waterImage.Width : textSize.Width)), (float) (image.Height - ((waterImage != null) ? waterImage.Height : textSize.Height)));
                image.Save(this.SavePath, ImageFormat.Jpeg);
                image.Dispose();
                graphics.Dispose();
                if (waterImage != null)
                {
                    waterImage.Dispose();
                }
                return "";
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        /// <summary>
        /// Validation runs in order and returns the first failure, so a missing or nonexistent
        /// watermark file is reported before an empty SavePath or a null stream.
        /// </summary>
        public string SaveImageWater()
        {
            if ((this.WaterImagePath == null) || (this.WaterImagePath == ""))
            {
                return "水印的图片路径不能为空！";
            }
            if (!File.Exists(this.WaterImagePath))
            {
                return "水印的图片路径错误！";
            }
            if ((this.SavePath == null) || (this.SavePath == ""))
            {
                return "保存图片的路径不能为空！";
            }
            if (this.ImgStream == null)
            {
                return "水印图片流对象不能为空！";
            }
            try
            {
                Image image = Image.FromStream(this.ImgStream);
                Image waterImage = Image.FromFile(this.WaterImagePath);
                if ((waterImage.Height >= image.Height) || (waterImage.Width >= image.Width))
                {
                    image.Dispose();
                    waterImage.Dispose();
                    return "水印图片宽度和高度不能大于上传图片的值！";
                }
                Graphics graphics = Graphics.FromImage(image);
                // The mark is drawn at its own pixel size in the bottom-right corner: an 800x600
                // photo with a 100x40 mark gets the rectangle (700, 560, 100, 40).
                graphics.DrawImage(waterImage, new Rectangle(image.Width - waterImage.Width, image.Height - waterImage.Height, waterImage.Width, waterImage.Height), 0, 0, waterImage.Width, waterImage.Height, GraphicsUnit.Pixel);
                image.Save(this.SavePath, ImageFormat.Jpeg);
                image.Dispose();
                graphics.Dispose();
                waterImage.Dispose();
                return "";
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }
    }
}
