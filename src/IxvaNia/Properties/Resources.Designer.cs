namespace IxvaNia.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxvaNia.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static System.Drawing.Icon icon_256x256 {
            get {
                object obj = ResourceManager.GetObject("icon_256x256", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_blackBlank_100x100 {
            get {
                object obj = ResourceManager.GetObject("img_blackBlank_100x100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_closeButton {
            get {
                object obj = ResourceManager.GetObject("img_closeButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_launcher_background {
            get {
                object obj = ResourceManager.GetObject("img_launcher_background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_launcher_bg_ex {
            get {
                object obj = ResourceManager.GetObject("img_launcher_bg_ex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_minimizationButton {
            get {
                object obj = ResourceManager.GetObject("img_minimizationButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_optionButton {
            get {
                object obj = ResourceManager.GetObject("img_optionButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_patch_btn {
            get {
                object obj = ResourceManager.GetObject("img_patch_btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_platform_bg {
            get {
                object obj = ResourceManager.GetObject("img_platform_bg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_platform_discord_icon {
            get {
                object obj = ResourceManager.GetObject("img_platform_discord_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_platform_home_icon {
            get {
                object obj = ResourceManager.GetObject("img_platform_home_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_platform_market_icon {
            get {
                object obj = ResourceManager.GetObject("img_platform_market_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_platform_twitter_icon {
            get {
                object obj = ResourceManager.GetObject("img_platform_twitter_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_start_btn {
            get {
                object obj = ResourceManager.GetObject("img_start_btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_window_bottom_contentsBG {
            get {
                object obj = ResourceManager.GetObject("img_window_bottom_contentsBG", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap img_window_topbar_title_logo {
            get {
                object obj = ResourceManager.GetObject("img_window_topbar_title_logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static byte[] NotoSansCJKkr_Light {
            get {
                object obj = ResourceManager.GetObject("NotoSansCJKkr_Light", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Pretendard_Light {
            get {
                object obj = ResourceManager.GetObject("Pretendard_Light", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Pretendard_Regular {
            get {
                object obj = ResourceManager.GetObject("Pretendard_Regular", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static byte[] Pretendard_SemiBold {
            get {
                object obj = ResourceManager.GetObject("Pretendard_SemiBold", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
