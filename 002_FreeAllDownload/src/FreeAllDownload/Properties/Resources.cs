using System.Drawing;

namespace FreeAllDownload.Properties
{
    /// <summary>The program's images. The art is not in the repository: each is a blank placeholder.</summary>
    internal static class Resources
    {
        private static Icon mainIcon;

        /// <summary>The program icon: a blank 16x16 placeholder.</summary>
        internal static Icon main_icon
        {
            get
            {
                if (mainIcon == null)
                {
                    using (Bitmap bitmap = new Bitmap(16, 16))
                    {
                        mainIcon = Icon.FromHandle(bitmap.GetHicon());
                    }
                }
                return mainIcon;
            }
        }
    }
}
