namespace Lorvirix.Licensing
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Reflection.ObfuscationAttribute(StripAfterObfuscation=false)]
    [System.Diagnostics.DebuggerNonUserCode()]
    class LicenseValidatorResources
    {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LicenseValidatorResources() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = ResourceManagers.ForClass<LicenseValidatorResources>(Defaults.DefaultTitle(), StringTable.GetString(-305499439));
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
        
        internal static string LicenseFeatureIsMissing {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499343), resourceCulture);
            }
        }
        
        internal static string LicenseIsExpired {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499373), resourceCulture);
            }
        }
        
        internal static string LicenseIsExpired_InEvaluation {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499292), resourceCulture);
            }
        }
        
        internal static string LicenseIsInvalid {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499304), resourceCulture);
            }
        }
        
        internal static string LicenseIsInvalid_InstancesExceeded {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499231), resourceCulture);
            }
        }
        
        internal static string LicenseIsInvalid_MachineCodeInvalid {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499240), resourceCulture);
            }
        }
        
        internal static string LicenseIsInvalid_RuntimeExceeded {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305499146), resourceCulture);
            }
        }
        
        internal static string LicenseOptionIsMissing {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305500113), resourceCulture);
            }
        }
        
        internal static string LicenseSupportIsExpired {
            get {
                return ResourceManager.GetString(StringTable.GetString(-305500150), resourceCulture);
            }
        }
    }
}
