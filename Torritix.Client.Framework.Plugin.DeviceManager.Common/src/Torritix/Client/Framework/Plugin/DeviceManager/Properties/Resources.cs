using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Torritix.Client.Framework.Plugin.DeviceManagerPlugin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string PluginSupport
        {
            get
            {
                return ResourceManager.GetString("PluginSupport", resourceCulture);
            }
        }

        public static string ReleaseNotes
        {
            get
            {
                return ResourceManager.GetString("ReleaseNotes", resourceCulture);
            }
        }

        public static string Devicemanager_Description
        {
            get
            {
                return ResourceManager.GetString("Devicemanager_Description", resourceCulture);
            }
        }

        public static string Devicemanager_Name
        {
            get
            {
                return ResourceManager.GetString("Devicemanager_Name", resourceCulture);
            }
        }

        public static string Devicemanager_Remarks
        {
            get
            {
                return ResourceManager.GetString("Devicemanager_Remarks", resourceCulture);
            }
        }
    }
}
