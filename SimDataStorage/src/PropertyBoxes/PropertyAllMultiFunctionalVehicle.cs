/*
 * Shows and edits a multi-functional vehicle's make, acceleration, deceleration and two speed
 * limits, converting between the vehicle's stored units and the display units in the shared
 * settings. Construction stores the vehicle, copies its function list and fills the controls. Each
 * edit in the five input boxes goes through one handler that reports to the owner's callbacks. The
 * functions button builds the list of offered activities and opens a dialog on the panel's copy.
 * Verify checks only the make text, and SaveData writes the controls, the function list and the
 * derived allowed activities to whichever vehicle it is given.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Input;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Property box for a multi-functional vehicle.
	/// </summary>
	public class PropertyAllMultiFunctionalVehicle : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// List of different activities the vehicle can work with
		/// </summary>
		public GraphicFunctionList Functions;

		/// <summary>
		/// Called after each edit in the input boxes and after a confirmed, changed functions
		/// dialog. It is also handed to FunctionsForm.
		/// </summary>
		private SimDataStorage.DirtyDelegate DirtyCallback;
		/// <summary>
		/// Receives null as its first argument and the new make text as its second.
		/// </summary>
		private GraphicVehicle.NameChangeDelegate NameChangeCallback;
		private GraphicMultiFunctionalVehicle TheVehicle;
		private System.Windows.Forms.Panel panelLabels;
		private System.Windows.Forms.Label labelDeceleration;
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.Label labelMake;
		private System.Windows.Forms.Panel panelTextbox;
		public System.Windows.Forms.Button buttonEditAvailability;
		private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
		private System.Windows.Forms.TextBox textBoxMake;
		private System.Windows.Forms.Label labelVehicleType;
		private System.Windows.Forms.Label labelAcc;
		private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
		private System.Windows.Forms.Label labelSpeedUp;
		private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
		private System.Windows.Forms.Label labelSpeedFlatAndDown;
		private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;
		private System.Windows.Forms.Label labelFunctions;
		private System.Windows.Forms.Label labelAvail;
		public System.Windows.Forms.Button buttonFunctions;
		private System.ComponentModel.Container components = null;

		public PropertyAllMultiFunctionalVehicle(GraphicMultiFunctionalVehicle veh, SimDataStorage.DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
		{
			// The controls must exist before Init sets their texts and LoadData fills them.
			InitializeComponent();

			// Both callbacks must be set before LoadData, because filling the controls raises
			// TextChanged, which calls them during construction.
			this.DirtyCallback = dirtyCallback;
			this.NameChangeCallback = nameChangeCallback;

			Init(toolTip);
			LoadData(veh);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up tooltips and localized texts
		/// </summary>
		private void Init(ToolTip toolTip)
		{
			// Tooltips are set only when this control has no tooltip text yet in the given
			// ToolTip, so a shared ToolTip is filled once.
			if (toolTip != null && toolTip.GetToolTip(this) == "")
			{
				toolTip.SetToolTip(this, "Properties for bolt vehicle");
				toolTip.SetToolTip(this.textBoxMake, "The make or model for the vehicle");
			
				toolTip.SetToolTip(this.textBoxAcceleration, "Acceleration");
				toolTip.SetToolTip(this.textBoxDeceleration, "Deceleration");

				toolTip.SetToolTip(this.textBoxSpeedUp, "Maximum speed uphill");
				toolTip.SetToolTip(this.textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
			}
			// These replace the designer label texts with the unit strings from the current
			// settings.
			this.labelSpeedFlatAndDown.Text = String.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
			this.labelSpeedUp.Text = String.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
			this.labelAcc.Text = String.Format(DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
			this.labelDeceleration.Text = String.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);
		}

		/// <summary>
		/// Save data in dialog to vehicle
		/// </summary>
		/// <param name="veh">Property dialog's Vehicle</param>
		public void SaveData(GraphicMultiFunctionalVehicle veh)
		{
			// The vehicle passed in gets the values, not necessarily the one given to the
			// constructor. The speed and acceleration boxes hold display units, so each value goes
			// through the settings' conversion back into the vehicle's units.
			veh.Name		= this.textBoxMake.Text;
			veh.SpeedUp		= DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedUp.Value));
			veh.SpeedFlatAndDown				= DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedFlatAndDown.Value));
			veh.Acceleration					= DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(this.textBoxAcceleration.Value));
			veh.Deceleration					= DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(this.textBoxDeceleration.Value));

			// The vehicle takes the panel's list object itself, not a fresh copy, so it holds
			// whatever list the functions dialog last produced.
			veh.Functions = this.Functions;

			// One entry per function, so a list of three functions gives three allowed activities.
			System.Collections.ArrayList act = new System.Collections.ArrayList();
			// Every entry must be a SyvoLia.Baseclasses.FunctionInfo, or the cast throws InvalidCastException.
			// Allowed activities follow the list order, and duplicates are kept.
			for(int i = 0; i < this.Functions.Count; i++)
			{
				act.Add(((SyvoLia.Baseclasses.FunctionInfo)this.Functions[i]).FunctionType);
			}
			veh.SetAllowedActivities(act);
		}

		/// <summary>
		/// Verify if data in controls are legal.
		/// </summary>
		/// <param name="Error">String to store error messages</param>
		/// <returns>True if everything is valid, else false</returns>
		public bool Verify(out String Error)
		{			
			// Messages are appended to Error, so the method fails exactly when at least one check
			// added text.
			Error="";
			// The make is the only value checked here. The numeric boxes are not checked by this
			// method.
			if (!SimCore.CHelper.Instance.CheckString(textBoxMake.Text))
			{
				Error = Error+"Make/model of bolter isn't valid!";
			}

			if (Error != "")
				return false;
			else
				return true;
		}

		/// <summary>
		/// Reads the artical data from the ooject and puts data into the controls
		/// </summary>
		/// <param name="veh">The vehicle with data</param>
		private void LoadData(GraphicMultiFunctionalVehicle veh)
		{
			// The vehicle is stored, but edits go to the controls and to the copied function list
			// until SaveData runs.
			TheVehicle = veh;
			// The panel edits a copy of the vehicle's function list. SaveData writes
			// this.Functions back to the vehicle.
			this.Functions = (GraphicFunctionList)Cloner.Clone(veh.Functions);

			textBoxMake.Text			= veh.Name;
			// The type is only displayed. SaveData never writes it back.
			this.labelVehicleType.Text = SyvoLia.Baseclasses.MineVehicle.GetTypeName(veh.Type);
			// These conversions turn the stored values into the units named in the label texts set
			// by Init.
			this.textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
			this.textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
			this.textBoxSpeedUp.Value		= DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
			this.textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
		}

		#region Event handling
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			// Comparing the sender picks out the make box. The four numeric boxes share this
			// handler and only mark the editor dirty.
			if(sender == this.textBoxMake)
			{
				// An empty make is not passed to the name callback, but the change still marks the
				// editor dirty.
				if(this.textBoxMake.Text.Length > 0)
				{
					// Each change to a non-empty make is reported, so the name updates as the user
					// types.
					NameChangeCallback(null, this.textBoxMake.Text);
				}
			}
			// This runs for every edit, including the values set by LoadData. The callback must be
			// non-null, since it is called without a check.
			DirtyCallback();
		}
		#endregion

		#region Generated Code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelLabels = new System.Windows.Forms.Panel();
			this.labelAvail = new System.Windows.Forms.Label();
			this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
			this.labelSpeedUp = new System.Windows.Forms.Label();
			this.labelDeceleration = new System.Windows.Forms.Label();
			this.labelAcc = new System.Windows.Forms.Label();
			this.labelFunctions = new System.Windows.Forms.Label();
			this.labelType = new System.Windows.Forms.Label();
			this.labelMake = new System.Windows.Forms.Label();
			this.panelTextbox = new System.Windows.Forms.Panel();
			this.labelVehicleType = new System.Windows.Forms.Label();
			this.buttonFunctions = new System.Windows.Forms.Button();
			this.buttonEditAvailability = new System.Windows.Forms.Button();
			this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxMake = new System.Windows.Forms.TextBox();
			this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
			this.panelLabels.SuspendLayout();
			this.panelTextbox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLabels
			// 
			this.panelLabels.Controls.Add(this.labelAvail);
			this.panelLabels.Controls.Add(this.labelSpeedFlatAndDown);
			this.panelLabels.Controls.Add(this.labelSpeedUp);
			this.panelLabels.Controls.Add(this.labelDeceleration);
			this.panelLabels.Controls.Add(this.labelAcc);
			this.panelLabels.Controls.Add(this.labelFunctions);
			this.panelLabels.Controls.Add(this.labelType);
			this.panelLabels.Controls.Add(this.labelMake);
			this.panelLabels.Location = new System.Drawing.Point(0, 0);
			this.panelLabels.Name = "panelLabels";
			this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
			this.panelLabels.Size = new System.Drawing.Size(168, 298);
			this.panelLabels.TabIndex = 3;
			// 
			// labelAvail
			// 
			this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelAvail.Location = new System.Drawing.Point(0, 202);
			this.labelAvail.Name = "labelAvail";
			this.labelAvail.Size = new System.Drawing.Size(168, 26);
			this.labelAvail.TabIndex = 13;
			this.labelAvail.Text = "Availibility";
			this.labelAvail.Visible = false;
			// 
			// labelSpeedFlatAndDown
			// 
			this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 176);
			this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
			this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(168, 26);
			this.labelSpeedFlatAndDown.TabIndex = 12;
			this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
			// 
			// labelSpeedUp
			// 
			this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedUp.Location = new System.Drawing.Point(0, 150);
			this.labelSpeedUp.Name = "labelSpeedUp";
			this.labelSpeedUp.Size = new System.Drawing.Size(168, 26);
			this.labelSpeedUp.TabIndex = 11;
			this.labelSpeedUp.Text = "Speed Up (km/h)";
			// 
			// labelDeceleration
			// 
			this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDeceleration.Location = new System.Drawing.Point(0, 124);
			this.labelDeceleration.Name = "labelDeceleration";
			this.labelDeceleration.Size = new System.Drawing.Size(168, 26);
			this.labelDeceleration.TabIndex = 7;
			this.labelDeceleration.Text = "Deceleration (m/s²)";
			// 
			// labelAcc
			// 
			this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelAcc.Location = new System.Drawing.Point(0, 98);
			this.labelAcc.Name = "labelAcc";
			this.labelAcc.Size = new System.Drawing.Size(168, 26);
			this.labelAcc.TabIndex = 5;
			this.labelAcc.Text = "Acceleration (m/s²)";
			// 
			// labelFunctions
			// 
			this.labelFunctions.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelFunctions.Location = new System.Drawing.Point(0, 72);
			this.labelFunctions.Name = "labelFunctions";
			this.labelFunctions.Size = new System.Drawing.Size(168, 26);
			this.labelFunctions.TabIndex = 3;
			this.labelFunctions.Text = "Functions";
			// 
			// labelType
			// 
			this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelType.Location = new System.Drawing.Point(0, 46);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(168, 26);
			this.labelType.TabIndex = 2;
			this.labelType.Text = "Type";
			// 
			// labelMake
			// 
			this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelMake.Location = new System.Drawing.Point(0, 21);
			this.labelMake.Name = "labelMake";
			this.labelMake.Size = new System.Drawing.Size(168, 25);
			this.labelMake.TabIndex = 0;
			this.labelMake.Text = "Make";
			// 
			// panelTextbox
			// 
			this.panelTextbox.Controls.Add(this.labelVehicleType);
			this.panelTextbox.Controls.Add(this.buttonFunctions);
			this.panelTextbox.Controls.Add(this.buttonEditAvailability);
			this.panelTextbox.Controls.Add(this.textBoxDeceleration);
			this.panelTextbox.Controls.Add(this.textBoxAcceleration);
			this.panelTextbox.Controls.Add(this.textBoxMake);
			this.panelTextbox.Controls.Add(this.textBoxSpeedUp);
			this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDown);
			this.panelTextbox.Location = new System.Drawing.Point(176, 0);
			this.panelTextbox.Name = "panelTextbox";
			this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
			this.panelTextbox.Size = new System.Drawing.Size(125, 298);
			this.panelTextbox.TabIndex = 4;
			// 
			// labelVehicleType
			// 
			this.labelVehicleType.Location = new System.Drawing.Point(0, 48);
			this.labelVehicleType.Name = "labelVehicleType";
			this.labelVehicleType.Size = new System.Drawing.Size(125, 19);
			this.labelVehicleType.TabIndex = 12;
			this.labelVehicleType.Text = "Type";
			// 
			// buttonFunctions
			// 
			this.buttonFunctions.Location = new System.Drawing.Point(-2, 70);
			this.buttonFunctions.Name = "buttonFunctions";
			this.buttonFunctions.Size = new System.Drawing.Size(77, 19);
			this.buttonFunctions.TabIndex = 6;
			this.buttonFunctions.Text = "Functions...";
			this.buttonFunctions.Click += new System.EventHandler(this.buttonFunctions_Click);
			// 
			// buttonEditAvailability
			// 
			this.buttonEditAvailability.Location = new System.Drawing.Point(0, 200);
			this.buttonEditAvailability.Name = "buttonEditAvailability";
			this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
			this.buttonEditAvailability.TabIndex = 6;
			this.buttonEditAvailability.Text = "Edit...";
			this.buttonEditAvailability.Visible = false;
			// 
			// textBoxDeceleration
			// 
			this.textBoxDeceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
			this.textBoxDeceleration.Location = new System.Drawing.Point(0, 120);
			this.textBoxDeceleration.Name = "textBoxDeceleration";
			this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																		   0,
																		   0,
																		   0,
																		   0}), null, false, true)});
			this.textBoxDeceleration.Size = new System.Drawing.Size(77, 20);
			this.textBoxDeceleration.TabIndex = 3;
			this.textBoxDeceleration.Tag = null;
			this.textBoxDeceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxDeceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxDeceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxAcceleration
			// 
			this.textBoxAcceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
			this.textBoxAcceleration.Location = new System.Drawing.Point(0, 95);
			this.textBoxAcceleration.Name = "textBoxAcceleration";
			this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																		   0,
																		   0,
																		   0,
																		   0}), null, false, true)});
			this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
			this.textBoxAcceleration.TabIndex = 2;
			this.textBoxAcceleration.Tag = null;
			this.textBoxAcceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAcceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAcceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxMake
			// 
			this.textBoxMake.Location = new System.Drawing.Point(0, 22);
			this.textBoxMake.Name = "textBoxMake";
			this.textBoxMake.Size = new System.Drawing.Size(115, 20);
			this.textBoxMake.TabIndex = 0;
			this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxSpeedUp
			// 
			this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 144);
			this.textBoxSpeedUp.Name = "textBoxSpeedUp";
			this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																		   0,
																		   0,
																		   0,
																		   0}), null, false, true)});
			this.textBoxSpeedUp.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedUp.TabIndex = 4;
			this.textBoxSpeedUp.Tag = null;
			this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedUp.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxSpeedFlatAndDown
			// 
			this.textBoxSpeedFlatAndDown.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(0, 168);
			this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
			this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																		   0,
																		   0,
																		   0,
																		   0}), null, false, true)});
			this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedFlatAndDown.TabIndex = 5;
			this.textBoxSpeedFlatAndDown.Tag = null;
			this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedFlatAndDown.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// PropertyAllMultiFunctionalVehicle
			// 
			this.Controls.Add(this.panelTextbox);
			this.Controls.Add(this.panelLabels);
			this.Name = "PropertyAllMultiFunctionalVehicle";
			this.Size = new System.Drawing.Size(408, 312);
			this.panelLabels.ResumeLayout(false);
			this.panelTextbox.ResumeLayout(false);
			this.panelTextbox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Functions
		private void buttonFunctions_Click(object sender, System.EventArgs e)
		{
			// A new list is built on every click, so changes to the user-defined activities show
			// up the next time the dialog opens.
			ActivityList actLT = new ActivityList(-1,false,Guid.Empty);
			
			GraphicActivity an1 = null;
			// Enum.GetValues returns the values sorted by value, which sets the order of the
			// built-in activities in the dialog.
			SyvoLia.Baseclasses.ActivityTypeEnum[] objA = (SyvoLia.Baseclasses.ActivityTypeEnum[])System.Enum.GetValues(typeof(SyvoLia.Baseclasses.ActivityTypeEnum));
			string LocData = "";
			int i = 0;


			for(i = 0;i < objA.Length; i++) 
			{ 
				// These activity types are never offered as vehicle functions.
				if (objA[i] != SyvoLia.Baseclasses.ActivityTypeEnum.TireChain &&
					objA[i] != SyvoLia.Baseclasses.ActivityTypeEnum.None &&
					objA[i] != SyvoLia.Baseclasses.ActivityTypeEnum.Refuel &&
					objA[i] != SyvoLia.Baseclasses.ActivityTypeEnum.Fix) 
				{
					an1 = new GraphicActivity(objA[i]);
					// The key is built from the enum member's name, so for a member named X the
					// lookup is for Activity_X_Name.
					LocData=DataStorage.LanguageResource.GetString("Activity_" + objA[i].ToString() +  "_Name");
					// A built-in activity without a localized name resource is left out of the
					// dialog.
					if (LocData!=null && LocData!="")
					{
						an1.ActivityName= LocData;						
						actLT.AddActivity(an1);
					}
				}
			}
			// User-defined activities follow the built-in ones and are added without a name check.
			if(DataStorage.Instance.UserDefinedActivities != null)
			{	
				for(i = 0;i < DataStorage.Instance.UserDefinedActivities.Count; i++)
				{		
					// The cast requires every user-defined entry to be an Activity, or it throws
					// InvalidCastException.
					actLT.AddActivity((SyvoLia.Baseclasses.Activity)DataStorage.Instance.UserDefinedActivities[i]);
				}			
			}

			// The dialog works on the panel's copied list and can report dirtiness through the
			// same callback.
			FunctionsForm Functionss = new FunctionsForm(this.Functions, actLT, DirtyCallback);
			// The dialog result is applied only when it is confirmed and reports a change. The
			// distribution list is built before the list is stored.
			if(Functionss.ShowDialog() == DialogResult.OK && Functionss.Dirty)
			{
				// Only the panel's list is replaced. The vehicle itself changes only when the
				// owner calls SaveData.
				Functionss.Functions.CreateDistributionList();
				this.Functions = Functionss.Functions;
				// Marks the editor dirty once the new list is in place, after any calls the dialog
				// itself made.
				DirtyCallback();
			}
		}
		#endregion
	}
}
