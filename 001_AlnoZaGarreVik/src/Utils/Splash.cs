using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// The start-up picture, shown centred on the screen without a frame until the main window
    /// closes it.
    /// </summary>
    public class Splash : Form
    {
        Splash(string appName, Bitmap image)
        {
            Text = appName;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackgroundImage = image;
            ClientSize = image.Size;
        }

        /// <summary>
        /// Shows the picture at once, before the main window's message loop runs.
        /// </summary>
        public static Splash ShowSplash(string appName, Bitmap image)
        {
            Splash splash = new Splash(appName, image);
            splash.Show();
            splash.Refresh();
            return splash;
        }
    }
}
