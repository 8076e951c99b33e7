/*
 * Settings panel for the size and colour of the selection marker. The designer-built layout holds
 * a colour button and two numeric fields, one for a fixed width and one for a percentage of
 * height, each paired with a check box that does not toggle itself. Show(Section) loads the
 * section's colour into the button and puts the panel in fixed-size mode. A colour picked in the
 * dialog is written to profile and repainted at once through Apply, and Cancel copies the colour
 * back from backupProfile. The two background properties pass straight through to the inner
 * extended panel.
 */
using C1.Win.C1Input;
using PelviNor;
using Section = SyvoLia.Baseclasses.Section;
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions
{
    /// <summary>
    /// Settings panel for the selection marker.
    /// </summary>
    public class SelectionControl : SettingsControl, DualBackgroundControl
    {
		/// <summary>
		/// profile holds the live settings that edits write into, and backupProfile holds the
		/// values Cancel restores. Cancel reads backupProfile whenever profile is non-null, so the
		/// two must be set together.
		/// </summary>
		private SyvoLia.Baseclasses.DisplayGraphics profile, backupProfile;
		private ColourButton buttonColour;
		private C1NumericEdit textBoxPercent;
		private Label labelPercent;
		private C1NumericEdit textBoxFixed;
			private CheckBox checkBoxFixed;
			private CheckBox checkBoxPercent;
			private ExtendedPanel.ExtendedPanel extendedPanelSelection;
			private Label labelSelection;
			private System.Windows.Forms.Label labelSelectionText;
			private Label labelFixed;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectionControl()
        {
			InitializeComponent();
        }

        #region Component Designer generated code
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.extendedPanelSelection = new ExtendedPanel.ExtendedPanel();
			this.buttonColour = new Extensions.ColourButton();
			this.labelSelection = new System.Windows.Forms.Label();
			this.labelFixed = new System.Windows.Forms.Label();
			this.checkBoxFixed = new System.Windows.Forms.CheckBox();
			this.checkBoxPercent = new System.Windows.Forms.CheckBox();
			this.textBoxPercent = new C1.Win.C1Input.C1NumericEdit();
			this.labelPercent = new System.Windows.Forms.Label();
			this.textBoxFixed = new C1.Win.C1Input.C1NumericEdit();
			this.labelSelectionText = new System.Windows.Forms.Label();
			this.extendedPanelSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).BeginInit();
			this.SuspendLayout();
			// 
			// extendedPanelSelection
			// 
			this.extendedPanelSelection.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelSelection.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelSelection.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelSelection.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelSelection.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelSelection.Controls.Add(this.labelSelectionText);
			this.extendedPanelSelection.Controls.Add(this.buttonColour);
			this.extendedPanelSelection.Controls.Add(this.labelSelection);
			this.extendedPanelSelection.Controls.Add(this.textBoxFixed);
			this.extendedPanelSelection.Controls.Add(this.checkBoxFixed);
			this.extendedPanelSelection.Controls.Add(this.textBoxPercent);
			this.extendedPanelSelection.Controls.Add(this.labelFixed);
			this.extendedPanelSelection.Controls.Add(this.labelPercent);
			this.extendedPanelSelection.Controls.Add(this.checkBoxPercent);
			this.extendedPanelSelection.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelSelection.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelSelection.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelSelection.Name = "extendedPanelSelection";
			this.extendedPanelSelection.ShowCaption = false;
			this.extendedPanelSelection.Size = new System.Drawing.Size(264, 184);
			this.extendedPanelSelection.TabIndex = 2;
			// 
			// buttonColour
			// 
			this.buttonColour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonColour.Enabled = false;
			this.buttonColour.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.buttonColour.Location = new System.Drawing.Point(24, 144);
			this.buttonColour.Name = "buttonColour";
			this.buttonColour.TabIndex = 10;
			this.buttonColour.Text = "Colour";
			this.buttonColour.Click += new System.EventHandler(this.SelectColour);
			// 
			// labelSelection
			// 
			this.labelSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSelection.Location = new System.Drawing.Point(16, 16);
			this.labelSelection.Name = "labelSelection";
			this.labelSelection.Size = new System.Drawing.Size(240, 23);
			this.labelSelection.TabIndex = 8;
			this.labelSelection.Text = "Selection options";
			// 
			// textBoxPercent
			// 
			this.textBoxPercent.DataType = typeof(double);
			this.textBoxPercent.Location = new System.Drawing.Point(48, 104);
			this.textBoxPercent.Name = "textBoxPercent";
			this.textBoxPercent.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, 100, false, true)});
			this.textBoxPercent.Size = new System.Drawing.Size(56, 20);
			this.textBoxPercent.TabIndex = 20;
			this.textBoxPercent.Tag = null;
			this.textBoxPercent.TrimStart = true;
			this.textBoxPercent.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxPercent.ValueChanged += new System.EventHandler(this.SetRelativeSize);
			// 
			// labelPercent
			// 
			this.labelPercent.Location = new System.Drawing.Point(104, 104);
			this.labelPercent.Name = "labelPercent";
			this.labelPercent.Size = new System.Drawing.Size(112, 24);
			this.labelPercent.TabIndex = 19;
			this.labelPercent.Text = "percent of height";
			this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxFixed
			// 
			this.textBoxFixed.DataType = typeof(double);
			this.textBoxFixed.Location = new System.Drawing.Point(48, 72);
			this.textBoxFixed.Name = "textBoxFixed";
			this.textBoxFixed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, false, true)});
			this.textBoxFixed.Size = new System.Drawing.Size(56, 20);
			this.textBoxFixed.TabIndex = 18;
			this.textBoxFixed.Tag = null;
			this.textBoxFixed.TrimStart = true;
			this.textBoxFixed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxFixed.ValueChanged += new System.EventHandler(this.SetFixedSize);
			// 
			// labelFixed
			// 
			this.labelFixed.Location = new System.Drawing.Point(104, 72);
			this.labelFixed.Name = "labelFixed";
			this.labelFixed.Size = new System.Drawing.Size(112, 24);
			this.labelFixed.TabIndex = 17;
			this.labelFixed.Text = "meters wide";
			this.labelFixed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxFixed
			// 
			this.checkBoxFixed.AutoCheck = false;
			this.checkBoxFixed.Location = new System.Drawing.Point(24, 72);
			this.checkBoxFixed.Name = "checkBoxFixed";
			this.checkBoxFixed.Size = new System.Drawing.Size(16, 24);
			this.checkBoxFixed.TabIndex = 15;
			this.checkBoxFixed.Click += new System.EventHandler(this.SelectFixedSize);
			// 
			// checkBoxPercent
			// 
			this.checkBoxPercent.AutoCheck = false;
			this.checkBoxPercent.Location = new System.Drawing.Point(24, 104);
			this.checkBoxPercent.Name = "checkBoxPercent";
			this.checkBoxPercent.Size = new System.Drawing.Size(16, 24);
			this.checkBoxPercent.TabIndex = 16;
			this.checkBoxPercent.Click += new System.EventHandler(this.SelectRelativeSize);
			// 
			// labelSelectionText
			// 
			this.labelSelectionText.Location = new System.Drawing.Point(24, 48);
			this.labelSelectionText.Name = "labelSelectionText";
			this.labelSelectionText.Size = new System.Drawing.Size(224, 23);
			this.labelSelectionText.TabIndex = 21;
			this.labelSelectionText.Text = "Set the size of the selection marker (cube).";
			// 
			// SelectionControl
			// 
			this.Controls.Add(this.extendedPanelSelection);
			this.Name = "SelectionControl";
			this.Size = new System.Drawing.Size(296, 312);
			this.extendedPanelSelection.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxPercent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxFixed)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Nothing is left to commit here, because each change has already been written and
		/// repainted through Apply.
		/// </summary>
		public override void Accept()
		{
			// do nothing, since we're always applying on the fly
		}

		public override void Cancel()
		{
			if (profile != null)
			{
				profile.Colour = backupProfile.Colour;
				Apply();
			}
			Apply();
		}

        /// <summary>
        /// Apply only asks for a repaint, because the edited values are already in profile.
        /// </summary>
        public override void Apply()
        {
			Trigger(CommandsAndStates.Repaint, false);
		}

        /// <summary>
        /// Opens this functionality.
		/// Values can be provided.
        /// </summary>
		/// <param name="values">The specific SelectedMarkerProfile to display.</param>
		public override void Open( object values )
		{
		}

        /// <summary>
        /// Closes this functionality.
        /// </summary>
        public override void Close()
        {
        }

		/// <summary>
		/// The button is enabled only once a section's colour has been loaded into it. The size
		/// settings are changed between Disable and Enable, and ApplySize acts only while
		/// IsEnabled() is true.
		/// </summary>
		public void Show( Section selectionType )
		{
			buttonColour.SetColour( selectionType.WinColour );
			buttonColour.Enabled = true;

			Disable();
			ShowSize();
			checkBoxPercent.Enabled = false; // first make it possible to set default settings
			Enable();
		}

		protected override void Reset()
		{
		}

		/// <summary>
		/// A relative size returns at once. A fixed size is read as a double, which matches the
		/// field's DataType.
		/// </summary>
		private void ApplySize( bool relative )
		{
			if (IsEnabled())
			{
				if (relative)
				{
					return;
				}
				// An empty C1NumericEdit reports DBNull, and casting that to double would throw.
				if (!(textBoxFixed.Value is DBNull))
				{
					double size = (double)textBoxFixed.Value;
				}
			}
		}

		/// <summary>
		/// The chosen Windows colour is converted to RGBA for the profile. Nothing changes if the
		/// dialog is not confirmed with OK or no profile is loaded.
		/// </summary>
		private void SetColour()
		{
			if (buttonColour.ShowDialog() == DialogResult.OK)
			{
				if (profile != null)
				{
					profile.Colour = PelviNor.Colour.ToRGBA(buttonColour.GetColour());
					Apply();
				}
			}
		}

		private void SetSize(bool relative)
		{
		}

		/// <summary>
		/// Sets fixed-size mode: the fixed field is checked and editable, and the percent field is
		/// unchecked and locked.
		/// </summary>
		private void ShowSize()
		{
			checkBoxFixed.Checked = true;
			textBoxFixed.Enabled = true;

			checkBoxPercent.Checked = false;
			textBoxPercent.Enabled = false;
		}

		#region dual background
		public Color PanelBackColor
		{
			get { return this.extendedPanelSelection.BackColor; }
			set { this.extendedPanelSelection.BackColor = value; }
		}

		public ExtendedPanel.CornerStyle PanelCornerStyle
		{
			get { return this.extendedPanelSelection.CornerStyle; }
			set { this.extendedPanelSelection.CornerStyle = value; }
		}
		#endregion

		#region UI control events
		private void SelectColour( object sender, EventArgs e )
		{
			SetColour();
		}

		/// <summary>
		/// AutoCheck is false on these boxes, so Checked still shows the state before the click.
		/// SetSize therefore runs only when the user clicks a box that was unchecked.
		/// </summary>
		private void SelectFixedSize( object sender, EventArgs e )
		{
			if (!((CheckBox)sender).Checked )
				SetSize(false);
		}

		private void SelectRelativeSize( object sender, EventArgs e )
		{
			if ( !((CheckBox)sender).Checked )
				SetSize(true);
		}

		private void SetFixedSize( object sender, EventArgs e )
		{
			ApplySize( false );
		}

		private void SetRelativeSize( object sender, EventArgs e )
		{
			ApplySize( true );
		}
		#endregion
    }
}
