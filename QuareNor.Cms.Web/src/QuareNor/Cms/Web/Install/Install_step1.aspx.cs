/*
 * First install step. It writes the site configuration, then creates the database, and reports the
 * result in labState. Button1_Click runs CreateConfig first and runs CreateDatabase only when that
 * returned an empty string, so the database is never built before the configuration is written.
 * Both helpers return an empty string on success or a message otherwise. They also catch
 * exceptions into their messages, so failures show up as status text. The selected database type
 * drives both steps: Access copies a bundled .mdb template, while SqlServer creates tables through
 * TableHelper.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using QuareNor.Cms.Utility;
using System.Collections.Generic;
using QuareNor.Cms.Custom;
using QuareNor.Common;

namespace QuareNor.Cms.Web.Install
{
    /// <summary>
    /// 步骤1页面后台
    /// </summary>
    public partial class Install_step1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // These defaults are set only on first load, so the user's edits survive
                // postbacks.
                this.txtSiteName.Text = "WelnoVel";
                this.labState.Text = "初始设置...";
            }

        }

        /// <summary>
        /// 创建数据库事件
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            string errMsg = CreateConfig();
            if (errMsg == "") errMsg = CreateDatabase();
            // On success the status gives the installer the initial admin account and asks them to
            // change it after logging in.
            this.labState.Text = errMsg != "" ? errMsg : "安装成功！管理员帐号admin，密码888888，请登录后台修改。";
        }

        /// <summary>
        /// 创建站点配置信息
        /// </summary>
        private string CreateConfig()
        {
            try
            {
                string _dbType = "";//数据箱类型Access或SqlServer
                string connectionstring = "";//连接字符串

                string _folderpath = Server.MapPath("/");

                string _errMsg = "";
                // The database name is required for both types, since it names either the .mdb
                // file or the initial catalog.
                if (this.txtDbName.Text.Trim() == "")
                {
                    _errMsg = "数据库名不能为空！";
                }
                if (_errMsg == "")
                {
                    // The value of the selected option decides the provider. Any value other than
                    // Access or SqlServer is rejected.
                    switch (ddlDbType.Items[ddlDbType.SelectedIndex].Value)
                    {
                        case "Access":
                            _dbType = "System.Data.OleDb";
                            // %RootPath% stays literal in the stored string. The file name comes
                            // from the typed name, so mysite gives App_Data\mysite.mdb, the same
                            // path CreateDatabase copies to.
                            connectionstring = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=%RootPath%\\App_Data\\" + this.txtDbName.Text.Trim() + ".mdb;User ID=;Password=;";
                            break;
                        case "SqlServer":
                            if (this.txtServerName.Text.Trim() == "")
                            {
                                _errMsg = "服务器名或ip不能为空！";
                                // This leaves the switch with _dbType and the connection string
                                // still empty, and the error stops the settings write below.
                                break;
                            }
                            _dbType = "System.Data.SqlClient";
                            // The connection string is built from the textboxes as given, with
                            // pooling turned on.
                            connectionstring = "Data Source=" + this.txtServerName.Text.Trim() + ";User ID=" + this.txtDbUserName.Text.Trim() + ";Password=" + this.txtDbUserPass.Text.Trim() + ";Initial Catalog=" + this.txtDbName.Text.Trim() + ";Pooling=true";
                            break;
                        default:
                            _errMsg = "您未选择数据库！";
                            break;
                    }
                }

                // All settings are written in one Update call, and only when every check passed.
                if (_errMsg == "")
                {
                    NameValue myNameValue = new NameValue("/configs/sitename", this.txtSiteName.Text.Trim());
                    NameValue myNameValue2 = new NameValue("/configs/siteurl", this.txtSiteUrl.Text.Trim());
                    NameValue myNameValue3 = new NameValue("/configs/waterimagepath", "/images/xlogo.png");
                    NameValue myNameValue4 = new NameValue("/configs/logoimagepath", "/images/logo.gif");
                    NameValue myNameValue5 = new NameValue("/configs/db/dbname", this.txtDbName.Text.Trim());
                    NameValue myNameValue6 = new NameValue("/configs/db/dbtype", _dbType);
                    NameValue myNameValue7 = new NameValue("/configs/db/connectionstring", connectionstring);
                    // Access always uses the fixed cms_ prefix, while SqlServer takes the typed
                    // prefix. The users table name below follows the same rule, so prefix qn_
                    // gives qn_user.
                    NameValue myNameValue8 = new NameValue("/configs/db/tableprefix", _dbType == "System.Data.OleDb" ? "cms_" : this.txtDbPrefix.Text.Trim());
                    NameValue myNameValue9 = new NameValue("/configs/db/tablepostfix", "");
                    NameValue myNameValue10 = new NameValue("/configs/uploadpath", "/UploadFiles/");
                    NameValue myNameValue11 = new NameValue("/configs/filepathlist", "templets,js,images,css,html");
                    NameValue myNameValue12 = new NameValue("/configs/indexpath", "/html/a/index.html");
                    NameValue myNameValue13 = new NameValue("/configs/sessionadminer", "QuareNor.adminer");
                    NameValue myNameValue14 = new NameValue("/configs/sessionuser", "QuareNor_User");//会员页、论坛、商城读此会话名
                    NameValue myNameValue15 = new NameValue("/configs/sessioncode", "QuareNor.Code");
                    NameValue myNameValue16 = new NameValue("/configs/users/tablename", (_dbType == "System.Data.OleDb" ? "cms_" : this.txtDbPrefix.Text.Trim()) + "user");
                    _errMsg = WebSeting.Update(new NameValue[]
                    {
                        myNameValue, 
                        myNameValue2, 
                        myNameValue3, 
                        myNameValue4, 
                        myNameValue5, 
                        myNameValue6, 
                        myNameValue7, 
                        myNameValue8, 
                        myNameValue9,
                        myNameValue10,
                        myNameValue11,
                        myNameValue12,
                        myNameValue13,
                        myNameValue14,
                        myNameValue15,
                        myNameValue16
                    });
                }
                // An empty string means the settings were written.
                return _errMsg;
            }
            catch (Exception ex)
            {
                // Any exception, such as from MapPath or the settings write, becomes the returned
                // message.
                return ex.Message;
            }
        }

        /// <summary>
        /// 创建数据库
        /// </summary>
        private string CreateDatabase()
        {
            try
            {
                // This switches on the same selection CreateConfig used, so both steps agree on
                // the database type.
                switch (ddlDbType.Items[ddlDbType.SelectedIndex].Value)
                {
                    case "Access":
                        string destFileName = this.txtDbName.Text.Trim();
                        string _folderpath = Server.MapPath("/");
                        
                        // The template's own file name is refused as a database name.
                        if (destFileName != "site.mdbbak")
                        {
                            if (destFileName != "")
                            {
                                string sourceFileName = _folderpath + "App_Data\\site.mdbbak";
                                // The overwrite flag is true, so a file with the chosen name is
                                // replaced by the template, and rerunning the step resets that
                                // database.
                                File.Copy(sourceFileName, _folderpath + "App_Data\\" + destFileName + ".mdb", true);
                                return "";
                            }
                            return "数据库名不能为空！";
                        }
                        return "您不能使用这样的名称！";
                    case "SqlServer":
                        {
                            // Table types are handed to TableHelper in the order they are added.
                            List<TableType> typeList = new List<TableType>();
                            typeList.Add(TableType.Adminer);//初始化数据库表

                            typeList.Add(TableType.Category);//初始化数据库表
                            typeList.Add(TableType.Channel);//初始化数据库表
                            typeList.Add(TableType.Article);//初始化数据库表
                            typeList.Add(TableType.Sys);

                            typeList.Add(TableType.Groupadmin);
                            typeList.Add(TableType.Grouppages);

                            #region 附加表

                            typeList.Add(TableType.Ad);//初始化数据库表
                            typeList.Add(TableType.AdClass);
                            typeList.Add(TableType.Comment);
                            typeList.Add(TableType.Feedback);
                            typeList.Add(TableType.Friendlink);
                            typeList.Add(TableType.FriendlinkClass);
                            typeList.Add(TableType.Tables);
                            
                            #endregion
                            
                            typeList.Add(TableType.Field);
                                

                            #region 用户管理
                            
                            // The first call creates the shared tables. The later calls each
                            // create a User table, with a different first argument each time.
                            bool flag = TableHelper.CreateTable(0, typeList);//执行，建立表
                            
                            typeList.Clear();
                            typeList.Add(TableType.User);//初始化数据库表
                            // &= always evaluates its right side, so every CreateTable call runs
                            // even after an earlier one fails. flag ends true only if all four
                            // calls succeeded.
                            flag &= TableHelper.CreateTable(1, typeList);//执行，建立用户管理表

                            typeList.Clear();
                            typeList.Add(TableType.User);//初始化数据库表
                            flag &= TableHelper.CreateTable(2, typeList);//执行，建立用户管理表

                            typeList.Clear();
                            typeList.Add(TableType.User);//初始化数据库表
                            flag &= TableHelper.CreateTable(3, typeList);//执行，建立用户管理表

                            #endregion
                            
                            string errMsg2;
                        
                            if (flag)
                            {
                                errMsg2 = "";
                            }
                            else
                            {
                                errMsg2 = "数据库创建失败！";
                            }
                            return errMsg2;
                        }
                    default:
                        return "您未选择数据库！";
                }
            }
            catch (Exception ex)
            {
                // Exceptions become the status text, as they do in CreateConfig.
                return ex.Message;
            }
        }
    }
}
