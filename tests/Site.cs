/*
 * Runs a throwaway copy of the web site for integration tests and drives it over HTTP. Site copies
 * web/ into a random temp folder, registers the test assembly's CaptchaModule in Web.config,
 * starts tools/start-site.sh on a free port and polls the installer page until it answers 200.
 * Dispose stops the script and deletes the copy. InstalledSite then runs the install wizard once,
 * and the "site" collection shares that single instance among the test classes. Browser keeps one
 * cookie session per instance and records the status, final URI and last X-Captcha header of each
 * response, which LoginAdmin feeds back as the captcha answer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>The site started by tools/start-site.sh from a fresh copy of web/ on a free port.</summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// Walks up from the test binaries' folder to the first directory holding QuareNor.slnx, so
        /// web/ and tools/ are found wherever the tests run from.
        /// </summary>
        public static readonly string RepoRoot = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        public readonly string Root;
        public readonly int Port;
        readonly Process server;

        public Site()
        {
            // Eight hex characters of a fresh GUID keep parallel or leftover copies apart, e.g.
            // /tmp/quarenor-3fa85f64.
            Root = Path.Combine(Path.GetTempPath(), "quarenor-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            CopyDir(Path.Combine(RepoRoot, "web"), Root);
            // The test assembly goes into the copy's bin folder so the type named in the module
            // entry below can be loaded by the site.
            File.Copy(typeof(Site).Assembly.Location, Path.Combine(Root, "bin", "QuareNor.Tests.dll"));
            string config = Path.Combine(Root, "Web.config");
            // The entry is inserted before every closing httpModules tag; if Web.config has no
            // such tag, the text is left unchanged and no module is registered.
            File.WriteAllText(config, File.ReadAllText(config).Replace("</httpModules>",
                "<add name=\"Captcha\" type=\"QuareNor.Tests.CaptchaModule, QuareNor.Tests\" /></httpModules>"));
            Port = FreePort();
            // The script receives the port and the copied root as its two arguments; the Process
            // kept here is the bash process, whose id Dispose signals.
            server = Process.Start(new ProcessStartInfo("bash", "\"" + RepoRoot + "/tools/start-site.sh\" " + Port + " \"" + Root + "\"") { UseShellExecute = false });
            // Polls about once a second for roughly two minutes. Each attempt uses a new Browser,
            // so no cookies carry over, and any status other than 200 keeps waiting.
            for (int i = 0; i < 120; i++)
            {
                var b = new Browser(this);
                try { b.Get("/install/install_step1.aspx"); if (b.Status == 200) return; }
                catch (WebException) { }
                Thread.Sleep(1000);
            }
            throw new Exception("the site did not start");
        }

        public string Url(string path) { return "http://localhost:" + Port + path; }

        public void Dispose()
        {
            // Sends TERM to the bash process, then waits up to 20 seconds for it to exit before
            // the files under Root are removed.
            Process.Start("kill", "-TERM " + server.Id).WaitForExit();
            server.WaitForExit(20000);
            // An IOException during cleanup is ignored, so a file still held open does not fail
            // the test run.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        static int FreePort()
        {
            while (true)
            {
                // Binding to port 0 lets the OS pick a free port, which is read back and released
                // at once.
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                // A port is returned only if port + 1 could also be bound at that moment;
                // otherwise another port is drawn.
                try { var n = new TcpListener(IPAddress.Loopback, port + 1); n.Start(); n.Stop(); return port; }
                catch (SocketException) { }
            }
        }

        /// <summary>
        /// Copies recursively without overwriting; the target is always a freshly named folder, so
        /// no file already exists there.
        /// </summary>
        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }

        static string FindRoot(string dir)
        {
            while (!File.Exists(Path.Combine(dir, "QuareNor.slnx"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    /// <summary>A site installed through the wizard with a fresh database; the admin is admin/admin888.</summary>
    public class InstalledSite : Site
    {
        public InstalledSite()
        {
            // Posts the wizard form with the default field values from Install and expects the
            // installer's success text.
            string html = new Browser(this).Submit("/install/install_step1.aspx", Install());
            Assert.Contains("安装成功", html);
        }

        /// <summary>
        /// Builds the wizard's name/value list. Each pair in change replaces the value that follows
        /// that name, e.g. Install("txtDbPrefix", "x_") sends x_ as the table prefix. A name not in
        /// the list gives IndexOf -1, so its value overwrites the first name.
        /// </summary>
        public string[] Install(params string[] change)
        {
            // The server-name field points at the copy's App_Data folder, so each run gets its own
            // database files under the temp root.
            var f = new List<string> { "txtSiteName", "Test", "txtSiteUrl", Url("/"), "ddlDbType", "SqlServer",
                "txtServerName", Path.Combine(Root, "App_Data"), "txtDbName", "cms", "txtDbUserName", "sa", "txtDbUserPass", "",
                "txtDbPrefix", "qn_", "Button1", "Button1" };
            for (int i = 0; i < change.Length; i += 2) f[f.IndexOf(change[i]) + 1] = change[i + 1];
            return f.ToArray();
        }
    }

    /// <summary>
    /// The xUnit collection fixture builds one InstalledSite for every class in the "site"
    /// collection and disposes it after they finish; tests in one collection run one after another.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<InstalledSite> { }

    /// <summary>A browser: keeps cookies, follows redirects, posts forms with their hidden fields.</summary>
    public class Browser
    {
        readonly Site site;
        readonly CookieContainer cookies = new CookieContainer();
        /// <summary>
        /// This is the response URI after any redirects, which tests read to see where a request
        /// ended up.
        /// </summary>
        public Uri LastUri;
        public int Status;
        /// <summary>
        /// Keeps the last X-Captcha header value seen, so a later page request does not clear it.
        /// </summary>
        public string Captcha;

        public Browser(Site site) { this.site = site; }

        public string Get(string path) { return Send(path, null); }

        public string Post(string path, IDictionary<string, string> fields)
        {
            var sb = new StringBuilder();
            // Pairs are joined in dictionary order and both sides are percent-escaped; a null
            // value is sent as an empty string.
            foreach (var kv in fields) sb.Append(sb.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
            return Send(path, Encoding.UTF8.GetBytes(sb.ToString()));
        }

        /// <summary>Gets the page, then posts its hidden fields with the given name/value pairs.</summary>
        public string Submit(string path, params string[] nameValues)
        {
            var fields = new Dictionary<string, string>();
            // Only double-quoted hidden inputs are matched. Their values are HTML-decoded before
            // reposting, so encoded state such as &amp; is sent in its raw form.
            foreach (Match m in Regex.Matches(Get(path), "<input[^>]*type=\"hidden\"[^>]*>"))
                fields[Attr(m.Value, "name")] = WebUtility.HtmlDecode(Attr(m.Value, "value"));
            // Given pairs override hidden fields with the same name, and new names are added.
            for (int i = 0; i < nameValues.Length; i += 2) fields[nameValues[i]] = nameValues[i + 1];
            return Post(path, fields);
        }

        /// <summary>Logs in at /admin/login.aspx with the captcha the image handler drew.</summary>
        public string LoginAdmin(string name = "admin", string password = "888888")
        {
            // Requesting the image handler first leaves the captcha for this session in the
            // Captcha field through its response header.
            Get("/tools/verifyimager.ashx");
            return Submit("/admin/login.aspx", "username", name, "password", password, "captcha", Captcha, "btnSubmit", "登录");
        }

        static string Attr(string tag, string name)
        {
            // The \b anchor keeps "name" from matching inside an attribute such as "username". A
            // missing attribute yields an empty string.
            return Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"").Groups[1].Value;
        }

        string Send(string path, byte[] body)
        {
            // Full URLs pass through unchanged; anything else is treated as a path on this site.
            var req = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : site.Url(path));
            // One container per Browser keeps the session cookies shared across Get, Post and
            // Submit.
            req.CookieContainer = cookies;
            req.Timeout = 120000;
            if (body != null)
            {
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse res;
            try { res = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
            using (res)
            using (var r = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
            {
                LastUri = res.ResponseUri;
                Captcha = res.Headers["X-Captcha"] ?? Captcha;
                Status = (int)res.StatusCode;
                return r.ReadToEnd();
            }
        }
    }
}
