/*
 * Holds the forum plugin's fixed constants, reads its install flag, entry path and settings file
 * location from the plugin registry, and loads and saves a BbsInfo settings object stored at that
 * location. The settings object is cached in a static field after the first load, and SetBbsInfo
 * replaces that cache and rewrites the file. The model id helpers re-read a comma-separated id
 * list from the registered app entry on every call, so they never cache it.
 */
using QuareNor.Common;

using QuareNor.Cms.Custom;
using QuareNor.Safe;
using QuareNor.App.Bbs.Model;
namespace QuareNor.App.Bbs
{
    public class BbsConfig
    {
        #region const assAppInfo
        /// <summary>
        /// 插件短名称
        /// </summary>
        public const string assShortName = "MINBBS";
        /// <summary>
        /// 插件版本号
        /// </summary>
        public const string assVersion = "3.8";
        /// <summary>
        /// 插件数据表前缀
        /// </summary>
        public const string tabPrefix = "bbs_";
        #endregion

        #region public readonly bool assSetuped;
        /// <summary>
        /// 插件是否安装
        /// </summary>
        public readonly static bool assSetuped = false;
        #endregion

        #region public readonly static string indexPath;
        /// <summary>
        /// 插件入口路径
        /// </summary>
        public readonly static string indexPath = "";
        #endregion

        #region private readonly static object lockHelper;
        /// <summary>
        /// 操作锁
        /// </summary>
        private static object lockHelper = new object();
        #endregion
        #region private string configPath;
        /// <summary>
        /// 配置文件路径
        /// </summary>
        private static string configPath = "";
        #endregion

        #region private static BbsInfo _bbsInfo;
        /// <summary>
        /// 插件配置属性
        /// </summary>
        private static BbsInfo _bbsInfo = null;
        #endregion


        /// <summary>
        /// Runs once, before any static member is first used. configPath must be set here for
        /// GetBbsInfo and SetBbsInfo to work; for example, a configFile of "bbs.config" gives
        /// IConfig.ConfigPath followed by plugin\bbs.config.
        /// </summary>
        static BbsConfig()
        {
            //初始化构造函数
            Model_AppPlugin model = PluginConfig.GetModel_AppPlugin("QuareNor.App.Bbs");
            assSetuped = model.setuped;
            indexPath = model.indexPath;
            configPath = IConfig.ConfigPath + @"plugin\" + model.configFile;
        }

        /// <summary>
        /// 论坛内容模型ID列表(旧版按模型建版块,plugin.config的assembly/sysmodelidlist)
        /// </summary>
        private static string GetSysModelIdList()
        {
            // Looks the entry up by a fixed assembly name on each call; a missing entry or a null
            // list both yield an empty string.
            AppModel am = AppPlugin.appList.Find(m => m.assemblyName == "QuareNor.App.Bbs");
            return am == null || am.sysModelIdList == null ? "" : am.sysModelIdList;
        }

        /// <summary>
        /// 论坛内容模型ID(列表中的第一个,无则为0)
        /// </summary>
        public static int sysModelId
        {
            get
            {
                // Splitting "12,15" gives "12", so the result is 12. An empty list splits into one
                // empty element, and a first entry that Utils.IsNumeric rejects gives 0.
                string first = GetSysModelIdList().Split(',')[0];
                return Utils.IsNumeric(first) ? int.Parse(first) : 0;
            }
        }

        /// <summary>
        /// 是否论坛内容模型
        /// </summary>
        public static bool ExistId(int id)
        {
            // Wrapping both sides in commas forces whole-entry matches: with list "12,15", id 1
            // tests ",1," against ",12,15," and is false, while id 15 is true.
            return ("," + GetSysModelIdList() + ",").Contains("," + id + ",");
        }

        /// <summary>
        /// 获取论坛配置信息
        /// </summary>
        public static BbsInfo GetBbsInfo()
        {
            // Lazy load with no lock. If deserialization yields null, the field stays null and the
            // next call tries the file again.
            if (_bbsInfo == null)
            {
                _bbsInfo = (BbsInfo)Utils.Deserialize(configPath, typeof(BbsInfo));
            }
            return _bbsInfo;
        }
        /// <summary>
        /// 设置论坛配置信息
        /// </summary>
        public static bool SetBbsInfo(BbsInfo bbsInfo)
        {
            // The lock keeps concurrent writers from interleaving the cache swap and the file
            // write. The method returns true whenever Serialiaze returns without throwing.
            lock (lockHelper)
            {
                _bbsInfo = bbsInfo;
                Utils.Serialiaze(configPath, _bbsInfo, typeof(BbsInfo));
            }
            return true;
        }

    }
}
