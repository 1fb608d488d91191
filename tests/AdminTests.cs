using Xunit;

namespace QuareNor.Tests
{
    [Collection("site")]
    public class AdminTests
    {
        readonly InstalledSite site;
        public AdminTests(InstalledSite site) { this.site = site; }

        [Fact]
        public void AdminLogsInToTheShellAndOut()
        {
            var b = new Browser(site);
            string html = b.LoginAdmin();
            Assert.EndsWith("/admin/default.aspx", b.LastUri.AbsolutePath.ToLower());
            Assert.Contains("src=\"mainmenu.aspx\"", html);
            Assert.Contains("var menu", b.Get("/admin/mainmenu.aspx"));
            b.Get("/admin/logout.aspx");
            b.Get("/admin/default.aspx");
            Assert.EndsWith("/admin/login.aspx", b.LastUri.AbsolutePath.ToLower());
        }
    }
}
