/*
 * Lets the user pick, from the RockTypeOptions dictionary of an ImportData, a rock attribute,
 * which of its values counts as ore and which as waste, and a density attribute, then writes those
 * choices back to the same ImportData. The data comes from ImportDataInfo when Initialize supplied
 * it, otherwise from the UserData of the holder passed to InitializeData, so one of those calls
 * must come before LoadData or SaveData. LoadData fills the attribute lists, and picking a rock
 * attribute refills the ore and waste value lists from that attribute's values.
 */
using SyvoLia.Baseclasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelviNor
{
  public class ImportDeswikStep2 : UserControl, IimportStep, IImportExportStep
  {
    /// <summary>
    /// Set by Initialize; every method that reads import data prefers this over
    /// ImportInfo.UserData.
    /// </summary>
    private ImportData ImportDataInfo;
    /// <summary>
    /// Set by InitializeData; its UserData is cast to ImportData as the fallback source, so it must
    /// be set when ImportDataInfo is null.
    /// </summary>
    private ImportExportDataHolder ImportInfo;
    private IContainer components;
    private GroupBox groupBoxOptions;
    private Panel panelTasks;
    private ListBox listBoxDensityAttributesList;
    private ListBox listBoxWasteValuesList;
    private ListBox listBoxOreValues;
    private ListBox listBoxRockAttributes;
    private Label labelDensityValue;
    private Label labelWasteValue;
    private Label labelOreValue;
    private Label labelRockpropertyAttribute;

    public ImportDeswikStep2()
    {
      this.InitializeComponent();
    }

    public void Initialize(ImportData importData)
    {
      this.ImportDataInfo = importData;
    }

    public void InitializeData(ImportExportDataHolder info)
    {
      this.ImportInfo = info;
      if (this.ImportDataInfo == null)
        return;
      // Storing the data in UserData lets this step and others read it back when ImportDataInfo is
      // null.
      info.UserData = this.ImportDataInfo;
    }

    /// <summary>
    /// Only the rock and density lists are filled here; the ore and waste lists stay empty until a
    /// rock attribute is selected.
    /// </summary>
    public void LoadData()
    {
      this.FillRockAttributesList();
      this.FillDensityAttributesList();
    }

    public void SaveData()
    {
      // The indices saved below point into the value list of the chosen rock attribute. Each is -1
      // when nothing is selected, and the names are null.
      ImportData importData = this.ImportDataInfo != null ? this.ImportDataInfo : (ImportData) this.ImportInfo.UserData;
      importData.SelectedRockTypePropertyName = (string) this.listBoxRockAttributes.SelectedItem;
      importData.SpecifiedOreIndex = this.listBoxOreValues.SelectedIndex;
      importData.SpecifiedWasteIndex = this.listBoxWasteValuesList.SelectedIndex;
      importData.SelectedDensityPropertyName = (string) this.listBoxDensityAttributesList.SelectedItem;
      importData.StepCount = 2;
    }

    public bool Verify(out string error)
    {
      error = "";
      // Because error was just set to empty, this returns true.
      return string.IsNullOrEmpty(error);
    }

    public int VerifyData(out string error)
    {
      error = "";
      string str = (string) this.listBoxRockAttributes.SelectedItem;
      if (!string.IsNullOrEmpty(error))
        return -1;
      // With error left empty, the method returns 1.
      return 1;
    }

    private void FillRockAttributesList()
    {
      ImportData importData = this.ImportDataInfo != null ? this.ImportDataInfo : (ImportData) this.ImportInfo.UserData;
      // Clearing first means repeated LoadData calls don't duplicate entries; with null
      // RockTypeOptions the list stays empty and SaveData later stores a null attribute name.
      this.listBoxRockAttributes.Items.Clear();
      if (importData.RockTypeOptions == null)
        return;
      foreach (KeyValuePair<string, List<string>> rockTypeOption in importData.RockTypeOptions)
        this.listBoxRockAttributes.Items.Add(rockTypeOption.Key);
    }

    private void FillDensityAttributesList()
    {
      ImportData importData = this.ImportDataInfo != null ? this.ImportDataInfo : (ImportData) this.ImportInfo.UserData;
      this.listBoxDensityAttributesList.Items.Clear();
      // Density attributes are offered from the same RockTypeOptions keys as the rock attributes.
      if (importData.RockTypeOptions == null)
        return;
      foreach (KeyValuePair<string, List<string>> rockTypeOption in importData.RockTypeOptions)
        this.listBoxDensityAttributesList.Items.Add(rockTypeOption.Key);
    }

    /// <summary>
    /// Example: an attribute whose value list is ["A", "B"] shows A and B, with A selected at index
    /// 0.
    /// </summary>
    private void FillOreValuesList(string oreAttribute)
    {
      ImportData importData = this.ImportDataInfo != null ? this.ImportDataInfo : (ImportData) this.ImportInfo.UserData;
      this.listBoxOreValues.Items.Clear();
      if (oreAttribute == null)
        return;
      // The attribute comes from the keys listed in FillRockAttributesList, so this lookup only
      // fails if RockTypeOptions changed since then.
      List<string> rockTypeOption = importData.RockTypeOptions[oreAttribute];
      for (int index = 0; index < rockTypeOption.Count; ++index)
        this.listBoxOreValues.Items.Add(rockTypeOption[index]);
      if (this.listBoxOreValues.Items.Count <= 0)
        return;
      // Preselecting the first value means SaveData records index 0 unless the user picks another
      // one.
      this.listBoxOreValues.SelectedIndex = 0;
    }

    private void FillWasteValuesList(string wasteAttribute)
    {
      ImportData importData = this.ImportDataInfo != null ? this.ImportDataInfo : (ImportData) this.ImportInfo.UserData;
      this.listBoxWasteValuesList.Items.Clear();
      if (wasteAttribute == null)
        return;
      List<string> rockTypeOption = importData.RockTypeOptions[wasteAttribute];
      for (int index = 0; index < rockTypeOption.Count; ++index)
        this.listBoxWasteValuesList.Items.Add(rockTypeOption[index]);
      if (this.listBoxWasteValuesList.Items.Count <= 0)
        return;
      // With the same preselection in both lists, ore and waste both default to index 0, the same
      // value, until the user changes one of them.
      this.listBoxWasteValuesList.SelectedIndex = 0;
    }

    private void listBoxRockAttributes_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Ore and waste values only make sense once a rock attribute is chosen, so both lists stay
      // disabled until one is selected.
      this.listBoxOreValues.Enabled = this.listBoxWasteValuesList.Enabled = this.listBoxRockAttributes.SelectedIndex >= 0;
      // A null name makes both fill methods clear their lists and return before any dictionary
      // lookup.
      string oreAttribute = null;
      if (this.listBoxRockAttributes.SelectedIndex >= 0)
        oreAttribute = (string) this.listBoxRockAttributes.SelectedItem;
      this.FillOreValuesList(oreAttribute);
      // Ore and waste are both picked from the values of the same rock attribute, so the same
      // attribute name is passed to both lists.
      this.FillWasteValuesList(oreAttribute);
    }

    /// <summary>
    /// Disposes the designer container when it exists, then lets the base control release its own
    /// resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// The ore and waste list boxes start disabled, and only the rock attribute list gets a
    /// SelectedIndexChanged handler, which is the only code here that enables them.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBoxOptions = new GroupBox();
      this.panelTasks = new Panel();
      this.listBoxDensityAttributesList = new ListBox();
      this.listBoxWasteValuesList = new ListBox();
      this.listBoxOreValues = new ListBox();
      this.listBoxRockAttributes = new ListBox();
      this.labelDensityValue = new Label();
      this.labelWasteValue = new Label();
      this.labelOreValue = new Label();
      this.labelRockpropertyAttribute = new Label();
      this.groupBoxOptions.SuspendLayout();
      this.panelTasks.SuspendLayout();
      this.SuspendLayout();
      this.groupBoxOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.groupBoxOptions.Controls.Add((Control) this.panelTasks);
      this.groupBoxOptions.Location = new System.Drawing.Point(2, 14);
      this.groupBoxOptions.Margin = new Padding(2);
      this.groupBoxOptions.Name = "groupBoxOptions";
      this.groupBoxOptions.Padding = new Padding(2);
      this.groupBoxOptions.Size = new System.Drawing.Size(444, 328);
      this.groupBoxOptions.TabIndex = 12;
      this.groupBoxOptions.TabStop = false;
      this.groupBoxOptions.Text = "Options";
      this.panelTasks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.panelTasks.AutoScroll = true;
      this.panelTasks.Controls.Add((Control) this.listBoxDensityAttributesList);
      this.panelTasks.Controls.Add((Control) this.listBoxWasteValuesList);
      this.panelTasks.Controls.Add((Control) this.listBoxOreValues);
      this.panelTasks.Controls.Add((Control) this.listBoxRockAttributes);
      this.panelTasks.Controls.Add((Control) this.labelDensityValue);
      this.panelTasks.Controls.Add((Control) this.labelWasteValue);
      this.panelTasks.Controls.Add((Control) this.labelOreValue);
      this.panelTasks.Controls.Add((Control) this.labelRockpropertyAttribute);
      this.panelTasks.Location = new System.Drawing.Point(4, 17);
      this.panelTasks.Margin = new Padding(2);
      this.panelTasks.Name = "panelTasks";
      this.panelTasks.Size = new System.Drawing.Size(436, 307);
      this.panelTasks.TabIndex = 9;
      this.listBoxDensityAttributesList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.listBoxDensityAttributesList.FormattingEnabled = true;
      this.listBoxDensityAttributesList.Location = new System.Drawing.Point(186, 234);
      this.listBoxDensityAttributesList.Name = "listBoxDensityAttributesList";
      this.listBoxDensityAttributesList.Size = new System.Drawing.Size(229, 69);
      this.listBoxDensityAttributesList.TabIndex = 19;
      this.listBoxWasteValuesList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.listBoxWasteValuesList.Enabled = false;
      this.listBoxWasteValuesList.FormattingEnabled = true;
      this.listBoxWasteValuesList.Location = new System.Drawing.Point(186, 157);
      this.listBoxWasteValuesList.Name = "listBoxWasteValuesList";
      this.listBoxWasteValuesList.Size = new System.Drawing.Size(229, 69);
      this.listBoxWasteValuesList.TabIndex = 18;
      this.listBoxOreValues.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.listBoxOreValues.Enabled = false;
      this.listBoxOreValues.FormattingEnabled = true;
      this.listBoxOreValues.Location = new System.Drawing.Point(186, 80);
      this.listBoxOreValues.Name = "listBoxOreValues";
      this.listBoxOreValues.Size = new System.Drawing.Size(229, 69);
      this.listBoxOreValues.TabIndex = 17;
      this.listBoxRockAttributes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.listBoxRockAttributes.FormattingEnabled = true;
      this.listBoxRockAttributes.Location = new System.Drawing.Point(186, 3);
      this.listBoxRockAttributes.Name = "listBoxRockAttributes";
      this.listBoxRockAttributes.Size = new System.Drawing.Size(229, 69);
      this.listBoxRockAttributes.TabIndex = 10;
      this.listBoxRockAttributes.SelectedIndexChanged += new EventHandler(this.listBoxRockAttributes_SelectedIndexChanged);
      this.labelDensityValue.AutoSize = true;
      this.labelDensityValue.Location = new System.Drawing.Point(6, 234);
      this.labelDensityValue.Margin = new Padding(2, 0, 2, 0);
      this.labelDensityValue.Name = "labelDensityValue";
      this.labelDensityValue.Size = new System.Drawing.Size(146, 13);
      this.labelDensityValue.TabIndex = 16;
      this.labelDensityValue.Text = "Select density attribute name:";
      this.labelWasteValue.AutoSize = true;
      this.labelWasteValue.Location = new System.Drawing.Point(6, 157);
      this.labelWasteValue.Margin = new Padding(2, 0, 2, 0);
      this.labelWasteValue.Name = "labelWasteValue";
      this.labelWasteValue.Size = new System.Drawing.Size(180, 13);
      this.labelWasteValue.TabIndex = 13;
      this.labelWasteValue.Text = "Select which value represents waste";
      this.labelOreValue.AutoSize = true;
      this.labelOreValue.Location = new System.Drawing.Point(6, 80);
      this.labelOreValue.Margin = new Padding(2, 0, 2, 0);
      this.labelOreValue.Name = "labelOreValue";
      this.labelOreValue.Size = new System.Drawing.Size(167, 13);
      this.labelOreValue.TabIndex = 11;
      this.labelOreValue.Text = "Select which value represents ore";
      this.labelRockpropertyAttribute.AutoSize = true;
      this.labelRockpropertyAttribute.Location = new System.Drawing.Point(6, 3);
      this.labelRockpropertyAttribute.Margin = new Padding(2, 0, 2, 0);
      this.labelRockpropertyAttribute.Name = "labelRockpropertyAttribute";
      this.labelRockpropertyAttribute.Size = new System.Drawing.Size(175, 13);
      this.labelRockpropertyAttribute.TabIndex = 9;
      this.labelRockpropertyAttribute.Text = "Select rock property attribute name:";
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add((Control) this.groupBoxOptions);
      this.Name = nameof (ImportDeswikStep2);
      this.Size = new System.Drawing.Size(448, 344);
      this.groupBoxOptions.ResumeLayout(false);
      this.panelTasks.ResumeLayout(false);
      this.panelTasks.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
