/*
 * Serializable description of an application plugin; assVersion defaults to "unknown", and the
 * other fields default to null or false.
 */
using System;

namespace QuareNor.Cms.Custom
{
    /// <summary>
    /// Model用户应用插件
    /// </summary>
    [Serializable]
    public class Model_AppPlugin
    {
        public bool setuped;
        public string name;
        public string assemblyName;
        public string ucLeftmenu;
        public string configFile;
        public string indexPath;
        public string assVersion = "unknown";
    }
}
