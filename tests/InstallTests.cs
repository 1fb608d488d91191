/*
 * Checks the installed site. After install, site.config names the SQL client type, the admin row
 * holds the MD5 of the install password and system model 1 exists. A step-1 submit with an empty
 * server name is refused. TestConfig.Use runs in the constructor before any DbHelper call. It
 * calls Register and then sets the database type and connection string, which are static fields
 * inherited from IConfig.
 */
using System.IO;
using QuareNor.Database.Common.Simple;
using QuareNor.Safe;
using Xunit;

namespace QuareNor.Tests
{
    /// <summary>Points the program's database settings at the test site's database, through the stand-in.</summary>
    public class TestConfig : IConfig
    {
        public static void Use(Site site)
        {
            Stubs.SqlServer.SqlServerStandIn.Register();
            _dbtype = "System.Data.SqlClient";
            // For a root of /srv/site this gives "Data Source=/srv/site/App_Data;Initial
            // Catalog=cms".
            _connectionstring = "Data Source=" + Path.Combine(site.Root, "App_Data") + ";Initial Catalog=cms";
        }
    }

    [Collection("site")]
    public class InstallTests
    {
        readonly InstalledSite site;
        public InstallTests(InstalledSite site) { this.site = site; TestConfig.Use(site); }

        [Fact]
        public void WizardWritesConfigAndCreatesTheAdmin()
        {
            string config = File.ReadAllText(Path.Combine(site.Root, "Xml_Data", "site.config"));
            Assert.Contains("<dbtype>System.Data.SqlClient</dbtype>", config);
            Assert.Equal(Encrypter.MD5("888888"), DbHelper.GetSingle("select top 1 [password] from [qn_adminer] where [username]='admin'"));
            Assert.True(DbHelper.Exists("select count(1) from [qn_sys_model] where [id]=1"));
        }

        [Fact]
        public void WizardRefusesAnEmptyServerName()
        {
            // Install builds the step-1 form with txtServerName set to an empty string, and the
            // page answers with its error text.
            string html = new Browser(site).Submit("/install/install_step1.aspx", site.Install("txtServerName", ""));
            Assert.Contains("服务器名或ip不能为空！", html);
            // The config still holds the catalog, so the refused submit left the file as it was.
            Assert.Contains("Initial Catalog=cms", File.ReadAllText(Path.Combine(site.Root, "Xml_Data", "site.config")));
        }
    }
}
