using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Presets;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The playlist window: lets the user choose the videos of a playlist item and their formats.
    /// </summary>
    public interface IPlaylist
    {
        /// <summary>
        /// Plain controls for screen readers.
        /// </summary>
        bool Blind { set; }

        Icon Icon { set; }

        event TaskActionClickDelegate CancelActionClick;

        event TaskActionClickDelegate LearnMoreActionClick;

        event VoidStringDelegate RedownloadActionClick;

        event VoidDelegate setDefaultFormatClick;

        event TaskActionClickDelegate showAllFormatsClick;

        event TagsClickDelegate TagsButtonClick;

        /// <summary>
        /// Shows the playlist of the item modally; the output folder and presets fill the format
        /// choices, the selected preset is the default.
        /// </summary>
        DialogResult ShowDialog(DliItem item, string outputFolder, IList<Preset> presets, Preset selectedPreset);

        /// <summary>
        /// Disables the controls of the child item with this id while it is being worked on.
        /// </summary>
        void DisableControls(ulong id);

        void Dispose();
    }
}
