/*
 * A WinForms user control that edits one ScreenProperty: Init hands model data to the embedded
 * availability editor, LoadData fills the checkbox, numeric editor and availability editor, and
 * SaveData writes them back into the same object. Change events from the checkbox and the numeric
 * text set a private flag, which Dirty combines with the availability editor's own flag. LoadData
 * must run before SaveData, because SaveData writes into SavedData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;

namespace MineSimulator.Controls { 
    public class ScreenPropertiesControl : UserControl {
        /// <summary>
        /// Holds the object given to LoadData; SaveData changes it in place.
        /// </summary>
        public ScreenProperty SavedData = null;
        /// <summary>
        /// Set by the change handlers and cleared at the end of LoadData.
        /// </summary>
        private bool dirty;
        private IContainer components;
        private CheckBox checkBoxEnable;
        private Label labelOversizePercentage;
        private C1NumericEdit textBoxOversizePercentage;
        private AvailabilityForLocationControl availability;

        public ScreenPropertiesControl() {
            InitializeComponent();
        }

        public void Init(ModelDataHolder modelData) {
            availability.Init(modelData);
        }

        /// <summary>
        /// A null argument loads default screen settings, so SavedData is never null after loading.
        /// </summary>
        public void LoadData(ScreenProperty screen) {
            if (screen == null) {
                screen = new ScreenProperty();
            }

            checkBoxEnable.Checked = screen.Enable;
            textBoxOversizePercentage.Value = screen.OversizeAmountPercentage;
            availability.LoadData(screen.AvailabilityDataAmount);

            SavedData = screen;
						// Reset last, because setting the checkbox and the value above raise the
						// change handlers that set dirty.
						dirty = false;
        }

        /// <summary>
        /// Enable is always stored. If parsing fails, as with "12.5", the old percentage stays,
        /// error is set and false is returned, but availability and the empty check still run.
        /// </summary>
        public bool SaveData(out string error) {
            error = "";
            SavedData.Enable = checkBoxEnable.Checked;
            // Text that is not a whole number from 0 to 255 is reported through error. The editor
            // validates 0 to 100.
            byte oversize;
            if (byte.TryParse(textBoxOversizePercentage.Text, out oversize)) {
                SavedData.OversizeAmountPercentage = oversize;
            } else {
                error = "Oversize percentage must be a whole number.";
            }
            // An unchanged availability keeps the value it was loaded with.
            if (availability.Dirty) {
                string str;
                availability.SaveData(out str);
                SavedData.AvailabilityDataAmount = availability.SavedData;
            }

            // An empty screen is saved as null, so callers must expect SavedData to be null after
            // saving.
            if (SavedData.IsEmpty == true) {
                SavedData = null;
            }

            if (string.IsNullOrEmpty(error)) {
                return true;
            }
            return false;
        }

        public bool Dirty {
            get {
                return dirty || availability.Dirty;
            }
        }

        #region Event Handlers
        /// <summary>
        /// The oversize value and the failure settings only apply while the screen is enabled.
        /// Toggling it also counts as a change.
        /// </summary>
        private void checkBoxEnable_CheckedChanged(object sender, EventArgs e) {
            // All three take the checkbox state, so the numeric editor, created disabled, becomes
            // usable only once Checked turns true.
            labelOversizePercentage.Enabled = textBoxOversizePercentage.Enabled =
                availability.Enabled = checkBoxEnable.Checked;

            OnControlValueChanged(sender, e);
        }
        private void OnControlValueChanged(object sender, EventArgs e) {
            dirty = true;
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// The numeric editor's TextChanged is wired to OnControlValueChanged, so typing marks the
		/// control dirty.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxEnable = new System.Windows.Forms.CheckBox();
			this.labelOversizePercentage = new System.Windows.Forms.Label();
			this.textBoxOversizePercentage = new C1.Win.C1Input.C1NumericEdit();
			this.availability = new MineSimulator.Controls.AvailabilityForLocationControl();
			((System.ComponentModel.ISupportInitialize)(this.textBoxOversizePercentage)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxEnable
			// 
			this.checkBoxEnable.AutoSize = true;
			this.checkBoxEnable.Location = new System.Drawing.Point(3, 3);
			this.checkBoxEnable.Name = "checkBoxEnable";
			this.checkBoxEnable.Size = new System.Drawing.Size(153, 17);
			this.checkBoxEnable.TabIndex = 0;
			this.checkBoxEnable.Text = "Enable screen functionality";
			this.checkBoxEnable.UseVisualStyleBackColor = true;
			this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
			// 
			// labelOversizePercentage
			// 
			this.labelOversizePercentage.AutoSize = true;
			this.labelOversizePercentage.Location = new System.Drawing.Point(16, 23);
			this.labelOversizePercentage.Name = "labelOversizePercentage";
			this.labelOversizePercentage.Size = new System.Drawing.Size(108, 13);
			this.labelOversizePercentage.TabIndex = 1;
			this.labelOversizePercentage.Text = "Oversize percentage:";
			// 
			// textBoxOversizePercentage
			// 
			this.textBoxOversizePercentage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxOversizePercentage.Enabled = false;
			this.textBoxOversizePercentage.Location = new System.Drawing.Point(171, 20);
			this.textBoxOversizePercentage.Name = "textBoxOversizePercentage";
			this.textBoxOversizePercentage.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0m, 100m, true, true)});
			this.textBoxOversizePercentage.Size = new System.Drawing.Size(64, 20);
			this.textBoxOversizePercentage.TabIndex = 8;
			this.textBoxOversizePercentage.Tag = null;
			this.textBoxOversizePercentage.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxOversizePercentage.TextChanged += new System.EventHandler(this.OnControlValueChanged);
			// 
			// availability
			// 
			this.availability.EnableCaption = "Enable failure on screen";
			this.availability.Location = new System.Drawing.Point(19, 39);
			this.availability.Name = "availability";
			this.availability.Size = new System.Drawing.Size(216, 81);
			this.availability.TabIndex = 15;
			this.availability.ValueBasisDefaultAsTonnage = true;
			// 
			// ScreenPropertiesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.availability);
			this.Controls.Add(this.textBoxOversizePercentage);
			this.Controls.Add(this.labelOversizePercentage);
			this.Controls.Add(this.checkBoxEnable);
			this.Name = "ScreenPropertiesControl";
			this.Size = new System.Drawing.Size(238, 121);
			((System.ComponentModel.ISupportInitialize)(this.textBoxOversizePercentage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
