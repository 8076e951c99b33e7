/*
 * Property page for the advance-length distribution of the drill rig vehicles in the host's
 * vehicle list. PrintData fills the distribution control from the host's work copy vehicle and
 * colors it when the drill rigs' advance lengths differ. SaveData then assigns a clone of the work
 * copy's advance length to every drill rig. Verify and Dirty both look at the distribution control
 * together with the base page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

namespace MineSimulator.Vehicle_Property_controls
{
	public class DrillrigPropertyControl : VehiclePropertyPageBaseControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelLeft;
    private System.Windows.Forms.Panel panelRight;
    private System.Windows.Forms.Panel panelPreparation;
    private MineSimulator.Controls.DistributionControl advanceLengthControl;


    /// <summary>
    /// Without a tab name, PageType is left as the base class sets it.
    /// </summary>
    public DrillrigPropertyControl() 
    {
      InitializeComponent();
    }

    public DrillrigPropertyControl(string tabName) : base(tabName)
    {
      PageType = PageTypeEnum.VehicleSpecific;
      
      InitializeComponent();
    }


    public override void PrintData()
    {
      EnableEvents = false;

      MineVehicle lastVeh = null;
      MineVehicle veh = null;

      ResetBackgroundColor(null);

      for (int i = 0; i < HostControl.Vehicles.Count; i++)
      {
        if (HostControl.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Drillrig)
        {
          veh = (DrillrigVehicle)HostControl.Vehicles[i];

          // Only the first drill rig loads the control, and it loads the work copy's value rather
          // than that rig's. Each later rig is compared with the one before it, so rigs A, B and C
          // give the checks A to B and B to C. Any mismatch leaves the control colored for the
          // rest of the pass. If there are no drill rigs, the control is not loaded at all.
          if (lastVeh == null)
          {
            this.advanceLengthControl.LoadData(((DrillrigVehicle)HostControl.WorkCopyVehicle).AdvanceLength, HostControl.ModelData, HostControl.ModelData.Settings.FactorMetricMeterToSmallDistance, "Length", null);
          }
          else
          {
            if (!(((DrillrigVehicle)lastVeh).AdvanceLength.EqualsTo(((DrillrigVehicle) veh).AdvanceLength)))
              this.advanceLengthControl.BackColor = MainForm.ColorDifferent;                
          }
          lastVeh = veh;

        }
      }

      ResetTAG(this.Controls);

      EnableEvents = true;
    }

    public override void SaveData()
    {
      base.SaveData();

      if (LoadComplete)
      {
        MineVehicle veh = null;

        // The control's edits are saved before the loop so the work copy's advance length is
        // current when it is cloned.
        if ( this.advanceLengthControl.Dirty)
        {
          dirty = true;

          string errors;
          this.advanceLengthControl.SaveData(out errors);
        }

        for (int i = 0; i < HostControl.Vehicles.Count; i++)
        {
          if (HostControl.Vehicles[i].Type == MineVehicle.VehicleTypeEnum.Drillrig)
          {
            veh = (DrillrigVehicle)(HostControl.Vehicles[i]);

            // Every drill rig in the list is overwritten, including rigs whose values already
            // matched.
            if (this.advanceLengthControl.Dirty)
              ((DrillrigVehicle)veh).AdvanceLength = (DistributionInfo)Cloner.Clone(((DrillrigVehicle)HostControl.WorkCopyVehicle).AdvanceLength);

       
          }
        }
        // Dirty is cleared only after the loop. Clearing it earlier would make the check inside
        // the loop false, and no rig would be updated.
        this.advanceLengthControl.Dirty = false;
      }
    }

    public override bool Verify(out string error)
    {
      error = "";
      string errorStr;

      // An unchanged control is not checked and always passes. A failed check that returns an
      // empty message also passes, because error stays empty.
      if (this.advanceLengthControl.Dirty && !this.advanceLengthControl.Verify(false, out errorStr))
      {
        if (!string.IsNullOrEmpty(errorStr))
          error = "Wrong values for advance length for drill rig vehicle";
      }

      if (string.IsNullOrEmpty(error))
        return true;
      else
        return false;
    }

    private void SetHeight()
    {
       

    }

    protected override void OnLoaded(object sender, System.EventArgs e)
    {
      base.OnLoaded(sender, e);
            // Both this method and the Load handler set Title, from different format strings;
            // whichever runs last decides the text shown.
            advanceLengthControl.Title = string.Format( MineSim.Label_BoomLength_Text, HostControl.ModelData.Settings.SmallDistanceUnitString);
    }

    public override bool Dirty
    {
      get
      {
        // The page counts as dirty when either the base page or the distribution control is.
        return (base.Dirty || this.advanceLengthControl.Dirty);
      }
    }

	  private void VehicleGeneralPropertyControl_Resize(object sender, System.EventArgs e)
	  {
		  SetHeight();
		}

    private void OnControlValueChanged(object sender, EventArgs e)
    {
      this.ControlValueChanged(sender, e);
    }

    private void DrillrigPropertyControl_Load(object sender, EventArgs e)
    {
            c1SuperTooltip1.SetToolTip(this.advanceLengthControl, MineSim.BoomLengthProperty_Tooltip_Text);

            advanceLengthControl.Title = string.Format(MineSim.BoomLengthProperty_Text, HostControl.ModelData.Settings.SmallDistanceUnitString);

    }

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

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelLeft = new System.Windows.Forms.Panel();
      this.panelPreparation = new System.Windows.Forms.Panel();
      this.advanceLengthControl = new MineSimulator.Controls.DistributionControl();
      this.panelRight = new System.Windows.Forms.Panel();
      this.panelLeft.SuspendLayout();
      this.panelPreparation.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelLeft
      // 
      this.panelLeft.Controls.Add(this.panelPreparation);
      this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.panelLeft.Location = new System.Drawing.Point(0, 0);
      this.panelLeft.Name = "panelLeft";
      this.panelLeft.Size = new System.Drawing.Size(254, 244);
      this.panelLeft.TabIndex = 11;
      // 
      // panelPreparation
      // 
      this.panelPreparation.Controls.Add(this.advanceLengthControl);
      this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelPreparation.Location = new System.Drawing.Point(0, 0);
      this.panelPreparation.Name = "panelPreparation";
      this.panelPreparation.Size = new System.Drawing.Size(254, 83);
      this.panelPreparation.TabIndex = 0;
      // 
      // advanceLengthControl
      // 
      this.advanceLengthControl.Distribution = null;
      this.advanceLengthControl.Location = new System.Drawing.Point(3, 3);
      this.advanceLengthControl.Name = "advanceLengthControl";
      this.advanceLengthControl.Size = new System.Drawing.Size(230, 62);
      this.advanceLengthControl.TabIndex = 10;
      this.advanceLengthControl.Title = "Advance length (m):";
      // 
      // panelRight
      // 
      this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelRight.Location = new System.Drawing.Point(254, 0);
      this.panelRight.Name = "panelRight";
      this.panelRight.Size = new System.Drawing.Size(242, 244);
      this.panelRight.TabIndex = 12;
      // 
      // DrillrigPropertyControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelRight);
      this.Controls.Add(this.panelLeft);
      this.Name = "DrillrigPropertyControl";
      this.Size = new System.Drawing.Size(496, 244);
      this.Load += new System.EventHandler(this.DrillrigPropertyControl_Load);
      this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
      this.panelLeft.ResumeLayout(false);
      this.panelPreparation.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

  }
}
