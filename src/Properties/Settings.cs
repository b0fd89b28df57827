/*
 * User-scoped settings behind one shared synchronized instance. Each property reads and writes its
 * value by key through the base indexer, and falls back to the default in its attribute until a
 * value is saved. The window reads them at startup and on every restart, and persists them with
 * Save.
 */
namespace WpfApp1.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// The Synchronized wrapper serializes access, because both the window and the reader task
        /// read these values.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// One of two log directories, picked by usedLogDir; an empty value is treated as unset and
        /// stops the loop with an error.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string logDir {
            get {
                return ((string)(this["logDir"]));
            }
            set {
                this["logDir"] = value;
            }
        }
        
        /// <summary>
        /// The default of 0 is never applied, because the window only moves to positive stored
        /// coordinates.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double windowTop {
            get {
                return ((double)(this["windowTop"]));
            }
            set {
                this["windowTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double windowLeft {
            get {
                return ((double)(this["windowLeft"]));
            }
            set {
                this["windowLeft"] = value;
            }
        }
        
        /// <summary>
        /// Matched as a substring of the source or target field of each log line; empty blocks the
        /// loop.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string charNameFull {
            get {
                return ((string)(this["charNameFull"]));
            }
            set {
                this["charNameFull"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string logDir2 {
            get {
                return ((string)(this["logDir2"]));
            }
            set {
                this["logDir2"] = value;
            }
        }
        
        /// <summary>
        /// 1 selects logDir2, and any other value selects logDir.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int usedLogDir {
            get {
                return ((int)(this["usedLogDir"]));
            }
            set {
                this["usedLogDir"] = value;
            }
        }
        
        /// <summary>
        /// Length of the rolling DPS window in seconds; it also sets the bucket count and the graph
        /// width.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int trackingWindow {
            get {
                return ((int)(this["trackingWindow"]));
            }
            set {
                this["trackingWindow"] = value;
            }
        }
        
        /// <summary>
        /// Seconds per bucket; initTracker rewrites it so that a whole number of buckets fills the
        /// window exactly.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double trackingGranularity {
            get {
                return ((double)(this["trackingGranularity"]));
            }
            set {
                this["trackingGranularity"] = value;
            }
        }
        
        /// <summary>
        /// Applied to the main window once, at construction.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.75")]
        public double WindowOpacity {
            get {
                return ((double)(this["WindowOpacity"]));
            }
            set {
                this["WindowOpacity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WindowTransparencyEnabled {
            get {
                return ((bool)(this["WindowTransparencyEnabled"]));
            }
            set {
                this["WindowTransparencyEnabled"] = value;
            }
        }
        
        /// <summary>
        /// Pixel width of one bucket bar, which also scales the graph width and the hit queue
        /// length.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int trackingGraphBarWidth {
            get {
                return ((int)(this["trackingGraphBarWidth"]));
            }
            set {
                this["trackingGraphBarWidth"] = value;
            }
        }
    }
}
