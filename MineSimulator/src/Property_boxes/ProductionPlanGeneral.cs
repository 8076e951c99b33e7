/*
 * Edits one or more production-plan locations at once in a property tab. The constructor casts the
 * selection and calls LoadData, which fills the controls with the values the locations share,
 * colours the controls whose values differ, and then clears every control Tag. Change handlers set
 * a control's Tag and the dirty flag, and SaveData reads those Tags to decide which fields to
 * write into each location. The plan is edited in a dialog and held in ThePlan until it is saved.
 * Paste loads one merged location and tags the pasted fields so a later save writes them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1Input;
using System.ComponentModel;

using MineSimulator.Dialog_boxes;

using SimDataStorage;
using SyvoLia.Baseclasses;
using Baseclasses = SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// General property tab for production plan locations.
	/// </summary>
	public class ProductionPlanGeneral : PropertyTab
	{
		/// <summary>
		/// Cast copies of the selected locations. Index 0 is the reference that the other locations
		/// are compared against when loading.
		/// </summary>
		private List<ProductionPlanLocationData> LocationList;
		/// <summary>
		/// Edited plan from the plan dialog. It stays null until the dialog is opened, and SaveData
		/// treats null as meaning the plan was not changed.
		/// </summary>
		private ProductionPlanData ThePlan;
		private System.ComponentModel.IContainer components;
		private ImageList imageList1;
		private CheckBox checkBoxUseSeveralLHD;
		private CheckBox checkBoxLoadingIsDoneAtLocation;
		private Button buttonProductionPlan;
		private C1NumericEdit textBoxMineArea;
		private Label labelMineArea;
		/// <summary>
		/// Read once when the tab is built. It is the background given to any control whose value
		/// is not the same across all selected locations.
		/// </summary>
		private System.Drawing.Color ColorDifferent = DataStorage.ColorDifferent;
		private RadioButton radioButtonProductionAmount;
		private Label labelMode;
		private RadioButton radioButtonProductionPlan;
		private Panel panelProductionAmount;
		private Label labelTimeBetweenAmounts;
		private C1NumericEdit textBoxTimeToProduce;
		private Label labelProductionAmount;
		private C1NumericEdit textBoxProductionAmount;
		private Label labelRepeat;
		private CheckBox checkBoxUseBlastSchedule;
		private Label labelTimes;
		private C1NumericEdit textBowRepeatTimes;

		public ProductionPlanGeneral(List<LocationData> locList, Baseclasses.ModelDataHolder modelData): base(PropertyTabTypeEnum.General, modelData)
		{
			// Must run first, because Init and LoadData both work on the controls it creates.
			InitializeComponent();
			Init();
			// The cast throws InvalidCastException if any selected location is not a
			// ProductionPlanLocationData.
			LocationList = locList.ConvertAll<ProductionPlanLocationData>(LocConverter);
			// After this call no control is tagged and dirty is false, so a save with no edits
			// writes nothing that the Tags control.
			LoadData(LocationList, false);
		}

		/// <summary>
		/// Takes the caption from a resource string and the colours from the shared DataStorage
		/// instance.
		/// </summary>
		private void Init()
		{
			Caption = MineSim.LoadingBayGeneral_Caption;
			BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			Visible = true;
		}

        /// <summary>
        /// Only fields whose control has a non-null Tag are written, so a value that differs across
        /// the selection and was never edited keeps its own value in each location. Any conversion
        /// error, such as empty text in a numeric box, is caught and returned in error.
        /// </summary>
        public override bool SaveData(out string error)
        {
            // Stays empty when the method returns true.
            error = "";
            List<ProductionPlanLocationData> list = new List<ProductionPlanLocationData>();
            // Holds references to the same location objects, so the writes below change the
            // selected locations themselves.
            list.AddRange(LocationList.GetRange(0, LocationList.Count));
			//Add a clone of the location at 0 to check for difference between first and second element			
            list.Insert(0, (ProductionPlanLocationData)LocationList[0].Clone());

            ProductionPlanLocationData loc = null;
            ProductionAmountSettings prodPlanAmount = null;

            // Locations are written one at a time. If the second of three locations fails to
            // convert, the clone and index 0 have already been changed when false is returned.
            try
            {
                for (int i = 0; i < list.Count; i++)
                {
                    loc = list[i];

                    if (this.textBoxMineArea.Tag != null)
                    {
                        // The Value is converted as a whole number, matching the int DataType the
                        // designer sets on this box.
                        loc.Area = Convert.ToInt32(this.textBoxMineArea.Value);
                    }
                    if (this.checkBoxLoadingIsDoneAtLocation.Tag != null)
                    {
                        loc.LoadingToTruckIsDoneAtLocation = checkBoxLoadingIsDoneAtLocation.Checked;
                    }
                    if (this.checkBoxUseSeveralLHD.Tag != null)
                    {
                        loc.SeveralLHDCanBeUsed = checkBoxUseSeveralLHD.Checked;
                    }

                    #region Production plan
                    if (this.buttonProductionPlan.Tag != null)
                    {
                        // With no dialog edit, each location gets a Cloner.Clone of its own plan,
                        // or stays null, so it keeps its own contents.
                        if (this.ThePlan == null)
                        {
							//Since nothing is changed in the plan, we need to restore the data to what it was before
                            if (loc.ProdPlan == null)
                            {
                                loc.ProdPlan = null;
                            }
                            else
                            {
                                loc.ProdPlan = (ProductionPlanData)Baseclasses.Cloner.Clone(loc.ProdPlan);
                            }
                        }
                        else
                        {
                            // Each location gets the result of its own Cloner.Clone call on the
                            // edited plan.
                            loc.ProdPlan = (ProductionPlanData)Baseclasses.Cloner.Clone(this.ThePlan);
                        }

                    }
                    #endregion

                    #region Production amount
                    // Only the plan button's Tag is read. A user switch between the two radio
                    // buttons fires CheckedChanged on both, so the plan button is tagged whenever
                    // the mode is changed.
                    if (radioButtonProductionPlan.Tag != null)
                    {
                        if (radioButtonProductionPlan.Checked)
                        {
                            loc.ProductionMode = ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan;
                        }
                        else
                        {
                            loc.ProductionMode = ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect;
                        }
                    }

                    if (loc.ProductionAmountSettings != null)
                    {
                        // The settings are edited on a clone and assigned back at the end. The
                        // existing object is never changed in place, even when it is shared
                        // between locations.
                        prodPlanAmount = (ProductionAmountSettings)Baseclasses.Cloner.Clone(loc.ProductionAmountSettings);
                    }
                    else
                    {
                        prodPlanAmount = new ProductionAmountSettings();
                    }

                    if (this.textBoxProductionAmount.Tag != null)
                    {
						// The box holds tonnes and the data holds kilos. The cast to long drops
						// any fraction, and empty text throws FormatException, which the catch
						// turns into error.
						prodPlanAmount.AmountToProducePerTurnInKilos = (long)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(textBoxProductionAmount.Text));
                    }
                    if (this.textBowRepeatTimes.Tag != null)
                    {
                        // Convert.ToInt32 on text parses whole numbers only, so text such as "2.5"
                        // throws and the save fails with that message.
                        prodPlanAmount.NumberOfProductionTurns = Convert.ToInt32(this.textBowRepeatTimes.Text);
                    }
                    if (this.textBoxTimeToProduce.Tag != null)
                    {
                        // The box holds hours and the data holds seconds, so 8 h is stored as 8 *
                        // 60 * 60 = 28800.
                        prodPlanAmount.TimeBetweenProduction = Convert.ToInt32(this.textBoxTimeToProduce.Text) * 60 * 60;
                    }
                    // Like the other amount fields, this is written into the clone, not into the
                    // location's current settings object.
                    if (this.checkBoxUseBlastSchedule.Tag != null)
                    {
                        prodPlanAmount.UseBlastSchedule = this.checkBoxUseBlastSchedule.Checked;
                    }

					//Only save production amount if the values are different from default values or if it has not been set before
                    if (!prodPlanAmount.IsEmpty || loc.ProductionAmountSettings == null)                    
                    {
                        loc.ProductionAmountSettings = prodPlanAmount;						
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is passed back. Locations written before the failure
                // keep their new values.
                error = ex.Message;
                return false;
            }
            return true;
        }

		/// <summary>
		/// Only area, loading, several-LHD and the plan are pasted. Mode and production amounts are
		/// left as they are shown.
		/// </summary>
		public override void Paste(object dataObject)
		{
			// Throws InvalidCastException when the pasted object is not a production-plan
			// location.
			ProductionPlanLocationData prodLoc = (ProductionPlanLocationData)dataObject;
			// Starts from the first selected location, so the mode and amount settings shown after
			// the paste are those of index 0.
			ProductionPlanLocationData locInGui = (ProductionPlanLocationData)LocationList[0].Clone();

			locInGui.Area = prodLoc.Area;
			locInGui.LoadingToTruckIsDoneAtLocation = prodLoc.LoadingToTruckIsDoneAtLocation;
			locInGui.SeveralLHDCanBeUsed = prodLoc.SeveralLHDCanBeUsed;
			locInGui.ProdPlan = (ProductionPlanData)Baseclasses.Cloner.Clone(prodLoc.ProdPlan);
			// SaveData copies this plan into every location once buttonProductionPlan is tagged.
			ThePlan = locInGui.ProdPlan;

			//Clear selection
			List<ProductionPlanLocationData> tempList = new List<ProductionPlanLocationData>();
			tempList.Add(locInGui);
			// With a single item nothing is coloured as different. LoadData also clears the Tags
			// and dirty, so both are set again below.
			LoadData(tempList, true);
			
			//Set tags to ensure it is saved
			checkBoxLoadingIsDoneAtLocation.Tag = 1;
			checkBoxUseSeveralLHD.Tag = 1;
			buttonProductionPlan.Tag = 1;
			textBoxMineArea.Tag = 1;
			// Set after LoadData, because LoadData resets dirty to false.
			dirty = true;
		}

		/// <summary>
		/// Shows the shared value of each field. Controls stay unchanged when a value differs from
		/// the first location, and those controls get ColorDifferent instead.
		/// </summary>
		private void LoadData(List<ProductionPlanLocationData> locList, bool paste)
		{
			// Null on the first pass, so every control is filled from index 0.
			ProductionPlanLocationData prevLoc = null;
			ProductionPlanLocationData loc = null;

			// Events are off so that filling the controls does not set Tags or the dirty flag.
			base.EnableEvents = false;
			
			// An empty list leaves all controls unchanged.
			for (int i=0; i<locList.Count; i++)
			{
				loc = locList[i];
				
				#region General settings
				// For areas 3, 3 and 5, the first two passes write 3 and the third only colours
				// the box, which keeps showing 3.
				if (prevLoc != null && prevLoc.Area != loc.Area)
				{
					textBoxMineArea.BackColor = this.ColorDifferent;
				}
				else
				{
					this.textBoxMineArea.Value = loc.Area;
				}

				if (prevLoc != null && prevLoc.LoadingToTruckIsDoneAtLocation != loc.LoadingToTruckIsDoneAtLocation) 
				{
					this.checkBoxLoadingIsDoneAtLocation.BackColor = this.ColorDifferent;
				}
				else 
				{
					this.checkBoxLoadingIsDoneAtLocation.Checked = loc.LoadingToTruckIsDoneAtLocation;
				}

				if (prevLoc != null && prevLoc.SeveralLHDCanBeUsed != loc.SeveralLHDCanBeUsed) 
				{
					this.checkBoxUseSeveralLHD.BackColor = this.ColorDifferent;
				}
				else 
				{
					this.checkBoxUseSeveralLHD.Checked = loc.SeveralLHDCanBeUsed;
				}
				#endregion

				#region Mode
				// When modes differ, both radio buttons are coloured and the checked one stays as
				// set by the first location.
				if (prevLoc != null && prevLoc.ProductionMode != loc.ProductionMode)
				{
					radioButtonProductionPlan.BackColor = radioButtonProductionAmount.BackColor = this.ColorDifferent;
				}
				else 
				{
					// A mode other than these two leaves the radio buttons as they are.
					switch (loc.ProductionMode)
					{
						case ProductionPlanLocationData.ProductionModeEnum.UseProductionPlan:
							radioButtonProductionPlan.Checked = true;
							break;
						case ProductionPlanLocationData.ProductionModeEnum.FillLocationDirect:
							radioButtonProductionAmount.Checked = true;
							break;
					}
				}
				#endregion

				#region Production amount settings
				// The same instance, or both null, counts as equal. A null on only one side counts
				// as different.
				if (prevLoc != null && !Object.ReferenceEquals(loc.ProductionAmountSettings, prevLoc.ProductionAmountSettings) &&
					(loc.ProductionAmountSettings == null || prevLoc.ProductionAmountSettings == null ||
					prevLoc.ProductionAmountSettings.AmountToProducePerTurnInKilos != loc.ProductionAmountSettings.AmountToProducePerTurnInKilos))
				{
					this.textBoxProductionAmount.BackColor = this.ColorDifferent;
				}
				else if (loc.ProductionAmountSettings != null)
				{
					// Shown in tonnes, converted back from the stored kilos.
					this.textBoxProductionAmount.Value = ModelData.Settings.Convert2TonneFromKilos(loc.ProductionAmountSettings.AmountToProducePerTurnInKilos);
				}

				if (prevLoc != null && !Object.ReferenceEquals(loc.ProductionAmountSettings, prevLoc.ProductionAmountSettings) &&
					(loc.ProductionAmountSettings == null || prevLoc.ProductionAmountSettings == null ||
					prevLoc.ProductionAmountSettings.NumberOfProductionTurns != loc.ProductionAmountSettings.NumberOfProductionTurns))
				{
					this.textBowRepeatTimes.BackColor = this.ColorDifferent;
				}
				else if (loc.ProductionAmountSettings != null)
				{
					this.textBowRepeatTimes.Value = loc.ProductionAmountSettings.NumberOfProductionTurns;
				}

				if (prevLoc != null && !Object.ReferenceEquals(loc.ProductionAmountSettings, prevLoc.ProductionAmountSettings) &&
					(loc.ProductionAmountSettings == null || prevLoc.ProductionAmountSettings == null ||
					prevLoc.ProductionAmountSettings.TimeBetweenProduction != loc.ProductionAmountSettings.TimeBetweenProduction))
				{
					this.textBoxTimeToProduce.BackColor = this.ColorDifferent;
				}
				else if (loc.ProductionAmountSettings != null)
				{
                    // Converts stored seconds back to hours, for example 28800 gives 8.
                    this.textBoxTimeToProduce.Value = loc.ProductionAmountSettings.TimeBetweenProduction / 60 / 60;
				}				

				if (prevLoc != null && !Object.ReferenceEquals(loc.ProductionAmountSettings, prevLoc.ProductionAmountSettings) &&
					(loc.ProductionAmountSettings == null || prevLoc.ProductionAmountSettings == null ||
					prevLoc.ProductionAmountSettings.UseBlastSchedule != loc.ProductionAmountSettings.UseBlastSchedule))
				{
					this.checkBoxUseBlastSchedule.BackColor = this.ColorDifferent;
				}
				else if (loc.ProductionAmountSettings != null)
				{
					this.checkBoxUseBlastSchedule.Checked = loc.ProductionAmountSettings.UseBlastSchedule;
				}
				#endregion

				// prevLoc is fixed to the first location, so every later location is compared with
				// index 0 and not with its neighbour.
				if (i == 0)
				{
					prevLoc = loc;
				}
			}

			// Events are still off here, so nothing above could set dirty. This line clears any
			// earlier value.
			this.dirty = false;
			base.EnableEvents = true;
            
			// Runs after EnableEvents is set back to true. Any Tag set while loading is cleared
			// here, so a fresh load starts with nothing marked as edited.
			this.ResetTAG(this.Controls);
		}

		/// <summary>
		/// Only leaf controls are cleared. Containers such as panelMain and panelProductionAmount
		/// keep their Tag.
		/// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			// Nested containers are walked depth first, so controls inside panelProductionAmount
			// are reached through their parent panel.
			foreach(Control ctrl in ctr)
			{
				if (ctrl.Controls.Count > 0)
				{
					ResetTAG(ctrl.Controls);
				}
				else
				{
					ctrl.Tag = null;
				}
			}
		}

		#region Handlers
		/// <summary>
		/// The Tag marks a control as edited by the user. SaveData reads the Tag to decide which
		/// fields to write.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			// False while LoadData or the default filling in
			// radioButtonProductionAmount_CheckedChanged runs, so programmatic changes are not
			// taken as edits.
			if (EnableEvents)
			{
				((Control)sender).Tag = 1;
				dirty = true;
			}
		}

		/// <summary>
		/// ThePlan is kept between openings, so a second opening continues from the plan edited the
		/// first time.
		/// </summary>
		private void buttonProductionPlan_Click(object sender, EventArgs e)
		{
			// The dialog starts from the first location's plan, or from a new empty plan when that
			// location has none.
			if (ThePlan == null && LocationList[0].ProdPlan == null)
			{
				ThePlan = new ProductionPlanData();
			}
			else if (ThePlan == null)
			{
				// This is the first location's own plan object, not a copy.
				ThePlan = LocationList[0].ProdPlan;
			}

			ProductionPlanForm ppForm = null;
			ppForm = new ProductionPlanForm(ModelData, ThePlan, false);
			
			if (ppForm.ShowDialog(this) == DialogResult.OK)
			{
				// On Cancel, or OK with no change, ThePlan keeps its starting plan but the button
				// stays untagged, so SaveData ignores it.
				if (ppForm.Dirty)
				{
					ThePlan = ppForm.ModifiedProdPlan;
					// Marks buttonProductionPlan as edited, so SaveData copies ThePlan into every
					// location. This happens only when the dialog returned OK and reports a
					// change.
					ControlValueChanged(sender, e);
				}
			}
		}

		private void radioButtonProductionPlan_CheckedChanged(object sender, EventArgs e)
		{
			// Fires both when the button becomes checked and when it becomes unchecked, so the
			// mode is marked as edited either way.
			buttonProductionPlan.Enabled = ((RadioButton)sender).Checked;
			ControlValueChanged(sender, e);
		}

		private void radioButtonProductionAmount_CheckedChanged(object sender, EventArgs e)
		{
			// The panel starts disabled in the designer and is enabled only while amount mode is
			// selected.
			panelProductionAmount.Enabled = ((RadioButton)sender).Checked;
			ControlValueChanged(sender, e);

			// The empty fields are filled with defaults while events are off, so the defaults
			// alone do not mark the fields as edited.
			EnableEvents = false;
			if (string.IsNullOrEmpty(textBoxProductionAmount.Text))
			{
				// The defaults are 1 tonne per turn, 0 hours between amounts and 1 repeat. They
				// are set only where a box is empty, so values that were loaded are kept.
				textBoxProductionAmount.Value = 1;
			}
			if (string.IsNullOrEmpty(textBoxTimeToProduce.Text))
			{
				textBoxTimeToProduce.Value = 0;
			}
			if (string.IsNullOrEmpty(textBowRepeatTimes.Text))
			{
				textBowRepeatTimes.Value = 1;
			}
			// Turned back on before the method ends, so later user edits set Tags again.
			EnableEvents = true;
		}
		#endregion

		/// <summary>
		/// Explicit cast used by ConvertAll in the constructor.
		/// </summary>
		private static ProductionPlanLocationData LocConverter(LocationData loc)
		{
			// Throws InvalidCastException for any location of another type, which ends the
			// constructor.
			return (ProductionPlanLocationData)loc;
		}
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is true, the components container is disposed, together with
			// imageList1, which was created with that container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Always called, whether disposing is true or false.
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductionPlanGeneral));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.checkBoxUseSeveralLHD = new System.Windows.Forms.CheckBox();
			this.checkBoxLoadingIsDoneAtLocation = new System.Windows.Forms.CheckBox();
			this.buttonProductionPlan = new System.Windows.Forms.Button();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.labelMineArea = new System.Windows.Forms.Label();
			this.radioButtonProductionPlan = new System.Windows.Forms.RadioButton();
			this.labelMode = new System.Windows.Forms.Label();
			this.radioButtonProductionAmount = new System.Windows.Forms.RadioButton();
			this.textBoxProductionAmount = new C1.Win.C1Input.C1NumericEdit();
			this.panelProductionAmount = new System.Windows.Forms.Panel();
			this.checkBoxUseBlastSchedule = new System.Windows.Forms.CheckBox();
			this.labelTimes = new System.Windows.Forms.Label();
			this.textBowRepeatTimes = new C1.Win.C1Input.C1NumericEdit();
			this.labelRepeat = new System.Windows.Forms.Label();
			this.labelTimeBetweenAmounts = new System.Windows.Forms.Label();
			this.textBoxTimeToProduce = new C1.Win.C1Input.C1NumericEdit();
			this.labelProductionAmount = new System.Windows.Forms.Label();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProductionAmount)).BeginInit();
			this.panelProductionAmount.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBowRepeatTimes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToProduce)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelProductionAmount);
			this.panelMain.Controls.Add(this.radioButtonProductionAmount);
			this.panelMain.Controls.Add(this.labelMode);
			this.panelMain.Controls.Add(this.radioButtonProductionPlan);
			this.panelMain.Controls.Add(this.checkBoxUseSeveralLHD);
			this.panelMain.Controls.Add(this.checkBoxLoadingIsDoneAtLocation);
			this.panelMain.Controls.Add(this.buttonProductionPlan);
			this.panelMain.Controls.Add(this.textBoxMineArea);
			this.panelMain.Controls.Add(this.labelMineArea);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Properties.ico");
			// 
			// checkBoxUseSeveralLHD
			// 
			this.checkBoxUseSeveralLHD.Location = new System.Drawing.Point(15, 248);
			this.checkBoxUseSeveralLHD.Name = "checkBoxUseSeveralLHD";
			this.checkBoxUseSeveralLHD.Size = new System.Drawing.Size(216, 16);
			this.checkBoxUseSeveralLHD.TabIndex = 3;
			this.checkBoxUseSeveralLHD.Text = "Several LHDs can be used";
			this.checkBoxUseSeveralLHD.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxLoadingIsDoneAtLocation
			// 
			this.checkBoxLoadingIsDoneAtLocation.Location = new System.Drawing.Point(15, 224);
			this.checkBoxLoadingIsDoneAtLocation.Name = "checkBoxLoadingIsDoneAtLocation";
			this.checkBoxLoadingIsDoneAtLocation.Size = new System.Drawing.Size(216, 16);
			this.checkBoxLoadingIsDoneAtLocation.TabIndex = 2;
			this.checkBoxLoadingIsDoneAtLocation.Text = "LHD->Truck can be done at location";
			this.checkBoxLoadingIsDoneAtLocation.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// buttonProductionPlan
			// 
			this.buttonProductionPlan.Location = new System.Drawing.Point(39, 87);
			this.buttonProductionPlan.Name = "buttonProductionPlan";
			this.buttonProductionPlan.Size = new System.Drawing.Size(165, 23);
			this.buttonProductionPlan.TabIndex = 1;
			this.buttonProductionPlan.Text = "Edit production plan";
			this.buttonProductionPlan.Click += new System.EventHandler(this.buttonProductionPlan_Click);
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.DataType = typeof(int);
			this.textBoxMineArea.Location = new System.Drawing.Point(212, 16);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.Size = new System.Drawing.Size(56, 20);
			this.textBoxMineArea.TabIndex = 0;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelMineArea
			// 
			this.labelMineArea.Location = new System.Drawing.Point(12, 18);
			this.labelMineArea.Name = "labelMineArea";
			this.labelMineArea.Size = new System.Drawing.Size(96, 16);
			this.labelMineArea.TabIndex = 6;
			this.labelMineArea.Text = "Mine area:";
			// 
			// radioButtonProductionPlan
			// 
			this.radioButtonProductionPlan.AutoSize = true;
			this.radioButtonProductionPlan.Checked = true;
			this.radioButtonProductionPlan.Location = new System.Drawing.Point(15, 64);
			this.radioButtonProductionPlan.Name = "radioButtonProductionPlan";
			this.radioButtonProductionPlan.Size = new System.Drawing.Size(99, 17);
			this.radioButtonProductionPlan.TabIndex = 8;
			this.radioButtonProductionPlan.TabStop = true;
			this.radioButtonProductionPlan.Text = "Production plan";
			this.radioButtonProductionPlan.UseVisualStyleBackColor = true;
			this.radioButtonProductionPlan.CheckedChanged += new System.EventHandler(this.radioButtonProductionPlan_CheckedChanged);
			// 
			// labelMode
			// 
			this.labelMode.Location = new System.Drawing.Point(12, 45);
			this.labelMode.Name = "labelMode";
			this.labelMode.Size = new System.Drawing.Size(96, 16);
			this.labelMode.TabIndex = 9;
			this.labelMode.Text = "Mode of operation";
			// 
			// radioButtonProductionAmount
			// 
			this.radioButtonProductionAmount.AutoSize = true;
			this.radioButtonProductionAmount.Location = new System.Drawing.Point(15, 116);
			this.radioButtonProductionAmount.Name = "radioButtonProductionAmount";
			this.radioButtonProductionAmount.Size = new System.Drawing.Size(119, 17);
			this.radioButtonProductionAmount.TabIndex = 10;
			this.radioButtonProductionAmount.Text = "Production amounts";
			this.radioButtonProductionAmount.UseVisualStyleBackColor = true;
			this.radioButtonProductionAmount.CheckedChanged += new System.EventHandler(this.radioButtonProductionAmount_CheckedChanged);
			// 
			// textBoxProductionAmount
			// 
			this.textBoxProductionAmount.Location = new System.Drawing.Point(184, 0);
			this.textBoxProductionAmount.Name = "textBoxProductionAmount";
			this.textBoxProductionAmount.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                                       0,
                                                                       0,
                                                                       0,
                                                                       0}), null, true, true)});
			this.textBoxProductionAmount.Size = new System.Drawing.Size(64, 20);
			this.textBoxProductionAmount.TabIndex = 11;
			this.textBoxProductionAmount.Tag = null;
			this.textBoxProductionAmount.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxProductionAmount.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// panelProductionAmount
			// 
			this.panelProductionAmount.Controls.Add(this.checkBoxUseBlastSchedule);
			this.panelProductionAmount.Controls.Add(this.labelTimes);
			this.panelProductionAmount.Controls.Add(this.textBowRepeatTimes);
			this.panelProductionAmount.Controls.Add(this.labelRepeat);
			this.panelProductionAmount.Controls.Add(this.labelTimeBetweenAmounts);
			this.panelProductionAmount.Controls.Add(this.textBoxTimeToProduce);
			this.panelProductionAmount.Controls.Add(this.labelProductionAmount);
			this.panelProductionAmount.Controls.Add(this.textBoxProductionAmount);
			this.panelProductionAmount.Enabled = false;
			this.panelProductionAmount.Location = new System.Drawing.Point(39, 139);
			this.panelProductionAmount.Name = "panelProductionAmount";
			this.panelProductionAmount.Size = new System.Drawing.Size(400, 79);
			this.panelProductionAmount.TabIndex = 12;
			// 
			// checkBoxUseBlastSchedule
			// 
			this.checkBoxUseBlastSchedule.Location = new System.Drawing.Point(6, 52);
			this.checkBoxUseBlastSchedule.Name = "checkBoxUseBlastSchedule";
			this.checkBoxUseBlastSchedule.Size = new System.Drawing.Size(216, 16);
			this.checkBoxUseBlastSchedule.TabIndex = 13;
			this.checkBoxUseBlastSchedule.Text = "Use blast schedule";
			this.checkBoxUseBlastSchedule.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelTimes
			// 
			this.labelTimes.Location = new System.Drawing.Point(323, 29);
			this.labelTimes.Name = "labelTimes";
			this.labelTimes.Size = new System.Drawing.Size(41, 17);
			this.labelTimes.TabIndex = 17;
			this.labelTimes.Text = "times";
			// 
			// textBowRepeatTimes
			// 
			this.textBowRepeatTimes.Location = new System.Drawing.Point(290, 26);
			this.textBowRepeatTimes.Name = "textBowRepeatTimes";
			this.textBowRepeatTimes.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                              0,
                                                              0,
                                                              0,
                                                              0}), null, true, true)});
			this.textBowRepeatTimes.Size = new System.Drawing.Size(27, 20);
			this.textBowRepeatTimes.TabIndex = 16;
			this.textBowRepeatTimes.Tag = null;
			this.textBowRepeatTimes.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBowRepeatTimes.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelRepeat
			// 
			this.labelRepeat.Location = new System.Drawing.Point(254, 29);
			this.labelRepeat.Name = "labelRepeat";
			this.labelRepeat.Size = new System.Drawing.Size(41, 17);
			this.labelRepeat.TabIndex = 13;
			this.labelRepeat.Text = "repeat";
			// 
			// labelTimeBetweenAmounts
			// 
			this.labelTimeBetweenAmounts.Location = new System.Drawing.Point(3, 29);
			this.labelTimeBetweenAmounts.Name = "labelTimeBetweenAmounts";
			this.labelTimeBetweenAmounts.Size = new System.Drawing.Size(175, 17);
			this.labelTimeBetweenAmounts.TabIndex = 15;
			this.labelTimeBetweenAmounts.Text = "Time between new amounts (h):";
			// 
			// textBoxTimeToProduce
			// 
			this.textBoxTimeToProduce.Location = new System.Drawing.Point(184, 26);
			this.textBoxTimeToProduce.Name = "textBoxTimeToProduce";
			this.textBoxTimeToProduce.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                                              0,
                                                              0,
                                                              0,
                                                              0}), null, true, true)});
			this.textBoxTimeToProduce.Size = new System.Drawing.Size(64, 20);
			this.textBoxTimeToProduce.TabIndex = 14;
			this.textBoxTimeToProduce.Tag = null;
			this.textBoxTimeToProduce.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxTimeToProduce.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelProductionAmount
			// 
			this.labelProductionAmount.Location = new System.Drawing.Point(3, 3);
			this.labelProductionAmount.Name = "labelProductionAmount";
			this.labelProductionAmount.Size = new System.Drawing.Size(148, 17);
			this.labelProductionAmount.TabIndex = 13;
			this.labelProductionAmount.Text = "Amount to produce (ton):";
			// 
			// ProductionPlanGeneral
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ProductionPlanGeneral";
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxProductionAmount)).EndInit();
			this.panelProductionAmount.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBowRepeatTimes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxTimeToProduce)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
