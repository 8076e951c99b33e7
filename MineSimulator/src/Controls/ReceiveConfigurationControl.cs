/*
 * Button and caption that open a dialog for editing the receive configurations of a
 * ReceiveSettings object. LoadData must run first to supply the settings and model data, since the
 * click handler and SetStatus read ReceiveSettings. On an accepted, changed dialog the settings
 * get the dialog's list and a receive mode that matches it, and Dirty is set for the owner to
 * read. The button turns light green while at least one configuration exists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
	/// <summary>
	/// Summary description for ReceiveConfigurationControl.
	/// </summary>
	public class ReceiveConfigurationControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button buttonEditReceiveConfigurations;
		private System.Windows.Forms.Label labelCaption;
		/// <summary>
		/// Edited in place: the click handler changes this object directly.
		/// </summary>
		public ReceiveSettings ReceiveSettings;
		private ModelDataHolder ModelData;
		/// <summary>
		/// Only set to true here and never reset by this control.
		/// </summary>
		public bool Dirty = false;
		/// <summary>
		/// Used only when a new configuration list is created, so it does not change a list that
		/// already exists.
		/// </summary>
		private bool allowEmptyConfiguration;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ReceiveConfigurationControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void buttonEditReceiveConfigurations_Click(object sender, System.EventArgs e)
		{
			ReceiveSettings rs = this.ReceiveSettings;
			if (rs.ReceiveConfigurations == null)
			{
				// The new empty list stays on the settings even if the dialog is then cancelled.
				rs.ReceiveConfigurations = new ReceiveConfigurationList(this.allowEmptyConfiguration);
			}
			Dialog_boxes.ReceiveConfigurationsForm rcf = new MineSimulator.Dialog_boxes.ReceiveConfigurationsForm(ModelData);
			rcf.LoadData(rs.ReceiveConfigurations);
			if (rcf.ShowDialog() == DialogResult.OK)
			{
				// Cancelling, or accepting without changes, leaves Dirty, the list, the mode and
				// the colour as they were.
				if (rcf.Dirty)
				{
					Dirty = true;
					this.buttonEditReceiveConfigurations.Tag = 1;
					ReceiveSettings.ReceiveConfigurations = rcf.Configurations;
					// A null list from the dialog means mode none, any other list means bunkers,
					// even an empty one.
					if (ReceiveSettings.ReceiveConfigurations == null)
					{
						ReceiveSettings.ReceiveMode = ReceiveModeEnum.none;
					}
					else
					{
						ReceiveSettings.ReceiveMode = ReceiveModeEnum.bunkers;
					}
					SetStatus();
				}
			}
		}

		public void LoadData(ModelDataHolder modelData, ReceiveSettings settings)
		{
			this.ReceiveSettings = settings;
			this.ModelData = modelData;
			SetStatus();
		}

		private void SetStatus()
		{
			// Null and empty lists both show the default colour, and one item or more shows green.
			if (ReceiveSettings.ReceiveConfigurations != null && ReceiveSettings.ReceiveConfigurations.Count >= 1)
			{
				buttonEditReceiveConfigurations.BackColor = Color.LightGreen;
			}
			else
			{
				buttonEditReceiveConfigurations.BackColor = System.Drawing.SystemColors.Control;
			}
		}

		/// <summary>
		/// Reads and writes the caption label's text directly.
		/// </summary>
		public string Title
		{
			get
			{
				return labelCaption.Text;
			}
			set
			{
				this.labelCaption.Text = value;
			}
		}

		public bool AllowEmptyConfiguration
		{
			get
			{
				return allowEmptyConfiguration;
			}
			set
			{
				this.allowEmptyConfiguration = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonEditReceiveConfigurations = new System.Windows.Forms.Button();
			this.labelCaption = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonEditReceiveConfigurations
			// 
			this.buttonEditReceiveConfigurations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonEditReceiveConfigurations.Location = new System.Drawing.Point(128, 0);
			this.buttonEditReceiveConfigurations.Name = "buttonEditReceiveConfigurations";
			this.buttonEditReceiveConfigurations.Size = new System.Drawing.Size(68, 23);
			this.buttonEditReceiveConfigurations.TabIndex = 0;
			this.buttonEditReceiveConfigurations.Text = "Edit...";
			this.buttonEditReceiveConfigurations.UseVisualStyleBackColor = true;
			this.buttonEditReceiveConfigurations.Click += new System.EventHandler(this.buttonEditReceiveConfigurations_Click);
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = true;
			this.labelCaption.Location = new System.Drawing.Point(3, 5);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(119, 13);
			this.labelCaption.TabIndex = 1;
			this.labelCaption.Text = "Receive configurations:";
			// 
			// ReceiveConfigurationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelCaption);
			this.Controls.Add(this.buttonEditReceiveConfigurations);
			this.Name = "ReceiveConfigurationControl";
			this.Size = new System.Drawing.Size(199, 25);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
