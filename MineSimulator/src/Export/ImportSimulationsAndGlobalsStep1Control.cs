/*
 * Lets the user enter or browse for an import file and shows the file's creation and last-write
 * dates, then passes the path on through the IImportExportStep members. InitializeData stores the
 * shared ImportExportDataHolder, Verify accepts the text only when it resolves to an existing
 * file, and SaveData copies the text into the holder's FileName. Typing or picking a file raises
 * TextChanged, which refreshes the date labels on every change. InitializeData has to run before
 * SaveData, because the holder starts out null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using SyvoLia.Baseclasses;
using C1.Win.C1Command;
using System.Drawing.Design;

namespace MineSimulator.Export
{
    public partial class ImportSimulationsAndGlobalsStep1Control : UserControl, IImportExportStep
    {
        /// <summary>
        /// Shared holder passed in by InitializeData; SaveData writes into it, so it has to be set
        /// before SaveData is called.
        /// </summary>
        ImportExportDataHolder importInfo = null;
        /// <summary>
        /// Becomes true in the Load handler; PrintData checks it before doing anything.
        /// </summary>
        bool loadComplete = false;
        private List<CheckBox> checkBoxes = new List<CheckBox>(5);
        public ImportSimulationsAndGlobalsStep1Control()
        {
            InitializeComponent();
        }

        #region IImportExportStep Members

        public void InitializeData(ImportExportDataHolder info)
        {
            this.importInfo = info;
        }
        public void LoadData()
        {
        }
        /// <summary>
        /// Checks that the text is a well-formed path of an existing file. GetFullPath throws on
        /// invalid characters or format, and that becomes the error.
        /// </summary>
        public bool Verify(out string error)
        {
            error = null;
            try
            {
                string tempFile = Path.GetFullPath(this.textBoxImportFile.Text);
                if (!File.Exists(tempFile))
                    error = "The supplied file does not exist!";
            } 
            catch 
            {
                error = "The supplied file name is not valid!";
            }
            // error stays null only when GetFullPath succeeds and the file exists; a well-formed
            // path to a missing file returns false with the "does not exist" message.
            if (String.IsNullOrEmpty(error))
                return true;
            return false;
        }

        public void SaveData()
        {
            // The raw text is stored, not the full path that Verify resolved, so an entry typed as
            // a relative path stays relative.
            this.importInfo.FileName = this.textBoxImportFile.Text;
        }

        #endregion

        #region Privates 

        private void PrintFileInfo(string fileName)
        {
            // File.Exists returns false rather than throwing for empty or malformed text, so
            // partial input just shows "-" in both labels.
            if (File.Exists(fileName))
            {
                FileInfo fi = new FileInfo(fileName);
                // Dates are shown as short date strings in the current culture, without the time
                // of day.
                this.labelCreatedValue.Text = fi.CreationTime.ToShortDateString();
                this.labelModifiedValue.Text = fi.LastWriteTime.ToShortDateString();

            }
            else
            {
                this.labelCreatedValue.Text = this.labelModifiedValue.Text = "-";
             }
        }
        private void PrintData()
        {
            if (this.loadComplete)
            {
            }
        }



        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = @"SyvoLia export format (*.sef)|*.sef";
            ofd.DefaultExt = "*.sef";
            // The text is replaced only when the dialog returns OK; assigning it raises
            // TextChanged, which updates the date labels.
            if (ofd.ShowDialog() == DialogResult.OK)
                this.textBoxImportFile.Text = ofd.FileName;
        }
        
        private void ImportResultsStep1Control_Load(object sender, EventArgs e)
        {
            this.loadComplete = true;
            this.PrintData();
        }

        private void textBoxImportFile_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so the labels keep up with the box while the user types.
            PrintFileInfo(this.textBoxImportFile.Text);
        }



        #endregion

    }
}
