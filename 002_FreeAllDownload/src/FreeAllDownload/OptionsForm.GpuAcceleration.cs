/*
 * Sets up the GPU acceleration part of the options form from values stored in the settings
 * provider. It reads the transcoder type, its availability and a forbid flag, and from these
 * decides whether the accelerate-encoding checkbox can be used. InitControlComponents sets the
 * checkbox state first and then calls UpdateGpuStatus and ShowTranscoderIcon. Those two methods
 * choose a status image and a caption from the same stored values. Images come from manifest
 * resources of the assembly that holds CommonData, and each resource stream passes through
 * ImageOrBlank.
 */
using System;    
using System.Drawing;
using System.Windows.Forms;
using AlnoZa;
using AlnoZa.AppFxApi;
using static AlnoZa.AppFxApi.Defs;
using AlnoZa.YouTubeResources;
using AlnoZa.RockIdHelper;
using AlnoZa.DialogForms;
using AlnoZa.SubscriptionMgr2;
using TagAdapter;
using AlnoZa.TroubleShooter;
using AlnoZa.Utils;
using AlnoZa.Resources;

namespace FreeAllDownload
{
    public partial class OptionsForm : OptionsFormBase
    {
        private void InitControlComponents()
        {
            provider.get<bool>(PN.IsActivated.ToString(), false);

            // Both up-downs start at the same maximum connection count.
            ConnectionsUpDown.Value = Main.MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION;
            AccelerationConnectionsUpDown.Value = Main.MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION;

            // When no type is stored, the value 0 is cast to the enum.
            EGpuTranscoder eAvailableType = (EGpuTranscoder)provider.get<int>(PN.TranscoderAvailableType.ToString(), 0);
            // When no availability is stored it reads as -1. This differs from the enum default of
            // 0, so a missing value counts as unavailable.
            SystemHelper.ETranscoderAvailability eTranscoderAvailability = (SystemHelper.ETranscoderAvailability)provider.get<int>(PN.TranscoderAvailability.ToString(), -1);
            bool bForbidAccelerateEncodingOption = provider.get<bool>(PN.ForbidAccelerateEncodingOption.ToString(), false);

            bool bCanAccelerate;
            // Acceleration is allowed only when the forbid flag is false, the availability equals
            // the enum default, and the type is not kGpu_None. The forbid flag is checked first
            // and overrides the other two.
            if (true == bForbidAccelerateEncodingOption)
            {
                bCanAccelerate = false;
            }
            else if (eTranscoderAvailability != default(SystemHelper.ETranscoderAvailability))
            {
                bCanAccelerate = false;
            }
            else
            {
                bCanAccelerate = (eAvailableType != EGpuTranscoder.kGpu_None);
            }

            // A stored preference of true still shows unchecked while acceleration is not allowed.
            // This line does not change the stored value.
            AccelerateEncodingCheckBox.Checked = bCanAccelerate && provider.get<bool>(PN.AccelerateEncoding.ToString());
            AccelerateEncodingCheckBox.Enabled = bCanAccelerate;
            // The help link is shown exactly when the checkbox is disabled.
            HelpLinkLabel.Visible = !bCanAccelerate;

            UpdateGpuStatus();
            ShowTranscoderIcon(true);
        }

        private void UpdateGpuStatus()
        {
            SystemHelper.ETranscoderAvailability eTranscoderAvailability = (SystemHelper.ETranscoderAvailability)provider.get<int>(PN.TranscoderAvailability.ToString(), -1);
            EGpuTranscoder eAvailableType = (EGpuTranscoder)provider.get<int>(PN.TranscoderAvailableType.ToString(), 0);

            // CUDA and ATI each append their own suffix to a shared base name. Any other type sets
            // the name to null, which hides the picture box.
            string imageName = DebugMessages.StringTable.GetString(49744);
            switch (eAvailableType)
            { 
                case EGpuTranscoder.kGpu_CUDA:
                    imageName += DebugMessages.StringTable.GetString(49814);
                    break;

                case EGpuTranscoder.kGpu_ATI:
                    imageName += DebugMessages.StringTable.GetString(49838);
                    break;

                default:
                    imageName = null;
                    break;
            }

            // AutoSize makes the box take the size of whatever image it is given.
            GpuStatusPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            if (string.IsNullOrEmpty(imageName))
            {
                GpuStatusPictureBox.Visible = false;
            }
            else
            {
                // The first format argument is empty when the availability equals the enum default
                // and holds an extra piece otherwise. The second argument is always the same
                // string.
                GpuStatusPictureBox.Image = ImageOrBlank(typeof(CommonData).Assembly.GetManifestResourceStream(
                    string.Format(imageName,
                        (eTranscoderAvailability == default(SystemHelper.ETranscoderAvailability)) ? "" : DebugMessages.StringTable.GetString(49856),
                        DebugMessages.StringTable.GetString(49870))));
            }

            switch (eAvailableType)
            {
                case EGpuTranscoder.kGpu_ATI:
                    AccelerateEncodingCheckBox.Text = LocalizedStringsHelper.get<string>(3096 );
                    break;

                case EGpuTranscoder.kGpu_CUDA:
                    AccelerateEncodingCheckBox.Text = LocalizedStringsHelper.get<string>(3097 );
                    break;

                default:
                    // Unknown types get the generic caption with one substring replaced.
                    AccelerateEncodingCheckBox.Text = LocalizedStringsHelper.get<string>(3095 ).Replace(
                        DebugMessages.StringTable.GetString(49918), DebugMessages.StringTable.GetString(49926));
                    break;
            }
        }

        private void ShowTranscoderIcon(bool bEnabled)
        {
            TranscoderIconBox.SizeMode = PictureBoxSizeMode.AutoSize;
            // The first format argument is empty when bEnabled is true and holds an extra piece
            // when it is false. The only call shown passes true.
            TranscoderIconBox.Image = ImageOrBlank(typeof(CommonData).Assembly.GetManifestResourceStream(
                string.Format(DebugMessages.StringTable.GetString(49932),
                    bEnabled ? "" : DebugMessages.StringTable.GetString(50044),
                    DebugMessages.StringTable.GetString(50058))));
        }

        /// <summary>
        /// The bundled art is not shipped; a missing image stream gives a blank placeholder.
        /// </summary>
        private static Image ImageOrBlank(System.IO.Stream stream)
        {
            // The 16 by 16 placeholder also sets the size of an AutoSize picture box.
            return stream == null ? new Bitmap(16, 16) : new Bitmap(stream);
        }
     }
}
