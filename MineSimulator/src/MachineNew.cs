/*
 * Provides the dialog that creates a new mine vehicle, and small holders used when dragging and
 * drawing dependency arrows in the schedule. NewMachine fills the type list in Init. Each type
 * selection rebuilds the copy-from list with the vehicles of that type and their positions in
 * AllVehicles. OK_Click checks the name, then either builds a fresh vehicle or clones the chosen
 * one, and hands it out through CreatedVehicle. Arrow keeps row indices and points for both ends
 * and builds its clickable area only when asked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using SimCore;
using SyvoLia.Baseclasses;
using CodeSupport;

namespace MineSimulator {
    public class GANTDrag
    {
        /// <summary>
        /// Schedule node that a drag started from.
        /// </summary>
        public SimDataStorage.ItemInfoNode source;

        public GANTDrag()
        {
        }
    }

    /// <summary>
    /// 'Arrow' is a helper class to support the drawing of dependency arrows in the schedule window.
    /// </summary>
    public class Arrow
    {
        /// <summary>
        /// Depending object
        /// </summary>
        public SimDataStorage.ItemInfoNode BaseObject;
        /// <summary>
        /// Dependent object
        /// </summary>
        public SimDataStorage.ItemInfoNode PointObject;

        /// <summary>
        /// Schedule row indices of the two ends; AdjustIndexInArrow shifts them together with the Y
        /// of BaseLoc and PointLoc.
        /// </summary>
        public int BaseIndex;
        public int PointIndex;
        public Point BaseLoc = new Point(); // Depending object's schedule location
        public Point PointLoc = new Point(); // Dependent object's schedule location

        public GraphicsPath mArrow; // GraphicsPath that represents the arrow
        public bool Visible = true;
        /// <summary>
        /// Cached area of the widened arrow; null means it must be rebuilt on the next AreaRegion
        /// read.
        /// </summary>
        private Region mAreaRegion;

        public DependentObject DependentMaster;

        public Arrow(SimDataStorage.ItemInfoNode objBase, SimDataStorage.ItemInfoNode objPoint, DependentObject dependentMaster)
        {
            BaseObject = objBase;
            PointObject = objPoint;
            DependentMaster = dependentMaster;
        }

        /// <summary>
        /// Adjust the indices of the arrow if there was a change in the schedule (for example an 
        /// object was inserted)
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="positions">Number of positions the object moves</param>
        /// <param name="posHeight">Schedule row height</param>
        /// <returns>True if a change in index was detected</returns>
        public bool AdjustIndexInArrow(int index, int positions, int posHeight)
        {
            // Only rows strictly below index move; a row equal to index stays put. Example: index
            // 5, positions 2, posHeight 20, BaseIndex 7, PointIndex 3 gives BaseIndex 9 and
            // BaseLoc.Y plus 40, while PointIndex stays 3, and the method returns true.
            if (BaseIndex > index || PointIndex > index) {
                if (BaseIndex > index) {
                    BaseIndex += positions;
                    BaseLoc.Y += positions * posHeight;
                }
                if (PointIndex > index) {
                    PointIndex += positions;
                    PointLoc.Y += positions * posHeight;
                }
                return true;
            }
            return false;
        }

        public GraphicsPath TheArrow
        {
            get { return mArrow; }
            // Any new path, null included, drops the cached region so AreaRegion cannot return the
            // area of an older arrow.
            set {
                if (value == null) {
                    this.mAreaRegion = null;
                }
                mArrow = value;
                this.mAreaRegion = null;
            }
        }

        public Region AreaRegion
        {
            get {
                // Built lazily on first read after the path changes; with no path this returns
                // null.
                if (this.TheArrow != null && this.mAreaRegion == null) {
                    CreateAreaObjects();
                }
                return mAreaRegion;
            }
        }

        private void CreateAreaObjects()
        {
            if (this.TheArrow == null) {
                return;
            }
            // Widen changes the path it is called on, so it works on a clone and leaves the drawn
            // arrow untouched.
            GraphicsPath path = (GraphicsPath)this.TheArrow.Clone();
            Pen pen = null;
            pen = new Pen(Color.Black, 3);
            // Turns the thin line into a band 3 units wide so the region has an area.
            path.Widen(pen);
            this.mAreaRegion = new Region(path);
        }
    }

    public class NewMachine : System.Windows.Forms.Form
    {
        /// <summary>
        /// Vehicles the new name is checked against and copies are taken from; may be null, in
        /// which case every name counts as unique and the copy-from list holds only the none entry.
        /// </summary>
        VehicleList AllVehicles;

        private System.Windows.Forms.GroupBox groupBoxMachines;
        private System.Windows.Forms.TextBox textBoxMake;
        private System.Windows.Forms.Label labelMake;
        private System.Windows.Forms.GroupBox groupBoxName;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBoxCopyFrom;
        private System.Windows.Forms.Label labelCopyFrom;
        public System.Windows.Forms.Button IDOK;
        private System.Windows.Forms.Button buttonCancel;
        private ExtendedPanel.ExtendedPanel panelNewVehicle;
        private System.Windows.Forms.Panel panelFields;
        /// <summary>
        /// Set only by a successful OK_Click; stays null if the dialog was cancelled.
        /// </summary>
        private MineVehicle createdVehicle;
        private System.ComponentModel.Container components = null;

        #region Construction, destruction
        public NewMachine(VehicleList allVehicles)
        {
            // Must run first: it creates the controls and wires comboBoxType_SelectedIndexChanged,
            // which Init depends on.
            InitializeComponent();
            this.AllVehicles = allVehicles;
            Init();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Initializes the dialog
        /// </summary>
        private void Init()
        {
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            this.panelNewVehicle.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

            labelCopyFrom.Text = MainForm.rm.GetString("AddMachine_labelCopyFrom_Text");
            labelMake.Text = MainForm.rm.GetString("AddMachine_labelMake_Text");
            labelType.Text = MainForm.rm.GetString("AddMachine_labelType_Text");
            IDOK.Text = MainForm.rm.GetString("AddMachine_OK_Text");
            buttonCancel.Text = MainForm.rm.GetString("AddMachine_Cancel_Text");
            this.Text = MainForm.rm.GetString("AddMachine_Text");

            MineVehicle.VehicleTypeEnum[] types = null;
            // The types DataStorage.CreateVehicle builds and MineVehicle.GetTypeName names (the
            // open-pit types listed here before had neither). Feature check 30 offered DumpTruckPush
            // besides, a type this program has no vehicle for, so both lists are the same.
            if (CodeUtil.HasFeature(30)) {
                types = new MineVehicle.VehicleTypeEnum[] { 
                    MineVehicle.VehicleTypeEnum.Drillrig, MineVehicle.VehicleTypeEnum.Loader4Blast, 
                    MineVehicle.VehicleTypeEnum.Loader, MineVehicle.VehicleTypeEnum.Truck, 
                    MineVehicle.VehicleTypeEnum.Concrete, MineVehicle.VehicleTypeEnum.ShotCrete, 
                    MineVehicle.VehicleTypeEnum.BoltDriller, MineVehicle.VehicleTypeEnum.Scaler, 
                    MineVehicle.VehicleTypeEnum.Other, MineVehicle.VehicleTypeEnum.CableBolter, 
                    MineVehicle.VehicleTypeEnum.LongHole, MineVehicle.VehicleTypeEnum.Train, 
                    MineVehicle.VehicleTypeEnum.WaterVehicle, MineVehicle.VehicleTypeEnum.MultiFunctional, 
                    MineVehicle.VehicleTypeEnum.ContinuousMiner
                };
            }
            else {
                types = new MineVehicle.VehicleTypeEnum[] { 
                    MineVehicle.VehicleTypeEnum.Drillrig, MineVehicle.VehicleTypeEnum.Loader4Blast, 
                    MineVehicle.VehicleTypeEnum.Loader, MineVehicle.VehicleTypeEnum.Truck, 
                    MineVehicle.VehicleTypeEnum.Concrete, MineVehicle.VehicleTypeEnum.ShotCrete, 
                    MineVehicle.VehicleTypeEnum.BoltDriller, MineVehicle.VehicleTypeEnum.Scaler, 
                    MineVehicle.VehicleTypeEnum.Other, MineVehicle.VehicleTypeEnum.CableBolter, 
                    MineVehicle.VehicleTypeEnum.LongHole, MineVehicle.VehicleTypeEnum.Train, 
                    MineVehicle.VehicleTypeEnum.WaterVehicle, MineVehicle.VehicleTypeEnum.MultiFunctional, 
                    MineVehicle.VehicleTypeEnum.ContinuousMiner
                };
            }

            VehicleTypeInfo info = null;
            // Each entry pairs a display name with its type; the combo box shows ToString, which
            // is the name.
            for (int i = 0; i < types.Length; i++) {
                info = new VehicleTypeInfo(MineVehicle.GetTypeName(types[i]), types[i]);
                comboBoxType.Items.Add(info);
            }

            // comboBoxType is sorted, so index 0 is the alphabetically first name, not Drillrig.
            // Setting it fires comboBoxType_SelectedIndexChanged, which fills the copy-from list
            // for the first time.
            comboBoxType.SelectedIndex = 0;
        }

        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewMachine));
            this.panelNewVehicle = new ExtendedPanel.ExtendedPanel();
            this.panelFields = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxCopyFrom = new System.Windows.Forms.ComboBox();
            this.labelCopyFrom = new System.Windows.Forms.Label();
            this.groupBoxName = new System.Windows.Forms.GroupBox();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.labelType = new System.Windows.Forms.Label();
            this.groupBoxMachines = new System.Windows.Forms.GroupBox();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.labelMake = new System.Windows.Forms.Label();
            this.IDOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelNewVehicle.SuspendLayout();
            this.panelFields.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxName.SuspendLayout();
            this.groupBoxMachines.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelNewVehicle
            // 
            this.panelNewVehicle.BorderColor = System.Drawing.Color.Gray;
            this.panelNewVehicle.CaptionColorOne = System.Drawing.Color.White;
            this.panelNewVehicle.CaptionColorTwo = System.Drawing.Color.FromArgb(155, 255, 165, 0);
            this.panelNewVehicle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelNewVehicle.CaptionTextColor = System.Drawing.Color.Black;
            this.panelNewVehicle.Controls.Add(this.panelFields);
            this.panelNewVehicle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelNewVehicle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelNewVehicle.Location = new System.Drawing.Point(8, 8);
            this.panelNewVehicle.Name = "panelNewVehicle";
            this.panelNewVehicle.ShowCaption = false;
            this.panelNewVehicle.Size = new System.Drawing.Size(296, 112);
            this.panelNewVehicle.TabIndex = 21;
            // 
            // panelFields
            // 
            this.panelFields.Controls.Add(this.groupBox1);
            this.panelFields.Controls.Add(this.groupBoxName);
            this.panelFields.Controls.Add(this.groupBoxMachines);
            this.panelFields.Location = new System.Drawing.Point(8, 8);
            this.panelFields.Name = "panelFields";
            this.panelFields.Size = new System.Drawing.Size(285, 96);
            this.panelFields.TabIndex = 23;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxCopyFrom);
            this.groupBox1.Controls.Add(this.labelCopyFrom);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(0, 64);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 32);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            // 
            // comboBoxCopyFrom
            // 
            this.comboBoxCopyFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCopyFrom.Location = new System.Drawing.Point(120, 8);
            this.comboBoxCopyFrom.Name = "comboBoxCopyFrom";
            this.comboBoxCopyFrom.Size = new System.Drawing.Size(159, 21);
            this.comboBoxCopyFrom.TabIndex = 11;
            // 
            // labelCopyFrom
            // 
            this.labelCopyFrom.Location = new System.Drawing.Point(5, 10);
            this.labelCopyFrom.Name = "labelCopyFrom";
            this.labelCopyFrom.Size = new System.Drawing.Size(72, 16);
            this.labelCopyFrom.TabIndex = 9;
            this.labelCopyFrom.Text = "Copy from:";
            // 
            // groupBoxName
            // 
            this.groupBoxName.Controls.Add(this.comboBoxType);
            this.groupBoxName.Controls.Add(this.labelType);
            this.groupBoxName.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxName.Location = new System.Drawing.Point(0, 32);
            this.groupBoxName.Name = "groupBoxName";
            this.groupBoxName.Size = new System.Drawing.Size(285, 32);
            this.groupBoxName.TabIndex = 16;
            this.groupBoxName.TabStop = false;
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.Location = new System.Drawing.Point(120, 8);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(159, 21);
            this.comboBoxType.Sorted = true;
            this.comboBoxType.TabIndex = 11;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // labelType
            // 
            this.labelType.Location = new System.Drawing.Point(5, 10);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(72, 16);
            this.labelType.TabIndex = 9;
            this.labelType.Text = "Type";
            // 
            // groupBoxMachines
            // 
            this.groupBoxMachines.Controls.Add(this.textBoxMake);
            this.groupBoxMachines.Controls.Add(this.labelMake);
            this.groupBoxMachines.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxMachines.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxMachines.Location = new System.Drawing.Point(0, 0);
            this.groupBoxMachines.Name = "groupBoxMachines";
            this.groupBoxMachines.Size = new System.Drawing.Size(285, 32);
            this.groupBoxMachines.TabIndex = 14;
            this.groupBoxMachines.TabStop = false;
            // 
            // textBoxMake
            // 
            this.textBoxMake.Location = new System.Drawing.Point(120, 8);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(159, 21);
            this.textBoxMake.TabIndex = 10;
            // 
            // labelMake
            // 
            this.labelMake.Location = new System.Drawing.Point(5, 10);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(91, 16);
            this.labelMake.TabIndex = 9;
            this.labelMake.Text = "Make / Model";
            // 
            // IDOK
            // 
            this.IDOK.BackColor = System.Drawing.Color.Transparent;
            this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.IDOK.Location = new System.Drawing.Point(40, 128);
            this.IDOK.Name = "IDOK";
            this.IDOK.Size = new System.Drawing.Size(88, 24);
            this.IDOK.TabIndex = 20;
            this.IDOK.Text = "OK";
            this.IDOK.UseVisualStyleBackColor = false;
            this.IDOK.Click += new System.EventHandler(this.OK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(160, 128);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 22;
            this.buttonCancel.Text = "Cancel";
            // 
            // NewMachine
            // 
            this.AcceptButton = this.IDOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(316, 160);
            this.Controls.Add(this.panelNewVehicle);
            this.Controls.Add(this.IDOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewMachine";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Vehicle";
            this.Load += new System.EventHandler(this.NewMachine_Load);
            this.panelNewVehicle.ResumeLayout(false);
            this.panelFields.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBoxName.ResumeLayout(false);
            this.groupBoxMachines.ResumeLayout(false);
            this.groupBoxMachines.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties

        public MineVehicle CreatedVehicle
        {
            get { return createdVehicle; }
        }

        #endregion

        #region Events

        private void OK_Click(object sender, System.EventArgs e)
        {
            //
            // Check to make sure that the name doesn't already exist.
            //
            try {
                // Linear, case-sensitive search; i ends at Count when no vehicle has the typed
                // name.
                int i = 0;
                while ((AllVehicles != null) && (i < this.AllVehicles.Count) && (this.AllVehicles[i].Name != textBoxMake.Text)) {
                    i++;
                }
                
                //Check for restriction characters
                if (!CHelper.Instance.CheckString(this.textBoxMake.Text)) {
                    // The character rules are checked before uniqueness, so a name that breaks
                    // both gets only this message.
                    MessageBox.Show(MineSim.AddMachine_ErrorNameRules_Text, MineSim.AddMachine_ErrorNameRules_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // IDOK carries DialogResult.OK, so without None the dialog would close on this
                    // failed click.
                    DialogResult = DialogResult.None;
                    return;
                }

                if ((AllVehicles == null) || (i >= this.AllVehicles.Count)) { // The name doesn't already exist (was not found)
                    CopyFromInfo copyFrom = null;
                    // Index 0 is the none entry made with AtIndex -1, so only later entries mean a
                    // copy.
                    if (this.comboBoxCopyFrom.SelectedIndex > 0) {
                        copyFrom = (CopyFromInfo)this.comboBoxCopyFrom.Items[this.comboBoxCopyFrom.SelectedIndex];
                    }
                    if ((copyFrom == null) || (copyFrom.AtIndex == -1)) {
                        VehicleTypeInfo info = (VehicleTypeInfo)this.comboBoxType.Items[this.comboBoxType.SelectedIndex];
                        // A fresh vehicle of the chosen type, created with an empty GUID.
                        this.createdVehicle = SimDataStorage.DataStorage.CreateVehicle(info.Type, this.textBoxMake.Text, Guid.Empty);
                    }
                    else { // copy
                        //
                        // Copy from existing
                        //
                        this.createdVehicle = (MineVehicle)SyvoLia.Baseclasses.Cloner.Clone(this.AllVehicles[copyFrom.AtIndex]);
                        // The source says it has 3D data but none is loaded, so the model is
                        // loaded into the copy by the source's TypeGUID.
                        if (this.AllVehicles[copyFrom.AtIndex].Has3DData && this.AllVehicles[copyFrom.AtIndex].Vehicle3DModelData == null) {
                            string err = "";
                            this.createdVehicle.Vehicle3DModelData = SimDataStorage.DataStorage.Instance.LoadVehicle3DModel(-1, this.AllVehicles[copyFrom.AtIndex].TypeGUID, (System.Data.Common.DbConnection)null, out err);
                        }

                        // The clone keeps the source's identifiers, so new ones are made to avoid
                        // two vehicles sharing them.
                        this.createdVehicle.GenerateNewUniqueIdentifier();
                        this.createdVehicle.GenerateNewGUID();
                        //The copy doesn't exist in the database yet, models must be stored
                        this.createdVehicle.DBID = -1;
                    }
                    // Both branches end here, so the typed name overrides the name cloned from the
                    // source.
                    this.createdVehicle.Name = this.textBoxMake.Text;
                    this.createdVehicle.GenerateNewGUID();  // Give that machine a new GUID
                }
                else { //Not unique
                    MessageBox.Show(MineSim.AddMachine_ErrorNotUniqueName_Text, MineSim.AddMachine_ErrorNotUniqueName_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.DialogResult = DialogResult.None;
                    return;
                }

            }
            catch(Exception ex) {
                // Any failure, including a cast or clone error, is shown and keeps the dialog
                // open.
                MessageBox.Show(String.Format("Vehicle could not be created:\n{0}", ex.Message), "Creation error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.None;
            }
        }

        private void comboBoxType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list rebuilt below depends on this type; the cast holds because every item in
            // comboBoxType is a VehicleTypeInfo.
            MineVehicle.VehicleTypeEnum currType = ((VehicleTypeInfo)comboBoxType.Items[comboBoxType.SelectedIndex]).Type;
            CopyFromInfo info = null;
            comboBoxCopyFrom.Items.Clear();
            // Always first, so index 0 means no copy, and OK_Click relies on this order.
            info = new CopyFromInfo(null, -1);
            comboBoxCopyFrom.Items.Add(info);
            for (int i = 0; (AllVehicles != null) && (i < this.AllVehicles.Count); i++) {
                if (this.AllVehicles[i].Type == currType) {
                    // Stores the position in AllVehicles, not in this list; OK_Click indexes
                    // AllVehicles with it, so the collection must not change while the dialog is
                    // open.
                    info = new CopyFromInfo(this.AllVehicles[i], i);
                    comboBoxCopyFrom.Items.Add(info);
                }
            }
            // Resets to no copy whenever the type changes.
            comboBoxCopyFrom.SelectedIndex = 0;
        }

        private void NewMachine_Load(object sender, System.EventArgs e)
        {
        }
        #endregion
    }

    #region Helper classes

    /// <summary>
    /// Combo box item for one vehicle type; ToString gives the text shown and sorted on.
    /// </summary>
    public class VehicleTypeInfo
    {
        public string TypeName;
        public MineVehicle.VehicleTypeEnum Type;

        public override string ToString()
        {
            return this.TypeName;
        }

        public VehicleTypeInfo(string name, MineVehicle.VehicleTypeEnum type)
        {
            this.TypeName = name;
            this.Type = type;
        }
    }

    /// <summary>
    /// Copy-from combo item; AtIndex -1 marks the none choice, any other value is a position in
    /// AllVehicles.
    /// </summary>
    public class CopyFromInfo
    {
        string VehicleName;
        public int AtIndex;

        public CopyFromInfo(MineVehicle veh, int index)
        {
            AtIndex = index;
            if (veh == null) {
                // Localized word shown for the no-copy entry.
                VehicleName = MineSim.General_NoneWord;
            }
            else {
                VehicleName = veh.Name;
            }
        }

        public override string ToString()
        {
            return VehicleName;
        }
    }
    #endregion
}
