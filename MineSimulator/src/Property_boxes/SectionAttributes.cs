/*
 * Shows and edits the attribute dictionary shared by a selection of main sections in one grid,
 * with one row per attribute GUID and value. The constructor loads the selection. LoadData then
 * fills the grid from the first main section and tints it when the others differ. An edit sets the
 * grid's Tag and the dirty flag. SaveData writes a fresh dictionary from the grid into the main
 * sections, but only when the grid's Tag shows a change since the last load. Paste loads one clone
 * carrying the pasted attributes and marks the grid as changed, so the next save applies them to
 * the current selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using System.ComponentModel;
using NETFlexGrid;
using C1.Win.C1FlexGrid;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
  public class SectionAttributes : MineSimulator.Property_boxes.PropertyTab
  {
    /// <summary>
    /// The sections being edited. A normal load replaces this list; a paste leaves it alone, so
    /// saving still targets the selection the tab was opened for.
    /// </summary>
    private List<SectionData> SectionList;
    private System.ComponentModel.IContainer components;
    private Label labelAttributes;
    private NETFlexGrid.NETFlexGrid netFlexGridColours;
    private System.Drawing.Color ColorDifferent = DataStorage.ColorDifferent;

    #region Constructor
    public SectionAttributes(List<SectionData> gsList, ModelDataHolder modelData)
      : base(PropertyTabTypeEnum.Attributes, modelData)
    {
      SectionList = gsList;
      // The controls must exist before Init sets the caption and colours and before LoadData fills
      // the grid.
      this.InitializeComponent();
      this.Init();
      // Throws when the list holds no main section, so the tab cannot be built for subsections
      // alone.
      LoadData(SectionList, false);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Init
    /// </summary>
    private void Init()
    {
      this.Caption = MineSim.SectionProperties_Attribute_Caption;
      this.BackColor = DataStorage.Instance.BackgroundColor;
    }

    /// <summary>
    /// Save Data
    /// </summary>
    /// <param name="error"></param>
    /// <returns></returns>
    public override bool SaveData(out string error)
    {
      error = "";
      System.Collections.Generic.List<SectionData> sectionList = null;
      SectionData section = null;

      try
      {
        sectionList = (List<SectionData>)Cloner.Clone(SectionList);
        // Skips the leading subsections. The index stops at the first main section, or at Count
        // when there is none, in which case nothing is written.
        int index = 0;
        for (; index < SectionList.Count; index++)
        {
          if (!SectionList[index].IsSubSection)
            break;
        }

        bool firstLoop = true;
        for (; index < sectionList.Count; index++)
        {
          if (firstLoop)
          {
            section = (SectionData)SectionList[index].Clone();
          }
          else
          {
            section = SectionList[index];
          }

          int i = 0;          
          // On the first pass a main section is visited up to twice; the second visit goes to the
          // real item.
          while (section.IsSubSection == false && i < (firstLoop == true ? 2 : 1))
          {
            if (i == 1)
            {
              section = SectionList[index];
            }

            if (netFlexGridColours.Tag != null)
            {
              // SaveAttributes builds a new dictionary on each call, so no two sections share one
              // instance. It returns null when the grid has no complete row, which clears the
              // section's attributes.
              section.Attributes = SaveAttributes();
            }
            i++;
          }

          firstLoop = false;
        }
      }
      catch (Exception ex)
      {
        error = ex.Message;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Paste
    /// </summary>
    /// <param name="dataObject"></param>
    public override void Paste(object dataObject)
    {
      SectionData section = (SectionData)dataObject;

      SectionData selectedSection = default;
      selectedSection = (SectionData)SectionList[0].Clone();
      selectedSection.Attributes = section.Attributes;
      selectedSection.VisibleByUser = section.VisibleByUser;
      selectedSection.Visible = section.Visible;


      System.Collections.Generic.List<SectionData> secList = new System.Collections.Generic.List<SectionData>();
      secList.Add(selectedSection);

      this.LoadData(secList, true);

      // LoadData has just cleared every Tag through ResetTAG, so the grid is marked again here;
      // without this, SaveData would skip the pasted values.
      this.netFlexGridColours.Tag = 1;
      this.dirty = true;
    }

    /// <summary>
    /// LoadData
    /// </summary>
    /// <param name="sections"></param>
    /// <param name="paste"></param>
    private void LoadData(System.Collections.Generic.List<SectionData> sections, bool paste)
    {
      if (paste == false)
        SectionList = sections;

      SectionData firstSection = null;
      SectionData section = null;

      int i = 0;
      for (; i < sections.Count; i++)
      {
        if (!sections[i].IsSubSection)
          break;
      }

      if (i < sections.Count)
      {
        section = sections[i];

        if (!section.IsSubSection)
        {
          for (int sectionIndex = 0; sectionIndex < sections.Count; sectionIndex++)
          {
            section = sections[sectionIndex];

            // The first main section fills the grid. A later one that differs tints the grid, and
            // one that equals the first refills it with the same rows. For example, with main
            // sections A, B and C where only B differs, A fills, B tints and C refills; the tint
            // stays.
            if (section.IsSubSection == false)
            {
              //
              // Section specific
              //
              if (firstSection != null && !AttributesEqual(firstSection.Attributes, section.Attributes))
                netFlexGridColours.BackColor = ColorDifferent;
              else
                FillAttributes(section.Attributes);

              // The reference section is the first main section in the list.
              if (firstSection == null)
              {
                firstSection = section;
              }
            }
          }
        }
        // Clears the change marks on the leaf controls so that a plain load counts as unchanged
        // until the user edits something.
        ResetTAG(this.Controls);
      }
      else
      {
        // Reached only when every entry is a subsection, and also when the list is empty.
        throw new Exception("Only main sections are allowed to show properties for! Select one or more main sections by selecting the proper select tool!");
      }

      this.dirty = false;
    }

    /// <summary>
    /// Walks the control tree depth first. A control with children keeps its own Tag, and only
    /// childless controls are cleared.
    /// </summary>
    private void ResetTAG(Control.ControlCollection ctr)
    {
      foreach (Control ctrl in ctr)
      {
        if (ctrl.Controls.Count > 0)
        {
          this.ResetTAG(ctrl.Controls);
        }
        else
        {
          ctrl.Tag = null;
        }
      }
    }

    /// <summary>
    /// The same reference, including both null, counts as equal, and one null does not. Otherwise
    /// the sizes must match and each key must map to an ordinal-equal string in any order, so
    /// {g1:"5"} and {g1:"05"} differ.
    /// </summary>
    private static bool AttributesEqual(Dictionary<Guid, string> a, Dictionary<Guid, string> b)
    {
      if (a == b)
        return true;
      if (a == null || b == null || a.Count != b.Count)
        return false;
      foreach (var kvp in a)
      {
        string value;
        if (!b.TryGetValue(kvp.Key, out value) || value != kvp.Value)
          return false;
      }
      return true;
    }

    private void FillAttributes(Dictionary<Guid, string> list)
    {
      // Drops all data rows and keeps the fixed header rows.
      this.netFlexGridColours.Rows.Count = this.netFlexGridColours.Rows.Fixed;

      if (list != null)
      {
        C1.Win.C1FlexGrid.Row row = null;
        AttributeDefinition attDef = null;

        foreach (var kvp in list)
        {
          // Keys with no defined attribute are not shown, so saving after an edit drops them from
          // the section.
          attDef = ModelDataHolder.DefinedAttributes.Find(a => a.GUID.Equals(kvp.Key));

          if (attDef != null)
          {
            row = this.netFlexGridColours.Rows.Add();
            // Column 0 holds the GUID, and the DataMap set in the Load handler displays the
            // attribute's name for it.
            row[0] = attDef.GUID;
            row[1] = kvp.Value;
            row.UserData = kvp.Key;
          }
        }
      }

      this.netFlexGridColours.OnRowColChanged(0);
    }

    private Dictionary<Guid, string> SaveAttributes()
    {
      string value;
      Guid guid;
      object obj = null;
      var cellLevelColorGridList = new Dictionary<Guid, string>();

      // Rows that lack a GUID or a value are skipped. If one GUID appears on two rows, the lower
      // row wins: g1 "2" followed by g1 "7" saves g1 "7".
      for (int i = netFlexGridColours.Rows.Fixed; i < netFlexGridColours.Rows.Count; i++)
      {
        obj = netFlexGridColours.Rows[i][0];
        if (obj != null)
        {
          guid = (Guid)obj;

          obj = netFlexGridColours.Rows[i][1];
          if (obj != null)
          {
            value = Convert.ToString(obj);

            if (cellLevelColorGridList.ContainsKey(guid))
              cellLevelColorGridList[guid] = value;
            else
              cellLevelColorGridList.Add(guid, value);
          }
        }
      }
      if (cellLevelColorGridList.Count == 0)
        return null;

      return cellLevelColorGridList;
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// ControlValueChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ControlValueChanged(object sender, System.EventArgs e)
    {
      ((Control)sender).Tag = 1;
      this.dirty = true;
    }

    private void SectionGeneral_Load(object sender, EventArgs e)
    {
      Dictionary<Guid, string> dict = new Dictionary<Guid, string>();
      if (ModelDataHolder.DefinedAttributes != null)
      {
        for (int i = 0; i < ModelDataHolder.DefinedAttributes.Count; i++)
        {
          // Add throws if the defined attributes repeat a GUID.
          dict.Add(ModelDataHolder.DefinedAttributes[i].GUID, ModelDataHolder.DefinedAttributes[i].Name);
        }
      }

      netFlexGridColours.Cols[0].DataMap = dict;
      netFlexGridColours.Cols[0].DataType = typeof(Guid);
    }

    private void netFlexGridColours_CellChanged(object sender, RowColEventArgs e)
    {
      if (EnableEvents == true)
      {
        ControlValueChanged(sender, e);
      }
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionAttributes));
      this.labelAttributes = new System.Windows.Forms.Label();
      this.netFlexGridColours = new NETFlexGrid.NETFlexGrid();
      this.panelMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridColours)).BeginInit();
      this.SuspendLayout();
      // 
      // panelMain
      // 
      this.panelMain.Controls.Add(this.netFlexGridColours);
      this.panelMain.Controls.Add(this.labelAttributes);
      // 
      // labelAttributes
      // 
      this.labelAttributes.BackColor = System.Drawing.Color.Transparent;
      this.labelAttributes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelAttributes.Location = new System.Drawing.Point(9, 36);
      this.labelAttributes.Name = "labelAttributes";
      this.labelAttributes.Size = new System.Drawing.Size(200, 16);
      this.labelAttributes.TabIndex = 36;
      this.labelAttributes.Text = "Attributes";
      // 
      // netFlexGridColours
      // 
      this.netFlexGridColours.AllowAddNew = true;
      this.netFlexGridColours.AllowDelete = true;
      this.netFlexGridColours.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.netFlexGridColours.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
      this.netFlexGridColours.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
      this.netFlexGridColours.AutoAdjustSize = false;
      this.netFlexGridColours.AutoClipboard = true;
      this.netFlexGridColours.ColumnInfo = resources.GetString("netFlexGridColours.ColumnInfo");
      this.netFlexGridColours.ExtendLastCol = true;
      this.netFlexGridColours.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.netFlexGridColours.Location = new System.Drawing.Point(12, 55);
      this.netFlexGridColours.Name = "netFlexGridColours";
      this.netFlexGridColours.Rows.Count = 1;
      this.netFlexGridColours.Rows.DefaultSize = 19;
      this.netFlexGridColours.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
      this.netFlexGridColours.Size = new System.Drawing.Size(412, 206);
      this.netFlexGridColours.StyleInfo = resources.GetString("netFlexGridColours.StyleInfo");
      this.netFlexGridColours.TabIndex = 37;
      this.netFlexGridColours.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridColours_CellChanged);
      // 
      // SectionAttributes
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "SectionAttributes";
      this.Load += new System.EventHandler(this.SectionGeneral_Load);
      this.panelMain.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridColours)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
