/*
 * A dialog that edits one shift exception or builds a new one. The constructor lays out four rows
 * with AddRow, fills the kind list and the schedule list, and then shows the values of the given
 * item or of a fresh default item. Accept checks that another schedule has a schedule picked and
 * lets the item check its period. Only then does it write the kind and schedule, and it stores the
 * item in Item.
 */
using System;
using System.Windows.Forms;
using MineSimulator.Dialog_boxes;
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    /// <summary>
    /// Edits one shift exception: its kind, its period and, for another shift schedule, the
    /// schedule that applies. A null item is created on OK.
    /// </summary>
    public class ShiftExceptionForm : OkCancelForm
    {
        public ShiftExceptionItem Item;
        private ComboBox comboBoxType;
        private DateTimePicker dateTimePickerStart;
        private DateTimePicker dateTimePickerEnd;
        private ComboBox comboBoxShift;

        public ShiftExceptionForm(ShiftExceptionItem item, ShiftList shifts)
            : base("Shift exception", 380, 120)
        {
            Item = item;
            comboBoxType = AddRow("Exception", new ComboBox(), 0);
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            // The kinds the run takes (ShiftStatus.SetExceptionAttributes): a free period or another shift schedule.
            comboBoxType.Items.AddRange(new object[] { ShiftExceptionItem.ExceptionTypeEnum.Free, ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule });
            dateTimePickerStart = AddRow("Start", new DateTimePicker(), 1);
            dateTimePickerEnd = AddRow("End", new DateTimePicker(), 2);
            dateTimePickerStart.Format = dateTimePickerEnd.Format = DateTimePickerFormat.Custom;
            dateTimePickerStart.CustomFormat = dateTimePickerEnd.CustomFormat = "yyyy-MM-dd HH:mm";
            comboBoxShift = AddRow("Shift schedule", new ComboBox(), 3);
            comboBoxShift.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxShift.FormattingEnabled = true;
            // The schedule list holds Shift objects, and each is shown as "Shift schedule " plus
            // its name. Any item that is not a Shift would fail this cast.
            comboBoxShift.Format += (s, e) => e.Value = "Shift schedule " + ((Shift)e.ListItem).Name;
            if (shifts != null)
                foreach (Shift shift in shifts)
                    comboBoxShift.Items.Add(shift);
            // This handler is attached before the loaded kind is selected below, so that selection
            // already sets whether the schedule list is enabled. It is enabled only for
            // OtherSchedule.
            comboBoxType.SelectedIndexChanged += (s, e) =>
                comboBoxShift.Enabled = (ShiftExceptionItem.ExceptionTypeEnum)comboBoxType.SelectedItem == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule;

            // A null item only supplies default values for display. Item itself stays null until
            // Accept succeeds.
            ShiftExceptionItem shown = item ?? new ShiftExceptionItem();
            comboBoxType.SelectedItem = shown.Type;
            dateTimePickerStart.Value = shown.StartDate;
            dateTimePickerEnd.Value = shown.EndDate;
            // The schedule is matched by ID. An ID that matches no listed schedule, such as -1,
            // leaves nothing selected.
            foreach (Shift shift in comboBoxShift.Items)
                if (shift.ID == shown.ShiftScheduleID)
                    comboBoxShift.SelectedItem = shift;
        }

        protected override bool Accept()
        {
            ShiftExceptionItem.ExceptionTypeEnum type = (ShiftExceptionItem.ExceptionTypeEnum)comboBoxType.SelectedItem;
            Shift shift = comboBoxShift.SelectedItem as Shift;
            if (type == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule && shift == null)
            {
                MessageBox.Show(this, "Choose the shift schedule that applies.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            ShiftExceptionItem item = Item ?? new ShiftExceptionItem();
            try
            {
                // The period is checked before the kind or schedule is written. If SetDates
                // throws, its message is shown and false is returned with neither of them changed.
                item.SetDates(dateTimePickerStart.Value, dateTimePickerEnd.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            item.Type = type;
            item.Shift = type == ShiftExceptionItem.ExceptionTypeEnum.OtherSchedule ? shift : null;
            // -1 marks "no schedule". A Free exception always gets -1, because its Shift was just
            // set to null.
            item.ShiftScheduleID = item.Shift == null ? -1 : shift.ID;
            // A new item becomes visible to the caller only here.
            Item = item;
            return true;
        }
    }
}
