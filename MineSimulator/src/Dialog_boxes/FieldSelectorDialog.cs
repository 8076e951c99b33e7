using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Dialog for selecting the fields to show and their order.
    /// </summary>
    public partial class FieldSelectorDialog : System.Windows.Forms.Form
    {
        //Field holding the full list of fields.
        private List<FieldInfo> AllFields;
        /// <summary>
        /// Constructor holding two lists of field info objects.
        /// </summary>
        public FieldSelectorDialog(List<FieldInfo> allFields, List<FieldInfo> takenFields)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            AllFields = allFields;
            // The caller's list is kept by reference, not copied. When the user presses OK it is
            // cleared and refilled, so the caller's own list changes in place.
            mPlacedFields = takenFields;
            // This must run after InitializeComponent so the list boxes exist, and after both
            // fields are set. Selecting the first available field there raises
            // SelectedIndexChanged, which enables the Add button that starts disabled.
            LoadData();
	}
	
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only when disposing is true, meaning Dispose was
            // called directly rather than from a finalizer.
            if( disposing )
            {
                // The components container may never have been created, so it is checked before
                // use.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base form always gets its chance to release its own resources, whatever the
            // value of disposing.
            base.Dispose( disposing );
        }
        //Field holding the placed fields.
        private List<FieldInfo> mPlacedFields;
        //Field holding the nonplaced fields.
        private List<FieldInfo> notPlacedFields;
        /// <summary>
        /// Void loading data for the table.
        /// </summary>
        private void LoadData()
        {
            //Create a new list.
            List<FieldInfo> notTaken = new List<FieldInfo>();
            //If there are no placed fields.
            if (mPlacedFields == null)
            {
                // The sort below builds a new list with ToList, so AllFields keeps its own order
                // even though notTaken starts as the same object.
                notTaken = AllFields;
                // With no placed fields, the shown list starts empty. A fresh list is made here so
                // the OK handler can clear and fill it without a null check.
                mPlacedFields = new List<FieldInfo>();
            }
            else //For each of the fields.
                for (int i = 0; i < AllFields.Count; i++)
                    // If the list of placed ones dont have it add it.
                    if (!mPlacedFields.Contains(AllFields[i]))
                        notTaken.Add(AllFields[i]);
            //Order alphabetically by lambda.
            notTaken = notTaken.OrderBy(o => o.DisplayName).ToList();
            //For each of the canot be placed add them to the list view.
            for (int i = 0; i < notTaken.Count; i++)
                listBoxAvailableFields.Items.Add(notTaken[i]);
            //If there are any available fields select the first one.
            if (listBoxAvailableFields.Items.Count > 0)
                listBoxAvailableFields.SelectedIndex = 0;
            //For each of the values in the list of placed fields.
            for (int i = 0; i < mPlacedFields.Count; i++)
                // Add it.
                listBoxShownFields.Items.Add(mPlacedFields[i]);
        }
        /// <summary>
        /// List holding the fields that are placed.
        /// </summary>
        public List<FieldInfo> PlacedFields
        {
            // This is null unless the dialog closed through OK, whose button sets DialogResult to
            // OK. On OK it is the list given to the constructor, or a new one when that was null.
            get
            {
                //If the dialoog results in ok.
                if (this.DialogResult == DialogResult.OK)
                    return mPlacedFields;
                else //return null
                    return null;
            }
        }
        /// <summary>
        /// List holding the fields with no position.
        /// </summary>
        public List<FieldInfo> NotPlacedFields
        {
            // This is filled only by the OK handler and keeps the order of the available list box.
            // After adds and removes, that order need not be alphabetical.
            get
            {
                //If the dialog results in ok.
                if (this.DialogResult == DialogResult.OK)
                    return notPlacedFields;
                else //Return null.
                    return null;
            }
        }
        //Event for the add field button click.
        private void buttonAddField_Click(object sender, System.EventArgs e)
        {
            //Cast the selected available field to the correct format.
            FieldInfo fi = (FieldInfo)listBoxAvailableFields.Items[listBoxAvailableFields.SelectedIndex];
            //Remove the fieldInfo object from the available.
            listBoxAvailableFields.Items.Remove(fi);
            //If nothing is selected in the other list add it.
            if (listBoxShownFields.SelectedIndex < 0)
                listBoxShownFields.Items.Add(fi);
            //Otherwise insert it after the selected index.
            else
                listBoxShownFields.Items.Insert(listBoxShownFields.SelectedIndex + 1, fi);
        }
        //Event handler when selected index has changed.
        private void listBoxAvailableFields_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //If the index is larger than -1.
            buttonAddField.Enabled = listBoxAvailableFields.SelectedIndex >= 0;
        }
        //Event when selected index has changed.
        private void listBoxShownFields_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //If the index is larger than -1.
            buttonRemoveField.Enabled = listBoxShownFields.SelectedIndex >= 0;
            //If the index is larger than 0;
            buttonMoveUp.Enabled = listBoxShownFields.SelectedIndex >= 1;
            //If the index is larger tahn -1 and smaller than the count.
            buttonMoveDown.Enabled = listBoxShownFields.SelectedIndex >= 0 && listBoxShownFields.SelectedIndex < listBoxShownFields.Items.Count - 1;
        }
        //Event handling when remove field button is presse.
        private void buttonRemoveField_Click(object sender, System.EventArgs e)
        {
            //Cast the correct object.
            FieldInfo fi = (FieldInfo)listBoxShownFields.Items[listBoxShownFields.SelectedIndex];
            //Remove from the current list.
            listBoxShownFields.Items.Remove(fi);
            //If nothing is selected in the available list add.
            if (listBoxAvailableFields.SelectedIndex < 0)
                listBoxAvailableFields.Items.Add(fi);
            //Otherwise insert after the selected item.
            else
                listBoxAvailableFields.Items.Insert(listBoxAvailableFields.SelectedIndex + 1, fi);
        }
        //Event accociated with the move up button click event.
        private void buttonMoveUp_Click(object sender, System.EventArgs e)
        {
            //Cast the correct object.
            FieldInfo fi = (FieldInfo)listBoxShownFields.Items[listBoxShownFields.SelectedIndex];
            //Hold the recent selected index value.
            int si = listBoxShownFields.SelectedIndex;
            //Remove it and place it instead at minus one position.
            listBoxShownFields.Items.Insert(listBoxShownFields.SelectedIndex - 1, fi);
            // The copy is inserted before the original is removed. With si = 3, the copy lands at
            // index 2 and the original shifts to index 4.
            listBoxShownFields.Items.RemoveAt(listBoxShownFields.SelectedIndex);
            //Set back to the decremented value of hte index.
            listBoxShownFields.SelectedIndex = si - 1;
        }
        //Event accociated with the move down button clcik event.
        private void buttonMoveDown_Click(object sender, System.EventArgs e)
        {
            //Cast the correct object.
            FieldInfo fi = (FieldInfo)listBoxShownFields.Items[listBoxShownFields.SelectedIndex];
            //Hold the recent selected index value.
            int si = listBoxShownFields.SelectedIndex;
            //Insert the object at a plus two locaiton.
            listBoxShownFields.Items.Insert(si + 2, fi);
            //Remove from its current location.
            listBoxShownFields.Items.RemoveAt(si);
            //Set back to the incremented value of the index.
            listBoxShownFields.SelectedIndex = si + 1;
        }
        //Event handling when ok button click.
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            //Clear the placed fields, list.
            mPlacedFields.Clear();
            //For eahc of the items repeat,
            for (int i = 0; i < listBoxShownFields.Items.Count; i++)
                //Add each of the items.
                mPlacedFields.Add((FieldInfo)listBoxShownFields.Items[i]);
            //If the list of unplaced fields dont exist.
            if (notPlacedFields == null)
                //Create it.
                notPlacedFields = new List<FieldInfo>();
            //Otherwise clear the field.
            else notPlacedFields.Clear();
            //For each of the available items.
            for (int i = 0; i < listBoxAvailableFields.Items.Count; i++)
                //Add each of the items.
                notPlacedFields.Add((FieldInfo)listBoxAvailableFields.Items[i]);
        }      
    }
}
