/*
 * Loads the site's settings from site.config into static fields when the class is first used, and
 * exposes them as read-only static properties. The static constructor resolves the config folder
 * from the ConfigPath app setting through the current HTTP context. InitConfigs then parses the
 * file once and passes that document to InitConfig, InitAlipay, InitPrefix and InitAutoUpdate in
 * turn. Those four internal loaders can also be called with null to re-read the file, which
 * WebSeting does after each save so the cached values match the disk. A failed load is swallowed,
 * and the fields keep their defaults.
 */
using System;
using System.Text;
using Pelnolia.Common;
using System.Xml;
namespace Pelnolia.Custom
{
    /// <summary>
    /// All members are static, so one set of values is shared by every request in the application
    /// domain, and a refresh through an Init* method is seen by all readers at once.
    /// </summary>
    public class WebConfig
    {
        /// <summary>
        /// DES key for the alipay entries. InitAlipay decrypts with it and WebSeting.UpdateAlipay
        /// encrypts with it, so both sides must use the same value. Values written under one key
        /// cannot be read back under another.
        /// </summary>
        internal const string alipaysecurity="ALIPAY_SECURITY_KEY_PLACEHOLDER";
        /// <summary>
        /// 列表页面模板前缀
        /// </summary>
        private static string _templetlistprefix;
        /// <summary>
        /// 内容页面模板前缀
        /// </summary>
        private static string _templetshowprefix;
        /// <summary>
        /// 首页页面模板前缀
        /// </summary>
        private static string _templetindexprefix;
        /// <summary>
        /// 配置文件路径
        /// </summary>
        private static string _configPath = null;
        /// <summary>
        /// 数据库类型
        /// </summary>
        private static string _dbtype;
        /// <summary>
        /// 连接字符串
        /// </summary>
        private static string _connectionString;
        /// <summary>
        /// 后台版本
        /// </summary>
        private static string _adminversion;
        /// <summary>
        /// 站点名称
        /// </summary>
        private static string _sitename;
        /// <summary>
        /// 站点地址
        /// </summary>
        private static string _siteurl;
        /// <summary>
        /// 水印图片路径
        /// </summary>
        private static string _waterimagepath;
        /// <summary>
        /// logo图片路径
        /// </summary>
        private static string _logoimagepath;
        /// <summary>
        /// 文件上传路径
        /// </summary>
        private static string _uploadpath;
        /// <summary>
        /// Cms表前缀
        /// </summary>
        private static string _cmstableprefix;
        /// <summary>
        /// 文件路径格式
        /// </summary>
        private static string _filepathlist;
        /// <summary>
        /// Cms文件路径
        /// </summary>
        private static string _cmspath;
        /// <summary>
        /// 登录用户名
        /// </summary>
        private static string _sessionuser;
        /// <summary>
        /// 登录验证码
        /// </summary>
        private static string _sessioncode;
        /// <summary>
        /// 锁定用户名
        /// </summary>
        private static string _lockusers;
        /// <summary>
        /// 首页页面保存地址
        /// </summary>
        private static string _indexpath;
        /// <summary>
        /// 是否启用自动更新
        /// </summary>
        private static bool _isautoupdate;
        /// <summary>
        /// 自动更新的天数间隔值
        /// </summary>
        private static string _autodatespan;
        /// <summary>
        /// 评论锁定
        /// </summary>
        private static bool _commentlocked = true;
        /// <summary>
        /// 支付宝密钥
        /// </summary>
        private static string _alipaykey;
        /// <summary>
        /// 支付宝用户名
        /// </summary>
        private static string _alipayselleremail;
        /// <summary>
        /// 支付宝合作者身份ID
        /// </summary>
        private static string _alipaypartner;
        /// <summary>
        /// 支付宝接口类型
        /// </summary>
        private static string _alipaytype;
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static WebConfig()
        {
            // Resolving the path happens inside this catch-all, and InitConfigs catches its own
            // errors. The type therefore always initializes: on failure the string properties
            // return null, IsAutoUpdate returns false and CommentLocked returns true from its
            // initializer.
            try
            {
                //加载配置文件
                if (_configPath == null)
                {
                    // A missing app setting yields null, so EndsWith throws and ConfigPath stays
                    // null. MapPath also needs a current HttpContext, which exists only while a
                    // request is being handled.
                    string path = System.Configuration.ConfigurationSettings.AppSettings["ConfigPath"];
                    // Forces a trailing slash so callers can append file names directly: a setting
                    // of "config" becomes "config/" and is mapped from "~/config/".
                    path = path.EndsWith("/") ? path : path + "/";
                    _configPath = System.Web.HttpContext.Current.Server.MapPath("~/" + path);
                }
                // The error text InitConfigs returns is discarded here; a failed load only shows
                // as unset properties.
                InitConfigs();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 配置文件路径
        /// </summary>
        public static string ConfigPath
        {
            get
            {
                // Every reader and writer of site.config appends "site.config" straight onto this
                // value, so it must end with a separator; it is null if resolution failed.
                return _configPath;
            }
        }
        /// <summary>
        /// 列表页面模板前缀
        /// </summary>
        public static string TempletListPrefix
        {
            get
            {
                return _templetlistprefix;
            }
        }
        /// <summary>
        /// 内容页面模板前缀
        /// </summary>
        public static string TempletShowPrefix
        {
            get
            {
                return _templetshowprefix;
            }
        }
        /// <summary>
        /// 首页页面模板前缀
        /// </summary>
        public static string TempletIndexPrefix
        {
            get
            {
                return _templetindexprefix;
            }
        }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public static string DbType
        {
            get
            {
                return _dbtype;
            }
        }
        /// <summary>
        /// 连接字符串
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                return _connectionString;
            }
        }
        /// <summary>
        /// 后台版本
        /// </summary>
        public static string AdminVersion
        {
            get
            {
                return _adminversion;
            }
        }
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
        /// 站点地址
        /// </summary>
        public static string SiteUrl
        {
            get
            {
                return _siteurl;
            }
        }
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
        /// <summary>
        /// logo图片路径
        /// </summary>
        public static string LogoImagePath
        {
            get
            {
                return _logoimagepath;
            }
        }
        /// <summary>
        /// 文件上传路径
        /// </summary>
        public static string UploadPath
        {
            get { return _uploadpath; }
        }
        /// <summary>
        /// Cms表前缀
        /// </summary>
        public static string TablePrefix
        {
            get
            {
                return _cmstableprefix;
            }
        }
        /// <summary>
        /// Cms文件路径
        /// </summary>
        public static string CmsPath
        {
            get
            {
                return _cmspath;
            }
        }
        /// <summary>
        /// 文件路径格式
        /// </summary>
        public static string FilePathList
        {
            get
            {
                return _filepathlist;
            }
        }
        /// <summary>
        /// 登录用户名
        /// </summary>
        public static string SessionUser
        {
            get
            {
                return _sessionuser;
            }
        }
        /// <summary>
        /// 锁定用户名
        /// </summary>
        public static string LockUsers
        {
            get
            {
                return _lockusers;
            }
        }
        /// <summary>
        /// 登录验证码
        /// </summary>
        public static string SessionCode
        {
            get
            {
                return _sessioncode;
            }
        }
        /// <summary>
        /// 首页页面保存地址
        /// </summary>
        public static string IndexPath
        {
            get
            {
                return _indexpath;
            }
        }
        /// <summary>
        /// 评论审核
        /// </summary>
        public static bool CommentLocked
        {
            get
            {
                // True unless the trimmed commentlocked text is "false" in any letter case; also
                // true if loading never ran.
                return _commentlocked;
            }
        }
        /// <summary>
        /// 是否启用自动更新
        /// </summary>
        public static bool IsAutoUpdate
        {
            get
            {
                // True unless the autoupdate locked element reads "false" in any letter case;
                // false if loading never ran, since the field has no initializer.
                return _isautoupdate;
            }
        }
        /// <summary>
        /// 自动更新的天数间隔值
        /// </summary>
        public static string AutoDateSpan
        {
            get
            {
                // Kept as raw text; any numeric meaning is left to callers.
                return _autodatespan;
            }
        }
        /// <summary>
        /// 支付宝密码,校验码
        /// </summary>
        public static string AlipayKey
        {
            get
            {
                return _alipaykey;
            }
        }
        /// <summary>
        /// 支付宝账户名
        /// </summary>
        public static string AlipaySelleremail
        {
            get
            {
                return _alipayselleremail;
            }
        }
        /// <summary>
        /// 支付宝合作者身份ID
        /// </summary>
        public static string AlipayPartner
        {
            get
            {
                return _alipaypartner;
            }
        }
        /// <summary>
        /// 支付宝接口类型
        /// </summary>
        public static string AlipayType
        {
            get
            {
                return _alipaytype;
            }
        }
        /// <summary>
        /// 获取页面编码字符串
        /// </summary>
        public static string PageCodeString
        {
            get
            {
                // Rebuilt on every read. Each code is preceded by a comma and the list also ends
                // with one, so a code can be matched as a whole entry by searching for it wrapped
                // in commas. That way a code ending in -1 does not match one ending in -10.
                StringBuilder sb = new StringBuilder();
                sb.Append(",2010-07-06-1");
sb.Append(",2010-07-06-4");
sb.Append(",2010-07-06-2");
sb.Append(",2010-07-06-3");
sb.Append(",2010-07-06-5");
sb.Append(",2010-07-06-7");
sb.Append(",2010-07-06-6");
sb.Append(",2010-07-06-8");
sb.Append(",2010-07-06-9");
sb.Append(",2010-07-06-10");
sb.Append(",2010-07-06-11");
sb.Append(",2010-07-06-12");
sb.Append(",2010-07-06-13");
sb.Append(",2010-07-06-14");
sb.Append(",2010-07-06-15");
sb.Append(",2010-07-06-16");
sb.Append(",2010-07-06-17");
sb.Append(",2010-07-06-18");
sb.Append(",2010-07-06-19");
sb.Append(",2010-07-06-20");
sb.Append(",2010-07-06-21");
sb.Append(",2010-07-06-22");
sb.Append(",2010-07-06-23");
sb.Append(",2010-07-06-24");
sb.Append(",2010-07-06-25");
sb.Append(",2010-07-06-26");
sb.Append(",2010-07-06-27");
sb.Append(",2010-07-06-28");
sb.Append(",2010-07-06-29");
sb.Append(",2010-07-06-30");
sb.Append(",2010-07-06-31");
sb.Append(",2010-07-06-32");
sb.Append(",2010-07-06-33");
sb.Append(",2010-07-06-34");
sb.Append(",2010-07-06-35");
sb.Append(",2010-07-06-36");
sb.Append(",2010-07-06-37");
sb.Append(",2010-07-06-38");
sb.Append(",2010-07-06-39");
sb.Append(",2010-07-06-40");
sb.Append(",2010-07-06-41");
                // Closes the last entry; every entry above already carries its own leading comma.
                sb.Append(",");
                return sb.ToString();
            }
        }
        /// <summary>
        /// 根据属性名获取属性值
        /// </summary>
        /// <param name="name">属性名</param>
        /// <returns>属性值</returns>
        public static string GetPropertyValue(string name)
        {
            // Finds a public static property of this class by exact, case-sensitive name through
            // reflection and returns its value as text; bool properties give "True" or "False". An
            // unknown name (GetProperty returns null) or a null value both throw inside the try
            // and yield "", so the result cannot tell a missing property from an empty one.
            try
            {
                return typeof(WebConfig).GetProperty(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public).GetValue(null, null).ToString();
            }
            catch
            {
                return "";
            }
        }
        #region 初始化配置
        /// <summary>
        /// 初始化配置
        /// </summary>
        /// <returns>错误信息</returns>
        private static string InitConfigs()
        {
            // Parses site.config once and shares the document across the four section loaders.
            // They run in this order and the first exception stops the rest. A missing node in the
            // main section therefore also leaves the alipay, prefix and auto-update fields unset.
            // Returns "" on success, otherwise the exception's message.
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.Load(ConfigPath + "site.config");
                InitConfig(xml);//初始化配置
                InitAlipay(xml);//初始化支付宝配置
                InitPrefix(xml);//初始化模板前缀
                InitAutoUpdate(xml);//初始化自动更新配置
                xml = null;
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// 初始化配置
        /// </summary>
        /// <param name="xml">配置文档</param>
        internal static void InitConfig(XmlDocument xml)
        {
            // Passing null makes the method load the file itself. This is how WebSeting refreshes
            // one section after saving without re-reading the others.
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(ConfigPath + "site.config");
            }
            // SelectSingleNode returns null for a missing element, so any absent node throws a
            // NullReferenceException. The fields after that point keep their previous values,
            // while the ones before it are already replaced.
            _dbtype = xml.SelectSingleNode("/configs/db/dbtype").InnerXml.Trim();
            // InnerXml keeps entity escapes such as &amp; as written, so the connection string
            // must not contain escaped characters.
            _connectionString = xml.SelectSingleNode("/configs/db/connectionstring").InnerXml.Trim();
            _adminversion = xml.SelectSingleNode("/configs/adminversion").InnerXml.Trim();
            _sitename = xml.SelectSingleNode("/configs/sitename").InnerXml.Trim();
            _siteurl = xml.SelectSingleNode("/configs/siteurl").InnerXml.Trim();
            _waterimagepath = xml.SelectSingleNode("/configs/waterimagepath").InnerXml.Trim();
            _logoimagepath = xml.SelectSingleNode("/configs/logoimagepath").InnerXml.Trim();
            _uploadpath = xml.SelectSingleNode("/configs/uploadpath").InnerXml.Trim();
            _cmstableprefix = xml.SelectSingleNode("/configs/db/cmstableprefix").InnerXml.Trim();
            _filepathlist = xml.SelectSingleNode("/configs/filepathlist").InnerXml.Trim();
            _cmspath = xml.SelectSingleNode("/configs/cmspath").InnerXml.Trim();
            _sessionuser = xml.SelectSingleNode("/configs/sessionuser").InnerXml.Trim();
            _lockusers = xml.SelectSingleNode("/configs/lockusers").InnerXml.Trim();
            _sessioncode = xml.SelectSingleNode("/configs/sessioncode").InnerXml.Trim();
            _indexpath = xml.SelectSingleNode("/configs/indexpath").InnerXml.Trim();
            // This path has no leading slash but is evaluated from the document node, so it
            // reaches the same root element. Only "false" gives false: "False" becomes false,
            // while "no" or an empty element becomes true.
            _commentlocked = xml.SelectSingleNode("configs/commentlocked").InnerText.Trim().ToLower() == "false" ? false : true;
        }
        /// <summary>
        /// 初始化支付宝配置
        /// </summary>
        /// <param name="xml">配置文档</param>
        internal static void InitAlipay(XmlDocument xml)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(ConfigPath + "site.config");
            }
            // Each stored value is encrypted text; it is trimmed and then decrypted with
            // alipaysecurity, matching the encryption in WebSeting.UpdateAlipay. Fields are
            // assigned one by one, so a failure partway leaves the earlier ones already updated.
            _alipayselleremail = Encrypt.DESDecrypt(xml.SelectSingleNode("configs/alipay[@name='selleremail']").InnerText.Trim(), alipaysecurity);
            _alipaykey = Encrypt.DESDecrypt(xml.SelectSingleNode("configs/alipay[@name='key']").InnerText.Trim(), alipaysecurity);
            _alipaypartner = Encrypt.DESDecrypt(xml.SelectSingleNode("configs/alipay[@name='partner']").InnerText.Trim(), alipaysecurity);
            _alipaytype = Encrypt.DESDecrypt(xml.SelectSingleNode("configs/alipay[@name='type']").InnerText.Trim(), alipaysecurity);
        }
        /// <summary>
        /// 初始化模板前缀
        /// </summary>
        /// <param name="xml">配置文档</param>
        internal static void InitPrefix(XmlDocument xml)
        {
            // Prefix elements are chosen by their name attribute; a missing list, show or index
            // entry throws on the dereference below.
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(ConfigPath + "site.config");
            }
            //获取模板文件前缀
            _templetlistprefix = xml.SelectSingleNode("configs/templet/prefix[@name='list']").InnerText.Trim();
            _templetshowprefix = xml.SelectSingleNode("configs/templet/prefix[@name='show']").InnerText.Trim();
            _templetindexprefix = xml.SelectSingleNode("configs/templet/prefix[@name='index']").InnerText.Trim();
        }
        /// <summary>
        /// 初始化自动更新配置
        /// </summary>
        /// <param name="xml">配置文档</param>
        internal static void InitAutoUpdate(XmlDocument xml)
        {
            // The locked element drives IsAutoUpdate. UpdateAutoUpdate writes bool.ToString(),
            // which is "True" or "False", and lowercasing below lets "False" match. Any other text
            // reads as enabled.
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(ConfigPath + "site.config");
            }
            //获取自动更新配置
            _isautoupdate = xml.SelectSingleNode("configs/templet/autoupdate/locked").InnerText.Trim().ToLower() == "false" ? false : true;
            // Stored as a string. The template describes 0 as off and 1 to 7 as weekdays, but
            // nothing here checks that range.
            _autodatespan = xml.SelectSingleNode("configs/templet/autoupdate/datespan").InnerText.Trim();
        }
        #endregion
    }
}
