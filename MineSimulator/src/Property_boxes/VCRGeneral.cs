/*
 * Provides a property tab that shows and edits general settings for a list of master locations:
 * mine area, connected slave location, earliest start date, and the VCR and Backfill production
 * flags. The constructor casts the given locations to MasterLocationData, fills the
 * connected-location list with slave locations, and then loads values. During loading each
 * location is compared with the first, and any control whose values differ is tinted. Editing a
 * control sets its Tag and the dirty flag, and SaveData writes only tagged controls to every
 * location, so untouched fields keep each location's own value. The production checkboxes also
 * enable or disable the VCR, Minerals and Backfill tabs on the owning PropertyForm.
 */
#region --- Using directives -------------------------------------------------
#endregion --- Using directives ----------------------------------------------
namespace MineSimulator.Property_boxes
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
    using SyvoLia.Baseclasses;
    using System.Text;
    using System.Collections.Generic;
    using SimDataStorage;



    /// <summary>
    /// General properties of VCR locations.
    /// </summary>
    public class VCRGeneral : MineSimulator.Property_boxes.PropertyTab
    {
        #region --- Init ----------------------------------------------------

        private System.ComponentModel.IContainer components;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private System.Windows.Forms.Label labelMineArea;
        private System.Windows.Forms.GroupBox groupBoxTypes;
        private System.Windows.Forms.CheckBox checkBoxVCR;
        private ComboBox comboBoxSlaveLocation;
        private Label labelSlaveLocation;
        private CheckBox checkBoxBackfill;
        private DateTimePicker dateTimePickerAvailableAtDate;
        private Label labelStartDateWhenAvailableAtStart;
        /// <summary>
        /// The edited locations, in the order given to the constructor; index 0 is the reference
        /// that LoadData compares the others against and that SaveData clones.
        /// </summary>
        private List<MasterLocationData> LocationList;
        /// <summary>
        /// Back colour given to a control when the selected locations disagree on its value; read
        /// once from DataStorage when the tab is built.
        /// </summary>
        private Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;


		public VCRGeneral(List<LocationData> locList, ModelDataHolder modelData) : 
			base(PropertyTabTypeEnum.General, modelData)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// Initialize
            Init();

            // Every location must be a MasterLocationData; LocConverter casts each one and throws
            // otherwise.
            LocationList = locList.ConvertAll(LocConverter);
            // FillSlaveLocations must run before LoadData so that a stored slave ID can be matched
            // to a combo item; LoadData then clears the change Tags that its own value assignments
            // trigger through the event handlers.
            FillSlaveLocations();
            LoadData(LocationList, false);
		}

		
		// Initialize caption and colours
		private void Init()
		{
            this.Caption = MainForm.rm.GetString("VCRProperties_General_Caption");
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
		}


        /// <summary>
        /// Enables the tabs for production types that are checked after loading; it never disables,
        /// so tabs for unchecked types keep whatever state they had.
        /// </summary>
        public override void Initialize()
        {
            if (this.checkBoxVCR.Checked)
            {
                AlterProductionTabs(true, true);
            }

            if (this.checkBoxBackfill.Checked)
            {
                AlterProductionTabs(false, true);
            }
        }

        #endregion --- Init -------------------------------------------------


        #region --- IValidate Members ---------------------------------------

        // Saves data. Returns TRUE if everything is OK.
        public override bool SaveData(out string error)
        {
            error = "";

            List<MasterLocationData> locList = new List<MasterLocationData>();
            locList.AddRange(LocationList.GetRange(0, LocationList.Count));
            // The work list holds the result of Clone() on the first location followed by every
            // entry of LocationList, so the first location's data passes through the loop twice.
            locList.Insert(0, (MasterLocationData)LocationList[0].Clone());

            MasterLocationData loc = null;
            try
            {
                //First check if this call is from VCR
                bool vcr = false;
                // vcr is true when either production checkbox was edited since loading; it gates
                // both the bit clearing and the bit setting below.
                if (this.checkBoxVCR.Tag != null || this.checkBoxBackfill.Tag != null)
                {
                    vcr = true;
                }


                for (int i = 0; i < locList.Count; i++)
                {
                    loc = locList[i];

                    // Only when the connected-location combo was edited: the current slave, if
                    // any, loses its back-link first, then the chosen slave is linked both ways,
                    // or no slave is set when nothing is selected. FindLocation's result is cast
                    // to SlaveLocationData, so an ID of a non-slave location throws and ends the
                    // save.
                    if (this.comboBoxSlaveLocation.Tag != null)
                    {
                        if (loc.SlaveLocationID != Guid.Empty)
                        {
                            SlaveLocationData temp = (SlaveLocationData)ModelData.Layout.FindLocation(loc.SlaveLocationID);
                            temp.MasterLocationID = Guid.Empty;
                        }

                        if (this.comboBoxSlaveLocation.SelectedIndex < 0)
                        {
                            loc.SlaveLocationID = Guid.Empty;
                        }
                        else
                        {
                            LocationInfo inf = (LocationInfo)this.comboBoxSlaveLocation.Items[this.comboBoxSlaveLocation.SelectedIndex];
                            loc.SlaveLocationID = inf.TheLocation.ID;
                            ((SlaveLocationData)inf.TheLocation).MasterLocationID = loc.ID;
                        }
                    }



                    // The date is written only when the picker was edited, which leaves the
                    // differing dates of a multi-selection intact.
                    if (this.dateTimePickerAvailableAtDate.Tag != null)
                    {
                        ((LocationData)loc).AvailableDate = Convert.ToDateTime(this.dateTimePickerAvailableAtDate.Value);
                    }


                    // When a checkbox has been changed, its flag is rebuilt from it below. The
                    // other bits in ActiveProductionModules keep each location's own value.
                    if (vcr)
                    {
                        if (this.checkBoxVCR.Tag != null)
                        {
                            // Clearing the bit here and setting it below only when checked turns
                            // the flag into the checkbox state; for example, if VCR were 1 and
                            // Backfill 2, a value of 3 with VCR unchecked becomes 2.
                            loc.ActiveProductionModules = (loc.ActiveProductionModules & ~(int)ProductionTypeEnum.VCR);
                        }
                        if (this.checkBoxBackfill.Tag != null)
                        {
                            loc.ActiveProductionModules = (loc.ActiveProductionModules & ~(int)ProductionTypeEnum.Backfill);
                        }
                    }

                    // Area is written only when edited; Convert.ToInt32 turns the editor's value
                    // into the int the location stores.
                    if (this.textBoxMineArea.Tag != null)
                    {
                        ((LocationData)loc).Area = Convert.ToInt32(this.textBoxMineArea.Value);
                    }

                    // Runs for every location that has a slave after the combo step, edited or
                    // not: the slave takes the master's name plus the secondary word and the
                    // master's area, so a newly set area reaches the slave in the same pass.
                    if (loc.SlaveLocationID != Guid.Empty)
                    {
                        //Update slave location name and area as well
                        LocationData slave = ModelData.Layout.FindLocation(loc.SlaveLocationID);
                        slave.Name = (loc.Name + " " + MineSim.General_SecondaryWord);
                        slave.Area = loc.Area;
                    }

                    // Flags are set after the slave step, which copies only name and area to the
                    // slave, not flags.
                    if (vcr)
                    {
                        if (this.checkBoxVCR.Tag != null && this.checkBoxVCR.Checked)
                        {
                            loc.ActiveProductionModules = (loc.ActiveProductionModules | (int)ProductionTypeEnum.VCR);
                        }
                        if (this.checkBoxBackfill.Tag != null && this.checkBoxBackfill.Checked)
                        {
                            loc.ActiveProductionModules = (loc.ActiveProductionModules | (int)ProductionTypeEnum.Backfill);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception stops the loop and returns its message; locations already changed
                // earlier in the loop keep those changes.
                error = e.Message;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Does nothing; this tab takes no pasted data.
		/// </summary>
		public override void Paste(object dataObject)
		{
			//No copy/paste here
		}

        /// <summary>
        /// after stays null for the first location and then holds it, so each later location is
        /// compared with the first. Where values match, the control shows that value; where they
        /// differ, it keeps the first location's value and gets ColorDifferent.
        /// </summary>
        private void LoadData(List<MasterLocationData> locList, bool paste)
        {
            MasterLocationData after = null;
            MasterLocationData loc = null;
            for (int i = 0; i < locList.Count; i++)
            {
                loc = locList[i];

                if (after != null && (after.ActiveProductionModules & (int)ProductionTypeEnum.VCR) != (loc.ActiveProductionModules & (int)ProductionTypeEnum.VCR))
                {
                    this.checkBoxVCR.BackColor = ColorDifferent;
                }
                else
                {
                    this.checkBoxVCR.Checked = ((loc.ActiveProductionModules & (int)ProductionTypeEnum.VCR) != 0);
                }

                if (after != null && ((LocationData)after).AvailableDate != ((LocationData)loc).AvailableDate)
                {
                    this.dateTimePickerAvailableAtDate.BackColor = ColorDifferent;
                }
                else if(after == null)
                {
                    // Only the first location sets the date; a MinValue date, which a
                    // DateTimePicker cannot hold, is shown as the picker's MinDate instead.
                    if (((LocationData)loc).AvailableDate == DateTime.MinValue)
                    {
                        this.dateTimePickerAvailableAtDate.Value = this.dateTimePickerAvailableAtDate.MinDate;
                    }
                    else
                    {
                        this.dateTimePickerAvailableAtDate.Value = ((LocationData)loc).AvailableDate;
                    }
                }




                if (after != null && (after.ActiveProductionModules & (int)ProductionTypeEnum.Backfill) != (loc.ActiveProductionModules & (int)ProductionTypeEnum.Backfill))
                {
                    this.checkBoxBackfill.BackColor = ColorDifferent;
                }
                else
                {
                    this.checkBoxBackfill.Checked = ((loc.ActiveProductionModules & (int)ProductionTypeEnum.Backfill) != 0);
                }


                if (after != null && after.SlaveLocationID != loc.SlaveLocationID)
                {
                    this.comboBoxSlaveLocation.BackColor = ColorDifferent;
                }
                else
                {
                    // Searches the combo items for the stored slave ID; if none matches, the
                    // selection is left as it was.
                    if (loc.SlaveLocationID != Guid.Empty)
                    {
                        for (int j = 0; j < this.comboBoxSlaveLocation.Items.Count; j++)
                        {
                            if (((LocationInfo)this.comboBoxSlaveLocation.Items[j]).TheLocation.ID == loc.SlaveLocationID)
                            {
                                this.comboBoxSlaveLocation.SelectedIndex = j;
                                break;
                            }
                        }
                    }
                }


                if (after != null && ((LocationData)after).Area != ((LocationData)loc).Area)
                {
                    this.textBoxMineArea.BackColor = ColorDifferent;
                }
                else
                {
                    this.textBoxMineArea.Value = ((LocationData)loc).Area;
                }



                if (i == 0)
                {
                    after = loc;
                }
            }

            // The checkbox, picker, combo and numeric edit assignments above fire their change
            // handlers, which set dirty and Tags; both are cleared here so a fresh load counts as
            // unchanged.
            dirty = false;

            //Reset "Tag" which is set when something has been updated
            ResetTAG(this.Controls);
        }

        /// <summary>
        /// Walks the control tree depth first and clears Tag only on controls without children;
        /// containers keep their Tag, while the leaf input controls are the ones SaveData reads as
        /// change markers.
        /// </summary>
        private void ResetTAG(ControlCollection ctr)
        {
            foreach (Control c in ctr)
            {
                if (c.Controls.Count > 0)
                {
                    ResetTAG(c.Controls);
                }
                else
                {
                    c.Tag = null;
                }
            }
        }

        /// <summary>
        /// Plain cast used by ConvertAll; an element that is not a MasterLocationData throws
        /// InvalidCastException.
        /// </summary>
        private static MasterLocationData LocConverter(LocationData loc)
        {
            return (MasterLocationData)loc;
        }

        private void FillSlaveLocations()
        {
            LayoutData layout = ModelData.Layout;
            // Only slave locations can be chosen as the connected location.
            List<LocationData> locs = layout.FindLocations(LocationEnum.Slave);

            // Item order follows FindLocations; each item wraps a location in LocationInfo, whose
            // TheLocation is read back by SaveData and LoadData.
            for (int i = 0; i < locs.Count; i++)
            {
                this.comboBoxSlaveLocation.Items.Add(new LocationInfo(locs[i]));
            }
        }


        /// <summary>
        /// vcr picks the group (VCR and Minerals tabs when true, Backfill tab when false) and show
        /// picks Enable or Disable; it is called only from Initialize, with show true.
        /// </summary>
        private void AlterProductionTabs(bool vcr, bool show)
        {
            if (vcr)
            {
                if (show)
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.VCR, TabStateEnum.Enable);
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Minerals, TabStateEnum.Enable);
                }
                else
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.VCR, TabStateEnum.Disable);
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Minerals, TabStateEnum.Disable);
                }
            }
            else
            {
                if (show)
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Backfill, TabStateEnum.Enable);
                }
                else
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Backfill, TabStateEnum.Disable);
                }
            }
        }
        #endregion --- IValidate Members ------------------------------------

        #region --- Event handlers ------------------------------------------
        /// <summary>
        /// Shared handler for all editable controls: any non-null Tag marks the control as edited,
        /// which is what SaveData and its vcr test look for; dirty tells the base tab there is
        /// unsaved input.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            ((Control)sender).Tag = 1;
            dirty = true;
        }

        private void checkBoxVCR_CheckedChanged(object sender, System.EventArgs e)
        {
            // Records the edit first, then mirrors the new state on the VCR and Minerals tabs;
            // without a PropertyForm, only the edit is recorded.
            ControlValueChanged(sender, null);
            if (PropertyForm != null)
            {
                if (this.checkBoxVCR.Checked)
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.VCR, TabStateEnum.Enable);
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Minerals, TabStateEnum.Enable);
                }
                else
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.VCR, TabStateEnum.Disable);
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Minerals, TabStateEnum.Disable);
                }
            }
        }


        private void checkBoxBackfill_CheckedChanged(object sender, System.EventArgs e)
        {
            // Works the same as the VCR handler, but for the Backfill tab alone.
            ControlValueChanged(sender, null);
            if (PropertyForm != null)
            {
                if (this.checkBoxBackfill.Checked)
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Backfill, TabStateEnum.Enable);
                }
                else
                {
                    PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Backfill, TabStateEnum.Disable);
                }
            }
        }
        #endregion --- Event handlers ---------------------------------------

        #region --- Clean up ------------------------------------------------
        /// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the disposing path releases components; the base class then releases its own
			// resources.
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

		#region --- Designer generated code --------------------------------
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelMineArea = new System.Windows.Forms.Label();
            this.groupBoxTypes = new System.Windows.Forms.GroupBox();
            this.checkBoxBackfill = new System.Windows.Forms.CheckBox();
            this.checkBoxVCR = new System.Windows.Forms.CheckBox();
            this.labelSlaveLocation = new System.Windows.Forms.Label();
            this.comboBoxSlaveLocation = new System.Windows.Forms.ComboBox();
            this.dateTimePickerAvailableAtDate = new System.Windows.Forms.DateTimePicker();
            this.labelStartDateWhenAvailableAtStart = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            this.groupBoxTypes.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.dateTimePickerAvailableAtDate);
            this.panelMain.Controls.Add(this.labelMineArea);
            this.panelMain.Controls.Add(this.labelStartDateWhenAvailableAtStart);
            this.panelMain.Controls.Add(this.comboBoxSlaveLocation);
            this.panelMain.Controls.Add(this.groupBoxTypes);
            this.panelMain.Controls.Add(this.textBoxMineArea);
            this.panelMain.Controls.Add(this.labelSlaveLocation);
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof(int);
            this.textBoxMineArea.Location = new System.Drawing.Point(186, 12);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
            this.textBoxMineArea.TabIndex = 56;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point(8, 15);
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size(96, 16);
            this.labelMineArea.TabIndex = 54;
            this.labelMineArea.Text = "Mine area:";
            // 
            // groupBoxTypes
            // 
            this.groupBoxTypes.Controls.Add(this.checkBoxBackfill);
            this.groupBoxTypes.Controls.Add(this.checkBoxVCR);
            this.groupBoxTypes.Location = new System.Drawing.Point(287, 17);
            this.groupBoxTypes.Name = "groupBoxTypes";
            this.groupBoxTypes.Size = new System.Drawing.Size(150, 100);
            this.groupBoxTypes.TabIndex = 61;
            this.groupBoxTypes.TabStop = false;
            this.groupBoxTypes.Text = "Production types";
            // 
            // checkBoxBackfill
            // 
            this.checkBoxBackfill.Checked = true;
            this.checkBoxBackfill.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxBackfill.Location = new System.Drawing.Point(6, 41);
            this.checkBoxBackfill.Name = "checkBoxBackfill";
            this.checkBoxBackfill.Size = new System.Drawing.Size(135, 18);
            this.checkBoxBackfill.TabIndex = 10;
            this.checkBoxBackfill.Text = "Backfill";
            this.checkBoxBackfill.CheckedChanged += new System.EventHandler(this.checkBoxBackfill_CheckedChanged);
            // 
            // checkBoxVCR
            // 
            this.checkBoxVCR.Checked = true;
            this.checkBoxVCR.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxVCR.Location = new System.Drawing.Point(6, 17);
            this.checkBoxVCR.Name = "checkBoxVCR";
            this.checkBoxVCR.Size = new System.Drawing.Size(135, 18);
            this.checkBoxVCR.TabIndex = 10;
            this.checkBoxVCR.Text = "VCR";
            this.checkBoxVCR.CheckedChanged += new System.EventHandler(this.checkBoxVCR_CheckedChanged);
            // 
            // labelSlaveLocation
            // 
            this.labelSlaveLocation.Location = new System.Drawing.Point(8, 46);
            this.labelSlaveLocation.Name = "labelSlaveLocation";
            this.labelSlaveLocation.Size = new System.Drawing.Size(104, 16);
            this.labelSlaveLocation.TabIndex = 62;
            this.labelSlaveLocation.Text = "Connected location:";
            // 
            // comboBoxSlaveLocation
            // 
            this.comboBoxSlaveLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSlaveLocation.FormattingEnabled = true;
            this.comboBoxSlaveLocation.Location = new System.Drawing.Point(121, 43);
            this.comboBoxSlaveLocation.Name = "comboBoxSlaveLocation";
            this.comboBoxSlaveLocation.Size = new System.Drawing.Size(121, 21);
            this.comboBoxSlaveLocation.TabIndex = 63;
            this.comboBoxSlaveLocation.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // dateTimePickerAvailableAtDate
            // 
            this.dateTimePickerAvailableAtDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerAvailableAtDate.Location = new System.Drawing.Point(159, 75);
            this.dateTimePickerAvailableAtDate.Name = "dateTimePickerAvailableAtDate";
            this.dateTimePickerAvailableAtDate.Size = new System.Drawing.Size(83, 20);
            this.dateTimePickerAvailableAtDate.TabIndex = 65;
            this.dateTimePickerAvailableAtDate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelStartDateWhenAvailableAtStart
            // 
            this.labelStartDateWhenAvailableAtStart.Location = new System.Drawing.Point(8, 80);
            this.labelStartDateWhenAvailableAtStart.Name = "labelStartDateWhenAvailableAtStart";
            this.labelStartDateWhenAvailableAtStart.Size = new System.Drawing.Size(162, 16);
            this.labelStartDateWhenAvailableAtStart.TabIndex = 64;
            this.labelStartDateWhenAvailableAtStart.Text = "Cannot start before:";
            // 
            // VCRGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VCRGeneral";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            this.groupBoxTypes.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

    }
}
