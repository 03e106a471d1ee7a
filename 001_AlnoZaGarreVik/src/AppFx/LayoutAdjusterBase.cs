using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Moves and resizes a form's controls for the screen's DPI and the UI culture. A
    /// <see cref="LocalizableForm"/> calls Init and Adjust(false, true) when it loads and
    /// Adjust(true, false) after a culture change. The base adjuster keeps the designed layout.
    /// </summary>
    public class LayoutAdjusterBase
    {
        /// <summary>
        /// The form being adjusted.
        /// </summary>
        protected Form Form { get; private set; }

        /// <summary>
        /// Records the form; a derived adjuster records the original sizes and positions here.
        /// </summary>
        public virtual void Init(Form form = null)
        {
            Form = form;
        }

        /// <summary>
        /// Applies the DPI adjustment first, then the culture adjustment.
        /// </summary>
        public virtual void Adjust(bool cultureChanged, bool dpiChanged)
        {
            if (dpiChanged)
                AdjustOnDpiChange();
            AdjustOnCultureChange(cultureChanged);
        }

        /// <summary>
        /// Fits the controls to texts of another length; the designed layout needs nothing.
        /// </summary>
        public virtual void AdjustOnCultureChange(bool cultureChanged)
        {
        }

        /// <summary>
        /// Fits the controls to the screen's DPI; the designed layout needs nothing.
        /// </summary>
        public virtual void AdjustOnDpiChange()
        {
        }

        /// <summary>
        /// The DPI adjustment of one program; without program-specific changes it is the general one.
        /// </summary>
        public virtual void AdjustOnDpiChange(string progId)
        {
            AdjustOnDpiChange();
        }

        /// <summary>
        /// A layout value by index; the base adjuster stores none and gives -1 for every index.
        /// </summary>
        public virtual object Get(int n)
        {
            return -1;
        }
    }
}
