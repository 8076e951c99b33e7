/*
 * A property tab for editing one or more top transfer locations at once. The constructor casts
 * each LocationData to TopTransferPassData, and LoadData fills the controls from that list. Any
 * control whose value differs from the first location's gets the ColorDifferent background, and
 * every leaf control's Tag is then cleared. ControlValueChanged sets a control's Tag when the user
 * edits it, and SaveData writes only tagged controls into every location. Paste loads a single
 * merged location and tags all five input controls, so the next SaveData applies all of them.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using MineSimulator.Property_boxes;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// General properties of top transfer locations.
	/// </summary>
	public class TopTransferGeneral : PropertyTab
	{
 
		/// <summary>
		/// Background that marks a control whose value is not the same across all loaded locations.
		/// </summary>
		private Color ColorDifferent = DataStorage.ColorDifferent;
		/// <summary>
		/// The edited locations themselves; SaveData writes into these objects, and index 0 is the
		/// template for Paste.
		/// </summary>
		private List<TopTransferPassData> LocationList;
		private IContainer components;
		private ImageList imageList1;
		private C1.Win.C1Input.C1NumericEdit textBoxTimeUntilOperational;
		private ComboBox comboBoxEndLocations;
		private Label labelTimeUntilOperational;
		private C1.Win.C1Input.C1NumericEdit textBoxBufferCapacity;
		private Label labelBufferCapacity;
		private Label labelEndLocation;
		private CheckBox checkBoxUnlimitedcapacity;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private Label labelMineArea;

		public TopTransferGeneral(List<LocationData> locList, ModelDataHolder modelData) :
			base(PropertyTabTypeEnum.General, modelData)
		{
			InitializeComponent();
			Init();
			// LocConverter is a direct cast, so any item that is not a TopTransferPassData throws
			// InvalidCastException here.
			LocationList = locList.ConvertAll<TopTransferPassData>(LocConverter);
			LoadData(LocationList, false);
		}

		private void Init()
		{
			Caption = MineSim.LoadingBayGeneral_Caption;

			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			Visible = true;
		}

		public override Boolean SaveData(out String error)
		{
			error = "";
			List<TopTransferPassData> list = new  List<TopTransferPassData>();
			// The list holds the same location objects, so edits below change LocationList in
			// place; an empty LocationList throws at index 0.
			list.AddRange(LocationList.GetRange(0, LocationList.Count));
			list.Insert(0, (TopTransferPassData)LocationList[0].Clone());  // For copy paste

			TopTransferPassData loc = null;
			LocationInfo locInfo = null;
			// SelectedIndex is -1 when nothing is chosen; locInfo then stays null and the end
			// location is left unchanged even if the combo is tagged.
			if (comboBoxEndLocations.SelectedIndex >= 0)
			{
				locInfo = ((LocationInfo)comboBoxEndLocations.Items[comboBoxEndLocations.SelectedIndex]);
			}


			try
			{
				for (int i = 0; i < list.Count; i++)
				{
					loc = list[i];

					// A non-null Tag means the control was edited or pasted since the last load;
					// untagged fields keep each location's own value, so differing values survive.
					// Hours become seconds: 1.5 h gives 5400.
					if (textBoxTimeUntilOperational.Tag != null)
						loc.TimeUntilOperational = Convert.ToDouble(textBoxTimeUntilOperational.Value)*3600;
					
					if (checkBoxUnlimitedcapacity.Tag != null)
					{
                        if (checkBoxUnlimitedcapacity.Checked)
							loc.UnlimitedCapacity = true;
                        else
							loc.UnlimitedCapacity = false;
					}

                    // The box holds tonnes and the model holds kilos; an empty box (DBNull) makes
                    // Convert.ToInt32 throw, which ends up in the catch below.
                    if (textBoxBufferCapacity.Tag != null)
                        loc.MaximumCapacityKilo = (long)(ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxBufferCapacity.Value)));

					if (comboBoxEndLocations.Tag != null && locInfo != null)
						loc.EndLocationID = locInfo.LocID;

                    if (textBoxMineArea.Tag != null)
                        loc.Area = Convert.ToInt32(textBoxMineArea.Value);
				}
			}
			catch (Exception e)
			{
				// Locations handled before the failing one keep their new values.
				error = e.Message;
				return false;
			}

			return true;
		}

		#region Copy paste
		/// <summary>
		/// Pastes the data from another location.
		/// </summary>
		public override void Paste(object dataObject)
		{
			TopTransferPassData data = (TopTransferPassData)dataObject;
            
			// Only the five pasted fields are taken from the source; everything else
			// comes from the first selected location.
			TopTransferPassData loc = (TopTransferPassData)LocationList[0].Clone();

			loc.TimeUntilOperational = data.TimeUntilOperational;
			loc.UnlimitedCapacity = data.UnlimitedCapacity;
			loc.MaximumCapacityKilo = data.MaximumCapacityKilo;
			loc.EndLocationID = data.EndLocationID;
			loc.Area = data.Area;

			List<TopTransferPassData> locList = new List<TopTransferPassData>();
			locList.Add(loc);
			LoadData(locList, true);

			// LoadData has just cleared every Tag, so all five controls are tagged again to make
			// SaveData apply each pasted field.
			textBoxBufferCapacity.Tag = 1;
			textBoxTimeUntilOperational.Tag = 1;
			checkBoxUnlimitedcapacity.Tag = 1;
			comboBoxEndLocations.Tag = 1;
			textBoxMineArea.Tag = 1;

			dirty = true;
		}
		#endregion



		private void LoadData(List<TopTransferPassData> locList, Boolean paste)
		{
            TopTransferPassData former = null;
			TopTransferPassData loc = null;

			// Events are off so setting values does not tag controls or set dirty. Each location
			// is compared only with the first: with times 3600, 3600 and 7200 s the box shows 1,
			// then turns ColorDifferent on the third and keeps 1.
			EnableEvents = false;
			for (int i = 0; i < locList.Count; i++)
			{
				loc = locList[i];

				if (former != null && former.TimeUntilOperational != loc.TimeUntilOperational)
				{
					textBoxTimeUntilOperational.BackColor = ColorDifferent;
				}
				else
				{
					// Seconds shown as hours: 5400 gives 1.5.
					textBoxTimeUntilOperational.Value = loc.TimeUntilOperational / 3600;
				}


				if (former != null && former.UnlimitedCapacity != loc.UnlimitedCapacity)
				{
					checkBoxUnlimitedcapacity.BackColor = ColorDifferent;
				}    
				else
				{
					checkBoxUnlimitedcapacity.Checked = loc.UnlimitedCapacity;
				}

				if (former != null && former.MaximumCapacityKilo != loc.MaximumCapacityKilo)
				{
                    textBoxBufferCapacity.BackColor = ColorDifferent;
				}
				else if (loc.MaximumCapacityKilo > 0)
				{
                    textBoxBufferCapacity.Value = ModelData.Settings.Convert2TonneFromKilos(loc.MaximumCapacityKilo);
				}

				if (former != null && former.EndLocationID != loc.EndLocationID)
				{
					comboBoxEndLocations.BackColor = ColorDifferent;
				}
				else if (former == null)
				{
					// The combo is filled only from the first location.
					FillEndLocations(loc);
				}

				if (former != null && former.Area != loc.Area)
				{
					textBoxMineArea.BackColor = ColorDifferent;
				}
				else
				{
					textBoxMineArea.Value = loc.Area;
				}

                if (i==0)
                    former = loc;
			}
			dirty = false;
			EnableEvents = true;
			// Cleared after loading so only later user edits count as changes.
			ResetTAG(Controls);
		}

		/// <summary>
		/// Recursive; container controls keep their Tag, only controls without children are
		/// cleared.
		/// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control c in ctr)
			{
				if (c.Controls.Count>0)
				{
					ResetTAG(c.Controls);
				}
				else
				{
					c.Tag = null;
				}
			}
		}

		private void FillEndLocations(TopTransferPassData loc)
		{
			comboBoxEndLocations.Items.Clear();

			// Candidates are destinations plus BTP locations, sorted together.
			List<LocationData> locDatas = ModelData.Layout.GetDestinations(false);
			List<LocationData> locs = ModelData.Layout.FindLocations(LocationEnum.BTP);
			if (locs != null)
				locDatas.AddRange(locs);

			locDatas.Sort();
			int index = 0;
			for (int i = 0; i < locDatas.Count; i++)
			{
				// The location itself is skipped, so index counts only added items and matches
				// combo positions when preselecting the current end location.
				if (locDatas[i].ID != loc.ID)
				{
					comboBoxEndLocations.Items.Add(new LocationInfo(locDatas[i]));
					if (loc.EndLocationID == locDatas[i].ID)
						comboBoxEndLocations.SelectedIndex = index;
					index++;
				}
			}
		}

		#region Event handling

		public static TopTransferPassData LocConverter(LocationData loc)
		{
			return (TopTransferPassData)loc;
		}

		/// <summary>
		/// Executed when the value in a control is changed.
		/// Makes sure that that control will get this view's
		/// attention when the method SaveData is called.
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">Event arguments</param>
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			if (EnableEvents)
			{
				((Control)sender).Tag = 1;
				dirty = true;
			}
		}
		#endregion

		/// <summary>
		/// Executed when the unlimited capacity check box is toggled
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">Event args</param>
		private void checkBoxUnlimitedcapacity_CheckedChanged(object sender, EventArgs e)
		{
			Boolean enabled = !checkBoxUnlimitedcapacity.Checked;

			labelBufferCapacity.Enabled = enabled;
            textBoxBufferCapacity.Enabled = enabled;

			// The check box is tagged before any capacity default is set below.
			ControlValueChanged(sender, e);

            // Unchecking with an empty capacity box puts 1000 in it, which also tags the box
            // through its TextChanged handler; the box's validation accepts only values of at
            // least 1.
            if (!checkBoxUnlimitedcapacity.Checked && textBoxBufferCapacity.Value == DBNull.Value)
			{
                textBoxBufferCapacity.Value = 1000;
			}
        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The component container is disposed only on an explicit dispose; the base class is
			// always called.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopTransferGeneral));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            textBoxTimeUntilOperational = new C1.Win.C1Input.C1NumericEdit();
            comboBoxEndLocations = new System.Windows.Forms.ComboBox();
            labelTimeUntilOperational = new System.Windows.Forms.Label();
            textBoxBufferCapacity = new C1.Win.C1Input.C1NumericEdit();
            labelBufferCapacity = new System.Windows.Forms.Label();
            labelEndLocation = new System.Windows.Forms.Label();
            checkBoxUnlimitedcapacity = new System.Windows.Forms.CheckBox();
            textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            labelMineArea = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(textBoxTimeUntilOperational)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textBoxBufferCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textBoxMineArea)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.textBoxMineArea);
            this.panelMain.Controls.Add(this.labelMineArea);
            this.panelMain.Controls.Add(this.textBoxTimeUntilOperational);
            this.panelMain.Controls.Add(this.comboBoxEndLocations);
            this.panelMain.Controls.Add(this.labelTimeUntilOperational);
            this.panelMain.Controls.Add(this.textBoxBufferCapacity);
            this.panelMain.Controls.Add(this.labelBufferCapacity);
            this.panelMain.Controls.Add(this.labelEndLocation);
            this.panelMain.Controls.Add(this.checkBoxUnlimitedcapacity);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // textBoxTimeUntilOperational
            // 
            textBoxTimeUntilOperational.DataType = typeof(double);
            this.textBoxTimeUntilOperational.Location = new System.Drawing.Point(212, 10);
            this.textBoxTimeUntilOperational.Name = "textBoxTimeUntilOperational";
            this.textBoxTimeUntilOperational.Size = new System.Drawing.Size(64, 20);
            this.textBoxTimeUntilOperational.TabIndex = 0;
            this.textBoxTimeUntilOperational.Tag = null;
            this.textBoxTimeUntilOperational.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeUntilOperational.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // comboBoxEndLocations
            // 
            this.comboBoxEndLocations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEndLocations.FormattingEnabled = true;
            this.comboBoxEndLocations.Location = new System.Drawing.Point(112, 80);
            this.comboBoxEndLocations.Name = "comboBoxEndLocations";
            this.comboBoxEndLocations.Size = new System.Drawing.Size(164, 21);
            this.comboBoxEndLocations.TabIndex = 3;
            this.comboBoxEndLocations.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelTimeUntilOperational
            // 
            this.labelTimeUntilOperational.Location = new System.Drawing.Point(20, 13);
            this.labelTimeUntilOperational.Name = "labelTimeUntilOperational";
            this.labelTimeUntilOperational.Size = new System.Drawing.Size(152, 16);
            this.labelTimeUntilOperational.TabIndex = 17;
            this.labelTimeUntilOperational.Text = "Time until operational (h):";
            // 
            // textBoxBufferCapacity
            // 
            textBoxBufferCapacity.DataType = typeof(int);
            this.textBoxBufferCapacity.Location = new System.Drawing.Point(212, 54);
            this.textBoxBufferCapacity.Name = "textBoxBufferCapacity";
            this.textBoxBufferCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L,null,true,true)});
            this.textBoxBufferCapacity.Size = new System.Drawing.Size(64, 20);
            this.textBoxBufferCapacity.TabIndex = 2;
            this.textBoxBufferCapacity.Tag = null;
            this.textBoxBufferCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBufferCapacity.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelBufferCapacity
            // 
            this.labelBufferCapacity.Location = new System.Drawing.Point(36, 57);
            this.labelBufferCapacity.Name = "labelBufferCapacity";
            this.labelBufferCapacity.Size = new System.Drawing.Size(128, 16);
            this.labelBufferCapacity.TabIndex = 13;
            this.labelBufferCapacity.Text = "Buffer capacity (t):";
            // 
            // labelEndLocation
            // 
            this.labelEndLocation.Location = new System.Drawing.Point(20, 83);
            this.labelEndLocation.Name = "labelEndLocation";
            this.labelEndLocation.Size = new System.Drawing.Size(128, 16);
            this.labelEndLocation.TabIndex = 14;
            this.labelEndLocation.Text = "End location:";
            // 
            // checkBoxUnlimitedcapacity
            // 
            this.checkBoxUnlimitedcapacity.Location = new System.Drawing.Point(20, 38);
            this.checkBoxUnlimitedcapacity.Name = "checkBoxUnlimitedcapacity";
            this.checkBoxUnlimitedcapacity.Size = new System.Drawing.Size(168, 16);
            this.checkBoxUnlimitedcapacity.TabIndex = 1;
            this.checkBoxUnlimitedcapacity.Text = "Unlimited buffer capacity";
            this.checkBoxUnlimitedcapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedcapacity_CheckedChanged);
            // 
            // textBoxMineArea
            // 
            textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(220, 108);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 25;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point(20, 111);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(96, 16);
            this.labelMineArea.TabIndex = 24;
            this.labelMineArea.Text = "Mine area:";
            // 
            // TopTransferGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TopTransferGeneral";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(textBoxTimeUntilOperational)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textBoxBufferCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textBoxMineArea)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
