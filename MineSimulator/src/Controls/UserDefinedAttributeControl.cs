/*
 * Edits the colour map of one AttributeDefinition. LoadData adds one grid row per name/ARGB pair
 * and shows each colour as that row's back colour. The cell button opens a ColorDialog to change a
 * row's colour, and adding rows, editing cells or picking colours sets Dirty. SaveData clears
 * AttributeColours and rebuilds it from the grid rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using SimCore;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    public partial class UserDefinedAttributeControl : UserControl
    {
        private AttributeDefinition TheAttribute = null;
        /// <summary>
        /// Stays false until LoadData finishes, so the rows added while loading do not set Dirty.
        /// </summary>
        private bool EnableEvents = false;

        public bool Dirty = false;

        public UserDefinedAttributeControl(AttributeDefinition attr)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            TheAttribute = attr;
            LoadData (attr);
        }

        public bool SaveData(out string error)
        {
            error = "";

            // Cleared first so the saved map holds only names still present in the grid, and names
            // from deleted rows are dropped.
            TheAttribute.AttributeColours= null;

            int row, val;
            string name = null;
            Color c;

            // Starts at Rows.Fixed to skip the header row.
            for (row = netFlexGridColours.Rows.Fixed; row < netFlexGridColours.Rows.Count; row++)
            {
                // Rows with an empty first cell are skipped, and any colour set on them is not
                // saved.
                if (netFlexGridColours.Rows[row][0] != null)
                {
                    name = Convert.ToString(netFlexGridColours.Rows[row][0]);
                    c = netFlexGridColours.Rows[row].StyleNew.BackColor;
                    // Stored as a packed ARGB int; for example, opaque red becomes -65536, and
                    // LoadData turns it back with Color.FromArgb.
                    val = c.ToArgb();
                    TheAttribute.SetAttributeColour(name, val);
                }
            }
            // The error is never set, so saving always reports success.
            return true;
        }

        private void LoadData(AttributeDefinition attr)
        {
            this.labelAttributeName.Text = attr.Name;

            if (attr.AttributeColours != null)
            {
                Row r = null;
                Color c;
                foreach (KeyValuePair<string, int> val in attr.AttributeColours)
                {
                    r = netFlexGridColours.Rows.Add();
                    r[0] = val.Key;
                    c = Color.FromArgb(val.Value);
                    r.StyleNew.BackColor = c;
                }
            }

            netFlexGridColours.OnRowColChanged(0);

            EnableEvents = true;
        }


        private void netFlexGridColours_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableEvents==true)
                this.Dirty = true;
        }

        private void netFlexGridColours_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            // Cancelling the dialog leaves the row's colour and Dirty unchanged.
            if (cd.ShowDialog(this) == DialogResult.OK)
            {
                netFlexGridColours.Rows[e.Row].StyleNew.BackColor = cd.Color;
                this.Dirty = true;
            }
        }

        private void netFlexGridColours_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (EnableEvents == true)
                this.Dirty = true;
        }
    }
}
