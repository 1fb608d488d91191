/*
 * Reads the payment plugin's settings once, in a static constructor that runs before either field
 * is first used. It records whether the plugin is installed and takes the notify-query address
 * from the plugin config XML.
 */
using System.Xml;
using QuareNor.Safe;
using QuareNor.Cms.Custom;

namespace QuareNor.App.Payment
{
    /// <summary>
    /// 在线支付插件配置(plugin.config)
    /// </summary>
    public class PayConfig
    {
        /// <summary>
        /// 是否已安装
        /// </summary>
        public static readonly bool assSetuped = false;

        /// <summary>
        /// 支付宝通知校验(notify_id)地址
        /// </summary>
        public static readonly string notifyQueryUrl = "";

        static PayConfig()
        {
            Model_AppPlugin ap = PluginConfig.GetModel_AppPlugin("QuareNor.App.Payment");
            assSetuped = ap.setuped;

            XmlDocument doc = new XmlDocument();
            // With no resolver set, external DTDs and entities named in the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(IConfig.ConfigPath + PluginConfig.configfilename);
            XmlNode node = doc.SelectSingleNode("/configs/plugitem[@name='QuareNor.App.Payment']/assembly/payment/notifyqueryurl");
            // notifyQueryUrl keeps its empty default when the node is absent.
            if (node != null) notifyQueryUrl = node.InnerText.Trim();
        }
    }
}
