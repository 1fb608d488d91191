/*
 * Loads site.config once into static fields and exposes them as read-only properties. The static
 * constructor calls InitConfigs, which parses the file a single time. It passes the same document
 * to InitConfig for scalar settings, to InitUserFields for the users/fields items, and to
 * InitSqlKeyValues for the db/sql items. WebSeting calls those three readers again with a freshly
 * saved document to refresh the cache. GetSqlValue, GetSqlFormat and GetPropertyValue read the
 * loaded state.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Text;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
public class WebConfig : IConfig
{
    public const string Version = "3.7";
    public const string Veryear = "2012";
    internal const string configfilename = "site.config";
    private static string _rootpath = null;

    private static string _traitstr;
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
    private static string _logoimagepath;
    private static string _adminpath;
    private static string _uploadimgpath;
    private static string _uploadfilepath;
    private static string _uploadfiletype;
    private static int _uploadfilesize;
    private static string _tableprefix;
    private static int _defaultsysmodelid;
    private static string _templetdir;
    private static string _filepathlist;
    private static string _indexpath;

    private static bool _isautoupdate = false;
    private static string _autodatespan;
    /// <summary>
    /// This default of 30 remains only if loading stops before memorysize is read.
    /// </summary>
    private static int _memorysize = 30;
    private static bool _isaccess = false;
    private static string _state;

    private static string _sessionadminer;
    private static string _sessionuser;
    private static string _sessioncode;

    private static string _userstablename;
    private static string _usersencryptway;
    private static string _usersencryptinterface;
    private static string _usersselectfields;
    private static string _userslockeds;
    private static bool _usersunitylogin = false;
    private static string _usersfakecount;
    private static int _usersregister = 0;

    private static string _emails_serviceport;
    private static string _emails_serviceaddress;
    private static string _emails_backaddress;
    private static string _emails_nickname;
    private static string _emails_account;
    private static string _emails_password;
    private static bool _emails_enablessl;

    public static string RootPath
    {
        get
        {
            // MapPath of the root web.config gives a full file path, and cutting it at the last
            // web.config leaves the folder with its trailing separator: D:\site\web.config becomes
            // D:\site\. The first read needs HttpContext.Current; outside a request that is null
            // and the read throws. Later reads reuse the cached value.
            if (_rootpath == null)
            {
                _rootpath = HttpContext.Current.Server.MapPath("/web.config");
                int index = _rootpath.LastIndexOf("web.config");
                _rootpath = _rootpath.Substring(0, index);
            }
            return _rootpath;
        }
    }

    /// <summary>
    /// 后台地址
    /// </summary>
    public static string AdminInterfaceKey
    {
        get { return _admininterfacekey; }
    }

    /// <summary>
    /// 站点名称
    /// </summary>
    public static string SiteName
    {
        get { return _sitename; }
    }

    /// <summary>
    /// 域址
    /// </summary>
    public static string SiteUrl
    {
        get { return _siteurl; }
    }

    /// <summary>
    /// 站点标题
    /// </summary>
    public static string SiteTitle
    {
        get { return _sitetitle; }
    }

    /// <summary>
    /// 站点关健字
    /// </summary>
    public static string SiteKeywords
    {
        get { return _sitekeywords; }
    }

    /// <summary>
    /// 站点简介
    /// </summary>
    public static string SiteDescription
    {
        get { return _sitedescription; }
    }

    /// <summary>
    /// 统计代码
    /// </summary>
    public static string TotalCode
    {
        get { return _totalcode; }
    }

    /// <summary>
    /// 公司备案信息
    /// </summary>
    public static string RecordNumber
    {
        get { return _recordnumber; }
    }

    /// <summary>
    /// 水印图片地址
    /// </summary>
    public static string WaterImagePath
    {
        get { return _waterimagepath; }
    }

    /// <summary>
    /// 水印文本
    /// </summary>
    public static string WaterTxt
    {
        get { return _watertxt; }
    }

    /// <summary>
    /// 水印文本类型(normal(正常),bold(加粗),italic(斜体),under(下划))
    /// </summary>
    public static string WaterType
    {
        get { return _watertype; }
    }

    /// <summary>
    /// 水印文本位置状态
    /// </summary>
    public static string WaterStatus
    {
        get { return _waterstatus; }
    }

    /// <summary>
    /// 站点LOGO
    /// </summary>
    public static string LogoImagePath
    {
        get { return _logoimagepath; }
    }

    /// <summary>
    /// 后台虚拟目录(/admin/)
    /// </summary>
    public static string AdminPath
    {
        get { return _adminpath; }
    }

    /// <summary>
    /// 上传图片目录
    /// </summary>
    public static string UploadImgPath
    {
        get { return _uploadimgpath; }
    }

    /// <summary>
    /// 上传文件目录
    /// </summary>
    public static string UploadFilePath
    {
        get { return _uploadfilepath; }
    }

    /// <summary>
    /// 上传文件类型
    /// </summary>
    public static string UploadFileType
    {
        get { return _uploadfiletype; }
    }

    /// <summary>
    /// 上传文件大小
    /// </summary>
    public static int UploadFileSize
    {
        get { return _uploadfilesize; }
    }

    /// <summary>
    /// 表前缀
    /// </summary>
    public static string TablePrefix
    {
        get { return _tableprefix; }
    }

    /// <summary>
    /// 默认模块ID
    /// </summary>
    public static int DefaultSysModelId
    {
        get { return _defaultsysmodelid; }
    }

    /// <summary>
    /// 默认模版位置
    /// </summary>
    public static string TempletDir
    {
        get { return _templetdir; }
    }

    /// <summary>
    /// 默认UploadFilePath目录允许上传的目录列表(/img/|/image/|/upload/)
    /// </summary>
    public static string FilePathList
    {
        get { return _filepathlist; }
    }

    /// <summary>
    /// 特征字符串
    /// </summary>
    public static string TraitStr
    {
        get { return _traitstr; }
    }

    /// <summary>
    /// Session.[Adminer]值
    /// </summary>
    public static string SessionAdminer
    {
        get { return _sessionadminer; }
    }

    /// <summary>
    /// Session.[User]值
    /// </summary>
    public static string SessionUser
    {
        get { return _sessionuser; }
    }

    /// <summary>
    /// Session.[Code]值
    /// </summary>
    public static string SessionCode
    {
        get { return _sessioncode; }
    }

    /// <summary>
    /// 用户表名（会员设置及字段以user.config为准，见UserConfig）
    /// </summary>
    public static string UsersTableName
    {
        // Returns UserConfig's value, not the _userstablename read from site.config; the same
        // holds for UsersEncryptWay, UsersEncryptInterface, UsersLockeds, UsersFakeCount and
        // UsersRegister.
        get { return UserConfig.UsersTableName; }
    }

    /// <summary>
    /// 密码加密方案
    /// </summary>
    public static string UsersEncryptWay
    {
        get { return UserConfig.UsersEncryptWay; }
    }

    /// <summary>
    /// 密码自定义加密接口名
    /// </summary>
    public static string UsersEncryptInterface
    {
        get { return UserConfig.UsersEncryptInterface; }
    }

    /// <summary>
    /// 默认的查询字段列表
    /// </summary>
    public static string UsersSelectFields
    {
        // Unlike most of its neighbours, this value comes from site.config's users/selectfields
        // node.
        get { return _usersselectfields; }
    }

    /// <summary>
    /// 锁定字段列表
    /// </summary>
    public static string UsersLockeds
    {
        get { return UserConfig.UsersLockeds; }
    }

    /// <summary>
    /// 用户是否统一登录
    /// </summary>
    public static bool UsersUnityLogin
    {
        get { return _usersunitylogin; }
    }

    /// <summary>
    /// 小号列表
    /// </summary>
    public static string UsersFakeCount
    {
        get { return UserConfig.UsersFakeCount; }
    }

    /// <summary>
    /// 开放用户群
    /// </summary>
    public static int UsersRegister
    {
        get { return UserConfig.UsersRegister; }
    }
    /// <summary>
    /// 服务器端口
    /// </summary>
    public static string EmailsServiceport
    {
        get { return _emails_serviceport; }
    }
    /// <summary>
    /// 服务器地址
    /// </summary>
    public static string EmailsServiceaddress
    {
        get { return _emails_serviceaddress; }
    }
    /// <summary>
    /// 跳转地址
    /// </summary>
    public static string EmailsBackaddress
    {
        get { return _emails_backaddress; }
    }
    /// <summary>
    /// 发件昵称
    /// </summary>
    public static string EmailsNickname
    {
        get { return _emails_nickname; }
    }
    /// <summary>
    /// 发件箱账号
    /// </summary>
    public static string EmailsAccount
    {
        get { return _emails_account; }
    }
    /// <summary>
    /// 发件箱密码
    /// </summary>
    public static string EmailsPassword
    {
        get { return _emails_password; }
    }
    /// <summary>
    /// 是否启用SSL密钥
    /// </summary>
    public static bool EmailsEnablessl
    {
        get { return _emails_enablessl; }
    }

    /// <summary>
    /// 首页地址
    /// </summary>
    public static string IndexPath
    {
        get { return _indexpath; }
    }

    public static int MemorySize
    {
        get { return _memorysize; }
    }

    public static bool IsAccess
    {
        get { return _isaccess; }
    }

    public static string State
    {
        get { return _state; }
    }

    public static bool IsAutoUpdate
    {
        get { return _isautoupdate; }
    }

    public static string AutoDateSpan
    {
        get { return _autodatespan; }
    }

    static WebConfig()
    {
        // Any exception while loading is logged and swallowed, so the type still initialises.
        // Fields set before the failing step keep their new values and the rest keep their
        // defaults (null, 0, false, MemorySize 30); the two dictionaries stay null if their step
        // is not reached.
        try
        {
            InitConfigs();
        }
        catch (Exception ex)
        {
            SysManager.LogErrorWriteln(ex.Message + "\n" + ex.StackTrace);
        }
    }

    /// <summary>
    /// Because the static constructor swallows load errors, a bad site.config does not surface from
    /// Init; it shows only in the error log and in null or default property values.
    /// </summary>
    public static void Init()
    {
        //该方法用于执行静态构造。
    }

    private static void InitConfigs()
    {
        // The config folder defaults to Xml_Data under the site root, as in SiteConfig, unless a
        // path was already set.
        if (_configpath == null)
        {
            _configpath = RootPath + "Xml_Data\\";
        }
        XmlDocument xml = new XmlDocument();
        // A missing or malformed file throws here, before any field is set.
        xml.Load(ConfigPath + configfilename);
        // The three readers share this one parsed document, so the file is read from disk once per
        // load.
        InitConfig(xml);
        InitUserFields(xml);
        InitSqlKeyValues(xml);
        xml = null;
    }

    internal static void InitConfig(XmlDocument xml)
    {
        // Passing null reloads site.config from disk; WebSeting passes the document it has just
        // saved, so no second read happens.
        if (xml == null)
        {
            xml = new XmlDocument();
            xml.Load(ConfigPath + configfilename);
        }
        // Every node read below is required. SelectSingleNode returns null for a missing one, and
        // dereferencing it throws NullReferenceException, leaving the fields read so far updated
        // and the rest unchanged.
        _dbname = xml.SelectSingleNode("/configs/db/dbname").InnerXml.Trim();
        _dbtype = xml.SelectSingleNode("/configs/db/dbtype").InnerXml.Trim();
        _connectionstring = xml.SelectSingleNode("/configs/db/connectionstring").InnerXml.Trim();
        // Replaces the %RootPath% token with the site root, so Data
        // Source=%RootPath%Xml_Data\site.mdb becomes Data Source=D:\site\Xml_Data\site.mdb.
        // Because this reads RootPath, any load needs HttpContext.Current unless the root is
        // already cached.
        _connectionstring = _connectionstring.Replace("%RootPath%", RootPath);

        _admininterfacekey = xml.SelectSingleNode("/configs/admininterfacekey").InnerXml.Trim();
        _sitename = xml.SelectSingleNode("/configs/sitename").InnerXml.Trim();
        _siteurl = xml.SelectSingleNode("/configs/siteurl").InnerXml.Trim();
        _sitetitle = xml.SelectSingleNode("/configs/sitetitle").InnerXml.Trim();
        _sitekeywords = xml.SelectSingleNode("/configs/sitekeywords").InnerXml.Trim();
        // InnerText decodes entities and unwraps CDATA, so these two can hold raw HTML or script
        // text; InnerXml, used elsewhere, returns the stored markup as written, with &amp; left
        // encoded.
        _sitedescription = xml.SelectSingleNode("/configs/sitedescription").InnerText.Trim();
        _totalcode = xml.SelectSingleNode("/configs/totalcode").InnerText.Trim();
        _recordnumber = xml.SelectSingleNode("/configs/recordnumber").InnerXml.Trim();
        _waterimagepath = xml.SelectSingleNode("/configs/waterimagepath").InnerXml.Trim();
        _watertxt = xml.SelectSingleNode("/configs/watertxt").InnerXml.Trim();
        _watertype = xml.SelectSingleNode("/configs/watertype").InnerXml.Trim();
        _waterstatus = xml.SelectSingleNode("/configs/waterstatus").InnerXml.Trim();
        _logoimagepath = xml.SelectSingleNode("/configs/logoimagepath").InnerXml.Trim();
        _adminpath = xml.SelectSingleNode("/configs/adminpath").InnerXml.Trim();
        _uploadimgpath = xml.SelectSingleNode("/configs/uploadimgpath").InnerXml.Trim();
        _uploadfilepath = xml.SelectSingleNode("/configs/uploadfilepath").InnerXml.Trim();
        _uploadfiletype = xml.SelectSingleNode("/configs/uploadfiletype").InnerXml.Trim();
        // int.Parse throws FormatException on a non-numeric value; defaultsysmodelid,
        // users/register and memorysize below follow the same rule.
        _uploadfilesize = int.Parse(xml.SelectSingleNode("/configs/uploadfilesize").InnerXml.Trim());
        _tableprefix = xml.SelectSingleNode("/configs/db/tableprefix").InnerXml.Trim();
        _defaultsysmodelid = int.Parse(xml.SelectSingleNode("/configs/defaultsysmodelid").InnerXml.Trim());
        _templetdir = xml.SelectSingleNode("/configs/templetdir").InnerXml.Trim();
        _filepathlist = xml.SelectSingleNode("/configs/filepathlist").InnerXml.Trim();
        _traitstr = xml.SelectSingleNode("/configs/traitstr").InnerXml.Trim();
        _indexpath = xml.SelectSingleNode("/configs/indexpath").InnerXml.Trim();

        _sessionadminer = xml.SelectSingleNode("/configs/sessionadminer").InnerXml.Trim();
        _sessionuser = xml.SelectSingleNode("/configs/sessionuser").InnerXml.Trim();
        _sessioncode = xml.SelectSingleNode("/configs/sessioncode").InnerXml.Trim();

        _userstablename = xml.SelectSingleNode("/configs/users/tablename").InnerXml.Trim();
        _usersencryptway = xml.SelectSingleNode("/configs/users/encryptway").InnerXml.Trim();
        _usersencryptinterface = xml.SelectSingleNode("/configs/users/encryptinterface").InnerXml.Trim();
        _usersselectfields = xml.SelectSingleNode("/configs/users/selectfields").InnerXml.Trim();
        _userslockeds = xml.SelectSingleNode("/configs/users/lockeds").InnerXml.Trim();
        // Any text other than false in any letter case, including an empty element, yields true;
        // enablessl and autoupdate/locked follow the same rule.
        _usersunitylogin = xml.SelectSingleNode("/configs/users/unitylogin").InnerText.Trim().ToLower() == "false" ? false : true;
        _usersfakecount = xml.SelectSingleNode("/configs/users/fakecount").InnerXml.Trim();
        _usersregister = int.Parse(xml.SelectSingleNode("/configs/users/register").InnerText.Trim());
        // emails
        _emails_serviceport = xml.SelectSingleNode("/configs/emails/serviceport").InnerXml.Trim();
        _emails_serviceaddress = xml.SelectSingleNode("/configs/emails/serviceaddress").InnerXml.Trim();
        _emails_backaddress = xml.SelectSingleNode("/configs/emails/backaddress").InnerXml.Trim();
        _emails_nickname = xml.SelectSingleNode("/configs/emails/nickname").InnerXml.Trim() ;
        _emails_account = xml.SelectSingleNode("/configs/emails/account").InnerXml.Trim();
        _emails_password = xml.SelectSingleNode("/configs/emails/password").InnerXml.Trim();
        _emails_enablessl = xml.SelectSingleNode("/configs/emails/enablessl").InnerText.Trim().ToLower() == "false" ? false : true;

        _memorysize = int.Parse(xml.SelectSingleNode("/configs/memorysize").InnerText.Trim());

        // True only when dbtype is exactly System.Data.OleDb; the comparison is case-sensitive.
        _isaccess = _dbtype == "System.Data.OleDb";
        _state = xml.SelectSingleNode("/configs/state").InnerXml.Trim();

        // IsAutoUpdate is taken from the locked element, so locked set to false gives IsAutoUpdate
        // false.
        _isautoupdate = xml.SelectSingleNode("/configs/autoupdate/locked").InnerText.Trim().ToLower() == "false" ? false : true;
        _autodatespan = xml.SelectSingleNode("/configs/autoupdate/datespan").InnerText.Trim();
    }

    private static Dictionary<string, string> UserFields = null;
    internal static void InitUserFields(XmlDocument xml)
    {
        bool isDefaultDocument = (xml == null);
        if (isDefaultDocument)
        {
            xml = new XmlDocument();
            xml.Load(ConfigPath + configfilename);
        }
        // A missing users/fields node leaves node null, and the ChildNodes read then throws
        // NullReferenceException.
        XmlNode node = xml.SelectSingleNode("/configs/users/fields");
        // A new map replaces the old one on every call, so items removed from the document
        // disappear from the cache.
        UserFields = new Dictionary<string, string>();
        if (node.ChildNodes.Count > 0)
        {
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.NodeType == XmlNodeType.Comment) { continue; }
                // Whitespace and text nodes fail this name test and are skipped; the tag match
                // ignores case, so an Item element is loaded as well.
                if (item.Name.ToLower() != "item") { continue; }

                XmlAttribute attr = item.Attributes["name"];
                // Keys keep their written case and values are taken as InnerXml. An item without a
                // name attribute throws NullReferenceException, and two items with the same name
                // make Add throw ArgumentException.
                UserFields.Add(attr.Value, item.InnerXml);
            }
        }
    }

    private static Dictionary<string, string> SqlKeyValues = null;
    internal static void InitSqlKeyValues(XmlDocument xml)
    {
        bool isDefaultDocument = (xml == null);
        if (isDefaultDocument)
        {
            xml = new XmlDocument();
			xml.Load(ConfigPath + configfilename);
        }
        XmlNode node = xml.SelectSingleNode("/configs/db/sql");
        SqlKeyValues = new Dictionary<string, string>();
        if (node.ChildNodes.Count > 0)
        {
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.NodeType == XmlNodeType.Comment) { continue; }
                if (item.Name.ToLower() != "item") { continue; }

                XmlAttribute attr = item.Attributes["name"];
                if (attr != null)
                {
                    // Unlike user fields, items without a name attribute are skipped here. Keys
                    // are lower-cased, so GetTop and gettop collide and Add throws
                    // ArgumentException; values use InnerText.
                    SqlKeyValues.Add(attr.Value.ToLower(), item.InnerText);
                }
            }
        }
    }

    /// <summary>
    /// Read from user.config (UserConfig.GetFieldName); an unknown field returns "".
    /// </summary>
    public static string GetUserField(string fieldName)
    {
        return UserConfig.GetFieldName(fieldName);
    }

    public static string GetSqlValue(string sqlkey)
    {
        string value = "";
        // TryGetValue writes null on a miss, so the empty-string start value is replaced and an
        // unknown key returns null. Keys were lower-cased when loaded, so a caller must pass the
        // lower-case name: GetTop finds nothing, while gettop matches. A null key throws
        // ArgumentNullException.
        SqlKeyValues.TryGetValue(sqlkey, out value);
        return value;
    }

    public static string GetSqlFormat(string sFormat)
    {
        StringBuilder strb = new StringBuilder();
        foreach (KeyValuePair<string, string> item in SqlKeyValues)
        {
            // sFormat receives the key as {0} and the value as {1}, one line per entry. With
            // {0}={1} and one entry gettop mapped to query Q, the result is gettop=Q followed by a
            // newline. An empty map gives an empty string.
            strb.AppendLine(string.Format(sFormat, item.Key, item.Value));
        }
        return strb.ToString();
    }
    public static string GetPropertyValue(string name)
    {
        try
        {
            // Looks up a public static property by its exact, case-sensitive name; without
            // FlattenHierarchy, static properties inherited from IConfig are not found.
            PropertyInfo pi = typeof(WebConfig).GetProperty(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            // Values become text, so UploadFileSize 2048 gives 2048 and a bool gives True or
            // False. An unknown name leaves pi null, and a null property value fails on ToString;
            // both are caught and return an empty string.
            return pi.GetValue(null, null).ToString();
        }
        catch
        {
            return "";
        }
    }

}
}
