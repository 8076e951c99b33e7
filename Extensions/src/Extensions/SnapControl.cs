/*
 * A settings page for snap options, built in InitializeComponent. It holds a snap-marker
 * visibility checkbox and a colour button, plus a properties panel with point/boundary radio
 * buttons, fixed-width and percent-of-height number boxes with their own checkboxes, and a reset
 * button. The two panel properties pass through to the inner extended panel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Input;
using ExtendedPanel;

namespace Extensions
{
	/// <summary>
	/// Summary description for SnapControl.
	/// </summary>
	public class SnapControl : SettingsControl, DualBackgroundControl
	{
		/// <summary>
		/// Designer container, released in Dispose only when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private ColourButton buttonColour;
		private System.Windows.Forms.CheckBox checkBoxVisible;
		/// <summary>
		/// Range-checked in InitializeComponent against an interval from 0 to 100.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxPercent;
		private System.Windows.Forms.Label labelPercent;
		/// <summary>
		/// Range-checked against an interval with lower bound 0 and no upper bound.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxFixed;
		private System.Windows.Forms.Label labelFixed;
		/// <summary>
		/// AutoCheck is false for this and checkBoxPercent, so clicks don't toggle them; only code
		/// can change their state.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxFixed;
		private System.Windows.Forms.CheckBox checkBoxPercent;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Label labelSnap;
		private RadioButton radioButtonSnapPoint;
		private RadioButton radioButtonSnapBoundary;
		private ExtendedPanel.ExtendedPanel extendedPanelSnap;
		/// <summary>
		/// Starts disabled, so nothing inside it can be used until code enables the panel.
		/// </summary>
		private System.Windows.Forms.Panel panelSnapProperties;
		private System.Windows.Forms.Label labelBoundary;
		
		/// <summary>
		/// .ctor
		/// </summary>
		public SnapControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.extendedPanelSnap = new ExtendedPanel.ExtendedPanel();
			this.buttonColour = new ColourButton();
			this.labelSnap = new System.Windows.Forms.Label();
			this.checkBoxVisible = new System.Windows.Forms.CheckBox();
			this.panelSnapProperties = new System.Windows.Forms.Panel();
			this.labelBoundary = new System.Windows.Forms.Label();
			this.radioButtonSnapBoundary = new System.Windows.Forms.RadioButton();
			this.radioButtonSnapPoint = new System.Windows.Forms.RadioButton();
			this.textBoxPercent = new C1.Win.C1Input.C1NumericEdit();
			this.labelPercent = new System.Windows.Forms.Label();
			this.textBoxFixed = new C1.Win.C1Input.C1NumericEdit();
			this.labelFixed = new System.Windows.Forms.Label();
			this.checkBoxFixed = new System.Windows.Forms.CheckBox();
			this.checkBoxPercent = new System.Windows.Forms.CheckBox();
			this.buttonReset = new System.Windows.Forms.Button();
			this.extendedPanelSnap.SuspendLayout();
			this.panelSnapProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).BeginInit();
			this.SuspendLayout();
			// 
			// extendedPanelSnap
			// 
			this.extendedPanelSnap.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelSnap.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelSnap.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelSnap.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelSnap.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelSnap.Controls.Add(this.buttonColour);
			this.extendedPanelSnap.Controls.Add(this.labelSnap);
			this.extendedPanelSnap.Controls.Add(this.checkBoxVisible);
			this.extendedPanelSnap.Controls.Add(this.panelSnapProperties);
			this.extendedPanelSnap.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelSnap.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelSnap.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelSnap.Name = "extendedPanelSnap";
			this.extendedPanelSnap.ShowCaption = false;
			this.extendedPanelSnap.Size = new System.Drawing.Size(264, 248);
			this.extendedPanelSnap.TabIndex = 8;
			// 
			// buttonColour
			// 
			this.buttonColour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonColour.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.buttonColour.Location = new System.Drawing.Point(24, 208);
			this.buttonColour.Name = "buttonColour";
			this.buttonColour.TabIndex = 14;
			this.buttonColour.Text = "Colour";
			// 
			// labelSnap
			// 
			this.labelSnap.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSnap.Location = new System.Drawing.Point(16, 16);
			this.labelSnap.Name = "labelSnap";
			this.labelSnap.TabIndex = 13;
			this.labelSnap.Text = "Snap options";
			// 
			// checkBoxVisible
			// 
			this.checkBoxVisible.Location = new System.Drawing.Point(24, 40);
			this.checkBoxVisible.Name = "checkBoxVisible";
			this.checkBoxVisible.Size = new System.Drawing.Size(168, 24);
			this.checkBoxVisible.TabIndex = 11;
			this.checkBoxVisible.Text = "Visible snap marker";
			// 
			// panelSnapProperties
			// 
			this.panelSnapProperties.Controls.Add(this.labelBoundary);
			this.panelSnapProperties.Controls.Add(this.radioButtonSnapBoundary);
			this.panelSnapProperties.Controls.Add(this.radioButtonSnapPoint);
			this.panelSnapProperties.Controls.Add(this.textBoxPercent);
			this.panelSnapProperties.Controls.Add(this.labelPercent);
			this.panelSnapProperties.Controls.Add(this.textBoxFixed);
			this.panelSnapProperties.Controls.Add(this.labelFixed);
			this.panelSnapProperties.Controls.Add(this.checkBoxFixed);
			this.panelSnapProperties.Controls.Add(this.checkBoxPercent);
			this.panelSnapProperties.Controls.Add(this.buttonReset);
			this.panelSnapProperties.Enabled = false;
			this.panelSnapProperties.Location = new System.Drawing.Point(40, 64);
			this.panelSnapProperties.Name = "panelSnapProperties";
			this.panelSnapProperties.Size = new System.Drawing.Size(216, 176);
			this.panelSnapProperties.TabIndex = 12;
			// 
			// labelBoundary
			// 
			this.labelBoundary.Location = new System.Drawing.Point(32, 56);
			this.labelBoundary.Name = "labelBoundary";
			this.labelBoundary.Size = new System.Drawing.Size(176, 23);
			this.labelBoundary.TabIndex = 23;
			this.labelBoundary.Text = "(including section endpoints)";
			// 
			// radioButtonSnapBoundary
			// 
			this.radioButtonSnapBoundary.Location = new System.Drawing.Point(16, 32);
			this.radioButtonSnapBoundary.Name = "radioButtonSnapBoundary";
			this.radioButtonSnapBoundary.Size = new System.Drawing.Size(192, 24);
			this.radioButtonSnapBoundary.TabIndex = 22;
			this.radioButtonSnapBoundary.Text = "Snap to section boundaries only";
			// 
			// radioButtonSnapPoint
			// 
			this.radioButtonSnapPoint.Checked = true;
			this.radioButtonSnapPoint.Location = new System.Drawing.Point(16, 8);
			this.radioButtonSnapPoint.Name = "radioButtonSnapPoint";
			this.radioButtonSnapPoint.Size = new System.Drawing.Size(192, 24);
			this.radioButtonSnapPoint.TabIndex = 21;
			this.radioButtonSnapPoint.TabStop = true;
			this.radioButtonSnapPoint.Text = "Snap to all points";
			// 
			// textBoxPercent
			// 
			this.textBoxPercent.DataType = typeof(System.Double);
			this.textBoxPercent.Location = new System.Drawing.Point(40, 112);
			this.textBoxPercent.Name = "textBoxPercent";
			this.textBoxPercent.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										  new C1.Win.C1Input.ValueInterval(0, 100, false, true)});
			this.textBoxPercent.Size = new System.Drawing.Size(56, 20);
			this.textBoxPercent.TabIndex = 20;
			this.textBoxPercent.Tag = null;
			this.textBoxPercent.TrimStart = true;
			this.textBoxPercent.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			// 
			// labelPercent
			// 
			this.labelPercent.Location = new System.Drawing.Point(96, 112);
			this.labelPercent.Name = "labelPercent";
			this.labelPercent.Size = new System.Drawing.Size(112, 24);
			this.labelPercent.TabIndex = 19;
			this.labelPercent.Text = "percent of height";
			this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFixed
			// 
			this.textBoxFixed.DataType = typeof(System.Double);
			this.textBoxFixed.Location = new System.Drawing.Point(40, 80);
			this.textBoxFixed.Name = "textBoxFixed";
			this.textBoxFixed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																									   new C1.Win.C1Input.ValueInterval(0, null, false, true)});
			this.textBoxFixed.Size = new System.Drawing.Size(56, 20);
			this.textBoxFixed.TabIndex = 18;
			this.textBoxFixed.Tag = null;
			this.textBoxFixed.TrimStart = true;
			this.textBoxFixed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			// 
			// labelFixed
			// 
			this.labelFixed.Location = new System.Drawing.Point(96, 80);
			this.labelFixed.Name = "labelFixed";
			this.labelFixed.Size = new System.Drawing.Size(112, 24);
			this.labelFixed.TabIndex = 17;
			this.labelFixed.Text = "meters wide";
			this.labelFixed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxFixed
			// 
			this.checkBoxFixed.AutoCheck = false;
			this.checkBoxFixed.Location = new System.Drawing.Point(16, 80);
			this.checkBoxFixed.Name = "checkBoxFixed";
			this.checkBoxFixed.Size = new System.Drawing.Size(16, 24);
			this.checkBoxFixed.TabIndex = 15;
			// 
			// checkBoxPercent
			// 
			this.checkBoxPercent.AutoCheck = false;
			this.checkBoxPercent.Location = new System.Drawing.Point(16, 112);
			this.checkBoxPercent.Name = "checkBoxPercent";
			this.checkBoxPercent.Size = new System.Drawing.Size(16, 24);
			this.checkBoxPercent.TabIndex = 16;
			// 
			// buttonReset
			// 
			this.buttonReset.Location = new System.Drawing.Point(128, 144);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.TabIndex = 8;
			this.buttonReset.Text = "Reset";
			// 
			// SnapControl
			// 
			this.Controls.Add(this.extendedPanelSnap);
			this.Name = "SnapControl";
			this.Size = new System.Drawing.Size(296, 312);
			this.extendedPanelSnap.ResumeLayout(false);
			this.panelSnapProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public override void Accept()
		{		
		}

		public override void Cancel()
		{
		}

		public override void Apply()
		{
			
		}

		public override void Close()
		{
		}


		/// <summary>
		/// Sets the selected colour
		/// </summary>
		private void SetColour()
		{
		}


		/// <summary>
		/// Gets or sets the back colour of the panel
		/// </summary>
		public Color PanelBackColor
		{
			// Reads and writes the inner panel's colour, not this control's own BackColor.
			get { return extendedPanelSnap.BackColor; }
			set { extendedPanelSnap.BackColor = value; }
		}
		
		/// <summary>
		/// Gets or sets the corner styles of the panel
		/// </summary>
		public ExtendedPanel.CornerStyle PanelCornerStyle
		{
			get { return extendedPanelSnap.CornerStyle; }
			set { extendedPanelSnap.CornerStyle = value; }
		}
	
		/// <summary>
		/// Has the EventHandler signature and delegates to SetColour.
		/// </summary>
		private void SelectColour(object sender, System.EventArgs e)
		{
			SetColour();
		}
	}
}
