/*
 * Shows which licensed features each host has. The constructor takes a feature list, or fetches
 * key features when given null, and passes it to LoadData. LoadData groups the features whose IDs
 * appear in FeaturesToCheck into HostList by host name and fills the host combo box. Choosing a
 * host makes comboBoxHost_SelectedIndexChanged rebuild the license list through
 * PrintLicensesForHost, and choosing a list item shows its expiry and concurrency through
 * PrintLicenseInfo. HostList is filled once at construction and read on every host change.
 */
using ExtendedPanel;
using SimDataStorage;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using CodeSupport;


namespace MineSimulator.Dialog_boxes
{
	public class LicenseForm : Form
	{
		private System.ComponentModel.IContainer components;
		private ExtendedPanel.ExtendedPanel panelNewVehicle;
		public System.Windows.Forms.Button IDOK;
		private System.Windows.Forms.Label labelExpireTimeCaption;
		private System.Windows.Forms.Label labelLicenses;
		private System.Windows.Forms.Label labelExpireTime;
		private OwnerDrawListBox listBoxLicenses;
		private System.Windows.Forms.GroupBox groupBoxLicenseInfo;
		private System.Windows.Forms.Label labelConcurrencyValue;
		private System.Windows.Forms.Label labelLicecseLimit;
		private System.Windows.Forms.Label labelHost;
		private System.Windows.Forms.ComboBox comboBoxHost;

    /// <summary>
    /// Only features with an ID in this list are shown, and the list's order sets the order of a
    /// host's licenses in PrintLicensesForHost.
    /// </summary>
    public static List<int> FeaturesToCheck = new List<int> { 1, 10, 30, 23, 24 };
    public static string[] FeatureNames = new string[] { 
			"SyvoLia",
			"SyvoLia runtime",
			"Production",
			"Graphics+",
			"Mine2-4D and Deswik import" };

		/// <summary>
		/// Host name to at most one Feature per checked feature ID.
		/// </summary>
		private Dictionary<string, List<Feature>> HostList = new Dictionary<string, List<Feature>>();

		public LicenseForm(List<Feature> featureList, DateTime expiryLimit)
		{
			InitializeComponent();

			if (featureList == null)
			{
				featureList = CodeSupport.CodeUtil.GetKeyFeatures();
			}

			LoadData(featureList, expiryLimit);
		}

		private void LoadData(List<Feature> features, DateTime expiryLimit)
		{
			// With no features the combo box stays empty and the labels keep their designer text.
			if (features != null && features.Count > 0)
			{
				string expiredHost = null;
				
				int i, j;
				// Lägg hostsnamn i comboboxen + licenser i listboxen
				List<Feature> fl = null;
				bool first = false;

				//Makes a dictionary for each host
				for (j = 0; j < features.Count; j++)
				{
					if (FeaturesToCheck.IndexOf(features[j].FeatureID) >= 0)
					{
						if (!HostList.ContainsKey(features[j].HostName))
						{
							fl = new List<Feature>();
							HostList.Add(features[j].HostName, fl);
						}
						else
						{
							fl = HostList[features[j].HostName];
						}

						first = false;
						// On a repeated feature ID for the same host, a perpetual entry replaces
						// the stored one, while an expiration or trial entry replaces it only if
						// the stored entry has the same type and an earlier date. For example, a
						// stored Trial is replaced by a later Trial but not by an Expiration
						// entry.
						for (i = 0; i < fl.Count; i++)
						{
							if (fl[i].FeatureID == features[j].FeatureID)
							{
								first = true;
								switch (features[j].LicenseType)
								{
									case Feature.LicenseTypeEnum.Perpetual:
										fl[i] = features[j];
										break;
									case Feature.LicenseTypeEnum.Expiration:
									case Feature.LicenseTypeEnum.Trial:
										if (fl[i].LicenseType == features[j].LicenseType && fl[i].ExpDate < features[j].ExpDate)
										{
											fl[i] = features[j];
										}
										break;
								}
							}
						}

						// No stored entry had this ID, so it is appended.
						if (!first)
						{
							fl.Add(features[j]);
						}
					}
				}


				foreach (KeyValuePair<string, List<Feature>> kv in HostList)
				{
					comboBoxHost.Items.Add(kv.Key);

					for (j = 0; j < kv.Value.Count; j++)
					{
						//Select the first host with a license expiring soon
						if (expiredHost == null && kv.Value[j].LicenseType == Feature.LicenseTypeEnum.Expiration && kv.Value[j].ExpDate < expiryLimit)
						{
							expiredHost = kv.Key;
							comboBoxHost.SelectedIndex = comboBoxHost.Items.Count - 1;
						}
					}
				}

				// If no host was chosen above, fall back to the first so the list is not left
				// empty.
				if (comboBoxHost.SelectedIndex < 0 && comboBoxHost.Items.Count > 0)
				{
					comboBoxHost.SelectedIndex = 0;
				}
			}
		}

