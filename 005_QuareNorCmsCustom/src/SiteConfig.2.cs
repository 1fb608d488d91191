using System;
using System.Xml;
using System.Web;
using QuareNor.Safe;
using QuareNor.Common.Templet;
using System.Reflection;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 配置加载类
    /// </summary>
    public class SiteConfig :IConfig 
    {
        /// <summary>
        /// 版本
        /// </summary>
        public const string Version = "4.6.2";
        /// <summary>
        /// 年份
        /// </summary>
        public const string Veryear = "2013";
        /// <summary>
        /// 配置文件
        /// </summary>
        public const string configfilename = "site.config";

        /// <summary>
        /// 应用程序根目录
        /// </summary>
        private static string _rootpath = null;

        private static string _traitstr;
        private static string _domain;

        private static string _admininterfacekey;
        private static string _sitename;
        private static string _siteurl;
        private static string _sitetitle;
        private static string _sitekeywords;
        private static string _sitedescription;
        private static string _totalcode;
        private static string _recordnumber;
        private static string _waterimagepath;
        private static string _watertxt;
        private static string _watertype;
        private static string _waterstatus;
        private static string _waterdefault;
        private static string _waterquality;
        private static string _watertrans;
        private static string _thumbnaildefault;
        private static string _thumbnailsize;
        private static string _logoimagepath;
        private static string _adminpath;
        private static string _uploadimgpath;
        private static string _uploadfilepath;
        private static string _uploadfiletype;
        private static int _uploadfilesize;
        private static int _uploadimagesize;
        private static string _tableprefix;
        private static string _templetdir;
        private static string _editfiletype;

        private static string _indexpath;
        private static bool _isautoupdate = false;
        private static string _autodatespan;
        private static int _memorysize = 30;
        private static bool _isaccess = false;
        private static string _state;
        private static string _siteclosecause;
        private static string _maplnglat;
        private static bool _logdebug;

        #region config-emails
        private static string _emails_serviceport;
        private static string _emails_serviceaddress;
        private static string _emails_backaddress;
        private static string _emails_nickname;
        private static string _emails_account;
        private static string _emails_password;
        private static bool _emails_enablessl;
        #endregion
        #region config-yeemid
        private static int _ymsms_type;
        private static string _ymsms_account;
        private static string _ymsms_password;
        #endregion
        #region config-fileservice
        private static bool _fileservice_enable;
        private static string _fileservice_imgurl;
        private static string _fileservice_fileurl;
        #endregion

        /// <summary>
        /// 应用程序根目录
        /// </summary>
        public static string RootPath
        {
            get
            {
                if (_rootpath == null)
                {
                    _rootpath = HttpContext.Current.Server.MapPath("/web.config");
                    int num = _rootpath.LastIndexOf("web.config");
                    _rootpath = _rootpath.Substring(0, num);
                }
                return _rootpath;
            }
        }

        public static string AdminInterfaceKey { get { return _admininterfacekey; } }

        public static string SiteName { get { return _sitename; } }

        public static string SiteUrl { get { return _siteurl; } }

        public static string DoMain { get { return _domain; } }

        public static string SiteTitle { get { return _sitetitle; } }

        public static string SiteKeywords { get { return _sitekeywords; } }

        public static string SiteDescription { get { return _sitedescription; } }

        public static string TotalCode { get { return _totalcode; } }

        public static string RecordNumber { get { return _recordnumber; } }

        public static string WaterImagePath { get { return _waterimagepath; } }

        public static string WaterTxt { get { return _watertxt; } }

        public static string WaterType { get { return _watertype; } }

        public static string WaterStatus { get { return _waterstatus; } }

        public static string WaterDefault { get { return _waterdefault; } }

        public static string WaterQuality { get { return _waterquality; } }

        public static string WaterTrans { get { return _watertrans; } }

        public static string ThumbnailDefault { get { return _thumbnaildefault; } }

        public static string ThumbnailSize { get { return _thumbnailsize; } }

        public static string LogoImagePath { get { return _logoimagepath; } }

        public static string AdminPath { get { return _adminpath; } }

        public static string UploadImgPath { get { return _uploadimgpath; } }

        public static string UploadFilePath { get { return _uploadfilepath; } }

        public static string UploadFileType { get { return _uploadfiletype; } }

        public static int UploadFileSize { get { return _uploadfilesize; } }

        public static int UploadImageSize { get { return _uploadimagesize; } }

        public static string TablePrefix { get { return _tableprefix; } }

        public static string TempletDir { get { return _templetdir; } }

        public static string EditFileType { get { return _editfiletype; } }

        public static string TraitStr { get { return _traitstr; } }

        public static string EmailsServiceport { get { return _emails_serviceport; } }

        public static string EmailsServiceaddress { get { return _emails_serviceaddress; } }

        public static string EmailsBackaddress { get { return _emails_backaddress; } }

        public static string EmailsNickname { get { return _emails_nickname; } }

        public static string EmailsAccount { get { return _emails_account; } }

        public static string EmailsPassword { get { return _emails_password; } }

        public static bool EmailsEnablessl { get { return _emails_enablessl; } }

        public static int YmSmsType { get { return _ymsms_type; } }

        public static string YmSmsAccount { get { return _ymsms_account; } }

        public static string YmSmsPassword { get { return _ymsms_password; } }

        public static bool FileserviceEnable { get { return _fileservice_enable; } }

        public static string FileserviceImgurl { get { return _fileservice_imgurl; } }

        public static string FileserviceFileurl { get { return _fileservice_fileurl; } }

        public static string IndexPath { get { return _indexpath; } }

        public static int MemorySize { get { return _memorysize; } }

        public static bool IsAccess { get { return _isaccess; } }

        public static string State { get { return _state; } }

        public static string SiteCloseCause { get { return _siteclosecause; } }

        public static string MapLnglat { get { return _maplnglat; } }

        public static bool IsLogDebug { get { return _logdebug; } }

        public static bool IsAutoUpdate { get { return _isautoupdate; } }

        public static string AutoDateSpan { get { return _autodatespan; } }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static SiteConfig()
        {
            try
            {
                InitConfigs();
            }
            catch (Exception ex)
            {
                SysManager.LogErrorWriteln(typeof(SiteConfig), ex);
            }
        }

        /// <summary>
        /// 重载函数，预加载
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        private static void InitConfigs()
        {
            // The path is built from RootPath, which needs a current HttpContext, so the first
            // access must come during a request.
            if (_configpath == null)
            {
                _configpath = RootPath + "Xml_Data\\";
            }
            XmlDocument xml = new XmlDocument();
            // A missing file or a missing node throws here. The static constructor only logs the
            // error, leaving the remaining fields at their defaults.
            xml.Load(ConfigPath + configfilename);
            InitConfig(xml);
            xml = null;
        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        /// <param name="xml"></param>
        internal static void InitConfig(XmlDocument xml)
        {
            // A null document means reload the file from disk, which lets callers refresh settings
            // at runtime.
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(ConfigPath + configfilename);
            }
            _dbname = xml.SelectSingleNode("/configs/db/dbname").InnerXml.Trim();
            _dbtype = xml.SelectSingleNode("/configs/db/dbtype").InnerXml.Trim();
            _connectionstring = xml.SelectSingleNode("/configs/db/connectionstring").InnerXml.Trim();
            // "%RootPath%" lets a file-based database path be written relative to the application
            // root.
            _connectionstring = _connectionstring.Replace("%RootPath%", RootPath);
            //兼容 
            _connectionstring = _connectionstring.Replace("User ID", " UserID").Replace("Password", " Password");
            string _userid = RegTemplet.GetAttribute(_connectionstring, "#", "UserID");
            string _password = RegTemplet.GetAttribute(_connectionstring, "#", "Password");
            // A value wrapped in "#" is DES-encrypted with RootPath as key. An empty result means
            // the value is stored in plain text and is left as is.
            if (_userid != "")
            {
                _connectionstring = _connectionstring.Replace("#" + _userid + "#", Encrypter.DESDecrypt(_userid, RootPath));
            }
            if (_password != "")
            {
                _connectionstring = _connectionstring.Replace("#" + _password + "#", Encrypter.DESDecrypt(_password, RootPath));
            }
            _connectionstring = _connectionstring.Replace(" UserID", "User ID").Replace(" Password", "Password");

            _admininterfacekey = xml.SelectSingleNode("/configs/admininterfacekey").InnerXml.Trim();
            _sitename = xml.SelectSingleNode("/configs/sitename").InnerXml.Trim();
            // Lower-cased, so the derived domain is also lower case.
            _siteurl = xml.SelectSingleNode("/configs/siteurl").InnerXml.Trim().ToLower();
            int index1 = _siteurl.IndexOf('.');
            int index2 = _siteurl.LastIndexOf('.');
            if (index1 > 0 && index1 != index2)
            {
                _domain = _siteurl.Substring(index1 + 1);
            }
            else
            {
                _domain = _siteurl.Replace("http://", "");
            }
            _sitetitle = xml.SelectSingleNode("/configs/sitetitle").InnerXml.Trim();
            _sitekeywords = xml.SelectSingleNode("/configs/sitekeywords").InnerXml.Trim();
            // Description, total code, site-close cause and map values use InnerText, so markup
            // inside them is flattened. Most other settings keep InnerXml.
            _sitedescription = xml.SelectSingleNode("/configs/sitedescription").InnerText.Trim();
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
            // Wrapped in "|" so a type can be matched as "|ext|" without partial hits; "jpg|png"
            // becomes "|jpg|png|".
            _uploadfiletype = "|" + xml.SelectSingleNode("/configs/uploadfiletype").InnerXml.Trim() + "|";
            // int.Parse throws on empty or non-numeric text and aborts the rest of the load.
            _uploadfilesize = int.Parse(xml.SelectSingleNode("/configs/uploadfilesize").InnerXml.Trim());
            _uploadimagesize = int.Parse(xml.SelectSingleNode("/configs/uploadimagesize").InnerXml.Trim());
            _tableprefix = xml.SelectSingleNode("/configs/db/tableprefix").InnerXml.Trim();
            _templetdir = xml.SelectSingleNode("/configs/templetdir").InnerXml.Trim();
            _editfiletype = xml.SelectSingleNode("/configs/editfiletype").InnerXml.Trim();
            _traitstr = xml.SelectSingleNode("/configs/traitstr").InnerXml.Trim();
            _indexpath = xml.SelectSingleNode("/configs/indexpath").InnerXml.Trim();
            _emails_serviceport = xml.SelectSingleNode("/configs/emails/serviceport").InnerXml.Trim();
            _emails_serviceaddress = xml.SelectSingleNode("/configs/emails/serviceaddress").InnerXml.Trim();
            _emails_backaddress = xml.SelectSingleNode("/configs/emails/backaddress").InnerXml.Trim();
            _emails_nickname = xml.SelectSingleNode("/configs/emails/nickname").InnerXml.Trim();
            _emails_account = xml.SelectSingleNode("/configs/emails/account").InnerXml.Trim();
            _emails_password = xml.SelectSingleNode("/configs/emails/password").InnerXml.Trim();
            // Anything other than "false" (including empty) counts as true. The same rule applies
            // to the other flags below.
            _emails_enablessl = xml.SelectSingleNode("/configs/emails/enablessl").InnerText.Trim().ToLower() == "false" ? false : true;
            _ymsms_type = int.Parse(xml.SelectSingleNode("/configs/ymsms/type").InnerText.Trim());
            _ymsms_account = xml.SelectSingleNode("/configs/ymsms/account").InnerText.Trim();
            _ymsms_password = xml.SelectSingleNode("/configs/ymsms/password").InnerText.Trim();
            _fileservice_enable = xml.SelectSingleNode("/configs/fileservice/enable").InnerText.Trim().ToLower() == "false" ? false : true;
            _fileservice_imgurl = xml.SelectSingleNode("/configs/fileservice/imgurl").InnerXml.Trim();
            _fileservice_fileurl = xml.SelectSingleNode("/configs/fileservice/fileurl").InnerXml.Trim();
            _memorysize = int.Parse(xml.SelectSingleNode("/configs/memorysize").InnerText.Trim());
            // Derived from the database type, not read from the file.
            _isaccess = _dbtype == "System.Data.OleDb";
            _state = xml.SelectSingleNode("/configs/state").InnerXml.Trim();
            _siteclosecause = xml.SelectSingleNode("/configs/siteclosecause").InnerText.Trim();
            _maplnglat = xml.SelectSingleNode("/configs/maplnglat").InnerText.Trim();
            _logdebug = xml.SelectSingleNode("/configs/logdebug").InnerText.Trim().ToLower() == "false" ? false : true;
            // This value is read from the "locked" node.
            _isautoupdate = xml.SelectSingleNode("/configs/autoupdate/locked").InnerText.Trim().ToLower() == "false" ? false : true;
            _autodatespan = xml.SelectSingleNode("/configs/autoupdate/datespan").InnerText.Trim();
        }

        /// <summary>
        /// 从代码块中获取
        /// </summary>
        public static string GetPropertyValue(string name)
        {
            try
            {
                // Reads any public static property by exact name. An unknown name or a null value
                // yields "".
                return typeof(SiteConfig).GetProperty(name, BindingFlags.Static | BindingFlags.Public).GetValue(null, null).ToString();
            }
            catch
            {
                return "";
            }
        }
    }
}
