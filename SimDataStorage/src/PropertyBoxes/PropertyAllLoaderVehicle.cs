/*
 * Edits a loader vehicle in a Windows Forms property panel. The constructor builds the controls,
 * sets unit-aware labels, tooltips and grid headers, then copies the vehicle's values in,
 * converting from SI units to the display units in DataStorage settings. User edits go through
 * ControlValueChanged, which reports a dirty state and renames through the two callbacks. Verify
 * checks the make, and SaveData converts the control values back to SI and writes them onto the
 * vehicle kept since LoadData. The easy-speed checkbox switches between four single-value speed
 * fields and the per-gradient speed table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using SyvoLia.Baseclasses;
using SimCore;

namespace SimDataStorage.PropertyBoxes
{
	public class PropertyAllLoaderVehicle : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Invoked with no arguments on every control change, including changes made while LoadData
        /// fills the controls.
        /// </summary>
        private DirtyDelegate	DirtyCallback;
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;
        /// <summary>
        /// Assigned in LoadData, which the constructor calls, so SaveData writes to the vehicle
        /// passed at construction.
        /// </summary>
        private GraphicLoaderVehicle theVehicle;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Panel panelLabels;
        private System.Windows.Forms.Panel panelTextbox;
        private System.Windows.Forms.Label labelMake;
        private System.Windows.Forms.TextBox textBoxMake;
        private NETFlexGrid.NETFlexGrid tableSpeeds;
        public System.Windows.Forms.Button buttonEditAvailability;
        private System.Windows.Forms.Label labelVehicleType;
        private System.Windows.Forms.Label labelBucketSize;
        private C1.Win.C1Input.C1NumericEdit textBoxBucketSize;
        private System.Windows.Forms.Label labelAcc;
        private System.Windows.Forms.Label labelDeceleration;
        private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
        private System.Windows.Forms.Label labelSpeed;
        private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUpEmpty;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDownEmpty;
        private System.Windows.Forms.CheckBox checkBoxUseEasySpeed;
        private System.Windows.Forms.Label labelSpeedFlatAndDownEmpty;
        private System.Windows.Forms.Label labelSpeedUpEmpty;
        private System.Windows.Forms.Label labelUseEasySpeed;
        private System.Windows.Forms.Label labelAvail;
        private System.Windows.Forms.Label labelSpeedFlatAndDownFull;
        private System.Windows.Forms.Label labelSpeedUpFull;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUpFull;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDownFull;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Both callbacks are assigned before LoadData. Filling the controls raises TextChanged,
        /// which calls DirtyCallback and NameChangeCallback, so they must not be null by then.
        /// </summary>
        public PropertyAllLoaderVehicle(GraphicLoaderVehicle veh,DirtyDelegate dirtyCallback,ToolTip toolTip,GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            // Must come first, because Init and LoadData write to labels, grid cells and edits
            // that this call creates.
            this.InitializeComponent();
            this.DirtyCallback = dirtyCallback;
            this.NameChangeCallback = nameChangeCallback;
            this.Init(toolTip);
            this.LoadData(veh);
        }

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

		
        private void Init(ToolTip toolTip)
		{
			// Tooltips are set only if this control has none yet, so repeated setup does not
			// overwrite them.
			if(toolTip!=null && toolTip.GetToolTip(this) == "")
			{
				toolTip.SetToolTip(this,"Properties for loader vehicle");
				toolTip.SetToolTip(this.textBoxMake,"The make or model for the vehicle");
				toolTip.SetToolTip(this.textBoxBucketSize,"The size of the box");
				toolTip.SetToolTip(this.textBoxAcceleration,"Acceleration");
				toolTip.SetToolTip(this.textBoxDeceleration,"Deceleration");
				toolTip.SetToolTip(this.checkBoxUseEasySpeed,"Check this to enter easy speed settings");
				toolTip.SetToolTip(this.tableSpeeds,"The speeds for different uphill gradients,both for loaded and empty.");
				toolTip.SetToolTip(this.textBoxSpeedUpEmpty,"Maximum speed uphill");
				toolTip.SetToolTip(this.textBoxSpeedFlatAndDownEmpty,"Maximum speed downhill or flat");			
			}
			// These texts replace the designer defaults such as "Speeds (km/h)", so the labels
			// show the units currently chosen in settings.
			this.labelBucketSize.Text				= string.Format(DataStorageResource.Label_BucketSize_Text,DataStorage.Instance.Settings.SmallWeightString);
			this.labelSpeed.Text					= string.Format(DataStorageResource.Label_Speed_Text,DataStorage.Instance.Settings.SpeedUnitString);
			this.labelAcc.Text						= string.Format(DataStorageResource.Label_Acceleration_Text,DataStorage.Instance.Settings.AccelerationString);
			this.labelDeceleration.Text				= string.Format(DataStorageResource.Label_Deceleration_Text,DataStorage.Instance.Settings.AccelerationString);
			this.labelSpeedFlatAndDownEmpty.Text	= string.Format(DataStorageResource.Label_SpeedFlatAndDownEmpty,DataStorage.Instance.Settings.SpeedUnitString);
			this.labelSpeedUpEmpty.Text				= string.Format(DataStorageResource.Label_SpeedUpEmpty,DataStorage.Instance.Settings.SpeedUnitString);
			this.labelSpeedFlatAndDownFull.Text		= string.Format(DataStorageResource.Label_SpeedFlatAndDownFull,DataStorage.Instance.Settings.SpeedUnitString);
			this.labelSpeedUpFull.Text				= string.Format(DataStorageResource.Label_SpeedUpFull,DataStorage.Instance.Settings.SpeedUnitString);

			// Row 0 and column 0 are the fixed header cells. LoadData and GetSpeeds offset by
			// Rows.Fixed and Cols.Fixed, so speed data starts at cell [1,1].
			this.tableSpeeds[0,0]	= "Gradient (%)";
			this.tableSpeeds[0,1]	= "Empty";
			this.tableSpeeds[0,2]	= "Loaded";

			// Each row label gives the gradient in percent and as a ratio of 1 to 100/percent. For
			// example, 4% is 1:25 and 12% is about 1:8.3.
			this.tableSpeeds[1,0]	= "0";
			this.tableSpeeds[2,0]	= "2 (1:50)";
			this.tableSpeeds[3,0]	= "4 (1:25)";
			this.tableSpeeds[4,0]	= "8 (1:12.5)";
			this.tableSpeeds[5,0]	= "12 (1:8.3)";
			this.tableSpeeds[6,0]	= "14 (1:7.1)";
			this.tableSpeeds[7,0]	= "16 (1:6.3)";
			this.tableSpeeds[8,0]	= "18 (1:5.6)";
			this.tableSpeeds[9,0]	= "20 (1:5)";
			this.tableSpeeds[10,0]	= "25 (1:4)";

			this.tableSpeeds.Cols[0].TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
			this.tableSpeeds.OnRowColChanged();
		}


		/// <summary>
		/// Reads the grid into a 10 x 2 array in m/s: rows follow the ten gradient rows, column 0
		/// is empty and column 1 is loaded. The size assumes exactly one fixed row and one fixed
		/// column. The designer sets 11 rows and 3 columns, giving 11-1 by 3-1.
		/// </summary>
		public double[,] GetSpeeds()
		{
			double [,] speeds = new double[tableSpeeds.Rows.Count-1,tableSpeeds.Cols.Count-1];
			for (int r=0;r<speeds.GetLength(0);r++)
			{
				for (int c=0;c<speeds.GetLength(1);c++)
				if(tableSpeeds[tableSpeeds.Rows.Fixed + r,tableSpeeds.Cols.Fixed + c]!=null)
				{
					speeds[r,c] = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(tableSpeeds[tableSpeeds.Rows.Fixed + r,tableSpeeds.Cols.Fixed + c]));
				}
				else
				{
					speeds[r,c] = 0;
				}
			}
			return speeds;
		}


		public void SaveData()
		{
			// This sets the control's own Name, not the vehicle's. The vehicle is renamed through
			// NameChangeCallback as the user types.
			this.Name													= this.textBoxMake.Text;
			double	[,]speeds =			GetSpeeds();
			// The array is already in m/s, because GetSpeeds converts every cell.
			theVehicle.SetSpeeds(speeds);

			theVehicle.Acceleration										= DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(this.textBoxAcceleration.Value));
			theVehicle.Deceleration										= DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(this.textBoxDeceleration.Value));
			// The cast truncates the kilogram value: 1234.7 kg is stored as 1234.
			theVehicle.TrammingCapacity									= (int)DataStorage.Instance.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(this.textBoxBucketSize.Value));
			// Both the table and the easy speeds are written whatever the checkbox says, so the
			// vehicle keeps both sets.
			theVehicle.UseEasySpeed										= this.checkBoxUseEasySpeed.Checked;
			// The "Empty" fields map to SpeedUp and SpeedFlatAndDown, and the "Full" fields map to
			// the Loaded properties.
			theVehicle.SpeedUp											= DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedUpEmpty.Value));
			theVehicle.SpeedFlatAndDown									= DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedFlatAndDownEmpty.Value));
			theVehicle.SpeedUpLoaded									= DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedUpFull.Value));
			theVehicle.SpeedFlatAndDownLoaded							= DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(this.textBoxSpeedFlatAndDownFull.Value));
		}


        public bool Verify(out String Error)
        {
            // Errors are appended to one string. Any text in it means the check failed.
            Error = "";
            // Only the make is checked. The numeric edits carry their own post-validation
            // intervals from the designer.
            if (!CHelper.Instance.CheckString(this.textBoxMake.Text))
            {
                Error = Error + "Make/model of loader isn't valid!";
            }
            if (Error != "") return false;
            return true;
        }


		private void LoadData(GraphicLoaderVehicle veh)
		{
			// Kept so SaveData later writes back to this same object.
			theVehicle							= veh;
			// This raises TextChanged, so loading alone reports the data dirty and passes the
			// vehicle's own name to NameChangeCallback.
			this.textBoxMake.Text				= veh.Name;
			// Read-only display; SaveData does not write the type back.
			this.labelVehicleType.Text			= MineVehicle.GetTypeName(veh.Type);
			this.textBoxAcceleration.Value		= DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
			this.textBoxDeceleration.Value		= DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
			this.textBoxBucketSize.Value		= DataStorage.Instance.Settings.Convert2SmallWeightFromKilos(veh.TrammingCapacity);
			// CheckedChanged fires only when this value differs from the current one. When the
			// vehicle value is false, the designer layout stays as it is: easy fields hidden and
			// the table shown.
			this.checkBoxUseEasySpeed.Checked	= veh.UseEasySpeed;		
			this.textBoxSpeedUpEmpty.Value		= DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);		
			this.textBoxSpeedFlatAndDownEmpty.Value=DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);												
			this.textBoxSpeedUpFull.Value		= DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUpLoaded);		
			this.textBoxSpeedFlatAndDownFull.Value=DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDownLoaded);												
			
			//speeds
			double	[,]speeds			= veh.GetSpeeds();

			// The loop bounds come from the vehicle's array, not from the grid. A round trip
			// through GetSpeeds returns the same values only if that array matches the grid's 10
			// by 2 data area.
			for (int r=0;r<speeds.GetLength(0);r++)
			{
				for (int c=0;c<speeds.GetLength(1);c++)
				{
					tableSpeeds[tableSpeeds.Rows.Fixed + r, tableSpeeds.Cols.Fixed + c]=DataStorage.Instance.Settings.ConvertFromMetersPerSecond(speeds[r,c]);
				}
			}
		}

        #region User events

        /// <summary>
        /// Every edit marks the data dirty. A rename is reported only for a non-empty make, so
        /// clearing the box keeps the last name.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Reference comparison, so only the make box can trigger a rename. The grid handler
            // passes null and the checkbox passes itself.
            if (sender == textBoxMake)
            {
                if (this.textBoxMake!=null && this.textBoxMake.Text.Length>0) 
                    this.NameChangeCallback(null, this.textBoxMake.Text);
            }
            // Runs for every sender, including null from a grid edit.
            DirtyCallback();
        }

		#endregion

		/// <summary>
		/// Wired to AfterEdit in InitializeComponent, so it reacts to committed cell edits, not to
		/// cell writes made in code.
		/// </summary>
		private void tableSpeeds_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			// The sender is null here, so a grid edit never triggers a rename.
			ControlValueChanged(null, null);
		}

		/// <summary>
		/// Easy mode shows the four up and flat/down fields and hides the speed table and its
		/// label. Turning it off does the reverse.
		/// </summary>
		private void checkBoxUseEasySpeed_CheckedChanged(object sender, System.EventArgs e)
		{
			// Passing the checkbox as sender marks the data dirty without a rename.
			ControlValueChanged(sender, e);

			bool isEasySpeeds = this.checkBoxUseEasySpeed.Checked;
			
			this.labelSpeedFlatAndDownEmpty.Visible = isEasySpeeds;
			this.labelSpeedUpEmpty.Visible = isEasySpeeds;
			this.textBoxSpeedUpEmpty.Visible = isEasySpeeds;
			this.textBoxSpeedFlatAndDownEmpty.Visible = isEasySpeeds;
			this.labelSpeedFlatAndDownFull.Visible = isEasySpeeds;
			this.labelSpeedUpFull.Visible = isEasySpeeds;
			this.textBoxSpeedUpFull.Visible = isEasySpeeds;
			this.textBoxSpeedFlatAndDownFull.Visible = isEasySpeeds;

			// Only the table and its heading are hidden. The labels and fields for acceleration,
			// deceleration and bucket size stay visible in both modes.
			this.labelSpeed.Visible = !isEasySpeeds;
			this.tableSpeeds.Visible = !isEasySpeeds;
		}

		#region Component Designer generated code

		/// <summary>
		/// Builds two side-by-side panels: labels on the left and inputs on the right. Labels
		/// docked to the top are stacked in reverse order of adding, so labelMake, added last, sits
		/// first under the 21-pixel top padding. The easy-speed labels and fields, the availability
		/// label and its button start hidden. The grid gets 11 rows, and every numeric edit, the
		/// make box, the checkbox and the grid are wired to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyAllLoaderVehicle));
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
			this.textBoxSpeedUpFull = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxSpeedFlatAndDownFull = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxUseEasySpeed = new System.Windows.Forms.CheckBox();
			this.textBoxSpeedUpEmpty = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxSpeedFlatAndDownEmpty = new C1.Win.C1Input.C1NumericEdit();
			this.labelVehicleType = new System.Windows.Forms.Label();
			this.buttonEditAvailability = new System.Windows.Forms.Button();
			this.textBoxDeceleration = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxAcceleration = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxMake = new System.Windows.Forms.TextBox();
			this.tableSpeeds = new NETFlexGrid.NETFlexGrid();
			this.textBoxBucketSize = new C1.Win.C1Input.C1NumericEdit();
			this.panelLabels.SuspendLayout();
			this.panelTextbox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpEmpty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownEmpty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tableSpeeds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBucketSize)).BeginInit();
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
			this.panelLabels.Size = new System.Drawing.Size(155, 304);
			this.panelLabels.TabIndex = 3;
			// 
			// labelAvail
			// 
			this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelAvail.Location = new System.Drawing.Point(0, 280);
			this.labelAvail.Name = "labelAvail";
			this.labelAvail.Size = new System.Drawing.Size(155, 26);
			this.labelAvail.TabIndex = 27;
			this.labelAvail.Text = "Availibility";
			this.labelAvail.Visible = false;
			// 
			// labelSpeedFlatAndDownFull
			// 
			this.labelSpeedFlatAndDownFull.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedFlatAndDownFull.Location = new System.Drawing.Point(0, 254);
			this.labelSpeedFlatAndDownFull.Name = "labelSpeedFlatAndDownFull";
			this.labelSpeedFlatAndDownFull.Size = new System.Drawing.Size(155, 26);
			this.labelSpeedFlatAndDownFull.TabIndex = 26;
			this.labelSpeedFlatAndDownFull.Text = "Speed down/flat full (km/h)";
			this.labelSpeedFlatAndDownFull.Visible = false;
			// 
			// labelSpeedUpFull
			// 
			this.labelSpeedUpFull.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedUpFull.Location = new System.Drawing.Point(0, 228);
			this.labelSpeedUpFull.Name = "labelSpeedUpFull";
			this.labelSpeedUpFull.Size = new System.Drawing.Size(155, 26);
			this.labelSpeedUpFull.TabIndex = 25;
			this.labelSpeedUpFull.Text = "Speed up full (km/h)";
			this.labelSpeedUpFull.Visible = false;
			// 
			// labelSpeedFlatAndDownEmpty
			// 
			this.labelSpeedFlatAndDownEmpty.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedFlatAndDownEmpty.Location = new System.Drawing.Point(0, 202);
			this.labelSpeedFlatAndDownEmpty.Name = "labelSpeedFlatAndDownEmpty";
			this.labelSpeedFlatAndDownEmpty.Size = new System.Drawing.Size(155, 26);
			this.labelSpeedFlatAndDownEmpty.TabIndex = 23;
			this.labelSpeedFlatAndDownEmpty.Text = "Speed down/flat empty (km/h)";
			this.labelSpeedFlatAndDownEmpty.Visible = false;
			// 
			// labelSpeedUpEmpty
			// 
			this.labelSpeedUpEmpty.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSpeedUpEmpty.Location = new System.Drawing.Point(0, 176);
			this.labelSpeedUpEmpty.Name = "labelSpeedUpEmpty";
			this.labelSpeedUpEmpty.Size = new System.Drawing.Size(155, 26);
			this.labelSpeedUpEmpty.TabIndex = 22;
			this.labelSpeedUpEmpty.Text = "Speed up empty (km/h)";
			this.labelSpeedUpEmpty.Visible = false;
			// 
			// labelUseEasySpeed
			// 
			this.labelUseEasySpeed.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelUseEasySpeed.Location = new System.Drawing.Point(0, 150);
			this.labelUseEasySpeed.Name = "labelUseEasySpeed";
			this.labelUseEasySpeed.Size = new System.Drawing.Size(155, 26);
			this.labelUseEasySpeed.TabIndex = 21;
			this.labelUseEasySpeed.Text = "Use easy speeds";
			// 
			// labelDeceleration
			// 
			this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDeceleration.Location = new System.Drawing.Point(0, 124);
			this.labelDeceleration.Name = "labelDeceleration";
			this.labelDeceleration.Size = new System.Drawing.Size(155, 26);
			this.labelDeceleration.TabIndex = 16;
			this.labelDeceleration.Text = "Deceleration (m/s²)";
			// 
			// labelAcc
			// 
			this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelAcc.Location = new System.Drawing.Point(0, 98);
			this.labelAcc.Name = "labelAcc";
			this.labelAcc.Size = new System.Drawing.Size(155, 26);
			this.labelAcc.TabIndex = 15;
			this.labelAcc.Text = "Acceleration (m/s²)";
			// 
			// labelBucketSize
			// 
			this.labelBucketSize.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelBucketSize.Location = new System.Drawing.Point(0, 72);
			this.labelBucketSize.Name = "labelBucketSize";
			this.labelBucketSize.Size = new System.Drawing.Size(155, 26);
			this.labelBucketSize.TabIndex = 4;
			this.labelBucketSize.Text = "Bucket Size (m²)";
			// 
			// labelType
			// 
			this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelType.Location = new System.Drawing.Point(0, 46);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(155, 26);
			this.labelType.TabIndex = 2;
			this.labelType.Text = "Type";
			// 
			// labelMake
			// 
			this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelMake.Location = new System.Drawing.Point(0, 21);
			this.labelMake.Name = "labelMake";
			this.labelMake.Size = new System.Drawing.Size(155, 25);
			this.labelMake.TabIndex = 0;
			this.labelMake.Text = "Make";
			// 
			// labelSpeed
			// 
			this.labelSpeed.Location = new System.Drawing.Point(105, 25);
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
			this.panelTextbox.Controls.Add(this.textBoxSpeedUpEmpty);
			this.panelTextbox.Controls.Add(this.textBoxSpeedFlatAndDownEmpty);
			this.panelTextbox.Controls.Add(this.labelVehicleType);
			this.panelTextbox.Controls.Add(this.buttonEditAvailability);
			this.panelTextbox.Controls.Add(this.textBoxDeceleration);
			this.panelTextbox.Controls.Add(this.textBoxAcceleration);
			this.panelTextbox.Controls.Add(this.textBoxMake);
			this.panelTextbox.Controls.Add(this.tableSpeeds);
			this.panelTextbox.Controls.Add(this.textBoxBucketSize);
			this.panelTextbox.Controls.Add(this.labelSpeed);
			this.panelTextbox.Location = new System.Drawing.Point(158, 0);
			this.panelTextbox.Name = "panelTextbox";
			this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
			this.panelTextbox.Size = new System.Drawing.Size(301, 304);
			this.panelTextbox.TabIndex = 4;
			// 
			// textBoxSpeedUpFull
			// 
			this.textBoxSpeedUpFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedUpFull.Location = new System.Drawing.Point(3, 225);
			this.textBoxSpeedUpFull.Name = "textBoxSpeedUpFull";
			this.textBoxSpeedUpFull.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxSpeedUpFull.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedUpFull.TabIndex = 16;
			this.textBoxSpeedUpFull.Tag = null;
			this.textBoxSpeedUpFull.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedUpFull.Visible = false;
			this.textBoxSpeedUpFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedUpFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxSpeedFlatAndDownFull
			// 
			this.textBoxSpeedFlatAndDownFull.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedFlatAndDownFull.Location = new System.Drawing.Point(3, 251);
			this.textBoxSpeedFlatAndDownFull.Name = "textBoxSpeedFlatAndDownFull";
			this.textBoxSpeedFlatAndDownFull.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxSpeedFlatAndDownFull.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedFlatAndDownFull.TabIndex = 17;
			this.textBoxSpeedFlatAndDownFull.Tag = null;
			this.textBoxSpeedFlatAndDownFull.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedFlatAndDownFull.Visible = false;
			this.textBoxSpeedFlatAndDownFull.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedFlatAndDownFull.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxUseEasySpeed
			// 
			this.checkBoxUseEasySpeed.Location = new System.Drawing.Point(3, 144);
			this.checkBoxUseEasySpeed.Name = "checkBoxUseEasySpeed";
			this.checkBoxUseEasySpeed.Size = new System.Drawing.Size(24, 24);
			this.checkBoxUseEasySpeed.TabIndex = 4;
			this.checkBoxUseEasySpeed.CheckedChanged += new System.EventHandler(this.checkBoxUseEasySpeed_CheckedChanged);
			// 
			// textBoxSpeedUpEmpty
			// 
			this.textBoxSpeedUpEmpty.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedUpEmpty.Location = new System.Drawing.Point(3, 173);
			this.textBoxSpeedUpEmpty.Name = "textBoxSpeedUpEmpty";
			this.textBoxSpeedUpEmpty.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxSpeedUpEmpty.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedUpEmpty.TabIndex = 5;
			this.textBoxSpeedUpEmpty.Tag = null;
			this.textBoxSpeedUpEmpty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedUpEmpty.Visible = false;
			this.textBoxSpeedUpEmpty.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedUpEmpty.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxSpeedFlatAndDownEmpty
			// 
			this.textBoxSpeedFlatAndDownEmpty.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
			this.textBoxSpeedFlatAndDownEmpty.Location = new System.Drawing.Point(3, 199);
			this.textBoxSpeedFlatAndDownEmpty.Name = "textBoxSpeedFlatAndDownEmpty";
			this.textBoxSpeedFlatAndDownEmpty.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxSpeedFlatAndDownEmpty.Size = new System.Drawing.Size(77, 20);
			this.textBoxSpeedFlatAndDownEmpty.TabIndex = 6;
			this.textBoxSpeedFlatAndDownEmpty.Tag = null;
			this.textBoxSpeedFlatAndDownEmpty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSpeedFlatAndDownEmpty.Visible = false;
			this.textBoxSpeedFlatAndDownEmpty.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxSpeedFlatAndDownEmpty.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelVehicleType
			// 
			this.labelVehicleType.Location = new System.Drawing.Point(3, 48);
			this.labelVehicleType.Name = "labelVehicleType";
			this.labelVehicleType.Size = new System.Drawing.Size(96, 19);
			this.labelVehicleType.TabIndex = 12;
			this.labelVehicleType.Text = "Type";
			// 
			// buttonEditAvailability
			// 
			this.buttonEditAvailability.Location = new System.Drawing.Point(3, 275);
			this.buttonEditAvailability.Name = "buttonEditAvailability";
			this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
			this.buttonEditAvailability.TabIndex = 7;
			this.buttonEditAvailability.Text = "Edit...";
			this.buttonEditAvailability.Visible = false;
			// 
			// textBoxDeceleration
			// 
			this.textBoxDeceleration.FormatType = C1.Win.C1Input.FormatTypeEnum.FixedPoint;
			this.textBoxDeceleration.Location = new System.Drawing.Point(3, 120);
			this.textBoxDeceleration.Name = "textBoxDeceleration";
			this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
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
			this.textBoxAcceleration.Location = new System.Drawing.Point(3, 96);
			this.textBoxAcceleration.Name = "textBoxAcceleration";
			this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
			this.textBoxAcceleration.TabIndex = 2;
			this.textBoxAcceleration.Tag = null;
			this.textBoxAcceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAcceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAcceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxMake
			// 
			this.textBoxMake.Location = new System.Drawing.Point(3, 22);
			this.textBoxMake.Name = "textBoxMake";
			this.textBoxMake.Size = new System.Drawing.Size(96, 20);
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
			this.tableSpeeds.ColumnInfo = "3,1,0,0,0,90,Columns:0{Width:80;}\t1{Width:52;}\t2{Width:52;}\t";
			this.tableSpeeds.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.tableSpeeds.ListenCopyEvents = true;
			this.tableSpeeds.Location = new System.Drawing.Point(108, 60);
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
			this.textBoxBucketSize.Location = new System.Drawing.Point(3, 72);
			this.textBoxBucketSize.Name = "textBoxBucketSize";
			this.textBoxBucketSize.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
				new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxBucketSize.Size = new System.Drawing.Size(77, 20);
			this.textBoxBucketSize.TabIndex = 1;
			this.textBoxBucketSize.Tag = null;
			this.textBoxBucketSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxBucketSize.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxBucketSize.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// PropertyAllLoaderVehicle
			// 
			this.Controls.Add(this.panelTextbox);
			this.Controls.Add(this.panelLabels);
			this.Name = "PropertyAllLoaderVehicle";
			this.Size = new System.Drawing.Size(461, 312);
			this.panelLabels.ResumeLayout(false);
			this.panelTextbox.ResumeLayout(false);
			this.panelTextbox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpFull)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownFull)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedUpEmpty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSpeedFlatAndDownEmpty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDeceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAcceleration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tableSpeeds)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBucketSize)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
