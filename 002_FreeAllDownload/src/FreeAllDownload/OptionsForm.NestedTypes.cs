/*
 * Defines helpers, enums and delegates for the options dialog, plus a DPI-driven layout adjuster.
 * Each static helper takes its target as object, casts it to the needed WinForms type, and then
 * sets one property, attaches one event handler or finishes layout or initialization. The enums
 * name the filename parts, settings tabs, links and sites the dialog deals with. DpiLayoutAdjuster
 * records the form's baseline control sizes and positions in Init. AdjustOnDpiChange then derives
 * new values from that baseline when the form's horizontal DPI is above 96.
 */
using System;
using System.Windows.Forms;
using AlnoZa.AppFx;
using System.Drawing;
using System.Drawing.Drawing2D;
using AlnoZa.Controls;
using AlnoZa.AppFxApi;
using TagAdapter;
using AlnoZa.YouTubeResources;
using AlnoZa.Utils;
using AlnoZa.Resources;
using AlnoZa.DialogForms;
using AlnoZa.SubscriptionMgr2;

namespace FreeAllDownload
{
public partial class OptionsForm : OptionsFormBase
{
	/// <summary>
	/// Every helper casts its untyped arguments directly, so passing an object of the wrong type
	/// throws InvalidCastException before any property or event is touched.
	/// </summary>
	internal static void SetPictureBoxTabStop(object control, bool value)
	{
		((PictureBox)control).TabStop = value;
	}

	internal static void AddNumericValueChangedHandler(object control, object handler)
	{
		((NumericUpDown)control).ValueChanged += (EventHandler)handler;
	}

	internal static void SetTabControlHotTrack(object control, bool value)
	{
		((TabControl)control).HotTrack = value;
	}

	internal static void SetTabControlSelectedIndex(object control, int value)
	{
		((TabControl)control).SelectedIndex = value;
	}

	internal static void SetFormAcceptButton(object form, object button)
	{
		((Form)form).AcceptButton = (IButtonControl)button;
	}

	internal static void SetContainerAutoScaleMode(object control, AutoScaleMode value)
	{
		((ContainerControl)control).AutoScaleMode = value;
	}

	internal static void SetFormCancelButton(object form, object button)
	{
		((Form)form).CancelButton = (IButtonControl)button;
	}

	/// <summary>
	/// Returns the live ControlCollection as object; callers must cast it back to add or remove
	/// child controls.
	/// </summary>
	internal static object GetControlControls(object control)
	{
		return ((Control)control).Controls;
	}

	internal static void SetFormKeyPreview(object form, bool value)
	{
		((Form)form).KeyPreview = value;
	}

	internal static void SetFormMinimizeBox(object form, bool value)
	{
		((Form)form).MinimizeBox = value;
	}

	internal static void SetControlName(object control, object name)
	{
		((Control)control).Name = (string)name;
	}

	internal static void SetFormShowInTaskbar(object form, bool value)
	{
		((Form)form).ShowInTaskbar = value;
	}

	internal static void AddFormActivatedHandler(object form, object handler)
	{
		((Form)form).Activated += (EventHandler)handler;
	}

	internal static void AddFormClosingHandler(object form, object handler)
	{
		((Form)form).FormClosing += (FormClosingEventHandler)handler;
	}

	internal static void AddFormLoadHandler(object form, object handler)
	{
		((Form)form).Load += (EventHandler)handler;
	}

	internal static void AddFormShownHandler(object form, object handler)
	{
		((Form)form).Shown += (EventHandler)handler;
	}

	internal static void AddControlKeyUpHandler(object control, object handler)
	{
		((Control)control).KeyUp += (KeyEventHandler)handler;
	}

	internal static void ResumeControlLayout(object control, bool performLayout)
	{
		((Control)control).ResumeLayout(performLayout);
	}

	internal static void PerformControlLayout(object control)
	{
		((Control)control).PerformLayout();
	}

	/// <summary>
	/// The cast throws InvalidCastException if the component does not implement ISupportInitialize.
	/// </summary>
	internal static void EndInitialization(object component)
	{
		((System.ComponentModel.ISupportInitialize)component).EndInit();
	}

	/// <summary>
	/// Behaves exactly like ResumeControlLayout; passing true runs a layout pass immediately.
	/// </summary>
	internal static void ResumeControlLayoutSecond(object control, bool performLayout)
	{
		((Control)control).ResumeLayout(performLayout);
	}

