using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Controls
{
    /// <summary>
    /// The playlist's list of videos: a ListView whose background image can be switched off.
    /// </summary>
    public class SkinListView : ListView
    {
        private Image skin;
        private bool drawBackgroundImage = true;

        /// <summary>Whether the background image is shown.</summary>
        public bool DrawBackgroundImage
        {
            get { return drawBackgroundImage; }
            set { drawBackgroundImage = value; base.BackgroundImage = value ? skin : null; }
        }

        public override Image BackgroundImage
        {
            get { return skin; }
            set { skin = value; base.BackgroundImage = drawBackgroundImage ? value : null; }
        }
    }
}
