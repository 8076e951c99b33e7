/*
 * Edits a WorkConstraints object in a dialog. The constructor copies its values into the rows;
 * each stored time is 60 times the number shown. Accept builds a new object from the controls,
 * sets Dirty when any field differs from the old one, and then replaces WorkRules. A caller reads
 * WorkRules and Dirty after the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// The work rules of a vehicle: the least work time (minutes) left before a break or the
    /// shift end for a new task to start; "Never before shift end" keeps the vehicle from a task
    /// it cannot finish in the shift.
    /// </summary>
    public class WorkConstraintForm : OkCancelForm
    {
        public bool Dirty = false;
        public WorkConstraints WorkRules;
        private CheckBox checkBoxEnabled;
        private NumericUpDown numericBeforeBreak;
        private NumericUpDown numericBeforeShiftEnd;
        private CheckBox checkBoxWholeTask;

        public WorkConstraintForm(WorkConstraints workRules)
            : base("Work rules", 400, 120)
        {
            // A null argument starts the dialog from a default-constructed WorkConstraints.
            WorkRules = workRules ?? new WorkConstraints();
            checkBoxEnabled = AddRow("Use work rules", new CheckBox(), 0);
            numericBeforeBreak = AddRow("Minimum work time before break", new NumericUpDown(), 1);
            numericBeforeShiftEnd = AddRow("Minimum work time before shift end", new NumericUpDown(), 2);
            checkBoxWholeTask = AddRow("Never before shift end", new CheckBox(), 3);
            // Maximum must be raised before Value is set, because NumericUpDown rejects a Value
            // above Maximum.
            numericBeforeBreak.Maximum = numericBeforeShiftEnd.Maximum = 24 * 60;
            checkBoxEnabled.Checked = WorkRules.Enabled;
            // A stored value above the limit is clamped. For example, 90000 / 60 = 1500 is shown
            // as 1440.
            numericBeforeBreak.Value = Math.Min(WorkRules.MinimumWorkTimeBeforeBreak / 60, 24 * 60);
            // int.MaxValue is the marker for the "Never before shift end" choice.
            checkBoxWholeTask.Checked = WorkRules.MinimumWorkTimeBeforeShiftEnd == int.MaxValue;
            if (!checkBoxWholeTask.Checked)
                numericBeforeShiftEnd.Value = Math.Min(WorkRules.MinimumWorkTimeBeforeShiftEnd / 60, 24 * 60);
        }

        protected override bool Accept()
        {
            WorkConstraints rules = new WorkConstraints();
            rules.Enabled = checkBoxEnabled.Checked;
            rules.MinimumWorkTimeBeforeBreak = (int)numericBeforeBreak.Value * 60;
            rules.MinimumWorkTimeBeforeShiftEnd = checkBoxWholeTask.Checked ? int.MaxValue : (int)numericBeforeShiftEnd.Value * 60;
            // A clamped value reads back smaller, for example 1440 * 60 = 86400 against 90000, so
            // Dirty is set even though the user changed nothing.
            Dirty = rules.Enabled != WorkRules.Enabled || rules.MinimumWorkTimeBeforeBreak != WorkRules.MinimumWorkTimeBeforeBreak
                || rules.MinimumWorkTimeBeforeShiftEnd != WorkRules.MinimumWorkTimeBeforeShiftEnd;
            // The object passed to the constructor is left unchanged; only this field points to
            // the new one.
            WorkRules = rules;
            return true;
        }
    }
}
