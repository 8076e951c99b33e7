/*
 * Dialog for choosing which user-defined activities are allowed. It edits a Cloner.Clone of the
 * passed list and keeps the caller's list as well. On Load it gives AllowedActivitiesControl every
 * configured activity, marked allowed, plus an unchecked entry for each model-wide user activity
 * type not yet configured. It also grows the form by the control's change in height. OK reads the
 * control's list back, drops unchecked entries and publishes the rest in
 * ConfiguredUserDefinedActivities.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MineSimulator.Controls;
using SyvoLia.Baseclasses;

namespace MineSimulator.ActivityProperties
{
    public class UserDefinedActivitiesForm : Form
    {
        /// <summary>
        /// Read by the caller after the dialog closes; replaced by SaveData when OK is clicked.
        /// </summary>
        public List<ActivityInfoForUserActivity> ConfiguredUserDefinedActivities;
        List<ActivityInfoForUserActivity> OriginalConfiguredUserDefinedActivities;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private MineSimulator.Controls.AllowedActivitiesControl allowedActivitiesControl1;


        public UserDefinedActivitiesForm(List<ActivityInfoForUserActivity> configuredUserDefinedActivities)
        {
            InitializeComponent();
            ConfiguredUserDefinedActivities = (List<ActivityInfoForUserActivity>) Cloner.Clone(configuredUserDefinedActivities);
            OriginalConfiguredUserDefinedActivities = configuredUserDefinedActivities;
        }

        /// <summary>
        /// Example: configured {A} while the model has A and B gives the control [A allowed, B not
        /// allowed].
        /// </summary>
        private void LoadData(List<ActivityInfoForUserActivity> configuredUserDefinedActivities)
        {
            if (configuredUserDefinedActivities != null)
            {
                for (int i = 0; i < configuredUserDefinedActivities.Count; i++)
                {
                    configuredUserDefinedActivities[i].Allowed = true;
                }
            }
            int oldHeight = allowedActivitiesControl1.Height;
            var ll = new List<ActivityInfoForUserActivity>(5);
            if (configuredUserDefinedActivities != null)
                ll.AddRange(configuredUserDefinedActivities);

            // If ModelDataHolder.UserDefinedActivities is null, the control is not loaded at all,
            // though the height adjustment below still runs.
            if (ModelDataHolder.UserDefinedActivities != null)
            {
                for (int i = 0; i < ModelDataHolder.UserDefinedActivities.Count; i++)
                {
                    if (configuredUserDefinedActivities != null && configuredUserDefinedActivities.Find(a => a.TypeID == ModelDataHolder.UserDefinedActivities[i].ActivityTypeID) != null)
                    {
                        continue;
                    }


                    ll.Add(new ActivityInfoForUserActivity
                    (ModelDataHolder.UserDefinedActivities[i].ActivityTypeID,false));
                }
                configuredUserDefinedActivities = ll;
                allowedActivitiesControl1.LoadData(configuredUserDefinedActivities);
            }

            // The form changes by the control's HeightDisplay minus its previous Height; for
            // example, going from 30 to 90 adds 60.
            int controlHeightDiff = allowedActivitiesControl1.HeightDisplay - oldHeight;

            Height += controlHeightDiff;
        }

        private bool SaveData(out string error)
        {
            error = "";

            var aa = allowedActivitiesControl1.ConfiguredUserDefinedActivities;
            // Unchecked entries are removed from the control's list in place before it is
            // published.
            aa.RemoveAll(delegate(ActivityInfoForUserActivity a) { return !a.Allowed; });
            ConfiguredUserDefinedActivities = aa;

            if (OriginalConfiguredUserDefinedActivities != null)
            {
                for (int i = 0; i < OriginalConfiguredUserDefinedActivities.Count; i++)
                {
                    // Entries matching a caller's original entry by TypeID take that original
                    // entry's Allowed value.
                    var act = ConfiguredUserDefinedActivities.Find(x => x.TypeID == OriginalConfiguredUserDefinedActivities[i].TypeID);
                    if (act != null)
                    {
                        act.Allowed = OriginalConfiguredUserDefinedActivities[i].Allowed;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// SaveData's result is not checked; the button's DialogResult.OK closes the dialog.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string err;
            SaveData(out err);
        }

        private void UserDefinedActivitiesForm_Load(object sender, EventArgs e)
        {
            allowedActivitiesControl1.ShowAllCheckbox = false;
            LoadData(ConfiguredUserDefinedActivities);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.allowedActivitiesControl1 = new MineSimulator.Controls.AllowedActivitiesControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(284, 45);
            this.panel1.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(197, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(99, 10);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // allowedActivitiesControl1
            // 
            this.allowedActivitiesControl1.AllowConfigureUserDefinedActivties = false;
            this.allowedActivitiesControl1.DisplayUserDefinedActivties = true;
            this.allowedActivitiesControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.allowedActivitiesControl1.Location = new System.Drawing.Point(0, 0);
            this.allowedActivitiesControl1.Name = "allowedActivitiesControl1";
            this.allowedActivitiesControl1.Size = new System.Drawing.Size(284, 30);
            this.allowedActivitiesControl1.TabIndex = 1;
            // 
            // UserDefinedActivitiesForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 75);
            this.Controls.Add(this.allowedActivitiesControl1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UserDefinedActivitiesForm";
            this.Text = "UserDefinedActivitiesForm";
            this.Load += new System.EventHandler(this.UserDefinedActivitiesForm_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
