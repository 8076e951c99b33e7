/*
 * Shows one scaler vehicle's make, type, speeds and accelerations in a WinForms user control and
 * lets the user edit them. The constructor builds the controls, stores the two callbacks, sets
 * tooltips and unit labels, then loads the vehicle with values converted from metric units into
 * the current display units. Every TextChanged of an edit box goes to ControlValueChanged, which
 * reports renames and marks the data dirty. Verify checks only the make. SaveData converts the
 * boxes back and writes them into the given vehicle without checking anything itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SimDataStorage;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Spezifische Eigenschaften eines Scaler-Fahrzeugs.
    /// </summary>
    public class PropertyAllScalerVehicle : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Invoked with no arguments on every change in any of the five edit boxes, including the
        /// changes LoadData causes.
        /// </summary>
        private DirtyDelegate DirtyCallback;
        /// <summary>
        /// Receives null as its first argument and the current make text, and only for a non-empty
        /// make.
        /// </summary>
        private GraphicVehicle.NameChangeDelegate NameChangeCallback;

        private System.Windows.Forms.Panel panelLabels;
        private System.Windows.Forms.Label labelDeceleration;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private System.Windows.Forms.Panel panelTextbox;
        private C1.Win.C1Input.C1NumericEdit textBoxDeceleration;
        /// <summary>
        /// Public, unlike the other controls. The designer creates it hidden, like labelAvail, and
        /// this class attaches no handler to it.
        /// </summary>
        public System.Windows.Forms.Button buttonEditAvailability;
        private System.Windows.Forms.TextBox textBoxMake;
        private System.Windows.Forms.Label labelVehicleType;
        private System.Windows.Forms.Label labelAcc;
        private C1.Win.C1Input.C1NumericEdit textBoxAcceleration;
        private System.Windows.Forms.Label labelSpeedUp;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedUp;
        private System.Windows.Forms.Label labelSpeedFlatAndDown;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeedFlatAndDown;
        private System.Windows.Forms.Label labelAvail;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Erzeugt Eigenschaften für das übergebene Scaler-Fahrzeug
        /// </summary>
        /// <param name="veh">GraphicScalerVehicle</param>
        /// <param name="dirtyCallback">Callback, sobald sich Wert ändert.</param>
        public PropertyAllScalerVehicle(GraphicScalerVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.NameChangeDelegate nameChangeCallback)
        {
            // Für die Windows Form-Designerunterstützung ist dieser Aufruf erforderlich.
            InitializeComponent();
            // The callbacks are stored before LoadData, because filling the boxes raises
            // TextChanged and ControlValueChanged invokes them.
            this.DirtyCallback = dirtyCallback;
            this.NameChangeCallback = nameChangeCallback;
            // Init needs the controls that InitializeComponent created. It also sets the unit
            // labels before LoadData fills the boxes in those units.
            Init(toolTip);
            LoadData(veh);			// Eigenschaften übertragen
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose. On the finalizer
            // path only the base class runs.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Init(ToolTip toolTip)
        {
            // Only the first panel sharing this ToolTip registers the texts; an existing tooltip
            // on this control skips the block, and a null ToolTip leaves tooltips unset.
            if (toolTip != null && toolTip.GetToolTip(this) == "")
            {
                toolTip.SetToolTip(this, "Properties for scaler vehicle");
                toolTip.SetToolTip(textBoxMake, "The make or model for the vehicle");
                toolTip.SetToolTip(textBoxAcceleration, "Acceleration");
                toolTip.SetToolTip(textBoxDeceleration, "Deceleration");
                toolTip.SetToolTip(textBoxSpeedUp, "Maximum speed uphill");
                toolTip.SetToolTip(textBoxSpeedFlatAndDown, "Maximum speed downhill or flat");
            }
            // Labels take the unit strings from the current settings, so they must match the units
            // LoadData and SaveData convert with.
            labelSpeedFlatAndDown.Text = string.Format(DataStorageResource.Label_SpeedFlatAndDown_Text, DataStorage.Instance.Settings.SpeedUnitString);
            labelSpeedUp.Text = string.Format(DataStorageResource.Label_SpeedUp_Text, DataStorage.Instance.Settings.SpeedUnitString);
            // Acceleration and deceleration share the same acceleration unit string, matching the
            // single conversion pair used for both in LoadData and SaveData.
            labelAcc.Text = string.Format (DataStorageResource.Label_Acceleration_Text, DataStorage.Instance.Settings.AccelerationString);
            labelDeceleration.Text = string.Format(DataStorageResource.Label_Deceleration_Text, DataStorage.Instance.Settings.AccelerationString);
        }

        /// <summary>
        /// Speichert die geänderten Werte in das Fahrzeug
        /// </summary>
        /// <param name="veh">Das zu bearbeitende Fahrzeug</param>
        public void SaveData(GraphicScalerVehicle veh)
        {
            // Nothing here validates, so an empty or rejected make is written as it stands unless
            // the caller has checked Verify first.
            veh.Name = textBoxMake.Text;
            // Convert2MetersPerSecond undoes ConvertFromMetersPerSecond from LoadData, so the
            // vehicle always holds metres per second whatever unit the labels show. A null Value
            // converts to 0.
            veh.SpeedUp = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedUp.Value));
            veh.SpeedFlatAndDown = DataStorage.Instance.Settings.Convert2MetersPerSecond(Convert.ToDouble(textBoxSpeedFlatAndDown.Value));
            // This converter is the inverse of Convert2DistancePerSecond2FromMeterPerSecond2 in
            // LoadData, so the vehicle keeps metres per second squared.
            veh.Acceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxAcceleration.Value));
            veh.Deceleration = DataStorage.Instance.Settings.Convert2MeterPerSecond2FromDistancePerSecond2(Convert.ToDouble(textBoxDeceleration.Value));
        }

        /// <summary>
        /// Prüft die Eingaben
        /// </summary>
        /// <param name="Error">Fehlermeldung</param>
        /// <returns>true oder false</returns>
        public bool Verify(out string Error)
        {
            // Error collects messages and the result is false exactly when Error is non-empty.
            Error = "";
            // The four numeric boxes are not checked here. They rely only on the lower-bound
            // interval the designer gives each of them.
            if(!CHelper.Instance.CheckString(textBoxMake.Text))
            {
                 Error += "Make/model of scaler isn't valid!";
            }
            // With a single check, the result is false exactly when the make fails CheckString.
            if (Error != "") return false;
            return true;
        }

        /// <summary>
        /// Lädt die Werte in die Steuerelemente.
        /// </summary>
        /// <param name="veh">Das zu bearbeitende Element</param>
        private void LoadData(GraphicScalerVehicle veh)
        {
            // The make goes in first, so NameChangeCallback fires once with the stored name.
            textBoxMake.Text = veh.Name;
            // The type is shown in a label only. SaveData never writes it back, so it cannot be
            // changed through this control.
            labelVehicleType.Text = MineVehicle.GetTypeName(veh.Type);
            // Acceleration and deceleration are converted but not rounded, unlike the speeds.
            textBoxAcceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Acceleration);
            textBoxDeceleration.Value = DataStorage.Instance.Settings.Convert2DistancePerSecond2FromMeterPerSecond2(veh.Deceleration);
            textBoxSpeedUp.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedUp);
            textBoxSpeedFlatAndDown.Value = DataStorage.Instance.Settings.ConvertFromMetersPerSecond(veh.SpeedFlatAndDown);
        }

        /// <summary>
        /// Every TextChanged of the make box and the four numeric boxes lands here, so programmatic
        /// loads in LoadData also raise DirtyCallback; both callbacks are invoked without a null
        /// check, so the constructor must receive non-null delegates before LoadData runs.
        /// </summary>
        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // An empty make is never reported as a rename, so the last non-empty name stays shown
            // while the user clears the box; Verify then rejects it through CheckString.
            if (sender == textBoxMake && textBoxMake.Text.Length > 0)
            {
                // The make text is passed through unchanged on every keystroke, so the host sees
                // each intermediate spelling while the user types.
                NameChangeCallback.Invoke(null, textBoxMake.Text);
            }
            // Runs for every sender, including an emptied make box, so clearing the name still
            // marks the data dirty even though no rename is reported.
            DirtyCallback.Invoke();
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLabels = new System.Windows.Forms.Panel();
            this.labelAvail = new System.Windows.Forms.Label();
            this.labelSpeedFlatAndDown = new System.Windows.Forms.Label();
            this.labelSpeedUp = new System.Windows.Forms.Label();
            this.labelDeceleration = new System.Windows.Forms.Label();
            this.labelAcc = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.labelVehicleType = new System.Windows.Forms.Label();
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
            this.panelLabels.Controls.Add(this.labelType);
            this.panelLabels.Controls.Add(this.labelMake);
            this.panelLabels.Location = new System.Drawing.Point(0, 0);
            this.panelLabels.Name = "panelLabels";
            this.panelLabels.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelLabels.Size = new System.Drawing.Size(178, 298);
            this.panelLabels.TabIndex = 3;
            // 
            // labelAvail
            // 
            this.labelAvail.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAvail.Location = new System.Drawing.Point(0, 176);
            this.labelAvail.Name = "labelAvail";
            this.labelAvail.Size = new System.Drawing.Size(178, 26);
            this.labelAvail.TabIndex = 13;
            this.labelAvail.Text = "Availibility";
            this.labelAvail.Visible = false;
            // 
            // labelSpeedFlatAndDown
            // 
            this.labelSpeedFlatAndDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedFlatAndDown.Location = new System.Drawing.Point(0, 150);
            this.labelSpeedFlatAndDown.Name = "labelSpeedFlatAndDown";
            this.labelSpeedFlatAndDown.Size = new System.Drawing.Size(178, 26);
            this.labelSpeedFlatAndDown.TabIndex = 12;
            this.labelSpeedFlatAndDown.Text = "Speed Down and flat (km/h)";
            // 
            // labelSpeedUp
            // 
            this.labelSpeedUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeedUp.Location = new System.Drawing.Point(0, 124);
            this.labelSpeedUp.Name = "labelSpeedUp";
            this.labelSpeedUp.Size = new System.Drawing.Size(178, 26);
            this.labelSpeedUp.TabIndex = 11;
            this.labelSpeedUp.Text = "Speed Up (km/h)";
            // 
            // labelDeceleration
            // 
            this.labelDeceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeceleration.Location = new System.Drawing.Point(0, 98);
            this.labelDeceleration.Name = "labelDeceleration";
            this.labelDeceleration.Size = new System.Drawing.Size(178, 26);
            this.labelDeceleration.TabIndex = 7;
            this.labelDeceleration.Text = "Deceleration (m/s²)";
            // 
            // labelAcc
            // 
            this.labelAcc.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAcc.Location = new System.Drawing.Point(0, 72);
            this.labelAcc.Name = "labelAcc";
            this.labelAcc.Size = new System.Drawing.Size(178, 26);
            this.labelAcc.TabIndex = 5;
            this.labelAcc.Text = "Acceleration (m/s²)";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Location = new System.Drawing.Point(0, 46);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(178, 26);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "Type";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Location = new System.Drawing.Point(0, 21);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(178, 25);
            this.labelMake.TabIndex = 0;
            this.labelMake.Text = "Make";
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.labelVehicleType);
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
            this.panelTextbox.TabIndex = 0;
            // 
            // labelVehicleType
            // 
            this.labelVehicleType.Location = new System.Drawing.Point(0, 48);
            this.labelVehicleType.Name = "labelVehicleType";
            this.labelVehicleType.Size = new System.Drawing.Size(125, 19);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // buttonEditAvailability
            // 
            this.buttonEditAvailability.Location = new System.Drawing.Point(0, 168);
            this.buttonEditAvailability.Name = "buttonEditAvailability";
            this.buttonEditAvailability.Size = new System.Drawing.Size(77, 26);
            this.buttonEditAvailability.TabIndex = 5;
            this.buttonEditAvailability.Text = "Edit...";
            this.buttonEditAvailability.Visible = false;
            // 
            // textBoxDeceleration
            // 
            this.textBoxDeceleration.FormatType = (C1.Win.C1Input.FormatTypeEnum)5;
            this.textBoxDeceleration.Location = new System.Drawing.Point(0, 96);
            this.textBoxDeceleration.Name = "textBoxDeceleration";
            this.textBoxDeceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxDeceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxDeceleration.TabIndex = 2;
            this.textBoxDeceleration.Tag = null;
            this.textBoxDeceleration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDeceleration.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDeceleration.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxAcceleration
            // 
            this.textBoxAcceleration.FormatType = (C1.Win.C1Input.FormatTypeEnum)5;
            this.textBoxAcceleration.Location = new System.Drawing.Point(0, 72);
            this.textBoxAcceleration.Name = "textBoxAcceleration";
            this.textBoxAcceleration.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxAcceleration.Size = new System.Drawing.Size(77, 20);
            this.textBoxAcceleration.TabIndex = 1;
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
            this.textBoxSpeedUp.FormatType = (C1.Win.C1Input.FormatTypeEnum)3;
            this.textBoxSpeedUp.Location = new System.Drawing.Point(0, 120);
            this.textBoxSpeedUp.Name = "textBoxSpeedUp";
            this.textBoxSpeedUp.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxSpeedUp.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedUp.TabIndex = 3;
            this.textBoxSpeedUp.Tag = null;
            this.textBoxSpeedUp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedUp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedUp.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeedFlatAndDown
            // 
            this.textBoxSpeedFlatAndDown.FormatType = (C1.Win.C1Input.FormatTypeEnum)3;
            this.textBoxSpeedFlatAndDown.Location = new System.Drawing.Point(0, 144);
            this.textBoxSpeedFlatAndDown.Name = "textBoxSpeedFlatAndDown";
            this.textBoxSpeedFlatAndDown.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, false, true)});
            this.textBoxSpeedFlatAndDown.Size = new System.Drawing.Size(77, 20);
            this.textBoxSpeedFlatAndDown.TabIndex = 4;
            this.textBoxSpeedFlatAndDown.Tag = null;
            this.textBoxSpeedFlatAndDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeedFlatAndDown.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeedFlatAndDown.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyAllScalerVehicle
            // 
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.panelLabels);
            this.Name = "PropertyAllScalerVehicle";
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
    }
}
