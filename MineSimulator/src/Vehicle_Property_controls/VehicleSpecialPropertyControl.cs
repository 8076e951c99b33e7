/*
 * Shows and edits consumables, time performance and machine-wear impact for the vehicles held by
 * the host control. PrintData copies the time performance list and the time affection object from
 * the first vehicle into two private fields, and loads the consumables editor from that vehicle as
 * well. The two Edit buttons open dialogs on those copies and mark a changed section by setting
 * the button's Tag. SaveData then writes each marked section into every selected vehicle as a
 * separate clone, and saves the consumables editor into each vehicle while its Dirty flag is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
  /// <summary>
  /// Page for consumables, time performance and machine-wear impact, applied to every selected
  /// vehicle of any type.
  /// </summary>
  public class VehicleSpecialPropertyControl : VehiclePropertyPageBaseControl
  {
    /// <summary>
    /// Consumables editor that reads from and writes to vehicles itself; its Dirty flag is part of
    /// this page's Dirty result and decides whether SaveData writes consumables at all.
    /// </summary>
    private MineSimulator.Controls.Consumables consumables1;
    
    // Time performance data
    private ChangeList timePerformanceData = null;
     
    // Time affection data
    private TimeAffection timeAffectionData = null;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelLeft;
    private System.Windows.Forms.Panel panelRight;
    private System.Windows.Forms.Panel panelTimePerformance;
    private System.Windows.Forms.Label labelPerformanceInfo;
    private System.Windows.Forms.Button buttonEditTimePerformance;
    private System.Windows.Forms.Label labelTimePerformanceCaption;
    private System.Windows.Forms.Panel panelPreparation;
    private System.Windows.Forms.Button buttonEditTimeAffection;
    private System.Windows.Forms.Label label2;

    /// <summary>
    /// Unlike the tabName constructor, this one leaves PageType at whatever the base class sets.
    /// </summary>
    public VehicleSpecialPropertyControl()
    {
        InitializeComponent();
    }

    public VehicleSpecialPropertyControl(string tabName) : base(tabName)
    {
      PageType = PageTypeEnum.Special;
      
      InitializeComponent();
    }

    /// <summary>
    /// No checks are made: error is set to empty, so the page always reports itself as valid.
    /// </summary>
    public override bool Verify(out string error)
    {
        error = "";
        return string.IsNullOrEmpty(error);
    }

    public override void PrintData()
    {
      // EnableEvents stays false for the whole load and is set back to true only on the last line
      // of this method.
      EnableEvents = false;

      MineVehicle lastVeh = null;
      MineVehicle veh = null;

      ResetBackgroundColor(null);

      if(HostControl.Vehicles.Count > 0)
      {
        // Time performance and time affection are taken from the first selected vehicle only and
        // cloned. Edits in the dialogs therefore never touch a vehicle until SaveData.
        veh = (MineVehicle)HostControl.Vehicles[0];
        // time performance data
        if(veh.TimePerformanceData != null)
          timePerformanceData = (ChangeList)Cloner.Clone(veh.TimePerformanceData);
        else
          timePerformanceData = null;
        // When no vehicle is selected this block is skipped, so both fields and the status label
        // keep whatever the previous load left in them.
        this.PrintTimePerformanceStatus(timePerformanceData);
        
        // Time Affection data
        if(veh.TimeAffectionInfo != null)
          this.timeAffectionData = (TimeAffection)Cloner.Clone(veh.TimeAffectionInfo);
        else
          this.timeAffectionData = null;
      }

      // lastVeh is only used to spot the first pass; once it is set, LoadData is not called again
      // for the remaining vehicles.
      for(int i =0; i < HostControl.Vehicles.Count; i++)
      {
        veh = (MineVehicle)HostControl.Vehicles[i];

        if ( lastVeh == null)
        {
          // Consumables are loaded from the first vehicle only. Other vehicles are not compared,
          // so differing values are not flagged.
          this.consumables1.LoadData(veh);
        }

        lastVeh = veh;
      }

      ResetTAG(this.Controls);
      
      EnableEvents = true;
    }

    public override void SaveData()
    {
      // The base save runs first, and this page's own sections are written only once LoadComplete
      // is set.
      base.SaveData();

      if (LoadComplete)
      {
        string error = null;
        bool consumablesSaved = true;
        MineVehicle veh = null;

        for(int i = 0; i < HostControl.Vehicles.Count; i++)
        {
          veh = (MineVehicle)HostControl.Vehicles[i];

          // Time performance takes care of it's own dirtiness
          if(this.buttonEditTimeAffection.Tag != null)
            veh.TimeAffectionInfo = (TimeAffection)Cloner.Clone(this.timeAffectionData);

          // Each vehicle receives its own clone, so with three vehicles selected the edited list
          // is cloned three times and no two vehicles share one instance.
          if(this.buttonEditTimePerformance.Tag != null)
            veh.TimePerformanceData = (ChangeList)Cloner.Clone(this.timePerformanceData);

          if ( this.consumables1.Dirty)
          {
            // When several vehicles are selected, only the error text from the last vehicle is
            // kept in this variable.
            this.consumables1.SaveData(veh, out error);
            if (!string.IsNullOrEmpty(error))
            {
              consumablesSaved = false;
              // A message box appears for each vehicle whose save returns an error, and a single
              // failure keeps the consumables Dirty flag set after the loop.
              MessageBox.Show(error);
            }
          }
        }

        // The consumables flag is cleared after the loop, so every vehicle is saved while it is
        // still set.
        if (consumablesSaved)
          this.consumables1.Dirty = false;
      }
    }

    public override void Clear()
    {
      base.Clear ();
    }
    private void SetHeight()
    {
       

    }

    private void PrintTimePerformanceStatus(ChangeList data)
    {
      // The setup counts as configured only when the list is enabled and has at least one entry. A
      // null list, a disabled list or an empty list shows "No time performance".
      if(data != null && data.Enable && data.Count > 0)
      {
        this.labelPerformanceInfo.Text = "Time performance configured";
        this.buttonEditTimePerformance.BackColor = Color.LightGreen;
      }
      else
      {
        this.labelPerformanceInfo.Text = "No time performance";
        this.buttonEditTimePerformance.BackColor = SystemColors.Control;
      }
    }

    /// <summary>
    /// Edits made through the two dialogs set the base class's dirty field, while consumable edits
    /// are tracked by the editor, so both kinds of change are covered here.
    /// </summary>
    public override bool Dirty
    {
      get
      {
        return (base.Dirty || this.consumables1.Dirty);
      }
    }

    private void OnControlValueChanged(object sender, EventArgs e)
    {
      this.ControlValueChanged(sender, e);
    }

    private void VehicleAdvancedPropertyControl_Resize(object sender, System.EventArgs e)
    {
      SetHeight();
    }

    private void buttonEditTimeAffection_Click(object sender, EventArgs e)
    {
      // If no data exists yet, the dialog opens on a new empty object. Cancelling leaves that
      // empty object in place, but no button Tag is set, so nothing is saved.
      if(this.timeAffectionData == null)
      {
        this.timeAffectionData = new TimeAffection();
      }

      Dialog_boxes.TimeAffectionForm tp = new MineSimulator.Dialog_boxes.TimeAffectionForm(this.timeAffectionData);
      if(tp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        if(tp.Dirty)
        {
          this.timeAffectionData = tp.TimeAffectionData;
          // Setting Tag to 1 marks time affection for SaveData; unlike the time performance
          // button, no status text is refreshed here.
          this.buttonEditTimeAffection.Tag = 1;
          this.dirty = true;
        }
      }
    }

    private void buttonEditTimePerformance_Click(object sender, EventArgs e)
    {
      // As with time affection, a new empty list lets the dialog open even when the first vehicle
      // had no time performance data.
      if(this.timePerformanceData == null)
      {
        this.timePerformanceData = new ChangeList();
       }

      Dialog_boxes.TimePerformanceForm tp = new MineSimulator.Dialog_boxes.TimePerformanceForm(this.timePerformanceData, MineSimulator.Dialog_boxes.TimePerformanceForm.DataTypeEnum.SingleIntegers);
      if(tp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        if(tp.Dirty)
        {
          // The Tag marks this section for SaveData. The status label is refreshed from the data
          // the dialog returned.
          this.buttonEditTimePerformance.Tag = 1;
          this.timePerformanceData = tp.TimePerformanceData;
          this.PrintTimePerformanceStatus(timePerformanceData);
          this.dirty = true;
        }
      }
    }

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Contained components are released only on an explicit Dispose call, not during
      // finalization.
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
      this.panelLeft = new System.Windows.Forms.Panel();
      this.consumables1 = new MineSimulator.Controls.Consumables();
      this.panelRight = new System.Windows.Forms.Panel();
      this.panelPreparation = new System.Windows.Forms.Panel();
      this.buttonEditTimeAffection = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.panelTimePerformance = new System.Windows.Forms.Panel();
      this.labelPerformanceInfo = new System.Windows.Forms.Label();
      this.buttonEditTimePerformance = new System.Windows.Forms.Button();
      this.labelTimePerformanceCaption = new System.Windows.Forms.Label();
      this.panelLeft.SuspendLayout();
      this.panelRight.SuspendLayout();
      this.panelPreparation.SuspendLayout();
      this.panelTimePerformance.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelLeft
      // 
      this.panelLeft.Controls.Add(this.consumables1);
      this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelLeft.Location = new System.Drawing.Point(0, 0);
      this.panelLeft.Name = "panelLeft";
      this.panelLeft.Size = new System.Drawing.Size(254, 244);
      this.panelLeft.TabIndex = 11;
      // 
      // consumables1
      // 
      this.consumables1.Dock = System.Windows.Forms.DockStyle.Top;
      this.consumables1.Location = new System.Drawing.Point(0, 0);
      this.consumables1.Name = "consumables1";
      this.consumables1.Size = new System.Drawing.Size(254, 167);
      this.consumables1.TabIndex = 1;
      // 
      // panelRight
      // 
      this.panelRight.Controls.Add(this.panelPreparation);
      this.panelRight.Controls.Add(this.panelTimePerformance);
      this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelRight.Location = new System.Drawing.Point(254, 0);
      this.panelRight.Name = "panelRight";
      this.panelRight.Size = new System.Drawing.Size(242, 244);
      this.panelRight.TabIndex = 12;
      // 
      // panelPreparation
      // 
      this.panelPreparation.Controls.Add(this.buttonEditTimeAffection);
      this.panelPreparation.Controls.Add(this.label2);
      this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelPreparation.Location = new System.Drawing.Point(0, 56);
      this.panelPreparation.Name = "panelPreparation";
      this.panelPreparation.Size = new System.Drawing.Size(242, 48);
      this.panelPreparation.TabIndex = 20;
      // 
      // buttonEditTimeAffection
      // 
      this.buttonEditTimeAffection.Location = new System.Drawing.Point(171, 15);
      this.buttonEditTimeAffection.Name = "buttonEditTimeAffection";
      this.buttonEditTimeAffection.Size = new System.Drawing.Size(64, 23);
      this.buttonEditTimeAffection.TabIndex = 3;
      this.buttonEditTimeAffection.Text = "Edit...";
      this.buttonEditTimeAffection.Click += new System.EventHandler(this.buttonEditTimeAffection_Click);
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(0, 20);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(136, 16);
      this.label2.TabIndex = 2;
      this.label2.Text = "Impact of machine wear:";
      // 
      // panelTimePerformance
      // 
      this.panelTimePerformance.Controls.Add(this.labelPerformanceInfo);
      this.panelTimePerformance.Controls.Add(this.buttonEditTimePerformance);
      this.panelTimePerformance.Controls.Add(this.labelTimePerformanceCaption);
      this.panelTimePerformance.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelTimePerformance.Location = new System.Drawing.Point(0, 0);
      this.panelTimePerformance.Name = "panelTimePerformance";
      this.panelTimePerformance.Size = new System.Drawing.Size(242, 56);
      this.panelTimePerformance.TabIndex = 19;
      // 
      // labelPerformanceInfo
      // 
      this.labelPerformanceInfo.Location = new System.Drawing.Point(0, 32);
      this.labelPerformanceInfo.Name = "labelPerformanceInfo";
      this.labelPerformanceInfo.Size = new System.Drawing.Size(224, 16);
      this.labelPerformanceInfo.TabIndex = 11;
      this.labelPerformanceInfo.Text = "No time performance exist";
      // 
      // buttonEditTimePerformance
      // 
      this.buttonEditTimePerformance.Location = new System.Drawing.Point(160, 8);
      this.buttonEditTimePerformance.Name = "buttonEditTimePerformance";
      this.buttonEditTimePerformance.Size = new System.Drawing.Size(64, 23);
      this.buttonEditTimePerformance.TabIndex = 0;
      this.buttonEditTimePerformance.Text = "Edit...";
      this.buttonEditTimePerformance.Click += new System.EventHandler(this.buttonEditTimePerformance_Click);
      // 
      // labelTimePerformanceCaption
      // 
      this.labelTimePerformanceCaption.Location = new System.Drawing.Point(0, 11);
      this.labelTimePerformanceCaption.Name = "labelTimePerformanceCaption";
      this.labelTimePerformanceCaption.Size = new System.Drawing.Size(136, 16);
      this.labelTimePerformanceCaption.TabIndex = 9;
      this.labelTimePerformanceCaption.Text = "Time performance:";
      // 
      // VehicleSpecialPropertyControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelRight);
      this.Controls.Add(this.panelLeft);
      this.Name = "VehicleSpecialPropertyControl";
      this.Size = new System.Drawing.Size(496, 244);
      this.Resize += new System.EventHandler(this.VehicleAdvancedPropertyControl_Resize);
	 
      this.panelLeft.ResumeLayout(false);
      this.panelRight.ResumeLayout(false);
	this.panelPreparation.ResumeLayout(false);
	this.panelTimePerformance.ResumeLayout(false);
	this.ResumeLayout(false);
    }
    #endregion
  }
}
