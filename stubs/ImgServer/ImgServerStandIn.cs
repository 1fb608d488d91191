// Stand-in for the image server's SOAP service RegisterService (operation SetKey), which cannot be had here.
// Listed as an HttpModule in Web.config: once site.config switches the file service on, it listens on this
// machine at the address of the setting QuareNor_Cms_Web_ImgServer_RegisterService and answers SetKey with
// true when the pass and the key it receives are both non-empty.
using System;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;
using QuareNor.Cms.Custom;

namespace QuareNor.Stubs.ImgServer
{
    public sealed class ImgServerStandIn : IHttpModule
    {
        static HttpListener listener;
        static readonly object lockHelper = new object();

        public void Init(HttpApplication context)
        {
            context.BeginRequest += delegate { Start(); };
        }

        public void Dispose()
        {
        }

        static void Start()
        {
            if (listener != null || !SiteConfig.FileserviceEnable) return;
            lock (lockHelper)
            {
                if (listener != null) return;
                object settings = Type.GetType("QuareNor.Cms.Web.Properties.Settings, QuareNor.Cms.Web").GetProperty("Default").GetValue(null, null);
                Uri url = new Uri((string)settings.GetType().GetProperty("QuareNor_Cms_Web_ImgServer_RegisterService").GetValue(settings, null));
                listener = new HttpListener();
                listener.Prefixes.Add(url.GetLeftPart(UriPartial.Authority) + "/");
                try
                {
                    listener.Start();
                    listener.BeginGetContext(Answer, null);
                }
                catch (HttpListenerException)
                {
                    // 该地址已由本机另一站点的替身应答
                }
            }
        }

        static void Answer(IAsyncResult ar)
        {
            HttpListenerContext context = listener.EndGetContext(ar);
            listener.BeginGetContext(Answer, null);
            bool result = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(context.Request.InputStream);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("t", "http://tempuri.org/");
                XmlNode pass = doc.SelectSingleNode("//t:SetKey/t:pass", ns), key = doc.SelectSingleNode("//t:SetKey/t:key", ns);
                result = pass != null && pass.InnerText != "" && key != null && key.InnerText != "";
            }
            catch (XmlException)
            {
                // 不是SOAP请求：答false
            }
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<SetKeyResponse xmlns=\"http://tempuri.org/\"><SetKeyResult>" + (result ? "true" : "false") + "</SetKeyResult></SetKeyResponse></soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
