/*
 * Loads member settings and custom field mappings from user.config once, in the static
 * constructor, and exposes them through static properties. InitConfig reads the scalar settings
 * and InitFields rebuilds the field dictionary. Both reload the file when passed null, so they can
 * refresh state after startup. GetFieldName and GetFieldNameList map internal field names to each
 * Model_UserField's fieldTrueName.
 */
using System;
using System.Xml;
using System.Web;
using System.Collections.Generic;
using QuareNor.Safe;
using QuareNor.Common.Templet;
using QuareNor.Common;
using System.Text;

namespace QuareNor.Cms.Custom
{
    public class UserConfig
    {
        /// <summary>
        /// 配置文件
        /// </summary>
        public const string configfilename = "user.config";

        /// <summary>
        /// 会员信息自定义字段集合
        /// </summary>
        private static Dictionary<string, Model_UserField> _userFieldsList = null;

        private static string _userstablename;
        private static string _usersencryptway;
        private static string _usersencryptinterface;
        private static string _userslockeds;
        private static string _usersfakecount;
        private static int _usersregister = 0;
        private static int _usersverifyemailid = 0;
        private static int _userlogintype;

        public static string UsersTableName { get { return _userstablename; } }

        public static string UsersEncryptWay { get { return _usersencryptway; } }

        public static string UsersEncryptInterface { get { return _usersencryptinterface; } }

        public static string UsersLockeds { get { return _userslockeds; } }

        public static string UsersFakeCount { get { return _usersfakecount; } }

        public static int UsersRegister { get { return _usersregister; } }

        public static int UsersVerifyEmailId { get { return _usersverifyemailid; } }

        public static int UsersLoginType { get { return _userlogintype; } }

        public static Dictionary<string, Model_UserField> FieldsList { get { return _userFieldsList; } }

        /// <summary>
        /// 用内部名获取字段真实值
        /// </summary>
        public static string GetFieldName(string fieldName)
        {
            Model_UserField model = null;
            // An unknown name gives an empty string rather than an exception.
            if (_userFieldsList.TryGetValue(fieldName, out model))
            {
                return model.fieldTrueName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 获取某几个字段用,连接的字符串
        /// </summary>
        public static string GetFieldNameList(params string[] fieldNames)
        {
            StringBuilder cols = new StringBuilder();
            foreach (string single in fieldNames)
            {
                Model_UserField model = null;
                // Unknown names are skipped. If a maps to name1, b maps to name2 and x is unknown,
                // then ('a','x','b') gives 'name1,name2', and no matches give an empty string.
                if (_userFieldsList.TryGetValue(single, out model))
                {
                    cols.Append(model.fieldTrueName + ",");
                }
            }
            return cols.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Any failure here, such as a missing file or node, makes the type initializer throw, and
        /// every later use of UserConfig then throws TypeInitializationException.
        /// </summary>
        static UserConfig()
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(IConfig.ConfigPath + configfilename);
            // One parsed document serves both steps, so the file is read only once at startup.
            InitConfig(xml);
            InitFields(xml);

            xml = null;
        }

        /// <summary>
        /// 初始化会员基本配置信息
        /// </summary>
        /// <param name="xml"></param>
        internal static void InitConfig(XmlDocument xml)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(IConfig.ConfigPath + configfilename);
            }
            // Each node is required: a missing one makes SelectSingleNode return null, and the
            // property access throws. The string settings use InnerXml, so entities in them stay
            // escaped.
            _userstablename = xml.SelectSingleNode("/users/tablename").InnerXml.Trim();
            _usersencryptway = xml.SelectSingleNode("/users/encryptway").InnerXml.Trim();
            _usersencryptinterface = xml.SelectSingleNode("/users/encryptinterface").InnerXml.Trim();
            _userslockeds = xml.SelectSingleNode("/users/lockeds").InnerXml.Trim();
            _usersfakecount = xml.SelectSingleNode("/users/fakecount").InnerXml.Trim();
            // The integer settings go through int.Parse, so empty or non-numeric text throws
            // FormatException.
            _usersregister = int.Parse(xml.SelectSingleNode("/users/register").InnerText.Trim());
            _usersverifyemailid = int.Parse(xml.SelectSingleNode("/users/verifyemailid").InnerText.Trim());
            _userlogintype = int.Parse(xml.SelectSingleNode("/users/logintype").InnerText.Trim());
        }

        internal static void InitFields(XmlDocument xml)
        {
            if (xml == null)
            {
                xml = new XmlDocument();
                xml.Load(IConfig.ConfigPath + configfilename);
            }
            // A fresh dictionary replaces the old one, so a reload drops fields that were removed
            // from the file instead of merging them.
            _userFieldsList = new Dictionary<string, Model_UserField>();
            XmlNodeList nodes = xml.SelectNodes("/users/fields/item");
            foreach (XmlNode node in nodes)
            {
                XmlAttribute name = node.Attributes["name"];
                XmlAttribute type = node.Attributes["type"];
                // Add throws on a duplicate name attribute, and a missing name or type attribute
                // throws a NullReferenceException. Keys are case-sensitive.
                _userFieldsList.Add(name.Value, new Model_UserField(type.Value, name.Value, node.InnerXml));
            }
        }
    }
}
