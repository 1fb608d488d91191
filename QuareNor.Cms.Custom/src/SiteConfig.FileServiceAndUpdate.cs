/*
 * Exposes the file-service settings (an enable flag plus image and file URLs), the debug-log flag
 * and the auto-update settings as read-only static properties over private static fields. Nothing
 * in this part assigns those fields, so until the config loader sets them the flags read false and
 * the strings read null.
 */
using System;
using System.Xml;
using System.Web;
using QuareNor.Safe;
using QuareNor.Common.Templet;
using System.Reflection;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 配置加载类（4.6.2版的配置项，读取见SiteConfig.cs的InitConfig）
    /// </summary>
    public partial class SiteConfig :IConfig 
    {
        /// <summary>
        /// Explicitly false so the auto-update feature is off unless the loaded config turns it on.
        /// </summary>
        private static bool _isautoupdate = false;
        private static string _autodatespan;

        #region config-fileservice
        private static bool _fileservice_enable;
        private static string _fileservice_imgurl;
        private static string _fileservice_fileurl;
        #endregion

        public static bool FileserviceEnable { get { return _fileservice_enable; } }

        public static string FileserviceImgurl { get { return _fileservice_imgurl; } }

        public static string FileserviceFileurl { get { return _fileservice_fileurl; } }

        public static bool IsLogDebug { get { return _logdebug_isdebug; } }

        public static bool IsAutoUpdate { get { return _isautoupdate; } }

        public static string AutoDateSpan { get { return _autodatespan; } }
    }
}
