/*
 * Edits the drill-rig-specific part of a vehicle's properties on top of the base vehicle panel,
 * adding a boom-length label and a distribution control for advance length. PrintData loads the
 * vehicle's advance length into that control. SaveData first saves the base fields and then has
 * the control save itself, and Dirty reports a change from either side. Init sets the tooltips and
 * writes the model's small-distance unit into the label text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using MineSimulator.Controls;
using SyvoLia;
using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
/// <summary>
/// Property fields for drill rig vehicles.
/// </summary>
public class PropertyVehicleDefinitionDrillrig : MineSimulator.Vehicle_Property_controls.PropertyVehicleDefinitionBase
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelLabelVehicleSpecific;
    private System.Windows.Forms.Panel panelValuesVehicleSpecific;
    private System.Windows.Forms.Label labelBoomLength;

    private DistributionControl advanceLengthControl;

    public PropertyVehicleDefinitionDrillrig()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The base constructor receives the vehicle, model data and name-change callback before
    /// InitializeComponent creates this panel's own controls.
    /// </summary>
    public PropertyVehicleDefinitionDrillrig(MineVehicle veh, ModelDataHolder modelData, ModelDataHolder.VehicleChangedNameDelegate nameChangeCallback)
        : base(veh, modelData, nameChangeCallback)
    {
        InitializeComponent();
    }

    public override void SaveData(MineVehicle veh)
    {
        base.SaveData(veh);
        // The cast throws if veh is not a DrillrigVehicle.
        DrillrigVehicle vehicle = (DrillrigVehicle)veh;
        // Save the distribution
        string error;
        // The distribution is saved through the control that loaded it in PrintData, not through
        // the vehicle argument.
        advanceLengthControl.SaveData(out error);
        if (!string.IsNullOrEmpty(error))
        {
            // A save error is only shown as a warning, and the base fields have already been saved
            // by this point.
            MessageBox.Show(this, error, "Advance length", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    protected override void Init()
    {
        base.Init();

        // Labels
        if (toolTip != null && toolTip.GetToolTip(this) == "")
        {
            // Because of the check on this panel's own tooltip, both tooltips are set only while
            // the panel has none.
            toolTip.SetToolTip(this, "Properties for drill rig vehicle");
            toolTip.SetToolTip(advanceLengthControl, "The average advance length this vehicle creates");
        }
        // Without model data the label keeps its designer text.
        if (ModelData != null)
        {
            labelBoomLength.Text = string.Format(MineSim.Label_BoomLength_Text,
                ModelData.Settings.SmallDistanceUnitString);
        }
    }

    protected override void PrintData()
    {
        base.PrintData();

        DrillrigVehicle vehicle = (DrillrigVehicle)TheVehicle;
        // The control shows values in the model's small-distance unit, using this factor from
        // metric metres. With a factor of 1, 4 m shows as 4.
        advanceLengthControl.LoadData(vehicle.AdvanceLength, ModelData,
            ModelData.Settings.FactorMetricMeterToSmallDistance, "Advance length", null);
    }

    public override bool Dirty
    {
        get
        {
            // The panel counts as changed if either the base fields or the distribution changed.
            // The distribution tracks its own Dirty state because it raises no ControlValueChanged
            // here.
            return base.Dirty || advanceLengthControl.Dirty;
        }
    }

    protected override void ControlValueChanged(object sender, EventArgs e)
    {
        base.ControlValueChanged(sender, e);
    }

    protected override void Dispose(bool disposing)
    {
        // The designer container is disposed only on an explicit dispose, before the base class
        // releases its own resources.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.panelLabelVehicleSpecific = new System.Windows.Forms.Panel();
            this.labelBoomLength = new System.Windows.Forms.Label();
            this.panelValuesVehicleSpecific = new System.Windows.Forms.Panel();
            this.advanceLengthControl = new MineSimulator.Controls.DistributionControl();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            this.panelLabelVehicleSpecific.SuspendLayout();
            this.panelValuesVehicleSpecific.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLabelsSpeedBasic
            // 
            this.panelLabelsSpeedBasic.Location = new System.Drawing.Point(0, 138);
            // 
            // panelValuesSpeedsBasic
            // 
            this.panelValuesSpeedsBasic.Location = new System.Drawing.Point(0, 138);
            this.panelValuesSpeedsBasic.Size = new System.Drawing.Size(237, 104);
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
            this.panelTextbox.Size = new System.Drawing.Size(237, 312);
            this.panelTextbox.Controls.SetChildIndex(this.panelValuesVehicleSpecific, 0);
            this.panelTextbox.Controls.SetChildIndex(this.panelValuesSpeedsBasic, 0);
            // 
            // panelLabelVehicleSpecific
            // 
            this.panelLabelVehicleSpecific.Controls.Add(this.labelBoomLength);
            this.panelLabelVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelLabelVehicleSpecific.Name = "panelLabelVehicleSpecific";
            this.panelLabelVehicleSpecific.Size = new System.Drawing.Size(168, 67);
            this.panelLabelVehicleSpecific.TabIndex = 5;
            // 
            // labelBoomLength
            // 
            this.labelBoomLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBoomLength.Location = new System.Drawing.Point(0, 0);
            this.labelBoomLength.Name = "labelBoomLength";
            this.labelBoomLength.Size = new System.Drawing.Size(168, 26);
            this.labelBoomLength.TabIndex = 16;
            this.labelBoomLength.Text = "Advance length (m)";
            this.labelBoomLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesVehicleSpecific
            // 
            this.panelValuesVehicleSpecific.Controls.Add(this.advanceLengthControl);
            this.panelValuesVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelValuesVehicleSpecific.Name = "panelValuesVehicleSpecific";
            this.panelValuesVehicleSpecific.Size = new System.Drawing.Size(237, 67);
            this.panelValuesVehicleSpecific.TabIndex = 5;
            // 
            // advanceLengthControl
            // 
            this.advanceLengthControl.Distribution = null;
            this.advanceLengthControl.Location = new System.Drawing.Point(4, 0);
            this.advanceLengthControl.Name = "advanceLengthControl";
            this.advanceLengthControl.Size = new System.Drawing.Size(230, 62);
            this.advanceLengthControl.TabIndex = 11;
            this.advanceLengthControl.Title = "Advance length (m):";
            // 
            // PropertyVehicleDefinitionDrillrig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PropertyVehicleDefinitionDrillrig";
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelLabelVehicleSpecific.ResumeLayout(false);
            this.panelValuesVehicleSpecific.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion
}
}
