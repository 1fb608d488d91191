/*
 * Loads member settings and member field definitions from user.config into static fields, once, in
 * the static constructor. The file is read from IConfig.ConfigPath plus "user.config". InitConfig
 * copies the scalar settings, and InitFields rebuilds the field dictionary keyed by field name,
 * which GetFieldName and GetFieldNameList look up. Loading errors are not caught here, so a
 * missing file, element or attribute makes every use of the type fail with
 * TypeInitializationException.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using QuareNor.Safe;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 会员配置文件类型 [user.config]
    /// </summary>
    public class UserConfig
    {
        public const string configfilename = "user.config";

        #region private static 变量

        /// <summary>
        /// 缓存会员配置列表
        /// </summary>
        static Dictionary<string, Model_UserField> _userFieldsList = null;

        static string _userstablename;
        static string _usersencryptway;
        static string _usersencryptinterface;
        static string _userslockeds;
        static string _usersfakecount;
        /// <summary>
        /// These initial values hold only until InitConfig parses the file.
        /// </summary>
        static int _usersregister = 0;
        static int _usersverifyemailid = 0;
        static int _userlogintype;

        #endregion

        #region public static 属性

        /// <summary>
        /// 会员所在数据库表名
        /// </summary>
        public static string UsersTableName
        {
            get
            {
                return _userstablename;
            }
        }
        /// <summary>
        /// 会员密码加密方式
        /// </summary>
        public static string UsersEncryptWay
        {
            get
            {
                return _usersencryptway;
            }
        }
        /// <summary>
        /// 会员加密接口
        /// </summary>
        public static string UsersEncryptInterface
        {
            get
            {
                return _usersencryptinterface;
            }
        }
        /// <summary>
        /// 禁止注册的词
        /// </summary>
        public static string UsersLockeds
        {
            get
            {
                return _userslockeds;
            }
        }
        /// <summary>
        /// 立即激活请求
        /// </summary>
        public static string UsersFakeCount
        {
            get
            {
                return _usersfakecount;
            }
        }
        /// <summary>
        /// 访客免费注册 1允许0禁止
        /// </summary>
        public static int UsersRegister
        {
            get
            {
                return _usersregister;
            }
        }
        /// <summary>
        /// 免费注册是否开启邮箱验证
        /// </summary>
        public static int UsersVerifyEmailId
        {
            get
            {
                return _usersverifyemailid;
            }
        }
        /// <summary>
        /// 会员登录方式，1普通登录，2邮箱登录
        /// </summary>
        public static int UsersLoginType
        {
            get
            {
                return _userlogintype;
            }
        }

        /// <summary>
        /// 系统会员字段集
        /// </summary>
        public static Dictionary<string, Model_UserField> FieldsList
        {
            get
            {
                return _userFieldsList;
            }
        }

        #endregion

        #region public static 方法

        /// <summary>
        /// 返回指定字段的字段名称，如果该字段不存在返回空
        /// </summary>
        /// <param name="fieldName">字段名</param>
        public static string GetFieldName(string fieldName)
        {
            Model_UserField entity = null;
            // Keys compare case-sensitively. An unknown name gives "" instead of throwing, while a
            // null name throws ArgumentNullException from the dictionary.
            if (_userFieldsList.TryGetValue(fieldName, out entity))
            {
                return entity.fieldTrueName;
            }
            return "";
        }

        /// <summary>
        /// 返回以逗号分割的字段的名称集
        /// </summary>
        /// <param name="fieldNames">字段列表</param>
        public static string GetFieldNameList(params string[] fieldNames)
        {
            StringBuilder str = new StringBuilder();
            foreach (string fieldName in fieldNames)
            {
                Model_UserField entity = null;
                // Unknown names are skipped. For example, with entries for "email" and "mobile",
                // GetFieldNameList("email", "x", "mobile") returns their two true names joined by
                // one comma, and no match at all returns "".
                if (_userFieldsList.TryGetValue(fieldName, out entity))
                {
                    str.Append(entity.fieldTrueName + ",");
                }
            }
            return str.ToString().TrimEnd(',');
        }

        #endregion

        static UserConfig()
        {
            // The document is parsed once and shared by both initializers.
            XmlDocument xml = new XmlDocument();
            xml.Load(IConfig.ConfigPath + configfilename);
            InitConfig(xml);
            InitFields(xml);
            xml = null;
        }

        /// <summary>
        /// 系统常规配置初始化
        /// </summary>
        internal static void InitConfig(XmlDocument xml)
        {
            // A null argument makes the method load user.config itself, so it can be called again
            // to reload.
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(IConfig.ConfigPath + configfilename);
            }

            _userstablename = xml.SelectSingleNode("/users/tablename").InnerXml.Trim();
            _usersencryptway = xml.SelectSingleNode("/users/encryptway").InnerXml.Trim();
            _usersencryptinterface = xml.SelectSingleNode("/users/encryptinterface").InnerXml.Trim();
            _userslockeds = xml.SelectSingleNode("/users/lockeds").InnerXml.Trim();
            _usersfakecount = xml.SelectSingleNode("/users/fakecount").InnerXml.Trim();
            // int.Parse throws on empty or non-numeric text, and the remaining settings are not
            // assigned.
            _usersregister = int.Parse(xml.SelectSingleNode("/users/register").InnerText.Trim());
            _usersverifyemailid = int.Parse(xml.SelectSingleNode("/users/verifyemailid").InnerText.Trim());
            _userlogintype = int.Parse(xml.SelectSingleNode("/users/logintype").InnerText.Trim());
        }

        /// <summary>
        /// 会员字段配置初始化
        /// </summary>
        internal static void InitFields(XmlDocument xml)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(IConfig.ConfigPath + configfilename);
            }

            // A new dictionary replaces the old one as a whole, so a reference taken earlier from
            // FieldsList keeps the old entries.
            _userFieldsList = new Dictionary<string, Model_UserField>();
            XmlNodeList nodelist = xml.SelectNodes("/users/fields/item");
            foreach (XmlNode node in nodelist)
            {
                XmlAttribute att1 = node.Attributes["name"];
                XmlAttribute att2 = node.Attributes["type"];
                // Both the name and type attributes must exist, and a repeated name makes Add
                // throw ArgumentException. The true name is the element's raw inner XML, not
                // trimmed.
                _userFieldsList.Add(att1.Value, new Model_UserField(att2.Value, att1.Value, node.InnerXml));
            }
        }
    }
}
