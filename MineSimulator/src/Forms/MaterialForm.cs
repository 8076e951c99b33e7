/*
 * Lets the user create, rename, remove and edit the materials of a model on a sub-screen, showing
 * the selected material's values in a property control chosen by its material type. LoadData fills
 * a working MaterialList from the model's defined materials and fills the list box with
 * MaterialInformation wrappers, and all edits go to that working list. Two flags track changes:
 * CurrentMaterialDirty covers the open property control, and the inherited dirty flag covers the
 * whole screen. SaveMaterial writes back pending control edits before a selection change, a
 * rename, Verify or SaveData, and SaveData then passes the working list to the callback given to
 * the constructor.
 */
using C1.Win.C1SuperTooltip;
using CodeSupport;
using ExtendedPanel;
using MineSimulator.PropertyBoxes;
using SimCore;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MineSimulator.Forms
{
    public class MaterialForm : SubScreenBase
    {
        /// <summary>
        /// Set by Init when the CementRuntime feature is present; every property control built
        /// afterwards is disabled, so materials can be viewed but not edited.
        /// </summary>
        private bool RunTime = false;

        #region Form events
        #region Button events
        /// <summary>
        /// Creates a consumable material with an empty Guid, asks for its name until the name is
        /// valid or the dialog is cancelled, then appends the material to both the working list and
        /// the list box.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            MaterialInfo mi = new MaterialInfo(Guid.Empty, MaterialInfo.MaterialType.Consumeable);

            bool ok = true;
            DialogResult show = DialogResult.Cancel;
            InputForm ui = new InputForm(mi.Name,
                "Enter a new name for the material.",
                "Material name",
                InputForm.InputModeEnum.Normal);
            // The loop repeats only when OK was pressed with a name that
            // CHelper.Instance.CheckString rejects; Cancel or a valid name ends it, and after
            // Cancel nothing is added.
            do
            {
                ok = true;
                show = ui.ShowDialog(this);
                if (show == DialogResult.OK && !CHelper.Instance.CheckString(ui.Answer))
                {
                    MessageBox.Show(String.Format("The name {0} isn't a valid material name!", ui.Answer),
                        "Name error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    ok = false;
                }
            }
            while (ok == false);

            if (show == DialogResult.OK)
            {
                mi.Name = ui.Answer;

                // The working list is null when the model had no defined materials at load time,
                // so the first new material creates it.
                if (MaterialList == null)
                {
                    MaterialList = new MaterialList();
                }
                MaterialList.Add(mi);

                MaterialInformation mp = new MaterialInformation(mi);
                int index = listBoxMaterials.Items.Add(mp);
                // Setting the selection raises the selection-changed handler, which writes back
                // the edits of the previously shown material and builds the property control for
                // the new one.
                listBoxMaterials.SelectedIndex = index;
                dirty = true;
            }
        }

        /// <summary>
        /// The button is enabled only while an item is selected, so SelectedIndex is valid here.
        /// Pending edits are saved first because PrintMaterialProperties below replaces the
        /// property control, and unsaved values in the old control would be lost.
        /// </summary>
        private void buttonRename_Click(object sender, EventArgs e)
        {
            MaterialInformation mi = (MaterialInformation)listBoxMaterials.Items[listBoxMaterials.SelectedIndex];
            if (CurrentMaterialDirty)
            {
                SaveMaterial();
            }
            InputForm ui = new InputForm(mi.Name,
                "Enter a new name for the material.",
                "Material name",
                InputForm.InputModeEnum.Normal);
            DialogResult show = ui.ShowDialog(this);
            if (show == DialogResult.OK)
            {
                if (!CHelper.Instance.CheckString(ui.Answer))
                {
                    MessageBox.Show(String.Format("The name {0} isn't a valid rock profile name!", ui.Answer),
                        "Name error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    // An invalid name leaves the material and the screen's dirty state unchanged.
                    return;
                }
                mi.Name = ui.Answer;
                // Refresh repaints the list box so the wrapper shows its new name.
                listBoxMaterials.Refresh();
                PrintMaterialProperties(mi.Material);
                // This is set after PrintMaterialProperties, because that method restores dirty to
                // false when it was false before the call.
                dirty = true;
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Removal needs confirmation; answering No leaves both lists and the dirty flag as
            // they were.
            MaterialInformation mp = (MaterialInformation)listBoxMaterials.Items[listBoxMaterials.SelectedIndex];
            String btext = String.Format("Do you want to remove the consumable {0}?\nThis will affect all simulation which uses this material!", mp.Name);
            DialogResult r = MessageBox.Show(btext,
                "Remove consumable",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Hand);
            if (r == DialogResult.Yes)
            {
                // The material is removed from the working list by reference and its wrapper from
                // the list box; the model only sees the removal when SaveData passes the list to
                // the callback.
                MaterialList.Remove(mp.Material);
                listBoxMaterials.Items.RemoveAt(listBoxMaterials.SelectedIndex);
                dirty = true;
            }
        }


        #endregion

        #region Watching changes and event in the user controls.
        /// <summary>
        /// Called by a user control when a value have been changed.
        /// </summary>
        protected override void ControlValueChanged()
        {
            // Through the property setter this also marks the whole screen dirty.
            CurrentMaterialDirty = true;
        }

        /// <summary>
        /// Called when the selected material in the list box have been changed.
        /// </summary>
        private void listBoxFaceProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ShowPropertyControls removes the current property control on every change, and a new
            // one is added below only when a different item is selected.
            bool show = (listBoxMaterials.SelectedIndex >= 0);
            ShowPropertyControls(show);

            if (listBoxMaterials.SelectedIndex >= 0)
            {
                if (listBoxMaterials.SelectedIndex != SelectedMaterialIndex)
                {
                    // If writing back the old material's values throws, the selection is set back
                    // to SelectedMaterialIndex, so the user stays on the material whose values
                    // failed. ShallSaveMaterial is false during that reset, so the save in the
                    // nested selection event does nothing, and the early return leaves
                    // SelectedMaterialIndex unchanged.
                    try
                    {
                        if (CurrentMaterialDirty)
                        {
                            SaveMaterial();
                        }
                    }
                    catch
                    {
                        ShallSaveMaterial = false;
                        listBoxMaterials.SelectedIndex = SelectedMaterialIndex;
                        ShallSaveMaterial = true;
                        return;
                    }
                    MaterialInfo mi = ((MaterialInformation)listBoxMaterials.Items[listBoxMaterials.SelectedIndex]).Material;
                    // CurrentMaterialDirty is false here after a successful save or when nothing
                    // was pending. It stays true only when ShallSaveMaterial made SaveMaterial
                    // skip, and in that case no new control is built.
                    if (!CurrentMaterialDirty)
                    {
                        PrintMaterialProperties(mi);
                    }
                }
            }
            // This is recorded after every change, including -1 when the selection is cleared, so
            // the next event can tell whether the selection really moved.
            SelectedMaterialIndex = listBoxMaterials.SelectedIndex;
            buttonRemove.Enabled = buttonRename.Enabled = show;
        }
        #endregion

        /// <summary>
        /// Draws one list entry with its name at the top-left corner of the item bounds. If the
        /// item can't be cast to MaterialInfo, or the index is -1 so the Items access throws, the
        /// catch draws the item's ToString text instead, or the form's Text when there is no item.
        /// </summary>
        private void listBoxMaterials_DrawItem(object sender, DrawItemEventArgs e)
        {
            Font boldFont = new Font(e.Font.FontFamily, e.Font.SizeInPoints, e.Font.Style | FontStyle.Bold);

            e.DrawBackground();
            e.DrawFocusRectangle();

            MaterialInfo mi;
            Rectangle rect = e.Bounds;
            // The brush uses the event's foreground colour, so selected and unselected entries
            // follow the colours the list box supplies.
            using (SolidBrush myBrush = new SolidBrush(e.ForeColor))
            {
                try
                {
                    mi = (MaterialInfo)listBoxMaterials.Items[e.Index];
                    e.Graphics.DrawString(mi.Name,
                        e.Font,
                        myBrush,
                        rect.Left,
                        rect.Top);
                }
                catch
                {
                    if (e.Index != -1)
                    {
                        e.Graphics.DrawString(listBoxMaterials.Items[e.Index].ToString(),
                            e.Font,
                            myBrush,
                            rect.Left,
                            rect.Top);
                    }
                    else
                    {
                        e.Graphics.DrawString(this.Text,
                            e.Font,
                            myBrush,
                            rect.Left,
                            rect.Top);
                    }
                }
            }
        }



        #region Design management
        /// <summary>
        /// Receives the edited working list when SaveData runs; the owner of the form decides how
        /// to store it.
        /// </summary>
        public delegate void SaveMaterialDelegate(MaterialList list);
        #endregion

        #endregion
        #region Constructing

        /// <summary>
        /// InitializeComponent has to run before Init and LoadData, because both set properties on
        /// the designer-created controls. A null callback fails the is-test and throws, so
        /// SaveMaterialCallback is set whenever SaveData runs.
        /// </summary>
        public MaterialForm(ModelDataHolder modelData, MaterialList list, SaveMaterialDelegate callback)
            : base(FormTypeEnum.Materials)
        {
            InitializeComponent();
            if (callback is SaveMaterialDelegate)
            {
                SaveMaterialCallback = callback;
            }
            else
            {
                throw new Exception("The save callback for the rock profile form cannot be null!");
            }
            Init();
            LoadData(modelData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion 

        #region Implementation
        #region Control management
        /// <summary>
        /// Initialize the elements in the form.
        /// </summary>
        private void Init()
        {
            // With the cement runtime feature the set of materials can't be changed: the New,
            // Remove and Rename buttons are hidden, and RunTime disables each property control
            // built later.
            if (CodeUtil.HasFeature(Feature.FeatureEnum.CementRuntime))
            {
                buttonNew.Visible = false;
                buttonRemove.Visible = false;
                buttonRename.Visible = false;
                RunTime = true;
            }

            this.formName = MineSim.MaterialForm_MainCaption_Text;
            // Set colours.
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;
            // Property captions.
            MaterialPropertiesCaption = MineSim.MaterialForm_PropertiesCaption_Text;
            // The screen starts with no property control and the info text showing until LoadData
            // selects an item.
            ShowPropertyControls(false);
        }

        public override void LoadData(ModelDataHolder modelData)
        {
            base.LoadData(modelData);
            if (ModelDataHolder.DefinedMaterials != null)
            {
                // The working list is whatever Cloner.Clone returns for the model's defined
                // materials. When none are defined, the list becomes null and the list box is
                // emptied.
                MaterialList = (MaterialList)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedMaterials);
                this.FillMaterialList(MaterialList);
            }
            else
            {
                MaterialList = null;
                this.listBoxMaterials.Items.Clear();
            }
            // Both flags are cleared after the list is filled and before the first item is
            // selected. PrintMaterialProperties keeps dirty false when it was false, so a fresh
            // load leaves the screen unchanged.
            CurrentMaterialDirty = false;
            this.dirty = false;
            if (listBoxMaterials.Items.Count > 0)
            {
                listBoxMaterials.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Verifies that the loaded form data is valid.
        /// </summary>
        /// <param name="Error">The error message if any.</param>
        /// <returns>True if the verification is ok.</returns>
        public override bool Verify(out String Error)
        {
            Error = "";
            try
            {
                // If writing back the open control throws, verification fails with Error left
                // empty; otherwise the result comes from base.Verify.
                if (CurrentMaterialDirty)
                {
                    SaveMaterial();
                }
            }
            catch
            {
                return false;
            }
            return base.Verify(out Error);
        }
        /// <summary>
        /// Save the data from the open.
        /// </summary>
        public override void SaveData()
        {
            // Pending panel edits are written first; MainForm saves a screen through SaveData alone.
            if (CurrentMaterialDirty)
            {
                SaveMaterial();
            }
            // base.SaveData runs before the callback. The callback gets the working list, which is
            // still null when no material was ever defined or created.
            base.SaveData();
            SaveMaterialCallback(MaterialList);
        }

        #endregion    

        #region Support methods

        /// <summary>
        /// Shows / hides the property control group box.
        /// </summary>
        /// <param name="show">true to show the group box, false to hide it.</param>
        private void ShowPropertyControls(bool show)
        {
            // With show false, the "Defined materials:" caption is hidden and the "No material
            // selected" text is shown; in both cases the current property control is taken out of
            // the group box.
            labelMateralCaption.Visible = show;
            groupBoxProperties.Controls.Remove(ShownControl);
            labelInfotext.Visible = !show;
        }


        /// <summary>
        /// Fill a list with material names from a material list collection.
        /// </summary>
        /// <param name="list">The list used when filling the list.</param>
        private void FillMaterialList(MaterialList list)
        {
            // Each MaterialInfo is wrapped in a MaterialInformation, which is what the list box
            // holds and what the button and selection handlers cast items back to. An empty list
            // gives an empty list box.
            this.listBoxMaterials.Items.Clear();
            MaterialInformation mpXH = null;
            for (int i = 0; i < list.Count; i++)
            {
                mpXH = new MaterialInformation(list[i]);
                this.listBoxMaterials.Items.Add(mpXH);
            }
        }

        /// <summary>
        /// Saves the open material data.
        /// </summary>
        private void SaveMaterial()
        {
            // ShallSaveMaterial is false only while the selection handler resets a failed
            // selection. If ShownControl.SaveData throws, the flags below stay as they were and
            // the exception reaches the caller, and the selection handler and Verify catch it.
            if (ShallSaveMaterial)
            {
                if (ShownControl != null)
                {
                    ShownControl.SaveData();
                }
                // The write-back counts as a change to the screen, so dirty is set while the
                // material flag is cleared.
                CurrentMaterialDirty = false;
                dirty = true;
            }
        }


        /// <summary>
        /// Loads in the material data to the controls
        /// </summary>
        /// <param name="material">Material to load the data from.</param>
        private void PrintMaterialProperties(MaterialInfo material)
        {
            // previousDirty lets the method undo any dirty marking raised while the new control is
            // created and added, so showing a material doesn't by itself mark a clean screen as
            // changed.
            bool previousDirty = dirty;
            if (MaterialControl != null)
            {
                groupBoxProperties.Controls.Remove(MaterialControl);
            }
            // From here on ShownControl and MaterialControl refer to the same control; the point
            // (2, 15) puts it just below the group box caption.
            ShownControl = MaterialControl = GetPropertyWindow(material);
            MaterialControl.Location = new System.Drawing.Point(2, 15);
            if (RunTime)
            {
                MaterialControl.Enabled = false;
            }
            groupBoxProperties.Controls.Add(MaterialControl);
            if (previousDirty == false)
            {
                dirty = false;
            }
        }

        /// <summary>
        /// Callback from the material properties control that some values have changed and the
        /// material should be saved.
        /// </summary>
        private void dirtyCallback()
        {
            ControlValueChanged();
        }


        /// <summary>
        /// Instatiate property control for current property type
        /// </summary>
        /// <param name="mi">The MaterialInfo object to display</param>
        /// <returns>A PropertyMaterialControl instance with the property values for mi</returns>
        private PropertyMaterialControl GetPropertyWindow(MaterialInfo mi)
        {
            // Create callback delegate.
            DirtyDelegate d = new DirtyDelegate(dirtyCallback);

            // Each typed branch casts mi to the matching subclass, so a Type value that doesn't
            // match the object's class makes the cast throw. Consumeable and any other type get
            // the base PropertyMaterialControl. Every control gets the dirtyCallback delegate and
            // the form's tooltip.
            switch (mi.Type)
            {
                case MaterialInfo.MaterialType.Drill:
                    return new PropertyDrillMaterial((MaterialDrillInfo)mi, d, this.toolTip);

                case MaterialInfo.MaterialType.Bolt:
                    return new PropertyBoltMaterialControl((MaterialBoltInfo)mi, d, this.toolTip);

                case MaterialInfo.MaterialType.Cement:
                    return new PropertyCementMaterialControl((MaterialCementInfo)mi, d, this.toolTip);

                case MaterialInfo.MaterialType.Consumeable:
                default:
                    return new PropertyMaterialControl(mi, d, this.toolTip);
            }
        }

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets if the current material have been changed.
        /// </summary>
        private bool CurrentMaterialDirty
        {
            get { return currentMaterialDirty; }
            set
            {
                // Only setting true touches the screen flag. Setting false leaves dirty as it is,
                // so a material that has been written back keeps the screen marked changed until
                // the owner saves.
                if (value == true)
                {
                    dirty = true;
                }
                currentMaterialDirty = value;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Holds the material information.
        /// </summary>
        private MaterialList MaterialList;

        /// <summary>
        /// The caption in the property window.
        /// </summary>
        private String MaterialPropertiesCaption = "";

        /// <summary>
        /// The current material is modified.
        /// </summary>
        private bool currentMaterialDirty;

        /// <summary>
        /// The property control which is showed for the file.
        /// </summary>
        private PropertyMaterialControl ShownControl = null;

        /// <summary>
        /// The property control which is showed for the current material.
        /// </summary>
        private PropertyMaterialControl MaterialControl = null;

        /// <summary>
        /// Holds the index in the material list of the last selected material.
        /// </summary>
        private int SelectedMaterialIndex = -1;

        /// <summary>
        /// Should the current material be saved when selection is about to change.
        /// </summary>
        private bool ShallSaveMaterial = true;

        /// <summary>
        /// The callback used when trying to save the properties.
        /// </summary>
        private SaveMaterialDelegate SaveMaterialCallback;
        #endregion

        #region Special design constructs

        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Label labelInfotext;
        private System.Windows.Forms.GroupBox groupBoxProperties;
        private ExtendedPanel.ExtendedPanel panelControls;
        private System.Windows.Forms.Label labelMateralCaption;
        private System.Windows.Forms.ListBox listBoxMaterials;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Lays out the list box, the New, Rename and Remove buttons, and the property group box
        /// inside panelControls. Rename and Remove start disabled and are enabled by the selection
        /// handler; only the selection change and the three button clicks are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            listBoxMaterials = new System.Windows.Forms.ListBox();
            groupBoxProperties = new System.Windows.Forms.GroupBox();
            labelInfotext = new System.Windows.Forms.Label();
            buttonNew = new System.Windows.Forms.Button();
            buttonRename = new System.Windows.Forms.Button();
            buttonRemove = new System.Windows.Forms.Button();
            labelMateralCaption = new System.Windows.Forms.Label();
            panelControls = new ExtendedPanel.ExtendedPanel();
            this.groupBoxProperties.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxMaterials
            // 
            this.listBoxMaterials.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxMaterials.Location = new System.Drawing.Point(80, 40);
            this.listBoxMaterials.Name = "listBoxMaterials";
            this.listBoxMaterials.Size = new System.Drawing.Size(120, 160);
            this.listBoxMaterials.TabIndex = 3;
            this.listBoxMaterials.SelectedIndexChanged += new System.EventHandler(this.listBoxFaceProfiles_SelectedIndexChanged);
            // 
            // groupBoxProperties
            // 
            this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxProperties.Controls.Add(this.labelInfotext);
            this.groupBoxProperties.Location = new System.Drawing.Point(208, 32);
            this.groupBoxProperties.Name = "groupBoxProperties";
            this.groupBoxProperties.Size = new System.Drawing.Size(312, 168);
            this.groupBoxProperties.TabIndex = 4;
            this.groupBoxProperties.TabStop = false;
            this.groupBoxProperties.Text = "Material properties";
            // 
            // labelInfotext
            // 
            this.labelInfotext.Location = new System.Drawing.Point(48, 16);
            this.labelInfotext.Name = "labelInfotext";
            this.labelInfotext.Size = new System.Drawing.Size(200, 64);
            this.labelInfotext.TabIndex = 2;
            this.labelInfotext.Text = "No material selected";
            this.labelInfotext.Visible = false;
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(8, 40);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 23);
            this.buttonNew.TabIndex = 0;
            this.buttonNew.Text = "New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonRename
            // 
            this.buttonRename.Enabled = false;
            this.buttonRename.Location = new System.Drawing.Point(8, 72);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(64, 23);
            this.buttonRename.TabIndex = 1;
            this.buttonRename.Text = "Rename...";
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(8, 104);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(64, 23);
            this.buttonRemove.TabIndex = 2;
            this.buttonRemove.Text = "Remove...";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelMateralCaption
            // 
            this.labelMateralCaption.Location = new System.Drawing.Point(80, 16);
            this.labelMateralCaption.Name = "labelMateralCaption";
            this.labelMateralCaption.Size = new System.Drawing.Size(100, 23);
            this.labelMateralCaption.TabIndex = 6;
            this.labelMateralCaption.Text = "Defined materials:";
            // 
            // panelControls
            // 
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.buttonRename);
            this.panelControls.Controls.Add(this.listBoxMaterials);
            this.panelControls.Controls.Add(this.buttonRemove);
            this.panelControls.Controls.Add(this.labelMateralCaption);
            this.panelControls.Controls.Add(this.groupBoxProperties);
            this.panelControls.Controls.Add(this.buttonNew);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(8, 8);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(528, 208);
            this.panelControls.TabIndex = 1;
            // 
            // MaterialForm
            // 
            this.Controls.Add(this.panelControls);
            this.Name = "MaterialForm";
            this.Size = new System.Drawing.Size(544, 224);
            this.groupBoxProperties.ResumeLayout(false);
            this.panelControls.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion    
    }
}