		private void listBoxLicenses_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedItem is null after the list is cleared, and PrintLicenseInfo handles that
			// case.
			FeatureInfo fi = (FeatureInfo)listBoxLicenses.SelectedItem;
			PrintLicenseInfo(fi);
		}

		private void PrintLicenseInfo(FeatureInfo fi)
		{
			if (fi == null)
			{
				labelExpireTime.Text = "No license selected";
				labelConcurrencyValue.Text = "-";
				return;
			}

			// A negative concurrency is shown as the unlimited word.
			if (fi.Feature.Concurrency < 0)
			{
				labelConcurrencyValue.Text = MineSim.General_UnlimitedWord_Text;
			}
			else
			{
				labelConcurrencyValue.Text = fi.Feature.Concurrency.ToString();
			}

			switch (fi.Feature.LicenseType)
			{
				case Feature.LicenseTypeEnum.Perpetual:
					labelExpireTime.Text = "No expire time";
					break;
				case Feature.LicenseTypeEnum.Expiration:
					labelExpireTime.Text = fi.Feature.ExpDate.ToShortDateString();
					break;
				case Feature.LicenseTypeEnum.Trial:
					labelExpireTime.Text = fi.Feature.ExpDate.ToShortDateString();
					break;
				// Any other license type is shown as not licensed.
				default:
					labelExpireTime.Text = "Not licensed";
					break;
			}
		}

		private void PrintLicensesForHost(string host)
		{
			listBoxLicenses.Items.Clear();
			List<Feature> featureList = HostList[host];
			Feature currentFeature = null;
			FeatureInfo fi = null;
			int i, j;

			//show highest syvolia before runtime
			List<Feature> fl = featureList.OrderBy(d => FeaturesToCheck.IndexOf(d.FeatureID)).ToList();

			for (j = 0; j < fl.Count; j++)
			{
				currentFeature = fl[j];
				fi = new FeatureInfo(currentFeature);
				// When ID 10 is reached, an ID 1 entry for the same host has already been added,
				// so it is removed and only the ID 10 entry remains.
				if (currentFeature.FeatureID == 10)
				{
					FeatureInfo ci = null;
					for (i = 0; i < listBoxLicenses.Items.Count; i++)
					{
						ci = (FeatureInfo)listBoxLicenses.Items[i];
						if (ci.Feature.FeatureID == 1 && ci.Feature.HostName == currentFeature.HostName)
						{
							listBoxLicenses.Items.RemoveAt(i);
							break;
						}
					}

					listBoxLicenses.Items.Add(fi);
				}
				else if (currentFeature.FeatureID == 1)
				{
					listBoxLicenses.Items.Add(fi);
				}
				else
				{
					listBoxLicenses.Items.Add(fi);
				}
        
			}

			currentFeature = null;

			// Selecting index 0 triggers listBoxLicenses_SelectedIndexChanged to fill the labels;
			// with no items, the labels are reset directly.
			if (listBoxLicenses.Items.Count > 0)
			{
				listBoxLicenses.SelectedIndex = 0;
			}
			else
			{
				PrintLicenseInfo(null);
			}
		}

