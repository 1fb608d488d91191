/*
 * Serializable plain data about an application plugin. assVersion starts as "unknown", and every
 * other field starts null or false.
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// 应用插件
    /// </summary>
    [Serializable]
    public class Model_AppPlugin
    {
        public bool setuped;
        public string name;
        public string assemblyName;
        public string assVersion = "unknown";
        public string ucLeftmenu;

        public string configFile;
        public string indexPath;
        public Model_AppPlugin()
        {
        }
    }
}
