namespace Plugin.The_Darkness_II.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("17")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 AspectRatio {
            get {
                return ((global::System.Int32)(this["AspectRatio"]));
            }
            set {
                this["AspectRatio"] = value;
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
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("450")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Int32 TrackBarValue {
            get {
                return ((global::System.Int32)(this["TrackBarValue"]));
            }
            set {
                this["TrackBarValue"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("45")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string LabelTrackBarValue {
            get {
                return ((string)(this["LabelTrackBarValue"]));
            }
            set {
                this["LabelTrackBarValue"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Checked")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.Forms.CheckState EnableAspectRatioFix {
            get {
                return ((global::System.Windows.Forms.CheckState)(this["EnableAspectRatioFix"]));
            }
            set {
                this["EnableAspectRatioFix"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Unchecked")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.Forms.CheckState EnableInterfaceClippingFix {
            get {
                return ((global::System.Windows.Forms.CheckState)(this["EnableInterfaceClippingFix"]));
            }
            set {
                this["EnableInterfaceClippingFix"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Checked")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.Forms.CheckState EnableFieldOfViewFix {
            get {
                return ((global::System.Windows.Forms.CheckState)(this["EnableFieldOfViewFix"]));
            }
            set {
                this["EnableFieldOfViewFix"] = value;
            }
        }
    }
}
