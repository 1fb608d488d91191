/*
 * Exercises DbHelper, the SQL built by Sql.GetPagingString, Encrypter.DESDecrypt and
 * Pager.Pagination against the installed site's database. The database tests create their own
 * tables and rows, and the other two build their inputs in place. TestConfig.Use in the
 * constructor must come before any DbHelper call.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using QuareNor.Common;
using QuareNor.Database.Common.Simple;
using QuareNor.Safe;
using Xunit;

namespace QuareNor.Tests
{
    [Collection("site")]
    public class LibraryTests
    {
        public LibraryTests(InstalledSite site) { TestConfig.Use(site); }

        [Fact]
        public void DbHelperRunsTheProjectsTSql()
        {
            DbHelper.ExecuteSql("CREATE TABLE [dbo].[t_lib] ([id] [int] IDENTITY (1, 1) NOT NULL ,[name] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NULL ,[addtime] [datetime] NULL ) ON [PRIMARY]");
            for (int i = 1; i <= 3; i++)
                DbHelper.ExecuteSql("insert into [t_lib]([name],[addtime]) values('n" + i + "',getdate())");
            Assert.Equal("n3", DbHelper.GetSingle("select top 1 [name] from [t_lib] order by [id] desc"));
            // All three rows were stamped with getdate() before this query, so top 2 returns
            // exactly 2.
            Assert.Equal(2, DbHelper.GetDataTable("select top 2 * from [t_lib] where [addtime]<=getdate()").Rows.Count);

            string error;
            // The second statement fails on a missing table. The call returns 0, fills error, and
            // undoes the delete before it, so all 3 rows remain.
            int done = DbHelper.ExecuteSqlTran(new List<string> { "delete from [t_lib]", "insert into [no_such_table] values(1)" }, out error);
            Assert.Equal(0, done);
            Assert.NotEqual("", error);
            Assert.Equal(3, DbHelper.GetDataTable("select [id] from [t_lib]").Rows.Count);
        }

        [Fact]
        public void AscendingPagingTakesTheNextIdsOnALaterPage()
        {
            DbHelper.ExecuteSql("CREATE TABLE [t_page] ([id] [int] IDENTITY (1, 1) NOT NULL ,[sort] [int] NULL )");
            DbHelper.ExecuteSql("CREATE INDEX [ix_sort] ON [t_page]([sort])");
            // Sort runs opposite to id: id 1 gets 9 and id 5 gets 5.
            for (int i = 1; i <= 5; i++)
                DbHelper.ExecuteSql("insert into [t_page]([sort]) values(" + (10 - i) + ")");
            var rows = DbHelper.GetDataTable(QuareNor.Database.Sql.GetPagingString(2, 1, "[t_page]", "id", " and sort>0")).Rows;
            Assert.Equal(2, rows.Count);
            // Ids 1 to 5 all pass sort>0. The second pair in ascending id order is ids 3 and 4, so
            // the page has 2 rows and the first is 3.
            Assert.Equal("3", rows[0]["id"].ToString());
        }

        [Fact]
        public void DesDecryptReadsWhatDesWrote()
        {
            string key = "/var/www/site/";
            using (var des = new DESCryptoServiceProvider())
            {
                // Key and IV are both the first eight ASCII characters of the MD5 string of the
                // key text, which is the same key text DESDecrypt is given.
                des.Key = des.IV = Encoding.ASCII.GetBytes(Encrypter.MD5(key).Substring(0, 8));
                byte[] plain = Encoding.UTF8.GetBytes("Password=secret");
                byte[] cipher = des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                // BitConverter writes bytes as "AB-CD-…", and removing the dashes gives the plain
                // hex string DESDecrypt takes.
                Assert.Equal("Password=secret", Encrypter.DESDecrypt(BitConverter.ToString(cipher).Replace("-", ""), key));
            }
        }

        [Fact]
        public void PagerLinksEveryPageButTheCurrentOne()
        {
            // 95 records at 10 per page make 10 pages (9.5 rounded up). Page 3 is a span, page 10
            // and the previous page 2 are links, and no page 11 is linked.
            string html = Pager.Pagination(95, 10, 3, "?power=0&page={0}");
            Assert.Contains("<span class=\"page-cur\">3</span>", html);
            Assert.Contains("href=\"?power=0&page=10\">10</a>", html);
            Assert.Contains("<a class=\"page-prev\" href=\"?power=0&page=2\">", html);
            Assert.DoesNotContain("page=11", html);
        }
    }
}
