namespace QuietFan.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resource1 {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource1() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuietFan.Resources.Resource1", typeof(Resource1).Assembly);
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
        
        internal static string FontFamily {
            get {
                return ResourceManager.GetString("FontFamily", resourceCulture);
            }
        }
        
        internal static string modelabelFontSize {
            get {
                return ResourceManager.GetString("modelabelFontSize", resourceCulture);
            }
        }
        
        internal static string contentlabelFontSize {
            get {
                return ResourceManager.GetString("contentlabelFontSize", resourceCulture);
            }
        }
        
        internal static string buttonFontSize {
            get {
                return ResourceManager.GetString("buttonFontSize", resourceCulture);
            }
        }
        
        internal static string modelabelOFF {
            get {
                return ResourceManager.GetString("modelabelOFF", resourceCulture);
            }
        }
        
        internal static string buttonOFF {
            get {
                return ResourceManager.GetString("buttonOFF", resourceCulture);
            }
        }
        
        internal static string contentlabelOFF {
            get {
                return ResourceManager.GetString("contentlabelOFF", resourceCulture);
            }
        }
        
        internal static string modelabelON {
            get {
                return ResourceManager.GetString("modelabelON", resourceCulture);
            }
        }
        
        internal static string buttonON {
            get {
                return ResourceManager.GetString("buttonON", resourceCulture);
            }
        }
        
        internal static string contentlabelON {
            get {
                return ResourceManager.GetString("contentlabelON", resourceCulture);
            }
        }
        
        internal static string menuItemEnableFan {
            get {
                return ResourceManager.GetString("menuItemEnableFan", resourceCulture);
            }
        }
        
        internal static string menuItemDisableFan {
            get {
                return ResourceManager.GetString("menuItemDisableFan", resourceCulture);
            }
        }
        
        internal static string menuItemExit {
            get {
                return ResourceManager.GetString("menuItemExit", resourceCulture);
            }
        }
    }
}
