/*
 * Shows headings as a two-column list of name and area, sorted by name, in a dialog, and can copy
 * that list to the clipboard as tab-separated text. The constructor builds the controls, sets the
 * caption and fills the list from either the supplied headings or the layout's active headings.
 * Copy reads the rows back out of the list view rather than from the source data, and Close ends
 * the dialog with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    public class ActiveHeadingsForm : Form
    {
        public ActiveHeadingsForm(string caption, ModelDataHolder modelData, List<SectionData> headings)
        {
            // This must run before LoadData, which adds rows to listBoxHeadings created here; Text
            // is set afterwards so the caption replaces the designer's "Active Headings" title.
            InitializeComponent();

            Text = caption;
            LoadData(modelData, headings);
        }

        private void LoadData(ModelDataHolder modelData, List<SectionData> headings)
        {
            // Without a layout nothing is listed, even when a headings list was passed in.
            if (modelData.Layout != null)
            {
                List<SectionData> list = null;
                if (headings != null)
                {
                    list = headings;
                }
                else
                {
                    list = modelData.Layout.GetActiveHeadings();
                }
                // The sort is in place, so a caller-supplied headings list ends up reordered by
                // name too.
                list.Sort((s1, s2) => s1.Name.CompareTo(s2.Name));

                ListViewItem lvi = null;

                for (int i = 0; i < list.Count; i++)
                {
                    lvi = new ListViewItem(list[i].Name);
                    // Area goes into SubItems[1], the second column, which buttonCopy_Click reads
                    // back.
                    lvi.SubItems.Add(list[i].Area.ToString());
                    listBoxHeadings.Items.Add(lvi);
                }
            }
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            string text = "";

            ListViewItem lvi = null;
            for (int i = 0; i < listBoxHeadings.Items.Count; i++)
            {
                lvi = listBoxHeadings.Items[i];
                // Each row becomes name, tab, area, newline, e.g. "A1\t12.5\n", so the text pastes
                // into a spreadsheet as two columns.
                text += String.Format("{0}\t{1}\n", lvi.Text, lvi.SubItems[1].Text);
            }

            try
            {
                Clipboard.SetText(text, TextDataFormat.Text);
            }
            catch (Exception ex)
            {
                // Clipboard failures are reported to the user instead of being thrown out of the
                // click handler.
                MessageBox.Show(this, "Error in clipboard operation:" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult closes it and returns OK from ShowDialog.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCopy;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ListView listBoxHeadings;
        private System.Windows.Forms.ColumnHeader ColumnName;
        private System.Windows.Forms.ColumnHeader Area;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActiveHeadingsForm));
            this.buttonCopy = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.listBoxHeadings = new System.Windows.Forms.ListView();
            this.ColumnName = new System.Windows.Forms.ColumnHeader();
            this.Area = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonCopy.Location = new System.Drawing.Point(58, 227);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(75, 23);
            this.buttonCopy.TabIndex = 1;
            this.buttonCopy.Text = "Copy";
            this.buttonCopy.UseVisualStyleBackColor = true;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonClose.Location = new System.Drawing.Point(158, 227);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // listBoxHeadings
            // 
            this.listBoxHeadings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listBoxHeadings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ColumnName, this.Area });
            this.listBoxHeadings.FullRowSelect = true;
            this.listBoxHeadings.Location = new System.Drawing.Point(12, 12);
            this.listBoxHeadings.MultiSelect = false;
            this.listBoxHeadings.Name = "listBoxHeadings";
            this.listBoxHeadings.Size = new System.Drawing.Size(260, 209);
            this.listBoxHeadings.TabIndex = 2;
            this.listBoxHeadings.UseCompatibleStateImageBehavior = false;
            this.listBoxHeadings.View = System.Windows.Forms.View.Details;
            // 
            // ColumnName
            // 
            this.ColumnName.Text = "Segment";
            this.ColumnName.Width = 181;
            // 
            // Area
            // 
            this.Area.Text = "Area";
            // 
            // ActiveHeadingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.listBoxHeadings);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCopy);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Text = "Active Headings";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
