/*
 * Builds an image response from query parameters: it loads an image file under the site root,
 * draws the given text on it with a gradient brush, rotated about the drawing point, encodes the
 * result and writes the bytes into the current response. The parameterless Create reads and parses
 * the seven query values and hands them to the full overload, which resolves the file path and
 * draws only when that path stays under the root.
 */
namespace Pelnolia.Pack.Imager
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Web;

    public class ImagePage
    {
        public static void Create()
        {
            string text = (HttpContext.Current.Request.QueryString["str"] == null) ? "" : HttpContext.Current.Request.QueryString["str"].ToString();
            string color = (HttpContext.Current.Request.QueryString["color"] == null) ? "" : HttpContext.Current.Request.QueryString["color"].ToString();
            string rotate = (HttpContext.Current.Request.QueryString["rotate"] == null) ? "" : HttpContext.Current.Request.QueryString["rotate"].ToString();
            string fontstr = (HttpContext.Current.Request.QueryString["font"] == null) ? "" : HttpContext.Current.Request.QueryString["font"].ToString();
            string xText = (HttpContext.Current.Request.QueryString["x"] == null) ? "" : HttpContext.Current.Request.QueryString["x"].ToString();
            string yText = (HttpContext.Current.Request.QueryString["y"] == null) ? "" : HttpContext.Current.Request.QueryString["y"].ToString();
            string img = (HttpContext.Current.Request.QueryString["img"] == null) ? "" : HttpContext.Current.Request.QueryString["img"].ToString();
            // All seven parameters must be non-empty; if any is missing nothing is written.
            // Non-numeric rotate, x or y values make the parse calls throw rather than skip the
            // request.
            if ((((text != "") && (color != "")) && ((rotate != "") && (fontstr != ""))) && (((xText != "") && (yText != "")) && (img != "")))
            {
                Create(text, color, float.Parse(rotate), fontstr, Convert.ToInt32(xText), Convert.ToInt32(yText), img);
            }
        }

        public static void Create(string reStr, string color, float rotate, string fontstr, int x, int y, string img)
        {
            // The root is forced to end in exactly one separator so the prefix test below matches
            // whole directories; for example a root of C:\site becomes C:\site\, and an img of
            // "..\a.jpg" resolves to C:\a.jpg, fails the test and draws nothing.
            string root = Path.GetFullPath(HttpContext.Current.Server.MapPath("/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string path = Path.GetFullPath(root + img);
            if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase) && File.Exists(path))
            {
                Image image = Image.FromFile(path);
                Graphics graphics = Graphics.FromImage(image);
                try
                {
                    Font font = new Font(fontstr, 22f, FontStyle.Regular);
                    LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(2, 10, image.Width, image.Height), Color.FromName(color), Color.DarkRed, 1.8f, true);
                    Matrix matrix = new Matrix();
                    // Rotation pivots on the same (x, y) the text is drawn at, so the string turns
                    // about its own starting corner.
                    matrix.RotateAt(rotate, new PointF((float) x, (float) y));
                    graphics.Transform = matrix;
                    graphics.DrawString(reStr, font, brush, (float) x, (float) y);
                    MemoryStream stream = new MemoryStream();
                    // The image is encoded fully into memory first, so the response is cleared and
                    // written only after encoding has succeeded.
                    image.Save(stream, ImageFormat.Jpeg);
                    HttpContext.Current.Response.ClearContent();
                    HttpContext.Current.Response.ContentType = "image/Gif";
                    HttpContext.Current.Response.BinaryWrite(stream.ToArray());
                }
                finally
                {
                    graphics.Dispose();
                    image.Dispose();
                }
            }
        }
    }
}
