namespace Plugin.Warhammer_40000_Space_Marine.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.UInt32 ResolutionSetting {
            get {
                return ((global::System.UInt32)(this["ResolutionSetting"]));
            }
            set {
                this["ResolutionSetting"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 DisplayCount {
            get {
                return ((global::System.Int32)(this["DisplayCount"]));
            }
            set {
                this["DisplayCount"] = value;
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
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6056")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 CorrectedX {
            get {
                return ((global::System.Int32)(this["CorrectedX"]));
            }
            set {
                this["CorrectedX"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1080")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 CorrectedY {
            get {
                return ((global::System.Int32)(this["CorrectedY"]));
            }
            set {
                this["CorrectedY"] = value;
            }
        }
    }
}
