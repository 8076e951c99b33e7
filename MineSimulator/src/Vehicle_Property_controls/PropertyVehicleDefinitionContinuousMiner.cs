/*
 * Adds two continuous-miner fields, maximum cut length and buffer capacity, to the shared vehicle
 * property panel from the base class. PrintData reads them from the vehicle in metres and
 * kilograms and shows them in the model's display units. SaveData converts the edited values back
 * and writes them to the vehicle. Init sets the tooltips and the unit text on the labels. Both
 * numeric edits send TextChanged to ControlValueChanged. SaveData and PrintData cast the vehicle
 * to ContinuousMinerVehicle, so any other vehicle type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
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
/// Property fields for continuous miner vehicles.
/// </summary>
public class PropertyVehicleDefinitionContinuousMiner : MineSimulator.Vehicle_Property_controls.PropertyVehicleDefinitionBase
{
    /// <summary>
    /// Holds designer components, which Dispose releases only when this is non-null.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelLabelVehicleSpecific;
    private System.Windows.Forms.Panel panelValuesVehicleSpecific;
    private System.Windows.Forms.Label labelBufferCapacity;
    private System.Windows.Forms.Label labelMaxCutLength;
    /// <summary>
    /// Both numeric edits have a validation interval starting at zero with no upper bound.
    /// </summary>
    private C1NumericEdit textBoxMaxCutLength;
    private C1NumericEdit textBoxBufferCapacity;

    /// <summary>
    /// No vehicle or model data is passed here, which is why Init checks ModelData before setting
    /// the unit labels.
    /// </summary>
    public PropertyVehicleDefinitionContinuousMiner():base()
    {
        InitializeComponent();
    }

    public PropertyVehicleDefinitionContinuousMiner(MineVehicle veh, ModelDataHolder modelData, ModelDataHolder.VehicleChangedNameDelegate nameChangeCallback)
        : base(veh, modelData, nameChangeCallback)
    {
        // This runs after the base constructor because InitializeComponent adds the new panels to
        // the base's panelLabels and panelTextbox.
        InitializeComponent();
    }

    #region functions

  
    public override void SaveData(MineVehicle veh)
    {
        // The base writes the shared fields first, and then the continuous-miner fields are added.
        base.SaveData(veh);
        ContinuousMinerVehicle v = (ContinuousMinerVehicle)veh;
        // The cut length is converted from display units to metres and rounded to two decimals, so
        // 12.346 m is stored as 12.35.
        v.MaxCutLengthInMeters = Math.Round(ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxMaxCutLength.Value)),2);
        // The cast to int truncates toward zero, so 1500.9 kg is stored as 1500. The field's lower
        // bound of zero keeps negative input out.
        v.BufferCapacityInKilos = (int) ModelData.Settings.Convert2KilosFromSmallWeight(Convert.ToDouble(textBoxBufferCapacity.Value));
    }

    protected override void Init()
    {
        base.Init();

        // Tooltips are set only once, and an empty tooltip on this control shows that Init has not
        // yet set them.
        if (toolTip != null && toolTip.GetToolTip(this) == "")
        {
            toolTip.SetToolTip(this, "Properties for continuous miner vehicle");
            toolTip.SetToolTip(textBoxBufferCapacity, "The default length it sheers before next phase for the vehicle");
        }
        // The labels take the model's unit strings only when settings exist. Otherwise the
        // designer text stays.
        if (ModelData != null && ModelData.Settings != null)
        {
            this.labelMaxCutLength.Text = string.Format(MineSim.MaxLengthPerTurn, ModelData.Settings.SmallDistanceUnitString);
            this.labelBufferCapacity.Text = string.Format(MineSim.MaxAmountPerTurn, ModelData.Settings.SmallWeightString);
        }
    }

    /// <summary>
    /// Works in the opposite direction to SaveData, converting the stored metres and kilograms into
    /// display units.
    /// </summary>
    protected override void PrintData()
    {
        base.PrintData();

        ContinuousMinerVehicle v = (ContinuousMinerVehicle)TheVehicle;
        // Rounding to two decimals matches what SaveData stores, so opening and saving again
        // without edits keeps the stored value.
        this.textBoxMaxCutLength.Value = Math.Round(ModelData.Settings.Convert2SmallDistanceFromMeters(v.MaxCutLengthInMeters),2);
        // Capacity is not rounded here, because SaveData stores it as whole kilograms.
        this.textBoxBufferCapacity.Value = ModelData.Settings.Convert2SmallWeightFromKilos(v.BufferCapacityInKilos);
    }

    #endregion


    #region events

    /// <summary>
    /// Both numeric edits' TextChanged events reach this method, which only passes them to the
    /// base.
    /// </summary>
    protected override void ControlValueChanged(object sender, EventArgs e)
    {
        base.ControlValueChanged(sender, e);
    }

    #endregion


    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        // The base disposes last, after this control's own components.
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
            this.labelBufferCapacity = new System.Windows.Forms.Label();
            this.labelMaxCutLength = new System.Windows.Forms.Label();
            this.panelValuesVehicleSpecific = new System.Windows.Forms.Panel();
            this.textBoxMaxCutLength = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxBufferCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.panelLabels.SuspendLayout();
            this.panelTextbox.SuspendLayout();
            this.panelLabelVehicleSpecific.SuspendLayout();
            this.panelValuesVehicleSpecific.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxCutLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLabelsSpeedBasic
            // 
            this.panelLabelsSpeedBasic.Location = new System.Drawing.Point(0, 132);
            // 
            // panelValuesSpeedsBasic
            // 
            this.panelValuesSpeedsBasic.Location = new System.Drawing.Point(0, 132);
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
            this.panelLabelVehicleSpecific.Controls.Add(this.labelBufferCapacity);
            this.panelLabelVehicleSpecific.Controls.Add(this.labelMaxCutLength);
            this.panelLabelVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabelVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelLabelVehicleSpecific.Name = "panelLabelVehicleSpecific";
            this.panelLabelVehicleSpecific.Size = new System.Drawing.Size(168, 61);
            this.panelLabelVehicleSpecific.TabIndex = 5;
            // 
            // labelBufferCapacity
            // 
            this.labelBufferCapacity.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelBufferCapacity.Location = new System.Drawing.Point(0, 26);
            this.labelBufferCapacity.Name = "labelBufferCapacity";
            this.labelBufferCapacity.Size = new System.Drawing.Size(168, 26);
            this.labelBufferCapacity.TabIndex = 15;
            this.labelBufferCapacity.Text = "Buffer capacity (kg):";
            this.labelBufferCapacity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMaxCutLength
            // 
            this.labelMaxCutLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMaxCutLength.Location = new System.Drawing.Point(0, 0);
            this.labelMaxCutLength.Name = "labelMaxCutLength";
            this.labelMaxCutLength.Size = new System.Drawing.Size(168, 26);
            this.labelMaxCutLength.TabIndex = 16;
            this.labelMaxCutLength.Text = "Max cut length (m):";
            this.labelMaxCutLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelValuesVehicleSpecific
            // 
            this.panelValuesVehicleSpecific.Controls.Add(this.textBoxMaxCutLength);
            this.panelValuesVehicleSpecific.Controls.Add(this.textBoxBufferCapacity);
            this.panelValuesVehicleSpecific.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelValuesVehicleSpecific.Location = new System.Drawing.Point(0, 71);
            this.panelValuesVehicleSpecific.Name = "panelValuesVehicleSpecific";
            this.panelValuesVehicleSpecific.Size = new System.Drawing.Size(133, 61);
            this.panelValuesVehicleSpecific.TabIndex = 5;
            // 
            // textBoxMaxCutLength
            // 
            this.textBoxMaxCutLength.DataType = typeof(int);
            this.textBoxMaxCutLength.DisplayFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.Numeric;
            this.textBoxMaxCutLength.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.ShowGroup | C1.Win.C1Input.FormatInfoInheritFlags.DecimalPlaces) 
            | C1.Win.C1Input.FormatInfoInheritFlags.Negative) 
            | C1.Win.C1Input.FormatInfoInheritFlags.Format)));
            this.textBoxMaxCutLength.EditFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.Numeric;
            this.textBoxMaxCutLength.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)((((C1.Win.C1Input.FormatInfoInheritFlags.ShowGroup | C1.Win.C1Input.FormatInfoInheritFlags.DecimalPlaces) 
            | C1.Win.C1Input.FormatInfoInheritFlags.Negative) 
            | C1.Win.C1Input.FormatInfoInheritFlags.Format)));
            this.textBoxMaxCutLength.FormatType = C1.Win.C1Input.FormatTypeEnum.CurrencyFixed;
            this.textBoxMaxCutLength.Location = new System.Drawing.Point(3, 4);
            this.textBoxMaxCutLength.Name = "textBoxMaxCutLength";
            this.textBoxMaxCutLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(((long)(0)), null, false, true)});
            this.textBoxMaxCutLength.Size = new System.Drawing.Size(77, 20);
            this.textBoxMaxCutLength.TabIndex = 16;
            this.textBoxMaxCutLength.Tag = null;
            this.textBoxMaxCutLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMaxCutLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMaxCutLength.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxBufferCapacity
            // 
            this.textBoxBufferCapacity.FormatType = C1.Win.C1Input.FormatTypeEnum.CurrencyFixed;
            this.textBoxBufferCapacity.Location = new System.Drawing.Point(3, 30);
            this.textBoxBufferCapacity.Name = "textBoxBufferCapacity";
            this.textBoxBufferCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            0,
                            0,
                            0,
                            0}), null, false, true)});
            this.textBoxBufferCapacity.Size = new System.Drawing.Size(77, 20);
            this.textBoxBufferCapacity.TabIndex = 15;
            this.textBoxBufferCapacity.Tag = null;
            this.textBoxBufferCapacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBufferCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxBufferCapacity.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // PropertyVehicleDefinitionContinuousMiner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PropertyVehicleDefinitionContinuousMiner";
            this.panelLabels.ResumeLayout(false);
            this.panelTextbox.ResumeLayout(false);
            this.panelLabelVehicleSpecific.ResumeLayout(false);
            this.panelValuesVehicleSpecific.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaxCutLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBufferCapacity)).EndInit();
            this.ResumeLayout(false);

    }
    #endregion
}
}
