namespace Plugin.Diablo_III.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("v1.0.8.16603")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string GameVersion {
            get {
                return ((string)(this["GameVersion"]));
            }
            set {
                this["GameVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Checked")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.Forms.CheckState AutoDetectResolution {
            get {
                return ((global::System.Windows.Forms.CheckState)(this["AutoDetectResolution"]));
            }
            set {
                this["AutoDetectResolution"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5760")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 HorizontalResolution {
            get {
                return ((global::System.Int32)(this["HorizontalResolution"]));
            }
            set {
                this["HorizontalResolution"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1080")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 VerticalResolution {
            get {
                return ((global::System.Int32)(this["VerticalResolution"]));
            }
            set {
                this["VerticalResolution"] = value;
            }
        }
    }
}
