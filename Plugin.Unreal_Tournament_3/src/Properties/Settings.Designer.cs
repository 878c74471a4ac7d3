namespace Plugin.Unreal_Tournament_3.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("Checked")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.Forms.CheckState AutoDetection {
            get {
                return ((global::System.Windows.Forms.CheckState)(this["AutoDetection"]));
            }
            set {
                this["AutoDetection"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 AspectX {
            get {
                return ((global::System.Int32)(this["AspectX"]));
            }
            set {
                this["AspectX"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 AspectY {
            get {
                return ((global::System.Int32)(this["AspectY"]));
            }
            set {
                this["AspectY"] = value;
            }
        }
    }
}