		private void comboBoxHost_SelectedIndexChanged(object sender, EventArgs e)
		{
			string host = (string)comboBoxHost.SelectedItem;
			PrintLicensesForHost(host);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
			this.panelNewVehicle = new ExtendedPanel.ExtendedPanel();
			this.comboBoxHost = new System.Windows.Forms.ComboBox();
			this.listBoxLicenses = new OwnerDrawListBox();
			this.groupBoxLicenseInfo = new System.Windows.Forms.GroupBox();
			this.labelConcurrencyValue = new System.Windows.Forms.Label();
			this.labelLicecseLimit = new System.Windows.Forms.Label();
			this.labelExpireTime = new System.Windows.Forms.Label();
			this.labelExpireTimeCaption = new System.Windows.Forms.Label();
			this.labelLicenses = new System.Windows.Forms.Label();
			this.labelHost = new System.Windows.Forms.Label();
			this.IDOK = new System.Windows.Forms.Button();
			this.panelNewVehicle.SuspendLayout();
			this.groupBoxLicenseInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelNewVehicle
			// 
			this.panelNewVehicle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelNewVehicle.BorderColor = System.Drawing.Color.Gray;
			this.panelNewVehicle.CaptionColorOne = System.Drawing.Color.White;
			this.panelNewVehicle.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelNewVehicle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelNewVehicle.CaptionTextColor = System.Drawing.Color.Black;
			this.panelNewVehicle.Controls.Add(this.comboBoxHost);
			this.panelNewVehicle.Controls.Add(this.listBoxLicenses);
			this.panelNewVehicle.Controls.Add(this.groupBoxLicenseInfo);
			this.panelNewVehicle.Controls.Add(this.labelLicenses);
			this.panelNewVehicle.Controls.Add(this.labelHost);
			this.panelNewVehicle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelNewVehicle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelNewVehicle.Location = new System.Drawing.Point(12, 12);
			this.panelNewVehicle.Name = "panelNewVehicle";
			this.panelNewVehicle.ShowCaption = false;
			this.panelNewVehicle.Size = new System.Drawing.Size(342, 250);
			this.panelNewVehicle.TabIndex = 24;
			// 
			// comboBoxHost
			// 
			this.comboBoxHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxHost.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHost.FormattingEnabled = true;
			this.comboBoxHost.Location = new System.Drawing.Point(81, 14);
			this.comboBoxHost.Name = "comboBoxHost";
			this.comboBoxHost.Size = new System.Drawing.Size(258, 21);
			this.comboBoxHost.TabIndex = 27;
			this.comboBoxHost.SelectedIndexChanged += new System.EventHandler(this.comboBoxHost_SelectedIndexChanged);
			// 
			// listBoxLicenses
			// 
			this.listBoxLicenses.AllowCheckChange = false;
			this.listBoxLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxLicenses.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxLicenses.Location = new System.Drawing.Point(81, 50);
			this.listBoxLicenses.Name = "listBoxLicenses";
			this.listBoxLicenses.ShowCheckboxes = true;
			this.listBoxLicenses.Size = new System.Drawing.Size(258, 108);
			this.listBoxLicenses.TabIndex = 25;
			this.listBoxLicenses.SelectedIndexChanged += new System.EventHandler(this.listBoxLicenses_SelectedIndexChanged);
			// 
			// groupBoxLicenseInfo
			// 
			this.groupBoxLicenseInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxLicenseInfo.Controls.Add(this.labelConcurrencyValue);
			this.groupBoxLicenseInfo.Controls.Add(this.labelLicecseLimit);
			this.groupBoxLicenseInfo.Controls.Add(this.labelExpireTime);
			this.groupBoxLicenseInfo.Controls.Add(this.labelExpireTimeCaption);
			this.groupBoxLicenseInfo.Location = new System.Drawing.Point(14, 164);
			this.groupBoxLicenseInfo.Name = "groupBoxLicenseInfo";
			this.groupBoxLicenseInfo.Size = new System.Drawing.Size(325, 83);
			this.groupBoxLicenseInfo.TabIndex = 26;
			this.groupBoxLicenseInfo.TabStop = false;
			this.groupBoxLicenseInfo.Text = "License info";
			// 
			// labelConcurrencyValue
			// 
			this.labelConcurrencyValue.AutoSize = true;
			this.labelConcurrencyValue.Location = new System.Drawing.Point(85, 54);
			this.labelConcurrencyValue.Name = "labelConcurrencyValue";
			this.labelConcurrencyValue.Size = new System.Drawing.Size(13, 13);
			this.labelConcurrencyValue.TabIndex = 3;
			this.labelConcurrencyValue.Text = "0";
			// 
			// labelLicecseLimit
			// 
			this.labelLicecseLimit.AutoSize = true;
			this.labelLicecseLimit.Location = new System.Drawing.Point(6, 54);
			this.labelLicecseLimit.Name = "labelLicecseLimit";
			this.labelLicecseLimit.Size = new System.Drawing.Size(70, 13);
			this.labelLicecseLimit.TabIndex = 2;
			this.labelLicecseLimit.Text = "Concurrency:";
			// 
			// labelExpireTime
			// 
			this.labelExpireTime.AutoSize = true;
			this.labelExpireTime.Location = new System.Drawing.Point(85, 26);
			this.labelExpireTime.Name = "labelExpireTime";
			this.labelExpireTime.Size = new System.Drawing.Size(13, 13);
			this.labelExpireTime.TabIndex = 1;
			this.labelExpireTime.Text = "0";
			// 
			// labelExpireTimeCaption
			// 
			this.labelExpireTimeCaption.AutoSize = true;
			this.labelExpireTimeCaption.Location = new System.Drawing.Point(6, 26);
			this.labelExpireTimeCaption.Name = "labelExpireTimeCaption";
			this.labelExpireTimeCaption.Size = new System.Drawing.Size(61, 13);
			this.labelExpireTimeCaption.TabIndex = 1;
			this.labelExpireTimeCaption.Text = "Expire time:";
			// 
			// labelLicenses
			// 
			this.labelLicenses.AutoSize = true;
			this.labelLicenses.Location = new System.Drawing.Point(11, 53);
			this.labelLicenses.Name = "labelLicenses";
			this.labelLicenses.Size = new System.Drawing.Size(52, 13);
			this.labelLicenses.TabIndex = 1;
			this.labelLicenses.Text = "Licenses:";
			// 
			// labelHost
			// 
			this.labelHost.AutoSize = true;
			this.labelHost.Location = new System.Drawing.Point(11, 17);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(32, 13);
			this.labelHost.TabIndex = 1;
			this.labelHost.Text = "Host:";
			// 
			// IDOK
			// 
			this.IDOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.IDOK.BackColor = System.Drawing.Color.Transparent;
			this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.IDOK.Location = new System.Drawing.Point(266, 268);
			this.IDOK.Name = "IDOK";
			this.IDOK.Size = new System.Drawing.Size(88, 24);
			this.IDOK.TabIndex = 23;
			this.IDOK.Text = "OK";
			this.IDOK.UseVisualStyleBackColor = false;
			// 
			// LicenseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(364, 304);
			this.Controls.Add(this.panelNewVehicle);
			this.Controls.Add(this.IDOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LicenseForm";
			this.Text = "License Form";
			this.panelNewVehicle.ResumeLayout(false);
			this.panelNewVehicle.PerformLayout();
			this.groupBoxLicenseInfo.ResumeLayout(false);
			this.groupBoxLicenseInfo.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
