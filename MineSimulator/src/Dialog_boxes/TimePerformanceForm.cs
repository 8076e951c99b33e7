/*
 * Shows a ChangeList in a dialog and, on OK, builds a fresh list from the controls instead of
 * editing the one passed in. The constructor fills a checkbox, a start-value spinner and a
 * two-column grid (date, whole percent) from the list. Accept reads them back, skips incomplete
 * rows and lets the list's Verify reject the result. Only after that does it set Dirty and swap in
 * the new list.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Edits a performance change list: whether it is used, the performance (percent) at the start
    /// and the dated changes. OK hands a new list over in TimePerformanceData.
    /// </summary>
    public class TimePerformanceForm : OkCancelForm
    {
        /// <summary>
        /// What a change holds: one whole number.
        /// </summary>
        public enum DataTypeEnum { SingleIntegers }

        /// <summary>
        /// Stays false until Accept succeeds, and is then true only when the new list differs from
        /// the one the dialog was opened with.
        /// </summary>
        public bool Dirty = false;
        /// <summary>
        /// Before a successful Accept this is the list object passed to the constructor; afterwards
        /// it is the newly built one, so the dialog never writes into the original.
        /// </summary>
        public ChangeList TimePerformanceData;
        private CheckBox checkBoxEnable;
        private NumericUpDown numericStart;
        private DataGridView gridChanges;

        public TimePerformanceForm(ChangeList data, DataTypeEnum dataType)
            : base("Time performance", 360, 260)
        {
            TimePerformanceData = data;
            checkBoxEnable = AddRow("Use time performance", new CheckBox(), 0);
            numericStart = AddRow("Performance at start (%)", new NumericUpDown(), 1);
            // Raised to 1000 so start values above 100 percent fit; a NumericUpDown allows at most
            // 100 by default.
            numericStart.Maximum = 1000;
            gridChanges = new DataGridView();
            gridChanges.SetBounds(8, 64, 344, 188);
            gridChanges.Columns.Add("Date", "Date of change");
            gridChanges.Columns.Add("Value", "New performance (%)");
            // Typed columns make edited cells hold DateTime and int values, which Accept casts and
            // converts back.
            gridChanges.Columns[0].ValueType = typeof(DateTime);
            gridChanges.Columns[1].ValueType = typeof(int);
            gridChanges.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            panelContent.Controls.Add(gridChanges);

            checkBoxEnable.Checked = data.Enable;
            numericStart.Value = Convert.ToDecimal(data.StartValue);
            for (int i = 0; i < data.Count; i++)
            {
                gridChanges.Rows.Add(data[i].DateChange, data[i].NewValue);
            }
        }

        protected override bool Accept()
        {
            ChangeList list = new ChangeList();
            // The change type can't be edited here, so it is carried over from the old list.
            list.ChangeType = TimePerformanceData.ChangeType;
            list.Enable = checkBoxEnable.Checked;
            list.StartValue = Convert.ToInt32(numericStart.Value);
            foreach (DataGridViewRow row in gridChanges.Rows)
            {
                // The grid's empty new-entry row and any row missing a date or value are dropped
                // without a message.
                if (!row.IsNewRow && row.Cells[0].Value != null && row.Cells[1].Value != null)
                {
                    list.Add(new ChangeItem((DateTime)row.Cells[0].Value, Convert.ToInt32(row.Cells[1].Value)));
                }
            }
            string error;
            if (!list.Verify(out error))
            {
                MessageBox.Show(this, error, Text);
                return false;
            }
            // Compared before the swap; after it, the new list would be compared with itself.
            Dirty = !list.IsEqual(TimePerformanceData);
            TimePerformanceData = list;
            return true;
        }
    }
}
