namespace QuietFan.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuietFan.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_16 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_20 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_24 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_256 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_30 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_30", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_32 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_36 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_36", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_40 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_48 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_60 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_60", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_64 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_72 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_72", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_80 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_80", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_off_targetsize_96 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_off_targetsize_96", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_16 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_20 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_24 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_256 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_256", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_30 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_30", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_32 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_36 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_36", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_40 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_48 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_60 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_60", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_64 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_72 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_72", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_80 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_80", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap briveria_quitemode_on_targetsize_96 {
            get {
                object obj = ResourceManager.GetObject("briveria_quitemode_on_targetsize_96", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
