using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
	/// <summary>
	/// Property control for a MultiFunctionalVehicle. It keeps the list of functions edited through
	/// FunctionsForm and writes it back in SaveData.
	/// </summary>
	public class PropertyVehicleDefinitionMultiFunctional : PropertyVehicleDefinitionBase
	{
		// the functions the vehicle can perform, i.e. the vehicle's exposed methods
		private FunctionList Functions;

		#region Standard form constructors and code
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel panelLabelVehicleSpecific;
		private System.Windows.Forms.Panel panelValuesVehicleSpecific;
		private System.Windows.Forms.Label labelFunctions;
		public System.Windows.Forms.Button buttonFunctions;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyVehicleDefinitionMultiFunctional()
		{
			#region Constructor based on standard form's designer
			InitializeComponent();
			#endregion
		}

		/// <summary>
		/// Constructor for loding a vehicle's data into the object upon creation 
		/// and to be able to acquire information about fixed variables controled by the model
		/// (modelData is a read-only reference)
		/// </summary>
    /// <param name="veh">reference to the vehicle</param>
    /// <param name="modelData">reference to the parameters that ComboBox should be loaded with if they are null</param>
		public PropertyVehicleDefinitionMultiFunctional( MineVehicle veh, ModelDataHolder modelData, ModelDataHolder.VehicleChangedNameDelegate nameChangeCallback ) : 
		base( veh, modelData, nameChangeCallback )
		{
			#region Constructor based on standard form's designer
			InitializeComponent();
			#endregion
		}

		public override void SaveData( MineVehicle veh )
		{
			base.SaveData ( veh );

			// The cast throws if veh is not a MultiFunctionalVehicle.
			MultiFunctionalVehicle v = (MultiFunctionalVehicle)veh;

			v.Functions = Functions;

			// Builds one allowed activity per function, always in the Time category and
			// Stochastic, using the function's type and type ID.
			List<ActivityInfo> allowedActivities = new List<ActivityInfo>();
			for( int i = 0; i < Functions.Count; i ++ )
				allowedActivities.Add(new ActivityInfo(ActivityCategoryEnum.Time, Functions[i].FunctionType, Functions[i].TypeID, ObjectTypeEnum.Stochastic));// should not be necessary inside a vehicle description
        v.SetAllowedActivities( allowedActivities );
		}

		/// <summary>
		/// Initializes this and Custom Settings dialog boxes
		/// </summary>
		protected override void Init()
		{
			base.Init ();

			if (toolTip != null)
      {
        // Sets the tooltip only when none is set yet, so an existing one is kept.
        if (toolTip.GetToolTip(this) == "")
        {
          string foobar = "Properties for multi functional vehicle";
          toolTip.SetToolTip(this, foobar);
        }
			}
		}

		/// <summary>
		/// Prints data from the vehicle, the function MineVehicle, to the controls created in the dialog
		/// </summary> 
		protected override void PrintData()
		{
			base.PrintData ();

			MultiFunctionalVehicle v = (MultiFunctionalVehicle)TheVehicle;

			// Editing works on the result of Cloner.Clone, and SaveData assigns it back to the
			// vehicle.
			Functions = (FunctionList)Cloner.Clone( v.Functions );
		}

		/// <summary>
		/// Saves the changes in data and sets the dirty flag
		/// </summary>
		/// <param name="sender"></param> 
		/// <param name="e"></param> 
		protected override void ControlValueChanged(object sender, System.EventArgs e)
		{
			base.ControlValueChanged ( sender, e );
		}

		/// <summary>
		/// Display the form to select what functions  the vehicle can perform and set modifier for
		/// success rate
		/// </summary>
		/// <param name="sender"></param> 
		/// <param name="e"></param> 
		private void buttonFunctions_Click(object sender, System.EventArgs e)
		{
			// the possibilities
			ActivityCycle possibilities = new ActivityCycle( Guid.Empty );
			Activity act = null;

			ActivityTypeEnum[] things = System.Linq.Enumerable.ToArray( System.Linq.Enumerable.Distinct( (ActivityTypeEnum[])Enum.GetValues( typeof(ActivityTypeEnum) ) ) );
			string name = "";

			for( int i = 0; i < things.Length; i ++ )
			{
				// skip the very first alternative, since it should always be done after each cycle
				// skip the loading activity and refuel activities
				if( things[i] != ActivityTypeEnum.NotDefined && things[i] != ActivityTypeEnum.Refuel && things[i] != ActivityTypeEnum.Loading && things[i] != ActivityTypeEnum.LoadingTransport && things[i] != ActivityTypeEnum.Recharge )
				{
					act = new Activity( things[i], Guid.Empty );
					// Activity types with no name in the resources are left out of the dialog (the activity names are
					// DataStorage's, as the allowed-activities boxes read them).
					name = SimDataStorage.DataStorage.LanguageResource.GetString( "Activity_" + things[i].ToString() + "_Name" );
					if( name != null && name != "" )
					{
						act.ActivityName = name;
						possibilities.AddActivity( act );
					}
				}
			}
			// set the user defined activities, if there are any
			if( ModelDataHolder.UserDefinedActivities != null )
			{
				// User defined activities are listed after the built-in ones.
				for( int i = 0; i < ModelDataHolder.UserDefinedActivities.Count; i ++ )
					possibilities.AddActivity( ModelDataHolder.UserDefinedActivities[i] );
			}

			FunctionsForm form = new FunctionsForm( Functions, possibilities );
			// form.Functions is only built when the form is dirty, so both conditions are needed
			// before reading it.
			if( form.ShowDialog() == DialogResult.OK && form.Dirty )
			{
				// create two dimensioned lists of the face profiles
				form.Functions.CreateDistributionList( ModelDataHolder.DefinedFaceProfiles );

				// save the functions
				Functions = form.Functions;
				dirty = true;
			}
		}

		#region Standard code produced by the form designer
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

		private void InitializeComponent()
		{
			this.panelLabelVehicleSpecific = new System.Windows.Forms.Panel();
			this.panelValuesVehicleSpecific = new System.Windows.Forms.Panel();
			this.labelFunctions = new System.Windows.Forms.Label();
			this.buttonFunctions = new System.Windows.Forms.Button();
			this.panelLabels.SuspendLayout();
			this.panelTextbox.SuspendLayout();
			this.panelLabelVehicleSpecific.SuspendLayout();
			this.panelValuesVehicleSpecific.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelLabelsSpeedBasic
			// 
			this.panelLabelsSpeedBasic.Location = new System.Drawing.Point(0, 105);
			// 
			// panelValuesSpeedsBasic
			// 
			this.panelValuesSpeedsBasic.Location = new System.Drawing.Point(0, 105);
			// 
			// panelLabels
			// 
			this.panelLabels.Controls.Add(this.panelLabelVehicleSpecific);
			this.panelLabels.Controls.SetChildIndex(this.panelLabelVehicleSpecific, 0);
			this.panelLabels.Controls.SetChildIndex(this.panelLabelsSpeedBasic, 0);
			// 
			// panelTextbox
			// 
			this.panelTextbox.Controls.Add(this.panelValuesVehicleSpecific);
			this.panelTextbox.Controls.SetChildIndex(this.panelValuesVehicleSpecific, 0);
			this.panelTextbox.Controls.SetChildIndex(this.panelValuesSpeedsBasic, 0);
			// 
			// panelLabelVehicleSpecific
			// 
			this.panelLabelVehicleSpecific.Controls.Add(this.labelFunctions);
			this.panelLabelVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelLabelVehicleSpecific.Location = new System.Drawing.Point(0, 71);
			this.panelLabelVehicleSpecific.Name = "panelLabelVehicleSpecific";
			this.panelLabelVehicleSpecific.Size = new System.Drawing.Size(168, 34);
			this.panelLabelVehicleSpecific.TabIndex = 5;
			// 
			// panelValuesVehicleSpecific
			// 
			this.panelValuesVehicleSpecific.Controls.Add(this.buttonFunctions);
			this.panelValuesVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelValuesVehicleSpecific.Location = new System.Drawing.Point(0, 71);
			this.panelValuesVehicleSpecific.Name = "panelValuesVehicleSpecific";
			this.panelValuesVehicleSpecific.Size = new System.Drawing.Size(133, 34);
			this.panelValuesVehicleSpecific.TabIndex = 5;
			// 
			// labelFunctions
			// 
			this.labelFunctions.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelFunctions.Location = new System.Drawing.Point(0, 0);
			this.labelFunctions.Name = "labelFunctions";
			this.labelFunctions.Size = new System.Drawing.Size(168, 26);
			this.labelFunctions.TabIndex = 4;
			this.labelFunctions.Text = "Functions";
			this.labelFunctions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonFunctions
			// 
			this.buttonFunctions.Location = new System.Drawing.Point(3, 4);
			this.buttonFunctions.Name = "buttonFunctions";
			this.buttonFunctions.Size = new System.Drawing.Size(77, 19);
			this.buttonFunctions.TabIndex = 7;
			this.buttonFunctions.Text = "Functions...";
			this.buttonFunctions.Click += new System.EventHandler(this.buttonFunctions_Click);
			// 
			// PropertyVehicleDefinitionMultiFunctional
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PropertyVehicleDefinitionMultiFunctional";
			this.panelLabels.ResumeLayout(false);
			this.panelTextbox.ResumeLayout(false);
			this.panelLabelVehicleSpecific.ResumeLayout(false);
			this.panelValuesVehicleSpecific.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
