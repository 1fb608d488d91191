/*
 * Draws either a line of text or a smaller picture onto an image read from a stream, and writes
 * the result to a file path. Callers set the properties, then call SaveStringWater or
 * SaveImageWater. Each method checks its required properties in a fixed order and returns the
 * first failure as a message, or an empty string after saving. Both share a nine-cell placement
 * grid chosen by Waterstatus with 1% margins. Both use IsPixelFormatIndexed to copy palette-based
 * images to 32bpp ARGB before drawing, and both save through a JPEG encoder at the set quality,
 * except the text method's indexed branch, which saves without encoder settings.
 */
namespace QuareNor.Pack.Imager
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;

    /// <summary>
    /// Instances only hold settings. Each save method copies the properties it needs into locals at
    /// its start, so changing a property during a call has no effect on that call.
    /// </summary>
    public class WaterMark
    {
        private string _savepath;
        private Stream _imgstream;
        /// <summary>
        /// Read only by SaveImageWater. Zero is rejected there, 1 to 10 becomes opacity in tenths,
        /// and any other value gives 0.5.
        /// </summary>
        private int _transparency;
        /// <summary>
        /// Zero is rejected by both save methods. Any value below 0 or above 100 is replaced by 80
        /// before it is passed as the JPEG quality.
        /// </summary>
        private int _quality;
        /// <summary>
        /// Cells 1 to 9 run row by row from top-left, so 5 is the centre and 9 is bottom-right.
        /// Values outside 1 to 9 leave the position at the origin.
        /// </summary>
        private int _waterstatus;
        private string _watertext;
        private string _waterfontname;
        private int _waterfontsize;
        /// <summary>
        /// Loaded with new Bitmap(path) by SaveImageWater after File.Exists confirms the file is
        /// there.
        /// </summary>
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

        public int Transparency
        {
            get
            {
                return this._transparency;
            }
            set
            {
                this._transparency = value;
            }
        }

        public int Quality
        {
            get
            {
                return this._quality;
            }
            set
            {
                this._quality = value;
            }
        }

        public int Waterstatus
        {
            get
            {
                return this._waterstatus;
            }
            set
            {
                this._waterstatus = value;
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

        public string WaterFontName
        {
            get
            {
                return this._waterfontname;
            }
            set
            {
                this._waterfontname = value;
            }
        }

        public int WaterFontSize
        {
            get
            {
                return this._waterfontsize;
            }
            set
            {
                this._waterfontsize = value;
            }
        }

        /// <summary>
        /// Returns an empty string on success or a message naming the first missing setting.
        /// Waterstatus is not checked here, and empty WaterText passes the null check. Exceptions
        /// from decoding the stream, creating the font or saving are not caught and reach the
        /// caller.
        /// </summary>
        public string SaveStringWater()
        {
            if ((this.SavePath == null) || (this.SavePath == ""))
            {
                return "保存图片的路径不能为空！";
            }
            if (this.Quality == 0)
            {
                return "要设置水印的图片质量不能为空！";
            }
            if (this.WaterText == null)
            {
                return "水印文字不能为空！";
            }
            if (this.WaterFontName == null)
            {
                return "水印文字字体名不能为空！";
            }
            if (this.WaterFontSize == 0)
            {
                return "水印文字大小不能为空！";
            }
            if (this.ImgStream == null)
            {
                return "水印图片流对象不能为空！";
            }
            int quality = this.Quality;
            int waterstatus = this.Waterstatus;
            // libgdiplus writes the path as given (MONO_IOMAP does not reach it)
            string savePath = this.SavePath.Replace('\\', Path.DirectorySeparatorChar);
            string watertext = this.WaterText;
            string waterFontName = this.WaterFontName;
            int waterFontSize = this.WaterFontSize;
            // The caller's stream is read here and is not closed or disposed by this method.
            Image image = Image.FromStream(this.ImgStream);
            // GraphicsUnit.Pixel makes WaterFontSize a height in image pixels, so the text keeps
            // the same pixel size whatever resolution the source image records.
            Font font = new Font(waterFontName, (float) waterFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
            SizeF textSize = new SizeF();
            float left = 0f;
            float top = 0f;
            // Graphics.FromImage cannot draw on an indexed-format image, so such images are first
            // copied onto a 32bpp ARGB bitmap of the same size and the text is drawn on the copy.
            if (IsPixelFormatIndexed(image.PixelFormat))
            {
                Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    graphics.CompositingQuality = CompositingQuality.HighQuality;
                    // The original is drawn at the origin at its own size, so the copy matches it
                    // pixel for pixel before the text goes on top.
                    graphics.DrawImage(image, 0, 0);
                }
                Graphics bitmapGraphics = Graphics.FromImage(bitmap);
                // The measured box drives the placement. Centred cells subtract half of it, and
                // right or bottom cells subtract all of it.
                textSize = bitmapGraphics.MeasureString(watertext, font);
                // Example for an 800x600 image with text measuring 200x40, cell 9: left = 800*0.99
                // - 200 = 592 and top = 600*0.99 - 40 = 554, so the text ends 1% in from the
                // bottom-right corner.
                switch (waterstatus)
                {
                    case 1:
                        left = image.Width * 0.01f;
                        top = image.Height * 0.01f;
                        break;

                    case 2:
                        left = (image.Width * 0.5f) - (textSize.Width / 2f);
                        top = image.Height * 0.01f;
                        break;

                    case 3:
                        left = (image.Width * 0.99f) - textSize.Width;
                        top = image.Height * 0.01f;
                        break;

                    case 4:
                        left = image.Width * 0.01f;
                        top = (image.Height * 0.5f) - (textSize.Height / 2f);
                        break;

                    case 5:
                        left = (image.Width * 0.5f) - (textSize.Width / 2f);
                        top = (image.Height * 0.5f) - (textSize.Height / 2f);
                        break;

                    case 6:
                        left = (image.Width * 0.99f) - textSize.Width;
                        top = (image.Height * 0.5f) - (textSize.Height / 2f);
                        break;

                    case 7:
                        left = image.Width * 0.01f;
                        top = (image.Height * 0.99f) - textSize.Height;
                        break;

                    case 8:
                        left = (image.Width * 0.5f) - (textSize.Width / 2f);
                        top = (image.Height * 0.99f) - textSize.Height;
                        break;

                    case 9:
                        left = (image.Width * 0.99f) - textSize.Width;
                        top = (image.Height * 0.99f) - textSize.Height;
                        break;
                }
                // The white copy is offset by one pixel right and down, then the black copy is
                // drawn over it, leaving a white edge that keeps the text visible on dark areas.
                bitmapGraphics.DrawString(watertext, font, new SolidBrush(Color.White), (float) (left + 1f), (float) (top + 1f));
                bitmapGraphics.DrawString(watertext, font, new SolidBrush(Color.Black), left, top);
                // This save passes no encoder or quality, so the Quality setting has no effect for
                // indexed source images.
                bitmap.Save(savePath);
                bitmapGraphics.Dispose();
                bitmap.Dispose();
                image.Dispose();
                return "";
            }
            // Non-indexed images are drawn on directly. The placement below repeats the indexed
            // branch's arithmetic exactly.
            Graphics imageGraphics = Graphics.FromImage(image);
            textSize = imageGraphics.MeasureString(watertext, font);
            switch (waterstatus)
            {
                case 1:
                    left = image.Width * 0.01f;
                    top = image.Height * 0.01f;
                    break;

                case 2:
                    left = (image.Width * 0.5f) - (textSize.Width / 2f);
                    top = image.Height * 0.01f;
                    break;

                case 3:
                    left = (image.Width * 0.99f) - textSize.Width;
                    top = image.Height * 0.01f;
                    break;

                case 4:
                    left = image.Width * 0.01f;
                    top = (image.Height * 0.5f) - (textSize.Height / 2f);
                    break;

                case 5:
                    left = (image.Width * 0.5f) - (textSize.Width / 2f);
                    top = (image.Height * 0.5f) - (textSize.Height / 2f);
                    break;

                case 6:
                    left = (image.Width * 0.99f) - textSize.Width;
                    top = (image.Height * 0.5f) - (textSize.Height / 2f);
                    break;

                case 7:
                    left = image.Width * 0.01f;
                    top = (image.Height * 0.99f) - textSize.Height;
                    break;

                case 8:
                    left = (image.Width * 0.5f) - (textSize.Width / 2f);
                    top = (image.Height * 0.99f) - textSize.Height;
                    break;

                case 9:
                    left = (image.Width * 0.99f) - textSize.Width;
                    top = (image.Height * 0.99f) - textSize.Height;
                    break;
            }
            imageGraphics.DrawString(watertext, font, new SolidBrush(Color.White), (float) (left + 1f), (float) (top + 1f));
            imageGraphics.DrawString(watertext, font, new SolidBrush(Color.Black), left, top);
            // Every encoder is scanned and the loop does not stop at a match, so the last encoder
            // whose MIME type contains "jpeg" is the one used.
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo encoder = null;
            foreach (ImageCodecInfo codec in imageEncoders)
            {
                if (codec.MimeType.IndexOf("jpeg") > -1)
                {
                    encoder = codec;
                }
            }
            EncoderParameters encoderParams = new EncoderParameters();
            // Negative values pass the earlier zero check and land here. For example, -5 or 150
            // both become 80.
            if ((quality < 0) || (quality > 100))
            {
                quality = 80;
            }
            long[] qualityValues = new long[] { (long) quality };
            EncoderParameter parameter = new EncoderParameter(Encoder.Quality, qualityValues);
            encoderParams.Param[0] = parameter;
            // With no JPEG encoder installed, the image is saved without encoder settings and the
            // quality value is not used.
            if (encoder != null)
            {
                image.Save(savePath, encoder, encoderParams);
            }
            else
            {
                image.Save(savePath);
            }
            imageGraphics.Dispose();
            image.Dispose();
            return "";
        }

        /// <summary>
        /// Unlike the text method, this one also requires a non-zero Transparency and Waterstatus.
        /// It checks that the watermark file exists before anything is loaded. It returns an empty
        /// string on success or the first failing check's message.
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
            if (this.Transparency == 0)
            {
                return "要设置水印的图片透明度不能为空！";
            }
            if (this.Quality == 0)
            {
                return "要设置水印的图片质量不能为空！";
            }
            if (this.Waterstatus == 0)
            {
                return "水印图片位置不能为空！";
            }
            if (this.ImgStream == null)
            {
                return "水印图片流对象不能为空！";
            }
            int transparency = this.Transparency;
            int quality = this.Quality;
            int waterstatus = this.Waterstatus;
            // libgdiplus writes the path as given (MONO_IOMAP does not reach it)
            string savePath = this.SavePath.Replace('\\', Path.DirectorySeparatorChar);
            string waterImagePath = this.WaterImagePath;
            Image image = Image.FromStream(this.ImgStream);
            Image waterImage = new Bitmap(waterImagePath);
            int x = 0;
            int y = 0;
            // Each watermark dimension is halved with integer division before the float
            // subtraction, and the result is truncated to int. Example: an 800x600 image, a 101x51
            // watermark and cell 5 give x = (int)(400 - 50) = 350 and y = (int)(300 - 25) = 275.
            switch (waterstatus)
            {
                case 1:
                    x = (int) (image.Width * 0.01f);
                    y = (int) (image.Height * 0.01f);
                    break;
                case 2:
                    x = (int) ((image.Width * 0.5f) - (waterImage.Width / 2));
                    y = (int) (image.Height * 0.01f);
                    break;
                case 3:
                    x = (int) ((image.Width * 0.99f) - waterImage.Width);
                    y = (int) (image.Height * 0.01f);
                    break;
                case 4:
                    x = (int) (image.Width * 0.01f);
                    y = (int) ((image.Height * 0.5f) - (waterImage.Height / 2));
                    break;
                case 5:
                    x = (int) ((image.Width * 0.5f) - (waterImage.Width / 2));
                    y = (int) ((image.Height * 0.5f) - (waterImage.Height / 2));
                    break;
                case 6:
                    x = (int) ((image.Width * 0.99f) - waterImage.Width);
                    y = (int) ((image.Height * 0.5f) - (waterImage.Height / 2));
                    break;
                case 7:
                    x = (int) (image.Width * 0.01f);
                    y = (int) ((image.Height * 0.99f) - waterImage.Height);
                    break;
                case 8:
                    x = (int) ((image.Width * 0.5f) - (waterImage.Width / 2));
                    y = (int) ((image.Height * 0.99f) - waterImage.Height);
                    break;
                case 9:
                    x = (int) ((image.Width * 0.99f) - waterImage.Width);
                    y = (int) ((image.Height * 0.99f) - waterImage.Height);
                    break;
            }
            // The position above uses only widths and heights, which the copy keeps, so it stays
            // valid after the swap below.
            if (IsPixelFormatIndexed(image.PixelFormat))
            {
                Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                using (Graphics copyGraphics = Graphics.FromImage(bitmap))
                {
                    copyGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    copyGraphics.SmoothingMode = SmoothingMode.HighQuality;
                    copyGraphics.CompositingQuality = CompositingQuality.HighQuality;
                    copyGraphics.DrawImage(image, 0, 0);
                }
                // The copy takes the watermark below, with its size check, colour remap and transparency.
                image.Dispose();
                // From here on, `image` refers to the ARGB copy. The original has already been
                // disposed, so only the copy is disposed at the end.
                image = bitmap;
            }
            Graphics graphics = Graphics.FromImage(image);
            // The watermark must be strictly smaller in both dimensions. For example, a 100x600
            // watermark on an 800x600 image is rejected because the heights are equal.
            if ((waterImage.Height >= image.Height) || (waterImage.Width >= image.Width))
            {
                // All three GDI+ objects created so far are released before returning the message;
                // the ImageAttributes is not yet created.
                graphics.Dispose();
                image.Dispose();
                waterImage.Dispose();
                return "水印图片宽度和高度不能大于上传图片的值！";
            }
            ImageAttributes imageAttr = new ImageAttributes();
            // Opaque pure green in the watermark is remapped to fully transparent, so green areas
            // of the watermark file let the image underneath show through.
            ColorMap colorMap = new ColorMap();
            colorMap.OldColor = Color.FromArgb(0xff, 0, 0xff, 0);
            colorMap.NewColor = Color.FromArgb(0, 0, 0, 0);
            ColorMap[] map = new ColorMap[] { colorMap };
            imageAttr.SetRemapTable(map, ColorAdjustType.Bitmap);
            // Example: Transparency 7 gives opacity 0.7, while 0 (rejected earlier) or 12 would
            // fall back to 0.5.
            float opacity = 0.5f;
            if ((transparency >= 1) && (transparency <= 10))
            {
                opacity = ((float) transparency) / 10f;
            }
            // This is an identity matrix for red, green and blue. Row 3 is all zeros until its
            // diagonal is set, so the output alpha becomes the source alpha times the opacity. The
            // last row holds only the 1 needed for the matrix's translation row.
            float[][] newColorMatrix = new float[][] { new float[] { 1f, 0f, 0f, 0f, 0f }, new float[] { 0f, 1f, 0f, 0f, 0f }, new float[] { 0f, 0f, 1f, 0f, 0f }, new float[5], new float[5] };
            newColorMatrix[3][3] = opacity;
            newColorMatrix[4][4] = 1f;
            ColorMatrix newColor = new ColorMatrix(newColorMatrix);
            imageAttr.SetColorMatrix(newColor, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            // The destination rectangle equals the watermark's own pixel size, so the watermark is
            // drawn unscaled with its top-left corner at (x, y), through the remap and alpha
            // settings.
            graphics.DrawImage(waterImage, new Rectangle(x, y, waterImage.Width, waterImage.Height), 0, 0, waterImage.Width, waterImage.Height, GraphicsUnit.Pixel, imageAttr);
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo encoder = null;
            foreach (ImageCodecInfo codec in imageEncoders)
            {
                if (codec.MimeType.IndexOf("jpeg") > -1)
                {
                    encoder = codec;
                }
            }
            EncoderParameters encoderParams = new EncoderParameters();
            // The same rule applies as in the text method: values outside 0 to 100 become 80
            // before being handed to the encoder.
            if ((quality < 0) || (quality > 100))
            {
                quality = 80;
            }
            long[] qualityValues = new long[] { (long) quality };
            EncoderParameter parameter = new EncoderParameter(Encoder.Quality, qualityValues);
            encoderParams.Param[0] = parameter;
            if (encoder != null)
            {
                image.Save(savePath, encoder, encoderParams);
            }
            else
            {
                image.Save(savePath);
            }
            // This is reached only after a successful save. Any exception earlier in the method
            // leaves these objects for the garbage collector.
            graphics.Dispose();
            image.Dispose();
            waterImage.Dispose();
            imageAttr.Dispose();
            return "";
        }

        /// <summary>
        /// Scans the static table with Equals and returns true at the first entry equal to the
        /// given format. It returns false if no entry matches.
        /// </summary>
        private static bool IsPixelFormatIndexed(PixelFormat imgPixelFormat)
        {
            foreach (PixelFormat format in indexedPixelFormats)
            {
                if (format.Equals(imgPixelFormat))
                {
                    return true;
                }
            }
            return false;
        }

        public static string Help()
        {
            return "mailto:webmaster@mail.example";
        }

        /// <summary>
        /// Any image whose pixel format appears in this list is routed through the 32bpp ARGB copy
        /// before drawing.
        /// </summary>
        private static PixelFormat[] indexedPixelFormats = new PixelFormat[] { PixelFormat.Undefined, PixelFormat.Undefined, PixelFormat.Format16bppArgb1555, PixelFormat.Format1bppIndexed, PixelFormat.Format4bppIndexed, PixelFormat.Format8bppIndexed };
    }
}
