using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// A form that follows the UI culture and the screen's DPI through its layout adjuster.
    /// </summary>
    public class LocalizableForm : Form
    {
        float dpi;

        /// <summary>
        /// The form's layout adjuster; a form puts its own in place before it loads.
        /// </summary>
        protected LayoutAdjusterBase layoutSettings = new LayoutAdjusterBase();

        /// <summary>
        /// The horizontal DPI of the screen (96 at 100% scale).
        /// </summary>
        public float dpiX
        {
            get
            {
                if (dpi == 0)
                {
                    using (Graphics g = CreateGraphics())
                        dpi = g.DpiX;
                }
                return dpi;
            }
        }

        /// <summary>
        /// Called after the UI culture changed: a form refreshes its culture-dependent texts here.
        /// The base form has none.
        /// </summary>
        public virtual void SetCulture(string culture)
        {
        }

        /// <summary>
        /// Lets the form and its layout follow a new UI culture.
        /// </summary>
        internal void ApplyCulture(string culture)
        {
            SetCulture(culture);
            layoutSettings.Adjust(true, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            layoutSettings.Init(this);
            layoutSettings.Adjust(false, true);
            base.OnLoad(e);
        }
    }
}
