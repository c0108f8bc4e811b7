namespace Lorvirix.Licensing
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Reflection.ObfuscationAttribute(StripAfterObfuscation=false)]
    [System.Diagnostics.DebuggerNonUserCode()]
    class LicenseExtensionsResources
    {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LicenseExtensionsResources() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = ResourceManagers.ForClass<LicenseExtensionsResources>(Defaults.DefaultTitle(), StringTable.GetString(-305498703));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ContactByOem {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305498725), resourceCulture);
            }
        }
        
        internal static string ContactByLorvirix {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305498648), resourceCulture);
            }
        }
        
        internal static string EvaluationNote {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305498639), resourceCulture);
            }
        }
        
        internal static string EvaluationSolution {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305498684), resourceCulture);
            }
        }
        
        internal static string ExpiredNote {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499613), resourceCulture);
            }
        }
        
        internal static string ExpiredSolution {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499599), resourceCulture);
            }
        }
        
        internal static string Message {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305559417), resourceCulture);
            }
        }
        
        internal static string SupportExpiredNote {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499621), resourceCulture);
            }
        }
        
        internal static string SupportExpiredSolution {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499550), resourceCulture);
            }
        }
        
        internal static string Title {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499571), resourceCulture);
            }
        }
    }
}
