using System.Drawing;
using System.Globalization;
using System.Resources;

namespace MyQuickStart.Properties
{
    /// <summary>
    /// The pictures in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("MyQuickStart.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap AddTo
        {
            get { return (Bitmap)ResourceManager.GetObject("AddTo", resourceCulture); }
        }

        internal static Bitmap Black
        {
            get { return (Bitmap)ResourceManager.GetObject("Black", resourceCulture); }
        }

        internal static Bitmap White
        {
            get { return (Bitmap)ResourceManager.GetObject("White", resourceCulture); }
        }

        internal static Bitmap PowerHibernate
        {
            get { return (Bitmap)ResourceManager.GetObject("PowerHibernate", resourceCulture); }
        }

        internal static Bitmap PowerLock
        {
            get { return (Bitmap)ResourceManager.GetObject("PowerLock", resourceCulture); }
        }

        internal static Bitmap PowerLogOff
        {
            get { return (Bitmap)ResourceManager.GetObject("PowerLogOff", resourceCulture); }
        }

        internal static Bitmap PowerRestart
        {
            get { return (Bitmap)ResourceManager.GetObject("PowerRestart", resourceCulture); }
        }

        internal static Bitmap PowerShut_Down
        {
            get { return (Bitmap)ResourceManager.GetObject("PowerShut_Down", resourceCulture); }
        }

        internal static Bitmap PowerStandby
        {
            get { return (Bitmap)ResourceManager.GetObject("PowerStandby", resourceCulture); }
        }

        internal static Bitmap PowerSwitch_User
        {
            get { return (Bitmap)ResourceManager.GetObject("PowerSwitch_User", resourceCulture); }
        }

        internal static Bitmap attribute
        {
            get { return (Bitmap)ResourceManager.GetObject("attribute", resourceCulture); }
        }

        internal static Bitmap pin
        {
            get { return (Bitmap)ResourceManager.GetObject("pin", resourceCulture); }
        }

        internal static Bitmap reName
        {
            get { return (Bitmap)ResourceManager.GetObject("reName", resourceCulture); }
        }
    }
}
