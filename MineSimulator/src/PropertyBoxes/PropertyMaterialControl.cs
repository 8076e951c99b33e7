/*
 * Shows a material's name and its type name, looked up in resources, in labels, and tracks user
 * edits through a dirty flag and a callback. Derived controls use the protected constructor,
 * override Verify and SaveData, and wire their inputs to ControlValueChanged.
 */
using C1.Win.C1SuperTooltip;
using SyvoLia.Baseclasses;
using SimDataStorage;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace MineSimulator.PropertyBoxes
{
  public class PropertyMaterialControl : UserControl
  {
    protected MaterialInfo TheMaterial;
    protected bool dirty;
    protected DirtyDelegate Callback;
    protected Label labelMaterialType;
    private Label labelMaterialTypeCaption;
    protected Label labelMaterialName;
    private Label labelMaterialNameCaption;
    private Container components;
    /// <summary>
    /// False while values are written by code, so ControlValueChanged ignores those changes.
    /// </summary>
    protected bool EnableEvents;
    protected bool initialized;

    public bool Dirty
    {
      get
      {
        return this.dirty;
      }
    }

    public PropertyMaterialControl(MaterialInfo gmi, DirtyDelegate callback, C1SuperTooltip toolTip)
    {
      this.InitializeComponent();
      this.EnableEvents = true;
      this.TheMaterial = gmi;
      this.Callback = callback;
      this.LoadData();
      // Cleared after loading so the values just shown do not count as edits.
      this.dirty = false;
    }

    /// <summary>
    /// Builds the labels without a material or callback; TheMaterial must be set before
    /// PrintMaterialInfo runs, and Callback before any counted change.
    /// </summary>
    protected PropertyMaterialControl()
    {
      this.EnableEvents = true;
      this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    public virtual bool Verify(out string error)
    {
      error = "";
      return true;
    }

    public virtual void SaveData()
    {
      this.dirty = false;
    }

    public void UpdateValues()
    {
    }

    private void LoadData()
    {
      this.EnableEvents = false;
      this.PrintMaterialInfo();
      this.EnableEvents = true;
    }

    protected void PrintMaterialInfo()
    {
      this.labelMaterialName.Text = this.TheMaterial.Name;
      // The type label's text comes from the resource key Material_{Type}_Name, built from the
      // material's Type.
      this.labelMaterialType.Text = MainForm.rm.GetString(string.Format("Material_{0}_Name", (object) this.TheMaterial.Type));
    }

    protected void ControlValueChanged(object sender, EventArgs e)
    {
      if (!this.EnableEvents)
        return;
      this.dirty = true;
      // Invoked on every counted change, not only the first one.
      this.Callback();
    }

    private void InitializeComponent()
    {
      this.labelMaterialType = new Label();
      this.labelMaterialTypeCaption = new Label();
      this.labelMaterialName = new Label();
      this.labelMaterialNameCaption = new Label();
      this.SuspendLayout();
      this.labelMaterialType.Location = new Point(152, 24);
      this.labelMaterialType.Name = "labelMaterialType";
      this.labelMaterialType.Size = new Size(104, 16);
      this.labelMaterialType.TabIndex = 4;
      this.labelMaterialType.Text = "Material type";
      this.labelMaterialTypeCaption.Location = new Point(8, 24);
      this.labelMaterialTypeCaption.Name = "labelMaterialTypeCaption";
      this.labelMaterialTypeCaption.Size = new Size(100, 16);
      this.labelMaterialTypeCaption.TabIndex = 5;
      this.labelMaterialTypeCaption.Text = "Material type:";
      this.labelMaterialName.Location = new Point(152, 8);
      this.labelMaterialName.Name = "labelMaterialName";
      this.labelMaterialName.Size = new Size(104, 16);
      this.labelMaterialName.TabIndex = 6;
      this.labelMaterialName.Text = "Material name";
      this.labelMaterialNameCaption.Location = new Point(8, 8);
      this.labelMaterialNameCaption.Name = "labelMaterialNameCaption";
      this.labelMaterialNameCaption.Size = new Size(100, 16);
      this.labelMaterialNameCaption.TabIndex = 2;
      this.labelMaterialNameCaption.Text = "Material name:";
      this.Controls.Add((Control) this.labelMaterialType);
      this.Controls.Add((Control) this.labelMaterialTypeCaption);
      this.Controls.Add((Control) this.labelMaterialName);
      this.Controls.Add((Control) this.labelMaterialNameCaption);
      this.Name = "PropertyMaterialControl";
      this.Size = new Size(264, 80);
      this.ResumeLayout(false);
    }
  }
}
