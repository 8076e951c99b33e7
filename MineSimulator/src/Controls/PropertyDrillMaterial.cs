/*
 * A WinForms property panel for editing a drill material's life length, grinding interval and
 * diameter, built on a shared material control. The constructor builds the controls, attaches
 * tooltips, loads the material's values into the editors and clears the dirty flag. SaveData
 * writes the editors back to the material and caps the grinding interval at the life length before
 * the base save runs.
 */
using System;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using C1.Win.C1SuperTooltip;
using ExtendedPanel;
using C1.Win.C1Input;

namespace MineSimulator.Controls
{
  public class PropertyDrillMaterial : PropertyMaterialControl
  {
    private System.Windows.Forms.Label labelLifeLength;
    private C1.Win.C1Input.C1NumericEdit textBoxDiameter;
    private System.Windows.Forms.Label labelDiameter;
    private System.Windows.Forms.Label labelGrindingInterval;
    private C1.Win.C1Input.C1NumericEdit textBoxGrindingInterval;
    private C1.Win.C1Input.C1NumericEdit textBoxLifeLength;
    private System.ComponentModel.IContainer components;

    public PropertyDrillMaterial(DrillMaterialInfo gmi, DirtyDelegate dirtyCallback, C1SuperTooltip toolTip)
      : base(gmi, dirtyCallback, toolTip)
    {
      InitializeComponent();
      Init(toolTip);
      LoadData();
      dirty = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    void Init(C1SuperTooltip toolTip)
    {
      // The inherited initialized flag makes sure the tooltips are attached only the first time.
      if (!initialized)
      {
        toolTip.SetToolTip(textBoxDiameter, MineSim.textBoxDiameter_Tooltip_Text);
        toolTip.SetToolTip(textBoxGrindingInterval, MineSim.textBoxGrindingInterval_Tooltip_Text);
        toolTip.SetToolTip(textBoxLifeLength, MineSim.textBoxLifeLength_Tooltip_Text);
        initialized = true;
      }
    }


    public override void SaveData()
    {
      DrillMaterialInfo MaterialInfo = (DrillMaterialInfo)TheMaterial;
      MaterialInfo.LifeLengthDRM = System.Convert.ToInt32(textBoxLifeLength.Value);
      MaterialInfo.GrindingInterval = System.Convert.ToInt32(textBoxGrindingInterval.Value);
      MaterialInfo.Diameter = System.Convert.ToInt32(textBoxDiameter.Value);
      // Example: a life length of 500 with an interval of 800 saves 500. An equal interval is
      // kept.
      if (MaterialInfo.GrindingInterval > MaterialInfo.LifeLengthDRM)
      {
        MaterialInfo.GrindingInterval = MaterialInfo.LifeLengthDRM;
      }

      base.SaveData();
    }

    private void LoadData()
    {
      // Events are switched off while the editors are filled, because each editor's ValueChanged
      // is wired to ControlValueChanged.
      EnableEvents = false;
      PrintMaterialInfo();

      textBoxLifeLength.Value = ((DrillMaterialInfo)TheMaterial).LifeLengthDRM;
      textBoxDiameter.Value = ((DrillMaterialInfo)TheMaterial).Diameter;
      textBoxGrindingInterval.Value = ((DrillMaterialInfo)TheMaterial).GrindingInterval;
      dirty = false;
      EnableEvents = true;
    }

    /// <summary>
    /// Each numeric editor post-validates to values of at least 1. The diameter editor and its
    /// label start hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelLifeLength = new System.Windows.Forms.Label();
      this.textBoxLifeLength = new C1.Win.C1Input.C1NumericEdit();
      this.textBoxDiameter = new C1.Win.C1Input.C1NumericEdit();
      this.labelDiameter = new System.Windows.Forms.Label();
      this.textBoxGrindingInterval = new C1.Win.C1Input.C1NumericEdit();
      this.labelGrindingInterval = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxLifeLength)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxDiameter)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxGrindingInterval)).BeginInit();
      this.SuspendLayout();
      // 
      // labelMaterialType
      // 
      this.labelMaterialType.Name = "labelMaterialType";
      // 
      // labelMaterialName
      // 
      this.labelMaterialName.Name = "labelMaterialName";
      // 
      // labelLifeLength
      // 
      this.labelLifeLength.Location = new System.Drawing.Point(8, 50);
      this.labelLifeLength.Name = "labelLifeLength";
      this.labelLifeLength.Size = new System.Drawing.Size(160, 16);
      this.labelLifeLength.TabIndex = 7;
      this.labelLifeLength.Text = "Life length (drill meter):";
      // 
      // textBoxLifeLength
      // 
      this.textBoxLifeLength.Location = new System.Drawing.Point(184, 48);
      this.textBoxLifeLength.Name = "textBoxLifeLength";
      this.textBoxLifeLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                    new C1.Win.C1Input.ValueInterval(((decimal)(1)), null, true, true)});
      this.textBoxLifeLength.Size = new System.Drawing.Size(72, 20);
      this.textBoxLifeLength.TabIndex = 0;
      this.textBoxLifeLength.Tag = null;
      this.textBoxLifeLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
      this.textBoxLifeLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
      // 
      // textBoxDiameter
      // 
      this.textBoxDiameter.Location = new System.Drawing.Point(184, 96);
      this.textBoxDiameter.Name = "textBoxDiameter";
      this.textBoxDiameter.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                  new C1.Win.C1Input.ValueInterval(((decimal)(1)), null, true, true)});
      this.textBoxDiameter.Size = new System.Drawing.Size(72, 20);
      this.textBoxDiameter.TabIndex = 2;
      this.textBoxDiameter.Tag = null;
      this.textBoxDiameter.Visible = false;
      this.textBoxDiameter.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
      this.textBoxDiameter.ValueChanged += new System.EventHandler(this.ControlValueChanged);
      // 
      // labelDiameter
      // 
      this.labelDiameter.Location = new System.Drawing.Point(8, 100);
      this.labelDiameter.Name = "labelDiameter";
      this.labelDiameter.Size = new System.Drawing.Size(160, 16);
      this.labelDiameter.TabIndex = 9;
      this.labelDiameter.Text = "Diameter (mm):";
      this.labelDiameter.Visible = false;
      // 
      // textBoxGrindingInterval
      // 
      this.textBoxGrindingInterval.Location = new System.Drawing.Point(184, 72);
      this.textBoxGrindingInterval.Name = "textBoxGrindingInterval";
      this.textBoxGrindingInterval.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                           new C1.Win.C1Input.ValueInterval(((decimal)(1)), null, true, true)});
      this.textBoxGrindingInterval.Size = new System.Drawing.Size(72, 20);
      this.textBoxGrindingInterval.TabIndex = 1;
      this.textBoxGrindingInterval.Tag = null;
      this.textBoxGrindingInterval.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
      this.textBoxGrindingInterval.ValueChanged += new System.EventHandler(this.ControlValueChanged);
      // 
      // labelGrindingInterval
      // 
      this.labelGrindingInterval.Location = new System.Drawing.Point(8, 76);
      this.labelGrindingInterval.Name = "labelGrindingInterval";
      this.labelGrindingInterval.Size = new System.Drawing.Size(184, 16);
      this.labelGrindingInterval.TabIndex = 11;
      this.labelGrindingInterval.Text = "Grinding interval (drill meter):";
      // 
      // PropertyDrillMaterial
      // 
      this.Controls.Add(this.textBoxGrindingInterval);
      this.Controls.Add(this.labelGrindingInterval);
      this.Controls.Add(this.textBoxDiameter);
      this.Controls.Add(this.labelDiameter);
      this.Controls.Add(this.textBoxLifeLength);
      this.Controls.Add(this.labelLifeLength);
      this.Name = "PropertyDrillMaterial";
      this.Size = new System.Drawing.Size(264, 120);
      this.Controls.SetChildIndex(this.labelMaterialName, 0);
      this.Controls.SetChildIndex(this.labelMaterialType, 0);
      this.Controls.SetChildIndex(this.labelLifeLength, 0);
      this.Controls.SetChildIndex(this.textBoxLifeLength, 0);
      this.Controls.SetChildIndex(this.labelDiameter, 0);
      this.Controls.SetChildIndex(this.textBoxDiameter, 0);
      this.Controls.SetChildIndex(this.labelGrindingInterval, 0);
      this.Controls.SetChildIndex(this.textBoxGrindingInterval, 0);
      ((System.ComponentModel.ISupportInitialize)(this.textBoxLifeLength)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxDiameter)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxGrindingInterval)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
