/*
 * Provides a property tab for editing boulder use, boulder settings and loading-transport
 * statistics on one or more recipient locations at once. The constructor casts the given locations
 * and loads them into the child controls, marking any value that differs from the first location
 * with a highlight colour. Controls record user edits by setting their Tag, which is cleared after
 * each load. SaveData then writes only edited values back into the location objects held in the
 * list.
 */
namespace MineSimulator.Property_boxes 
{
  using System;
  using System.Windows.Forms;
  using System.Collections.Generic;

  using SimDataStorage;
  using System.Drawing;
  using SyvoLia.Baseclasses;
  using MineSimulator.Controls;
  using SyvoLia.Core;

  public class RecipientAdvanced : PropertyTab 
  {
    #region Variables 
    /// <summary>
    /// The same objects the caller passed in, after a cast, so saving changes the caller's
    /// locations directly.
    /// </summary>
    private List<RecipientLocationData> LocationList;
    private System.ComponentModel.IContainer components;
    private ImageList imageList1;
    /// <summary>
    /// Background colour used to mark a control whose value differs between the selected locations.
    /// </summary>
    private Color ColorDifferent = DataStorage.ColorDifferent;
    private CheckBox checkBoxUseBoulders;
    private BoulderControl boulderControl1;
    private LoadingTransportCollectControl loadingTransportCollectControl1;
    #endregion

    #region Construction

    public RecipientAdvanced()
    {
      InitializeComponent();
    }

    public RecipientAdvanced(List<LocationData> locList, ModelDataHolder modelData) : base(PropertyTabTypeEnum.Dependency1, modelData)
     {
       InitializeComponent();
       Init();
       // Each element must really be a RecipientLocationData, or the cast in LocConverter throws.
       LocationList = locList.ConvertAll(LocConverter);
       LoadData(LocationList, false);
     }

    private void Init()
    {
      Caption = MineSim.LoadingBayAdvanced_Caption;
      
      BackColor = DataStorage.Instance.BackgroundColor;
      panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
      Visible = true;
     
    }

    #endregion

    #region Methods
    /// <summary>
    /// Needs at least one location, because the first one is cloned. Boulder errors are turned into
    /// an exception so that the catch returns false with that message.
    /// </summary>
    public override bool SaveData(out string error)
    {
      error = "";
      var newList = new List<RecipientLocationData>();
      newList.AddRange(LocationList.GetRange(0, LocationList.Count));
      // The list gets one extra element: a clone of the first location, placed in front. It
      // receives the same values as the others.
      newList.Insert(0, (RecipientLocationData)LocationList[0].Clone());

      RecipientLocationData enumLoc = null;

      if (boulderControl1.Dirty)
      {
        string boulderError;
        boulderControl1.SaveData(out boulderError);
        error = boulderError;
      }
      
      try
       {
        if (loadingTransportCollectControl1.Dirty)
        {
          // This runs before the boulder error is checked, so these settings are saved even when
          // the method then returns false.
          loadingTransportCollectControl1.SaveData();
        }

        if (string.IsNullOrEmpty(error))
         {
           for (int i = 0; i < newList.Count; i++)
           {
             enumLoc = newList[i];

             // A non-null Tag means the user changed the checkbox since the last load, so an
             // unchanged mixed selection keeps each location's own value.
             if (checkBoxUseBoulders.Tag != null)
                 enumLoc.UseBoulder = checkBoxUseBoulders.Checked;

             if ((checkBoxUseBoulders.Checked) 
                  && (boulderControl1.Dirty))
             {
               BoulderInfo bInfo = boulderControl1.BoulderData;
               // Every location is given the same BoulderInfo instance.
               enumLoc.BoulderData = bInfo;
             }

             if (loadingTransportCollectControl1.Dirty)
             {
               // Each location gets its own clone of the settings.
               enumLoc.LTSettings = (LTStatisticSettings)Cloner.Clone(loadingTransportCollectControl1.SavedData);
             }
           }
         }
         else
           throw new Exception(error);
       } // try
       catch (Exception ex)
       {
         error = ex.Message;
         return false;
       }

      return true;
    }
    
    /// <summary>
    /// Only the pasted LTSettings are taken. All other values come from a clone of the first
    /// current location.
    /// </summary>
    public override void Paste(object dataObject)
    {
      var loc = (RecipientLocationData)dataObject;
      var newLoc = (RecipientLocationData)LocationList[0].Clone();
      newLoc.LTSettings = (LTStatisticSettings)Cloner.Clone(loc.LTSettings);

      var newList = new List<RecipientLocationData>();
      newList.Add(newLoc);

      LoadData(newList, true);
      // Set after LoadData, because LoadData clears the dirty flag.
      loadingTransportCollectControl1.Dirty = true;
      dirty = true;
    }
    
