/*
 * Lists the rock sub types in a one-column grid, each row tagged with the sub type it shows. On
 * accept it builds ModifiedList from the non-blank rows, reusing and renaming the tagged objects
 * and creating new ones for added rows; Dirty notes any change.
 */
using System;
using System.Windows.Forms;
using MineSimulator.Dialog_boxes;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Names, adds and removes the rock sub types; the result is a new list, ModifiedList.
    /// </summary>
    public class RockSubTypeForm : OkCancelForm
    {
        public bool Dirty = false;
        public RockSubTypeList ModifiedList;
        private RockSubTypeList SubTypes;
        private DataGridView gridSubTypes;

        public RockSubTypeForm(RockSubTypeList subTypes)
            : base("Rock sub types", 300, 240)
        {
            SubTypes = subTypes ?? new RockSubTypeList();
            gridSubTypes = new DataGridView();
            gridSubTypes.SetBounds(8, 8, 284, 224);
            gridSubTypes.Columns.Add("Name", "Sub type");
            gridSubTypes.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            foreach (RockSubType subType in SubTypes)
                gridSubTypes.Rows[gridSubTypes.Rows.Add(subType.Name)].Tag = subType;
            panelContent.Controls.Add(gridSubTypes);
        }

        protected override bool Accept()
        {
            // Commits a cell still being edited, so its typed text is read below.
            gridSubTypes.EndEdit();
            ModifiedList = new RockSubTypeList();
            // New IDs start one above the highest existing ID; IDs 0 and 3 give new rows 4, then
            // 5.
            int nextID = 0;
            foreach (RockSubType subType in SubTypes)
                nextID = Math.Max(nextID, subType.ID + 1);
            foreach (DataGridViewRow row in gridSubTypes.Rows)
            {
                string name = Convert.ToString(row.Cells[0].Value).Trim();
                // Skips the grid's blank entry row; blanking a name drops that sub type.
                if (row.IsNewRow || name.Length == 0)
                    continue;
                RockSubType subType = row.Tag as RockSubType ?? new RockSubType(nextID++);
                Dirty |= row.Tag == null || subType.Name != name;
                subType.Name = name;
                ModifiedList.Add(subType);
            }
            // Catches removed rows, which the loop alone does not mark.
            Dirty |= ModifiedList.Count != SubTypes.Count;
            return true;
        }
    }
}
