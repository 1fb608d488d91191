/*
 * Holds site settings read from site.config in static fields, exposed through read-only static
 * properties. The static constructor runs on first use of any static member and calls InitConfigs.
 * InitConfigs picks the config directory (Xml_Data under the site root, unless IConfig._configpath
 * is already set), loads the XML and passes it to InitConfig. InitConfig assigns every field in
 * sequence and also fills IConfig's database name, type and connection string; the connection
 * string gets placeholder substitution and decryption of #-wrapped parts. GetPropertyValue reads
 * any public static property by name as a string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Web;
using System.Reflection;
using System.Text.RegularExpressions;
using QuareNor.Safe;
using QuareNor.Common;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 网站配置文件操作,site.config配置文件
    /// </summary>
    public partial class SiteConfig : IConfig
    {
        /// <summary>
        /// Fixed constants. configfilename is joined to IConfig.ConfigPath whenever the file is
        /// loaded.
        /// </summary>
        public const string Version = "5.0";
        public const string Veryear = "2014";
        public const string configfilename = "site.config";

        /// <summary>
        /// Set only by InitConfig: true when db/dbtype is exactly "System.Data.OleDb" after
        /// trimming, compared case-sensitively.
        /// </summary>
        static bool _isaccess = false;
        /// <summary>
        /// 是否基于Access数据库
        /// </summary>
        public static bool IsAccess
        {
            get
            {
                return _isaccess;
            }
        }

        /// <summary>
        /// Set only by InitConfig: true when db/dbtype is exactly "MySql.Data.MySqlClient" after
        /// trimming, compared case-sensitively.
        /// </summary>
        static bool _ismysql = false;
        /// <summary>
        /// 是否基于Mysql数据库
        /// </summary>
        public static bool IsMysql
        {
            get
            {
                return _ismysql;
            }
        }

        /// <summary>
        /// Cached on first read, which needs HttpContext.Current at that moment; without it the
        /// getter throws NullReferenceException. Concurrent first reads may each compute the path,
        /// and each stores the same value.
        /// </summary>
        static string _rootpath = null;
        /// <summary>
        /// 程序根目录路径
        /// </summary>
        public static string RootPath
        {
            get
            {
                if (_rootpath == null)
                {
                    // MapPath("~/") gives the physical site root. InitConfigs and the %RootPath%
                    // substitution append text to it directly.
                    _rootpath = HttpContext.Current.Server.MapPath("~/");
                }
                return _rootpath;
            }
        }

        static string _admininterfacekey = null;
        /// <summary>
        /// 管理接口KEY[如:Admin]（虚拟目录）
        /// </summary>
        public static string AdminInterfaceKey
        {
            get
            {
                return _admininterfacekey;
            }
        }

        static string _sitename = null;
        /// <summary>
        /// 站点名称
        /// </summary>
        public static string SiteName
        {
            get
            {
                return _sitename;
            }
        }

        /// <summary>
        /// Lowercased by InitConfig before it is stored.
        /// </summary>
        static string _siteurl = null;
        /// <summary>
        /// 站点域名[http://带下划线]
        /// </summary>
        public static string SiteUrl
        {
            get
            {
                return _siteurl;
            }
        }

        /// <summary>
        /// Derived from SiteUrl by InitConfig rather than read from an element of its own.
        /// </summary>
        static string _domain = null;
        /// <summary>
        /// 站点根域名或IP地址（http://下部分内容）
        /// </summary>
        public static string DoMain
        {
            get
            {
                return _domain;
            }
        }

        static string _sitetitle = null;
        /// <summary>
        /// 站点标题
        /// </summary>
        public static string SiteTitle
        {
            get
            {
                return _sitetitle;
            }
        }

        static string _sitekeywords = null;
        /// <summary>
        /// 站点关键字
        /// </summary>
        public static string SiteKeywords
        {
            get
            {
                return _sitekeywords;
            }
        }

        static string _sitedescription = null;
        /// <summary>
        /// 站点描述
        /// </summary>
        public static string SiteDescription
        {
            get
            {
                return _sitedescription;
            }
        }

        static string _siteencoding = null;
        /// <summary>
        /// 网站编码(gb2312/utf-8)
        /// </summary>
        public static string SiteEncoding
        {
            get
            {
                return _siteencoding;
            }
        }

        static string _totalcode = null;
        /// <summary>
        /// 网站统计代码（字符串）
        /// </summary>
        public static string TotalCode
        {
            get
            {
                return _totalcode;
            }
        }

        static string _recordnumber = null;
        /// <summary>
        /// 备案号（字符串）
        /// </summary>
        public static string RecordNumber
        {
            get
            {
                return _recordnumber;
            }
        }

        static string _waterimagepath = null;
        /// <summary>
        /// 水印图片路径
        /// </summary>
        public static string WaterImagePath
        {
            get
            {
                return _waterimagepath;
            }
        }

        static string _watertxt = null;
        /// <summary>
        /// 水印文字
        /// </summary>
        public static string WaterTxt
        {
            get
            {
                return _watertxt;
            }
        }

        static string _watertype = null;
        /// <summary>
        /// 水印类型
        /// </summary>
        public static string WaterType
        {
            get
            {
                return _watertype;
            }
        }

        static string _waterstatus = null;
        /// <summary>
        /// 水印状态
        /// </summary>
        public static string WaterStatus
        {
            get
            {
                return _waterstatus;
            }
        }

        static string _waterdefault = null;
        /// <summary>
        /// 默认状态
        /// </summary>
        public static string WaterDefault
        {
            get
            {
                return _waterdefault;
            }
        }

        static string _waterquality = null;
        /// <summary>
        /// 水印品质
        /// </summary>
        public static string WaterQuality
        {
            get
            {
                return _waterquality;
            }
        }

        static string _watertrans = null;
        /// <summary>
        /// 水印透明度
        /// </summary>
        public static string WaterTrans
        {
            get
            {
                return _watertrans;
            }
        }

        static string _thumbnaildefault = null;
        /// <summary>
        /// 默认图片
        /// </summary>
        public static string ThumbnailDefault
        {
            get
            {
                return _thumbnaildefault;
            }
        }

        static string _thumbnailsize = null;
        /// <summary>
        /// 默认图片大小
        /// </summary>
        public static string ThumbnailSize
        {
            get
            {
                return _thumbnailsize;
            }
        }

        static string _logoimagepath = null;
        /// <summary>
        /// LOGO图片路径
        /// </summary>
        public static string LogoImagePath
        {
            get
            {
                return _logoimagepath;
            }
        }

        static string _adminpath = null;
        /// <summary>
        /// 后台目录
        /// </summary>
        public static string AdminPath
        {
            get
            {
                return _adminpath;
            }
        }

        static string _uploadimgpath = null;
        /// <summary>
        /// 上传图片目录
        /// </summary>
        public static string UploadImgPath
        {
            get
            {
                return _uploadimgpath;
            }
        }

        static string _uploadfilepath = null;
        /// <summary>
        /// 上传文件目录地址
        /// </summary>
        public static string UploadFilePath
        {
            get
            {
                return _uploadfilepath;
            }
        }

        /// <summary>
        /// Stored as "|" + configured list + "|", so every entry, including the first and last,
        /// sits between two bars.
        /// </summary>
        static string _uploadfiletype = null;
        /// <summary>
        /// 上传文件格式
        /// </summary>
        public static string UploadFileType
        {
            get
            {
                return _uploadfiletype;
            }
        }

        /// <summary>
        /// Both upload sizes come from int.Parse. Non-numeric text throws and ends the load,
        /// leaving 0 here and the initial values in the fields after it.
        /// </summary>
        static int _uploadfilesize;
        /// <summary>
        /// 上传文件大小
        /// </summary>
        public static int UploadFileSize
        {
            get
            {
                return _uploadfilesize;
            }
        }

        static int _uploadimagesize;
        /// <summary>
        /// 上传图片大小
        /// </summary>
        public static int UploadImageSize
        {
            get
            {
                return _uploadimagesize;
            }
        }

        static string _tableprefix = null;
        /// <summary>
        /// 数据表名称前缀
        /// </summary>
        public static string TablePrefix
        {
            get
            {
                return _tableprefix;
            }
        }

        static string _templetdir = null;
        /// <summary>
        /// 模板目录
        /// </summary>
        public static string TempletDir
        {
            get
            {
                return _templetdir;
            }
        }

        static string _editfiletype = null;
        /// <summary>
        /// 允许编辑的文件类型
        /// </summary>
        public static string EditFileType
        {
            get
            {
                return _editfiletype;
            }
        }

        static string _traitstr = null;
        /// <summary>
        /// 特征字符串
        /// </summary>
        public static string TraitStr
        {
            get
            {
                return _traitstr;
            }
        }

        static string _emails_serviceport = null;
        /// <summary>
        /// 邮件服务端口
        /// </summary>
        public static string EmailsServiceport
        {
            get
            {
                return _emails_serviceport;
            }
        }

        static string _emails_serviceaddress = null;
        /// <summary>
        /// 邮件服务器地址
        /// </summary>
        public static string EmailsServiceaddress
        {
            get
            {
                return _emails_serviceaddress;
            }
        }

        static string _emails_backaddress = null;
        /// <summary>
        /// 邮件返回地址
        /// </summary>
        public static string EmailsBackaddress
        {
            get
            {
                return _emails_backaddress;
            }
        }

        static string _emails_nickname = null;
        /// <summary>
        /// 邮箱昵称
        /// </summary>
        public static string EmailsNickname
        {
            get
            {
                return _emails_nickname;
            }
        }

        static string _emails_account = null;
        /// <summary>
        /// 邮箱帐号
        /// </summary>
        public static string EmailsAccount
        {
            get
            {
                return _emails_account;
            }
        }

        static string _emails_password = null;
        /// <summary>
        /// 邮箱密码
        /// </summary>
        public static string EmailsPassword
        {
            get
            {
                return _emails_password;
            }
        }

        static bool _emails_enablessl;
        /// <summary>
        /// 邮箱是否启用SSL加密连接
        /// </summary>
        public static bool EmailsEnablessl
        {
            get
            {
                return _emails_enablessl;
            }
        }

        static int _ymsms_type;
        /// <summary>
        /// 短信接口类型
        /// </summary>
        public static int YmSmsType
        {
            get
            {
                return _ymsms_type;
            }
        }

        static string _ymsms_account = null;
        /// <summary>
        /// 亿美短信接口帐号
        /// </summary>
        public static string YmSmsAccount
        {
            get
            {
                return _ymsms_account;
            }
        }

        static string _ymsms_password = null;
        /// <summary>
        /// 亿美短信接口密码
        /// </summary>
        public static string YmSmsPassword
        {
            get
            {
                return _ymsms_password;
            }
        }

        static string _errorfilepath = null;
        /// <summary>
        /// 错误日志文件路径
        /// </summary>
        public static string ErrorFilePath
        {
            get
            {
                return _errorfilepath;
            }
        }

        /// <summary>
        /// The initial 5 is kept only if loading stops before razorincludeindex is parsed.
        /// </summary>
        static int _razorincludeindex = 5;
        /// <summary>
        /// RazorEngine引擎引用的目录级数
        /// </summary>
        public static int RazorIncludeIndex
        {
            get
            {
                return _razorincludeindex;
            }
        }

        /// <summary>
        /// Stays null if loading stops before the razornamespace items are read.
        /// </summary>
        static List<string> _razornamespace = null;
        /// <summary>
        /// RazorEngine引擎引用的命名空间
        /// </summary>
        public static List<string> RazorNamespace
        {
            get
            {
                return _razornamespace;
            }
        }

        private static bool _isusemobile;
        /// <summary>
        /// 系统模板是否启用手机模式
        /// </summary>	
        public static bool IsUseMobile
        {
            get
            {
                return _isusemobile;
            }
        }

        static string _indexpath = null;
        /// <summary>
        /// 生成静态文件路径
        /// </summary>
        public static string IndexPath
        {
            get
            {
                return _indexpath;
            }
        }

        /// <summary>
        /// The initial 30 is kept only if loading stops before memorysize is parsed.
        /// </summary>
        static int _memorysize = 30;
        /// <summary>
        /// 内存排版显示时的大小
        /// </summary>
        public static int MemorySize
        {
            get
            {
                return _memorysize;
            }
        }

        static string _state = null;
        /// <summary>
        /// 网站当前状态
        /// </summary>
        public static string State
        {
            get
            {
                return _state;
            }
        }

        static string _siteclosecause = null;
        /// <summary>
        /// 站点关闭原因[字符串]
        /// </summary>
        public static string SiteCloseCause
        {
            get
            {
                return _siteclosecause;
            }
        }

        static string _maplnglat = null;
        /// <summary>
        /// 地图经纬度数组
        /// </summary>
        public static string MapLnglat
        {
            get
            {
                return _maplnglat;
            }
        }

        static bool _loglogin;
        /// <summary>
        /// 是否记录系统用户的重要操作日志
        /// </summary>
        public static bool IsLogLogin
        {
            get
            {
                return _loglogin;
            }
        }

        static bool _logaccess;
        /// <summary>
        /// 是否记录普通用户的重要操作日志
        /// </summary>
        public static bool IsLogAccess
        {
            get
            {
                return _logaccess;
            }
        }

        static bool _logexec;
        /// <summary>
        /// 是否记录系统内部的执行操作日志
        /// </summary>
        public static bool IsLogExec
        {
            get
            {
                return _logexec;
            }
        }

        static bool _iscacheassembly;
        /// <summary>
        /// 是否开启扩展程序集的缓存
        /// </summary>
        public static bool IsCacheAssembly
        {
            get
            {
                return _iscacheassembly;
            }
        }

        /// <summary>
        /// Internal, so it is visible only inside this assembly. GetPropertyValue cannot reach it,
        /// because that method looks up public properties only.
        /// </summary>
        static bool _logdebug_isdebug;
        /// <summary>
        /// 是否开启异常日志调试模式
        /// </summary>
        internal static bool LogDebugIsDebug
        {
            get
            {
                return _logdebug_isdebug;
            }
        }

        /// <summary>
        /// Read from the likename attribute of the logdebug element.
        /// </summary>
        static string _logdebug_likename = null;
        /// <summary>
        /// 异常日志调试模式的IP匹配
        /// </summary>
        internal static string LogDebugLikeName
        {
            get
            {
                return _logdebug_likename;
            }
        }

        /// <summary>
        /// Runs once per app domain, before the first access to any static member. Any exception is
        /// logged through SysManager and not rethrown. Fields assigned before the failure keep
        /// their values, and the later ones keep their initializers. Nothing retries here; only an
        /// explicit InitConfig call reloads.
        /// </summary>
        static SiteConfig()
        {
            try
            {
                InitConfigs();
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(SiteConfig), "site.config加载失败:" + ex.ToString());
            }
        }

        /// <summary>
        /// 保证初始化运行
        /// </summary>
        public static void Init()
        {
        }

        static void InitConfigs()
        {
            // Only the first load chooses the default directory; a path already in
            // IConfig._configpath wins.
            if (IConfig._configpath == null)
            {
                // Reading RootPath here means the first load needs a live HttpContext unless the
                // path was preset.
                IConfig._configpath = RootPath + @"Xml_Data\";
            }
            XmlDocument xml = new XmlDocument();
            // XmlDocument.Load throws on a missing or malformed file, and the static constructor
            // logs that.
            xml.Load(IConfig.ConfigPath + configfilename);
            InitConfig(xml);
            xml = null;
        }

        /// <summary>
        /// Can be called again from inside the assembly to reload; with null it reads site.config
        /// itself. Every element queried below must exist. A missing one makes SelectSingleNode
        /// return null, and reading its text then throws, leaving the later fields unchanged.
        /// </summary>
        internal static void InitConfig(XmlDocument xml)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(IConfig.ConfigPath + configfilename);
            }

            // Database settings are written into IConfig's shared fields, not into this class's
            // own fields.
            IConfig._dbname = xml.SelectSingleNode("/configs/db/dbname").InnerXml.Trim();
            IConfig._dbtype = xml.SelectSingleNode("/configs/db/dbtype").InnerXml.Trim();
            // InnerXml keeps entity escapes as written (for example "&amp;"), unlike the InnerText
            // reads further down.
            IConfig._connectionstring = xml.SelectSingleNode("/configs/db/connectionstring").InnerXml.Trim();
            // The placeholder is replaced before decryption, so "%RootPath%" appearing in
            // decrypted text stays as it is.
            IConfig._connectionstring = IConfig._connectionstring.Replace("%RootPath%", RootPath);
            // At most one of the two flags is true; any other provider name leaves both false.
            _isaccess = (IConfig._dbtype == "System.Data.OleDb");
            _ismysql = (IConfig._dbtype == "MySql.Data.MySqlClient");
            // Each "#...#" run with no '#' inside is replaced by Encrypter.DESDecrypt of its inner
            // text, with RootPath as the second argument. For example, "Source=#X#" becomes
            // "Source=" followed by the result for "X". Matches are taken from the string as it
            // was before the loop, and Replace changes every copy of the same run at once.
            Regex r = new Regex(@"#[^#]*#");
            foreach (Match m in r.Matches(IConfig._connectionstring))
            {
                // Groups[0] is the whole match including both '#' marks, which is exactly the text
                // that gets replaced.
                string s = m.Groups[0].ToString();
                IConfig._connectionstring = IConfig._connectionstring.Replace(s, Encrypter.DESDecrypt(s.Trim('#'), RootPath));
            }

            _admininterfacekey = xml.SelectSingleNode("/configs/admininterfacekey").InnerXml.Trim();
            _sitename = xml.SelectSingleNode("/configs/sitename").InnerXml.Trim();
            // Lowercased here, so the domain derived from it below is lowercase too.
            _siteurl = xml.SelectSingleNode("/configs/siteurl").InnerXml.Trim().ToLower();
            _domain = _siteurl;
            int indexh = _domain.IndexOf("//");
            if (indexh > 0)
            {
                _domain = _domain.Substring(indexh + 2);
                indexh = _domain.IndexOf('/');
                if (indexh > 0)
                {
                    _domain = _domain.Substring(0, indexh);
                }
                // Utils.IsIP decides; an address it accepts is kept whole. A host without '.',
                // such as "localhost", is unchanged, and a port stays attached to the host.
                if (!Utils.IsIP(_domain))
                {
                    indexh = _domain.IndexOf('.');
                    if (indexh > 0)
                    {
                        _domain = _domain.Substring(indexh + 1);
                    }
                }
            }

            _sitetitle = xml.SelectSingleNode("/configs/sitetitle").InnerXml.Trim();
            // These reads use InnerText, which returns the text of CDATA sections and child
            // elements with the tags dropped.
            _sitekeywords = xml.SelectSingleNode("/configs/sitekeywords").InnerText.Trim();
            _sitedescription = xml.SelectSingleNode("/configs/sitedescription").InnerText.Trim();
            _siteencoding = xml.SelectSingleNode("/configs/siteencoding").InnerText.Trim();
            _totalcode = xml.SelectSingleNode("/configs/totalcode").InnerText.Trim();
            _recordnumber = xml.SelectSingleNode("/configs/recordnumber").InnerXml.Trim();
            _waterimagepath = xml.SelectSingleNode("/configs/waterimagepath").InnerXml.Trim();
            _watertxt = xml.SelectSingleNode("/configs/watertxt").InnerXml.Trim();
            _watertype = xml.SelectSingleNode("/configs/watertype").InnerXml.Trim();
            _waterstatus = xml.SelectSingleNode("/configs/waterstatus").InnerXml.Trim();
            _waterdefault = xml.SelectSingleNode("/configs/waterdefault").InnerXml.Trim();
            _waterquality = xml.SelectSingleNode("/configs/waterquality").InnerXml.Trim();
            _watertrans = xml.SelectSingleNode("/configs/watertrans").InnerXml.Trim();
            _thumbnaildefault = xml.SelectSingleNode("/configs/thumbnaildefault").InnerXml.Trim();
            _thumbnailsize = xml.SelectSingleNode("/configs/thumbnailsize").InnerXml.Trim();
            _logoimagepath = xml.SelectSingleNode("/configs/logoimagepath").InnerXml.Trim();
            _adminpath = xml.SelectSingleNode("/configs/adminpath").InnerXml.Trim();
            _uploadimgpath = xml.SelectSingleNode("/configs/uploadimgpath").InnerXml.Trim();
            _uploadfilepath = xml.SelectSingleNode("/configs/uploadfilepath").InnerXml.Trim();
            // Example: "jpg|png" becomes "|jpg|png|".
            _uploadfiletype = "|" + xml.SelectSingleNode("/configs/uploadfiletype").InnerXml.Trim() + "|";
            // int.Parse throws FormatException on empty or non-numeric text, ending the load at
            // this point.
            _uploadfilesize = int.Parse(xml.SelectSingleNode("/configs/uploadfilesize").InnerXml.Trim());
            _uploadimagesize = int.Parse(xml.SelectSingleNode("/configs/uploadimagesize").InnerXml.Trim());
            _tableprefix = xml.SelectSingleNode("/configs/db/tableprefix").InnerXml.Trim();
            _templetdir = xml.SelectSingleNode("/configs/templetdir").InnerXml.Trim();
            _editfiletype = xml.SelectSingleNode("/configs/editfiletype").InnerXml.Trim();
            _traitstr = xml.SelectSingleNode("/configs/traitstr").InnerXml.Trim();

            // 首页静态化配置使用
            _indexpath = xml.SelectSingleNode("/configs/indexpath").InnerXml.Trim();

            // The port is kept as a string and is not checked as a number here.
            _emails_serviceport = xml.SelectSingleNode("/configs/emails/serviceport").InnerXml.Trim();
            _emails_serviceaddress = xml.SelectSingleNode("/configs/emails/serviceaddress").InnerXml.Trim();
            _emails_backaddress = xml.SelectSingleNode("/configs/emails/backaddress").InnerXml.Trim();
            _emails_nickname = xml.SelectSingleNode("/configs/emails/nickname").InnerXml.Trim();
            _emails_account = xml.SelectSingleNode("/configs/emails/account").InnerXml.Trim();
            _emails_password = xml.SelectSingleNode("/configs/emails/password").InnerXml.Trim();
            // Any value other than "false" (trimmed, any case) counts as true, including an empty
            // element. The other flags below follow the same rule.
            _emails_enablessl = (xml.SelectSingleNode("/configs/emails/enablessl").InnerText.Trim().ToLower() != "false");

            // The type is parsed strictly; the account and password after it are kept as trimmed
            // text.
            _ymsms_type = int.Parse(xml.SelectSingleNode("/configs/ymsms/type").InnerText.Trim());
            _ymsms_account = xml.SelectSingleNode("/configs/ymsms/account").InnerText.Trim();
            _ymsms_password = xml.SelectSingleNode("/configs/ymsms/password").InnerText.Trim();

            //异常日志文件存储或显示方案
            _errorfilepath = xml.SelectSingleNode("/configs/errorfilepath").InnerText.Trim();

            //FilesLoader RazorEngine引擎引用的目录级数
            _razorincludeindex = int.Parse(xml.SelectSingleNode("/configs/razorincludeindex").InnerText.Trim());

            //FilesLoader RazorEngine引擎引用的命名空间
            XmlNodeList nodelist = xml.SelectNodes("/configs/razornamespace/item");
            if (nodelist != null)
            {
                // A fresh list is built on each load, so a reload replaces the entries instead of
                // appending. Item text is added untrimmed, in document order.
                _razornamespace = new List<string>();
                foreach (XmlNode node in nodelist)
                {
                    _razornamespace.Add(node.InnerText);
                }
            }


            //系统模板是否启用手机模式
            _isusemobile = (xml.SelectSingleNode("/configs/isusemobile").InnerText.Trim().ToLower() != "false");

            //内存排版显示时的大小
            _memorysize = int.Parse(xml.SelectSingleNode("/configs/memorysize").InnerText.Trim());

            //'系统状态'
            _state = xml.SelectSingleNode("/configs/state").InnerXml.Trim();
            // 站点关闭原因站点关闭原因
            _siteclosecause = xml.SelectSingleNode("/configs/siteclosecause").InnerText.Trim();
            // Kept as one string; it is not split into coordinates here.
            _maplnglat = xml.SelectSingleNode("/configs/maplnglat").InnerText.Trim();
            // logdebug
            _logdebug_isdebug = (xml.SelectSingleNode("/configs/logdebug").InnerText.Trim().ToLower() != "false");
            // The likename attribute must be present, or the load stops here.
            _logdebug_likename = xml.SelectSingleNode("/configs/logdebug/@likename").InnerText.Trim();

            //记录系统用户的重要操作日志
            _loglogin = (xml.SelectSingleNode("/configs/loglogin").InnerText.Trim().ToLower() != "false");

            //记录普通用户的重要操作日志
            _logaccess = (xml.SelectSingleNode("/configs/logaccess").InnerText.Trim().ToLower() != "false");

            //记录系统内部的执行操作日志
            _logexec = (xml.SelectSingleNode("/configs/logexec").InnerText.Trim().ToLower() != "false");

            //是否开启扩展程序集的缓存
            _iscacheassembly = (xml.SelectSingleNode("/configs/iscacheassembly").InnerText.Trim().ToLower() != "false");

            // Same "anything but false" rule, written as a conditional.
            _fileservice_enable = xml.SelectSingleNode("/configs/fileservice/enable").InnerText.Trim().ToLower() == "false" ? false : true;
            _fileservice_imgurl = xml.SelectSingleNode("/configs/fileservice/imgurl").InnerXml.Trim();
            _fileservice_fileurl = xml.SelectSingleNode("/configs/fileservice/fileurl").InnerXml.Trim();
            // The auto-update flag is read from the locked element under autoupdate.
            _isautoupdate = xml.SelectSingleNode("/configs/autoupdate/locked").InnerText.Trim().ToLower() == "false" ? false : true;
            // The date span is stored as text and not parsed.
            _autodatespan = xml.SelectSingleNode("/configs/autoupdate/datespan").InnerText.Trim();
        }

        /// <summary>
        ///  动态执行对应的静态类型的static属性
        /// </summary>
        /// <param name="name">相应属性名称</param>
        public static string GetPropertyValue(string name)
        {
            // Looks up a public static property by exact, case-sensitive name and returns its
            // value's ToString. For example, "UploadFileSize" gives "2048" when 2048 is
            // configured, and a bool gives "True" or "False". An unknown or internal name, or a
            // null value, throws an exception that is caught, and "" is returned.
            try
            {
                return typeof(SiteConfig).GetProperty(name, BindingFlags.Static | BindingFlags.Public).GetValue(null, null).ToString();
            }
            catch
            {
                return "";
            }
        }
    }
}
