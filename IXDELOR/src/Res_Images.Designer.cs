namespace IXDELOR {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Res_Images {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("IXDELOR.Res_Images", typeof(Res_Images).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap folder {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("folder", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap folder_open {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("folder_open", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap zigzag {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("zigzag", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap folder_gray {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("folder_gray", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap babuchka {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("babuchka", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Crossing_background {
            get {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Crossing_background", resourceCulture);
            }
        }
    }
}
