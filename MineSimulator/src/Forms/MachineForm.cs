/*
 * Edits the simulator's defined vehicles. On load the model's vehicle list is kept aside, and a
 * clone of it is shown in a tree, with one group node per vehicle type and one child per vehicle;
 * all edits go to the clone. Choosing a vehicle builds a type-specific property editor and, if
 * open, a 3D model view. Pending edits are written back through SaveVehicleInfo in three places:
 * before the selection moves, on Verify, and before a new vehicle is created. If that write fails
 * and the user keeps editing, the pending action is cancelled. SaveData passes the whole edited
 * list to the callback given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using MineSimulator.Vehicle_Property_controls;
using SyvoLia.Baseclasses;
using CodeSupport;
using SimDataStorage;
using SyvoLia;


namespace MineSimulator.Forms
{
	public class MachineForm : SubScreenBase
	{
        /// <summary>
        /// Receives the complete working list when SaveData runs.
        /// </summary>
        public delegate void SaveAllVehiclesDelegate(VehicleList vehList);

        /// <summary>
        /// Backing field for ShowObjectModel, which opens or closes the 3D view whenever this value
        /// changes.
        /// </summary>
        private bool showObjectModel = false;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panel3dView;
        private System.Windows.Forms.CheckBox buttonObjectModel;

        private MineSimulator.Controls.Object3DControl ObjectControl;
        private System.Windows.Forms.TreeView treeViewVehicles;

        /// <summary>
        /// Set by Init when feature 10 is present. It hides New and Delete and disables every
        /// property editor, so vehicles can be viewed but not edited.
        /// </summary>
        private bool RunTime = false;
        /// <summary>
        /// Working clone that the tree, the editors and the New and Delete buttons change. It stays
        /// null if the model has no defined vehicles and none are added.
        /// </summary>
        private VehicleList AllVehicles;
        /// <summary>
        /// The model's own list. buttonOK_Click reads it to carry already loaded 3D model data over
        /// to the matching working vehicles.
        /// </summary>
        private VehicleList OriginalVehicles;
        private SaveAllVehiclesDelegate SaveVehicles;
        /// <summary>
        /// Dirty flag recorded in AfterSelect before the editor is rebuilt. It is restored when the
        /// user cancels a failed save.
        /// </summary>
        private bool OriginalDirty = false;
        /// <summary>
        /// Editor for the vehicle currently shown. PrintVehicleInformation replaces it on every
        /// vehicle selection.
        /// </summary>
        private PropertyVehicleDefinitionBase PropertyBox;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Label labelMachines;
        private System.Windows.Forms.Label labelTip;
        private ExtendedPanel.ExtendedPanel extendedPanel1;
        private System.Windows.Forms.GroupBox groupBoxMachineProperties;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Width of the 3D control when it was last shown, so reopening the view restores it. Stays
        /// -1 until the control is first created.
        /// </summary>
        private int LastObjectControlWidth = -1;
        /// <summary>
        /// When false, SaveVehicleInfo writes nothing and reports success. AfterSelect clears it
        /// for the duration of its call.
        /// </summary>
        private bool SaveVehicle = true;
        /// <summary>
        /// Name of the shown vehicle when its editor was built. Cancelling a failed save restores
        /// it.
        /// </summary>
        private string OriginalVehicleName = "";

        /// <summary>
        /// A null callback throws at once, because SaveData calls it without checking. Subscribing
        /// to the model's rename event lets renames made there update this tree.
        /// </summary>
        public MachineForm(ModelDataHolder modelData, SaveAllVehiclesDelegate callback) : base(FormTypeEnum.Machines)
        {
            InitializeComponent();

            this.formName = "Defined Vehicles";

            if (callback == null)
            {
                throw new Exception("The vehicle form callback cannot be null!");
            }

            SaveVehicles = callback;

            modelData.VehicleChangedNameEvent += new ModelDataHolder.VehicleChangedNameDelegate(veh_ChangeNameEvent);
            Init();
            LoadData(modelData);

            
		}

        /// <summary>
        /// Feature 10 switches the form to view-only mode. The colours come from the shared
        /// DataStorage instance.
        /// </summary>
        private void Init()
        {
            if (CodeUtil.HasFeature(10))
            {
                this.buttonNew.Visible = this.buttonDelete.Visible = false;
                RunTime = true;
            }

            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.extendedPanel1.BackColor = DataStorage.Instance.FrameBackgroundColor;

            toolTip.SetToolTip(this.treeViewVehicles, MineSim.MachineForm_listBoxVehicles_Tooltip_Text);
        }
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// If DefinedVehicles is null, both lists keep their earlier values and the tree is filled
        /// from those. Nodes[0].Nodes[0] is the first vehicle under the first group after sorting.
        /// It exists whenever there is any node, because a group is only created together with its
        /// first child.
        /// </summary>
        public override void LoadData(ModelDataHolder modelData)
        {
            base.LoadData(modelData);

            if (ModelDataHolder.DefinedVehicles != null)
            {
                this.OriginalVehicles = ModelDataHolder.DefinedVehicles;
                this.AllVehicles = (VehicleList)Cloner.Clone(ModelDataHolder.DefinedVehicles);
            }

            FillVehiclesInList();

            if (this.treeViewVehicles.Nodes.Count > 0)
            {
                this.treeViewVehicles.SelectedNode = this.treeViewVehicles.Nodes[0].Nodes[0];
            }

            // Runs after FillVehiclesInList, so the dirty flag that list may have set for newly
            // generated GUIDs is cleared here. Those vehicles still carry ModifiedNotSaved.
            this.dirty = false;
        }

        /// <summary>
        /// Writes the shown vehicle's pending edits before the base checks run. If the user chooses
        /// OK in the save dialog, SaveVehicleInfo throws and this returns false. If the user
        /// chooses Cancel, it returns false with Error already filled through the shared out
        /// parameter. In both cases base.Verify is skipped.
        /// </summary>
        public override bool Verify(out string Error)
        {
            Error = "";
            bool res = true;

            try
            {
                if ((this.PropertyBox != null && this.PropertyBox.Dirty) || (this.ObjectControl != null && this.ObjectControl.ModelControl.Dirty))
                {
                    res = SaveVehicleInfo(out Error);
                }
            }
            catch
            {
                return false;
            }

            if (res == false)
                return res;

            return base.Verify(out Error);
        }

        /// <summary>
        /// Hands over the working list, which may be null if no vehicles were ever defined or
        /// added.
        /// </summary>
        public override void SaveData()
        {
            base.SaveData();
            
            //Save all vehicles
            this.SaveVehicles(this.AllVehicles);
           
        }

        private void ObjectControl_FocusLeft(double scale, float[] matrix)
        {
        }
        
        /// <summary>
        /// Rebuilds the editor for veh and swaps it into the group box. EnableEvents is off while
        /// this happens. The recorded name is what a cancelled save restores.
        /// </summary>
        private void PrintVehicleInformation(MineVehicle veh)
		{
            this.EnableEvents = false;

            PropertyBox = GetPropertyBoxNew(veh);
            
            this.groupBoxMachineProperties.Controls.Clear();
            PropertyBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.PropertyBox.Location = new Point(5, 15);

            // View-only mode disables the whole editor, so values stay readable but cannot be
            // changed.
            if (RunTime)
                this.PropertyBox.Enabled = false;

            this.groupBoxMachineProperties.Controls.Add(this.PropertyBox);

            this.OriginalVehicleName = veh.Name;
            this.groupBoxMachineProperties.Text = string.Format("Properties for {0}", veh.Name);
            this.EnableEvents = true;
        }


        /// <summary>
        /// Rebuilds the tree from AllVehicles. Shearers are skipped unless feature 30 is present.
        /// </summary>
        private void FillVehiclesInList()
        {
            bool bHeavyTruck = false;

            if (CodeUtil.HasFeature(30))
            {
                bHeavyTruck = true;
            }

            this.treeViewVehicles.Nodes.Clear();
            if (this.AllVehicles != null)
            {
                treeViewVehicles.BeginUpdate();

                foreach (MineVehicle veh in this.AllVehicles)
                {
                    if (veh.Type == MineVehicle.VehicleTypeEnum.VehicleTypeShearer && !bHeavyTruck)
                    {
                        continue;
                    }

                    // A vehicle without a type GUID gets one here and is flagged as modified. The
                    // 3D model loading and buttonOK_Click both look vehicles up by TypeGUID.
                    if (veh.TypeGUID.Equals(Guid.Empty))
                    {
                        veh.GenerateNewGUID();
                        veh.ModifiedNotSaved = true;
                        this.Dirty = true;
                    }
                    
                    
                    AddVehicleToList(veh);
                }

                // Sort orders the nodes alphabetically by text: group names at the top level and
                // vehicle names inside each group. BeginUpdate and EndUpdate keep the tree from
                // repainting once per added node.
                treeViewVehicles.Sort();
                treeViewVehicles.EndUpdate();
            }
        }
        /// <summary>
        /// Finds the top-level node whose VehicleTypeInfo tag matches veh.Type, creating it if none
        /// exists, and adds a child tagged with VehicleInfo. The tag type is how the handlers tell
        /// vehicle nodes from group nodes. The new node is not sorted into place.
        /// </summary>
        private TreeNode AddVehicleToList(MineVehicle veh)
        {
            int t;
            VehicleTypeInfo vti = null;
            TreeNode parent = null;
            TreeNode child = null;

            for (t = 0; t < this.treeViewVehicles.Nodes.Count; t++)
            {
                vti = (VehicleTypeInfo)treeViewVehicles.Nodes[t].Tag;

                if (vti.Type == veh.Type)
                {
                    parent = this.treeViewVehicles.Nodes[t];
                }
            }

            if (parent == null)
            {
                vti = new VehicleTypeInfo(MineVehicle.GetTypeName(veh.Type), veh.Type);
                parent = new TreeNode(vti.ToString());
                parent.Tag = vti;

                this.treeViewVehicles.Nodes.Add(parent);
            }

            child = new TreeNode(veh.Name);
            child.Tag = new VehicleInfo(veh, null);

            parent.Nodes.Add(child);

            return child;
        }
		/// <summary>
		/// Returns true when nothing is selected, when SaveVehicle is false, or when the write
		/// succeeds. If the editor's check or a save throws, the user is asked. OK rethrows, so the
		/// caller abandons its action (cancelled selection, aborted New, false from Verify). Cancel
		/// restores the name and dirty flag and returns false.
		/// </summary>
		private bool SaveVehicleInfo(out string error)
        {
            error = "";

            MineVehicle veh = null;
            string errStr;
            
            try
            {
                // No selection, or a type group node, has no vehicle behind it, so there is nothing to save.
                if (this.treeViewVehicles.SelectedNode == null || !(this.treeViewVehicles.SelectedNode.Tag is VehicleInfo))
                {
                    return true;
                }

                // Writes the editor's values first and then the 3D control's, into the
                // VehicleInfo's vehicle. The vehicle is then marked as modified.
                if (SaveVehicle)
                {
                    veh = ((VehicleInfo)this.treeViewVehicles.SelectedNode.Tag).theVehicle;

                    errStr = "";
                    // The editor's own error text becomes the exception message, so it is what the
                    // dialog shows.
                    if (!PropertyBox.Verify(out errStr))
                    {
                        throw new Exception(errStr);
                    }

                    this.PropertyBox.SaveData(veh);

	                if (ObjectControl != null)
	                {
	                    ObjectControl.SaveData();
	                }
                    veh.ModifiedNotSaved = true;
                }
            }
            catch (Exception ex)
            {
                
                error = ex.Message;
                DialogResult dr = MessageBox.Show(string.Format("Cannot save the current vehicle:\n{0}.\nPress OK to continue or cancel to cancel changes.", ex.Message), "Save vehicle", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

                switch (dr)
                {
                    case DialogResult.OK:
                        // OK means keep editing: the rethrow makes the caller stop what it was
                        // doing.
                        throw new Exception(ex.Message);
                    case DialogResult.Cancel:
                        // Only the recorded name and dirty snapshot are restored. Any other values
                        // are left as they stand.
                        veh.Name = this.OriginalVehicleName;
                        this.dirty = this.OriginalDirty;
                        break;
                }
            }

            // The result depends only on whether error is empty. If the exception message is empty
            // and the user chose Cancel, this still returns true.
            if (string.IsNullOrEmpty(error))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Used when Delete removes the last vehicle, so no editor stays bound to a vehicle that is
        /// no longer listed.
        /// </summary>
        private void ClearInformation()
        {
            this.groupBoxMachineProperties.Text = "-";
            this.groupBoxMachineProperties.Controls.Clear();
        }

        /// <summary>
        /// ContinuousMiner, Drillrig, Loader, MultiFunctional and Truck get their own editor
        /// classes. The other listed types share the base editor. Each editor gets NameChanged, so
        /// a rename typed in it updates the tree. An unlisted type throws.
        /// </summary>
        private Vehicle_Property_controls.PropertyVehicleDefinitionBase GetPropertyBoxNew(MineVehicle veh)
        {
            switch (veh.Type)
            {
                case MineVehicle.VehicleTypeEnum.VehicleTypeShuttleCar:
                case MineVehicle.VehicleTypeEnum.VehicleTypeBelt:
                case MineVehicle.VehicleTypeEnum.VehicleTypeConveyor:
                case MineVehicle.VehicleTypeEnum.VehicleTypeRoadheader:
                case MineVehicle.VehicleTypeEnum.VehicleTypeRockdrill:
                case MineVehicle.VehicleTypeEnum.Other:
                case MineVehicle.VehicleTypeEnum.BoltDriller:
                case MineVehicle.VehicleTypeEnum.VehicleTypeShearer:
                case MineVehicle.VehicleTypeEnum.VehicleTypeMPF:
                case MineVehicle.VehicleTypeEnum.Loader4Blast:
                case MineVehicle.VehicleTypeEnum.Concrete:
                case MineVehicle.VehicleTypeEnum.ShotCrete:
                case MineVehicle.VehicleTypeEnum.Scaler:
                case MineVehicle.VehicleTypeEnum.CableBolter:
                case MineVehicle.VehicleTypeEnum.LongHole:
                case MineVehicle.VehicleTypeEnum.Train:
                case MineVehicle.VehicleTypeEnum.WaterVehicle:
                    return new PropertyVehicleDefinitionBase(veh, ModelData, new ModelDataHolder.VehicleChangedNameDelegate(this.NameChanged));
                case MineVehicle.VehicleTypeEnum.ContinuousMiner:
                    return new PropertyVehicleDefinitionContinuousMiner(veh, ModelData, new ModelDataHolder.VehicleChangedNameDelegate(this.NameChanged));
                
                case MineVehicle.VehicleTypeEnum.Drillrig:
                    return new PropertyVehicleDefinitionDrillrig(veh,ModelData, new ModelDataHolder.VehicleChangedNameDelegate(this.NameChanged));
                    
                case MineVehicle.VehicleTypeEnum.Loader:
                    return new PropertyVehicleDefinitionLoader(veh,  ModelData, new ModelDataHolder.VehicleChangedNameDelegate(this.NameChanged));
                case MineVehicle.VehicleTypeEnum.MultiFunctional:
                    return new PropertyVehicleDefinitionMultiFunctional(veh, ModelData, new ModelDataHolder.VehicleChangedNameDelegate(this.NameChanged));
                case MineVehicle.VehicleTypeEnum.Truck:
                    return new PropertyVehicleDefinitionTruck(veh,  ModelData, new ModelDataHolder.VehicleChangedNameDelegate(this.NameChanged));
                default:
                    throw new Exception("This is not a supported vehicle type!");
            }
        }

        private void NameChanged(MineVehicle veh, string newName)
        {
            if (veh == null)
            {
                int index = GetIndex(veh);
                if (index < 0)
                {
                    return;
                }

                veh = this.AllVehicles[index];
            }

            // A vehicle that is present is renamed through the same handler the model's rename
            // event uses.
            if (veh != null)
            {
                this.veh_ChangeNameEvent(veh, newName);
            }
        }

        /// <summary>
        /// Returns -1 when veh is not in the working list. Throws if AllVehicles is null.
        /// </summary>
        private int GetIndex(MineVehicle veh)
        {
            int index = AllVehicles.IndexOf(veh);

            return index;
        }

        /// <summary>
        /// Opening the view docks the 3D control in panel3dView and widens Parent to make room.
        /// Closing it removes the control and shrinks Parent back. The setter casts the selected
        /// node's tag to VehicleInfo, so a vehicle node must be selected, which
        /// buttonObjectModel_Click checks.
        /// </summary>
        bool ShowObjectModel
        {
            get
            {
                return showObjectModel;
            }
            set
            {
                if (value != showObjectModel)
                {
                    showObjectModel = value;
                    // The parent's border width, meaning its outer width minus its client width.
                    // It is added so the client area, not the outer frame, gets the intended
                    // width.
                    int extraWidth = Parent.Width - Parent.ClientSize.Width;

                    if (showObjectModel)
                    {
                        if (ObjectControl == null)
                        {
                            ObjectControl = new MineSimulator.Controls.Object3DControl();
                            LastObjectControlWidth = ObjectControl.Width;
                        }
                        ObjectControl.FocusLeft += new MineSimulator.Controls.Object3DControl.FocusLeftEvent(ObjectControl_FocusLeft);

                        int vehicleIndex = GetIndex(((VehicleInfo)this.treeViewVehicles.SelectedNode.Tag).theVehicle);

                        panel3dView.Controls.Add(ObjectControl);

                        // For example, with panel3dView.Left at 820, a remembered width of 300 and
                        // a border of 16, Parent becomes 1136 wide. Closing it sets Parent to 836.
                        this.Parent.Width = panel3dView.Left + this.LastObjectControlWidth + extraWidth;

                        ObjectControl.Dock = DockStyle.Fill;

                        if (vehicleIndex >= 0)
                        {
                            // 3D data is loaded from storage by TypeGUID only the first time it is
                            // needed. It is kept on the vehicle, so later selections reuse it.
                            if ((this.AllVehicles[vehicleIndex].Has3DData) &&  this.AllVehicles[vehicleIndex].Vehicle3DModelData == null)
                            {
                                string SQLStatement = "";
                                this.AllVehicles[vehicleIndex].Vehicle3DModelData = SimDataStorage.DataStorage.Instance.LoadVehicle3DModel(-1, this.AllVehicles[vehicleIndex].TypeGUID, null, out SQLStatement);
                             
                            }
                            
                            ObjectControl.TheVehicle = this.AllVehicles[vehicleIndex];
                        }

                        ObjectControl.Redraw();
                    }
                    else
                    {
                        // The current width is stored before the control is removed, so a width
                        // the user changed is kept for the next opening.
                        LastObjectControlWidth = ObjectControl.Width;
                        ObjectControl.Dock = DockStyle.None;
                        panel3dView.Controls.Remove(ObjectControl);

                        this.Parent.Width = panel3dView.Left  + extraWidth;
                        
                    }
                }
            }

        }

        /// <summary>
        /// Reports unsaved work from three places: the base flag, the current editor and the 3D
        /// model control. The setter only changes the base flag.
        /// </summary>
        public override bool Dirty
        {
            get
            {
                bool retVal = base.Dirty;
                if (!retVal)
                {
                    if (this.PropertyBox == null || !this.PropertyBox.Dirty)
                    {
                        return (this.ObjectControl != null && this.ObjectControl.ModelControl.Dirty);
                    }
                }

                return true;
            }
            set
            {
                base.Dirty = value;
            }
        }

        #region events
        /// <summary>
        /// Pending edits are saved first. If that save throws because the user chose to keep
        /// editing, the New dialog is not opened. The new vehicle is added to the list and tree and
        /// then selected, which runs BeforeSelect and AfterSelect so its editor appears.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            string Error = "";
            try
            {
                if ((this.PropertyBox != null && this.PropertyBox.Dirty) || (this.ObjectControl != null && this.ObjectControl.ModelControl.Dirty))
                {
                    SaveVehicleInfo(out Error);
                }
            }
            catch
            {
                return;
            }

            NewMachine dlg = new NewMachine(AllVehicles);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                MineVehicle veh = dlg.CreatedVehicle;
                veh.ModifiedNotSaved = true;
                VehicleInfo vehicleInfo = new VehicleInfo(veh, null);

                if (AllVehicles == null)
                {
                    AllVehicles = new VehicleList();
                }

                AllVehicles.Add(veh);
                TreeNode node = AddVehicleToList(veh);

                node.EnsureVisible();
                this.treeViewVehicles.SelectedNode = node;

                this.dirty = true;
                if (this.ObjectControl != null && node != null)
                {
                    this.ObjectControl.Redraw();
                }
            }
        }

        /// <summary>
        /// Delete is only enabled after AfterSelect has picked a vehicle node, so the selected tag
        /// is a VehicleInfo here. A vehicle that is missing from the working list throws.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            TreeNode node = treeViewVehicles.SelectedNode;
            

            VehicleInfo vehicleInfo = (VehicleInfo)node.Tag;
            if (MineSimulator.MessageDialog.Show(this, string.Format("Delete vehicle {0} from database?", vehicleInfo.theVehicle.Name), "Delete vehcile", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                int index = GetIndex(vehicleInfo.theVehicle);

                if (index == -1)
                    throw new Exception("Cannot find vehicle to delete among available vehicles!!!");

                this.AllVehicles.RemoveAt(index);
                this.buttonDelete.Enabled = false;
                // A group whose only child is deleted is removed too. This keeps the invariant
                // that every group has a child, which the Nodes[0].Nodes[0] selection below needs.
                if (node.Parent != null && node.Parent.Nodes.Count == 1)
                {
                    node.Parent.Remove();
                }
                else
                {
                    node.Remove();
                }

                if (treeViewVehicles.Nodes.Count > 0)
                {
                    treeViewVehicles.SelectedNode = treeViewVehicles.Nodes[0].Nodes[0];
                }
                else
                {
                    this.ClearInformation();
                }

                this.dirty = true;
            }

        }

        /// <summary>
        /// Renames the vehicle, marks the form dirty, and updates the matching node's text and
        /// VehicleInfo name. The search stops at the first group of the vehicle's type, and the
        /// child is matched when its vehicle == veh. Invalidate repaints the tree, because DrawNode
        /// draws the vehicle's Name rather than the node text.
        /// </summary>
        private void veh_ChangeNameEvent(MineVehicle veh, string newName)
        {
            veh.Name = newName;
            this.Dirty = true;

            int vi, child;
            VehicleInfo vehicleInfo;

            //Find vehicle type
            for (vi = 0; vi < treeViewVehicles.Nodes.Count; vi++)
            {
                if (((VehicleTypeInfo)treeViewVehicles.Nodes[vi].Tag).Type == veh.Type)
                {
                    for (child = 0; child < treeViewVehicles.Nodes[vi].Nodes.Count; child++)
                    {
                        if (((VehicleInfo)treeViewVehicles.Nodes[vi].Nodes[child].Tag).theVehicle == veh)
                        {
                            treeViewVehicles.Nodes[vi].Nodes[child].Text = newName;
                            vehicleInfo = (VehicleInfo)treeViewVehicles.Nodes[vi].Nodes[child].Tag;
                            vehicleInfo.Name = newName;
                            break;
                        }
                    }

                    break;
                }
            }

            //update treeview
            treeViewVehicles.BeginUpdate();
            treeViewVehicles.Invalidate();
            treeViewVehicles.EndUpdate();

        }

        private void MachineForm_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Before the base OK handling, any working vehicle with no 3D model data takes the data
        /// already loaded into the original vehicle with the same TypeGUID.
        /// </summary>
        public override void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.OriginalVehicles != null)
            {
                MineVehicle modifiedVehicle = null;
                foreach (MineVehicle origVehicle in this.OriginalVehicles)
                {
                    if (origVehicle.Has3DData && origVehicle.Vehicle3DModelData != null)
                    {
                        //Check if vehicle exist
                        modifiedVehicle = this.AllVehicles.FindVehicleWithTypeGuid(origVehicle.TypeGUID);
                        if (modifiedVehicle != null  && modifiedVehicle.Vehicle3DModelData == null)
                        {
                            modifiedVehicle.Vehicle3DModelData = origVehicle.Vehicle3DModelData;
                        }
                    }
                }
            }

            
            base.buttonOK_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// The 3D toggle, hidden by the designer, is shown only when CodeUtil.GetHaspObject(23)
        /// returns an object.
        /// </summary>
        private void MachineForm_Load(object sender, System.EventArgs e)
        {
            Aladdin.HASP.Hasp hasp = CodeUtil.GetHaspObject(23);
            if (hasp != null)
            {
                buttonObjectModel.Visible = true;
            }	
        }

		/// <summary>
		/// The main panel is docked left at 820 wide and panel3dView fills the rest, which
		/// ShowObjectModel uses as the 3D area. The tree draws its own text and routes selection
		/// through BeforeSelect and AfterSelect.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelTip = new System.Windows.Forms.Label();
            this.labelMachines = new System.Windows.Forms.Label();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            this.treeViewVehicles = new System.Windows.Forms.TreeView();
            this.buttonObjectModel = new System.Windows.Forms.CheckBox();
            this.groupBoxMachineProperties = new System.Windows.Forms.GroupBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panel3dView = new System.Windows.Forms.Panel();
            this.extendedPanel1.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTip
            // 
            this.labelTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelTip.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTip.Location = new System.Drawing.Point(48, 320);
            this.labelTip.Name = "labelTip";
            this.labelTip.Size = new System.Drawing.Size(186, 86);
            this.labelTip.TabIndex = 10;
            this.labelTip.Text = "Add new vehicles by clicking \'New\' and then fill in data to the right for the newl" +
    "y created vehicle.";
            // 
            // labelMachines
            // 
            this.labelMachines.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMachines.Location = new System.Drawing.Point(80, 16);
            this.labelMachines.Name = "labelMachines";
            this.labelMachines.Size = new System.Drawing.Size(144, 17);
            this.labelMachines.TabIndex = 9;
            this.labelMachines.Text = "Existing vehicles";
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackColor = System.Drawing.SystemColors.Control;
            this.buttonDelete.Enabled = false;
            this.buttonDelete.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDelete.Location = new System.Drawing.Point(16, 72);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(57, 26);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.BackColor = System.Drawing.SystemColors.Control;
            this.buttonNew.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonNew.Location = new System.Drawing.Point(16, 40);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(57, 26);
            this.buttonNew.TabIndex = 0;
            this.buttonNew.Text = "New...";
            this.buttonNew.UseVisualStyleBackColor = false;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.extendedPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(255)))));
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.treeViewVehicles);
            this.extendedPanel1.Controls.Add(this.buttonObjectModel);
            this.extendedPanel1.Controls.Add(this.groupBoxMachineProperties);
            this.extendedPanel1.Controls.Add(this.buttonDelete);
            this.extendedPanel1.Controls.Add(this.buttonNew);
            this.extendedPanel1.Controls.Add(this.labelTip);
            this.extendedPanel1.Controls.Add(this.labelMachines);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(8, 12);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(809, 416);
            this.extendedPanel1.TabIndex = 12;
            // 
            // treeViewVehicles
            // 
            this.treeViewVehicles.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeViewVehicles.HideSelection = false;
            this.treeViewVehicles.Location = new System.Drawing.Point(79, 36);
            this.treeViewVehicles.Name = "treeViewVehicles";
            this.treeViewVehicles.Size = new System.Drawing.Size(155, 281);
            this.treeViewVehicles.TabIndex = 15;
            this.treeViewVehicles.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeViewVehicles_DrawNode);
            this.treeViewVehicles.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewVehicles_BeforeSelect);
            this.treeViewVehicles.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewVehicles_AfterSelect);
            // 
            // buttonObjectModel
            // 
            this.buttonObjectModel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonObjectModel.Appearance = System.Windows.Forms.Appearance.Button;
            this.buttonObjectModel.AutoSize = true;
            this.buttonObjectModel.Location = new System.Drawing.Point(650, 3);
            this.buttonObjectModel.Name = "buttonObjectModel";
            this.buttonObjectModel.Size = new System.Drawing.Size(156, 23);
            this.buttonObjectModel.TabIndex = 14;
            this.buttonObjectModel.Text = "Show/hide 3D model window";
            this.buttonObjectModel.UseVisualStyleBackColor = true;
            this.buttonObjectModel.Visible = false;
            this.buttonObjectModel.Click += new System.EventHandler(this.buttonObjectModel_Click);
            // 
            // groupBoxMachineProperties
            // 
            this.groupBoxMachineProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxMachineProperties.Location = new System.Drawing.Point(240, 32);
            this.groupBoxMachineProperties.Name = "groupBoxMachineProperties";
            this.groupBoxMachineProperties.Size = new System.Drawing.Size(566, 376);
            this.groupBoxMachineProperties.TabIndex = 12;
            this.groupBoxMachineProperties.TabStop = false;
            this.groupBoxMachineProperties.Text = "Vehicle properties";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.extendedPanel1);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(820, 445);
            this.panelMain.TabIndex = 13;
            // 
            // panel3dView
            // 
            this.panel3dView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3dView.Location = new System.Drawing.Point(820, 0);
            this.panel3dView.Name = "panel3dView";
            this.panel3dView.Size = new System.Drawing.Size(5, 445);
            this.panel3dView.TabIndex = 14;
            // 
            // MachineForm
            // 
            this.Controls.Add(this.panel3dView);
            this.Controls.Add(this.panelMain);
            this.Name = "MachineForm";
            this.Size = new System.Drawing.Size(825, 445);
            this.Load += new System.EventHandler(this.MachineForm_Load);
            this.Resize += new System.EventHandler(this.MachineForm_Resize);
            this.extendedPanel1.ResumeLayout(false);
            this.extendedPanel1.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        
        private void buttonObjectModel_Click(object sender, System.EventArgs e)
        {
            // Toggles only when a vehicle node is selected, because ShowObjectModel reads that
            // node's VehicleInfo.
            if (this.treeViewVehicles.SelectedNode != null && this.treeViewVehicles.SelectedNode.Tag is VehicleInfo)
            {
                
                this.ShowObjectModel = !showObjectModel;
            }
        }
        
        private void treeViewVehicles_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting a group disables Delete and keeps the previous vehicle's editor in place.
            if (e.Node.Tag is VehicleTypeInfo)
            {
                this.buttonDelete.Enabled = false;
                return;
            }

            VehicleInfo vehicleInfo = (VehicleInfo)e.Node.Tag;
            bool saveAllowed = true;
            try
            {
                if ((this.PropertyBox != null && this.PropertyBox.Dirty) || (this.ObjectControl != null && this.ObjectControl.ModelControl.Dirty))
                {
                    string Error = "";
                    // BeforeSelect has already handled the previous vehicle, and the selection now
                    // points at the new one, so nothing is written here.
                    this.SaveVehicle = false;
                    saveAllowed = SaveVehicleInfo(out Error);
                    this.SaveVehicle = true;
                }
            }
            catch
            {
                return;
            }

            // Records the dirty state before the new editor exists, for a later cancelled save to
            // restore.
            this.OriginalDirty = this.dirty;
            if (saveAllowed)
            {
                PrintVehicleInformation(vehicleInfo.theVehicle);
                int vehicleIndex = GetIndex(vehicleInfo.theVehicle);

                // Loads 3D data on demand, the same way ShowObjectModel does, and points an open
                // 3D view at the new vehicle. A vehicle missing from the working list leaves the
                // view unchanged.
                if (ObjectControl != null && vehicleIndex >= 0)
                {
                    if ((this.AllVehicles[vehicleIndex].Has3DData) && this.AllVehicles[vehicleIndex].Vehicle3DModelData == null)
                    {
                        string SQLStatement = "";
                        this.AllVehicles[vehicleIndex].Vehicle3DModelData = SimDataStorage.DataStorage.Instance.LoadVehicle3DModel(-1, this.AllVehicles[vehicleIndex].TypeGUID, null, out SQLStatement);

                    }
                    ObjectControl.TheVehicle = this.AllVehicles[vehicleIndex];
                }

                if (ObjectControl != null && vehicleIndex >= 0)
                {
                    ObjectControl.Redraw();
                }


            }

            this.buttonDelete.Enabled = true;
        }

        /// <summary>
        /// Runs while SelectedNode still refers to the outgoing vehicle, so its pending edits are
        /// written to that vehicle. If the save throws because the user chose OK to keep editing,
        /// the selection change is cancelled. If the user chose Cancel, the move goes ahead.
        /// </summary>
        private void treeViewVehicles_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (this.treeViewVehicles.SelectedNode != null && this.treeViewVehicles.SelectedNode.Tag is VehicleInfo)
            {
                try
                {
                    if ((this.PropertyBox != null && this.PropertyBox.Dirty) || (this.ObjectControl != null && this.ObjectControl.ModelControl.Dirty))
                    {
                        string Error = "";
                        SaveVehicleInfo(out Error);
                    }
                }
                catch
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Tagged nodes are drawn by hand and untagged ones by the default renderer. The text
        /// rectangle is widened by 10 pixels so names are not cut off at the edge of the node
        /// bounds.
        /// </summary>
        private void treeViewVehicles_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            System.Drawing.Font nodeFont = e.Node.NodeFont;
            if (nodeFont == null) nodeFont = treeViewVehicles.Font;
            System.Drawing.Brush foreColor;

            if ((e.State & TreeNodeStates.Selected) != 0)
                foreColor = new SolidBrush(SystemColors.HighlightText);
            else
                foreColor = new SolidBrush(SystemColors.WindowText);

            // While the tree lacks focus, nodes get a green background. Since HideSelection is
            // false, the selected node then stays marked in green.
            if (!treeViewVehicles.Focused && e.Node.BackColor != Color.Green) e.Node.BackColor = Color.Green;
            // Under Mono the tree paints no background behind owner-drawn text: the selected node's is painted here.
            if ((e.State & TreeNodeStates.Selected) != 0) e.Graphics.FillRectangle(treeViewVehicles.Focused ? SystemBrushes.Highlight : new SolidBrush(e.Node.BackColor), e.Bounds);

            if (e.Node.Tag != null)
            {
                Rectangle r = e.Bounds;
                r.Size = new Size(e.Bounds.Width + 10, e.Bounds.Height);

                // Vehicle nodes show the vehicle's current Name rather than the node text, so
                // renames appear on the next repaint.
                if (e.Node.Tag is VehicleInfo)
                {
                    VehicleInfo vehicleInfo = (VehicleInfo)e.Node.Tag;
                    e.Graphics.DrawString(vehicleInfo.theVehicle.Name, nodeFont, foreColor, r);
                }
                else
                {
                    e.Graphics.DrawString(e.Node.Text, nodeFont, foreColor, r);
                }
            }
            else
            {
                e.DrawDefault = true;
            }

        }

	}
}
