/*
 * Typed, read-only access to the web project's application settings through one shared Settings
 * instance.
 */
namespace QuareNor.Cms.Web.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// ApplicationSettingsBase.Synchronized wraps the instance so concurrent requests can read
        /// it through Default.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>图片服务器的注册服务地址（本机的替身服务，见stubs/ImgServer）</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8097/RegisterService.asmx")]
        public string QuareNor_Cms_Web_ImgServer_RegisterService {
            get {
                // Looks the setting up by name. When the configuration holds no value, the
                // DefaultSettingValue attribute above supplies it; with no setter, the property
                // can't be changed at application scope.
                return ((string)(this["QuareNor_Cms_Web_ImgServer_RegisterService"]));
            }
        }
    }
}
