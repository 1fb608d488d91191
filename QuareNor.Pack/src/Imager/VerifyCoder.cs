/*
 * Generates a random code of digits and uppercase letters, stores it in the ASP.NET session under
 * the static SessionName key, and writes a noisy GIF image of it to the HTTP response. Write runs
 * GenerateCheckCode before CreateCheckCodeImage, so the session already holds the code when the
 * image is sent, and Get later reads it back from the same key. Both paths use the context field,
 * which the HttpContext constructor sets. Characters come from a shared cryptographic generator,
 * while noise, fonts and colours come from a per-instance System.Random.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Security.Cryptography;
using System.Web;
namespace QuareNor.Pack.Imager
{
    public class VerifyCoder
    {
        private Random random = new Random();
        /// <summary>
        /// Static and shared by every instance; NextSecure takes a lock on it around each GetBytes
        /// call.
        /// </summary>
        private static readonly RandomNumberGenerator secureRandom = RandomNumberGenerator.Create();
        public HttpContext context = null;
        public static string SessionName = "Code";
        public VerifyCoder() { }
        public VerifyCoder(HttpContext _context) { context = _context; }

        private static int NextSecure()
        {
            byte[] buffer = new byte[4];
            lock (secureRandom)
            {
                secureRandom.GetBytes(buffer);
            }
            // Masking with int.MaxValue clears the sign bit, so the result is never negative and
            // the % 10 and % 26 below stay in range; for example, bytes read as -5 become
            // 2147483643.
            return BitConverter.ToInt32(buffer, 0) & int.MaxValue;
        }

        #region GenerateCheckCode
        private string GenerateCheckCode(int strLength)
        {
            int iNum;
            char ch;
            string str = String.Empty;
            for (int i = 0; i < strLength; i++)
            {
                iNum = NextSecure();
                // One random value picks the branch and a fresh one picks the character; each
                // group still comes up about half the time.
                if (iNum % 2 == 0) ch = (char)('0' + (char)(NextSecure() % 10));
                else ch = (char)('A' + (char)(NextSecure() % 26));

                str += ch.ToString();
            }
            // Either branch leaves the session holding only the newest code, so each call replaces
            // the code from the previous request.
            if (context.Session[SessionName] != null)
            {
                context.Session[SessionName] = str;
            }
            else
            {
                context.Session.Add(SessionName, str);
            }


            return str;
        }
        #endregion

        #region CreateCheckCodeImage
        private void CreateCheckCodeImage(string checkCode, int fontSize, int singleWidth, int height)
        {
            // An empty or whitespace code, such as from a length of 0, writes no image, but the
            // session still holds that empty code.
            if (checkCode == null || checkCode.Trim() == String.Empty) return;

            // Width grows with code length, so the defaults give 5 × 20 = 100 by 35 pixels.
            Bitmap Img = new Bitmap(checkCode.Length * singleWidth, height);
            Graphics g = Graphics.FromImage(Img);
            try
            {

                g.Clear(Color.White);

                //绘制干扰线 
                Color[] c = { Color.Black, Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Brown, Color.Coral };
                Color[] c1 = { Color.Gray, Color.Yellow, Color.Aqua, Color.Silver, Color.Firebrick };
                string[] fmly = { "Times New Roman", "Verdana", "Arial", "Gungsuh", "Impact" };
                int i;
                for (i = 0; i < 25; i++)
                {
                    int x1 = random.Next(Img.Width);
                    int x2 = random.Next(Img.Width);
                    int y1 = random.Next(Img.Height);
                    int y2 = random.Next(Img.Height);
                    Color cc = c1[random.Next(c1.Length)];
                    g.DrawLine(new Pen(cc), x1, y1, x2, y2);
                }
                for (i = 0; i < checkCode.Length; i++)
                {

                    string cFont = fmly[random.Next(fmly.Length)];
                    Font f = new System.Drawing.Font(cFont, fontSize);
                    Color cc = c[random.Next(c.Length)];
                    // Glyphs are placed at a fixed 18-pixel step from x = 2, so with five
                    // characters the last starts at 74.
                    g.DrawString(checkCode[i].ToString(), f, new SolidBrush(cc), (float)i * 18 + 2, (float)0);
                }

                //绘制干扰点 
                for (i = 0; i < 100; i++)
                {
                    int x = random.Next(Img.Width);
                    int y = random.Next(Img.Height);
                    // Random.Next() is non-negative, so the alpha byte of each dot is at most 127
                    // and the dots are partly transparent.
                    Img.SetPixel(x, y, Color.FromArgb(random.Next()));
                }

                //绘制边框 
                g.DrawRectangle(new Pen(Color.Silver), 0, 0, Img.Width - 1, Img.Height - 1);


                MemoryStream ms = new MemoryStream();
                Img.Save(ms, ImageFormat.Gif);
                // ClearContent drops any output already buffered, so the response body holds only
                // the GIF bytes; the expiry and no-cache headers make the browser request a new
                // image each time.
                context.Response.Buffer = true;
                context.Response.ExpiresAbsolute = System.DateTime.Now.AddMilliseconds(0);
                context.Response.Expires = 0;
                context.Response.CacheControl = "no-cache";
                context.Response.AppendHeader("Pragma", "No-Cache");
                context.Response.ClearContent();
                context.Response.ContentType = "image/Gif";
                context.Response.BinaryWrite(ms.ToArray());
            }
            finally
            {
                // Runs even if saving or writing throws, so the graphics and bitmap are released
                // on every path.
                g.Dispose();
                Img.Dispose();
            }

        }
        #endregion


        public void Write()
        {
            CreateCheckCodeImage(GenerateCheckCode(5), 22, 20, 35);
        }

        public void Write(int strLength, int fontSize, int singleWidth, int height)
        {
            CreateCheckCodeImage(GenerateCheckCode(strLength), fontSize, singleWidth, height);
        }

        public String Get()
        {
            object Value = context.Session[SessionName];
            // Returns an empty string when no code has been generated in this session.
            return (Value == null ? "" : Value.ToString());
        }

        /// <summary>
        /// Static, and reads no session or instance state; it returns a fixed contact string.
        /// </summary>
        public static string Help()
        {
            return "mailto:author@mail.example";
        }


    }
}
