/*
 * Lets the user edit face profiles (name, area, width, height, active flag and default) on working
 * copies of the model's lists, then hands the result back through a save callback. The constructor
 * clones the active list, and LoadData clones the defined profiles and fills the sorted
 * owner-drawn list box with one FaceProfileInfo per profile. Edits in the numeric boxes set
 * CurrentFaceDirty. SaveFaceProfile converts the box values to meters and writes them into the
 * profile at SelectedFaceIndex; it runs before the selection moves, before rename and add, and in
 * Verify. SaveData passes all profiles plus the active subset to the callback, or null for the
 * subset when every profile is active.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using SyvoLia;
using SyvoLia.Baseclasses;
using C1.Win.C1Input;
using SimDataStorage;
using SimCore;

namespace MineSimulator.Forms
{
  /// <summary>
  /// Summary description for FaceProfile.
  /// </summary>
  public class FaceProfileForm : SubScreenBase
  {
    // Fields.
    #region Fields
    public delegate void SaveFaceProfileDelegate(FaceProfileList list, FaceProfileList activeList);

    /// <summary> Contains a copy of all face profiles. </summary>
    private FaceProfileList FaceProfiles = null;
    /// <summary> Holds the face profiles which are active for the current simulation. </summary>
    private FaceProfileList ActiveFaceProfiles = null;

    /// <summary> Holds the caption for the face properties group box. </summary>
    private string FacePropertiesCaption = "";

    /// <summary> Holds the index of the currently selected face profile. </summary>
    private int SelectedFaceIndex = -1;
    /// <summary> Indicates that the values in the current face profile has changed. </summary>
    private bool currentFaceDirty = false;
    /// <summary> Is true if the current profile shall be saved. </summary>
    private bool ShallSaveFaceProfile = true;

    private C1NumericEdit textBoxWidth;
    private Label labelWidth;
    /// <summary>
    /// Sorted is true, so list box indexes don't match FaceProfiles indexes; the handlers reach
    /// each profile through the item's Face property instead.
    /// </summary>
    private MineSimulator.Dialog_boxes.OwnerDrawListBox listBoxFaceProfiles;
    private System.Windows.Forms.Label labelWidthInfo;
    private Button buttonSelectAll;
    private Button buttonClearSelection;
    private C1NumericEdit textBoxHeight;
    private Label labelHeight;

    /// <summary>
    /// Set once by the constructor, which rejects null, so SaveData can call it without a null
    /// check.
    /// </summary>
    private FaceProfileForm.SaveFaceProfileDelegate SaveFaceProfileCallback = null;
    private Button buttonNew;
    private Button buttonRemove;
    private Button buttonRename;
    private Label labelInfotext;
    private GroupBox groupBoxProperties;
    private Label labelFaceProfileNameCaption;
    private Label labelFaceProfileName;
    private Label labelFaceProfiles;
    private Label labelArea;
    private C1NumericEdit textBoxArea;
    
    private Button buttonUseAsDefault;
    private ExtendedPanel.ExtendedPanel panelControls;
    private System.ComponentModel.IContainer components;
    #endregion
    // Constructor and destructor.
    #region Constructor and destructor.
    public FaceProfileForm(ModelDataHolder modelData, FaceProfileForm.SaveFaceProfileDelegate callback)
      : base(FormTypeEnum.FaceProfiles)
    {
      // The controls must exist before Init and LoadData configure and fill them.
      this.InitializeComponent();

      // Callback initialization.
      if (callback == null)
      {
        throw new System.Exception("The save callback for the face profile form cannot be null!");
      }
      this.SaveFaceProfileCallback = callback;

      // Keep a copy of active face profiles since these will be manipulated on screen.
      if (modelData.ActiveFaceProfiles != null)
      {
        // When the model has no active list, this field stays null.
        this.ActiveFaceProfiles = SyvoLia.Baseclasses.Cloner.Clone(modelData.ActiveFaceProfiles) as FaceProfileList;
      }
      // ModelData must be set before Init, which reads unit strings from ModelData.Settings.
      this.ModelData = modelData;
      this.Init();
      this.LoadData(modelData);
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
    #endregion
    // Protected overridden methods.
    #region Protected overridden methods.
    /// <summary> Initializes the screen. </summary>
    private void Init()
    {
      // When HasFeature(10) reports true, adding, removing, renaming, choosing a default and the
      // active checkboxes are hidden, and area and width become read-only.
      if (CodeSupport.CodeUtil.HasFeature(10))
      {
        this.buttonNew.Visible = this.buttonRemove.Visible = this.buttonRename.Visible = false;
        this.textBoxArea.Enabled = this.textBoxWidth.Enabled = false;
        this.buttonUseAsDefault.Visible = false;
        this.listBoxFaceProfiles.ShowCheckboxes = false;
      }
      this.formName = MineSimulator.MineSim.FaceProfileForm_MainCaption_Text; 
      this.BackColor = DataStorage.Instance.BackgroundColor;
      this.panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;
      this.FacePropertiesCaption = MineSimulator.MineSim.FaceProfileForm_FacePropertiesCaption_Text;
      // The captions are format strings filled with unit text from the settings, so the labels
      // name the same units that PrintFaceProperties converts into.
      this.labelArea.Text = String.Format(MineSimulator.MineSim.FaceProfileForm_labelArea_Text, ModelData.Settings.AreaString);
      this.labelWidth.Text = String.Format(MineSimulator.MineSim.FaceProfileForm_labelWidth_Text, ModelData.Settings.SmallDistanceUnitString);
      // Editors start hidden and the "no selection" info text shows until a profile is selected.
      this.ShowPropertyControls(false);
    }
    #endregion
    // Public overridden methods.
    #region Public overridden methods.
    /// <summary>
    /// Loads ModelData into the FaceProfile form.
    /// </summary>
    /// <param name="modelData"></param>
    public override void LoadData(ModelDataHolder modelData)
    {
      // Must be called to enable the wait cursor.
      base.LoadData(modelData);

      // Prepare a working copy of defined face profiles.
      if (ModelDataHolder.DefinedFaceProfiles != null)
      {
        // Cloner provides the working copy; it reaches the model only through the save callback in
        // SaveData.
        this.FaceProfiles = SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedFaceProfiles) as FaceProfileList;
        this.FillFaceProfileList(FaceProfiles);
      }
      else
      {
        this.FaceProfiles = null;
        this.listBoxFaceProfiles.Items.Clear();
      }

      // Select the first item in the list.
      if (this.listBoxFaceProfiles.Items.Count > 0)
      {
        // Changing SelectedIndex from -1 to 0 raises SelectedIndexChanged, which shows the
        // editors, prints the first profile and stores its index.
        this.listBoxFaceProfiles.SelectedIndex = 0;
      }

      // Clears any pending-edit flag left by the steps above; the setter only takes effect while
      // EnableEvents is true.
      this.CurrentFaceDirty = false;
      // Make sure that the default face is first shown in bold.
      MineSimulator.Dialog_boxes.IListItem Item = null;
      // The item whose GUID equals UseAsDefaultGUID is drawn bold and all others plain;
      // buttonUseAsDefault_Click repeats the same loop.
      for (int i = 0; i < this.listBoxFaceProfiles.Items.Count; i++)
      {
        Item = (MineSimulator.Dialog_boxes.IListItem)this.listBoxFaceProfiles.Items[i];
        if (Item.GUID.Equals(this.FaceProfiles.UseAsDefaultGUID))
        {
          Item.Bold = true;
        }
        else
        {
          Item.Bold = false;
        }
      }

      // Loading is not a user change, so the form-level dirty flag is cleared last, after the
      // selection step may have set it.
      this.dirty = false;
    }

    /// <summary>
    /// Verifies the form's data.
    /// </summary>
    /// <param name="Error"></param>
    /// <returns></returns>
    public override bool Verify(out string Error)
    {
      Error = "";
      // A pending edit is written back before base verification. If SaveFaceProfile throws, Verify
      // returns false and Error stays empty.
      try
      {
        if (CurrentFaceDirty)
        {
          this.SaveFaceProfile();
        }
      }
      catch
      {
        return false;
      }

      return base.Verify(out Error);
    }

    /// <summary>
    /// Saves data from the form.
    /// </summary>
    public override void SaveData()
    {
      base.SaveData();
      // Without any defined profiles there is nothing to pass on.
      if (this.FaceProfiles == null)
      {
        return;
      }
      // Cloning the working list and removing inactive entries gives the subset the simulation
      // uses, without touching FaceProfiles itself.
      FaceProfileList ActiveProfiles = SyvoLia.Baseclasses.Cloner.Clone(this.FaceProfiles) as FaceProfileList;
      (ActiveProfiles as List<FaceProfile>).RemoveAll(fp => fp.Active == false);
      // Equal counts mean RemoveAll removed nothing. For example, 4 profiles with 1 inactive give
      // 3 against 4, so the 3-item list is passed; 4 against 4 passes null.
      if ((ActiveProfiles as List<FaceProfile>).Count == (this.FaceProfiles as List<FaceProfile>).Count)
      {
        // All face profiles are active, indicate this by nulling the saved profiles.
        ActiveProfiles = null;
      }

      // Save face profiles using the callback function.
      this.SaveFaceProfileCallback(this.FaceProfiles, ActiveProfiles);
    }
    #endregion
    // Methods.
    #region Methods
    private void ShowPropertyControls(bool show)
    {
      // Name, area and width editors toggle together, and the info label shows only while they are
      // hidden; height visibility is left to FaceProfileForm_Load.
      labelFaceProfileNameCaption.Visible = show;
      labelFaceProfileName.Visible = show;
      labelArea.Visible = show;
      this.textBoxArea.Visible = show;
      this.labelWidth.Visible = show;
      textBoxWidth.Visible = show;
      this.labelInfotext.Visible = !show;
    }

    /// <summary> Fills the list box with face profiles. </summary>
    private void FillFaceProfileList(FaceProfileList list)
    {
      // Rebuilds the items from scratch; with Sorted set, the list box orders them itself, not in
      // the order of list.
      this.listBoxFaceProfiles.Items.Clear();
      FaceProfileInfo ProfileInfo = null;
      for (int i = 0; i < list.Count; i++)
      {
        // SaveFaceProfile, rename and remove reach the profile through this item's Face property.
        ProfileInfo = new FaceProfileInfo(list[i]);
        this.listBoxFaceProfiles.Items.Add(ProfileInfo);
      }
    }

    /// <summary> Saves the current face to the FaceProfiles object. </summary>
    private void SaveFaceProfile()
    {
      // The flag is false only while the selection handler puts back the previous index after a
      // failed save; during that time this method does nothing.
      if (this.ShallSaveFaceProfile)
      {
        // Save area as m2.
        FaceProfile Face =
          (this.listBoxFaceProfiles.Items[this.SelectedFaceIndex] as FaceProfileInfo).Face;
        Face.Area = this.ModelData.Settings.ConvertToSquareMetersFromSmallArea(
          Convert.ToDouble(this.textBoxArea.Value));
        // Save width as m.
        Face.Width = this.ModelData.Settings.Convert2MetersFromSmallDistance(
          Convert.ToDouble(this.textBoxWidth.Value));
        Face.Height = this.ModelData.Settings.Convert2MetersFromSmallDistance(
          Convert.ToDouble(this.textBoxHeight.Value));

        // Records that the working list now differs from what was loaded; the flag is cleared only
        // while EnableEvents is true.
        this.CurrentFaceDirty = false;
        this.dirty = true;
      }
    }

    /// <summary> Prints the face's properties. </summary>
    private void PrintFaceProperties(SyvoLia.Baseclasses.FaceProfile face)
    {
      // Events are off while the boxes are filled, so the change handlers' writes to
      // CurrentFaceDirty are ignored and loading a profile doesn't count as an edit.
      this.EnableEvents = false;

      // FacePropertiesCaption is a format string, and the profile name fills its placeholder.
      this.groupBoxProperties.Text = String.Format(this.FacePropertiesCaption, face.Name);
      // Area in m2.
      this.textBoxArea.Value = this.ModelData.Settings.ConvertToSmallAreaFromSquareMeters(face.Area);
      this.labelFaceProfileName.Text = face.Name;
      // Width in m.
      this.textBoxWidth.Value = this.ModelData.Settings.Convert2SmallDistanceFromMeters(face.Width);
      this.textBoxHeight.Value = this.ModelData.Settings.Convert2SmallDistanceFromMeters(face.Height);

      // Later user edits must mark the profile dirty again.
      this.EnableEvents = true;
    }
    #endregion
    // Properties.
    #region Properties
    private bool CurrentFaceDirty
    {
      get { return this.currentFaceDirty; }
      set
      {
        // While EnableEvents is false, every assignment is ignored, clearing included. Setting
        // true also marks the whole form dirty; setting false leaves dirty unchanged.
        if (this.EnableEvents)
        {
          if (value == true)
          {
            this.dirty = true;
          }

          this.currentFaceDirty = value;
        }
      }
    }
    #endregion
    #region Eventhandlers.
#pragma warning disable 168
    private void listBoxFaceProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // A SelectedIndex of -1 means nothing is selected, so the editors are hidden and the buttons
      // disabled.
      bool Found = (this.listBoxFaceProfiles.SelectedIndex >= 0);

      // Enable controls which cannot work without an existing face profile.
      this.buttonUseAsDefault.Enabled = Found;

      this.ShowPropertyControls(Found);

      // Only a move to a different index saves and reprints. Re-selecting the current index,
      // including the restore below, skips this block.
      if ((this.listBoxFaceProfiles.SelectedIndex >= 0) &&
        (this.listBoxFaceProfiles.SelectedIndex != this.SelectedFaceIndex))
      {
        // Save face profile before switching to another face object and store index.
        try
        {
          if (this.CurrentFaceDirty)
          {
            this.SaveFaceProfile();
          }
        }
        catch
        {
          // Indicate that the profile properties controls hasn't been updated and that the
          // current profile shouldn't be saved.
          this.ShallSaveFaceProfile = false;
          // Restore and take action without saving.
          this.listBoxFaceProfiles.SelectedIndex = this.SelectedFaceIndex;
          // Re-setting the index re-enters this handler; it sees SelectedIndex equal to
          // SelectedFaceIndex and skips the save. The flag is then restored for later saves.
          this.ShallSaveFaceProfile = true;
          // Returning before SelectedFaceIndex is updated keeps the user on the profile whose
          // values failed to save, with the entered values still in the boxes.
          return;
        }

        FaceProfile Face = (this.listBoxFaceProfiles.Items[this.listBoxFaceProfiles.SelectedIndex] as
          FaceProfileInfo).Face;
        // Printing only when nothing is pending keeps unsaved box contents from being overwritten.
        if (this.CurrentFaceDirty == false)
        {
          this.PrintFaceProperties(Face);
        }
      }
      // Updated on every event, -1 included, because SaveFaceProfile writes to the item at this
      // index and the next event compares against it.
      this.SelectedFaceIndex = this.listBoxFaceProfiles.SelectedIndex;

      // Enable remove and rename button only if there actually is a face profile selected.
      this.buttonRemove.Enabled = this.buttonRename.Enabled = Found;

    }

    /// <summary>
    /// Asks for a name until it passes CHelper.CheckString or the dialog is cancelled, then adds
    /// the profile to both the working list and the list box and selects it.
    /// </summary>
    private void buttonNew_Click(object sender, System.EventArgs e)
    {
      FaceProfile Face = new FaceProfile(new Guid());

      // Aks for name.
      bool Ok = true;
      DialogResult Result = DialogResult.Cancel;
      InputForm Form = new InputForm(Face.Name, "Enter a new name for the face profile.",
        "Face profile name", InputForm.InputModeEnum.Normal);

      // Only OK with an invalid name repeats the dialog; Cancel leaves the loop with Ok still
      // true, and nothing is added.
      do
      {
        Ok = true;
        Result = Form.ShowDialog(this);
        if ((Result == DialogResult.OK) && (!CHelper.Instance.CheckString(Form.Answer)))
        {
          System.Windows.Forms.MessageBox.Show(
            String.Format("The name {0} isn't a valid face profile name!", Form.Answer),
            "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          Ok = false;
        }
      }
      while(Ok == false);

      if (Result == DialogResult.OK)
      {
        Face.Name = Form.Answer;
        if (this.FaceProfiles == null)
        {
          // A form loaded with no defined profiles creates its working list on the first add, so
          // SaveData then has profiles to pass on.
          this.FaceProfiles = new FaceProfileList();
        }
        // EventsEnabled is static on FaceProfileList and is switched off only around the Add, in
        // the same way as Remove in buttonRemove_Click.
        FaceProfileList.EventsEnabled = false;
        FaceProfiles.Add(Face);
        FaceProfileList.EventsEnabled = true;
        FaceProfileInfo ProfileInfo = new FaceProfileInfo(Face);
        // Pending edits of the previous profile are saved first: under Mono, adding to the sorted
        // list raises SelectedIndexChanged with -1, which drops the previous profile's index.
        if (this.CurrentFaceDirty)
        {
          this.SaveFaceProfile();
        }
        // With Sorted set, Add returns the sorted position.
        int Index = this.listBoxFaceProfiles.Items.Add(ProfileInfo);
        // Selecting the new item runs SelectedIndexChanged, which prints its values and stores its
        // index.
        this.listBoxFaceProfiles.SelectedIndex = Index;

        this.dirty = true;
      }
    }

    private void buttonRename_Click(object sender, System.EventArgs e)
    {
      // Relies on a selection; the selection handler enables this button only when SelectedIndex
      // is at least 0.
      FaceProfileInfo Face = (FaceProfileInfo)
        this.listBoxFaceProfiles.Items[this.listBoxFaceProfiles.SelectedIndex];
      // Pending edits are saved first, because PrintFaceProperties below reloads the boxes from
      // the profile and would discard them.
      if (this.CurrentFaceDirty)
      {
        this.SaveFaceProfile();
      }
      InputForm Form = new InputForm(Face.Name, "Enter a new name for the face profile.",
        "Face profile name", InputForm.InputModeEnum.Normal);
      if (Form.ShowDialog(this) == DialogResult.OK)
      {
        // An invalid name ends the rename after the warning; unlike buttonNew_Click, the dialog is
        // not shown again.
        if (!CHelper.Instance.CheckString(Form.Answer))
        {
          System.Windows.Forms.MessageBox.Show(
            String.Format("The name {0} isn't a valid face profile name!", Form.Answer),
            "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
        Face.Name = Form.Answer;
        // Refresh repaints the owner-drawn items so the new name shows; it does not re-sort them.
        this.listBoxFaceProfiles.Refresh();

        // Reprinting updates the group box caption and the name label to the new name.
        this.PrintFaceProperties(Face.Face);

        this.dirty = true;
      }
    }

    private void buttonRemove_Click(object sender, System.EventArgs e)
    {
      FaceProfileInfo Face = (FaceProfileInfo)
        this.listBoxFaceProfiles.Items[this.listBoxFaceProfiles.SelectedIndex];

      string Message = String.Format(
        "Do you want to remove the face profile {0}?\nThis will affect all simulation which uses this face profile!",
        Face.Name);

      if (MessageBox.Show(Message, "Remove face profile",
        MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == DialogResult.Yes)
      {
        // Remove the face profile.
        FaceProfileList.EventsEnabled = false;
        // Once out of the working list, the profile is no longer passed on by SaveData.
        FaceProfiles.Remove(Face.Face);
        FaceProfileList.EventsEnabled = true;
        // Pending edits belonged to the removed profile.
        this.CurrentFaceDirty = false;
        // Remove the profile from the list, and also the checkbox.
        this.listBoxFaceProfiles.Items.RemoveAt(this.listBoxFaceProfiles.SelectedIndex);
        // Each item's chActive checkbox is hosted in the list box's Controls and has to be removed
        // separately from the item.
        this.listBoxFaceProfiles.Controls.Remove(Face.chActive);

        this.dirty = true;
      }
    }

    /// <summary>
    /// Shared by area and height (TextChanged) and width (ValueChanged); any edit marks the
    /// selected profile as pending, and the setter ignores it while printing.
    /// </summary>
    private void textBoxArea_TextChanged(object sender, System.EventArgs e)
    {
      this.CurrentFaceDirty = true;
    }

    private void buttonUseAsDefault_Click(object sender, System.EventArgs e)
    {

      FaceProfileInfo FaceProfile = null;

      FaceProfile = (FaceProfileInfo)this.listBoxFaceProfiles.Items[
        this.listBoxFaceProfiles.SelectedIndex];
      // Dirty test.
      if (this.FaceProfiles.UseAsDefaultGUID.Equals(FaceProfile.Face.GUID) == false)
      {
        this.dirty = true;
      }

      this.FaceProfiles.UseAsDefaultGUID = FaceProfile.Face.GUID;

      // Set bold property on the default face profile so that user easily see the default one.
      MineSimulator.Dialog_boxes.IListItem Item = null;
      for (int i = 0; i < this.listBoxFaceProfiles.Items.Count; i++)
      {
        Item = (MineSimulator.Dialog_boxes.IListItem)this.listBoxFaceProfiles.Items[i];
        if (Item.GUID.Equals(this.FaceProfiles.UseAsDefaultGUID))
        {
          Item.Bold = true;
        }
        else
        {
          Item.Bold = false;
        }
      }

      // A repaint is needed for the new bold flags to show.
      this.listBoxFaceProfiles.Invalidate();

    }

    private void ownerDrawListBox1_CheckedChangedEvent(object sender, System.EventArgs e)
    {
      // A checkbox toggle counts as an edit: it marks the form dirty and makes the next selection
      // change or Verify write the boxes back.
      this.CurrentFaceDirty = true;
    }

    private void buttonClearSelection_Click(object sender, System.EventArgs e)
    {
      MineSimulator.Dialog_boxes.IListItem Item = null;
      // Setting SelectedFaceIndex to Current before re-selecting makes the restore look like no
      // change, so the handler skips saving and reprinting.
      int Current = listBoxFaceProfiles.SelectedIndex;
      for (int i = 0; i < this.listBoxFaceProfiles.Items.Count; i++)
      {
        Item = (MineSimulator.Dialog_boxes.IListItem)listBoxFaceProfiles.Items[i];

        Item.Active = false;
        listBoxFaceProfiles.SetSelected(i, false);
      }
      this.SelectedFaceIndex = Current;
      listBoxFaceProfiles.SelectedIndex = Current;

      this.listBoxFaceProfiles.Invalidate();
      this.dirty = true;

    }

    private void listBoxFaceProfiles_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Space flips the Active flag of the selected item, and the same index is assigned back to
      // keep the selection in place.
      if (e.KeyCode == System.Windows.Forms.Keys.Space)
      {
        if (this.listBoxFaceProfiles.SelectedIndex >= 0)
        {
          int Index = listBoxFaceProfiles.SelectedIndex;
          MineSimulator.Dialog_boxes.IListItem Item = (MineSimulator.Dialog_boxes.IListItem)
            listBoxFaceProfiles.Items[Index];
          bool Active = Item.Active;
          Item.Active = !Active;
          listBoxFaceProfiles.SelectedIndex = Index;
          listBoxFaceProfiles.Invalidate();
        }
        e.Handled = true;
        this.dirty = true;
      }
    }

    private void buttonSelectAll_Click(object sender, System.EventArgs e)
    {
      MineSimulator.Dialog_boxes.IListItem Item = null;
      // After marking and selecting every item, the index that was current before the loop is
      // selected again.
      int Current = listBoxFaceProfiles.SelectedIndex;
      for (int i = 0; i < this.listBoxFaceProfiles.Items.Count; i++)
      {
        Item = (MineSimulator.Dialog_boxes.IListItem)listBoxFaceProfiles.Items[i];

        Item.Active = true;
        listBoxFaceProfiles.SetSelected(i, true);
      }
      listBoxFaceProfiles.SelectedIndex = Current;

      this.listBoxFaceProfiles.Invalidate();
      this.dirty = true;
    }
    #endregion
    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.buttonUseAsDefault = new System.Windows.Forms.Button();
      this.groupBoxProperties = new System.Windows.Forms.GroupBox();
      this.textBoxHeight = new C1.Win.C1Input.C1NumericEdit();
      this.labelHeight = new System.Windows.Forms.Label();
      this.labelWidthInfo = new System.Windows.Forms.Label();
      this.textBoxWidth = new C1.Win.C1Input.C1NumericEdit();
      this.labelWidth = new System.Windows.Forms.Label();
      this.textBoxArea = new C1.Win.C1Input.C1NumericEdit();
      this.labelFaceProfileNameCaption = new System.Windows.Forms.Label();
      this.labelInfotext = new System.Windows.Forms.Label();
      this.labelFaceProfileName = new System.Windows.Forms.Label();
      this.labelArea = new System.Windows.Forms.Label();
      this.buttonNew = new System.Windows.Forms.Button();
      this.buttonRename = new System.Windows.Forms.Button();
      this.buttonRemove = new System.Windows.Forms.Button();
      this.labelFaceProfiles = new System.Windows.Forms.Label();
      this.panelControls = new ExtendedPanel.ExtendedPanel();
      this.buttonSelectAll = new System.Windows.Forms.Button();
      this.buttonClearSelection = new System.Windows.Forms.Button();
      this.listBoxFaceProfiles = new MineSimulator.Dialog_boxes.OwnerDrawListBox();
      this.groupBoxProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxHeight)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxWidth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxArea)).BeginInit();
      this.panelControls.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonUseAsDefault
      // 
      this.buttonUseAsDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonUseAsDefault.BackColor = System.Drawing.Color.Transparent;
      this.buttonUseAsDefault.Enabled = false;
      this.buttonUseAsDefault.Location = new System.Drawing.Point(88, 214);
      this.buttonUseAsDefault.Name = "buttonUseAsDefault";
      this.buttonUseAsDefault.Size = new System.Drawing.Size(120, 23);
      this.buttonUseAsDefault.TabIndex = 4;
      this.buttonUseAsDefault.Text = "Use as default";
      this.buttonUseAsDefault.UseVisualStyleBackColor = false;
      this.buttonUseAsDefault.Click += new System.EventHandler(this.buttonUseAsDefault_Click);
      // 
      // groupBoxProperties
      // 
      this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxProperties.Controls.Add(this.textBoxHeight);
      this.groupBoxProperties.Controls.Add(this.labelHeight);
      this.groupBoxProperties.Controls.Add(this.labelWidthInfo);
      this.groupBoxProperties.Controls.Add(this.textBoxWidth);
      this.groupBoxProperties.Controls.Add(this.labelWidth);
      this.groupBoxProperties.Controls.Add(this.textBoxArea);
      this.groupBoxProperties.Controls.Add(this.labelFaceProfileNameCaption);
      this.groupBoxProperties.Controls.Add(this.labelInfotext);
      this.groupBoxProperties.Controls.Add(this.labelFaceProfileName);
      this.groupBoxProperties.Controls.Add(this.labelArea);
      this.groupBoxProperties.Location = new System.Drawing.Point(295, 16);
      this.groupBoxProperties.Name = "groupBoxProperties";
      this.groupBoxProperties.Size = new System.Drawing.Size(304, 194);
      this.groupBoxProperties.TabIndex = 4;
      this.groupBoxProperties.TabStop = false;
      this.groupBoxProperties.Text = "Face profile properties";
      // 
      // textBoxHeight
      // 
      this.textBoxHeight.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(((((C1.Win.C1Input.FormatInfoInheritFlags.NullText | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) 
            | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) 
            | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd) 
            | C1.Win.C1Input.FormatInfoInheritFlags.CalendarType)));
      this.textBoxHeight.Location = new System.Drawing.Point(112, 95);
      this.textBoxHeight.Name = "textBoxHeight";
      this.textBoxHeight.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, false, true)});
      this.textBoxHeight.Size = new System.Drawing.Size(72, 20);
      this.textBoxHeight.TabIndex = 4;
      this.textBoxHeight.Tag = null;
      this.textBoxHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.textBoxHeight.Visible = false;
      this.textBoxHeight.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
      this.textBoxHeight.TextChanged += new System.EventHandler(this.textBoxArea_TextChanged);
      // 
      // labelHeight
      // 
      this.labelHeight.Location = new System.Drawing.Point(16, 98);
      this.labelHeight.Name = "labelHeight";
      this.labelHeight.Size = new System.Drawing.Size(100, 16);
      this.labelHeight.TabIndex = 5;
      this.labelHeight.Text = "Height (m):";
      this.labelHeight.Visible = false;
      // 
      // labelWidthInfo
      // 
      this.labelWidthInfo.Location = new System.Drawing.Point(16, 128);
      this.labelWidthInfo.Name = "labelWidthInfo";
      this.labelWidthInfo.Size = new System.Drawing.Size(282, 58);
      this.labelWidthInfo.TabIndex = 3;
      this.labelWidthInfo.Text = "The width affects the number of development meters in intersections. To enable width" +
          " calculations in development, click enable development width in the toolbar.";
      // 
      // textBoxWidth
      // 
      this.textBoxWidth.Location = new System.Drawing.Point(112, 69);
      this.textBoxWidth.Name = "textBoxWidth";
      this.textBoxWidth.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        0,
                        0,
                        0,
                        0}), null, false, true)});
      this.textBoxWidth.Size = new System.Drawing.Size(72, 20);
      this.textBoxWidth.TabIndex = 1;
      this.textBoxWidth.Tag = null;
      this.textBoxWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.textBoxWidth.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
      this.textBoxWidth.ValueChanged += new System.EventHandler(this.textBoxArea_TextChanged);
      // 
      // labelWidth
      // 
      this.labelWidth.Location = new System.Drawing.Point(16, 72);
      this.labelWidth.Name = "labelWidth";
      this.labelWidth.Size = new System.Drawing.Size(100, 16);
      this.labelWidth.TabIndex = 2;
      this.labelWidth.Text = "Width (m):";
      // 
      // textBoxArea
      // 
      this.textBoxArea.DataType = typeof(double);
      this.textBoxArea.Location = new System.Drawing.Point(112, 43);
      this.textBoxArea.Name = "textBoxArea";
      this.textBoxArea.Size = new System.Drawing.Size(72, 20);
      this.textBoxArea.TabIndex = 0;
      this.textBoxArea.Tag = null;
      this.textBoxArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.textBoxArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
      this.textBoxArea.TextChanged += new System.EventHandler(this.textBoxArea_TextChanged);
      // 
      // labelFaceProfileNameCaption
      // 
      this.labelFaceProfileNameCaption.Location = new System.Drawing.Point(16, 24);
      this.labelFaceProfileNameCaption.Name = "labelFaceProfileNameCaption";
      this.labelFaceProfileNameCaption.Size = new System.Drawing.Size(88, 16);
      this.labelFaceProfileNameCaption.TabIndex = 2;
      this.labelFaceProfileNameCaption.Text = "Name:";
      // 
      // labelInfotext
      // 
      this.labelInfotext.Location = new System.Drawing.Point(56, 16);
      this.labelInfotext.Name = "labelInfotext";
      this.labelInfotext.Size = new System.Drawing.Size(200, 64);
      this.labelInfotext.TabIndex = 2;
      this.labelInfotext.Text = "No face profile selected";
      this.labelInfotext.Visible = false;
      // 
      // labelFaceProfileName
      // 
      this.labelFaceProfileName.Location = new System.Drawing.Point(112, 24);
      this.labelFaceProfileName.Name = "labelFaceProfileName";
      this.labelFaceProfileName.Size = new System.Drawing.Size(100, 16);
      this.labelFaceProfileName.TabIndex = 2;
      this.labelFaceProfileName.Text = "Face profile name";
      // 
      // labelArea
      // 
      this.labelArea.Location = new System.Drawing.Point(16, 48);
      this.labelArea.Name = "labelArea";
      this.labelArea.Size = new System.Drawing.Size(100, 16);
      this.labelArea.TabIndex = 2;
      this.labelArea.Text = "Area (m2):";
      // 
      // buttonNew
      // 
      this.buttonNew.BackColor = System.Drawing.Color.Transparent;
      this.buttonNew.Location = new System.Drawing.Point(16, 24);
      this.buttonNew.Name = "buttonNew";
      this.buttonNew.Size = new System.Drawing.Size(64, 23);
      this.buttonNew.TabIndex = 0;
      this.buttonNew.Text = "New";
      this.buttonNew.UseVisualStyleBackColor = false;
      this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
      // 
      // buttonRename
      // 
      this.buttonRename.BackColor = System.Drawing.Color.Transparent;
      this.buttonRename.Enabled = false;
      this.buttonRename.Location = new System.Drawing.Point(16, 56);
      this.buttonRename.Name = "buttonRename";
      this.buttonRename.Size = new System.Drawing.Size(64, 23);
      this.buttonRename.TabIndex = 1;
      this.buttonRename.Text = "Rename...";
      this.buttonRename.UseVisualStyleBackColor = false;
      this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
      // 
      // buttonRemove
      // 
      this.buttonRemove.BackColor = System.Drawing.Color.Transparent;
      this.buttonRemove.Enabled = false;
      this.buttonRemove.Location = new System.Drawing.Point(16, 88);
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.Size = new System.Drawing.Size(64, 23);
      this.buttonRemove.TabIndex = 2;
      this.buttonRemove.Text = "Remove...";
      this.buttonRemove.UseVisualStyleBackColor = false;
      this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
      // 
      // labelFaceProfiles
      // 
      this.labelFaceProfiles.Location = new System.Drawing.Point(88, 8);
      this.labelFaceProfiles.Name = "labelFaceProfiles";
      this.labelFaceProfiles.Size = new System.Drawing.Size(100, 16);
      this.labelFaceProfiles.TabIndex = 2;
      this.labelFaceProfiles.Text = "Face profiles";
      // 
      // panelControls
      // 
      this.panelControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panelControls.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(255)))));
      this.panelControls.BorderColor = System.Drawing.Color.Gray;
      this.panelControls.CaptionColorOne = System.Drawing.Color.White;
      this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
      this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
      this.panelControls.Controls.Add(this.buttonSelectAll);
      this.panelControls.Controls.Add(this.buttonClearSelection);
      this.panelControls.Controls.Add(this.listBoxFaceProfiles);
      this.panelControls.Controls.Add(this.buttonNew);
      this.panelControls.Controls.Add(this.buttonRename);
      this.panelControls.Controls.Add(this.buttonUseAsDefault);
      this.panelControls.Controls.Add(this.buttonRemove);
      this.panelControls.Controls.Add(this.groupBoxProperties);
      this.panelControls.Controls.Add(this.labelFaceProfiles);
      this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
      this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
      this.panelControls.Location = new System.Drawing.Point(8, 8);
      this.panelControls.Name = "panelControls";
      this.panelControls.ShowCaption = false;
      this.panelControls.Size = new System.Drawing.Size(607, 250);
      this.panelControls.TabIndex = 1;
      // 
      // buttonSelectAll
      // 
      this.buttonSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonSelectAll.BackColor = System.Drawing.Color.Transparent;
      this.buttonSelectAll.Location = new System.Drawing.Point(18, 155);
      this.buttonSelectAll.Name = "buttonSelectAll";
      this.buttonSelectAll.Size = new System.Drawing.Size(64, 23);
      this.buttonSelectAll.TabIndex = 5;
      this.buttonSelectAll.Text = "Select all";
      this.buttonSelectAll.UseVisualStyleBackColor = false;
      this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
      // 
      // buttonClearSelection
      // 
      this.buttonClearSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonClearSelection.BackColor = System.Drawing.Color.Transparent;
      this.buttonClearSelection.Location = new System.Drawing.Point(18, 187);
      this.buttonClearSelection.Name = "buttonClearSelection";
      this.buttonClearSelection.Size = new System.Drawing.Size(64, 23);
      this.buttonClearSelection.TabIndex = 6;
      this.buttonClearSelection.Text = "Clear";
      this.buttonClearSelection.UseVisualStyleBackColor = false;
      this.buttonClearSelection.Click += new System.EventHandler(this.buttonClearSelection_Click);
      // 
      // listBoxFaceProfiles
      // 
      this.listBoxFaceProfiles.AllowCheckChange = true;
      this.listBoxFaceProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.listBoxFaceProfiles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.listBoxFaceProfiles.Location = new System.Drawing.Point(88, 24);
      this.listBoxFaceProfiles.Name = "listBoxFaceProfiles";
      this.listBoxFaceProfiles.ShowCheckboxes = true;
      this.listBoxFaceProfiles.Size = new System.Drawing.Size(199, 186);
      this.listBoxFaceProfiles.Sorted = true;
      this.listBoxFaceProfiles.TabIndex = 3;
      this.listBoxFaceProfiles.CheckedChangedEvent += new MineSimulator.Dialog_boxes.OwnerDrawListBox.EventDelegate(this.ownerDrawListBox1_CheckedChangedEvent);
      this.listBoxFaceProfiles.SelectedIndexChanged += new System.EventHandler(this.listBoxFaceProfiles_SelectedIndexChanged);
      this.listBoxFaceProfiles.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listBoxFaceProfiles_KeyUp);
      // 
      // FaceProfileForm
      // 
      this.Controls.Add(this.panelControls);
      this.Name = "FaceProfileForm";
      this.Size = new System.Drawing.Size(623, 266);
      this.Load += new System.EventHandler(this.FaceProfileForm_Load);
      this.groupBoxProperties.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.textBoxHeight)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxWidth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxArea)).EndInit();
      this.panelControls.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private void FaceProfileForm_Load(object sender, EventArgs e)
    {
      // Height editing appears only when HasFeature(23) is true; ShowPropertyControls never
      // changes the height controls, so this stays fixed for the form's life.
      if (CodeSupport.CodeUtil.HasFeature(23))
      {
        this.labelHeight.Visible = this.textBoxHeight.Visible = true;
      }
    }
  }
#pragma warning restore 168
}
