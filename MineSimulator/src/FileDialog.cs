/*
 * A Windows Forms dialog for simulations kept in a database, used in one of four modes: open from
 * a list of saved entries, enter details for a new simulation, save, or edit the details of the
 * current one. The constructor stores the list and the mode. Init then sets the captions and
 * removes the tab page the mode does not use, and loadData fills the grid (Open) or the date and
 * ID labels (File). OK_Click turns the user's choice into SaveInfoList: either the History objects
 * of the selected grid rows, or a new or matched History in element 0. Delete_Click removes the
 * selected entries from storage, the list and the grid together, and closing writes the window
 * bounds and column widths as XML to a user setting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using System.Collections.Generic;
using System.Globalization;
using SimDataStorage;
using SimBasics;
using NETFlexGrid;
using C1.Win.C1FlexGrid;

namespace MineSimulator
{
    /// <summary>
    /// Summary description for FileDialog.
    /// </summary>
    public class FileDialog : Form
    {
        /// <summary>
        /// Public result of the dialog. Open mode replaces the whole list with the selected rows'
        /// History objects in row order; the other modes replace or edit element 0 only.
        /// </summary>
        public List<History> SaveInfoList;

        /// <summary>
        /// When true, a name that matches a stored entry asks Yes/No before reusing it; only
        /// OK_Click reads it.
        /// </summary>
        bool AskToOverwrite = true;

        /// <summary>
        /// Read by historyTable_SelChange; false keeps OK disabled while more than one row is
        /// selected.
        /// </summary>
        bool AllowMultipleToLoad = false;

        /// <summary>
        /// Supplies the grid rows in Open mode and is searched for name matches in OK_Click;
        /// Delete_Click removes entries from this same object.
        /// </summary>
        private HistoryList historyList;
        private TabPage tabPageNew;
        private TabPage tabPageOpen;
        private TabControl tabControl;

        /// <summary>
        /// The mode chosen by the caller; it decides which tab page Init removes and which fields
        /// Init and loadData fill.
        /// </summary>
        private DialogEnum type;
        private Label labelSaveIDValue;
        private Label labelSaveID;
        private ToolTip toolTip1 = new ToolTip();
        private ImageList imageList1;
        protected Panel panelButtons;
        protected Panel panelOK;
        public Button OK;
        protected Panel panelCancel;
        public Button Cancel;
        protected Panel panelHelp;
        public Button Help;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelDate;
        private DateTimePicker dateTimePicker1;
        private TextBox textBoxMine;
        private Label labelMine;
        private TextBox textBoxUser;
        private Label labelUser;
        /// <summary>
        /// Each data row carries its History in UserData, so rows stay linked to their entries in
        /// whatever order the grid shows them.
        /// </summary>
        private NETFlexGrid.NETFlexGrid  historyTable;
        private Panel panelDelete;
        private System.Windows.Forms.Button buttonDelete;
        private Label labelSaveDescription;

        private Label labelCreatedDateCaption;
        private Label labelModifiedDateCaption;
        private Label labelCreatedDate;
        private Label labelModifiedDate;
        private TextBox textBoxDescription;
        private Label labelSimulationPurpose;
        private IContainer components;

        /// <summary>
        /// present becomes element 0 of SaveInfoList; askToOverwrite and allowMultiple set the two
        /// flags used by OK_Click and the selection handler.
        /// </summary>
        public FileDialog(HistoryList List, DialogEnum type, History present, bool askToOverwrite, bool allowMultiple)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            AllowMultipleToLoad = allowMultiple;

            this.historyList = List;
            this.type = type;

            // Starts as a one-element list holding the current History; element 0 is what Save and
            // File edit.
            SaveInfoList = new List<History>(new History[] { present });

            // Must run after type and SaveInfoList are set, because its switch reads both through
            // FirstSaveInfo.
            Init();

            // Runs after Init because File mode reads FirstSaveInfo here and Open mode fills the
            // columns whose captions Init has set.
            loadData();

            // The note about database saving is shown only when saving.
            if (type != DialogEnum.Save)
                labelSaveDescription.Visible = false;

            // ShowAlways lets the comment tooltip appear even while the form is not the active
            // window.
            toolTip1.ShowAlways = true;

            // Assigned last; nothing earlier in the constructor reads it.
            this.AskToOverwrite = askToOverwrite;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // imageList1 was created with this container, so disposing the container also
                    // releases the comment image.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region non designable functions

        /// <summary>
        /// Sets localized texts and theme colours, gives the grid its header captions and makes the
        /// data columns read-only, then adapts the pages to the mode.
        /// </summary>
        private void Init()
        {
            this.Text = MineSim.MainForm_Text_Simple;
            tabPageNew.Text = MineSim.Dialog_tabPageNew_Text;
            tabPageOpen.Text = MineSim.Dialog_tabPageOpen_Text;
            tabPageNew.BackColor = DataStorage.Instance.FrameBackgroundColor;
            tabPageOpen.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            tabControl.BackColor = DataStorage.Instance.FrameBackgroundColor;
            // Row 0 holds the captions; column 0 is kept for the comment image and columns 1 to 5
            // hold the data.
            historyTable[0, 1] = MineSim.Dialog_labelName_Text;
            historyTable[0, 2] = MineSim.Dialog_labelMine_Text;
            historyTable[0, 3] = MineSim.Dialog_labelUser_Text;
            historyTable[0, 4] = MineSim.Dialog_labelDate_Text;
            historyTable[0, 5] = MineSim.Dialog_labelModified_Text;
            // The data columns are looked up by the names they carry in the grid's ColumnInfo
            // resource, not by index.
            historyTable.Cols["Name"].AllowEditing = false;
            historyTable.Cols["Mine"].AllowEditing = false;
            historyTable.Cols["User"].AllowEditing = false;
            historyTable.Cols["Date"].AllowEditing = false;
            historyTable.Cols["Modified"].AllowEditing = false;

            // Generic button captions are set first so that the File case below can replace OK and
            // Cancel with its own texts.
            OK.Text = MineSim.General_OK_Text;
            Cancel.Text = MineSim.General_Cancel_Text;
            Help.Text = MineSim.General_Help_Text;
            labelName.Text = MineSim.Dialog_labelName_Text;
            labelMine.Text = MineSim.Dialog_labelMine_Text;
            labelUser.Text = MineSim.Dialog_labelUser_Text;
            labelDate.Text = MineSim.Dialog_labelDate_Text;
            labelSimulationPurpose.Text = MineSim.Dialog_labelSimulationPurpose_Text;


            // Splash, and any value without a case, leaves both tab pages in place.
            switch (type)
            {
                case DialogEnum.Open:
                    // The designer adds tabPageNew at index 0 and tabPageOpen at index 1, so Open
                    // keeps only the list and the other modes keep only the entry page.
                    tabControl.TabPages.RemoveAt(0);
                    panelDelete.Visible = true;
                    break;
                case DialogEnum.New:
                    tabControl.TabPages.RemoveAt(1);
                    break;
                // Save and File prefill the entry fields from FirstSaveInfo; the date picker is
                // hidden by the designer but still receives DateCreated.
                case DialogEnum.Save:
                    tabControl.TabPages.RemoveAt(1);
                    tabPageNew.Text = MineSim.Dialog_tabPageSave_Text;
                    textBoxName.Text = FirstSaveInfo.Savename;
                    textBoxMine.Text = FirstSaveInfo.Mine;
                    textBoxUser.Text = FirstSaveInfo.UserName;
                    dateTimePicker1.Value = FirstSaveInfo.DateCreated;
                    textBoxDescription.Text = FirstSaveInfo.Info;
                    break;
                case DialogEnum.File:
                    tabPageNew.Text = MineSim.Dialog_tabPageFile_Text;
                    tabControl.TabPages.RemoveAt(1);
                    textBoxName.Text = FirstSaveInfo.Savename;
                    textBoxMine.Text = FirstSaveInfo.Mine;
                    textBoxUser.Text = FirstSaveInfo.UserName;
                    dateTimePicker1.Value = FirstSaveInfo.DateCreated;
                    textBoxDescription.Text = FirstSaveInfo.Info;
                    // File mode shows fixed English captions instead of the localized OK and
                    // Cancel texts.
                    OK.Text = "Save";
                    Cancel.Text = "Close";
                    // Only File mode shows the save ID and the created and modified dates.
                    labelSaveID.Visible = labelSaveIDValue.Visible = true;
                    break;
            }

        }

        /// <summary>
        /// Rebuilds the grid's data rows from historyList for Open, and fills the read-only date
        /// and ID labels for File; other modes only clear the grid.
        /// </summary>
        private void loadData()
        {
            // Row 0 is the header row; only data rows are removed.
            while (historyTable.Rows.Count > 1)
                historyTable.Rows.RemoveRange(1, 1);

            System.Globalization.CultureInfo ci = new CultureInfo("en-GB");

            if (type == DialogEnum.Open)
            {
                if (historyList != null)
                {
                    Row n;
                    foreach (History info in historyList)
                    {
                        // Entries with a negative SaveID are left out of the list.
                        if (info.SaveID >= 0)
                        {
                            // Rows.Add appends a data row after the header and returns it, so n is
                            // indexed by column below.
                            n = historyTable.Rows.Add();
                            // The History is kept on the row so that OK, Delete and the tooltip
                            // can find it again after the grid is sorted.
                            n.UserData = info;

                            // The image marks rows with comments, which the mouse-over tooltip
                            // then shows.
                            if (info.Comments != null && info.Comments.Length > 0)
                                historyTable.SetCellImage(n.SafeIndex, 0, imageList1.Images[0]);

                            n[1] = info.Savename;
                            n[2] = info.Mine;
                            n[3] = info.UserName;
                            // Formatted as text with the current culture's short date pattern.
                            n[4] = info.DateCreated.ToString("d");
                            // The raw LastModified value is stored rather than text, so the sort
                            // on this column orders by date.
                            n[5] = info.LastModified;
                        }
                    }
                }

                // Centres the comment image in column 0.
                historyTable.Styles.Normal.ImageAlign = ImageAlignEnum.CenterCenter;

                historyTable.OnRowColChanged(0);
                // Newest first.
                historyTable.Sort(SortFlags.Descending, 5);       // Sort by "Modified" column

                // set current row to the first (if there are items in list)
                if (historyTable.Rows.Count > 1)
                    historyTable.Row = 1;
            }

            // The created, modified and ID labels are hidden by the designer and are made visible
            // only in this mode.
            if (type == DialogEnum.File)
            {
                labelCreatedDateCaption.Visible = true;
                labelModifiedDateCaption.Visible = true;
                labelCreatedDate.Visible = true;                
                labelModifiedDate.Visible = true;
                // Both dates are formatted with the current culture's short date pattern.
                labelCreatedDate.Text = FirstSaveInfo.DateCreated.ToShortDateString();
                labelModifiedDate.Text = FirstSaveInfo.LastModified.ToShortDateString();
                labelSaveIDValue.Text = FirstSaveInfo.SaveID.ToString();
            }
        }

        private void ReadDialogSettings()
        {
        }

        #endregion

        /// <summary>
        /// Gives element 0 of SaveInfoList, which Save and File edit and which OK_Click replaces or
        /// updates.
        /// </summary>
        public History FirstSaveInfo
        {
            // Null when the list is null or empty; the Save and File paths dereference it without
            // a check.
            get { return (SaveInfoList != null && SaveInfoList.Count > 0 ? SaveInfoList[0] : null); }
        }

        #region event handling

        /// <summary>
        /// Also wired to the grid's DoubleClick, so double-clicking a row opens it as if OK were
        /// pressed. The two returns before Close leave the dialog open.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            // A row below 1 means the header or no data row, so there is nothing to open.
            if (historyTable.Row < 1 && tabControl.SelectedTab == tabPageOpen)
            {
                return;
            }

            // Any exception inside skips the remaining steps and falls through to Close with
            // whatever DialogResult was set before it.
            try
            {
                History info = null;
                // The open page is present only in Open and Splash modes; otherwise the entry
                // fields are validated and saved.
                if (tabControl.SelectedTab == tabPageOpen)
                {
                    CellRange cr = historyTable.Selection;
                    // Normalizing makes r1 no greater than r2, so the loop and the capacity below
                    // run forward, e.g. rows 4..2 become 2..4 and give 3 entries.
                    cr.Normalize();

                    // Replaces the list passed in, so element 0 no longer holds present.
                    SaveInfoList = new List<History>(cr.r2 - cr.r1 + 1);

                    for (int i = cr.r1; i <= cr.r2; i++)
                    {
                        // Each row's History is read back from UserData, so a sorted grid still
                        // returns the right entries.
                        info = (History)historyTable.Rows[i].UserData;
                        SaveInfoList.Add(info);
                    }
                    // With several rows selected this reports all of them; historyTable_SelChange
                    // allows that only when AllowMultipleToLoad is set.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // input error reporting
                    string error = "";
                    // All missing fields are collected into one message instead of stopping at the
                    // first.
                    if (textBoxName.Text == "")
                        error += string.Format("{0} must be entered!\n", MineSim.Dialog_labelName_Text);
                    // Each check adds its own line, e.g. empty Mine and User give two lines in one
                    // message.
                    if (textBoxMine.Text == "")
                        error += string.Format("{0} must be entered!\n", MineSim.Dialog_labelMine_Text);
                    if (textBoxUser.Text == "")
                        error += string.Format("{0} must be entered!\n", MineSim.Dialog_labelUser_Text);

                    if (error != "")
                    {
                        MessageDialog.Show(this, error, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // None keeps the dialog open so the user can correct the input.
                        DialogResult = DialogResult.None;
                        return;
                    }

                    // save name
                    bool found = false;
                    // Matching is exact and case-sensitive, and stops at the first equal name.
                    for (int i = 0; (!found) && (i < historyList.Count); i++)
                    {
                        // A match on a later entry is never reached once found is set.
                        if (historyList[i].Savename == textBoxName.Text)
                        {
                            if (AskToOverwrite)
                            {
                                // Yes reuses the stored entry and No returns with DialogResult
                                // None, so the user can change the name.
                                switch (MessageBox.Show("A simulation with the same name already exist. Do you want to overwrite it?", "Overwrite", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button3))
                                {
                                    case DialogResult.Yes:
                                        found = true;
                                        // Answering Yes reuses the stored History, so its SaveID
                                        // is kept and the existing entry is overwritten rather
                                        // than duplicated.
                                        SaveInfoList[0] = historyList[i];
                                        break;
                                    case DialogResult.No:
                                        this.DialogResult = DialogResult.None;
                                        return;
                                    // Any other result sets found without replacing element 0, so
                                    // the present History is kept and has its fields updated
                                    // below.
                                    default:
                                        found = true;
                                        break;
                                }
                            }
                            else
                            {
                                // Without asking, an equal name silently reuses the stored entry.
                                found = true;
                                SaveInfoList[0] = historyList[i];
                            }
                        }
                    }

                    // A name with no match gets a new History created with -1 and today's date,
                    // built from the three text boxes.
                    if (!found)
                        SaveInfoList[0] = new History(-1, textBoxName.Text, textBoxMine.Text, textBoxUser.Text, DateTime.Today);
                    else
                    {
                        // On a match, only Mine and UserName are copied over; the name already
                        // matches and DateCreated stays that of the stored entry.
                        FirstSaveInfo.Mine = textBoxMine.Text;
                        FirstSaveInfo.UserName = textBoxUser.Text;
                    }

                    // The description is taken in both the new and the overwrite cases.
                    FirstSaveInfo.Info = textBoxDescription.Text;
                    // In File mode the same path runs, so File saves the details exactly as Save
                    // does.
                    DialogResult = DialogResult.OK;
                }

            }
            catch { }

            // Closes after a successful open or save, and also after an exception in the block
            // above.
            this.Close();
        }

        /// <summary>
        /// Deletes the selected saved simulations after one confirmation that lists them by the
        /// name in column 1.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            CellRange cr = historyTable.Selection;
            // Nothing is deleted when only the header or no row is selected.
            if (cr.r1 < 1 && cr.r2 < 1)
                return;

            // The check above runs before normalizing, so a range that only touches row 0 at one
            // end still continues.
            cr.Normalize();

            string question = null;
            // A single selected row is named in the question directly; several rows are listed one
            // per line.
            if (cr.r1 == cr.r2)
            {
                question = string.Format("This will delete the saved simulation {0}!\nAre you sure you want to delete it?", historyTable[cr.r1, 1]);
            }
            else
            {
                question = "This will delete the saved simulations:\n";
                // Keeps the header row out of both the message and the deletion loop below.
                if (cr.r1 == 0)
                    cr.r1 = 1;
                for (int i = cr.r1; i <= cr.r2; i++)
                    question += string.Format("{0}\n", historyTable[i, 1]);
                question += "Are you sure you want to delete them?";
            }

            // Nothing is changed unless the answer is Yes.
            if (MessageDialog.Show(this, question, "Delete simulation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                // Rows are removed from the bottom up, so removing one row does not shift the
                // indexes of the rows still to be removed.
                for (int i = cr.r2; i >= cr.r1; i--)
                {
                    // The entry is removed from storage, then from the list, then from the grid,
                    // each using the same UserData.
                    DataStorage.Instance.RemoveData((History)historyTable.Rows[i].UserData);
                    historyList.Remove((History)historyTable.Rows[i].UserData);
                    // Removes the grid row last, after its UserData has been used for storage and
                    // list removal.
                    historyTable.Rows.Remove(i);
                }
            }
        }

        /// <summary>
        /// The designer gives the Cancel button DialogResult.Cancel, so the form closes without any
        /// code here.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Show the delete button only when a tab other than the first is selected.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((TabControl)sender).SelectedIndex > 0)
            {
                panelDelete.Visible = true;
            }
            else
            {
                panelDelete.Visible = false;
            }
        }

        /// <summary>
        /// Recomputes whether OK is allowed each time the grid selection changes.
        /// </summary>
        private void historyTable_SelChange(object sender, System.EventArgs e)
        {
            CellRange cr = historyTable.Selection;
            // Normalizing makes the single-row test independent of the direction of the drag.
            cr.Normalize();
            // A multi-row selection disables OK unless multiple loading was allowed.
            if (cr.r1 != cr.r2 && !AllowMultipleToLoad)
                OK.Enabled = false;
            else
                OK.Enabled = true;
        }

        private void historyTable_AfterResizeColumn(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }

        private void historyTable_MouseMove(object sender, MouseEventArgs e)
        {
            // c is the grid row under the pointer.
            int c = historyTable.MouseRow;
            // The tooltip is shown on the form, so the point is converted to form coordinates.
            Point p = this.PointToClient(Control.MousePosition);

            // Only the image column of a data row shows comments; MouseRow is negative outside
            // rows and 0 on the header.
            if (historyTable.MouseCol == 0 && c > 0 && c < historyTable.Rows.Count)
            {
                // Rows 1 and above always carry a History, so the cast finds the entry behind the
                // hovered image.
                History info = (History)historyTable.Rows[c].UserData;
                if (info.Comments != null && info.Comments.Length > 0)
                    toolTip1.Show(info.Comments, this, p, 10000);
                else
                    toolTip1.Hide(this);
            }
        }

        private void historyTable_MouseLeave(object sender, EventArgs e)
        {
            Point p = Control.MousePosition;
            Rectangle cp = this.RectangleToScreen(historyTable.ClientRectangle);
            // Compares in screen coordinates and hides only when the pointer is really outside the
            // grid.
            if (!cp.Contains(Control.MousePosition))
                toolTip1.Hide(this);
        }

        private void historyTable_AfterRowColChange(object sender, RangeEventArgs e)
        {
            // A row change hides a comment tooltip left over from another row.
            toolTip1.Hide(this);
        }

        /// <summary>
        /// On load, focus goes to the grid when it is visible and enabled, so arrow keys and Enter
        /// act on the list at once.
        /// </summary>
        private void FileDialog_Load(object sender, System.EventArgs e)
        {
            ReadDialogSettings();
            if ((historyTable != null) && historyTable.Visible && historyTable.Enabled)
                this.ActiveControl = historyTable;
        }

        /// <summary>
        /// Saves the window bounds and column widths as XML each time the form closes, whatever the
        /// DialogResult.
        /// </summary>
        private void FileDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            StringWriter s = null;

            try
            {
                // A fresh FormSettings starts with an empty Columns list and default position and
                // size.
                FormSettings y = new FormSettings();

                // Position and size are stored only in the normal state, so maximized bounds are
                // never saved; otherwise they serialize as empty values.
                if (this.WindowState == FormWindowState.Normal)
                {
                    y.Pos = this.Location;
                    y.FormSize = this.Size;
                }

                ColumnInfo x;
                // One width per column in column order, including the image column, so a reader
                // has to match widths by index.
                foreach (Column c in historyTable.Cols)
                {
                    x = new ColumnInfo();
                    // WidthDisplay is the width as drawn, so columns resized by the user are kept
                    // as resized.
                    x.Width = c.WidthDisplay;
                    y.Columns.Add(x);
                }

                // XmlSerializer writes the public fields of FormSettings, including the nested
                // ColumnInfo list.
                XmlSerializer serializer = new XmlSerializer(typeof(FormSettings));
                s = new StringWriter();
                serializer.Serialize(s, y);

                // The settings are kept as an XML string in the FileDialog user setting.
                SyvoLiaSettings.Default.FileDialog = s.ToString();
                // Save persists the user settings so they outlast this run.
                SyvoLiaSettings.Default.Save();
            }
            catch { }  // nothing to do -- proceed to close the form
            finally
            {
                // Closes the writer even when serializing fails.
                if (s != null)
                    s.Close();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDialog));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelDelete = new System.Windows.Forms.Panel();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.panelOK = new System.Windows.Forms.Panel();
            this.OK = new System.Windows.Forms.Button();
            this.panelCancel = new System.Windows.Forms.Panel();
            this.Cancel = new System.Windows.Forms.Button();
            this.panelHelp = new System.Windows.Forms.Panel();
            this.Help = new System.Windows.Forms.Button();
            this.labelSaveDescription = new System.Windows.Forms.Label();
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.labelMine = new System.Windows.Forms.Label();
            this.textBoxMine = new System.Windows.Forms.TextBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelCreatedDateCaption = new System.Windows.Forms.Label();
            this.labelModifiedDateCaption = new System.Windows.Forms.Label();
            this.labelCreatedDate = new System.Windows.Forms.Label();
            this.labelModifiedDate = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelSimulationPurpose = new System.Windows.Forms.Label();
            this.historyTable = new NETFlexGrid.NETFlexGrid();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageNew = new System.Windows.Forms.TabPage();
            this.labelSaveIDValue = new System.Windows.Forms.Label();
            this.labelSaveID = new System.Windows.Forms.Label();
            this.tabPageOpen = new System.Windows.Forms.TabPage();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelButtons.SuspendLayout();
            this.panelDelete.SuspendLayout();
            this.panelOK.SuspendLayout();
            this.panelCancel.SuspendLayout();
            this.panelHelp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyTable)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageNew.SuspendLayout();
            this.tabPageOpen.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.panelDelete);
            this.panelButtons.Controls.Add(this.panelOK);
            this.panelButtons.Controls.Add(this.panelCancel);
            this.panelButtons.Controls.Add(this.panelHelp);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelButtons.Location = new System.Drawing.Point(10, 242);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new System.Windows.Forms.Padding(10);
            this.panelButtons.Size = new System.Drawing.Size(598, 44);
            this.panelButtons.TabIndex = 1;
            // 
            // panelDelete
            // 
            this.panelDelete.Controls.Add(this.buttonDelete);
            this.panelDelete.Location = new System.Drawing.Point(12, 10);
            this.panelDelete.Name = "panelDelete";
            this.panelDelete.Size = new System.Drawing.Size(129, 24);
            this.panelDelete.TabIndex = 3;
            this.panelDelete.Visible = false;
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDelete.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonDelete.Location = new System.Drawing.Point(0, 0);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(88, 24);
            this.buttonDelete.TabIndex = 0;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // panelOK
            // 
            this.panelOK.Controls.Add(this.OK);
            this.panelOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelOK.Location = new System.Drawing.Point(268, 10);
            this.panelOK.Name = "panelOK";
            this.panelOK.Size = new System.Drawing.Size(128, 24);
            this.panelOK.TabIndex = 0;
            // 
            // OK
            // 
            this.OK.BackColor = System.Drawing.SystemColors.Control;
            this.OK.Dock = System.Windows.Forms.DockStyle.Right;
            this.OK.Location = new System.Drawing.Point(40, 0);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(88, 24);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = false;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // panelCancel
            // 
            this.panelCancel.Controls.Add(this.Cancel);
            this.panelCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelCancel.Location = new System.Drawing.Point(396, 10);
            this.panelCancel.Name = "panelCancel";
            this.panelCancel.Size = new System.Drawing.Size(96, 24);
            this.panelCancel.TabIndex = 1;
            // 
            // Cancel
            // 
            this.Cancel.BackColor = System.Drawing.SystemColors.Control;
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.Cancel.Location = new System.Drawing.Point(8, 0);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(88, 24);
            this.Cancel.TabIndex = 0;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = false;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // panelHelp
            // 
            this.panelHelp.Controls.Add(this.Help);
            this.panelHelp.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelHelp.Location = new System.Drawing.Point(492, 10);
            this.panelHelp.Name = "panelHelp";
            this.panelHelp.Size = new System.Drawing.Size(96, 24);
            this.panelHelp.TabIndex = 2;
            this.panelHelp.Visible = false;
            // 
            // Help
            // 
            this.Help.BackColor = System.Drawing.SystemColors.Control;
            this.Help.Dock = System.Windows.Forms.DockStyle.Right;
            this.Help.Location = new System.Drawing.Point(8, 0);
            this.Help.Name = "Help";
            this.Help.Size = new System.Drawing.Size(88, 24);
            this.Help.TabIndex = 0;
            this.Help.Text = "Help";
            this.Help.UseVisualStyleBackColor = false;
            this.Help.Visible = false;
            // 
            // labelSaveDescription
            // 
            this.labelSaveDescription.Location = new System.Drawing.Point(391, 24);
            this.labelSaveDescription.Name = "labelSaveDescription";
            this.labelSaveDescription.Size = new System.Drawing.Size(192, 80);
            this.labelSaveDescription.TabIndex = 10;
            this.labelSaveDescription.Text = "A simulation is saved into a database. No file is created and you will not be ask" +
    "ed for any file location.";
            // 
            // labelUser
            // 
            this.labelUser.Location = new System.Drawing.Point(8, 64);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(88, 16);
            this.labelUser.TabIndex = 9;
            this.labelUser.Text = "Prepared by";
            // 
            // textBoxUser
            // 
            this.textBoxUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUser.Location = new System.Drawing.Point(128, 64);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(257, 21);
            this.textBoxUser.TabIndex = 2;
            // 
            // labelMine
            // 
            this.labelMine.Location = new System.Drawing.Point(8, 40);
            this.labelMine.Name = "labelMine";
            this.labelMine.Size = new System.Drawing.Size(72, 16);
            this.labelMine.TabIndex = 7;
            this.labelMine.Text = "Mine";
            // 
            // textBoxMine
            // 
            this.textBoxMine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMine.Location = new System.Drawing.Point(128, 40);
            this.textBoxMine.Name = "textBoxMine";
            this.textBoxMine.Size = new System.Drawing.Size(257, 21);
            this.textBoxMine.TabIndex = 1;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(402, 146);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(152, 21);
            this.dateTimePicker1.TabIndex = 3;
            this.dateTimePicker1.Visible = false;
            // 
            // labelDate
            // 
            this.labelDate.Location = new System.Drawing.Point(346, 152);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(48, 16);
            this.labelDate.TabIndex = 4;
            this.labelDate.Text = "Date";
            this.labelDate.Visible = false;
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(8, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(80, 16);
            this.labelName.TabIndex = 3;
            this.labelName.Text = "Name";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(128, 16);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(257, 21);
            this.textBoxName.TabIndex = 0;
            // 
            // labelCreatedDateCaption
            // 
            this.labelCreatedDateCaption.Location = new System.Drawing.Point(8, 136);
            this.labelCreatedDateCaption.Name = "labelCreatedDateCaption";
            this.labelCreatedDateCaption.Size = new System.Drawing.Size(64, 16);
            this.labelCreatedDateCaption.TabIndex = 4;
            this.labelCreatedDateCaption.Text = "Created:";
            this.labelCreatedDateCaption.Visible = false;
            // 
            // labelModifiedDateCaption
            // 
            this.labelModifiedDateCaption.Location = new System.Drawing.Point(8, 152);
            this.labelModifiedDateCaption.Name = "labelModifiedDateCaption";
            this.labelModifiedDateCaption.Size = new System.Drawing.Size(64, 16);
            this.labelModifiedDateCaption.TabIndex = 4;
            this.labelModifiedDateCaption.Text = "Modified:";
            this.labelModifiedDateCaption.Visible = false;
            // 
            // labelCreatedDate
            // 
            this.labelCreatedDate.Location = new System.Drawing.Point(128, 136);
            this.labelCreatedDate.Name = "labelCreatedDate";
            this.labelCreatedDate.Size = new System.Drawing.Size(104, 16);
            this.labelCreatedDate.TabIndex = 4;
            this.labelCreatedDate.Visible = false;
            // 
            // labelModifiedDate
            // 
            this.labelModifiedDate.Location = new System.Drawing.Point(128, 152);
            this.labelModifiedDate.Name = "labelModifiedDate";
            this.labelModifiedDate.Size = new System.Drawing.Size(104, 16);
            this.labelModifiedDate.TabIndex = 4;
            this.labelModifiedDate.Visible = false;
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDescription.Location = new System.Drawing.Point(128, 88);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(257, 48);
            this.textBoxDescription.TabIndex = 3;
            // 
            // labelSimulationPurpose
            // 
            this.labelSimulationPurpose.Location = new System.Drawing.Point(8, 88);
            this.labelSimulationPurpose.Name = "labelSimulationPurpose";
            this.labelSimulationPurpose.Size = new System.Drawing.Size(120, 16);
            this.labelSimulationPurpose.TabIndex = 9;
            this.labelSimulationPurpose.Text = "Simulation purpose";
            // 
            // historyTable
            // 
            this.historyTable.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.historyTable.AllowEditing = false;
            this.historyTable.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.historyTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.historyTable.AutoAdjustSize = false;
            this.historyTable.AutoClipboard = true;
            this.historyTable.ClipboardCopyMode = C1.Win.C1FlexGrid.ClipboardCopyModeEnum.DataAndRowHeaders;
            this.historyTable.ColumnInfo = resources.GetString("historyTable.ColumnInfo");
            this.historyTable.Cursor = System.Windows.Forms.Cursors.Default;
            this.historyTable.EnableContextMenu = true;
            this.historyTable.ExtendLastCol = true;
            this.historyTable.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.historyTable.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.historyTable.Location = new System.Drawing.Point(8, 8);
            this.historyTable.Name = "historyTable";
            this.historyTable.Rows.Count = 1;
            this.historyTable.Rows.DefaultSize = 20;
            this.historyTable.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.historyTable.Size = new System.Drawing.Size(578, 195);
            this.historyTable.StyleInfo = resources.GetString("historyTable.StyleInfo");
            this.historyTable.TabIndex = 0;
            this.historyTable.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.historyTable_AfterResizeColumn);
            this.historyTable.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.historyTable_AfterRowColChange);
            this.historyTable.SelChange += new System.EventHandler(this.historyTable_SelChange);
            this.historyTable.DoubleClick += new System.EventHandler(this.OK_Click);
            this.historyTable.MouseLeave += new System.EventHandler(this.historyTable_MouseLeave);
            this.historyTable.MouseMove += new System.Windows.Forms.MouseEventHandler(this.historyTable_MouseMove);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageNew);
            this.tabControl.Controls.Add(this.tabPageOpen);
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(600, 232);
            this.tabControl.TabIndex = 2;
            // 
            // tabPageNew
            // 
            this.tabPageNew.BackColor = System.Drawing.Color.White;
            this.tabPageNew.Controls.Add(this.labelSaveIDValue);
            this.tabPageNew.Controls.Add(this.labelSaveID);
            this.tabPageNew.Controls.Add(this.labelMine);
            this.tabPageNew.Controls.Add(this.textBoxMine);
            this.tabPageNew.Controls.Add(this.dateTimePicker1);
            this.tabPageNew.Controls.Add(this.labelDate);
            this.tabPageNew.Controls.Add(this.labelName);
            this.tabPageNew.Controls.Add(this.textBoxName);
            this.tabPageNew.Controls.Add(this.labelCreatedDateCaption);
            this.tabPageNew.Controls.Add(this.labelModifiedDateCaption);
            this.tabPageNew.Controls.Add(this.labelCreatedDate);
            this.tabPageNew.Controls.Add(this.labelModifiedDate);
            this.tabPageNew.Controls.Add(this.textBoxDescription);
            this.tabPageNew.Controls.Add(this.labelSimulationPurpose);
            this.tabPageNew.Controls.Add(this.labelSaveDescription);
            this.tabPageNew.Controls.Add(this.labelUser);
            this.tabPageNew.Controls.Add(this.textBoxUser);
            this.tabPageNew.Location = new System.Drawing.Point(4, 22);
            this.tabPageNew.Name = "tabPageNew";
            this.tabPageNew.Size = new System.Drawing.Size(592, 206);
            this.tabPageNew.TabIndex = 0;
            this.tabPageNew.Text = "New simulation";
            // 
            // labelSaveIDValue
            // 
            this.labelSaveIDValue.Location = new System.Drawing.Point(125, 177);
            this.labelSaveIDValue.Name = "labelSaveIDValue";
            this.labelSaveIDValue.Size = new System.Drawing.Size(64, 16);
            this.labelSaveIDValue.TabIndex = 12;
            this.labelSaveIDValue.Text = "-";
            this.labelSaveIDValue.Visible = false;
            // 
            // labelSaveID
            // 
            this.labelSaveID.Location = new System.Drawing.Point(8, 177);
            this.labelSaveID.Name = "labelSaveID";
            this.labelSaveID.Size = new System.Drawing.Size(64, 16);
            this.labelSaveID.TabIndex = 11;
            this.labelSaveID.Text = "Save ID:";
            this.labelSaveID.Visible = false;
            // 
            // tabPageOpen
            // 
            this.tabPageOpen.BackColor = System.Drawing.Color.White;
            this.tabPageOpen.Controls.Add(this.historyTable);
            this.tabPageOpen.Location = new System.Drawing.Point(4, 22);
            this.tabPageOpen.Name = "tabPageOpen";
            this.tabPageOpen.Size = new System.Drawing.Size(592, 206);
            this.tabPageOpen.TabIndex = 1;
            this.tabPageOpen.Text = "Open simulation";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "info.png");
            // 
            // FileDialog
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(618, 296);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelButtons);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileDialog";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FileDialog_FormClosing);
            this.Load += new System.EventHandler(this.FileDialog_Load);
            this.Resize += new System.EventHandler(this.FileDialog_Resize);
            this.panelButtons.ResumeLayout(false);
            this.panelDelete.ResumeLayout(false);
            this.panelOK.ResumeLayout(false);
            this.panelCancel.ResumeLayout(false);
            this.panelHelp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.historyTable)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageNew.ResumeLayout(false);
            this.tabPageNew.PerformLayout();
            this.tabPageOpen.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Splash has no case in Init, so both tab pages stay.
        /// </summary>
        public enum DialogEnum { New, Open, Save, File, Splash };

        /// <summary>
        /// Serialized with XmlSerializer, so it needs public fields and a parameterless
        /// constructor.
        /// </summary>
        public class FormSettings
        {
            /// <summary>
            /// Left at its default when the form closes while not in the normal window state.
            /// </summary>
            public Size FormSize;
            public Point Pos;
            /// <summary>
            /// One entry per grid column, in column order.
            /// </summary>
            public List<ColumnInfo> Columns = new List<ColumnInfo>();
        }

        public class ColumnInfo
        {
            /// <summary>
            /// Display width of one grid column.
            /// </summary>
            public int Width;
        }

        /// <summary>
        /// Keeps the grid's maximum size in step with the open page whenever the form is resized.
        /// </summary>
        private void FileDialog_Resize(object sender, EventArgs e)
        {
            Size s = tabPageOpen.ClientSize;
            // Mirrors the grid's offset as a margin, e.g. a 592x206 page with the grid at 8,8
            // gives 576x190.
            s.Width -= 2 * historyTable.Left;
            s.Height -= (historyTable.Top + historyTable.Left);
            // SetMaximumSize receives the page size minus the grid's margins.
            historyTable.SetMaximumSize(s);
        }
    }
}
