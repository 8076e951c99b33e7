/*
 * An options page for the vehicle activity switch time, made of a time distribution and an enable
 * flag. The constructor builds the controls, then LoadData fills them from the model settings.
 * SaveData writes back only when the page is dirty, and the distribution is checked and saved
 * before it is stored. The checkbox handler enables the distribution editor and reports the change
 * to the base page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia;
using SyvoLia.Baseclasses;
using SyvoLia.Core;

namespace MineSimulator.Controls
{
	public class LogicOptionsControl2: OptionPropertyPage
	{		
		/// <summary>
		/// The copy being edited, which SaveData stores in the settings when it is not empty.
		/// </summary>
		DistributionInfoList ActivitySwitchTime;

		private IContainer components;
		private GroupBox groupBoxActivitySwitchOption;
		private Label labelWorkOptionWhenAloneInfo;
		private DistributionControl timeControl1;
		private CheckBox checkBoxEnableActivitySwitchTime;

		public LogicOptionsControl2(ModelDataHolder modelData) : base(modelData,"Sim. logic2") 
		{
			InitializeComponent();
			this.Image=MineSim.Calculator;
			LoadData();
		}

		void LoadData()
		{
			// Works on a clone so edits stay off the model until SaveData succeeds; with no stored
			// value a fixed time distribution is the default.
			if(ModelData.Settings.ActivitySwitchTimeForVehicles!=null)
				ActivitySwitchTime=(DistributionInfoList)Cloner.Clone(ModelData.Settings.ActivitySwitchTimeForVehicles);
			else {
				ActivitySwitchTime=new DistributionInfoList(ValueBasisEnum.Time,false);
				this.ActivitySwitchTime.DistributionType=DistributionInfo.DistributionEnum.Constant;
			}
			
		    // The list is passed by ref, so the control can replace the instance this field holds.
		    this.timeControl1.LoadData(ref ActivitySwitchTime,this.ModelData,60);

			this.checkBoxEnableActivitySwitchTime.Checked = ModelData.Settings.EnableActivitySwitchTimes;

			// Set last so value changes made while loading do not mark the page dirty.
			this.EnableEvents=true;
		}

		public override bool SaveData(out string error)
		{
			error="";		
			if(this.Dirty)
			{
				// The distribution is also saved when the option is checked but nothing is stored
				// yet, so enabling the option with the default constant distribution still keeps
				// it; the nested ifs make Verify run before SaveData.
				if(this.timeControl1.Dirty || (this.checkBoxEnableActivitySwitchTime.Checked && ModelData.Settings.ActivitySwitchTimeForVehicles==null))
				if(this.timeControl1.Verify(true,out error))
				if(this.timeControl1.SaveData(out error))
				{
					// An empty list is stored as null so an unset distribution is never saved as
					// an empty one; null then forces the option off below.
					ModelData.Settings.ActivitySwitchTimeForVehicles = (ActivitySwitchTime==null || ActivitySwitchTime.Count==0 )?null:ActivitySwitchTime;
					if(ModelData.Settings.ActivitySwitchTimeForVehicles==null)
					{
						// The chained assignment also unchecks the box, which raises
						// CheckedChanged and disables the time control.
						this.ModelData.Settings.EnableActivitySwitchTimes=this.checkBoxEnableActivitySwitchTime.Checked=false;
					}
				}
				// Runs even when the time control was not dirty, so a checkbox-only change is
				// saved; a failed verify or save leaves the error set and skips it.
				if(String.IsNullOrEmpty(error))
				{
					this.ModelData.Settings.EnableActivitySwitchTimes=this.checkBoxEnableActivitySwitchTime.Checked;
				}
			}
			if(error=="")return true;
			return false;
		}

	    /// <summary>
	    /// A change made only inside the distribution control still counts as unsaved.
	    /// </summary>
	    public override bool Dirty => base.Dirty || timeControl1.Dirty;

	    private void checkBoxEnableActivitySwitchTime_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the time control usable only while the option is checked.
			this.timeControl1.Enabled=this.checkBoxEnableActivitySwitchTime.Checked;
			this.OnControlValueChanged(sender,e);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components!=null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The time control starts disabled, and only the checkbox handler turns it on.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxActivitySwitchOption = new GroupBox();
			this.timeControl1 = new DistributionControl();
			this.labelWorkOptionWhenAloneInfo = new Label();
			this.checkBoxEnableActivitySwitchTime = new CheckBox();
			this.groupBoxActivitySwitchOption.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxActivitySwitchOption
			// 
			this.groupBoxActivitySwitchOption.Controls.Add(this.checkBoxEnableActivitySwitchTime);
			this.groupBoxActivitySwitchOption.Controls.Add(this.timeControl1);
			this.groupBoxActivitySwitchOption.Controls.Add(this.labelWorkOptionWhenAloneInfo);
			this.groupBoxActivitySwitchOption.Location = new Point(12, 13);
			this.groupBoxActivitySwitchOption.Name = "groupBoxActivitySwitchOption";
			this.groupBoxActivitySwitchOption.Size = new Size(373, 171);
			this.groupBoxActivitySwitchOption.TabIndex = 0;
			this.groupBoxActivitySwitchOption.TabStop = false;
			this.groupBoxActivitySwitchOption.Text = "Activity switch time";
			// 
			// timeControl1
			// 
			this.timeControl1.Enabled = false;
			this.timeControl1.Location = new Point(18, 97);
			this.timeControl1.Name = "timeControl1";
			this.timeControl1.Size = new Size(349, 68);
			this.timeControl1.TabIndex = 15;
			this.timeControl1.Title = "Time (min):";
			// 
			// labelWorkOptionWhenAloneInfo
			// 
			this.labelWorkOptionWhenAloneInfo.Location = new Point(15, 26);
			this.labelWorkOptionWhenAloneInfo.Name = "labelWorkOptionWhenAloneInfo";
			this.labelWorkOptionWhenAloneInfo.Size = new Size(352, 46);
			this.labelWorkOptionWhenAloneInfo.TabIndex = 1;
			this.labelWorkOptionWhenAloneInfo.Text = "When an activity has been completed, this extra time will be taken before the vehicle can start any other work. This time will not be visible as activity time, but seen as work time for the vehicle.";
			// 
			// checkBoxEnableActivitySwitchTime
			// 
			this.checkBoxEnableActivitySwitchTime.AutoSize = true;
			this.checkBoxEnableActivitySwitchTime.Location = new Point(18, 75);
			this.checkBoxEnableActivitySwitchTime.Name = "checkBoxEnableActivitySwitchTime";
			this.checkBoxEnableActivitySwitchTime.Size = new Size(59, 17);
			this.checkBoxEnableActivitySwitchTime.TabIndex = 16;
			this.checkBoxEnableActivitySwitchTime.Text = "Enable";
			this.checkBoxEnableActivitySwitchTime.UseVisualStyleBackColor = true;
			this.checkBoxEnableActivitySwitchTime.CheckedChanged += new EventHandler(this.checkBoxEnableActivitySwitchTime_CheckedChanged);
			// 
			// LogicOptionsControl2
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxActivitySwitchOption);
			this.Name = "LogicOptionsControl2";
			this.Size = new Size(402, 187);
			this.groupBoxActivitySwitchOption.ResumeLayout(false);
			this.groupBoxActivitySwitchOption.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
