/*
 * Edits a LoadAmountControlObject, which holds a switch amount and a list of location IDs.
 * Construction fills the left list with candidate locations from the layout, then loads the
 * object's stored values into the numeric box and the right list while change tracking is
 * suspended. The add and remove buttons move entries into or out of the right list and mark the
 * control Dirty. SaveData writes the right list back to the object as IDs and converts the
 * displayed tonnes back to kilos.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SimDataStorage;
using SyvoLia.Baseclasses;

using C1.Win.C1Input;

namespace MineSimulator.Dialog_boxes
{
	/// <summary>
    /// The Properties Dialog class of the Loader Load Amount Controller
	/// </summary>
	public class LoadAmountProperties : BasePropertyControl
	{
		#region Private Properties

        /// <summary>
        /// While false, ControlValueChanged ignores edits, so values filled in by code during
        /// LoadData do not count as user changes.
        /// </summary>
        private bool EnableDirtyFlag = true;
        private bool dirty = false;

        private LoadAmountControlObject TheObject;
        protected ModelDataHolder ModelData;

        #endregion

        #region Class construction and initialization

        /// <summary>
        /// Constructor that initializes the control
        /// </summary>
        /// <param name="obj">The object to configure</param>
        /// <param name="modelData">Reference to the modell data</param>
        public LoadAmountProperties(LoadAmountControlObject obj, ModelDataHolder modelData)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Both fields must be set before the fill calls below, because FillExistingLocations
            // reads ModelData.Layout and LoadData reads TheObject and ModelData.Settings.
            ModelData = modelData;
            TheObject = obj;

            //--- Fill the existing locations grid
            FillExistingLocations();

            //-- Fill in all the control info
            LoadData(obj);
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Controller data handling

        //Load the existing values
        private void LoadData(LoadAmountControlObject obj)
        {
            //-- Disable the dirty flag
            EnableDirtyFlag = false;

            ((C1.Win.C1Input.C1TextBox)textBoxAmountWhenSwitch).Value = Math.Round(ModelData.Settings.Convert2TonneFromKilos(obj.AmountBetweenAvailabilitySwicthInKilos), 0);

            // Math.Round with no mode rounds halves to even, so 12.5 tonnes shows as 12 and 13.5
            // shows as 14.
            FillConfiguredLocations();

            dirty = false;

            //-- Enable the dirty flag again
            EnableDirtyFlag = true;

            return;
        }


        /// <summary>
        /// Saves the data
        /// </summary>
        /// <param name="error">Returns a message about erroneous data</param>
        /// <returns></returns>
        public override bool SaveData(out string error)
        {
            error = "";

            LocationInfo loc_info = null;

            // A new list replaces the old one, so IDs are stored in list-box order and any ID
            // removed in the dialog is gone. Entries with an empty LocID are skipped. The same
            // location added twice is saved twice.
            TheObject.ControlledObjects = new List<Guid>();

            for (int i = 0; i < listBoxAddedLocations.Items.Count; i++)
            {
                loc_info = (LocationInfo) listBoxAddedLocations.Items[i];

                if (loc_info.LocID != Guid.Empty)
                {
                    TheObject.ControlledObjects.Add(loc_info.LocID);
                }
            }

            //-- Error handling
            if (error != "") return false;

            // The cast to int drops the fraction of the converted value, so 1234.9 kilos is stored
            // as 1234.
            TheObject.AmountBetweenAvailabilitySwicthInKilos = (int)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(((C1.Win.C1Input.C1TextBox)textBoxAmountWhenSwitch).Value));

            return true;
        }

        private void FillExistingLocations()
        {
            // Only UD locations that can receive rock are offered. If none qualify, a single
            // placeholder entry is shown instead.
            List<LocationData> loc_names = ModelData.Layout.FindLocations(LocationEnum.UD);

            for (int i = 0; i < loc_names.Count; i++)
            {
                if (loc_names[i].CanRecieveRock) listBoxExistingLocations.Items.Add(new LocationInfo(loc_names[i]));
            }

            if (listBoxExistingLocations.Items.Count == 0)
            {
                listBoxExistingLocations.Items.Add(new LocationInfo(DestinationEnum.None, "<No valid location exist in the current layout>"));
            }
        }

        private void FillConfiguredLocations()
        {
            if (TheObject.ControlledObjects == null) return;

            LocationData loc_name = null;

            for (int i = 0; i < TheObject.ControlledObjects.Count; i++)
            {
                // A stored ID that the layout no longer contains is not listed, and Dirty is set.
                // The next SaveData then rebuilds the list without that ID.
                loc_name = ModelData.Layout.FindLocation(TheObject.ControlledObjects[i]);

                if (loc_name != null)
                {
                    listBoxAddedLocations.Items.Add(new LocationInfo(loc_name));
                }
                else
                {
                    this.Dirty = true;
                }
            }
        }

        #endregion

        #region Event handling

        private void ControlValueChanged(object sender, System.EventArgs e)
        {
            // Both code and user edits route here. Only changes made while EnableDirtyFlag is true
            // mark the control Dirty.
            if (EnableDirtyFlag) Dirty = true;
        }



        private void listBoxExistingLocations_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            LocationInfo loc_name = null;

            if (listBoxExistingLocations.SelectedIndex >= 0)
            {
                loc_name = (LocationInfo) listBoxExistingLocations.SelectedItem;
            }

            //--- Enable/disable add
            buttonAdd.Enabled = ((loc_name != null) && (loc_name.LocID != Guid.Empty));
        }

        private void listBoxAddedLocations_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            buttonRemove.Enabled = (listBoxAddedLocations.SelectedIndex >= 0);
        }

        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            // buttonAdd_Click relies on the add button being enabled only while a valid entry is
            // selected, so SelectedItem is not null here.
            LocationInfo node = (LocationInfo) listBoxExistingLocations.SelectedItem;

            listBoxAddedLocations.Items.Add(node);
            Dirty = true;
        }


        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            // buttonRemove_Click relies on Remove being enabled only while SelectedIndex is 0 or
            // more, so RemoveAt gets a valid index.
            listBoxAddedLocations.Items.RemoveAt(listBoxAddedLocations.SelectedIndex);
            Dirty = true;
        }

        #endregion

        #region Windows Form Designer Code

        //--- All components
        private System.Windows.Forms.Label labelAmountWhenSwitch;
        private System.Windows.Forms.Label labelExistingLocations;
        private System.Windows.Forms.Label labelAddedLocations;
        private C1.Win.C1Input.C1NumericEdit textBoxAmountWhenSwitch;
        private System.Windows.Forms.ListBox listBoxAddedLocations;
        private System.Windows.Forms.ListBox listBoxExistingLocations;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Label labelInfo;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelAmountWhenSwitch = new System.Windows.Forms.Label();
            this.textBoxAmountWhenSwitch = new C1.Win.C1Input.C1NumericEdit();
            this.listBoxAddedLocations = new System.Windows.Forms.ListBox();
            this.listBoxExistingLocations = new System.Windows.Forms.ListBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelExistingLocations = new System.Windows.Forms.Label();
            this.labelAddedLocations = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.labelCaption = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountWhenSwitch)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAmountWhenSwitch
            // 
            this.labelAmountWhenSwitch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelAmountWhenSwitch.Location = new System.Drawing.Point(3, 156);
            this.labelAmountWhenSwitch.Name = "labelAmountWhenSwitch";
            this.labelAmountWhenSwitch.Size = new System.Drawing.Size(140, 17);
            this.labelAmountWhenSwitch.TabIndex = 4;
            this.labelAmountWhenSwitch.Text = "Amount when switch (ton):";
            // 
            // textBoxAmountWhenSwitch
            // 
            this.textBoxAmountWhenSwitch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBoxAmountWhenSwitch.Location = new System.Drawing.Point(149, 153);
            this.textBoxAmountWhenSwitch.Name = "textBoxAmountWhenSwitch";
            this.textBoxAmountWhenSwitch.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                    0,
                                    0,
                                    0,
                                    0}), null, false, true)});
            this.textBoxAmountWhenSwitch.Size = new System.Drawing.Size(64, 20);
            this.textBoxAmountWhenSwitch.TabIndex = 7;
            this.textBoxAmountWhenSwitch.Tag = null;
            this.textBoxAmountWhenSwitch.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.Up;
            this.textBoxAmountWhenSwitch.TextChanged += new System.EventHandler(this.textBoxAmountWhenSwitch_TextChanged);
            // 
            // listBoxAddedLocations
            // 
            this.listBoxAddedLocations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxAddedLocations.FormattingEnabled = true;
            this.listBoxAddedLocations.Location = new System.Drawing.Point(201, 52);
            this.listBoxAddedLocations.Name = "listBoxAddedLocations";
            this.listBoxAddedLocations.Size = new System.Drawing.Size(154, 95);
            this.listBoxAddedLocations.TabIndex = 8;
            this.listBoxAddedLocations.SelectedIndexChanged += new System.EventHandler(this.listBoxAddedLocations_SelectedIndexChanged);
            // 
            // listBoxExistingLocations
            // 
            this.listBoxExistingLocations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxExistingLocations.FormattingEnabled = true;
            this.listBoxExistingLocations.Location = new System.Drawing.Point(3, 52);
            this.listBoxExistingLocations.Name = "listBoxExistingLocations";
            this.listBoxExistingLocations.Size = new System.Drawing.Size(154, 95);
            this.listBoxExistingLocations.TabIndex = 9;
            this.listBoxExistingLocations.SelectedIndexChanged += new System.EventHandler(this.listBoxExistingLocations_SelectedIndexChanged);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(163, 103);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(32, 23);
            this.buttonRemove.TabIndex = 10;
            this.buttonRemove.Text = "<";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelExistingLocations
            // 
            this.labelExistingLocations.Location = new System.Drawing.Point(3, 33);
            this.labelExistingLocations.Name = "labelExistingLocations";
            this.labelExistingLocations.Size = new System.Drawing.Size(104, 16);
            this.labelExistingLocations.TabIndex = 11;
            this.labelExistingLocations.Text = "Existing locations";
            // 
            // labelAddedLocations
            // 
            this.labelAddedLocations.Location = new System.Drawing.Point(198, 33);
            this.labelAddedLocations.Name = "labelAddedLocations";
            this.labelAddedLocations.Size = new System.Drawing.Size(104, 16);
            this.labelAddedLocations.TabIndex = 12;
            this.labelAddedLocations.Text = "Configured locations";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Enabled = false;
            this.buttonAdd.Location = new System.Drawing.Point(163, 74);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(32, 23);
            this.buttonAdd.TabIndex = 10;
            this.buttonAdd.Text = ">";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.Location = new System.Drawing.Point(3, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(299, 18);
            this.labelCaption.TabIndex = 13;
            this.labelCaption.Text = "Switch available status between locations:";
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Location = new System.Drawing.Point(3, 184);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(352, 34);
            this.labelInfo.TabIndex = 14;
            this.labelInfo.Text = "This controller changes the availability for the configured locations based on r" +
                "eceived tonnage.";
            // 
            // LoadAmountProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.labelAddedLocations);
            this.Controls.Add(this.labelExistingLocations);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.listBoxExistingLocations);
            this.Controls.Add(this.listBoxAddedLocations);
            this.Controls.Add(this.textBoxAmountWhenSwitch);
            this.Controls.Add(this.labelAmountWhenSwitch);
            this.Name = "LoadAmountProperties";
            this.Size = new System.Drawing.Size(363, 218);
            this.Resize += new System.EventHandler(this.LoadAmountProperties_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAmountWhenSwitch)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void textBoxAmountWhenSwitch_TextChanged(object sender, EventArgs e)
        {
            // Text edits in the amount box go through the same dirty check as other value changes,
            // so the Value set in LoadData does not mark the control changed.
            ControlValueChanged(sender, e);
        }

        private void LoadAmountProperties_Resize(object sender, EventArgs e)
        {
        }
    }

}
