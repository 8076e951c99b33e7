/*
 * Shows a LoadingTransportStatCollectorInfo in a modal dialog and edits it there. The constructor
 * builds the controls, applies the shared colours, and then calls LoadData, which copies
 * StatInfo's Enabled, RunAlways, date range and interval into the controls. Every input's change
 * event sets Dirty, and the Run always handler also greys out the date range. OK calls SaveData to
 * write the controls back into StatInfo, but only when Dirty is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
	public class LoadingTransportStatForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox checkBoxEnabled;
		private System.Windows.Forms.Label labelTimeBetweenStat;
		private C1.Win.C1Input.C1NumericEdit textBoxStatisticInterval;
		private ExtendedPanel.ExtendedPanel panelBasicOrAdvanced;
		private System.Windows.Forms.Label labelStatisticCollector;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.CheckBox checkBoxRunAlways;
		private System.Windows.Forms.Label labelDates;
		private C1.Win.C1Input.C1DateEdit textBoxStartdate;
		private C1.Win.C1Input.C1DateEdit textBoxEnddate;
		private System.Windows.Forms.Label labelTo;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by the change handlers and cleared at the end of LoadData. buttonOK_Click reads it
		/// to decide whether to save.
		/// </summary>
		public bool Dirty = false;

		public LoadingTransportStatCollectorInfo StatInfo;

		public LoadingTransportStatForm(LoadingTransportStatCollectorInfo statInfo)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These come from the shared DataStorage singleton. They are applied after
			// InitializeComponent so that they replace the panel's designer colour, which is
			// SystemColors.Control.
			BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
			panelBasicOrAdvanced.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

			StatInfo = statInfo;

			// Must follow both InitializeComponent and the StatInfo assignment, because it reads
			// StatInfo and writes into the controls.
			LoadData();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// TimeBetweenMeasure is held in seconds and shown in whole hours. The interval box only
		/// accepts 1 or more.
		/// </summary>
		private void LoadData()
		{
			checkBoxEnabled.Checked = StatInfo.Enabled;
			// When this changes the box from its unchecked default,
			// checkBoxRunAlways_CheckedChanged fires and greys the date controls to match.
			checkBoxRunAlways.Checked = StatInfo.RunAlways;
			textBoxStartdate.Value = StatInfo.Startdate;
			textBoxEnddate.Value = StatInfo.Enddate;
			// Anything under an hour would show as 0, which the box rejects, so it shows 1
			// instead.
			if (StatInfo.TimeBetweenMeasure < 3600)
			{
				textBoxStatisticInterval.Value = 1;
				// The early return skips the clearing below, so Dirty has to be cleared here as
				// well.
				Dirty = false;
				return;
			}
			// Integer division drops part hours, so 5400 s shows as 1 h.
			textBoxStatisticInterval.Value = StatInfo.TimeBetweenMeasure / 3600;
			// Setting the controls above fires their change handlers, which set Dirty. Clearing it
			// means an untouched dialog saves nothing.
			Dirty = false;
		}

		private void SaveData()
		{
			StatInfo.Enabled = checkBoxEnabled.Checked;
			StatInfo.RunAlways = checkBoxRunAlways.Checked;
			// Value is typed object, so it is converted back to DateTime.
			StatInfo.Startdate = Convert.ToDateTime(textBoxStartdate.Value);
			StatInfo.Enddate = Convert.ToDateTime(textBoxEnddate.Value);
			// Converts hours back to seconds, so 10 h becomes 36000.
			StatInfo.TimeBetweenMeasure = Convert.ToInt32(textBoxStatisticInterval.Value) * 3600;
		}

		/// <summary>
		/// Shared by the Enabled box, both date boxes and the interval box, as wired in
		/// InitializeComponent.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			Dirty = true;
		}

		private void checkBoxRunAlways_CheckedChanged(object sender, System.EventArgs e)
		{
			Dirty = true;
			// The date range is greyed out while Run always is ticked.
			labelDates.Enabled = labelTo.Enabled = textBoxEnddate.Enabled = textBoxStartdate.Enabled = !checkBoxRunAlways.Checked;
		}

		/// <summary>
		/// The form's AcceptButton is OK, so pressing Enter also reaches this handler.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Runs before the OK DialogResult closes the form. Cancel never calls SaveData, so
			// StatInfo keeps its values.
			if (Dirty)
				SaveData();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadingTransportStatForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkBoxRunAlways = new System.Windows.Forms.CheckBox();
			this.labelDates = new System.Windows.Forms.Label();
			this.textBoxStartdate = new C1.Win.C1Input.C1DateEdit();
			this.textBoxEnddate = new C1.Win.C1Input.C1DateEdit();
			this.labelTo = new System.Windows.Forms.Label();
			this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
			this.labelTimeBetweenStat = new System.Windows.Forms.Label();
			this.textBoxStatisticInterval = new C1.Win.C1Input.C1NumericEdit();
			this.panelBasicOrAdvanced = new ExtendedPanel.ExtendedPanel();
			this.labelStatisticCollector = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.textBoxStartdate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxEnddate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxStatisticInterval)).BeginInit();
			this.panelBasicOrAdvanced.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(88, 152);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(184, 152);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			// 
			// checkBoxRunAlways
			// 
			this.checkBoxRunAlways.Location = new System.Drawing.Point(16, 64);
			this.checkBoxRunAlways.Name = "checkBoxRunAlways";
			this.checkBoxRunAlways.Size = new System.Drawing.Size(104, 16);
			this.checkBoxRunAlways.TabIndex = 1;
			this.checkBoxRunAlways.Text = "Run always";
			this.checkBoxRunAlways.CheckedChanged += new System.EventHandler(this.checkBoxRunAlways_CheckedChanged);
			// 
			// labelDates
			// 
			this.labelDates.Location = new System.Drawing.Point(40, 88);
			this.labelDates.Name = "labelDates";
			this.labelDates.Size = new System.Drawing.Size(80, 16);
			this.labelDates.TabIndex = 2;
			this.labelDates.Text = "Run between:";
			// 
			// textBoxStartdate
			// 
			this.textBoxStartdate.FormatType = C1.Win.C1Input.FormatTypeEnum.ShortDate;
			this.textBoxStartdate.Location = new System.Drawing.Point(126, 83);
			this.textBoxStartdate.Name = "textBoxStartdate";
			this.textBoxStartdate.Size = new System.Drawing.Size(88, 20);
			this.textBoxStartdate.TabIndex = 2;
			this.textBoxStartdate.Tag = null;
			this.textBoxStartdate.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
			this.textBoxStartdate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxEnddate
			// 
			this.textBoxEnddate.FormatType = C1.Win.C1Input.FormatTypeEnum.ShortDate;
			this.textBoxEnddate.Location = new System.Drawing.Point(232, 83);
			this.textBoxEnddate.Name = "textBoxEnddate";
			this.textBoxEnddate.Size = new System.Drawing.Size(88, 20);
			this.textBoxEnddate.TabIndex = 3;
			this.textBoxEnddate.Tag = null;
			this.textBoxEnddate.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
			this.textBoxEnddate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelTo
			// 
			this.labelTo.Location = new System.Drawing.Point(214, 88);
			this.labelTo.Name = "labelTo";
			this.labelTo.Size = new System.Drawing.Size(16, 16);
			this.labelTo.TabIndex = 2;
			this.labelTo.Text = "to";
			// 
			// checkBoxEnabled
			// 
			this.checkBoxEnabled.Location = new System.Drawing.Point(16, 40);
			this.checkBoxEnabled.Name = "checkBoxEnabled";
			this.checkBoxEnabled.Size = new System.Drawing.Size(104, 16);
			this.checkBoxEnabled.TabIndex = 0;
			this.checkBoxEnabled.Text = "Enabled";
			this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelTimeBetweenStat
			// 
			this.labelTimeBetweenStat.Location = new System.Drawing.Point(16, 112);
			this.labelTimeBetweenStat.Name = "labelTimeBetweenStat";
			this.labelTimeBetweenStat.Size = new System.Drawing.Size(114, 15);
			this.labelTimeBetweenStat.TabIndex = 5;
			this.labelTimeBetweenStat.Text = "Statistics interval(h):";
			// 
			// textBoxStatisticInterval
			// 
			this.textBoxStatisticInterval.DataType = typeof(int);
			this.textBoxStatisticInterval.ErrorInfo.CanLoseFocus = true;
			this.textBoxStatisticInterval.ErrorInfo.ShowErrorMessage = false;
			this.textBoxStatisticInterval.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxStatisticInterval.Location = new System.Drawing.Point(126, 107);
			this.textBoxStatisticInterval.Name = "textBoxStatisticInterval";
			this.textBoxStatisticInterval.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
			this.textBoxStatisticInterval.Size = new System.Drawing.Size(56, 21);
			this.textBoxStatisticInterval.TabIndex = 4;
			this.textBoxStatisticInterval.Tag = null;
			this.textBoxStatisticInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxStatisticInterval.Value = 10;
			this.textBoxStatisticInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
			this.textBoxStatisticInterval.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// panelBasicOrAdvanced
			// 
			this.panelBasicOrAdvanced.BackColor = System.Drawing.SystemColors.Control;
			this.panelBasicOrAdvanced.BorderColor = System.Drawing.Color.Gray;
			this.panelBasicOrAdvanced.CaptionColorOne = System.Drawing.Color.White;
			this.panelBasicOrAdvanced.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelBasicOrAdvanced.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelBasicOrAdvanced.CaptionTextColor = System.Drawing.Color.Black;
			this.panelBasicOrAdvanced.Controls.Add(this.textBoxStatisticInterval);
			this.panelBasicOrAdvanced.Controls.Add(this.textBoxStartdate);
			this.panelBasicOrAdvanced.Controls.Add(this.textBoxEnddate);
			this.panelBasicOrAdvanced.Controls.Add(this.labelStatisticCollector);
			this.panelBasicOrAdvanced.Controls.Add(this.labelDates);
			this.panelBasicOrAdvanced.Controls.Add(this.labelTo);
			this.panelBasicOrAdvanced.Controls.Add(this.checkBoxEnabled);
			this.panelBasicOrAdvanced.Controls.Add(this.labelTimeBetweenStat);
			this.panelBasicOrAdvanced.Controls.Add(this.checkBoxRunAlways);
			this.panelBasicOrAdvanced.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelBasicOrAdvanced.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelBasicOrAdvanced.Location = new System.Drawing.Point(8, 8);
			this.panelBasicOrAdvanced.Name = "panelBasicOrAdvanced";
			this.panelBasicOrAdvanced.ShowCaption = false;
			this.panelBasicOrAdvanced.Size = new System.Drawing.Size(328, 136);
			this.panelBasicOrAdvanced.TabIndex = 22;
			// 
			// labelStatisticCollector
			// 
			this.labelStatisticCollector.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelStatisticCollector.Location = new System.Drawing.Point(16, 16);
			this.labelStatisticCollector.Name = "labelStatisticCollector";
			this.labelStatisticCollector.Size = new System.Drawing.Size(296, 16);
			this.labelStatisticCollector.TabIndex = 20;
			this.labelStatisticCollector.Text = "L&&T statistics collector";
			// 
			// LoadingTransportStatForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(346, 184);
			this.Controls.Add(this.panelBasicOrAdvanced);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LoadingTransportStatForm";
			this.Text = "Loading & Transport statistics setup";
			((System.ComponentModel.ISupportInitialize)(this.textBoxStartdate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxEnddate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxStatisticInterval)).EndInit();
			this.panelBasicOrAdvanced.ResumeLayout(false);
			this.ResumeLayout(false);

        }
		#endregion
	}
}
