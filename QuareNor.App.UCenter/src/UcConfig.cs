/*
 * Static settings for the UCenter plugin: constants for the short name, version and table prefix,
 * plus the install state, entry path and two email template ids. The static constructor loads
 * these once. It reads the plugin record from PluginConfig and then, if plugin.config exists,
 * takes the comma-separated template id list from this plugin's node.
 */
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.IO;
using QuareNor.Safe;
using QuareNor.Cms.Custom;
using QuareNor.Cms.Utility;
using QuareNor.Common;

namespace QuareNor.App.UCenter
{
	/// <summary>
	/// UcConfig 的摘要说明。
	/// </summary>
	public class UcConfig
	{
        
		public const string assShortName = "UCenter";
		public const string assVersion = "3.7";
		public const string tabPrefix = "ucl_";

		public static readonly bool assSetuped = false;

		/// <summary>
		/// 模块入口路径
		/// </summary>
		public static readonly string indexPath = "";

		public static readonly int registerEmailTempletId = 0;
		public static readonly int getpasswordEmailTempletId = 0;

		static UcConfig()
		{
			//加载插件状态
			Model_AppPlugin ap = PluginConfig.GetModel_AppPlugin("QuareNor.App.UCenter");
			assSetuped = ap.setuped;
			indexPath = ap.indexPath;


			//加载邮件模板编号列表
			if (File.Exists(IConfig.ConfigPath + "plugin.config"))
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(IConfig.ConfigPath + "plugin.config");
				XmlNode habilitationEle = doc.SelectSingleNode("/configs/plugitem[@name='QuareNor.App.UCenter']");
				XmlNode node = habilitationEle.SelectSingleNode("assembly/ucenter/emailtempletidlist");
				// The first id is the registration template and the second is the password
				// template, so the list needs at least two numeric entries.
				string[] ids = node.InnerText.Split(',');
				registerEmailTempletId = int.Parse(ids[0]);
				getpasswordEmailTempletId = int.Parse(ids[1]);
			}
		}


		/// <summary>
		/// 获取左边栏菜单
		/// </summary>
		public static string GetLeftFormat(string filepath)
		{
			StringBuilder str = new StringBuilder();
			// Joins the left-menu markup of every installed plugin and hands it to
			// DataHelper.GetCacheFile with the given path.
			foreach (KeyValuePair<string, Model_AppPlugin> kv in PluginConfig.appList)
			{
				if (kv.Value.setuped) str.Append(kv.Value.ucLeftmenu);
			}
			return DataHelper.GetCacheFile(filepath, str.ToString());
		}
	}
}
