/*
 * This is the first step of a results-export wizard. It collects the target Excel file name and
 * the set of result tabs and extra data types to export into a shared ImportExportDataHolder.
 * InitializeData has to supply the holder before the control loads. On load, the control builds
 * one checkbox per tab type and per extra data type, each tagged with its enum value, and
 * PrintData then ticks the choices already held in UserData. Click handlers create UserData on
 * first use and add or remove choices straight away, while the file name reaches the holder only
 * in SaveData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using static MineSimulator.Forms.SubScreenBase;

namespace MineSimulator.Export
{
    public class ExportResultsStep1Control : UserControl, IImportExportStep
    {
        private SyvoLia.Baseclasses.ImportExportDataHolder exportInfo;
        /// <summary>
        /// loadComplete lets PrintData run only once Load has built the checkboxes, and
        /// EnableEvents keeps the click handlers idle until PrintData has restored the earlier
        /// choices.
        /// </summary>
        bool loadComplete = false, EnableEvents = false;
        /// <summary>
        /// This holds the checkboxes built in Load; each Tag is a FormTypeEnum or
        /// DataInfoToExport.DataEnum, and PrintData searches by that Tag.
        /// </summary>
        private List<CheckBox> checkBoxes = new List<CheckBox>(5);

        public ExportResultsStep1Control()
        {
            InitializeComponent();
        }

        #region IImportExportStep Members

        /// <summary>
        /// Only the reference is stored; PrintData and both click handlers use exportInfo, so this
        /// must come before Load.
        /// </summary>
        public void InitializeData(SyvoLia.Baseclasses.ImportExportDataHolder exportInfo)
        {
            this.exportInfo = exportInfo;
        }

        public void LoadData()
        { }

        /// <summary>
        /// Only the path syntax is checked, through whether GetFullPath accepts it; the checkbox
        /// selection is not checked.
        /// </summary>
        public bool Verify(out string error)
        {
            error = null;
            try
            {
                System.IO.Path.GetFullPath(textBoxExportFile.Text);
            }
            catch
            {
                error = "The supplied file name is not valid!";
            }

            if (String.IsNullOrEmpty(error))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the file name is copied here, since the click handlers have already written the
        /// selections into UserData.
        /// </summary>
        public void SaveData()
        {
            exportInfo.FileName = textBoxExportFile.Text;
        }
        #endregion

        #region Private methods
        void PrintData()
        {
            if (loadComplete)
            {
                CheckBox cb = null;
                // When UserData is null, every checkbox stays unticked and the handlers create
                // UserData on the first click.
                if (exportInfo.UserData != null)
                {
                    DataToExportInfo dte = (DataToExportInfo)exportInfo.UserData;
                    for (int i = 0; i < dte.DataToExport.TabsToExport.Count; i++)
                    {
                        // Find returns the first match, and the tab checkboxes were added to
                        // checkBoxes before the extra data ones, so they are searched first.
                        cb = checkBoxes.Find(c => (FormTypeEnum)c.Tag == dte.DataToExport.TabsToExport[i]);
                        cb.Checked = true;
                    }
                    if (dte.DataTypesToExport != null)
                    {
                        foreach (DataInfoToExport d in dte.DataTypesToExport)
                        {
                            // The type test on Tag limits the search to extra data checkboxes, and
                            // entries with no matching checkbox are skipped.
                            cb = checkBoxes.Find(c => c.Tag is DataInfoToExport.DataEnum && (DataInfoToExport.DataEnum)c.Tag == d.DataType);
                            if (cb != null)
                            {
                                cb.Checked = true;
                            }
                        }
                    }
                }

                // This is reached only after Load has run, so clicks start updating UserData only
                // once the earlier choices are shown.
                EnableEvents = true;
            }
        }

        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // The chosen name only fills the text box; Verify and SaveData act on it later.
            sfd.Filter = "Excel file formats|*.xls;*.xlsx";
            sfd.DefaultExt = "*.xlsx";

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxExportFile.Text = sfd.FileName;
            }
        }

        private void ExportResultsStep1Control_Load(object sender, EventArgs e)
        {
            // This is set first so the PrintData call at the end of this method passes its
            // loadComplete check.
            loadComplete = true;
            FormTypeEnum[] values = new[] { FormTypeEnum.VehicleResource, FormTypeEnum.OutputStatistics, FormTypeEnum.OutputSequence, FormTypeEnum.Summary, FormTypeEnum.OutputActivities };

            CheckBox cb = null;

            // The checkboxes stack 20 pixels apart, starting 4 pixels below the label: a label at
            // y 51 with height 13 has a bottom of 64, which puts the five tab boxes at 68 to 148
            // and the extra one at 168.
            int top = labelDataToExport.Bottom + 4;
            int left = textBoxExportFile.Left;

            for (int i = 0; i < values.Length; i++)
            {
                cb = new CheckBox();
                cb.Width = Width - left - 8;
                // The display text comes from a key such as "FormType_Summary_Name" and falls back
                // to the enum name when the lookup gives null or empty.
                string text = MainForm.rm.GetString(String.Format("FormType_{0}_Name", values[i]));
                if (String.IsNullOrEmpty(text))
                {
                    text = values[i].ToString();
                }
                cb.Text = text;
                cb.Tag = values[i];
                cb.Click += new EventHandler(OnDataToExportClick);
                cb.Location = new Point(labelDataToExport.Left, top);

                top += 20;

                Controls.Add(cb);
                checkBoxes.Add(cb);
            }

            // top carries on from the loop above, so these checkboxes follow the tab ones in the
            // same column.
            DataInfoToExport.DataEnum[] values2 = new[] { DataInfoToExport.DataEnum.DetailedLoadingAndTransportStatistics };
            for (int i = 0; i < values2.Length; i++)
            {
                cb = new CheckBox();
                cb.Width = Width - left - 8;
                string text = MainForm.rm.GetString(String.Format("DataInfo_{0}_Name", values2[i]));
                if (String.IsNullOrEmpty(text))
                {
                    text = values2[i].ToString();
                }
                cb.Text = text;
                cb.Tag = values2[i];
                cb.Click += new EventHandler(OnAdditionalDataToExportClick);
                cb.Location = new Point(labelDataToExport.Left, top);

                top += 20;

                Controls.Add(cb);
                checkBoxes.Add(cb);
            }

            PrintData();
        }

        void OnDataToExportClick(object sender, EventArgs e)
        {
            // Allow events only after the dialog is ready
            if (EnableEvents)
            {
                CheckBox cb = (CheckBox)sender;

                FormTypeEnum type = (FormTypeEnum)(cb.Tag);

                DataToExportInfo dte = null;
                // UserData is created with an empty tab selection and an empty data list, so
                // either handler can be the first to click.
                if (exportInfo.UserData == null)
                {
                    dte = new DataToExportInfo();
                    dte.DataToExport = new DataToExportInfoForTabs();
                    dte.DataTypesToExport = new List<DataInfoToExport>();
                    exportInfo.UserData = dte;
                }
                else
                {
                    dte = ((DataToExportInfo)exportInfo.UserData);
                }

                if (cb.Checked)
                {
                    dte.DataToExport.AddDataToExport(type);
                }
                else
                {
                    dte.DataToExport.RemoveDataToExport(type);
                }
            }
        }

        void OnAdditionalDataToExportClick(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                CheckBox cb = (CheckBox)sender;

                DataInfoToExport.DataEnum type = (DataInfoToExport.DataEnum)(cb.Tag);
                
                DataToExportInfo dte = null;
                if (exportInfo.UserData == null)
                {
                    dte = new DataToExportInfo();
                    dte.DataToExport = new DataToExportInfoForTabs();
                    dte.DataTypesToExport = new List<DataInfoToExport>();
                    exportInfo.UserData = dte;
                }
                else
                {
                    dte = ((DataToExportInfo)exportInfo.UserData);
                }

                if (cb.Checked)
                {
                    // Each tick adds a new entry, while unticking removes every entry of that
                    // type, duplicates included.
                    DataInfoToExport d = new DataInfoToExport(type);                    
                    dte.DataTypesToExport.Add(d);
                }
                else
                {
                    dte.DataTypesToExport.RemoveAll(d => d.DataType == type);
                }
            }
        }

        #endregion
        #region Windows Form Designer generated code

        private IContainer components;
        private System.Windows.Forms.TextBox textBoxExportFile;
        private System.Windows.Forms.Label labelExportFile;
        private System.Windows.Forms.Button buttonSelectFile;
        private System.Windows.Forms.Label labelDataToExport;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBoxExportFile = new System.Windows.Forms.TextBox();
            this.labelExportFile = new System.Windows.Forms.Label();
            this.buttonSelectFile = new System.Windows.Forms.Button();
            this.labelDataToExport = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxExportFile
            // 
            this.textBoxExportFile.Location = new System.Drawing.Point(76, 15);
            this.textBoxExportFile.Name = "textBoxExportFile";
            this.textBoxExportFile.Size = new System.Drawing.Size(306, 20);
            this.textBoxExportFile.TabIndex = 0;
            // 
            // labelExportFile
            // 
            this.labelExportFile.AutoSize = true;
            this.labelExportFile.Location = new System.Drawing.Point(14, 18);
            this.labelExportFile.Name = "labelExportFile";
            this.labelExportFile.Size = new System.Drawing.Size(56, 13);
            this.labelExportFile.TabIndex = 1;
            this.labelExportFile.Text = "Export file:";
            // 
            // buttonSelectFile
            // 
            this.buttonSelectFile.Location = new System.Drawing.Point(388, 13);
            this.buttonSelectFile.Name = "buttonSelectFile";
            this.buttonSelectFile.Size = new System.Drawing.Size(25, 23);
            this.buttonSelectFile.TabIndex = 2;
            this.buttonSelectFile.Text = "...";
            this.buttonSelectFile.UseVisualStyleBackColor = true;
            this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
            // 
            // labelDataToExport
            // 
            this.labelDataToExport.AutoSize = true;
            this.labelDataToExport.Location = new System.Drawing.Point(14, 51);
            this.labelDataToExport.Name = "labelDataToExport";
            this.labelDataToExport.Size = new System.Drawing.Size(77, 13);
            this.labelDataToExport.TabIndex = 3;
            this.labelDataToExport.Text = "Data to export:";
            // 
            // ExportResultsStep1Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelDataToExport);
            this.Controls.Add(this.buttonSelectFile);
            this.Controls.Add(this.labelExportFile);
            this.Controls.Add(this.textBoxExportFile);
            this.Name = "ExportResultsStep1Control";
            this.Size = new System.Drawing.Size(495, 290);
            this.Load += new System.EventHandler(this.ExportResultsStep1Control_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