	internal static void PerformControlLayoutSecond(object control)
	{
		((Control)control).PerformLayout();
	}

	public enum NamePart
	{
		Numbering,
		Title,
		DownloadDate,
		UploadDate,
		Author,
		ResolutionStandard
	}
	
	public delegate AlnoZa.SubscriptionMgr2.ActivationResult PerformRegistrationDelegate(AlnoZa.SubscriptionMgr2.ActivationData data);

	private delegate void ActivationResultHandler(AlnoZa.SubscriptionMgr2.ActivationResult res);
	
	enum DownloadSite
	{
		NicoVideo,
		DailyMotion
	}

	public enum TabType
	{
		Premium,
		General,
		Output,
		Filename,
		Tags,
		Advanced,
		Proxy,
		Accounts
	}
	public enum LinkType
	{
		BuySubscription,
		InstallToolbar
	}

	/// <summary>
	/// OwnerForm must hold an OptionsForm, and dpiX is read through LocalizableForm, before Init or
	/// AdjustOnDpiChange runs, because both cast it on every access.
	/// </summary>
	private class DpiLayoutAdjuster : LayoutAdjusterBase
	{
		public object OwnerForm;

		int PresetListHeight;
		int TabControlHeight;
		int UpdateCheckComboHeight;
		System.Drawing.Point OkButtonLocation;
		System.Drawing.Point ActivateButtonLocation;
		System.Drawing.Point ActivationKeyLabelLocation;
		System.Drawing.Size AccelerationPanelMaximumSize;

		/// <summary>
		/// Captures the baseline after base.Init so AdjustOnDpiChange adds offsets to these stored
		/// values rather than to current sizes; repeated DPI changes therefore do not stack the
		/// offsets.
		/// </summary>
		public override void Init(Form form = null)
		{
			base.Init(form);

			PresetListHeight = ((OptionsForm)OwnerForm).presetListView.Height;
			TabControlHeight = ((OptionsForm)OwnerForm).optionsTabControl.Height;
			UpdateCheckComboHeight = ((OptionsForm)OwnerForm).updateCheckComboBox.Height;
			OkButtonLocation = ((OptionsForm)OwnerForm).okButton.Location;
			ActivateButtonLocation = ((OptionsForm)OwnerForm).activateButton.Location;
			ActivationKeyLabelLocation = ((OptionsForm)OwnerForm).activationKeyLabel.Location;
			AccelerationPanelMaximumSize = ((OptionsForm)OwnerForm).accelerationPanel.MaximumSize;
		}

		public override void AdjustOnDpiChange()
		{
			// Example: at 120 dpi the check is true, the preset list becomes scrollable, and a
			// stored list height of 200 becomes 209. At 96 dpi only Scrollable is set to false,
			// and the other controls keep whatever sizes and positions they already have.
			bool isHighResMode = ((LocalizableForm)OwnerForm).dpiX > 96f;
			((OptionsForm)OwnerForm).presetListView.Scrollable = isHighResMode;

			// The list, tab control, combo box and OK button grow or move by 9 pixels. The
			// activate button, key label and acceleration panel get smaller nudges of 1, 2 and 4
			// pixels. Widths and X coordinates are kept.
			if (isHighResMode)
			{
				((OptionsForm)OwnerForm).presetListView.Height = PresetListHeight + 9;
				((OptionsForm)OwnerForm).optionsTabControl.Height = TabControlHeight + 9;
				((OptionsForm)OwnerForm).updateCheckComboBox.Height = UpdateCheckComboHeight + 9;
				((OptionsForm)OwnerForm).okButton.Location = new System.Drawing.Point(OkButtonLocation.X, OkButtonLocation.Y + 9);
				((OptionsForm)OwnerForm).activateButton.Location = new System.Drawing.Point(ActivateButtonLocation.X, ActivateButtonLocation.Y + 1);
				((OptionsForm)OwnerForm).activationKeyLabel.Location = new System.Drawing.Point(ActivationKeyLabelLocation.X, ActivationKeyLabelLocation.Y + 2);
				((OptionsForm)OwnerForm).accelerationPanel.MaximumSize = new System.Drawing.Size(AccelerationPanelMaximumSize.Width, AccelerationPanelMaximumSize.Height + 4);
			}
		}
	}
}
}
