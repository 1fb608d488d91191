/*
 * Builds SQL Server table-creation batches and seed rows for the CMS, runs them through DbHelper,
 * and reads table and column names back from the database. CreateTable walks the requested table
 * types, and GetCreateTableSql appends CREATE TABLE batches from GetCreateParamInfo and
 * parameterized inserts from GetInsertParamInfo to one shared list, which goes to
 * DbHelper.ExecuteSqlTran in a single call. Article tables come from
 * SqlClient_GetCreateArticleTableSql and are then widened with ArticlePageColumns, for model 1
 * during setup and for other model ids through SqlClient_CreateArticleTable. Most table names are
 * SiteConfig.TablePrefix plus a fixed suffix, and GetShemaTables picks one of three schema readers
 * from IConfig.DbType.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;

using QuareNor.Common;
using QuareNor.Safe;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Model;
using QuareNor.Cms.BLL;
using QuareNor.Database;
using QuareNor.Database.Common;
using QuareNor.Database.Common.Simple;

namespace QuareNor.Cms.Utility
{
    /// <summary>
    /// Every member is static and the class keeps no mutable state; the shared data are the
    /// constant column fragments and the ArticlePageColumns array.
    /// </summary>
    public class TableHelper
    {
        /// <summary>
        /// 创建文章表(SqlClient)
        /// </summary>
        /// <param name="sysModelId">系统模型</param>
        /// <returns></returns>
        public static bool SqlClient_CreateArticleTable(int sysModelId)
        {
            // The CREATE batch has to come first because each ALTER that follows adds a column to
            // the table it creates; in the opposite order the ALTERs would target a table that
            // does not exist yet.
            List<string> sqlList = new List<string>();
            sqlList.Add(SqlClient_GetCreateArticleTableSql(sysModelId));
            // Each entry becomes its own ALTER statement with NULL appended. With prefix cms_ and
            // id 5, "[extname] [nvarchar] (20)" becomes ALTER TABLE [cms_article_5] ADD [extname]
            // [nvarchar] (20) NULL.
            foreach (string col in ArticlePageColumns)
                sqlList.Add("ALTER TABLE [" + SiteConfig.TablePrefix + "article_" + sysModelId + "] ADD " + col + " NULL");
            string errorInfo="";
            // This counts as success only when the batch reports a positive count and no error
            // text came back.
            return DbHelper.ExecuteSqlTran(sqlList,out errorInfo)>0 && errorInfo =="";
            
        }

        /// <summary>
        /// 创建系统数据表及初始数据(SqlClient)
        /// </summary>
        /// <param name="userTableIndex">用户管理表(TableType.User)：1会员表，2会员日志表，3会员等级表</param>
        /// <param name="typeList">数据表类型</param>
        /// <returns></returns>
        public static bool CreateTable(int userTableIndex, List<TableType> typeList)
        {
            // One list is shared by all requested types, so every statement for every type reaches
            // the database in a single ExecuteSqlTran call, in the order of typeList.
            List<DbParamInfo> sqlList = new List<DbParamInfo>();
            foreach (TableType type in typeList)
            {
                // userTableIndex is read only in the TableType.User case. A type that has no case
                // in the switch adds nothing to the list.
                GetCreateTableSql(type, userTableIndex, sqlList);
            }
            // Unlike SqlClient_CreateArticleTable, no error text is read here, so only the
            // returned count decides the result.
            return DbHelper.ExecuteSqlTran(sqlList) > 0;
        }

        //后台会员表单(SetUser.aspx)，输入框名为nam_加字段名
        private const string UsersAdminHtml = "<p>用户名：<input type=\"text\" name=\"nam_username\" /></p><p>密码：<input type=\"text\" name=\"nam_password\" /></p>"
            + "<p>昵称：<input type=\"text\" name=\"nam_nickname\" /></p><p>邮箱：<input type=\"text\" name=\"nam_email\" /></p>"
            + "<p>等级：<input type=\"text\" name=\"nam_grade\" value=\"3\" /></p><p>启用：<input type=\"text\" name=\"nam_enable\" value=\"1\" /></p>";
        /// <summary>
        /// GetCreateParamInfo always adds a clustered primary key on [id], so every column list
        /// given to it needs an [id] column, either this identity column (start 1, step 1) or a
        /// plain int id as in sys_model. The trailing comma lets the next column follow directly.
        /// </summary>
        private const string IdColumn = "[id] [int] IDENTITY (1, 1) NOT NULL , ";
        /// <summary>
        /// This fragment also ends with a comma, so it always sits ahead of other columns and never
        /// closes a column list.
        /// </summary>
        private const string NoColumn = "[no] [nvarchar] (50) NULL , ";
        //内容页静态文件及上下篇字段(文章编辑、发布时写入)
        private static readonly string[] ArticlePageColumns = { "[create_path] [nvarchar] (255)", "[pagename] [nvarchar] (255)", "[extname] [nvarchar] (20)", "[prevpage] [ntext]", "[nextpage] [ntext]" };

        /// <summary>
        /// 按表类型生成建表SQL及初始数据
        /// </summary>
        private static void GetCreateTableSql(TableType type, int userTableIndex, List<DbParamInfo> sqlList)
        {
            // The prefix is read once, so every table name built in one call uses the same prefix.
            // The user tables under TableType.User are the exception and take their names from
            // configuration.
            string p = SiteConfig.TablePrefix;
            switch (type)
            {
                case TableType.Adminer:
                    // The admin table is created before its seed row is inserted further down,
                    // because the insert needs the table to exist. That row gets its no value from
                    // SysManager.GetNoString, and its password passes through Adminer.Hasher, so
                    // the column holds the hashed result rather than the entered text.
                    sqlList.Add(GetCreateParamInfo(p + "adminer", IdColumn + NoColumn + "[username] [nvarchar] (50) NOT NULL , [password] [nvarchar] (50) NULL , [power] [nvarchar] (50) NULL , [group_power_id] [int] NULL , [isavailable] [int] NULL , [nickname] [nvarchar] (50) NULL , [email] [nvarchar] (100) NULL , [qq] [nvarchar] (50) NULL , [pic] [nvarchar] (255) NULL , [money] [int] NULL , [age] [int] NULL , [sex] [int] NULL , [logintime] [datetime] NULL , [sys_model_id] [int] NULL"));
                    sqlList.Add(GetCreateParamInfo(p + "adminer_log", IdColumn + "[username] [nvarchar] (50) NULL , [action] [nvarchar] (100) NULL , [ipcode] [nvarchar] (50) NULL , [fromurl] [nvarchar] (900) NULL , [addtime] [datetime] NULL"));
                    //超级管理员(power为0)
                    sqlList.Add(GetInsertParamInfo(p + "adminer", "no", SysManager.GetNoString(), "username", "admin", "password", new Adminer().Hasher("888888"),
                        "power", "0", "group_power_id", 0, "isavailable", 1, "logintime", DateTime.Now, "sys_model_id", 1));
                    break;
                case TableType.Groupadmin:
                    // The seed row below gives power "0", the same value the super admin row in
                    // the adminer case uses. Its list columns hold comma-wrapped values:
                    // sys_model_idlist ",1," names model 1, and code_no_list and form_idlist hold
                    // only the separator.
                    sqlList.Add(GetCreateParamInfo(p + "group_admin", IdColumn + "[power] [nvarchar] (50) NOT NULL , [name] [nvarchar] (50) NULL , [code_no_list] [ntext] NULL , [form_idlist] [nvarchar] (1000) NULL , [sys_model_idlist] [nvarchar] (1000) NULL , [page_readonly] [int] NULL , [menu_json] [ntext] NULL"));
                    sqlList.Add(GetInsertParamInfo(p + "group_admin", "power", "0", "name", "超级管理员", "code_no_list", ",", "form_idlist", ",", "sys_model_idlist", ",1,", "page_readonly", 0, "menu_json", ""));
                    break;
                case TableType.Grouppages:
                    sqlList.Add(GetCreateParamInfo(p + "group_pages", IdColumn + "[code_no] [nvarchar] (100) NULL , [page_name] [nvarchar] (100) NULL , [page_path] [nvarchar] (255) NULL , [group_name] [nvarchar] (100) NULL"));
                    break;
                case TableType.Sys:
                    // The seed row stores UsersAdminHtml, whose input names are nam_ plus a column
                    // name (username, password, nickname, email, grade, enable). Those match
                    // columns created for the user table under TableType.User.
                    sqlList.Add(GetCreateParamInfo(p + "sys", IdColumn + "[str_filter] [ntext] NULL , [new_users] [ntext] NULL , [max_online_count] [int] NULL , [max_online_time] [datetime] NULL , [updated_count] [int] NULL , [updated_time] [datetime] NULL , [users_admin_html] [ntext] NULL"));
                    sqlList.Add(GetInsertParamInfo(p + "sys", "str_filter", "", "new_users", "", "max_online_count", 0, "max_online_time", DateTime.Now, "updated_count", 0, "updated_time", DateTime.Now, "users_admin_html", UsersAdminHtml));
                    break;
                case TableType.Article:
                    //模型编号由添加时指定,非自增
                    sqlList.Add(GetCreateParamInfo(p + "sys_model", "[id] [int] NOT NULL , [name] [nvarchar] (50) NULL , [enable] [int] NULL , [article_path] [nvarchar] (255) NULL , [dyn_article_path] [nvarchar] (255) NULL , [article_isedithtml] [int] NULL , [article_ext_nav] [ntext] NULL , [article_search_fields] [nvarchar] (1000) NULL , [article_search_html] [ntext] NULL , [channel_no_list] [nvarchar] (1000) NULL , [is_create_static] [int] NULL , [is_ziphtml] [int] NULL , [arr_str] [ntext] NULL , [article_headcode] [ntext] NULL"));
                    // This repeats the steps of SqlClient_CreateArticleTable(1), creating
                    // article_1 and then adding the page columns. Here the statements join the
                    // shared list instead of running in their own batch, and they carry null
                    // parameters because the SQL holds no placeholders.
                    sqlList.Add(new DbParamInfo(SqlClient_GetCreateArticleTableSql(1), null));
                    foreach (string col in ArticlePageColumns)
                        sqlList.Add(new DbParamInfo("ALTER TABLE [" + p + "article_1] ADD " + col + " NULL", null));
                    // The id is inserted explicitly as 1 because sys_model.id is not an identity
                    // column, and it matches the article_1 table created just above. The path
                    // values keep a {0} placeholder.
                    sqlList.Add(GetInsertParamInfo(p + "sys_model", "id", 1, "name", "文章", "enable", 1, "article_path", "/detail-{0}.aspx", "dyn_article_path", "/detail-{0}.aspx",
                        "article_isedithtml", 0, "article_ext_nav", "", "article_search_fields", "", "article_search_html", "", "channel_no_list", "", "is_create_static", 1, "is_ziphtml", 0, "arr_str", "", "article_headcode", ""));
                    break;
                case TableType.Category:
                    // no_list, no_list_len, parent_id and has_sub are plain columns. Nothing here
                    // fills them.
                    sqlList.Add(GetCreateParamInfo(p + "category", IdColumn + NoColumn + "[name] [nvarchar] (100) NULL , [no_list] [nvarchar] (500) NULL , [parent_id] [int] NULL , [no_list_len] [int] NULL , [has_sub] [int] NULL , [order] [int] NULL , [h_value] [nvarchar] (255) NULL , [is_h_value] [int] NULL"));
                    break;
                case TableType.Channel:
                    sqlList.Add(GetCreateParamInfo(p + "channel", IdColumn + NoColumn + "[title] [nvarchar] (100) NULL , [url] [nvarchar] (255) NULL , [parent_id] [int] NULL , [no_list] [nvarchar] (500) NULL , [no_list_len] [int] NULL , [has_sub] [int] NULL , [order] [int] NULL , [tag] [nvarchar] (100) NULL , [sys_model_id] [int] NULL , [is_create_static] [int] NULL , [is_front_show] [int] NULL , [is_single] [int] NULL , [is_ziphtml] [int] NULL , [keyhtml] [ntext] NULL , [keylist] [ntext] NULL , [keywords] [nvarchar] (255) NULL , [description] [nvarchar] (500) NULL , [content] [ntext] NULL"));
                    // The templet table is created in the same case as channel, so the three
                    // default template rows below always come with a channel table. Each row uses
                    // channel_id 1.
                    sqlList.Add(GetCreateParamInfo(p + "templet", IdColumn + NoColumn + "[channel_id] [int] NULL , [type] [int] NULL , [enable] [int] NULL , [description] [nvarchar] (255) NULL , [file_path] [nvarchar] (255) NULL , [file_create_path] [nvarchar] (255) NULL , [file_name] [nvarchar] (100) NULL , [file_ext_name] [nvarchar] (20) NULL , [has_site_map] [int] NULL , [order] [int] NULL"));
                    //默认风格的首页、列表页、内容页模板(栏目1；内容模板编号为 类型-栏目Id)
                    string[][] templets = { new string[] { "1", "首页", "index", "/html/a/", "index" }, new string[] { "2", "列表页", "list", "/list/", "list" }, new string[] { "3", "内容页", "show", "/html/", "{0}" } };
                    // Each array holds type, description, template base name, create path and file
                    // name in that order. For "2" this gives type 2, file_path
                    // "/templets/{tmp:templetdir}/list.aspx", file_create_path "/list/" and
                    // file_name "list".
                    foreach (string[] tpl in templets)
                    {
                        // Only the content template (type "3") gets the fixed no "3-1"; the other
                        // two take a generated value from SysManager.GetNoString.
                        sqlList.Add(GetInsertParamInfo(p + "templet", "no", tpl[0] == "3" ? "3-1" : SysManager.GetNoString(), "channel_id", 1, "type", int.Parse(tpl[0]), "enable", 1, "description", tpl[1],
                            "file_path", "/templets/{tmp:templetdir}/" + tpl[2] + ".aspx", "file_create_path", tpl[3], "file_name", tpl[4], "file_ext_name", ".html", "has_site_map", 1, "order", 0));
                    }
                    break;
                case TableType.Field:
                    // The field table and its search counterpart are created together, so both
                    // exist whenever Field is requested. Neither gets seed rows.
                    sqlList.Add(GetCreateParamInfo(p + "field", IdColumn + "[sys_model_id] [int] NULL , [title] [nvarchar] (100) NULL , [column] [nvarchar] (50) NULL , [column_index] [nvarchar] (100) NULL , [column_type] [nvarchar] (20) NULL , [html_type] [nvarchar] (20) NULL , [html_depth] [nvarchar] (255) NULL , [default_value] [nvarchar] (255) NULL , [category_no_list] [nvarchar] (500) NULL , [is_sub_category] [int] NULL , [order] [int] NULL , [length] [int] NULL , [message] [nvarchar] (255) NULL , [list_value] [ntext] NULL"));
                    sqlList.Add(GetCreateParamInfo(p + "field_search", IdColumn + "[sys_model_id] [int] NULL , [column] [nvarchar] (50) NULL , [column_index] [nvarchar] (100) NULL , [title] [nvarchar] (100) NULL , [type] [nvarchar] (20) NULL , [type_text] [nvarchar] (100) NULL , [symbol] [nvarchar] (20) NULL , [symbol_text] [nvarchar] (100) NULL , [default_value] [nvarchar] (255) NULL , [category_no_list] [nvarchar] (500) NULL , [is_sub_category] [int] NULL"));
                    break;
                case TableType.Comment:
                    // Comments carry sys_model_id, channel_id and article_id as plain int columns.
                    // No foreign keys are created for them.
                    sqlList.Add(GetCreateParamInfo(p + "comment", IdColumn + "[sys_model_id] [int] NULL , [channel_id] [int] NULL , [article_id] [int] NULL , [username] [nvarchar] (50) NULL , [ip] [nvarchar] (50) NULL , [address] [nvarchar] (100) NULL , [title] [nvarchar] (255) NULL , [content] [ntext] NULL , [locked] [int] NULL , [addtime] [datetime] NULL , [tip] [int] NULL , [layer] [int] NULL"));
                    break;
                case TableType.Feedback:
                    // addtime defaults to getdate(), so an insert that leaves it out still gets
                    // the server time.
                    sqlList.Add(GetCreateParamInfo(p + "feedback", IdColumn + "[sys_model_id] [int] NULL , [username] [nvarchar] (50) NULL , [ip] [nvarchar] (50) NULL , [locked] [int] NULL , [title] [nvarchar] (255) NULL , [content] [ntext] NULL , [reply] [ntext] NULL , [addtime] [datetime] NULL DEFAULT (getdate()) , [contacts] [nvarchar] (255) NULL"));
                    break;
                case TableType.Ad:
                    // The [no] column comes from NoColumn, which places it right after [id].
                    sqlList.Add(GetCreateParamInfo(p + "ad", IdColumn + NoColumn + "[class_id] [int] NULL , [type] [int] NULL , [target_url] [nvarchar] (255) NULL , [description] [nvarchar] (500) NULL , [file_path] [nvarchar] (255) NULL , [width] [int] NULL , [height] [int] NULL , [target_html_id] [nvarchar] (100) NULL , [start_time] [datetime] NULL , [end_time] [datetime] NULL , [disabled] [int] NULL , [code] [ntext] NULL , [order] [int] NULL"));
                    break;
                case TableType.AdClass:
                    // The ad class table holds only id and name. The ad table refers to it through
                    // class_id.
                    sqlList.Add(GetCreateParamInfo(p + "ad_class", IdColumn + "[name] [nvarchar] (100) NULL"));
                    break;
                case TableType.Friendlink:
                    // class_id here likewise points to friendlink_class by convention only. No
                    // constraint links the two tables.
                    sqlList.Add(GetCreateParamInfo(p + "friendlink", IdColumn + "[class_id] [int] NULL , [target_url] [nvarchar] (255) NULL , [description] [nvarchar] (500) NULL , [text] [nvarchar] (100) NULL , [order] [int] NULL"));
                    break;
                case TableType.FriendlinkClass:
                    sqlList.Add(GetCreateParamInfo(p + "friendlink_class", IdColumn + "[name] [nvarchar] (100) NULL"));
                    break;
                case TableType.Tables:
                    // The Tables type creates six general-purpose tables in one case and inserts
                    // no seed rows into any of them.
                    sqlList.Add(GetCreateParamInfo(p + "attachment", IdColumn + "[title] [nvarchar] (255) NULL , [file_path] [nvarchar] (255) NULL , [file_type] [nvarchar] (20) NULL , [file_size] [int] NULL , [grade] [int] NULL , [addtime] [datetime] NULL , [down_count] [int] NULL"));
                    sqlList.Add(GetCreateParamInfo(p + "email_templet", IdColumn + "[tmpname] [nvarchar] (100) NULL , [title] [nvarchar] (255) NULL , [content] [ntext] NULL"));
                    sqlList.Add(GetCreateParamInfo(p + "sms_templet", IdColumn + "[tmpname] [nvarchar] (100) NULL , [mobiles] [nvarchar] (1000) NULL , [content] [ntext] NULL"));
                    sqlList.Add(GetCreateParamInfo(p + "data_form", IdColumn + "[title] [nvarchar] (100) NULL , [table_name] [nvarchar] (100) NULL , [table_id_name] [nvarchar] (50) NULL , [search_fields] [nvarchar] (1000) NULL , [search_html] [ntext] NULL , [ext_nav] [ntext] NULL , [back_html] [ntext] NULL , [operate_fields] [nvarchar] (1000) NULL , [state] [int] NULL , [is_captcha] [int] NULL , [is_logined] [int] NULL , [add_url] [nvarchar] (255) NULL , [upt_url] [nvarchar] (255) NULL , [del_url] [nvarchar] (255) NULL"));
                    sqlList.Add(GetCreateParamInfo(p + "data_label", IdColumn + "[type] [int] NULL , [title] [nvarchar] (100) NULL , [key] [nvarchar] (100) NULL , [value] [ntext] NULL , [depth] [nvarchar] (255) NULL"));
                    //按列顺序插入,列顺序不可变
                    sqlList.Add(GetCreateParamInfo(p + "ip_part", IdColumn + "[ip_start_str] [nvarchar] (50) NULL , [ip_end_str] [nvarchar] (50) NULL , [ip_start] [float] NULL , [ip_end] [float] NULL , [addtime] [datetime] NULL"));
                    break;
                case TableType.User:
                    // Each call creates at most one of the three user tables, chosen by
                    // userTableIndex. Any value other than 1, 2 or 3 adds nothing, so creating all
                    // three needs three CreateTable calls.
                    if (userTableIndex == 1)
                    {
                        //会员表(user.config与site.config所指表名)
                        foreach (string userTableName in new HashSet<string>(new string[] { UserConfig.UsersTableName, WebConfig.UsersTableName }))
                        {
                            // The HashSet drops a duplicate, so when both configs give the same
                            // name the table is created only once. When the names differ, two
                            // tables with identical columns are built. These names get no prefix,
                            // and the key becomes PK_ plus the configured name.
                            sqlList.Add(GetCreateParamInfo(userTableName, IdColumn + "[username] [nvarchar] (50) NOT NULL , [password] [nvarchar] (50) NULL , [pass_code] [nvarchar] (50) NULL , [email] [nvarchar] (100) NULL , [email_code] [nvarchar] (50) NULL , [enable] [int] NULL DEFAULT (1) , [grade] [int] NULL DEFAULT (3) , [nickname] [nvarchar] (50) NULL , [loginedfrom] [nvarchar] (50) NULL , [last_ip] [nvarchar] (50) NULL , [login_time] [datetime] NULL , [create_time] [datetime] NULL DEFAULT (getdate()) , [pic] [nvarchar] (255) NULL , [mark] [nvarchar] (500) NULL , [money] [float] NULL DEFAULT (0) , [money_saveon] [float] NULL DEFAULT (0) , [integral] [int] NULL DEFAULT (0) , [medal] [nvarchar] (255) NULL , [topic_count] [int] NULL DEFAULT (0) , [reply_count] [int] NULL DEFAULT (0) , [address] [nvarchar] (255) NULL , [zipcode] [nvarchar] (20) NULL , [mobile] [nvarchar] (50) NULL , [tel] [nvarchar] (50) NULL , [order_contact] [nvarchar] (50) NULL , [order_address] [nvarchar] (255) NULL , [order_zipcode] [nvarchar] (20) NULL , [order_mobile] [nvarchar] (50) NULL , [order_tel] [nvarchar] (50) NULL , [order_remark] [nvarchar] (500) NULL"));
                        }
                    }
                    else if (userTableIndex == 2)
                        sqlList.Add(GetCreateParamInfo(p + "user_log", IdColumn + "[username] [nvarchar] (50) NULL , [action] [nvarchar] (100) NULL , [ipcode] [nvarchar] (50) NULL , [logintime] [datetime] NULL"));
                    else if (userTableIndex == 3)
                        sqlList.Add(GetCreateParamInfo(p + "user_grade", IdColumn + "[grade] [int] NULL , [grade_name] [nvarchar] (50) NULL"));
                    break;
            }
        }

        /// <summary>
        /// Builds two statements in one text and passes null parameters. For table cms_ad_class it
        /// gives CREATE TABLE [dbo].[cms_ad_class] (...) ON [PRIMARY], followed by ALTER TABLE ...
        /// ADD CONSTRAINT [PK_cms_ad_class] PRIMARY KEY CLUSTERED ([id]), so the columns must
        /// include [id].
        /// </summary>
        private static DbParamInfo GetCreateParamInfo(string tableName, string columns)
        {
            return new DbParamInfo("CREATE TABLE [dbo].[" + tableName + "] (\r\n" + columns + "\r\n) ON [PRIMARY]\r\n"
                + "ALTER TABLE [dbo].[" + tableName + "] WITH NOCHECK ADD CONSTRAINT [PK_" + tableName + "] PRIMARY KEY CLUSTERED ([id]) ON [PRIMARY]", null);
        }

        /// <summary>
        /// 插入一行(参数化)，参数为列名、值交替
        /// </summary>
        private static DbParamInfo GetInsertParamInfo(string tableName, params object[] nameValues)
        {
            // Each pair adds ",[name]" to cols and ",@name" to pars, leading comma included, and
            // Substring(1) removes that first comma when the statement is built.
            string cols = "", pars = "";
            // Integer division pairs the arguments, so 14 arguments give 7 parameters and an odd
            // last argument is ignored. With no pairs, cols stays empty and Substring(1) throws
            // ArgumentOutOfRangeException.
            DbParameter[] parms = new DbParameter[nameValues.Length / 2];
            for (int i = 0; i < parms.Length; i++)
            {
                cols += ",[" + nameValues[i * 2] + "]";
                pars += ",@" + nameValues[i * 2];
                // The parameter name is the column name with @ in front, so every column name
                // passed in must also be valid as a parameter name. The value goes in as an
                // object, such as an int, string or DateTime.
                parms[i] = ParamHelper.MakeParam("@" + nameValues[i * 2], nameValues[i * 2 + 1]);
            }
            // For ("t", "a", 1, "b", "x") this gives insert into [t]([a],[b]) values (@a,@b), with
            // @a bound to 1 and @b to "x".
            return new DbParamInfo("insert into [" + tableName + "](" + cols.Substring(1) + ") values (" + pars.Substring(1) + ")", parms);
        }

        /// <summary>
        /// 重设表及SQL
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="idName">主键列名</param>
        /// <returns>返回真或假</returns>
        public static bool ReSetTable(string tabName,string idName)
        {

            // Passes both names straight to DbHelper.ReSetTable and returns its result unchanged.
            return DbHelper.ReSetTable(tabName,idName);                      
        }

        /// <summary>
        /// 删除表(SqlClient)
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <returns></returns>
        public static bool SqlClient_DropTable(string tabName)
        {
            // The list holds a single statement from SqlClient_GetDropTableSql, which already
            // includes the existence check.
            List<string> sqlList = new List<string>();
            sqlList.Add(SqlClient_GetDropTableSql(tabName));
            string errorInfo = "";
            // This needs a positive count as well, so it can report false even when the guarded
            // drop had nothing to remove.
            return DbHelper.ExecuteSqlTran(sqlList, out errorInfo) > 0 && errorInfo == "";
        }

        /// <summary>
        /// 修改表结构(创建字段)
        /// </summary>
        /// <param name="ftype">操作类型</param>
        /// <param name="field">表字段信息</param>
        /// <returns></returns>
        [Obsolete]
        public static bool SqlClient_ModifyTable(Type_FieldAction ftype, FieldInfo field)
        {
            // success only becomes true once a statement has been sent; it stays false for an
            // unknown action.
            bool success = false;
            string sqlStrTemplete, sqlString;

            //SQL Template
            sqlStrTemplete = "ALTER TABLE [" + (Article.GetTableName(field.sys_model_id) ?? "").Replace("]", "]]") + "] {0} ["
             + (field.column ?? "").Replace("]", "]]").Replace("{", "{{").Replace("}", "}}") + "] {1} ";
            // The template holds {0} for the action word and {1} for the type text. Braces in the
            // column name were doubled so the string.Format call in the action switch turns them
            // back into literal characters: column a}b becomes [a}}b] in the template and [a}b] in
            // the final SQL.
            sqlString = "";

            //数据类型
            switch (field.column_type)
            {
                // Length selects the SQL type. 0 gives ntext and any other value gives nvarchar of
                // that length, so 50 gives nvarchar (50).
                case "string":
                    if (field.length == 0)
                        sqlString = "[ntext] COLLATE Chinese_PRC_CI_AS NULL";
                    else
                        sqlString = "[nvarchar] (" + field.length.ToString() + ") COLLATE Chinese_PRC_CI_AS NULL";
                    break;
                case "integer":
                    // Length works as a type code here, not a width: 0 is bit, 1 tinyint, 2
                    // smallint, 3 decimal, and anything else is int.
                    if (field.length == 0)
                        sqlString = "[bit] NULL";
                    else
                    {
                        if (field.length == 1)
                            sqlString = "[tinyint] NULL";
                        else if (field.length == 2)
                            sqlString = "[smallint] NULL";
                        else if (field.length == 3)
                            sqlString = "[decimal] NULL";
                        else
                            sqlString = "[int] NULL";
                    }
                    break;
                case "datetime":
                    // 0 gives datetime and any other length gives smalldatetime.
                    if (field.length == 0)
                        sqlString = "[datetime] NULL";
                    else
                        sqlString = "[smalldatetime] NULL";
                    break;
                // For an unknown column_type the type text stays empty, so Create and Alter
                // produce a statement with no data type.
                default:
                    break;
            }

            // The action picks the keyword for {0}. ADD and ALTER COLUMN both use the type text
            // built above, while DROP COLUMN ignores it.
            switch (ftype)
            {
                case Type_FieldAction.add:
                    // For table T, column price, type "integer" and length 2 this gives ALTER
                    // TABLE [T] ADD [price] [smallint] NULL.
                    sqlStrTemplete = string.Format(sqlStrTemplete, "ADD", sqlString);
                    break;
                case Type_FieldAction.update:
                    // The same type text is reused, so changing a string column from length 0 to
                    // 100 sends ALTER COLUMN [x] [nvarchar] (100) COLLATE Chinese_PRC_CI_AS NULL.
                    sqlStrTemplete = string.Format(sqlStrTemplete, "ALTER COLUMN", sqlString);
                    break;
                case Type_FieldAction.delete:
                    // Dropping a column needs no type, so {1} is filled with an empty string.
                    sqlStrTemplete = string.Format(sqlStrTemplete, "DROP COLUMN", "");
                    break;
                default:
                    // An unknown action clears the template, so no SQL is run and the method
                    // returns false.
                    sqlStrTemplete = "";
                    break;
            }
            // Success means only that the statement was sent. The row count from ExecuteSql is not
            // checked.
            if (sqlStrTemplete != "")
            {
                // The count returned by ExecuteSql is discarded here.
                DbHelper.ExecuteSql(sqlStrTemplete);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// 获取数据库里用户表名及列名
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string[]> GetShemaTables()
        {
            // Keys are table names and values are that table's column names, in the order the
            // schema source returns them. If no tables are found the dictionary stays empty.
            Dictionary<string, string[]> tableColumnDict = new Dictionary<string, string[]>();
            DataTable dtTable = null;
            // These are shared by all three branches. Each branch sets them again before reading
            // them.
            int idTableName = 0, rowTabCount = 0;
            // The two provider names get their own schema readers. Any other DbType value falls to
            // the default branch, which queries SysObjects through DbHelper.
            switch (IConfig.DbType)
            {
                case "System.Data.OleDb":
                    // This branch opens its own connection from IConfig.ConnectionString and
                    // closes and disposes it after the last table is read.
                    System.Data.OleDb.OleDbConnection conn =
                        new System.Data.OleDb.OleDbConnection();
                    conn.ConnectionString = IConfig.ConnectionString;
                    conn.Open();
                    // The fourth restriction filters on table type "TABLE", which limits the list
                    // to user tables.
                    dtTable = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables,
                        new object[] { null, null, null, "TABLE" });

                    // The column index is looked up once so each row can be read by position.
                    idTableName = dtTable.Columns.IndexOf("TABLE_NAME");
                    rowTabCount = dtTable.Rows.Count;
                    for (int idRowTab = 0; idRowTab < rowTabCount; idRowTab++)
                    {
                        DataRow rowTab = dtTable.Rows[idRowTab];
                        string tableName = rowTab.ItemArray.GetValue(idTableName).ToString();
                        // The third restriction is the table name, so this call returns only that
                        // table's columns. It means one schema query per table.
                        DataTable dtColumns = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns,
                            new object[] { null, null, tableName, null });
                        int rowColumnCount = dtColumns.Rows.Count;
                        string[] columns = new string[rowColumnCount];
                        int idColumnName = dtColumns.Columns.IndexOf("COLUMN_NAME");
                        for (int idRowColumn = 0; idRowColumn < rowColumnCount; idRowColumn++)
                        {
                            DataRow rowColumn = dtColumns.Rows[idRowColumn];
                            columns[idRowColumn] = rowColumn.ItemArray.GetValue(idColumnName).ToString();
                        }
                        // Dictionary.Add throws if the same table name appears twice, for example
                        // in two schemas.
                        tableColumnDict.Add(tableName, columns);
                    }
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                    break;
                case "System.Data.SqlClient":
                    DbConnection sqlConn =
                        DbProviderFactories.GetFactory("System.Data.SqlClient").CreateConnection();
                    sqlConn.ConnectionString = IConfig.ConnectionString;
                    sqlConn.Open();
                    // Unlike the OleDb branch, no table-type restriction is passed, so every row
                    // of the Tables collection is used.
                    dtTable = sqlConn.GetSchema("Tables");

                    //获取数据库表可以放在连结打开或关闭外面
                    DataTable sqlDtColumn = sqlConn.GetSchema("Columns");
                    // All columns in the database are fetched once and then filtered per table in
                    // memory with Select. The OleDb branch instead runs one schema query per
                    // table.
                    int idxCOLUMN_NAME = sqlDtColumn.Columns.IndexOf("COLUMN_NAME");
                    idTableName = dtTable.Columns.IndexOf("TABLE_NAME");
                    rowTabCount = dtTable.Rows.Count;
                    for (int idRowTab = 0; idRowTab < rowTabCount; idRowTab++)
                    {
                        DataRow rowTab = dtTable.Rows[idRowTab];
                        string tableName = rowTab.ItemArray.GetValue(idTableName).ToString();

                        // DataTable.Select takes a filter expression, so single quotes in the name
                        // are doubled to keep the string literal closed.
                        DataRow[] columnRow = sqlDtColumn.Select("TABLE_NAME='" + tableName.Replace("'", "''") + "'");

                        int rowColumnCount = columnRow.Length;
                        string[] columns = new string[rowColumnCount];
                        for (int idRowColumn = 0; idRowColumn < rowColumnCount; idRowColumn++)
                        {
                            DataRow rowColumn = columnRow[idRowColumn];
                            columns[idRowColumn] = rowColumn.ItemArray.GetValue(idxCOLUMN_NAME).ToString();
                        }
                        tableColumnDict.Add(tableName, columns);
                    }
                    sqlConn.Close();
                    sqlConn.Dispose();
                    sqlConn = null;
                    break;
                default:
                    // XType 'U' selects user tables. The database name is taken from configuration
                    // and joined into the query as it stands.
                    string sqlTable = "SELECT Name FROM " + IConfig.DbName + "..SysObjects Where XType='U' ORDER BY Name ";

                    // This branch uses DbHelper's configured connection and opens none itself.
                    // Results come back sorted by name.
                    dtTable = DbHelper.GetDataTable(sqlTable);
                    rowTabCount = dtTable.Rows.Count;
                    for (int idRowTab = 0; idRowTab < rowTabCount; idRowTab++)
                    {

                        string tableName = dtTable.Rows[idRowTab]["Name"].ToString();
                        // Quotes are doubled because the name sits inside a string literal passed
                        // to Object_Id.
                        string sqlColumn = "SELECT Name FROM SysColumns WHERE id=Object_Id('" + tableName.Replace("'", "''") + "')";
                        // Each table costs one more query, and column names are read by the Name
                        // field of SysColumns.
                        DataTable dtColumns = DbHelper.GetDataTable(sqlColumn);
                        int rowColumnCount = dtColumns.Rows.Count;
                        string[] columns = new string[rowColumnCount];
                        for (int idRowColumn = 0; idRowColumn < rowColumnCount; idRowColumn++)
                        {
                            columns[idRowColumn] = dtColumns.Rows[idRowColumn]["Name"].ToString();
                        }
                        tableColumnDict.Add(tableName, columns);
                    }
                    break;
            }

            return tableColumnDict;
        }

        /// <summary>
        /// Builds a DbInfo from the given provider type and connection string, so the statement
        /// runs through the Complex DbHelper against that connection rather than the configured
        /// one.
        /// </summary>
        [Obsolete]
        public static int ExecuteSql(string dbType, string dbConstring, string sqlString)
        {
            DbInfo info = new DbInfo(dbType, dbConstring);

            return QuareNor.Database.Common.Complex.DbHelper.ExecuteSql(info, sqlString);
        }

        /// <summary>
        /// This uses the same success rule as SqlClient_CreateArticleTable, a positive count and
        /// empty error text.
        /// </summary>
        [Obsolete]
        public static bool SqlClient_ExecuteSqlList(List<string> sqlList)
        {
            string errorInfo = "";
            return DbHelper.ExecuteSqlTran(sqlList,out errorInfo)>0 && errorInfo =="";

      
        }
        /// <summary>
        /// The table has ten base columns, and ArticlePageColumns adds five more after creation.
        /// [no] has a unique index, so every article row needs a distinct no, and commend, stick
        /// and publish are NOT NULL bits with no default, so inserts must supply them. The index
        /// names carry only the prefix, which SQL Server allows because index names only need to be
        /// unique within one table.
        /// </summary>
        [Obsolete]
        private static string SqlClient_GetCreateArticleTableSql(int sysModelId)
        {
            // The table name is the prefix plus "article_" plus the model id. With prefix "cms_"
            // and id 3 this gives cms_article_3. The primary key name follows the same pattern.
            return @"CREATE TABLE [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"] (
	                    [id] [int] IDENTITY (1, 1) NOT NULL ,
	                    [no] [nvarchar] (50) COLLATE Chinese_PRC_CI_AS NOT NULL ,
	                    [title] [nvarchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
                        [channel_id] [int] NOT NULL ,
	                    [contents] [ntext] COLLATE Chinese_PRC_CI_AS NULL ,
	                    [templetfile] [nvarchar] (150) COLLATE Chinese_PRC_CI_AS NULL ,
	                    [commend] [bit] NOT NULL ,
	                    [stick] [bit] NOT NULL ,
	                    [publish] [bit] NOT NULL ,
	                    [addtime] [smalldatetime] NULL 
                    ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                    ALTER TABLE [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"] WITH NOCHECK ADD 
	                    CONSTRAINT [PK_" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"] PRIMARY KEY  CLUSTERED 
	                    (
		                    [id]
	                    )  ON [PRIMARY] 
                     CREATE  UNIQUE  INDEX [" + SiteConfig.TablePrefix + @"weiyi] ON [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"]([no]) ON [PRIMARY]
                     CREATE  INDEX [" + SiteConfig.TablePrefix + @"suoyin] ON [dbo].[" + SiteConfig.TablePrefix + @"article_" + sysModelId + @"]([title], [no], [channel_id]) ON [PRIMARY]";
        }

        [Obsolete]
        private static string SqlClient_GetDropTableSql(string tableName)
        {
            // Brackets are escaped first because the bracketed name is then also embedded in the
            // N'' literal. In that literal quotes are doubled as well, so a]b'c becomes [a]]b'c]
            // in the drop and [a]]b''c] inside the literal.
            string safeName = (tableName ?? "").Replace("]", "]]");
            // The existence check on a user table lets the drop run without error when the table
            // is absent.
            return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + safeName.Replace("'", "''") + "]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)\r\n                    drop table [dbo].[" + safeName + "]";
        }

        [Obsolete]
        private static string SqlClient_GetDeleteTableSql(string tableName)
        {
            // The name is escaped the same way as in SqlClient_GetDropTableSql: brackets are
            // doubled first, then quotes are doubled only inside the N'' literal.
            string safeName = (tableName ?? "").Replace("]", "]]");
            // This removes all rows but keeps the table and its structure, unlike the drop above.
            return @"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[" + safeName.Replace("'", "''") + "]') and OBJECTPROPERTY(id, N'IsUserTable') = 1)\r\n                    delete from [dbo].[" + safeName + "]";
        }
    }
}