    private void LoadData(List<RecipientLocationData> locList, bool paste)
    {
      if (locList != null)
      {
        RecipientLocationData firstLoc = null;
        RecipientLocationData enumLoc = null;

        // Stops ControlValueChanged from tagging controls while values are loaded in code.
        EnableEvents = false;
        for (int i = 0; i < locList.Count; i++)
        {
          enumLoc = locList[i];
          if (firstLoc != null && firstLoc.UseBoulder != enumLoc.UseBoulder)
            checkBoxUseBoulders.BackColor = ColorDifferent;
          else 
            if (firstLoc == null)
               checkBoxUseBoulders.Checked = enumLoc.UseBoulder;
          
          // Boulder data is compared by reference, so two separate but equal objects still count
          // as different.
          if (firstLoc != null && (object)firstLoc.BoulderData != (object)enumLoc.BoulderData)
            boulderControl1.BackColor = ColorDifferent;
          else
            if (firstLoc == null)
            {
              BoulderInfo boulderInfo = null;
              if (enumLoc.BoulderData == null )
                boulderInfo = new BoulderInfo(false);
              else
                boulderInfo = (BoulderInfo)Cloner.Clone(enumLoc.BoulderData);

              boulderControl1.LoadData(boulderInfo, ModelData);
            }

          if (firstLoc != null && !firstLoc.LTSettings.IsEqual(enumLoc.LTSettings))
          {
            loadingTransportCollectControl1.BackColor = ColorDifferent;
          }
          else
          {
            // Runs for the first location and for each one that matches it, so the control always
            // shows the first location's settings.
            loadingTransportCollectControl1.LoadData(enumLoc.LTSettings);
          }

          if (i == 0)
          firstLoc = enumLoc;
        }
        dirty = false;
        EnableEvents = true;
      }
      ResetTAG(Controls);
    }

    /// <summary>
    /// Walks the control tree and clears Tag only on leaf controls. The subtree of the
    /// loading-transport control is skipped.
    /// </summary>
    private void ResetTAG(Control.ControlCollection ctr)
    {
      foreach (Control ctrl in ctr)
      {
        if (ctrl is LoadingTransportCollectControl)
          continue;

        if (ctrl.Controls.Count > 0)
          ResetTAG(ctrl.Controls);
        else
          ctrl.Tag = null;
      }
    }
    
    private static RecipientLocationData LocConverter(LocationData loc)
    {
      return (RecipientLocationData)loc;
    }
    #endregion

    #region Properties
    public override bool Dirty
    {
      get
      {
        // The tab counts as dirty if it, or either child control, reports changes.
        return (base.Dirty
          || boulderControl1.Dirty
          || loadingTransportCollectControl1.Dirty);
      }
      set { base.Dirty = value; }
    }
    #endregion

    #region Control Events
    
    private void ControlValueChanged(object sender, EventArgs e)
    {

      if (EnableEvents)
      {
        ((Control)sender).Tag = 1;
        dirty = true;
      }
    }

    private void checkBoxUseBoulders_CheckedChanged(object sender, EventArgs e)
    {
      // Also fires when LoadData sets Checked, which keeps the enabled state of the boulder
      // control in step with the loaded value.
      boulderControl1.Enabled = checkBoxUseBoulders.Checked;
      ControlValueChanged(sender, e);
    }
    #endregion

    #region Dispose
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    
    #endregion

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipientAdvanced));
      imageList1 = new ImageList(components);
      boulderControl1 = new BoulderControl();
      checkBoxUseBoulders = new CheckBox();
      loadingTransportCollectControl1 = new LoadingTransportCollectControl();
      panelMain.SuspendLayout();
      SuspendLayout();
      // 
      // panelMain
      // 
      panelMain.Controls.Add(loadingTransportCollectControl1);
      panelMain.Controls.Add(checkBoxUseBoulders);
      panelMain.Controls.Add(boulderControl1);
      // 
      // imageList1
      // 
      imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      imageList1.TransparentColor = Color.Transparent;
      imageList1.Images.SetKeyName(0, "delete.ico");
      imageList1.Images.SetKeyName(1, "Properties.ico");
      // 
      // boulderControl1
      // 
      boulderControl1.Enabled = false;
      boulderControl1.Location = new Point(28, 31);
      boulderControl1.Name = "boulderControl1";
      boulderControl1.Size = new Size(304, 150);
      boulderControl1.TabIndex = 16;
      // 
      // checkBoxUseBoulders
      // 
      checkBoxUseBoulders.AutoSize = true;
      checkBoxUseBoulders.Location = new Point(15, 14);
      checkBoxUseBoulders.Name = "checkBoxUseBoulders";
      checkBoxUseBoulders.Size = new Size(88, 17);
      checkBoxUseBoulders.TabIndex = 17;
      checkBoxUseBoulders.Text = "Use boulders";
      checkBoxUseBoulders.UseVisualStyleBackColor = true;
      checkBoxUseBoulders.CheckedChanged += checkBoxUseBoulders_CheckedChanged;
      // 
      // loadingTransportCollectControl1
      // 
      loadingTransportCollectControl1.AllowCurrentAmount = true;
      loadingTransportCollectControl1.AllowDumpedAmount = false;
      loadingTransportCollectControl1.AllowFillGrade = true;
      loadingTransportCollectControl1.AllowHauledAmount = false;
      loadingTransportCollectControl1.AllowReceivedAmount = true;
      loadingTransportCollectControl1.AutoSize = true;
      loadingTransportCollectControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      loadingTransportCollectControl1.Location = new Point(15, 185);
      loadingTransportCollectControl1.Name = "loadingTransportCollectControl1";
      loadingTransportCollectControl1.ShowStatisticTypes = true;
      loadingTransportCollectControl1.Size = new Size(183, 95);
      loadingTransportCollectControl1.TabIndex = 39;

      // 
      // RecipientAdvanced
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Name = "RecipientAdvanced";
      panelMain.ResumeLayout(false);
      panelMain.PerformLayout();
      ResumeLayout(false);
    }
  }
}
