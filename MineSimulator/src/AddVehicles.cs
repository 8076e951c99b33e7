/*
 * Offers one row per defined vehicle with a quantity that starts at 0. On accept, each quantity is
 * checked and VehiclesSelected is filled. Row i is matched to definedVehicles[i]. That works
 * because the rows are added in enumeration order and the user cannot add rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MineSimulator.Dialog_boxes;
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    /// <summary>
    /// Picks how many of each defined vehicle to add to the simulation.
    /// </summary>
    public class AddVehicles : OkCancelForm
    {
        /// <summary>
        /// Stays null until Accept succeeds. It then holds only the vehicles with a quantity above
        /// zero.
        /// </summary>
        public List<VehicleAddInfo> VehiclesSelected;
        private VehicleList definedVehicles;
        private DataGridView gridVehicles;

        public AddVehicles(VehicleList definedVehicles)
            : base("Add vehicles", 360, 300)
        {
            this.definedVehicles = definedVehicles;
            gridVehicles = new DataGridView();
            gridVehicles.SetBounds(8, 8, 344, 284);
            gridVehicles.AllowUserToAddRows = false;
            gridVehicles.Columns.Add("Vehicle", "Vehicle");
            gridVehicles.Columns.Add("Quantity", "Quantity");
            // Only the Quantity column can be edited.
            gridVehicles.Columns[0].ReadOnly = true;
            foreach (MineVehicle veh in definedVehicles)
                gridVehicles.Rows.Add(veh.Name, 0);
            panelContent.Controls.Add(gridVehicles);
        }

        protected override bool Accept()
        {
            // Commits the cell still being typed in, so its value is read below.
            gridVehicles.EndEdit();
            List<VehicleAddInfo> list = new List<VehicleAddInfo>();
            for (int i = 0; i < gridVehicles.Rows.Count; i++)
            {
                int quantity;
                // An empty cell becomes an empty string and fails to parse; values such as 2.5 or
                // -1 are rejected too.
                if (!int.TryParse(Convert.ToString(gridVehicles.Rows[i].Cells[1].Value), out quantity) || quantity < 0)
                {
                    MessageBox.Show(this, "The quantity must be a whole number of zero or more.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (quantity > 0)
                    list.Add(new VehicleAddInfo { veh = (MineVehicle)definedVehicles[i], Quantity = quantity });
            }
            // Assigned only after every row passes, so a failed check leaves any earlier selection
            // in place.
            VehiclesSelected = list;
            return true;
        }
    }
}
