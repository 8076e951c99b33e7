using System;
using C1.Win.C1Input;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MineSimulator
{
	public class AutoPlaceLocationsForm : Form
	{
		private List<SectionData> SectionList;
		protected ModelDataHolder ModelData;
		private Label labelDistanceBeteenLocations;
		private ComboBox comboBoxType;
		private Label labelLocationType;
		private Label labelInfo;
		private C1NumericEdit textBoxDistanceBetweenLocations;
		public Button IDOK;
		private Button buttonCancel;
		private ExtendedPanel.ExtendedPanel panelMain;
		private Panel panelFields;
		private System.ComponentModel.Container components = null;

		public AutoPlaceLocationsForm(ModelDataHolder modelData, ArrayList possibleLocations, List<SectionData> secList)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			ModelData = modelData;
			SectionList = secList;

			Init();

			LoadData(possibleLocations);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void Init()
		{
			this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

			labelDistanceBeteenLocations.Text = string.Format(MineSim.AutoplaceForm_Distance_Text, ModelData.Settings.SmallDistanceUnitString);
		}

		private void LoadData(ArrayList possibleLocations)
		{
			for (int i = 0; i < possibleLocations.Count; i++)
			{
				this.comboBoxType.Items.Add(new LocationInfo((LocationData)possibleLocations[i]));
			}
			this.comboBoxType.SelectedIndex = 0;
			this.textBoxDistanceBetweenLocations.Value = ModelData.Settings.Convert2SmallDistanceFromMeters(200);
		}

		private void OK_Click(object sender, EventArgs e)
		{
			try
			{
				LocationInfo locationInfo = null;
				locationInfo = (LocationInfo)this.comboBoxType.Items[this.comboBoxType.SelectedIndex];
				locationInfo.TheLocation.LoadingToTruckIsDoneAtLocation = true;

				double distanceBetweenLocations = ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDistanceBetweenLocations.Value));
				//Create start stations in all sections
				for (int i = 0; i < this.SectionList.Count; i++)
				{
					SectionList[i].CreateStationsAtEvenIntervals(ModelData.Layout, locationInfo.TheLocation, distanceBetweenLocations);
				}

				locationInfo.TheLocation.LoadingToTruckIsDoneAtLocation = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Location could not be auto placed at the sections. Reason:{0}\n", ex.Message), "Creation error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.DialogResult = DialogResult.None;
			}
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoPlaceLocationsForm));
			this.panelMain = new ExtendedPanel.ExtendedPanel();
			this.panelFields = new System.Windows.Forms.Panel();
			this.textBoxDistanceBetweenLocations = new C1.Win.C1Input.C1NumericEdit();
			this.labelDistanceBeteenLocations = new System.Windows.Forms.Label();
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.labelLocationType = new System.Windows.Forms.Label();
			this.labelInfo = new System.Windows.Forms.Label();
			this.IDOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelMain.SuspendLayout();
			this.panelFields.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDistanceBetweenLocations)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.BorderColor = System.Drawing.Color.Gray;
			this.panelMain.CaptionColorOne = System.Drawing.Color.White;
			this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
			this.panelMain.Controls.Add(this.panelFields);
			this.panelMain.CornerStyle = ExtendedPanel.CornerStyle.Square;
			this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelMain.Location = new System.Drawing.Point(8, 8);
			this.panelMain.Name = "panelMain";
			this.panelMain.ShowCaption = false;
			this.panelMain.Size = new System.Drawing.Size(296, 112);
			this.panelMain.TabIndex = 21;
			// 
			// panelFields
			// 
			this.panelFields.Controls.Add(this.textBoxDistanceBetweenLocations);
			this.panelFields.Controls.Add(this.labelDistanceBeteenLocations);
			this.panelFields.Controls.Add(this.comboBoxType);
			this.panelFields.Controls.Add(this.labelLocationType);
			this.panelFields.Controls.Add(this.labelInfo);
			this.panelFields.Location = new System.Drawing.Point(8, 8);
			this.panelFields.Name = "panelFields";
			this.panelFields.Size = new System.Drawing.Size(285, 96);
			this.panelFields.TabIndex = 23;
			// 
			// textBoxDistanceBetweenLocations
			// 
			this.textBoxDistanceBetweenLocations.Location = new System.Drawing.Point(203, 12);
			this.textBoxDistanceBetweenLocations.Name = "textBoxDistanceBetweenLocations";
			this.textBoxDistanceBetweenLocations.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
			0,
			0,
			0,
			0}), null, false, true)});
			this.textBoxDistanceBetweenLocations.Size = new System.Drawing.Size(76, 20);
			this.textBoxDistanceBetweenLocations.TabIndex = 22;
			this.textBoxDistanceBetweenLocations.Tag = null;
			this.textBoxDistanceBetweenLocations.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			// 
			// labelDistanceBeteenLocations
			// 
			this.labelDistanceBeteenLocations.Location = new System.Drawing.Point(6, 14);
			this.labelDistanceBeteenLocations.Name = "labelDistanceBeteenLocations";
			this.labelDistanceBeteenLocations.Size = new System.Drawing.Size(214, 19);
			this.labelDistanceBeteenLocations.TabIndex = 20;
			this.labelDistanceBeteenLocations.Text = "Distance between locations (m):";
			// 
			// comboBoxType
			// 
			this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxType.Location = new System.Drawing.Point(120, 38);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new System.Drawing.Size(159, 21);
			this.comboBoxType.Sorted = true;
			this.comboBoxType.TabIndex = 19;
			// 
			// labelLocationType
			// 
			this.labelLocationType.Location = new System.Drawing.Point(6, 40);
			this.labelLocationType.Name = "labelLocationType";
			this.labelLocationType.Size = new System.Drawing.Size(118, 19);
			this.labelLocationType.TabIndex = 18;
			this.labelLocationType.Text = "Location type";
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(6, 62);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(264, 22);
			this.labelInfo.TabIndex = 17;
			this.labelInfo.Text = "This can not be undone when clicking OK.";
			// 
			// IDOK
			// 
			this.IDOK.BackColor = System.Drawing.Color.Transparent;
			this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.IDOK.Location = new System.Drawing.Point(40, 128);
			this.IDOK.Name = "IDOK";
			this.IDOK.Size = new System.Drawing.Size(88, 24);
			this.IDOK.TabIndex = 20;
			this.IDOK.Text = "OK";
			this.IDOK.UseVisualStyleBackColor = false;
			this.IDOK.Click += new System.EventHandler(this.OK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(160, 128);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 22;
			this.buttonCancel.Text = "Cancel";
			// 
			// AutoPlaceLocationsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(316, 160);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.IDOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoPlaceLocationsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Autoplace locations";
			this.panelMain.ResumeLayout(false);
			this.panelFields.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxDistanceBetweenLocations)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
