/*
 * Shows a dialog where the user picks a location type and a spacing, then has every given graphic
 * section create stations of that location at that spacing. The constructor fills the combo box
 * from the possible locations and sets a default spacing. OK_Click converts the spacing from the
 * user's small distance unit to meters and calls CreateStationsAtEvenIntervals on each section in
 * list order. On failure it shows an error and keeps the dialog open.
 */
namespace SimDataStorage
{
	public class AutoPlaceLocationsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sections that get stations when OK is clicked. The constructor's list is stored by
		/// reference, so changes the caller makes to it later are seen here.
		/// </summary>
		System.Collections.Generic.List<GraphicSection> SectionList;
		private System.Windows.Forms.Label labelDistanceBeteenLocations;
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.Label labelLocationType;
		private System.Windows.Forms.Label labelInfo;
		private C1.Win.C1Input.C1NumericEdit textBoxDistanceBetweenLocations;
		public System.Windows.Forms.Button IDOK;
		private System.Windows.Forms.Button buttonCancel;

		private ExtendedPanel.ExtendedPanel panelMain;
		private System.Windows.Forms.Panel panelFields;

#region "Constructor and Destructor"
			/// <summary>
			/// possibleLocations must hold only BaseGraphicLocation items and at least one entry.
			/// LoadData casts each item and then selects index 0.
			/// </summary>
			public AutoPlaceLocationsForm(System.Collections.ArrayList possibleLocations, System.Collections.Generic.List<GraphicSection> secList)
		{

			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
			SectionList = secList;
			Init();
			LoadData(possibleLocations);
		}

		/// <summary>
		/// Clean up any resources used.
		/// </summary>
		private System.ComponentModel.Container components = null;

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
#endregion

		private void Init()
		{
			this.BackColor = DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;

			// Replaces the designer's fixed "(m)" label text with the resource text formatted with
			// the current small distance unit. This is the same unit that LoadData and OK_Click
			// convert through.
			labelDistanceBeteenLocations.Text = string.Format(DataStorageResource.AutoplaceForm_Distance_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
		}

		private void LoadData(System.Collections.ArrayList possibleLocations)
		{
			// Each location is wrapped in a LocationInfo with Location_none as its destination.
			// Any other item type makes the cast throw.
			for(int i=0; i<possibleLocations.Count; i++)
				comboBoxType.Items.Add(new LocationInfo((BaseGraphicLocation)possibleLocations[i], SyvoLia.Baseclasses.DestinationEnum.Location_none));

			// Index 0 assumes at least one possible location; an empty list throws here. The combo
			// box is sorted, so index 0 is the first item alphabetically, not the first in the
			// list.
			comboBoxType.SelectedIndex = 0;

			// The default spacing is 200 meters, shown in the user's small distance unit.
			textBoxDistanceBetweenLocations.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(200);
		}



		private void OK_Click(object sender, System.EventArgs e)
		{
			try
			{
				LocationInfo info = null;
				info = (LocationInfo)comboBoxType.Items[comboBoxType.SelectedIndex];			

				// The flag is set only around the placement loop; if a section throws, the catch
				// runs without clearing it, so it stays true on the location.
				info.TheLocation.LoadingIsDoneAtLocation = true;
				// The edit box holds a value in the small unit. Converting it back to meters
				// undoes the conversion in LoadData, so a box left unchanged gives 200 meters.
				double distance = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(System.Convert.ToDouble(textBoxDistanceBetweenLocations.Value));
	
				// Sections are processed in order with no rollback, so sections before a failing
				// one keep their new stations.
				for(int i=0; i<SectionList.Count; i++)
					SectionList[i].CreateStationsAtEvenIntervals(info.TheLocation, distance);

				info.TheLocation.LoadingIsDoneAtLocation = false;
			}
			catch(System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(string.Format("Location could not be auto placed at the sections. Reason:{0}\n", ex.Message),
					"Creation error",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				// Clicking IDOK sets the form's DialogResult to OK through the button's
				// DialogResult property, which would close the dialog after this handler returns;
				// resetting it to None keeps the dialog open so the user can change the inputs
				// after a failed placement.
				this.DialogResult = System.Windows.Forms.DialogResult.None; //restore this form to continue editing
			}

		}

		#region InitializeComponent

		/// <summary>
		/// Builds the layout. The combo box is a sorted drop-down list, so only listed locations
		/// can be chosen. The distance box shows no drop-down buttons.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimDataStorage.AutoPlaceLocationsForm));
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
			this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
			this.panelMain.Controls.Add(this.panelFields);
			this.panelMain.CornerStyle = ExtendedPanel.CornerStyle.Normal;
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
