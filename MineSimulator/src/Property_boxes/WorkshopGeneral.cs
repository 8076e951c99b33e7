/*
 * Edits the start delay settings of one or more workshops: whether a start delay is used, and its
 * time distribution shown in a grid. The constructor casts the selected locations to workshops.
 * LoadData then fills the checkbox and grid from the first workshop, builds the grid only once and
 * tints a control when another workshop differs. An edit marks the touched control through its Tag
 * and sets dirty. After checking the grid, SaveData copies only the marked values into every
 * workshop. Paste loads a clone of the first workshop carrying the pasted values and marks both
 * controls so that the next save applies them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using SimDataStorage;
using WeifenLuo.WinFormsUI.Docking;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
  public class WorkshopGeneral : MineSimulator.Property_boxes.PropertyTab
  {
    /// <summary>
    /// The workshops being edited. SaveData and Paste use its first entry as a template, so it must
    /// not be empty.
    /// </summary>
    private System.Collections.Generic.List<WorkshopData> LocationList;

    /// <summary>
    /// The distribution that LoadData binds to the grid; SaveData copies it into the workshops.
    /// </summary>
    private DistributionInfoList StartDelay;
    private System.Drawing.Color ColorDifferent = DataStorage.ColorDifferent;

    #region Constructor
    public WorkshopGeneral(System.Collections.Generic.List<LocationData> locList, ModelDataHolder modelData)
      : base(PropertyTabTypeEnum.General, modelData)
    {
      this.InitializeComponent();
      this.Init();

      // LocConverter turns each location into a WorkshopData by a cast.
      this.LocationList = locList.ConvertAll(LocConverter);
      this.LoadData(this.LocationList, false);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Init
    /// </summary>
    private void Init()
    {
      this.Caption = MineSim.LoadingBayGeneral_Caption;
      this.BackColor = DataStorage.Instance.BackgroundColor;
      this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
      this.Visible = true;
    }

    /// <summary>
    /// Save Data
    /// </summary>
    /// <param name="error"></param>
    /// <returns></returns>
    public override bool SaveData(out string error)
    {
      error = "";
      System.Collections.Generic.List<WorkshopData> locationList = new System.Collections.Generic.List<WorkshopData>();
      // The list holds every workshop, plus a clone of the first one inserted at index 0, so the
      // writes reach all the originals and that clone.
      locationList.AddRange(LocationList.GetRange(0, LocationList.Count));
      locationList.Insert(0, (WorkshopData)LocationList[0].Clone());

      WorkshopData loc = null;
      
      try
      {
        string invalid = "";
        DistributionInfoList distribution = null;

        // Runs before anything is written, so an invalid cell leaves all workshops untouched, and
        // the message lists the bad values.
        if (GridUtil.VerifyActivityTable(netFlexGridStartDelay, false, out invalid) == false)
        {
          error += String.Format("Start delay table has some invalid value:\n{0}\n", invalid);
          return false;
        }

        if (netFlexGridStartDelay.Tag != null)
        {
          if (distribution == null)
          {
            // Uses the same 3600d as CreateActivityTimeTable in LoadData, so load and save treat
            // the grid values alike.
            GridUtil.SaveActivityTable(this.ModelData.Settings, netFlexGridStartDelay, Activity.ActivityTimeTypeEnum.TIMETYPEENUM_DURATION, 3600d, null);
            distribution = this.StartDelay;
          }
        }

        for (int i = 0; i < locationList.Count; i++)
        {
          loc = locationList[i];

          if (netFlexGridStartDelay.Tag != null)
          {
            // Each workshop gets its own clone, so a later edit to one distribution does not reach
            // the others or the grid's list.
            loc.StartDelay = (DistributionInfoList)Cloner.Clone(distribution);
          }
          
          // The checkbox and the grid are tracked separately, so changing one leaves the other
          // field as each workshop had it.
          if (checkBoxUseStartDelay.Tag != null)
          {
            loc.UseStartDelay = checkBoxUseStartDelay.Checked;
          }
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
      WorkshopData loc = (WorkshopData)dataObject;

      WorkshopData targetLoc = default;
      targetLoc = (WorkshopData)LocationList[0].Clone();
      // Deep-cloned, so the pasted object and the target share no distribution.
      targetLoc.StartDelay = (DistributionInfoList)Cloner.Clone(loc.StartDelay);
      targetLoc.SpecificAllowedRockTypeToRecieveGuid = loc.SpecificAllowedRockTypeToRecieveGuid;
      targetLoc.UseStartDelay = loc.UseStartDelay;

      System.Collections.Generic.List<WorkshopData> locList = new System.Collections.Generic.List<WorkshopData>();
      locList.Add(targetLoc);

      // LocationList is not replaced, so the next save still targets the workshops the tab was
      // opened for.
      this.LoadData(locList, true);

      // ResetTAG in LoadData cleared the marks, so both controls are set again; otherwise SaveData
      // would skip the pasted values.
      this.checkBoxUseStartDelay.Tag = 1;
      this.netFlexGridStartDelay.Tag = 1;
      this.dirty = true;
    }

    /// <summary>
    /// LoadData
    /// </summary>
    /// <param name="locList"></param>
    /// <param name="paste"></param>
    private void LoadData(System.Collections.Generic.List<WorkshopData> locList, bool paste)
    {
      WorkshopData firstLocation = null;
      WorkshopData location = null;
      // Keeps ControlValueChanged from marking controls while values are set in code. The
      // CheckedChanged handler still enables or disables the grid.
      this.EnableEvents = false;

      for (int i = 0; i < locList.Count; i++)
      {
        //
        // Workshops specific
        //
        location = locList[i];

        // A workshop whose flag differs from the first one tints the checkbox and leaves Checked
        // as it was; a matching one sets it.
        if (firstLocation != null && firstLocation.UseStartDelay != location.UseStartDelay)
          checkBoxUseStartDelay.BackColor = ColorDifferent;
        else
          checkBoxUseStartDelay.Checked = location.UseStartDelay;

        //
        // Locationdata
        //
        if (firstLocation != null && !firstLocation.StartDelay.EqualsTo(location.StartDelay))
          netFlexGridStartDelay.BackColor = ColorDifferent;
        else if (firstLocation == null)
        {
          ///////////////////
          // Start delay
          //

          int diff = netFlexGridStartDelay.Height;

          // A workshop without a distribution gets a fixed constant value, so the grid always
          // has a list to bind to and save into.
          if (location.StartDelay == null)
          {
            this.StartDelay = new DistributionInfoList(ValueBasisEnum.VALUE_FIXED, false)
            {
              DistributionType = DistributionInfo.DistributionEnum.Constant
            };
          }
          else
          {
            this.StartDelay = location.StartDelay;
          }

          // The grid is built only once, from the first workshop; the other workshops are only
          // compared against it.
          GridUtil.CreateActivityTimeTable(
            this.ModelData,
            this.netFlexGridStartDelay,
            StartDelay,
            Activity.ActivityTimeTypeEnum.TIMETYPEENUM_DURATION,
            true,
            3600d,
            false,
            null);

          // Caps the grid's height at the bottom of its last row plus 10 pixels.
          Size size = new System.Drawing.Size(netFlexGridStartDelay.Width, netFlexGridStartDelay.Rows[netFlexGridStartDelay.Rows.Count - 1].Bottom + 10);

          this.netFlexGridStartDelay.SetMaximumSize(size);
          this.netFlexGridStartDelay.OnRowColChanged(0);

          // The tab grows by as much as the grid did; for example, a grid going from the designer
          // height of 24 to 100 adds 76.
          diff = this.netFlexGridStartDelay.Height - diff;
          this.Height += diff;
        }

        if (i == 0)
        {
          firstLocation = location;
        }
      }

      this.dirty = false;
      this.EnableEvents = true;

      // Runs after EnableEvents is back on and clears the Tags, so the load itself counts as no
      // change.
      ResetTAG(this.Controls);
    }

    private void ResetTAG(System.Windows.Forms.Control.ControlCollection ctr)
    {
      foreach (System.Windows.Forms.Control ctrl in ctr)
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
    #endregion

    #region Public methods
    /// <summary>
    /// Converter
    /// </summary>
    /// <param name="loc"></param>
    /// <returns></returns>
    public static WorkshopData LocConverter(LocationData loc)
    {
      return (WorkshopData)loc;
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
      // Tag = 1 is the change mark that SaveData checks. It is not set while LoadData has events
      // turned off.
      if (EnableEvents == true)
      {
        ((Control)sender).Tag = 1;
        this.dirty = true;
      }
    }

    private void checkBoxUseStartDelay_CheckedChanged(object sender, EventArgs e)
    {
      // Enabled follows the checkbox even while events are off, so a load also decides whether the
      // grid can be edited.
      this.netFlexGridStartDelay.Enabled = this.checkBoxUseStartDelay.Checked;
      ControlValueChanged(sender, e);
    }

    /// <summary>
    /// netFlexGridStartDelay_CellChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void netFlexGridStartDelay_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
    {
      ControlValueChanged(sender, e);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ImageList imageList1;
    private Label labelStartDelay;
    private CheckBox checkBoxUseStartDelay;
    private NETFlexGrid.NETFlexGrid netFlexGridStartDelay;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkshopGeneral));
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.checkBoxUseStartDelay = new System.Windows.Forms.CheckBox();
      this.netFlexGridStartDelay = new NETFlexGrid.NETFlexGrid();
      this.labelStartDelay = new System.Windows.Forms.Label();
      this.panelMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridStartDelay)).BeginInit();
      this.SuspendLayout();
      // 
      // panelMain
      // 
      this.panelMain.Controls.Add(this.checkBoxUseStartDelay);
      this.panelMain.Controls.Add(this.netFlexGridStartDelay);
      this.panelMain.Controls.Add(this.labelStartDelay);
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "delete.ico");
      this.imageList1.Images.SetKeyName(1, "Properties.ico");
      // 
      // checkBoxUseStartDelay
      // 
      this.checkBoxUseStartDelay.AutoSize = true;
      this.checkBoxUseStartDelay.Location = new System.Drawing.Point(18, 19);
      this.checkBoxUseStartDelay.Name = "checkBoxUseStartDelay";
      this.checkBoxUseStartDelay.Size = new System.Drawing.Size(96, 17);
      this.checkBoxUseStartDelay.TabIndex = 2;
      this.checkBoxUseStartDelay.Text = "Use start delay";
      this.checkBoxUseStartDelay.UseVisualStyleBackColor = true;
      this.checkBoxUseStartDelay.CheckedChanged += new System.EventHandler(this.checkBoxUseStartDelay_CheckedChanged);
      // 
      // netFlexGridStartDelay
      // 
      this.netFlexGridStartDelay.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.netFlexGridStartDelay.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this.netFlexGridStartDelay.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.netFlexGridStartDelay.AutoAdjustSize = false;
      this.netFlexGridStartDelay.AutoClipboard = true;
      this.netFlexGridStartDelay.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
      this.netFlexGridStartDelay.Enabled = false;
      this.netFlexGridStartDelay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.netFlexGridStartDelay.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
      this.netFlexGridStartDelay.Location = new System.Drawing.Point(18, 52);
      this.netFlexGridStartDelay.Name = "netFlexGridStartDelay";
      this.netFlexGridStartDelay.Rows.Count = 1;
      this.netFlexGridStartDelay.Rows.DefaultSize = 19;
      this.netFlexGridStartDelay.Size = new System.Drawing.Size(404, 24);
      this.netFlexGridStartDelay.StyleInfo = resources.GetString("netFlexGridStartDelay.StyleInfo");
      this.netFlexGridStartDelay.TabIndex = 3;
      this.netFlexGridStartDelay.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridStartDelay_CellChanged);
      // 
      // labelStartDelay
      // 
      this.labelStartDelay.Location = new System.Drawing.Point(15, 39);
      this.labelStartDelay.Name = "labelStartDelay";
      this.labelStartDelay.Size = new System.Drawing.Size(161, 20);
      this.labelStartDelay.TabIndex = 9;
      this.labelStartDelay.Text = "Start delay h):";
      // 
      // WorkshopGeneral
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "WorkshopGeneral";
      this.panelMain.ResumeLayout(false);
      this.panelMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.netFlexGridStartDelay)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
