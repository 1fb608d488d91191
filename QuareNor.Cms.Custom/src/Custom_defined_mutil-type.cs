/*
 * Shared constants and the plugin registry. PageType, FieldHtmlType, FieldType, PayService and the
 * paired FlowAction/FlowRemark classes provide fixed codes and labels. AppPlugin reads
 * plugin.config once in its static constructor into a list of AppModel entries and a map from
 * assembly name to list position. GetAppModel answers lookups through that map, so the list and
 * the map must stay in step. FieldModel and AppModel are serializable holders with public fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace QuareNor.Cms.Custom
{
    public class PageType
    { 
        public const int Aspx = 0;
        public const int Index = 1;
        public const int List = 2;
        public const int Show = 3;
    }

    public class FieldHtmlType
    {
        public const string textType = "text";
        public const string textareaType = "textarea";
        public const string editerType = "editer";
        public const string datetimeType = "datetime";
        public const string dropdownlistType = "dropdownlist";
        public const string fileType = "file";
        public const string imageType = "image";
        public const string hiddenType = "hidden";
    }

    public class FieldType
    {
        /// <summary>
        /// These are data type names; datetimeType has the same text as FieldHtmlType.datetimeType,
        /// so the two cannot be told apart by value alone.
        /// </summary>
        public const string stringType = "string";
        public const string integerType = "integer";
        public const string datetimeType = "datetime";
        public const string decimalType = "decimal";
    }

    public class FlowAction
    {
        //支付
        public const string buy_alipay = "buy_alipay";
        /// <summary>
        /// Each buy_ code is buy_ plus a PayService value (alipay, netbank, tenpay, surplus); the
        /// charge_ group has no surplus entry and adds charge_hand, which has no PayService value.
        /// </summary>
        public const string buy_netbank = "buy_netbank";
        public const string buy_tenpay = "buy_tenpay";
        public const string buy_surplus = "buy_surplus";
        //充值
        public const string charge_alipay = "charge_alipay";
        public const string charge_netbank = "charge_netbank";
        public const string charge_tenpay = "charge_tenpay";
        public const string charge_hand = "charge_hand";
        //奖励
        public const string rebates = "rebates";
        //退款
        public const string exit_buy = "exit_buy";
        //退值
        public const string exit_charge = "exit_charge";
    }

    public class FlowRemark
    { 
        //支付
        public const string buy_alipay = "支付宝购买";
        /// <summary>
        /// The member names here match FlowAction's one for one, pairing each flow code with its
        /// display label.
        /// </summary>
        public const string buy_netbank = "网银购买";
        public const string buy_tenpay = "财付通购买";
        public const string buy_surplus = "余额购买";
        //充值
        public const string charge_alipay = "支付宝充值";
        public const string charge_netbank = "网银充值";
        public const string charge_tenpay = "财付通充值";
        public const string charge_hand = "手动充值";
        //奖励
        public const string rebates = "返利";
        //退款
        public const string exit_buy = "退款";
        //退值
        public const string exit_charge = "退值";
    }

    public class PayService
    {
        public const string alipay = "alipay";
        public const string netbank = "netbank";
        public const string tenpay = "tenpay";
        public const string surplus = "surplus";
    }

    [Serializable]
    public class FieldModel
    {
        public string fieldType = null;
        public string fieldName = null;
        public string fieldValue = null;
    }

    [Serializable]
    public class AppModel
    {
        /// <summary>
        /// Left null when the assembly element has no sysmodelidlist child; className, the three
        /// article method names and ucLeftmenu are likewise left null when their elements are
        /// absent.
        /// </summary>
        public string sysModelIdList;
        public bool setuped = false;
        public string assVersion = null;
        public string name = null;
        public string assemblyName = null;

        public string className = null;
        public string artAddMethod = null;
        public string artUptMethod = null;
        public string artDelMethod = null;

        public string ucLeftmenu = null;
    }

    public class AppPlugin
    {
        /// <summary>
        /// Filled once by the static constructor and returned by appList as the same list object,
        /// so changes made through appList are not reflected in _appDictionary.
        /// </summary>
        private static List<AppModel> _appList = null;
        public static List<AppModel> appList
        {
            get { return _appList; }
        }

        private static Dictionary<string, int> _appDictionary;
        static AppPlugin()
        {
            _appList = new List<AppModel>();
            _appDictionary = new Dictionary<string, int>();

            // When plugin.config is absent both collections stay empty, so appList is an empty
            // list and GetAppModel returns null for every key.
            if (File.Exists(QuareNor.Safe.IConfig.ConfigPath + "plugin.config"))
            {
                XmlDocument document = new XmlDocument();
                document.Load(QuareNor.Safe.IConfig.ConfigPath + "plugin.config");

                XmlNodeList nodes = document.SelectNodes("/configs/plugitem");
                foreach (XmlNode node in nodes)
                {
                    XmlNode nodeAssembly = node.SelectSingleNode("assembly");
                    XmlNode nodePlug = node.SelectSingleNode("plug");

                    AppModel am = new AppModel();
                    // Each plugitem needs both assembly and plug children, and plug needs
                    // assversion and setuped attributes; otherwise a NullReferenceException
                    // escapes the static constructor and the type fails to initialise.
                    am.name = nodePlug.InnerText;
                    am.assVersion = nodePlug.Attributes["assversion"].Value;
                    // setuped is true only for the text true in any letter case; yes, 1 or an
                    // empty value give false.
                    am.setuped = nodePlug.Attributes["setuped"].Value.ToLower() == "true";

                    am.assemblyName = nodeAssembly.SelectSingleNode("name").InnerText;
                    XmlNode nodeSysModelIdList = nodeAssembly.SelectSingleNode("sysmodelidlist");
                    if (nodeSysModelIdList != null)
                    {
                        am.sysModelIdList = nodeSysModelIdList.InnerText;
                    }
                    XmlNode nodeArticle = nodeAssembly.SelectSingleNode("article");
                    if (nodeArticle != null)
                    {
                        am.className = nodeArticle.Attributes["class"].Value;
                        // This reads the method element under an article child of the same
                        // assembly node; when it exists, all of add, upt and del are required.
                        XmlNode nodeArticleMethod = nodeAssembly.SelectSingleNode("article/method");
                        if (nodeArticleMethod != null)
                        {
                            am.artAddMethod = nodeArticleMethod.Attributes["add"].Value;
                            am.artUptMethod = nodeArticleMethod.Attributes["upt"].Value;
                            am.artDelMethod = nodeArticleMethod.Attributes["del"].Value;
                        }
                    }
                    XmlNode nodeUCLeftmenu = nodeAssembly.SelectSingleNode("ucenter/leftmenu");
                    if (nodeUCLeftmenu != null)
                    {
                        am.ucLeftmenu = nodeUCLeftmenu.InnerText;
                    }

                    _appList.Add(am);
                }
                // The index is built after every item is added, so positions match list order:
                // three plugitems map to 0, 1 and 2. Two plugitems with the same assembly name
                // make Add throw ArgumentException.
                int c = _appList.Count;
                for (int i = 0; i < c; i++)
                {
                    _appDictionary.Add(_appList[i].assemblyName, i);
                }
            }
        }

        public static AppModel GetAppModel(string key)
        {
            int i = 0;
            // Keys compare case-sensitively; a null key makes TryGetValue throw
            // ArgumentNullException, and an unknown key returns null.
            if(_appDictionary.TryGetValue(key, out i))
            {
                return _appList[i];
            }
            return null;
        }
    }
}
