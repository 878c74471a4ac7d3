namespace Plugin.Kingdoms_of_Amalure_Reckoning.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 GameVersion {
            get {
                return ((global::System.Int32)(this["GameVersion"]));
            }
            set {
                this["GameVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 Fov {
            get {
                return ((global::System.Int32)(this["Fov"]));
            }
            set {
                this["Fov"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5760")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 NormalX {
            get {
                return ((global::System.Int32)(this["NormalX"]));
            }
            set {
                this["NormalX"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1080")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 NormalY {
            get {
                return ((global::System.Int32)(this["NormalY"]));
            }
            set {
                this["NormalY"] = value;
            }
        }
    }
}
