/*
 * Edits the model's list of area availability entries in a grid, where each row holds an enable
 * flag, a mine area string, and MTBF then MTTR value columns. The number of value columns depends
 * on the distribution types picked in two combos. LoadData works on a copy of the model's list,
 * and PrintData turns it into columns and rows; SaveCurrentData reads the grid back into that
 * copy. A combo change first reads the grid under the old type, then changes the type and redraws.
 * Values show in hours and are kept in seconds, and the model only receives the copy in SaveData
 * once it verifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using SimDataStorage;
using C1.Win.C1FlexGrid;
using System.Drawing;

#pragma warning disable CS1591

namespace MineSimulator.Controls
{
  public class AreaAvailabilityOptionsControl : OptionPropertyPage
  {
    /// <summary>
    /// Ids stored in each added value column's ColumnInfo: MTBF columns get ID_MTBF1 - i (-1, -2,
    /// -3 for the first three), and MTTR columns get ID_MTTR1 - i (-4, -5, -6).
    /// </summary>
    const int ID_MTBF1 = -1;
    const int ID_MTBF2 = -2;
    const int ID_MTBF3 = -3;
    const int ID_MTTR1 = -4;
    const int ID_MTTR2 = -5;
    const int ID_MTTR3 = -6;

    /// <summary>
    /// Working copy that the grid edits; ModelData only gets it when SaveData succeeds.
    /// </summary>
    AreaAvailabilityList TheList;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBoxAreaAvailability;
    private NETFlexGrid.NETFlexGrid netFlexGridAreaAvailabilities;
    private System.Windows.Forms.Label labelDsitributionMtbf;
    private System.Windows.Forms.ComboBox comboBoxDistributionMtbf;
    private System.Windows.Forms.ComboBox comboBoxDistributionMttr;
    private System.Windows.Forms.Label labelDistributionMttr;


    public AreaAvailabilityOptionsControl(ModelDataHolder modelData)
      : base(modelData, "Area availability")
    {
      // The combos must be filled before LoadData, because LoadData selects their items by
      // distribution type.
      InitializeComponent();
      Image = MineSim.Areas;

      this.FillDistributionTypeCombos();

      LoadData();
    }

    /// <summary>
    /// The list is verified only when the grid was read without an exception. On any error
    /// ModelData is left as it was and the message comes back in error.
    /// </summary>
    public override bool SaveData(out string error)
    {
      error = "";
      if (SaveCurrentData(out error))
      {
        TheList.Verify(out error);
      }
      if (error == "")
      {
        ModelData.AreaAvailabilities = TheList;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Rebuilds TheList from the grid's data rows in grid order, skipping the add-new row. Rows
    /// that came from PrintData reuse their AreaAvailabilityInfo, so data the grid does not show
    /// stays with them. Any exception, such as a non-numeric cell, ends the read and returns false
    /// with its message. Because TheList is cleared first, it may then hold only the rows read so
    /// far.
    /// </summary>
    bool SaveCurrentData(out string error)
    {
      error = "";
      try
      {
        string s;
        Row row = null;
        AreaAvailabilityInfo info = null;
        int[] areas;
        int nMtbfColumns = 0;
        int nMttrColumns = 0;
        // get the distribution types
        string[] captions = GridUtil.ValueCaptions(TheList.DistributionTypeMtbf, Guid.Empty);
        // Column counts come from the same captions PrintData uses, so the indexes here match the
        // columns it inserted.
        nMtbfColumns = captions.Length;
        captions = GridUtil.ValueCaptions(TheList.DistributionTypeMttr, Guid.Empty);
        nMttrColumns = captions.Length;

        // get the value
        double val = 0d;
        int i;
        int j;
        string errmsg = "";
        bool isNew = false;
        DistributionInfo dt;
        DistributionInfo dt2;

        // Clearing first means rows removed from the grid drop out of the list.
        TheList.Clear();
        for (j = netFlexGridAreaAvailabilities.Rows.Fixed; j < netFlexGridAreaAvailabilities.Rows.Count; j++)
        {
          row = netFlexGridAreaAvailabilities.Rows[j];
          if (!row.IsNew)
          {
            // get row info
            if (row.UserData != null && ((RowInfo)row.UserData).TheObject != null)
            {
              info = (AreaAvailabilityInfo)((RowInfo)row.UserData).TheObject;
            }
            else
            {
              // Rows the user added carry RowInfo(null) from OwnerDrawCell, or no RowInfo at all,
              // so they get a fresh entry here.
              info = new AreaAvailabilityInfo();
            }
            info.Mtbf.DistributionType = TheList.DistributionTypeMtbf;
            info.Mttr.DistributionType = TheList.DistributionTypeMttr;
            // An empty Enable cell converts to false.
            info.Enable = Convert.ToBoolean(row["Enable"]);
            s = Convert.ToString(row["MineArea"]);
            if (!string.IsNullOrEmpty(s))
            {
              // fill array with mine areas
              areas = DataStorage.BuildAreaArray(s);
              info.Areas = new List<int>(areas);
            }
            else
            {
              // An empty area cell stores null rather than an empty list.
              info.Areas = null;
            }

            // get the mtbf distributions
            isNew = false;
            dt = info.Mtbf.GetDistribution(Guid.Empty);
            if (dt == null)
            {
              dt = new DistributionInfo(TheList.DistributionTypeMtbf);
              isNew = true;
            }
            for (i = 0; i < nMtbfColumns; i++)
            {
              // Value columns start at grid column 2, and MTTR follows the MTBF ones. For example,
              // with 2 MTBF and 1 MTTR captions, MTBF is read from columns 2 and 3 and MTTR from
              // column 4. Hours become seconds: 1.5 h is stored as 5400.
              val = Convert.ToDouble(row[2 + i]);
              dt.ValueList[i] = val * 3600;
            }
            errmsg = "";
            // no errors accepted
            if (!dt.IsEmpty && dt.Verify(out errmsg))
            {
              if (isNew)
              {
                info.Mtbf.AddToList(dt);
              }
            }

            // get the mttr distributions
            isNew = false;
            dt2 = info.Mttr.GetDistribution(Guid.Empty);
            if (dt2 == null)
            {
              dt2 = new DistributionInfo(TheList.DistributionTypeMttr);
              isNew = true;
            }
            for (i = 0; i < nMttrColumns; i++)
            {
              val = Convert.ToDouble(row[2 + nMtbfColumns + i]);
              dt2.ValueList[i] = val * 3600;
            }
            errmsg = "";
            // no errors accepted
            if (!dt2.IsEmpty && dt2.Verify(out errmsg))
            {
              if (isNew)
              {
                info.Mttr.AddToList(dt2);
              }
            }
            TheList.Add(info);
          } // not new
        } // for each grid line
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      if (error == "") return true;
      return false;

    }

    /// <summary>
    /// Both combos receive the same items in enum order.
    /// </summary>
    void FillDistributionTypeCombos()
    {
      
      comboBoxDistributionMtbf.Items.Clear();
      comboBoxDistributionMttr.Items.Clear();
      string[] names = Enum.GetNames(typeof(DistributionInfo.DistributionEnum));
      DistributionInfo.DistributionEnum t;
      // The program's types run from 0 to UserDefined; Unknown after them is no type.
      for (int i = 0; i <= (int)DistributionInfo.DistributionEnum.UserDefined; i++)
      {
        // Enum.GetNames returns names in value order, so names[i] matches value i while the values
        // run without gaps from 0.
        t = (DistributionInfo.DistributionEnum)Enum.Parse(typeof(DistributionInfo.DistributionEnum), names[i]);
        // UserDefined is never offered in either combo. A stored list of that type leaves its
        // combo with no selection.
        if (names[i] != DistributionInfo.DistributionEnum.UserDefined.ToString())
        {
          comboBoxDistributionMtbf.Items.Add(new DistributionInfoForPresentation(t, names[i]));
          comboBoxDistributionMttr.Items.Add(new DistributionInfoForPresentation(t, names[i]));
        }
      }
    }


    void LoadData()
    {

      if (ModelData.AreaAvailabilities != null)
      {
        // Cloning keeps grid edits away from ModelData until SaveData assigns the list.
        TheList = (AreaAvailabilityList)Cloner.Clone(ModelData.AreaAvailabilities);

      }
      else
      {
        TheList = new AreaAvailabilityList();
        // A new list starts with a constant MTTR; its MTBF type keeps the list's own default.
        TheList.DistributionTypeMttr = DistributionInfo.DistributionEnum.Constant;
      }
      // With events off, setting SelectedIndex does not run the change handlers. Those handlers
      // would call SaveCurrentData on a still-empty grid and clear TheList.
      EnableEvents = false;
      int i;
      DistributionInfoForPresentation dtp = null;
      for (i = 0; i < comboBoxDistributionMtbf.Items.Count; i++)
      {
        dtp = (DistributionInfoForPresentation)comboBoxDistributionMtbf.Items[i];
        if (dtp.DistributionType == TheList.DistributionTypeMtbf)
        {
          comboBoxDistributionMtbf.SelectedIndex = i;
          break;
        }
      }
      for (i = 0; i < comboBoxDistributionMttr.Items.Count; i++)
      {
        dtp = (DistributionInfoForPresentation)comboBoxDistributionMttr.Items[i];
        if (dtp.DistributionType == TheList.DistributionTypeMttr)
        {
          comboBoxDistributionMttr.SelectedIndex = i;
          break;
        }
      }
      EnableEvents = true;
      PrintData(TheList);
    }

    /// <summary>
    /// Rebuilds the grid from data: old value columns and rows go, new value columns are inserted
    /// for the current types, and one row is added per list entry.
    /// </summary>
    void PrintData(AreaAvailabilityList data)
    {
      // remove existing columns
      int i;
      // Only columns tagged with ColumnInfo by this method carry UserData. The i-- re-checks the
      // same index after a removal, since the next column moves into it.
      for (i = netFlexGridAreaAvailabilities.Cols.Fixed; i < netFlexGridAreaAvailabilities.Cols.Count; i++)
      {
        if (netFlexGridAreaAvailabilities.Cols[i].UserData != null)
        {
          netFlexGridAreaAvailabilities.Cols.Remove(i--);
        }
      }
      // remove existing rows
      for (i = netFlexGridAreaAvailabilities.Rows.Fixed; i < netFlexGridAreaAvailabilities.Rows.Count; i++)
      {
        // Each remove button is a child control of the grid. Unhooking and removing it before the
        // rows are dropped keeps old buttons from staying on screen.
        if (netFlexGridAreaAvailabilities.Rows[i].UserData != null && ((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton != null)
        {
          // remove the button
          ((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton.Click -= cellButton_Click;
          netFlexGridAreaAvailabilities.Controls.Remove(((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton);
          ((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton = null;
        }
      }
      netFlexGridAreaAvailabilities.Rows.Count = netFlexGridAreaAvailabilities.Rows.Fixed;
      Row row = null;
      Column col = null;
      int nMtbfColumns = 0;
      string[] captions = GridUtil.ValueCaptions(TheList.DistributionTypeMtbf, Guid.Empty);
      nMtbfColumns = captions.Length;

      // add the columns
      int indexRemove = netFlexGridAreaAvailabilities.Cols["Remove"].SafeIndex;
      for (i = 0; i < captions.Length; i++)
      {
        // Inserting at indexRemove++ places each new column after the previous one, so the MTBF
        // columns come first, then MTTR, and Remove stays last.
        col = netFlexGridAreaAvailabilities.Cols.Insert(indexRemove++);
        col.DataType = typeof(System.Double);
        col.WidthDisplay = 50;
        col.Caption = "MTBF (h)";
        // The value name goes in the second fixed row. The first holds "MTBF (h)" or "MTTR (h)",
        // merged across columns by the Load handler.
        col[1] = captions[i];
        col.UserData = new ColumnInfo(ID_MTBF1 - i, "mtbf", true);
      }
      captions = GridUtil.ValueCaptions(TheList.DistributionTypeMttr, Guid.Empty);
      for (i = 0; i < captions.Length; i++)
      {
        col = netFlexGridAreaAvailabilities.Cols.Insert(indexRemove++);
        col.DataType = typeof(System.Double);
        col.WidthDisplay = 50;
        col.Caption = "MTTR (h)";
        col[1] = captions[i];
        col.UserData = new ColumnInfo(ID_MTTR1 - i, "mtbf", true);
      }

      int j;
      DistributionInfo dt;
      RowInfo ri;
      for (i = 0; i < TheList.Count; i++)
      {
        row = netFlexGridAreaAvailabilities.Rows.Add();

        // The RowInfo links the row to its entry, so SaveCurrentData updates that same object.
        ri = new RowInfo(TheList[i]);
        row.UserData = ri;

        row["Enable"] = TheList[i].Enable;
        if (TheList[i].Areas != null)
        {
          row["MineArea"] = DataStorage.BuildAreaString(TheList[i].Areas.ToArray());
        }

        dt = TheList[i].Mtbf.GetDistribution(Guid.Empty);
        if (dt != null)
        {
          for (j = 0; j < dt.ValueList.Length; j++)
          {
            // Seconds shown as hours: 7200 displays as 2.
            row[2 + j] = dt.ValueList[j] / 3600;
          }
        }
        dt = TheList[i].Mttr.GetDistribution(Guid.Empty);
        if (dt != null)
        {
          for (j = 0; j < dt.ValueList.Length; j++)
          {
            row[2 + nMtbfColumns + j] = dt.ValueList[j] / 3600;
          }
        }
      }
      netFlexGridAreaAvailabilities.OnRowColChanged(0);
      EnableEvents = true;
    }


    /// <summary>
    /// The grid is read under the old type first, so current values are kept before the columns
    /// change. If that read fails, TheList's type stays and the grid is not redrawn.
    /// </summary>
    private void comboBoxDistributionMtbf_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (EnableEvents)
      {
        string error = null;
        if (SaveCurrentData(out error))
        {
          DistributionInfoForPresentation p = (DistributionInfoForPresentation)comboBoxDistributionMtbf.SelectedItem;
          if (p != null)
          {
            TheList.DistributionTypeMtbf = p.DistributionType;
            PrintData(TheList);
          }
        }
      }

    }

    /// <summary>
    /// Only edits in data rows made while events are on mark the page dirty, so loading and header
    /// cells do not.
    /// </summary>
    private void netFlexGridAreaAvailabilities_CellChanged(object sender, RowColEventArgs e)
    {
      if (EnableEvents && e.Row >= netFlexGridAreaAvailabilities.Rows.Fixed)
      {
        dirty = true;
      }
    }

    /// <summary>
    /// Fits the grid inside the group box: the height loses the grid's top offset plus 8 pixels,
    /// and the width loses the left margin on both sides.
    /// </summary>
    private void AreaAvailabilityOptionsControl_Load(object sender, EventArgs e)
    {
      Size s = groupBoxAreaAvailability.Size;
      s.Height -= (netFlexGridAreaAvailabilities.Top + 8);
      s.Width -= (netFlexGridAreaAvailabilities.Left * 2);
      netFlexGridAreaAvailabilities.SetMaximumSize(s);
      netFlexGridAreaAvailabilities.AllowMerging = AllowMergingEnum.FixedOnly;
      // Merging row 0 joins the repeated "MTBF (h)" and "MTTR (h)" captions into one header each.
      netFlexGridAreaAvailabilities.Rows[0].AllowMerging = true;
    }

    private void netFlexGridAreaAvailabilities_AfterAddRow(object sender, RowColEventArgs e)
    {
      // set add new
      netFlexGridAreaAvailabilities.OnRowColChanged(0);
    }

    /// <summary>
    /// Asks before deleting a grid row. Afterwards it drops the buttons of the rows below, so
    /// OwnerDrawCell remakes them with the right position and row index. TheList changes only at
    /// the next SaveCurrentData.
    /// </summary>
    void cellButton_Click(object sender, EventArgs e)
    {
      // find the clicked row
      int row = ((Point)((Control)sender).Tag).Y;
      RowInfo rInfo = (RowInfo)netFlexGridAreaAvailabilities.Rows[row].UserData;
      AreaAvailabilityInfo info = (AreaAvailabilityInfo)rInfo.TheObject;

      int i;
      // Shows a 1-based data row number: grid row 2, the first after the two fixed rows, appears
      // as row 1.
      if (MessageBox.Show(string.Format("Are you sure you want to remove the info at row {0}?", row - netFlexGridAreaAvailabilities.Rows.Fixed+1), "Remove availability info", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
      {

        netFlexGridAreaAvailabilities.Controls.Remove(rInfo.RemoveButton);

        //  remove row from grid
        netFlexGridAreaAvailabilities.Rows.Remove(row);

        // redraw the cells
        for (i = row; i < netFlexGridAreaAvailabilities.Rows.Count; i++)
        {
          if (netFlexGridAreaAvailabilities.Rows[i].UserData != null && ((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton != null)
          {
            // remove the button
            ((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton.Click -= cellButton_Click;
            netFlexGridAreaAvailabilities.Controls.Remove(((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton);
            ((RowInfo)netFlexGridAreaAvailabilities.Rows[i].UserData).RemoveButton = null;
          }
        }
        dirty = true;
        netFlexGridAreaAvailabilities.OnRowColChanged(0);
        netFlexGridAreaAvailabilities.Refresh();
      }
    }

    /// <summary>
    /// Draws the Remove column. The cell image is kept and a delete button is laid over it for rows
    /// with a RowInfo, or for data rows other than the last, add-new row.
    /// </summary>
    private void netFlexGridAreaAvailabilities_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
    {
      if (netFlexGridAreaAvailabilities.Cols["Remove"].SafeIndex == e.Col)
      {
        // add cell button
        if (netFlexGridAreaAvailabilities.Rows[e.Row].UserData != null || (e.Row >= netFlexGridAreaAvailabilities.Rows.Fixed && e.Row < netFlexGridAreaAvailabilities.Rows.Count-1))

        {
          // show the current cell image remains
          e.DrawCell();

          RowInfo info = null;
          if (netFlexGridAreaAvailabilities.Rows[e.Row].UserData != null)
          {
            info = (RowInfo)netFlexGridAreaAvailabilities.Rows[e.Row].UserData;
          }
          else
          {
            // A row added by hand gets RowInfo(null) here so it can hold its button.
            info = new RowInfo(null);
            netFlexGridAreaAvailabilities.Rows[e.Row].UserData = info;
          }
          if (info.RemoveButton == null)
          {
            // With HideUnusedComponents on, no button is made and such rows cannot be removed.
            if (!CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.HideUnusedComponents))
            {
              info.RemoveButton = new Button();
              info.RemoveButton.Text = "";
              Rectangle rect = netFlexGridAreaAvailabilities.GetCellRect(e.Row, netFlexGridAreaAvailabilities.Cols["Remove"].SafeIndex);
              info.RemoveButton.Location = new Point(rect.Left, rect.Top);
              info.RemoveButton.BackColor = SystemColors.Control;
              info.RemoveButton.Size = new Size(rect.Width, rect.Height);
              // Y stores the grid row at creation time; cellButton_Click reads it back.
              info.RemoveButton.Tag = new Point(0, e.Row);
              info.RemoveButton.Image = MineSim.deleteico;
              info.RemoveButton.Click += cellButton_Click;
              netFlexGridAreaAvailabilities.Controls.Add(info.RemoveButton);

            }
          }
          e.Handled = true;
        }
      }

    }

    /// <summary>
    /// Same order as the MTBF handler: read the grid under the old type, then change the MTTR type
    /// and redraw.
    /// </summary>
    private void comboBoxDistributionMttr_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (EnableEvents)
      {
        string error = null;
        if (SaveCurrentData(out error))
        {
          DistributionInfoForPresentation p = (DistributionInfoForPresentation)comboBoxDistributionMttr.SelectedItem;
          if (p != null)
          {
            TheList.DistributionTypeMttr = p.DistributionType;
            PrintData(TheList);
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout and event wiring for the group box, combos and grid. The grid's base columns,
    /// including Enable, MineArea and Remove, come from the resources. It has two fixed header
    /// rows, and owner drawing lets the Remove column carry buttons.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AreaAvailabilityOptionsControl));
      this.groupBoxAreaAvailability = new System.Windows.Forms.GroupBox();
      this.labelDsitributionMtbf = new System.Windows.Forms.Label();
      this.comboBoxDistributionMtbf = new System.Windows.Forms.ComboBox();
      this.netFlexGridAreaAvailabilities = new NETFlexGrid.NETFlexGrid();
      this.labelDistributionMttr = new System.Windows.Forms.Label();
      this.comboBoxDistributionMttr = new System.Windows.Forms.ComboBox();
      this.groupBoxAreaAvailability.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAreaAvailabilities)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBoxAreaAvailability
      // 
      this.groupBoxAreaAvailability.Controls.Add(this.comboBoxDistributionMttr);
      this.groupBoxAreaAvailability.Controls.Add(this.labelDistributionMttr);
      this.groupBoxAreaAvailability.Controls.Add(this.labelDsitributionMtbf);
      this.groupBoxAreaAvailability.Controls.Add(this.comboBoxDistributionMtbf);
      this.groupBoxAreaAvailability.Controls.Add(this.netFlexGridAreaAvailabilities);
      this.groupBoxAreaAvailability.Location = new System.Drawing.Point(12, 13);
      this.groupBoxAreaAvailability.Name = "groupBoxAreaAvailability";
      this.groupBoxAreaAvailability.Size = new System.Drawing.Size(429, 227);
      this.groupBoxAreaAvailability.TabIndex = 0;
      this.groupBoxAreaAvailability.TabStop = false;
      this.groupBoxAreaAvailability.Text = "Area availability";
      // 
      // labelDsitributionMtbf
      // 
      this.labelDsitributionMtbf.AutoSize = true;
      this.labelDsitributionMtbf.Location = new System.Drawing.Point(6, 20);
      this.labelDsitributionMtbf.Name = "labelDsitributionMtbf";
      this.labelDsitributionMtbf.Size = new System.Drawing.Size(117, 13);
      this.labelDsitributionMtbf.TabIndex = 12;
      this.labelDsitributionMtbf.Text = "Distribution type MTBF:";
      // 
      // comboBoxDistributionMtbf
      // 
      this.comboBoxDistributionMtbf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxDistributionMtbf.FormattingEnabled = true;
      this.comboBoxDistributionMtbf.Location = new System.Drawing.Point(252, 17);
      this.comboBoxDistributionMtbf.Name = "comboBoxDistributionMtbf";
      this.comboBoxDistributionMtbf.Size = new System.Drawing.Size(171, 21);
      this.comboBoxDistributionMtbf.TabIndex = 11;
      this.comboBoxDistributionMtbf.SelectedIndexChanged += new System.EventHandler(this.comboBoxDistributionMtbf_SelectedIndexChanged);
      // 
      // netFlexGridAreaAvailabilities
      // 
      this.netFlexGridAreaAvailabilities.AllowAddNew = true;
      this.netFlexGridAreaAvailabilities.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.netFlexGridAreaAvailabilities.AutoAdjustSize = false;
      this.netFlexGridAreaAvailabilities.AutoClipboard = true;
      this.netFlexGridAreaAvailabilities.ColumnInfo = resources.GetString("netFlexGridAreaAvailabilities.ColumnInfo");
      this.netFlexGridAreaAvailabilities.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.netFlexGridAreaAvailabilities.EnableContextMenu = true;
      this.netFlexGridAreaAvailabilities.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.netFlexGridAreaAvailabilities.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.netFlexGridAreaAvailabilities.Location = new System.Drawing.Point(6, 68);
      this.netFlexGridAreaAvailabilities.Name = "netFlexGridAreaAvailabilities";
      this.netFlexGridAreaAvailabilities.Rows.Count = 2;
      this.netFlexGridAreaAvailabilities.Rows.DefaultSize = 19;
      this.netFlexGridAreaAvailabilities.Rows.Fixed = 2;
      this.netFlexGridAreaAvailabilities.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.netFlexGridAreaAvailabilities.Size = new System.Drawing.Size(417, 153);
      this.netFlexGridAreaAvailabilities.StyleInfo = resources.GetString("netFlexGridAreaAvailabilities.StyleInfo");
      this.netFlexGridAreaAvailabilities.TabIndex = 10;
      this.netFlexGridAreaAvailabilities.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAreaAvailabilities_AfterAddRow);
      this.netFlexGridAreaAvailabilities.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridAreaAvailabilities_CellChanged);
      this.netFlexGridAreaAvailabilities.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridAreaAvailabilities_OwnerDrawCell);
      // 
      // labelDistributionMttr
      // 
      this.labelDistributionMttr.AutoSize = true;
      this.labelDistributionMttr.Location = new System.Drawing.Point(6, 44);
      this.labelDistributionMttr.Name = "labelDistributionMttr";
      this.labelDistributionMttr.Size = new System.Drawing.Size(119, 13);
      this.labelDistributionMttr.TabIndex = 13;
      this.labelDistributionMttr.Text = "Distribution type MTTR:";
      // 
      // comboBoxDistributionMttr
      // 
      this.comboBoxDistributionMttr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxDistributionMttr.FormattingEnabled = true;
      this.comboBoxDistributionMttr.Location = new System.Drawing.Point(252, 41);
      this.comboBoxDistributionMttr.Name = "comboBoxDistributionMttr";
      this.comboBoxDistributionMttr.Size = new System.Drawing.Size(171, 21);
      this.comboBoxDistributionMttr.TabIndex = 14;
      this.comboBoxDistributionMttr.SelectedIndexChanged += new System.EventHandler(this.comboBoxDistributionMttr_SelectedIndexChanged);
      // 
      // AreaAvailabilityOptionsControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxAreaAvailability);
      this.Name = "AreaAvailabilityOptionsControl";
      this.Size = new System.Drawing.Size(456, 253);
      this.Load += new System.EventHandler(this.AreaAvailabilityOptionsControl_Load);
      this.groupBoxAreaAvailability.ResumeLayout(false);
      this.groupBoxAreaAvailability.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridAreaAvailabilities)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
