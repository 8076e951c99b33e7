/*
 * Edits a GeneralAvailabilityChanger in a dialog. The constructor loads its enable flag, start
 * availability, period length and its items into the controls and the grid; each item is a pair of
 * periods until the change and the new availability. Any edit made after loading sets Dirty and
 * calls the optional callback. OK checks the grid and, only when the form is dirty and the values
 * pass, rebuilds the changer from the controls. Grid row 0 is skipped everywhere, so data starts
 * at row 1. Each data row gets a remove button, drawn in column 2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
    public partial class GeneralAvailabilityForm : Form
    {
        /// <summary>
        /// Set by edits made after loading; buttonOK_Click saves only when this is true.
        /// </summary>
        public bool Dirty = false;
        private SyvoLia.Baseclasses.GeneralAvailabilityChanger GeneralAvailabilityData;
        private DirtyDelegate DirtyCallback = null;
        /// <summary>
        /// Form height outside panelMain; SetSize adds it to the panel height to get the form
        /// height.
        /// </summary>
        int ExtraHeight = 0;
        /// <summary>
        /// Cleared while LoadData fills the controls, so their change events do not mark the form
        /// dirty.
        /// </summary>
        bool EnableEvents = true;
        public GeneralAvailabilityForm(SyvoLia.Baseclasses.GeneralAvailabilityChanger ga, DirtyDelegate callback)
        {
            InitializeComponent();
            GeneralAvailabilityData = ga;
            // Runs before the callback is stored and with events off, so loading never reports a
            // change.
            LoadData(ga);
            DirtyCallback = callback;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
            // Measured after LoadData grew the panel and the form by the same amount, so the
            // difference is the fixed space outside the panel.
            ExtraHeight = Height - panelMain.Height;
        }

        private void LoadData(SyvoLia.Baseclasses.GeneralAvailabilityChanger ga)
        {
            EnableEvents = false;
            // The combo index doubles as the enum's integer value, both here and in SaveData. Only
            // names up to OneYear are offered.
            string[] ReportLengthValues = Enum.GetNames(typeof(SyvoLia.Baseclasses.ReportLengthEnum));
            for (int i = 0; i <= (int)SyvoLia.Baseclasses.ReportLengthEnum.OneYear; i++)
            {
                comboBoxReportLength.Items.Add(ReportLengthValues[i]);
            }
            checkBoxEnable.Checked = ga.Enable;
            textBoxGeneralAvailability.Value = ga.StartGeneralAvailability;
            comboBoxReportLength.SelectedIndex = (int)ga.PeriodLength;
            C1.Win.C1FlexGrid.Row flexgridrow = null;
            int BeforeMaxSize = netFlexGridTimes.Height;
            for (int i = 0; i < ga.Count; i++)
            {
                flexgridrow = netFlexGridTimes.Rows.Add();
                flexgridrow[0] = ga[i].PeriodsUntilChange;
                flexgridrow[1] = ga[i].NewGeneralAvailability;
            };
            // The grid's height change after this call is added to both the panel and the form, so
            // they grow with the loaded rows.
            netFlexGridTimes.SetMaximumSize(new Size(netFlexGridTimes.Width, netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count - 1].Bottom + 5));
            netFlexGridTimes.OnRowColChanged();
            BeforeMaxSize = netFlexGridTimes.Height - BeforeMaxSize;
            panelMain.Height += BeforeMaxSize;
            Height += BeforeMaxSize;
            EnableEvents = true;
        }



        /// <summary>
        /// Column 1 of every data row must lie in 1..100. One message line is added per bad row, so
        /// two bad rows give two lines. Returns true only when no row failed.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            int val = 0;
            for (int i = 1; i < netFlexGridTimes.Rows.Count; i++)
            {
                val = Convert.ToInt32(netFlexGridTimes[i, 1]);
                if (val < 1 || val > 100)
                {
                    error += "Performance affect must be between 1 and 100%\n";
                }
            }
            if (error == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces all items with the grid rows, in grid order. Column 0 is read as a double and
        /// column 1 as an int.
        /// </summary>
        public void SaveData()
        {
            SyvoLia.Baseclasses.GeneralAvailabilityItem Item = null;
            double time = 0;
            int value = 0;
            GeneralAvailabilityData.Clear();
            for (int i = 1; i < netFlexGridTimes.Rows.Count; i++)
            {
                time = Convert.ToDouble(netFlexGridTimes[i, 0]);
                value = Convert.ToInt32(netFlexGridTimes[i, 1]);
                Item = new SyvoLia.Baseclasses.GeneralAvailabilityItem(time, value);
                GeneralAvailabilityData.Add(Item);
            }
            GeneralAvailabilityData.Enable = checkBoxEnable.Checked;
            // The numeric edit holds a double, so it is rounded here; for example, 42.6 is stored
            // as 43.
            GeneralAvailabilityData.StartGeneralAvailability = Convert.ToInt32(textBoxGeneralAvailability.Value);
            GeneralAvailabilityData.PeriodLength = (SyvoLia.Baseclasses.ReportLengthEnum)comboBoxReportLength.SelectedIndex;

        }



        /// <summary>
        /// Sizes the layout after rows are added or removed. The panel ends 8 pixels below the
        /// grid, and the form is the panel plus ExtraHeight.
        /// </summary>
        private void SetSize()
        {
            netFlexGridTimes.SetMaximumSize(new Size(netFlexGridTimes.Width, netFlexGridTimes.Rows[netFlexGridTimes.Rows.Count - 1].Bottom + 5));
            netFlexGridTimes.OnRowColChanged();
            panelMain.Height = netFlexGridTimes.Bottom + 8;
            Height = panelMain.Height + ExtraHeight;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (EnableEvents)
            {
                if (DirtyCallback != null)
                {
                    DirtyCallback();
                };
                Dirty = true;
            }
        }

        private void netFlexGridTimes_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Row 0 is not data, so changes there are ignored.
            if (EnableEvents && e.Row > 0)
            {
                if (DirtyCallback != null)
                {
                    DirtyCallback();
                };
                Dirty = true;
            }
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // A new row starts at 1 period and 100, which passes Verify.
            C1.Win.C1FlexGrid.Row flexgridrow = netFlexGridTimes.Rows.Add();
            flexgridrow[0] = 1;
            flexgridrow[1] = 100;
            SetSize();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string error = "";
            if (Dirty)
            {
                if (!Verify(out error))
                {
                    MessageBox.Show("Error in form: " + error, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Setting None stops the OK button's DialogResult from closing the dialog.
                    // When the form is not dirty, it closes with nothing saved.
                    DialogResult = DialogResult.None;
                    return;
                }
                SaveData();
            }
        }

        


        /// <summary>
        /// Each row's button is created on its first draw and kept in the row's UserData. It is
        /// then placed on the left half of the cell at every paint. The Tag stores (column, row)
        /// for RemoveButton_Click, and this refresh keeps the row number current after rows move.
        /// </summary>
        private void netFlexGridTimes_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            if (e.Row > 0 && e.Col == 2)
            {
                Button button = null;

                e.DrawCell();
                if (netFlexGridTimes.Rows[e.Row].UserData != null)
                {
                    button = (Button)netFlexGridTimes.Rows[e.Row].UserData;
                };
                if (button == null)
                {
                    button = new Button();
                    button.Text = "";
                    button.Image = imageList1.Images[0];
                    netFlexGridTimes.Rows[e.Row].UserData = button;
                    ((C1.Win.C1FlexGrid.C1FlexGrid)sender).Controls.Add(button);
                    button.BackColor = SystemColors.Control;
                    button.Click += new EventHandler(RemoveButton_Click);
                }
                Rectangle rect = ((C1.Win.C1FlexGrid.C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
                button.Location = new Point(rect.Left, rect.Top);
                button.Size = new Size(rect.Width / 2, rect.Height);
                button.Tag = new Point(2, e.Row);
                e.Handled = true;
            }
        }

        void RemoveButton_Click(object sender, EventArgs e)
        {
            Point p = (Point)((Button)sender).Tag;
            // No is the default button, so pressing Enter keeps the row.
            if (MessageBox.Show(String.Format("Do you want to remove the time at row {0}?", p.Y), "Remove general availability time",  MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // SetSize then shrinks the grid, panel and form to the remaining rows.
                netFlexGridTimes.Rows.Remove(p.Y);
                SetSize();
                Dirty = true;
            }
        }
    }
}
