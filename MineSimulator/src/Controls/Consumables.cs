/*
 * A user control that shows and edits seven per-work-hour consumption figures of a MineVehicle in
 * numeric boxes. LoadData remembers the vehicle and fills the boxes from its Consumables, or with
 * zeros when it has none. While it does this, events are switched off, so the shared TextChanged
 * handler marks the control Dirty only for later user edits. SaveData reads the boxes into a new
 * ConsumablesValues and stores it on the given vehicle, or on the remembered one when passed null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia;
using SyvoLia.Core;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;

namespace MineSimulator.Controls
{
	/// <summary>
	/// The Consumables control handles the consumables of a vehicle.
	/// </summary>
	public class Consumables : System.Windows.Forms.UserControl
	{
		private C1.Win.C1Input.C1NumericEdit textBoxVentilation;
		private C1.Win.C1Input.C1NumericEdit textBoxElectricity;
		private System.Windows.Forms.Label labelVentilation;
		private System.Windows.Forms.Label labelElectricity;
		private System.Windows.Forms.Label labelVehicleConsumptions;
        private C1.Win.C1Input.C1NumericEdit textBoxHeat;
        private System.Windows.Forms.Label labelHeat;
		private C1.Win.C1Input.C1NumericEdit textBoxDust;
		private System.Windows.Forms.Label labelDust;
		private C1.Win.C1Input.C1NumericEdit textBoxWater;
		private System.Windows.Forms.Label labelWater;
        private C1.Win.C1Input.C1NumericEdit textBoxNoise;
        private System.Windows.Forms.Label labelNoise;
        private C1.Win.C1Input.C1NumericEdit textBoxFuel;
        private System.Windows.Forms.Label labelFuel;
        /// <summary>
        /// LoadData does not clear this flag, so the caller must reset it between loads.
        /// </summary>
        public bool Dirty = false;		// Set to true if any value changes
        /// <summary>
        /// Remembered by LoadData so that SaveData can be called with a null vehicle.
        /// </summary>
        private SyvoLia.Baseclasses.MineVehicle TheVehicle;		// The vehicle reference
        /// <summary>
        /// Flag to enable events. Do not set them on during loading of data.
        /// </summary>
        private bool EnableEvents = false;	

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Leaves TheVehicle unset, so LoadData must run before SaveData is called with null.
		/// </summary>
		public Consumables()
		{
			InitializeComponent();
		}

        #region Public methods

        /// <summary>
        /// LoadData reads veh.Consumables, so veh must not be null here.
        /// </summary>
        public Consumables(SyvoLia.Baseclasses.MineVehicle veh)
        {
            InitializeComponent();
            LoadData(veh);
        }

        public bool SaveData(SyvoLia.Baseclasses.MineVehicle veh, out string error)
        {
            error = "";
            if (veh == null)
                veh = TheVehicle;


            // Each box has a double data type and a post-validation interval starting at 0, so the
            // values copied here are numbers bounded below by zero.
            SyvoLia.Baseclasses.ConsumablesValues cons = new ConsumablesValues();
            // Vehicle consumptions
            cons.DustGenerationPerWorkHour = Convert.ToDouble(textBoxDust.Value);
            cons.ElectricityConsumptionPerWorkHour = Convert.ToDouble(textBoxElectricity.Value);
            cons.FuelConsumptionPerWorkHour = Convert.ToDouble(textBoxFuel.Value);
            cons.HeatGenerationPerWorkHour = Convert.ToDouble(textBoxHeat.Value);
            cons.NoiseGenerationPerWorkHour = Convert.ToDouble(textBoxNoise.Value);
            cons.WaterConsumptionPerWorkHour = Convert.ToDouble(textBoxWater.Value);
            cons.VentilationConsumptionPerWorkHour = Convert.ToDouble(textBoxVentilation.Value);

            // When IsEmpty reports no data, the vehicle gets null instead of an object; LoadData
            // then shows that case as zeros.
            if (cons.IsEmpty)
            {
                veh.Consumables = null;
            }
            else
            {
                veh.Consumables = cons;
            }

            if (error != "")
            {
                return false;
            }
            return true;
        }

        public void LoadData(SyvoLia.Baseclasses.MineVehicle veh)
        {
            this.TheVehicle = veh;

            // Setting each Value raises TextChanged, so events stay off until all seven boxes are
            // filled; otherwise loading alone would set Dirty.
            EnableEvents = false;

            //
            // Show the consumable data
            //
            if (veh.Consumables != null)
            {
                textBoxDust.Value = veh.Consumables.DustGenerationPerWorkHour;
                textBoxElectricity.Value = veh.Consumables.ElectricityConsumptionPerWorkHour;
                textBoxFuel.Value = veh.Consumables.FuelConsumptionPerWorkHour;
                textBoxHeat.Value = veh.Consumables.HeatGenerationPerWorkHour;
                textBoxNoise.Value = veh.Consumables.NoiseGenerationPerWorkHour;
                textBoxWater.Value = veh.Consumables.WaterConsumptionPerWorkHour;
                textBoxVentilation.Value = veh.Consumables.VentilationConsumptionPerWorkHour;
            }
            else
            {
                textBoxDust.Value = 0;
                textBoxElectricity.Value = 0;
                textBoxFuel.Value = 0;
                textBoxHeat.Value = 0;
                textBoxNoise.Value = 0;
                textBoxWater.Value = 0;
                textBoxVentilation.Value = 0;
            }
            // From here on, any text change in a box sets Dirty.
            EnableEvents = true;
        }

        /// <summary>
        /// All seven numeric boxes are wired to this handler in InitializeComponent.
        /// </summary>
        private void OnControlValueChanged(object sender, System.EventArgs e)
        {
            if (EnableEvents)
                Dirty = true;
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit dispose, and never from a finalizer.
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.textBoxVentilation = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxElectricity = new C1.Win.C1Input.C1NumericEdit();
            this.labelVentilation = new System.Windows.Forms.Label();
            this.labelElectricity = new System.Windows.Forms.Label();
            this.labelVehicleConsumptions = new System.Windows.Forms.Label();
            this.textBoxHeat = new C1.Win.C1Input.C1NumericEdit();
            this.labelHeat = new System.Windows.Forms.Label();
            this.textBoxDust = new C1.Win.C1Input.C1NumericEdit();
            this.labelDust = new System.Windows.Forms.Label();
            this.textBoxWater = new C1.Win.C1Input.C1NumericEdit();
            this.labelWater = new System.Windows.Forms.Label();
            this.textBoxNoise = new C1.Win.C1Input.C1NumericEdit();
            this.labelNoise = new System.Windows.Forms.Label();
            this.textBoxFuel = new C1.Win.C1Input.C1NumericEdit();
            this.labelFuel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVentilation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxElectricity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxHeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDust)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWater)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNoise)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFuel)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxVentilation
            // 
            this.textBoxVentilation.CustomFormat = "##0";
            this.textBoxVentilation.DataType = typeof(double);
            this.textBoxVentilation.ErrorInfo.CanLoseFocus = true;
            this.textBoxVentilation.ErrorInfo.ShowErrorMessage = false;
            this.textBoxVentilation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxVentilation.Location = new System.Drawing.Point(157, 44);
            this.textBoxVentilation.Name = "textBoxVentilation";
            this.textBoxVentilation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxVentilation.Size = new System.Drawing.Size(64, 20);
            this.textBoxVentilation.TabIndex = 18;
            this.textBoxVentilation.Tag = null;
            this.textBoxVentilation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxVentilation.Value = 0;
            this.textBoxVentilation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxVentilation.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // textBoxElectricity
            // 
            this.textBoxElectricity.CustomFormat = "##0";
            this.textBoxElectricity.DataType = typeof(double);
            this.textBoxElectricity.ErrorInfo.CanLoseFocus = true;
            this.textBoxElectricity.ErrorInfo.ShowErrorMessage = false;
            this.textBoxElectricity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxElectricity.Location = new System.Drawing.Point(157, 24);
            this.textBoxElectricity.Name = "textBoxElectricity";
            this.textBoxElectricity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxElectricity.Size = new System.Drawing.Size(64, 20);
            this.textBoxElectricity.TabIndex = 17;
            this.textBoxElectricity.Tag = null;
            this.textBoxElectricity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxElectricity.Value = 0;
            this.textBoxElectricity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxElectricity.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelVentilation
            // 
            this.labelVentilation.Location = new System.Drawing.Point(3, 47);
            this.labelVentilation.Name = "labelVentilation";
            this.labelVentilation.Size = new System.Drawing.Size(157, 16);
            this.labelVentilation.TabIndex = 16;
            this.labelVentilation.Text = "Ventilation (m3/work hour):";
            // 
            // labelElectricity
            // 
            this.labelElectricity.Location = new System.Drawing.Point(3, 27);
            this.labelElectricity.Name = "labelElectricity";
            this.labelElectricity.Size = new System.Drawing.Size(157, 16);
            this.labelElectricity.TabIndex = 15;
            this.labelElectricity.Text = "Electricity (kWh/work hour):";
            // 
            // labelVehicleConsumptions
            // 
            this.labelVehicleConsumptions.Location = new System.Drawing.Point(0, 4);
            this.labelVehicleConsumptions.Name = "labelVehicleConsumptions";
            this.labelVehicleConsumptions.Size = new System.Drawing.Size(136, 16);
            this.labelVehicleConsumptions.TabIndex = 14;
            this.labelVehicleConsumptions.Text = "Vehicle consumptions";
            // 
            // textBoxHeat
            // 
            this.textBoxHeat.CustomFormat = "##0";
            this.textBoxHeat.DataType = typeof(double);
            this.textBoxHeat.ErrorInfo.CanLoseFocus = true;
            this.textBoxHeat.ErrorInfo.ShowErrorMessage = false;
            this.textBoxHeat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxHeat.Location = new System.Drawing.Point(157, 64);
            this.textBoxHeat.Name = "textBoxHeat";
            this.textBoxHeat.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxHeat.Size = new System.Drawing.Size(64, 20);
            this.textBoxHeat.TabIndex = 20;
            this.textBoxHeat.Tag = null;
            this.textBoxHeat.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxHeat.Value = 0;
            this.textBoxHeat.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxHeat.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelHeat
            // 
            this.labelHeat.Location = new System.Drawing.Point(3, 67);
            this.labelHeat.Name = "labelHeat";
            this.labelHeat.Size = new System.Drawing.Size(157, 16);
            this.labelHeat.TabIndex = 19;
            this.labelHeat.Text = "Heat (unit/work hour):";
            // 
            // textBoxDust
            // 
            this.textBoxDust.CustomFormat = "##0";
            this.textBoxDust.DataType = typeof(double);
            this.textBoxDust.ErrorInfo.CanLoseFocus = true;
            this.textBoxDust.ErrorInfo.ShowErrorMessage = false;
            this.textBoxDust.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDust.Location = new System.Drawing.Point(157, 84);
            this.textBoxDust.Name = "textBoxDust";
            this.textBoxDust.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxDust.Size = new System.Drawing.Size(64, 20);
            this.textBoxDust.TabIndex = 22;
            this.textBoxDust.Tag = null;
            this.textBoxDust.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDust.Value = 0;
            this.textBoxDust.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxDust.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelDust
            // 
            this.labelDust.Location = new System.Drawing.Point(3, 87);
            this.labelDust.Name = "labelDust";
            this.labelDust.Size = new System.Drawing.Size(157, 16);
            this.labelDust.TabIndex = 21;
            this.labelDust.Text = "Dust (unit/work hour):";
            // 
            // textBoxWater
            // 
            this.textBoxWater.CustomFormat = "##0";
            this.textBoxWater.DataType = typeof(double);
            this.textBoxWater.ErrorInfo.CanLoseFocus = true;
            this.textBoxWater.ErrorInfo.ShowErrorMessage = false;
            this.textBoxWater.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxWater.Location = new System.Drawing.Point(157, 104);
            this.textBoxWater.Name = "textBoxWater";
            this.textBoxWater.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxWater.Size = new System.Drawing.Size(64, 20);
            this.textBoxWater.TabIndex = 24;
            this.textBoxWater.Tag = null;
            this.textBoxWater.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxWater.Value = 0;
            this.textBoxWater.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxWater.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelWater
            // 
            this.labelWater.Location = new System.Drawing.Point(3, 107);
            this.labelWater.Name = "labelWater";
            this.labelWater.Size = new System.Drawing.Size(157, 16);
            this.labelWater.TabIndex = 23;
            this.labelWater.Text = "Water (l/work hour):";
            // 
            // textBoxNoise
            // 
            this.textBoxNoise.CustomFormat = "##0";
            this.textBoxNoise.DataType = typeof(double);
            this.textBoxNoise.ErrorInfo.CanLoseFocus = true;
            this.textBoxNoise.ErrorInfo.ShowErrorMessage = false;
            this.textBoxNoise.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxNoise.Location = new System.Drawing.Point(157, 124);
            this.textBoxNoise.Name = "textBoxNoise";
            this.textBoxNoise.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxNoise.Size = new System.Drawing.Size(64, 20);
            this.textBoxNoise.TabIndex = 26;
            this.textBoxNoise.Tag = null;
            this.textBoxNoise.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxNoise.Value = 0;
            this.textBoxNoise.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxNoise.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelNoise
            // 
            this.labelNoise.Location = new System.Drawing.Point(3, 127);
            this.labelNoise.Name = "labelNoise";
            this.labelNoise.Size = new System.Drawing.Size(157, 16);
            this.labelNoise.TabIndex = 25;
            this.labelNoise.Text = "Noise (unit/work hour):";
            // 
            // textBoxFuel
            // 
            this.textBoxFuel.CustomFormat = "##0";
            this.textBoxFuel.DataType = typeof(double);
            this.textBoxFuel.ErrorInfo.CanLoseFocus = true;
            this.textBoxFuel.ErrorInfo.ShowErrorMessage = false;
            this.textBoxFuel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFuel.Location = new System.Drawing.Point(157, 144);
            this.textBoxFuel.Name = "textBoxFuel";
            this.textBoxFuel.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0, null, true, true)});
            this.textBoxFuel.Size = new System.Drawing.Size(64, 20);
            this.textBoxFuel.TabIndex = 28;
            this.textBoxFuel.Tag = null;
            this.textBoxFuel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxFuel.Value = 0;
            this.textBoxFuel.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxFuel.TextChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // labelFuel
            // 
            this.labelFuel.Location = new System.Drawing.Point(3, 147);
            this.labelFuel.Name = "labelFuel";
            this.labelFuel.Size = new System.Drawing.Size(157, 16);
            this.labelFuel.TabIndex = 27;
            this.labelFuel.Text = "Fuel (l/work hour):";
            // 
            // Consumables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxFuel);
            this.Controls.Add(this.labelFuel);
            this.Controls.Add(this.textBoxNoise);
            this.Controls.Add(this.labelNoise);
            this.Controls.Add(this.textBoxWater);
            this.Controls.Add(this.labelWater);
            this.Controls.Add(this.textBoxDust);
            this.Controls.Add(this.labelDust);
            this.Controls.Add(this.textBoxHeat);
            this.Controls.Add(this.labelHeat);
            this.Controls.Add(this.textBoxVentilation);
            this.Controls.Add(this.textBoxElectricity);
            this.Controls.Add(this.labelVentilation);
            this.Controls.Add(this.labelElectricity);
            this.Controls.Add(this.labelVehicleConsumptions);
            this.Name = "Consumables";
            this.Size = new System.Drawing.Size(232, 171);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxVentilation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxElectricity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxHeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDust)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWater)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNoise)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxFuel)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
