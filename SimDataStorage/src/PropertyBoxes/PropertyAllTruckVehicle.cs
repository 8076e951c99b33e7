/*
 * Edits one truck vehicle in a property panel: the make, a read-only type caption, acceleration,
 * deceleration, box capacity and speeds. Speeds are entered either as four easy values or as a
 * gradient table of empty and loaded speeds. The constructor builds the controls and stores the
 * two callbacks. It then runs Init for tooltips, unit captions and grid headers, and then
 * LoadData, which keeps the vehicle in theVehicle and shows its metric values in the user's units.
 * Edits go through ControlValueChanged to the dirty callback, and a non-empty make also goes to
 * the name callback. Verify checks the make, and SaveData converts the fields back to metric and
 * writes them onto the same vehicle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using NETFlexGrid;
using C1.Win.C1FlexGrid;

using SyvoLia.Baseclasses;
using SimCore;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for PropertyAllTruckVehicle.
	/// </summary>
	public class PropertyAllTruckVehicle : System.Windows.Forms.UserControl
    {
		/// <summary>
		/// Set by LoadData and written back by SaveData; the panel edits this vehicle directly.
		/// </summary>
		GraphicTruckVehicle theVehicle;
		/// <summary>
		/// Called with no arguments from ControlValueChanged for the text and numeric editors, the
		/// check box and grid edits alike.
		/// </summary>
		DirtyDelegate DirtyCallback = null;
        /// <summary>
        /// Given a null first argument and the new make text, and only while that text is not
        /// empty.
        /// </summary>
        GraphicVehicle.NameChangeDelegate NameChangeCallback = null;

        #region windows components
        
        /// <summary>
        /// The designer sets 11 rows, and Init uses row 0 and column 0 as headers. GetSpeeds and
        /// LoadData therefore address speeds through the Rows.Fixed and Cols.Fixed offsets.
        /// </summary>
        private NETFlexGrid.NETFlexGrid tableSpeeds;
		private System.Windows.Forms.Panel panelLabels;
		private System.Windows.Forms.Label labelDeceleration;
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.Label labelMake;
		private System.Windows.Forms.Panel panelTextbox;
		/// <summary>
		/// Public, unlike the other controls, and created hidden by the designer along with
		/// labelAvail.
		/// </summary>
		public  System.Windows.Forms.Button buttonEditAvailability;
		private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
		private System.Windows.Forms.TextBox textBoxMake;
		private System.Windows.Forms.Label labelVehicleType;
		private System.Windows.Forms.Label labelAcc;
		private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
		private System.Windows.Forms.Label labelSpeed;
		private System.Windows.Forms.Label labelBucketSize;
		private C1.Win.C1Input.C1NumericEdit textBoxBucketSize;
		private System.Windows.Forms.CheckBox checkBoxUseEasySpeed;
		private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
		private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;
		private System.Windows.Forms.Label labelSpeedFlatAndDownEmpty;
		private System.Windows.Forms.Label labelSpeedUpEmpty;
		private System.Windows.Forms.Label labelUseEasySpeed;
		private System.Windows.Forms.Label labelAvail;
		private System.Windows.Forms.Label labelSpeedFlatAndDownFull;
		private System.Windows.Forms.Label labelSpeedUpFull;
		private C1.Win.C1Input.C1NumericEdit textBoxSpeedUpFull;
		private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDownFull;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        #endregion
        /// <summary>
        /// toolTip may be null, in which case Init skips the tooltips; veh must not be null, since
        /// LoadData reads its members at once.
        /// </summary>
        public PropertyAllTruckVehicle(GraphicTruckVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Both callbacks must be assigned before LoadData, because filling the controls raises
            // their change events, and ControlValueChanged calls these delegates without a null
            // check.
            DirtyCallback = dirtyCallback;
            NameChangeCallback = nameChangeCallback;
            
            Init(toolTip);
			// Must run after Init so that the grid's header row and column exist before speeds are
			// written under them.
			LoadData(veh);
		}

		/// <summary>
		/// Disposes the designer container if one was created, then lets the base class release the
		/// child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Called once from the constructor. Besides tooltips it sets captions that read units from
		/// DataStorage.Instance.Settings, so that settings object must exist before a panel is
		/// built.
		/// </summary>
		void Init(ToolTip toolTip)
		{
			// Tooltips are added only when this control has none yet, so a shared ToolTip is not
			// filled twice.
			if (toolTip != null)
				if (toolTip.GetToolTip(this) == "")
				{
					toolTip.SetToolTip(this, "Properties for truck vehicle");
					toolTip.SetToolTip(this.textBoxMake, "The make or model for the vehicle");
					toolTip.SetToolTip(this.textBoxBucketSize, "The size of the box");
					toolTip.SetToolTip(this.textBoxAcceleration, "Acceleration");
					toolTip.SetToolTip(this.textBoxDeceleration, "Deceleration");
					toolTip.SetToolTip(this.checkBoxUseEasySpeed, "Check this to enter easy speed settings");
					toolTip.SetToolTip(this.tableSpeeds, "The speeds for different uphill gradients,both for loaded and empty.");
					toolTip.SetToolTip(this.textBoxSpeedUp, "Maximum speed uphill");
					toolTip.SetToolTip(this.textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
				}

			// Captions take their unit names from the same settings used for the conversions, so
			// what is shown matches what is entered.
			labelBucketSize.Text = string.Format(DataStorageResource.Label_BoxSize_Text, new object[] { DataStorage.Instance.Settings.SmallWeightString });
			labelSpeed.Text = string.Format(DataStorageResource.Label_Speed_Text, new object[] { DataStorage.Instance.Settings.SpeedUnitString });
			labelAcc.Text = string.Format(DataStorageResource.Label_Acceleration_Text, new object[] { DataStorage.Instance.Settings.AccelerationString });
			labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, new object[] { DataStorage.Instance.Settings.AccelerationString });
			labelSpeedFlatAndDownEmpty.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDownEmpty, new object[] { DataStorage.Instance.Settings.SpeedUnitString });
            labelSpeedUpEmpty.Text = string.Format(DataStorageResource.Label_SpeedUpEmpty, new object[] { DataStorage.Instance.Settings.SpeedUnitString });

            labelSpeedFlatAndDownFull.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDownFull, new object[] { DataStorage.Instance.Settings.SpeedUnitString });
            labelSpeedUpFull.Text = string.Format(DataStorageResource.Label_SpeedUpFull, new object[] { DataStorage.Instance.Settings.SpeedUnitString });

			// Row 0 and column 0 are headers. Speeds fill rows 1 to 10 and columns 1 (empty) and 2
			// (loaded).
			tableSpeeds[0,0] = "Gradient (%)";
			tableSpeeds[0,1] = "Empty";
			tableSpeeds[0,2] = "Loaded";
			// Gradient 0 has no ratio label because 100/0 has no value.
			tableSpeeds[1,0] = "0";
			// Each label gives the percent and the ratio 1:(100/percent), e.g. 8% gives 1:12.5.
			tableSpeeds[2,0] = "2 (1:50)";
			tableSpeeds[3,0] = "4 (1:25)";
			tableSpeeds[4,0] = "8 (1:12.5)";
			// Ratios are rounded to one decimal: 100/12 is 8.33, shown as 8.3, and 100/14 is 7.14,
			// shown as 7.1.
			tableSpeeds[5,0] = "12 (1:8.3)";
			tableSpeeds[6,0] = "14 (1:7.1)";
			tableSpeeds[7,0] = "16 (1:6.3)";
			tableSpeeds[8,0] = "18 (1:5.6)";
			tableSpeeds[9,0] = "20 (1:5)";
			tableSpeeds[10,0] = "25 (1:4)";
			tableSpeeds.Cols[0].TextAlign = TextAlignEnum.LeftCenter;
			
			// Called once the header cells are filled.
			tableSpeeds.OnRowColChanged();
		}

		/// <summary>
		/// Returns speeds in m/s, one row per gradient and one column per load state. It takes one
		/// fixed row and one fixed column off the grid's size.
		/// </summary>
		public double[,] GetSpeeds()
		{
			// With the designer's 11 rows and three columns this gives a 10 by 2 array. Its rows
			// follow the gradient captions from 0 to 25 percent, column 0 holds empty speeds and
			// column 1 loaded speeds.
			double[,] tempSpeeds = new double[tableSpeeds.Rows.Count - 1, tableSpeeds.Cols.Count - 1];
			for (int r=0;r<tempSpeeds.GetLength(0);r++)
			{		
				for (int c=0;c<tempSpeeds.GetLength(1);c++)
				{
					// An empty cell is stored as 0 rather than failing the conversion.
					if (tableSpeeds[tableSpeeds.Rows.Fixed + r, tableSpeeds.Cols.Fixed + c] != null)
					{
						tempSpeeds[r,c] = Convert.ToDouble(tableSpeeds[tableSpeeds.Rows.Fixed + r, tableSpeeds.Cols.Fixed + c]);
						// Converts from the user's speed unit back to m/s, the inverse of the
						// ConvertFromMetersPerSecond call LoadData uses for the same cell.
						tempSpeeds[r,c] = DataStorage.Instance.Settings.Convert2MetersPerSecond(tempSpeeds[r,c]);
					}
					else
						tempSpeeds[r,c] = 0d;
				}
			}						
			return tempSpeeds;
		}

        /// <summary>
        /// Saves both the easy speeds and the gradient table, whichever mode is checked, so
        /// switching modes later keeps both sets.
        /// </summary>
        public void SaveData()
        {
           // Name is the control's own inherited property. Apart from this line, the make text is
           // passed on only through NameChangeCallback in ControlValueChanged.
           Name = textBoxMake.Text;

           double[,] tempSpeeds = GetSpeeds();
           theVehicle.SetSpeeds(tempSpeeds);

           // Values shown in the user's distance per second squared go back to m/s² here, the
           // inverse of the conversion LoadData applies.
           theVehicle.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
           theVehicle.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));

           // The cast to int truncates the kilograms, e.g. 1234.9 becomes 1234.
           theVehicle.TrammingCapacity = (int)DataStorage.Instance.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxBucketSize.Value));
           // Stored as it is checked when saving, which need not match the mode the vehicle was
           // loaded with.
           theVehicle.UseEasySpeed  = checkBoxUseEasySpeed.Checked;
           // Easy speeds are stored in m/s like the table cells, empty speeds here and loaded
           // speeds in the next pair.
           theVehicle.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
           theVehicle.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));

           theVehicle.SpeedUpLoaded = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUpFull.Value));
           theVehicle.SpeedFlatAndDownLoaded = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDownFull.Value)); 
        }

        /// <summary>
        /// Returns false and a message when the make fails CHelper's string check. Further checks
        /// should append to Error, because any non-empty text means failure.
        /// </summary>
        public bool Verify(out string Error)
        {
            Error = "";

            // The make is the only field checked here. Numeric ranges rely on the editors'
            // post-validation intervals set in the designer, which start at 0.
            if (!CHelper.Instance.CheckString(textBoxMake.Text))
            {
                Error = Error + "Make/model of truck isn't valid!";
            }

            if (Error != "")
                return false;

            return true;
        }

		/// <summary>
		/// Stores veh first, so SaveData later writes into the same object; the panel keeps no copy
		/// of the original values.
		/// </summary>
		private void LoadData(GraphicTruckVehicle veh)
		{
			this.theVehicle = veh;

			textBoxMake.Text = veh.Name;
			// Type is shown as a caption only and is never written back by SaveData.
			labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
			// Values are stored in metric and converted here to the user's units. SaveData applies
			// the inverse conversions.
			textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
			textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
			// TrammingCapacity is kept in kilograms and shown in the small weight unit named by
			// the caption set in Init.
			textBoxBucketSize.Value = DataStorage.Instance.Settings.Convert2SmallWeightFromKilos(veh.TrammingCapacity);

			// The check handler runs only when this value differs from the current state. Loading
			// false into a new panel keeps the designer layout, with the table shown.
			checkBoxUseEasySpeed.Checked = veh.UseEasySpeed;
			textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
			textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);

            textBoxSpeedUpFull.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUpLoaded);
            textBoxSpeedFlatAndDownFull.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDownLoaded);

			// The vehicle's array must fit in the grid's 10 data rows and 2 data columns, or the
			// writes go past the grid.
			double[,] Speeds = veh.GetSpeeds();
			// Loop bounds come from the vehicle's array, not the grid. Cells outside it stay empty
			// on a new panel, and GetSpeeds later reads them as 0.
			for (int r = 0; r < Speeds.GetLength(0); r++)
			{
				for (int c = 0; c < Speeds.GetLength(1); c++)
					tableSpeeds[tableSpeeds.Rows.Fixed + r, tableSpeeds.Cols.Fixed + c] = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(Speeds[r,c]);
			}
		}

        /// <summary>
        /// Shared handler for every editor. The name callback is skipped while the make is empty,
        /// so an empty name is never sent.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Wired to ValueChanged for textBoxSpeedUp and textBoxSpeedFlatAndDown, and to
            // TextChanged for the make box and the other numeric editors. The check box and the
            // grid reach it through their own handlers.
            if (sender == textBoxMake && textBoxMake.Text.Length > 0)
                NameChangeCallback(null, textBoxMake.Text);

            DirtyCallback();
        }

		private void tableSpeeds_AfterEdit(object sender, RowColEventArgs e)
		{
			// Passes a null sender, so a grid edit only marks the data as dirty.
			ControlValueChanged(null, null);
		}
		#region component designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyAllTruckVehicle));
            this.panelLabels = new System.Windows.Forms.Panel();
            this.labelAvail = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDownFull = new System.Windows.Forms.Label();
            this.labelSpeedUpFull = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDownEmpty = new System.Windows.Forms.Label();
            this.labelSpeedUpEmpty = new System.Windows.Forms.Label();
            this.labelUseEasySpeed = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.labelBucketSize = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.checkBoxUseEasySpeed = new System.Windows.Forms.CheckBox();
            this.textBoxSpeedUp = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDown = new C1.Win.C1Input.C1NumericEdit();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.buttonEditAvailability = new System.Windows.Forms.Button();
            this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.tableSpeeds = new NETFlexGrid.NETFlexGrid();
            this.textBoxBucketSize = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedUpFull = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxSpeedFlatAndDownFull = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSpeeds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBucketSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLabels
            // 
            this.panelLabels.Controls.Add(this.labelAvail);
            this.panelLabels.Controls.Add(this.labelSpeedFlatAndDownFull);
            this.panelLabels.Controls.Add(this.labelSpeedUpFull);
            this.panelLabels.Controls.Add(this.labelSpeedFlatAndDownEmpty);
            this.panelLabels.Controls.Add(this.labelSpeedUpEmpty);
            this.panelLabels.Controls.Add(this.labelUseEasySpeed);
            this.panelLabels.Controls.Add(this.labelDeceleration);
            this.panelLabels.Controls.Add(this.labelAcc);
            this.panelLabels.Controls.Add(this.labelBucketSize);
            this.panelLabels.Controls.Add(this.labelType);
            this.panelLabels.Controls.Add(this.labelMake);
            this.panelLabels.Location = new System.Drawing.Point(0, 0);
            this.panelLabels.Name = "panelLabels";
            this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelLabels.Size = new System.Drawing.Size(150, 304);
            this.panelLabels.TabIndex = 3;
            // 
            // labelAvail
            // 
            this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAvail.Location = new System.Drawing.Point(0, 280);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new System.Drawing.Size(150, 26);
            this.labelAvail.TabIndex = 27;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDownFull
            // 
            this.labelSpeedFlatAndDownFull.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDownFull.Location = new System.Drawing.Point(0, 254);
            this.labelSpeedFlatAndDownFull.Name = "labelSpeedFlatAndDownFull";
            this.labelSpeedFlatAndDownFull.Size = new System.Drawing.Size(150, 26);
            this.labelSpeedFlatAndDownFull.TabIndex = 29;
            this.labelSpeedFlatAndDownFull.Text = "Speed down/flat full (km/h)";
            this.labelSpeedFlatAndDownFull.Visible = false;
            // 
            // labelSpeedUpFull
            // 
            this.labelSpeedUpFull.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUpFull.Location = new System.Drawing.Point(0, 228);
            this.labelSpeedUpFull.Name = "labelSpeedUpFull";
            this.labelSpeedUpFull.Size = new System.Drawing.Size(150, 26);
            this.labelSpeedUpFull.TabIndex = 28;
            this.labelSpeedUpFull.Text = "Speed up full (km/h)";
            this.labelSpeedUpFull.Visible = false;
            // 
            // labelSpeedFlatAndDownEmpty
            // 
            this.labelSpeedFlatAndDownEmpty.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDownEmpty.Location = new System.Drawing.Point(0, 202);
            this.labelSpeedFlatAndDownEmpty.Name = "labelSpeedFlatAndDownEmpty";
            this.labelSpeedFlatAndDownEmpty.Size = new System.Drawing.Size(150, 26);
            this.labelSpeedFlatAndDownEmpty.TabIndex = 26;
            this.labelSpeedFlatAndDownEmpty.Text = "Speed down/flat empty(km/h)";
            this.labelSpeedFlatAndDownEmpty.Visible = false;
            // 
            // labelSpeedUpEmpty
            // 
            this.labelSpeedUpEmpty.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUpEmpty.Location = new System.Drawing.Point(0, 176);
            this.labelSpeedUpEmpty.Name = "labelSpeedUpEmpty";
            this.labelSpeedUpEmpty.Size = new System.Drawing.Size(150, 26);
            this.labelSpeedUpEmpty.TabIndex = 25;
            this.labelSpeedUpEmpty.Text = "Speed Up empty(km/h)";
            this.labelSpeedUpEmpty.Visible = false;
            // 
            // labelUseEasySpeed
            // 
            this.labelUseEasySpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelUseEasySpeed.Location = new System.Drawing.Point(0, 150);
            this.labelUseEasySpeed.Name = "labelUseEasySpeed";
            this.labelUseEasySpeed.Size = new System.Drawing.Size(150, 26);
            this.labelUseEasySpeed.TabIndex = 24;
            this.labelUseEasySpeed.Text = "Use easy speeds";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 124);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(150, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 98);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(150, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            // 
            // labelBucketSize
            // 
            this.labelBucketSize.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBucketSize.Location = new System.Drawing.Point(0, 72);
            this.labelBucketSize.Name = "labelBucketSize";
            this.labelBucketSize.Size = new System.Drawing.Size(150, 26);
            this.labelBucketSize.TabIndex = 4;
            this.labelBucketSize.Text = "Bucket Size (m²)";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Location = new System.Drawing.Point(0, 46);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(150, 26);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Location = new System.Drawing.Point(0, 21);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(150, 25);
            this.labelMake.TabIndex = 0;
            this.labelMake.Text = "Make";
            // 
            // labelSpeed
            // 
            this.labelSpeed.Location = new System.Drawing.Point(112, 24);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(168, 32);
            this.labelSpeed.TabIndex = 15;
            this.labelSpeed.Text = "Speeds (km/h)";
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.textBoxSpeedUpFull);
            this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDownFull);
            this.panelTextbox.Controls.Add(this.checkBoxUseEasySpeed);
            this.panelTextbox.Controls.Add(this.textBoxSpeedUp);
            this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDown);
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.buttonEditAvailability);
            this.panelTextbox.Controls.Add(this.textBoxDeceleration);
            this.panelTextbox.Controls.Add(this.textBoxAcceleration);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Controls.Add(this.tableSpeeds);
            this.panelTextbox.Controls.Add(this.textBoxBucketSize);
            this.panelTextbox.Controls.Add(this.labelSpeed);
            this.panelTextbox.Location = new System.Drawing.Point(156, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(313, 304);
            this.panelTextbox.TabIndex = 4;
            // 
            // checkBoxUseEasySpeed
            // 
            this.checkBoxUseEasySpeed.Location = new System.Drawing.Point(0, 144);
            this.checkBoxUseEasySpeed.Name = "checkBoxUseEasySpeed";
            this.checkBoxUseEasySpeed.Size = new System.Drawing.Size(24, 24);
            this.checkBoxUseEasySpeed.TabIndex = 4;
            this.checkBoxUseEasySpeed.CheckedChanged += new System.EventHandler(this.checkBoxUseEasySpeed_CheckedChanged);
            // 
            // textBoxSpeedUp
            // 
            this.textBoxSpeedUp.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 168);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedUp.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUp.TabIndex = 5;
            this.textBoxSpeedUp.Tag = null;
            this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUp.Visible = false;
            this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUp.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDown
            // 
            this.textBoxSpeedFlatAndDown.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(0, 198);
            this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
            this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDown.TabIndex = 6;
            this.textBoxSpeedFlatAndDown.Tag = null;
            this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDown.Visible = false;
            this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDown.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelVehicleType
            // 
            this.labelVehicleType.Location = new System.Drawing.Point(0, 48);
            this.labelVehicleType.Name = "labelVehicleType";
            this.labelVehicleType.Size = new System.Drawing.Size(104, 19);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // buttonEditAvailability
            // 
            this.buttonEditAvailability.Location = new System.Drawing.Point(3, 273);
            this.buttonEditAvailability.Name = "buttonEditAvailability";
            this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
            this.buttonEditAvailability.TabIndex = 7;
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
            this.textBoxAcceleration.Location = new System.Drawing.Point(0, 96);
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
            this.textBoxMake.Size = new System.Drawing.Size(104, 20);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // tableSpeeds
            // 
            this.tableSpeeds.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.tableSpeeds.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.tableSpeeds.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.tableSpeeds.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.tableSpeeds.AutoAdjustSize = false;
            this.tableSpeeds.AutoClipboard = true;
            this.tableSpeeds.ColumnInfo = "3,1,0,0,0,90,Columns:0{Width:80;}\t1{Width:52;}\t2{Width:52;}\t";
            this.tableSpeeds.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.tableSpeeds.ListenCopyEvents = true;
            this.tableSpeeds.Location = new System.Drawing.Point(112, 56);
            this.tableSpeeds.Name = "tableSpeeds";
            this.tableSpeeds.Rows.Count = 11;
            this.tableSpeeds.Rows.DefaultSize = 17;
            this.tableSpeeds.Size = new System.Drawing.Size(188, 191);
            this.tableSpeeds.StyleInfo = resources.GetString("tableSpeeds.StyleInfo");
            this.tableSpeeds.TabIndex = 8;
            this.tableSpeeds.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.tableSpeeds_AfterEdit);
            // 
            // textBoxBucketSize
            // 
            this.textBoxBucketSize.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxBucketSize.Location = new System.Drawing.Point(0, 72);
            this.textBoxBucketSize.Name = "textBoxBucketSize";
            this.textBoxBucketSize.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxBucketSize.Size = new System.Drawing.Size(77, 20);
            this.textBoxBucketSize.TabIndex = 1;
            this.textBoxBucketSize.Tag = null;
            this.textBoxBucketSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBucketSize.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBucketSize.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedUpFull
            // 
            this.textBoxSpeedUpFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedUpFull.Location = new System.Drawing.Point(0, 225);
            this.textBoxSpeedUpFull.Name = "textBoxSpeedUpFull";
            this.textBoxSpeedUpFull.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedUpFull.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUpFull.TabIndex = 18;
            this.textBoxSpeedUpFull.Tag = null;
            this.textBoxSpeedUpFull.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUpFull.Visible = false;
            this.textBoxSpeedUpFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUpFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDownFull
            // 
            this.textBoxSpeedFlatAndDownFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeedFlatAndDownFull.Location = new System.Drawing.Point(0, 251);
            this.textBoxSpeedFlatAndDownFull.Name = "textBoxSpeedFlatAndDownFull";
            this.textBoxSpeedFlatAndDownFull.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxSpeedFlatAndDownFull.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDownFull.TabIndex = 19;
            this.textBoxSpeedFlatAndDownFull.Tag = null;
            this.textBoxSpeedFlatAndDownFull.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDownFull.Visible = false;
            this.textBoxSpeedFlatAndDownFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDownFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyAllTruckVehicle
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyAllTruckVehicle";
            this.Size = new System.Drawing.Size(472, 312);
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableSpeeds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBucketSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Runs when the check box changes, including the assignment in LoadData when the vehicle's
        /// flag is true, so an easy-speed vehicle opens with the easy fields shown.
        /// </summary>
        private void checkBoxUseEasySpeed_CheckedChanged(object sender, EventArgs e)
        {
            // Marks the data as dirty before the layout changes.
            ControlValueChanged(sender, e);
            // Drives four labels and four editors together: empty up and flat/down, then loaded up
            // and flat/down.
            bool isEasySpeed = checkBoxUseEasySpeed.Checked;
            labelSpeedFlatAndDownEmpty.Visible = isEasySpeed;
            labelSpeedUpEmpty.Visible = isEasySpeed;

            textBoxSpeedUp.Visible = isEasySpeed;
            textBoxSpeedFlatAndDown.Visible = isEasySpeed;
            labelSpeedFlatAndDownFull.Visible = isEasySpeed;
            labelSpeedUpFull.Visible = isEasySpeed;
            textBoxSpeedUpFull.Visible = isEasySpeed;
            textBoxSpeedFlatAndDownFull.Visible = isEasySpeed;

            // The easy fields and the gradient table are never shown at the same time.
            labelSpeed.Visible = !(isEasySpeed);
            tableSpeeds.Visible = !(isEasySpeed);
        }
	}
}
