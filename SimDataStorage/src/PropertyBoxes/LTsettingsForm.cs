/*
 * Edits two settings of one LoadingTransportInfo in a small fixed dialog: whether destinations
 * must lie in the same area and how many to check. The constructor builds the controls, then
 * LoadData copies the object's values into them and clears Dirty. Any later change to the check
 * box or numeric editor sets Dirty again through ControlValueChanged. OK copies the values back
 * through SaveData only when Dirty is set, and Cancel closes without writing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Dialog for the haul-destination settings of one LoadingTransportInfo; edits are written
    /// straight into the passed object when OK is pressed.
    /// </summary>
    public class LTsettingsForm : Form
    {
        /// <summary>
        /// Starts true, but LoadData sets it false before the constructor returns, so it is true
        /// afterwards only after a user edit.
        /// </summary>
        public bool Dirty = true;

        private LoadingTransportInfo LTInfo;

        public LTsettingsForm( LoadingTransportInfo ltInfo )
		{
			InitializeComponent();

            LTInfo = ltInfo;

            // Loading sets the controls, which fires ControlValueChanged; LoadData clears Dirty
            // last so those events do not count as edits.
            LoadData( ltInfo );
		}

        /// <summary>
        /// Shared by the check box's CheckedChanged and the editor's TextChanged, so any typed
        /// change counts as an edit, even if the value ends up the same.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void LoadData( LoadingTransportInfo ltInfo)
        {
            checkBoxArea.Checked = ltInfo.OnlyWithinSameArea;
            textBoxMaximumToCheck.Value = ltInfo.MaximumNumberOfLocationsToCheck;
        
            Dirty = false;
        }

       private void SaveData()
        {
            LTInfo.OnlyWithinSameArea = checkBoxArea.Checked;
            // The editor is typed as byte and validated to 0..255, so Convert.ToByte stays in
            // range; the label marks 0 as "check all".
            LTInfo.MaximumNumberOfLocationsToCheck = Convert.ToByte(textBoxMaximumToCheck.Value);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // OK has DialogResult.OK, so the dialog closes whether or not anything was saved;
            // unchanged values are not written back.
            if (Dirty)
            {
                SaveData();
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; when disposing is
			// false, they are left alone.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( LTsettingsForm ) );
            this.checkBoxArea = new System.Windows.Forms.CheckBox();
            this.labelMaximumLocationsToCheck = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxMaximumToCheck = new C1.Win.C1Input.C1NumericEdit();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxMaximumToCheck ) ).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxArea
            // 
            this.checkBoxArea.AutoSize = true;
            this.checkBoxArea.Location = new System.Drawing.Point( 12, 12 );
            this.checkBoxArea.Name = "checkBoxArea";
            this.checkBoxArea.Size = new System.Drawing.Size( 182, 17 );
            this.checkBoxArea.TabIndex = 0;
            this.checkBoxArea.Text = "Destination must be in same area";
            this.checkBoxArea.UseVisualStyleBackColor = true;
            this.checkBoxArea.CheckedChanged += new System.EventHandler( this.ControlValueChanged );
            // 
            // labelMaximumLocationsToCheck
            // 
            this.labelMaximumLocationsToCheck.AutoSize = true;
            this.labelMaximumLocationsToCheck.Location = new System.Drawing.Point( 12, 32 );
            this.labelMaximumLocationsToCheck.Name = "labelMaximumLocationsToCheck";
            this.labelMaximumLocationsToCheck.Size = new System.Drawing.Size( 189, 13 );
            this.labelMaximumLocationsToCheck.TabIndex = 1;
            this.labelMaximumLocationsToCheck.Text = "Maximum destinations to check (0=all):";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point( 53, 59 );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size( 75, 23 );
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point( 152, 59 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size( 75, 23 );
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // textBoxMaximumToCheck
            // 
            this.textBoxMaximumToCheck.DataType = typeof( byte );
            this.textBoxMaximumToCheck.Location = new System.Drawing.Point( 207, 29 );
            this.textBoxMaximumToCheck.Name = "textBoxMaximumToCheck";
            this.textBoxMaximumToCheck.PostValidation.Intervals.AddRange( new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(0)), ((long)(255)), true, true)} );
            this.textBoxMaximumToCheck.Size = new System.Drawing.Size( 61, 20 );
            this.textBoxMaximumToCheck.TabIndex = 2;
            this.textBoxMaximumToCheck.Tag = null;
            this.textBoxMaximumToCheck.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Clear;
            this.textBoxMaximumToCheck.TextChanged += new System.EventHandler( this.ControlValueChanged );
            // 
            // LTsettingsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size( 292, 94 );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.textBoxMaximumToCheck );
            this.Controls.Add( this.labelMaximumLocationsToCheck );
            this.Controls.Add( this.checkBoxArea );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.Name = "LTsettingsForm";
            this.Text = "Destination properties";
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxMaximumToCheck ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }
		#endregion

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox checkBoxArea;
        private System.Windows.Forms.Label labelMaximumLocationsToCheck;
        private C1.Win.C1Input.C1NumericEdit textBoxMaximumToCheck;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
	}
}
