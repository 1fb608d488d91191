/*
 * Reads the shop plugin's registration once, in the static constructor, to set the install flag,
 * the entry path and the settings file path, then loads and saves the shop settings as a
 * serialized file at that path. GetShopInfo reads the file on its first call and keeps the result,
 * and SetShopInfo replaces that cached object and writes it back.
 */
using System;
using QuareNor.App.Shop.Model;
using QuareNor.Cms.Custom;
using QuareNor.Common;
using QuareNor.Safe;

namespace QuareNor.App.Shop
{
    /// <summary>
    /// 购物车配置
    /// </summary>
    public class ShopConfig
    {
        #region 预定义

        /// <summary>
        /// 缩写
        /// </summary>
        public const string assShortName = "SHOP";

        /// <summary>
        /// 版本
        /// </summary>
        public const string assVersion = "3.8";

        /// <summary>
        /// 表前缀
        /// </summary>
        public const string tabPrefix = "shp_";

        /// <summary>
        /// 是否已安装
        /// </summary>
        public static readonly bool assSetuped = false;

        /// <summary>
        /// 模块入口路径
        /// </summary>
        public static readonly string indexPath = "";

        #endregion

        private static object lockHelper = new object();
        private static String configPath = "";

        /// <summary>
        /// 配置信息缓存
        /// </summary>
        private static ShopInfo _shopInfo = null;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ShopConfig()
        {
            Model_AppPlugin assdata = PluginConfig.GetModel_AppPlugin("QuareNor.App.Shop");
            assSetuped = assdata.setuped;
            indexPath = assdata.indexPath;
            // The path is the config root, then the plugin subfolder, then the plugin's own config
            // file name.
            configPath = IConfig.ConfigPath + "plugin\\" + assdata.configFile;
        }

        /// <summary>
        /// Only the first call with an empty cache reads the file, so later changes to the file are
        /// not seen.
        /// </summary>
        public static ShopInfo GetShopInfo()
        {
            if (_shopInfo == null)
            {
                _shopInfo = (ShopInfo)Utils.Deserialize(configPath, typeof(ShopInfo));
            }
            return _shopInfo;
        }

        /// <summary>
        /// 设置
        /// </summary>
        public static bool SetShopInfo(ShopInfo shopInfo)
        {
            lock (lockHelper)
            {
                // The cache is updated before writing, so later reads return this object without
                // reading the file again.
                _shopInfo = shopInfo;
                Utils.Serialiaze(configPath, _shopInfo, typeof(ShopInfo));
            }
            // Always returns true.
            return true;
        }

    }
}
