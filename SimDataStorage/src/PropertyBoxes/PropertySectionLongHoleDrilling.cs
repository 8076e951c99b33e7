/*
 * Edits the shared properties of one or more long-hole drilling sections in a modal dialog. The
 * constructor fills the combo boxes from the global DataStorage definitions, then loads values
 * from the sections and shades any control whose value differs from the first section. Every edit
 * goes through ControlValueChanged, which sets that control's Tag and the dirty flag. LoadData
 * ends by clearing all tags, so only later user edits stay tagged. On OK, or on Yes in the cancel
 * prompt, SaveData writes only the tagged fields into every section and then invokes the dirty
 * callback. An optional side panel lists the activities of the selected cycle and opens an editor
 * for a single activity.
 */
using System;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// The form keeps no separate model. SaveData writes straight into the section objects held in
	/// SectionList, so the caller sees changes as soon as a save succeeds.
	/// </summary>
	public class PropertySectionLongHoleDrilling : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by LoadData to the caller's array. Index 0 is the reference section for comparisons,
		/// for the starting colour and for the clone made in SaveData.
		/// </summary>
		public GraphicSection[] SectionList;
		/// <summary>
		/// Background used to mark controls whose value differs between the selected sections.
		/// </summary>
		public System.Drawing.Color ColorDifferent=System.Drawing.Color.LightSkyBlue;
		/// <summary>
		/// Set by ControlValueChanged and ChangeColor, and cleared at the end of LoadData. It is
		/// read through Dirty and by buttonCancel_Click to decide whether to prompt.
		/// </summary>
		private bool m_Dirty;
		private System.Windows.Forms.Label label2;
		private ExtendedPanel.ExtendedPanel panelActivityCycle;
        private ExtendedPanel.ExtendedPanel panelInfo;
        private Button buttonColor;
        /// <summary>
        /// May be null. SaveData calls it only after a successful save that follows at least one
        /// change.
        /// </summary>
        DirtyDelegate DirtyCallback;
        private GroupBox groupBoxDrillParameters;
        private Label labelBurden;
        private C1.Win.C1Input.C1NumericEdit textBoxBurden;
        private Label labelDrillPattern;
        private ComboBox comboBoxDrillPattern;
        private Label labelDrillBit;
        private ComboBox comboBoxDrillBit;
        /// <summary>
        /// Starts as the first section's colour and is replaced by each confirmed colour choice. It
        /// reaches the sections only when buttonColor carries a Tag.
        /// </summary>
        private System.Drawing.Color SectionColor;

		/// <summary>
		/// Expects a non-empty array whose items are AdvancedGraphicSection with
		/// GraphicAdvancedLongHoleActivity long-hole properties; the casts in LoadData and SaveData
		/// throw otherwise.
		/// </summary>
		public PropertySectionLongHoleDrilling(GraphicSection[] gsList, DirtyDelegate dirtyCallback)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Runs after InitializeComponent because it overwrites the designer's label text and
            // colours.
            Init();

            DirtyCallback = dirtyCallback;

			// Runs once with the checkbox unchecked, so the form starts with the activity cycle
			// panel hidden and the client width reduced by 5 plus the panel width (538 - 5 - 216 =
			// 317).
			this.checkBoxShowActivityCycle_CheckedChanged(null, null);
            // Lists must be filled before LoadData, because LoadData selects entries by index in
            // these combo boxes.
            LoadLists(gsList);
            // LoadData must come last. Its final ResetTAG and dirty reset discard any change
            // events raised while the lists and values were being filled.
            LoadData(gsList);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Standard Windows Forms dispose pattern. Designer components are released only on
			// explicit dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #region Implementation 
        /// <summary>
        /// Reads only global settings from the DataStorage singleton, so it does not depend on the
        /// sections being edited.
        /// </summary>
        private void Init()
        {
            // Replaces the designer text "Burden (m):" with a label that uses the configured small
            // distance unit.
            this.labelBurden.Text = string.Format(DataStorageResource.Label_Burden_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
            
            // The form background and the two panel frames use different colours from the same
            // settings object.
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelActivityCycle.BackColor = DataStorage.Instance.FrameBackgroundColor;
            this.panelInfo.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Without a dialog icon the form keeps its default icon.
            if (DataStorage.DialogIcon != null)
                this.Icon = DataStorage.DialogIcon;
        }
        /// <summary>
        /// Cargar todos los valores desde las secciones
        /// </summary>
        private void LoadData(GraphicSection[] sections)
        {
            // The array itself is stored, not a copy, so the form and the caller share the same
            // section objects.
            this.SectionList = sections;
            // Stays null for the whole first pass. Each check below then takes its else branch and
            // loads the first section's own value.
            AdvancedGraphicSection initSection = null;
            AdvancedGraphicSection section = null;

            // GetColour on the section graphics returns a float array, which ViewPanel.GetColour
            // turns into a Color for the button icon and for SectionColor.
            this.SectionColor = PelviNor.ViewPanel.GetColour(
                ((PelviNor.SectionGraphics)(sections[0].GetDrawingGraphics())).GetColour());
            // Example with three sections named "A", "A" and "B": pass 0 shows "A", pass 1 matches
            // and keeps "A", pass 2 differs, so the name box turns LightSkyBlue while still
            // showing "A".
            for (int index = 0; index < sections.Length; index++)
            {
                section = (AdvancedGraphicSection)sections[index];
                if(index==0)
                {
                    // The icon is drawn once, from the first section's colour. Colour differences
                    // between sections are not shaded.
                    this.DrawButtonIcon(this.buttonColor, this.SectionColor);
                    
                }
                // The first section fills each control. A later section that differs only colours
                // the control with ColorDifferent and leaves the first section's value shown.
                if (initSection != null && initSection.description != section.description)
                    this.textBoxName.BackColor = this.ColorDifferent;
                else
                    this.textBoxName.Text = section.description;
                // Area is compared with the first section by value. The numeric edit keeps the
                // first value whenever a later section differs.
                if (initSection != null && initSection.Area != section.Area)
                    this.textBoxMineArea.BackColor = this.ColorDifferent;
                else
                    this.textBoxMineArea.Value = section.Area;

                // Rock profiles are compared by GUID. Only the first section's profile is ever
                // looked up and selected.
                if (initSection != null && initSection.RockPropertyGUID.Equals(section.RockPropertyGUID) == false)
                    comboBoxRockProfile.BackColor = ColorDifferent;
                else
                {
                    // FindProfile returns null when no defined profile has this GUID. The "None"
                    // entry at index 0 is then selected.
                    GraphicRockProfile rockprofile = DataStorage.Instance.DefinedRockProfiles.FindProfile(section.RockPropertyGUID);
                    if(rockprofile == null)
                        comboBoxRockProfile.SelectedIndex = 0;
                    else
                    {
                        RockProfileInfo info = null;
                        int i = 0;
                        // Entries are matched by GUID, not by position, because LoadLists leaves
                        // out waste profiles, so list indices do not line up with
                        // DefinedRockProfiles.
                        for (; i < comboBoxRockProfile.Items.Count; i++)
                        {
                            info = (RockProfileInfo)comboBoxRockProfile.Items[i];
                            if (info.GUID.Equals(rockprofile.GUID) == true)
                            {
                                comboBoxRockProfile.SelectedIndex = i;
                                break;
                            }
                        }

                        // A profile that exists but is missing from the list (waste profiles are
                        // not listed) falls back to the "None" entry at index 0.
                        if (comboBoxRockProfile.SelectedIndex < 0)
                            comboBoxRockProfile.SelectedIndex = 0;
                    }
                }

                // Null-aware comparison. Two null cycles count as equal, one null and one set
                // count as different, otherwise cycles are compared by ID.
                if (initSection != null && (initSection.ActivityCycle == null || section.ActivityCycle == null
                    ? (object)initSection.ActivityCycle != (object)section.ActivityCycle
                    : initSection.ActivityCycle.ID != section.ActivityCycle.ID))
                    comboBoxActivityCycle.BackColor = ColorDifferent;
                else
                {
                    // Selecting an entry below fires comboBoxActivityCycle_SelectedIndexChanged,
                    // which fills the activity list box with that cycle. The tag it sets is
                    // cleared later by ResetTAG.
                    SyvoLia.Baseclasses.ActivityCycle activityCycle = section.ActivityCycle;
                    if (activityCycle == null)
                        comboBoxActivityCycle.SelectedIndex = 0;
                    else
                    {
                        ActivityCycleInfo aux = null;
                        int i = 0;
                        // The search stops at the first entry with a matching ID. When LoadLists
                        // has put the section's own cycle just before its "-Global" copy, the
                        // section's own entry is the one selected.
                        for (; i < comboBoxActivityCycle.Items.Count; i++)
                        {
                            aux = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
                            if (aux.ActivityCycleID == activityCycle.ID)
                            {
                                comboBoxActivityCycle.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }

                // Burden has no difference check, so after the loop it shows the last section's
                // value.
                this.textBoxBurden.Value = ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).Burden;

                // Drill pattern IDs are plain integers, with a negative value meaning none is set.
                if (initSection != null && ((GraphicAdvancedLongHoleActivity)initSection.LongHoleProperties).DrillPatternID != ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillPatternID)
                    this.comboBoxDrillPattern.BackColor = ColorDifferent;
                else
                {
                    int drillPattern = ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillPatternID;
                    // A negative ID leaves the combo box with no selection. The drill pattern and
                    // drill bit lists have no "None" entry.
                    if (drillPattern >= 0)
                    {
                        DrillPatternInfo info = null;
                        int i = 0;
                        // When no listed pattern has this ID, the combo box keeps whatever
                        // selection it already had.
                        for (; i < comboBoxDrillPattern.Items.Count; i++)
                        {
                            info = (DrillPatternInfo)comboBoxDrillPattern.Items[i];
                            if (info.DrillPatternID == drillPattern)
                            {
                                comboBoxDrillPattern.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }

                // Same scheme as the drill pattern, matching against the IDs of the listed bit
                // materials.
                if (initSection != null && ((GraphicAdvancedLongHoleActivity)initSection.LongHoleProperties).DrillbitID != ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillbitID)
                    this.comboBoxDrillBit.BackColor = ColorDifferent;
                else
                {
                    int drillBitID = ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillbitID;
                    if (drillBitID >= 0)
                    {
                        MaterialInformation info = null;
                        int i = 0;
                        for (; i < comboBoxDrillBit.Items.Count; i++)
                        {
                            info = (MaterialInformation)comboBoxDrillBit.Items[i];
                            if (info.ID == drillBitID)
                            {
                                comboBoxDrillBit.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }

                // initSection is set after the comparisons, so the first pass never compares and
                // always loads its own values.
                if(index==0)
                    initSection = section;
            }//Fin del For
            // Setting values above fires ControlValueChanged, which tags controls and sets
            // m_Dirty. Clearing both here means only edits made by the user count as changes.
            ResetTAG(this.Controls);
            // SaveData writes a field only when its control's Tag is non-null, so this step
            // decides what gets saved.
            m_Dirty = false;

        }

		/// <summary>
		/// Carga las listas de perfiles de roca, activityCycle, patrones y brocas
		/// </summary>
        private void LoadLists(GraphicSection[] sections)
        {
            // Only the first section's activity cycle is used to build the activity list.
            GraphicSection section = sections[0];
            // Rock Profile
            comboBoxRockProfile.Items.Clear();

            // One counter is reused by every loop in this method.
            int i;
            RockProfileInfo info = null;
            // Index 0 is always "None". LoadData and SaveData rely on it as the fallback rock
            // profile.
            info = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
            comboBoxRockProfile.Items.Add(info);
            // Example: defined profiles Ore1, Waste1 and Ore2 give the items None, Ore1 and Ore2,
            // so Ore2 sits at index 2 while it is at index 2 in the source only by chance. Later
            // entries shift further as more waste profiles are skipped.
            for (i = 0; i < DataStorage.Instance.DefinedRockProfiles.Count; i++)
            {
                // Waste rock profiles are never offered.
                if (DataStorage.Instance.DefinedRockProfiles[i].Rocktype !=
                    SyvoLia.Baseclasses.RockTypeEnum.Waste)
                {
                    info = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
                    comboBoxRockProfile.Items.Add(info);
                }
            }

            // Activity cycle
			comboBoxActivityCycle.Items.Clear();
			// Index 0 is a "None" entry with a null cycle. Choosing it saves a null ActivityCycle.
			comboBoxActivityCycle.Items.Add( new ActivityCycleInfo(null, DataStorageResource.General_NoneWord_Text) );

			// With no defined cycles, the activity list holds only the "None" entry.
			if (DataStorage.Instance.DefinedActivityCycles != null)
			{
                ActivityList[] foundACList;
                foundACList = DataStorage.Instance.DefinedActivityCycles.FindCycle(
                    SyvoLia.Baseclasses.ActivityTypeEnum.LongHoleDrilling, 1);

				// foundACList only gates the loop: when FindCycle returns null, no defined cycles
				// are listed.
				for (i=0; foundACList != null && i<DataStorage.Instance.DefinedActivityCycles.Count; i++)
				{
                    // Example: defined cycles with IDs 5 and 7, and a section cycle with ID 7,
                    // give the items None, entry for 5, the section's own cycle, and an entry for
                    // 7 labelled with "-Global". The list therefore grows by one for the matching
                    // cycle.
                    if (section.ActivityCycle != null &&
                        DataStorage.Instance.DefinedActivityCycles[i].ID == section.ActivityCycle.ID)
                    {
                        // The section's own cycle is listed under its own name, followed by a
                        // clone of the global definition labelled "<name>-Global", so either can
                        // be chosen.
                        comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(section.ActivityCycle, null));
                        comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), String.Format("{0}-Global", DataStorage.Instance.DefinedActivityCycles[i].Name)));
                        
                    }
                    else
                        comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), null));
				}
			}

            // Drill patterns
            comboBoxDrillPattern.Items.Clear();
            // Unlike the rock profile and activity cycle lists, this list has no "None" entry. An
            // empty definition set leaves the combo box empty.
            if (DataStorage.Instance.DefinedDrillPatterns != null)
            {
                for (i = 0; i < DataStorage.Instance.DefinedDrillPatterns.Count; i++)
                {
                    comboBoxDrillPattern.Items.Add(new DrillPatternInfo(DataStorage.Instance.DefinedDrillPatterns[i]));
                }
            }

            // Bits
            comboBoxDrillBit.Items.Clear();
            if (DataStorage.Instance.DefinedMaterials != null)
            {
                // Only materials of type Bit are offered as drill bits.
                GraphicMaterialInfo[] materialsFound =
                    DataStorage.Instance.DefinedMaterials.FindMaterial(
                    GraphicMaterialInfo.MaterialType.Bit);

                // A null result from FindMaterial leaves the drill bit list empty.
                if (materialsFound != null)
                {
                    for (i = 0; i < materialsFound.Length; i++)
                    {
                        comboBoxDrillBit.Items.Add(
                            new MaterialInformation(materialsFound[i]));
                    }
                }
            }
        }//Fin de la carga de las listas

		/// <summary>
		/// Muestra el activity cycle
		/// </summary>
		public void ShowActivityCycle(ActivityList list)
		{
			// Cleared first, so a null list, such as the "None" cycle, shows an empty box.
			listBoxActivities.Items.Clear();
			if (list != null)
			{
				// Items are added in cycle order. listBoxActivities_DoubleClick still finds an
				// activity in the cycle by reference, not by this position.
				for (int i=0; i<list.Count; i++)
				{
					listBoxActivities.Items.Add(new ActivityInfo(list[i]));
				}
			}
		}
		/// <summary>
		/// Salvar los datos
		/// </summary>
        private bool SaveData(out string error)
        {
            // Returns false with a message when the name is rejected or when any write throws, and
            // true otherwise.
            error = "";
            // The loop bound comes from this copy. The writes below go to the objects in
            // SectionList.
            AdvancedGraphicSection[] sections = new AdvancedGraphicSection[this.SectionList.Length];
            this.SectionList.CopyTo(sections, 0);
            AdvancedGraphicSection section = (AdvancedGraphicSection)this.SectionList[0].Clone();
            RockProfileInfo rockProfile = null;
            ActivityCycleInfo activity = null;

            DrillPatternInfo drillPattern = null;
            MaterialInformation drillBIt = null;

            string listUI = null;
            // The name is checked only when it was edited. A rejected name returns before any
            // section is touched.
            if (textBoxName.Tag != null)
            {
                if (SimCore.CHelper.Instance.CheckString(this.textBoxName.Text) == false)
                {
                    error = error + "Section name is invalid!\n";
                    return false;
                }
                listUI = this.textBoxName.Text;
            }
            // An exception part way through leaves the sections already processed written, and the
            // rest unchanged.
            try
            {
                for (int i = 0; i < sections.Length; i++)
                {
                    //recuperar la informacion actualizada
                    if (i == 0)
                        section = (AdvancedGraphicSection)this.SectionList[i].Clone();
                    else
                        section = (AdvancedGraphicSection)this.SectionList[i];

                    // Runs twice for each section. For the first section, pass 0 writes into a
                    // clone and pass 1 writes into the real section. Later sections are written
                    // twice in place.
                    for (int j = 0; j < 2; j++)
                    {
                        // From here on, pass 1 of the first section writes into the real object
                        // instead of the clone.
                        if(j==1 && i == 0)
                            section = (AdvancedGraphicSection)this.SectionList[i];                      
                        //a cada seccion la actualizamos
                        if (textBoxName.Tag != null)
                        {
                            // With more than one section, names are numbered from the second one
                            // on, e.g. "Stope", "Stope_1", "Stope_2".
                            if(i==0)
                                section.description = listUI;                                
                            else
                            section.description = String.Format("{0}_{1}", listUI,(i));                            
                        }
                        // The same colour goes to every section, converted back to the graphics'
                        // float form by ViewPanel.GetColour.
                        if (this.buttonColor.Tag != null)
                            ((PelviNor.SectionGraphics)section.GetDrawingGraphics()).SetColour(
                                PelviNor.ViewPanel.GetColour(this.SectionColor));
                        // Convert.ToInt32 rounds to the nearest integer with halves going to even,
                        // so 2.5 is stored as 2 and 3.5 as 4. Burden below is converted the same
                        // way.
                        if (this.textBoxMineArea.Tag != null)
                            section.Area = Convert.ToInt32(textBoxMineArea.Value);
                        //parametros
                        if (this.textBoxBurden.Tag != null)
                            ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).Burden = Convert.ToInt32(this.textBoxBurden.Value);

                        // Activity cycle and rock profile are applied only to development
                        // sections. Other sections keep their own values even if those controls
                        // were changed.
                        if (section.DevelopmentSection)
                        {
                            // Tagged either by choosing a different entry or by editing an
                            // activity through the side panel.
                            if (comboBoxActivityCycle.Tag != null)
                            {
                                // When nothing is selected, the entry found for an earlier section
                                // or pass is reused.
                                if (comboBoxActivityCycle.SelectedIndex >= 0)
                                {
                                    activity = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
                                }
                                if (activity == null)
                                {
                                    // The exception is caught below and its message is returned in
                                    // error.
                                    throw new Exception("Must have a valid activity cycle!");
                                }
                                // The "None" entry at index 0 carries a null cycle, so choosing it
                                // clears the section's cycle.
                                if (activity.Cycle == null)
                                {
                                    section.ActivityCycle = null;
                                }
                                else
                                {
                                    // Cloned so each section gets its own copy and does not share
                                    // the list shown in the dialog.
                                    section.ActivityCycle = activity.Cycle.Clone(-1);
                                }
                            }

                            // The index is read directly. Once the user has changed the combo box,
                            // a DropDownList holds a selection.
                            if (comboBoxRockProfile.Tag != null)
                            {

                                rockProfile = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
                                if (rockProfile == null)
                                {
                                    section.RockPropertyGUID = Guid.Empty;
                                }
                                else
                                {
                                    section.RockPropertyGUID = rockProfile.GUID;
                                }                                
                            }
                        }
                        // Drill pattern and drill bit apply to every section, development or not.
                        if (comboBoxDrillPattern.Tag != null)
                        {

                            drillPattern = (DrillPatternInfo)comboBoxDrillPattern.Items[comboBoxDrillPattern.SelectedIndex];
                            if (drillPattern == null)
                            {
                                ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillPatternID = -1;
                            }
                            else
                            {
                                ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillPatternID = drillPattern.DrillPatternID;
                            }
                        }
                        // Uses the same scheme as the drill pattern, storing the selected
                        // material's ID.
                        if (comboBoxDrillBit.Tag != null)
                        {
                            drillBIt = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
                            if (drillBIt == null)
                            {
                                ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillbitID = -1;
                            }
                            else
                            {
                                ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillbitID = drillBIt.ID;
                            }
                        }
                    }//fin del for de si mismo
                }
            }
            catch (Exception exception)
            {
                // The message returned is the exception text, for example "Must have a valid
                // activity cycle!" from the check above.
                error = exception.Message;
                return false;
            }

            // The callback runs only when something was changed, and only after every section has
            // been written.
            if (this.Dirty && this.DirtyCallback != null)
                this.DirtyCallback();

            // The return value tells the caller whether to keep the dialog open.
            return true;
        }

        /// <summary>
        /// Clears Tag only on leaf controls. Containers are recursed into but keep their own Tag.
        /// </summary>
        private void ResetTAG(Control.ControlCollection ctr)
        {
            // Example: panelInfo has children, so only its descendants such as textBoxName and
            // buttonColor lose their tags. panelInfo's own Tag is left as it is.
            foreach (Control control in ctr)
            {
                if (control.Controls.Count > 0)
                    ResetTAG(control.Controls);
                else
                    control.Tag = null;
            }
        }
        private void DrawButtonIcon(Button btn, System.Drawing.Color col)
        {
            // A new 16x16 bitmap is made on every call and replaces the button's previous image.
            System.Drawing.Bitmap myicon = new System.Drawing.Bitmap(16, 16);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(myicon);
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(col);
            // Fills 15x15 of the 16x16 bitmap with the chosen colour.
            g.FillRectangle(brush, 0, 0, 15, 15);
            btn.Image = myicon;
            // Refresh repaints the button at once, so the new colour shows without waiting for the
            // next paint.
            btn.Refresh();
        }
        /// <summary>
        /// Returns true and marks the dialog dirty only when the user confirms with OK. On cancel,
        /// col is left unchanged.
        /// </summary>
        private bool ChangeColor(ref System.Drawing.Color col)
        {
            // The dialog opens on the passed colour, so the user starts from the current value.
            ColorDialog myq = new ColorDialog();
            myq.Color = col;
            if (myq.ShowDialog() == DialogResult.OK)
            {
                col = myq.Color;
                // Sets the dirty flag directly. The caller still tags buttonColor through
                // ControlValueChanged, so SaveData writes the colour.
                this.m_Dirty = true;
                return true;
            }
            return false;
        }
        #endregion
        #region Properties
		/// <summary>
		/// Read-only. It is set only by the form's own handlers, and SaveData uses it to decide
		/// whether to call DirtyCallback.
		/// </summary>
		public bool Dirty 
		{
			get { return this.m_Dirty; }
		}
        #endregion
        #region Events
        /// <summary>
        /// Also called directly with null arguments from the constructor. Each call adds or removes
        /// the panel width, so the window size depends on every call matching a real checked-state
        /// change.
        /// </summary>
        private void checkBoxShowActivityCycle_CheckedChanged(object sender, EventArgs e)
        {
            // Example: the designer width is 538. The constructor's call with the box unchecked
            // gives 538 - 5 - 216 = 317, and checking it restores 317 + 5 + 216 = 538.
            if (this.checkBoxShowActivityCycle.Checked == true)
            {
                this.panelActivityCycle.Visible = true;
                this.ClientSize = new System.Drawing.Size(
                    this.ClientSize.Width + 5 + this.panelActivityCycle.Width,
                    this.ClientSize.Height);
            }
            else
            {
                this.panelActivityCycle.Visible = false;
                this.ClientSize = new System.Drawing.Size(
                   this.ClientSize.Width - 5 - this.panelActivityCycle.Width,
                   this.ClientSize.Height);
            }
        }
        #endregion
        #region Control events
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            string error = "";

            // When the save succeeds, the button's own DialogResult OK closes the form.
            if(this.SaveData(out error) == false)
            {
                MessageBox.Show(
                    String.Format("Error in values:{0}.", error),
                    "Section error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // buttonOK has DialogResult OK. Resetting it to None keeps the dialog open so the
                // user can correct the values.
                this.DialogResult = DialogResult.None;
            }
        }
        /// <summary>
        /// Uses the same path as a double-click. The button is enabled only while a list item is
        /// selected.
        /// </summary>
        private void buttonActivityProperties_Click(object sender, EventArgs e)
        {
            listBoxActivities_DoubleClick(sender, e);
        }
        private void comboBoxActivityCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Assumes a valid selection. A SelectedIndex of -1 would throw here.
            ActivityCycleInfo info = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
            // The side panel always reflects the chosen entry's cycle, including an empty list for
            // "None".
            ShowActivityCycle(info.Cycle);

            // Counts as a user change, so SaveData will write the selected cycle.
            ControlValueChanged(sender, null);
        }
        /// <summary>
        /// Does nothing when no activity is selected in the list.
        /// </summary>
        private void listBoxActivities_DoubleClick(object sender, EventArgs e)
        {
            if (listBoxActivities.SelectedIndex >= 0)
            {
                ActivityInfo info = (ActivityInfo)listBoxActivities.Items[listBoxActivities.SelectedIndex];
                // The activity object from the list is passed to the editor. Its edited result
                // comes back through ModifiedActivity.
                ActivityPropertiesForm form = new ActivityPropertiesForm(null, null, info.Activity, false, false);
                form.RoundedCorners = DataStorage.Instance.RoundedCorners;
                // Activities of the simulation type open with ShowNothing; others open with
                // OnlyWithoutVehicles.
                if (info.Activity.Type == DataStorage.Instance.Settings.SimulationType)
                {
                    form.ShowNothing = true;
                }
                else
                {
                    form.OnlyWithoutVehicles = true;
                }
                // Changes are applied only when the editor closes with OK and reports itself
                // dirty.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.Dirty == true)
                    {
                        // The activity is replaced inside the cycle of the currently selected
                        // combo entry, which is the cycle SaveData later copies into the sections.
                        ActivityCycleInfo cycle = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
                        for (int i = 0; i < cycle.Cycle.Count; i++)
                        {
                            // Matches by reference, so the edited activity replaces the same
                            // object inside the cycle held by the selected combo entry.
                            if (cycle.Cycle[i] == info.Activity)
                            {
                                cycle.Cycle[i] = form.ModifiedActivity;
                                break;
                            }
                        }
                        // Updating the list item makes a second edit of the same row find the new
                        // object in the cycle.
                        info.Activity = form.ModifiedActivity;

                        //click aleatorio para q marque que hubo cambios
                        ControlValueChanged(comboBoxActivityCycle, null);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the Properties button enabled only while a list item is selected, so its shared
        /// handler always has one to open.
        /// </summary>
        private void listBoxActivities_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxActivities.SelectedIndex < 0)
            {
                buttonActivityProperties.Enabled = false;
            }
            else
            {
                buttonActivityProperties.Enabled = true;
            }

        }

        /// <summary>
        /// Any control wired here is marked as edited; SaveData treats a non-null Tag as "write
        /// this field".
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            ((Control)sender).Tag = 1;
            // Any single edit makes the whole dialog dirty. The flag is never cleared again after
            // LoadData.
            this.m_Dirty = true;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Without unsaved changes, the cancel button's own DialogResult closes the dialog.
            if (this.m_Dirty == true)
            {
                DialogResult diagResult = MessageBox.Show(
                    DataStorageResource.General_SaveDataQuery_Text,
                    DataStorageResource.General_SaveDataQuery_Caption_Text,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                // Yes saves, No closes without saving, and Cancel stays in the dialog.
                switch (diagResult)
                {
                    // After a successful save the form still closes with the cancel button's
                    // DialogResult Cancel, although the sections have already been written.
                    case DialogResult.Yes:
                        string error = "";
                        if (this.SaveData(out error) == false)
                        {
                            MessageBox.Show(
                                String.Format("Error in values:{0}.", error),
                                "Section error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            // A failed save keeps the dialog open.
                            this.DialogResult = DialogResult.None;
                        }
                        break;
                    case DialogResult.Cancel:
                        // Cancel in the prompt aborts closing. No closes and discards the changes.
                        this.DialogResult = DialogResult.None;
                        break;
                    case DialogResult.No:
                        break;
                }
 
            }
        }
        private void buttonColor_Click(object sender, EventArgs e)
        {
            // The colour dialog always starts from the first section's stored colour, not from
            // SectionColor.
            float[] inicial = ((PelviNor.SectionGraphics)this.SectionList[0].GetDrawingGraphics()).GetColour();
            // The stored float colour is turned into a Color for the dialog.
            System.Drawing.Color initialColor = PelviNor.ViewPanel.GetColour(inicial);

            // On cancel nothing changes, so the button icon, SectionColor and the tags stay as
            // they were.
            if (this.ChangeColor(ref initialColor))
            {
                // The icon is drawn on the button that raised the event, which is buttonColor.
                this.DrawButtonIcon((Button)sender, initialColor);
                // Kept for SaveData, which writes this colour to every section.
                this.SectionColor = initialColor;
                // Tags buttonColor so SaveData applies SectionColor to every section.
                this.ControlValueChanged(sender, e);
            }
        }
        #endregion
        #region Designer
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.GroupBox groupBoxDevelopment;
		private System.Windows.Forms.ComboBox comboBoxActivityCycle;
		private System.Windows.Forms.Label labelActivityCycle;
		private System.Windows.Forms.CheckBox checkBoxShowActivityCycle;
		private System.Windows.Forms.ListBox listBoxActivities;
		private System.Windows.Forms.Button buttonActivityProperties;
        /// <summary>
        /// Designer container released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.Container components = null;

		private System.Windows.Forms.ComboBox comboBoxRockProfile;
		private System.Windows.Forms.Label labelRockProfile;
        private System.Windows.Forms.Label labelArea;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        /// <summary>
        /// Designer layout. Every value control raises ControlValueChanged on TextChanged or
        /// SelectedIndexChanged, except the activity cycle combo box, which uses its own handler.
        /// Both numeric edits have a post-validation interval starting at 1. The 538 client width
        /// holds panelInfo at x 8 (width 296) and panelActivityCycle at x 312 (width 216).
        /// </summary>
        private void InitializeComponent()
		{
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
            this.groupBoxDrillParameters = new System.Windows.Forms.GroupBox();
            this.labelDrillPattern = new System.Windows.Forms.Label();
            this.comboBoxDrillPattern = new System.Windows.Forms.ComboBox();
            this.labelBurden = new System.Windows.Forms.Label();
            this.textBoxBurden = new C1.Win.C1Input.C1NumericEdit();
            this.labelDrillBit = new System.Windows.Forms.Label();
            this.comboBoxDrillBit = new System.Windows.Forms.ComboBox();
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxShowActivityCycle = new System.Windows.Forms.CheckBox();
            this.comboBoxActivityCycle = new System.Windows.Forms.ComboBox();
            this.labelActivityCycle = new System.Windows.Forms.Label();
            this.comboBoxRockProfile = new System.Windows.Forms.ComboBox();
            this.labelRockProfile = new System.Windows.Forms.Label();
            this.labelArea = new System.Windows.Forms.Label();
            this.buttonActivityProperties = new System.Windows.Forms.Button();
            this.listBoxActivities = new System.Windows.Forms.ListBox();
            this.panelInfo = new ExtendedPanel.ExtendedPanel();
            this.buttonColor = new System.Windows.Forms.Button();
            this.panelActivityCycle = new ExtendedPanel.ExtendedPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBoxDevelopment.SuspendLayout();
            this.groupBoxDrillParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBurden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            this.panelInfo.SuspendLayout();
            this.panelActivityCycle.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(64, 294);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(160, 294);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(72, 16);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TabIndex = 0;
            this.textBoxName.Text = "";
            this.textBoxName.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(16, 16);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(56, 16);
            this.labelName.TabIndex = 3;
            this.labelName.Text = "Name:";
            // 
            // groupBoxDevelopment
            // 
            this.groupBoxDevelopment.Controls.Add(this.groupBoxDrillParameters);
            this.groupBoxDevelopment.Controls.Add(this.textBoxMineArea);
            this.groupBoxDevelopment.Controls.Add(this.checkBoxShowActivityCycle);
            this.groupBoxDevelopment.Controls.Add(this.comboBoxActivityCycle);
            this.groupBoxDevelopment.Controls.Add(this.labelActivityCycle);
            this.groupBoxDevelopment.Controls.Add(this.comboBoxRockProfile);
            this.groupBoxDevelopment.Controls.Add(this.labelRockProfile);
            this.groupBoxDevelopment.Controls.Add(this.labelArea);
            this.groupBoxDevelopment.Location = new System.Drawing.Point(16, 48);
            this.groupBoxDevelopment.Name = "groupBoxDevelopment";
            this.groupBoxDevelopment.Size = new System.Drawing.Size(272, 224);
            this.groupBoxDevelopment.TabIndex = 4;
            this.groupBoxDevelopment.TabStop = false;
            this.groupBoxDevelopment.Text = "Development properties";
            // 
            // groupBoxDrillParameters
            // 
            this.groupBoxDrillParameters.Controls.Add(this.labelDrillPattern);
            this.groupBoxDrillParameters.Controls.Add(this.comboBoxDrillPattern);
            this.groupBoxDrillParameters.Controls.Add(this.labelBurden);
            this.groupBoxDrillParameters.Controls.Add(this.textBoxBurden);
            this.groupBoxDrillParameters.Controls.Add(this.labelDrillBit);
            this.groupBoxDrillParameters.Controls.Add(this.comboBoxDrillBit);
            this.groupBoxDrillParameters.Location = new System.Drawing.Point(8, 112);
            this.groupBoxDrillParameters.Name = "groupBoxDrillParameters";
            this.groupBoxDrillParameters.Size = new System.Drawing.Size(256, 104);
            this.groupBoxDrillParameters.TabIndex = 9;
            this.groupBoxDrillParameters.TabStop = false;
            this.groupBoxDrillParameters.Text = "Drill parameters";
            // 
            // labelDrillPattern
            // 
            this.labelDrillPattern.Location = new System.Drawing.Point(8, 53);
            this.labelDrillPattern.Name = "labelDrillPattern";
            this.labelDrillPattern.Size = new System.Drawing.Size(80, 16);
            this.labelDrillPattern.TabIndex = 9;
            this.labelDrillPattern.Text = "Drill pattern:";
            // 
            // comboBoxDrillPattern
            // 
            this.comboBoxDrillPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDrillPattern.Location = new System.Drawing.Point(120, 48);
            this.comboBoxDrillPattern.Name = "comboBoxDrillPattern";
            this.comboBoxDrillPattern.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDrillPattern.TabIndex = 1;
            this.comboBoxDrillPattern.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelBurden
            // 
            this.labelBurden.Location = new System.Drawing.Point(8, 29);
            this.labelBurden.Name = "labelBurden";
            this.labelBurden.Size = new System.Drawing.Size(80, 16);
            this.labelBurden.TabIndex = 3;
            this.labelBurden.Text = "Burden (m):";
            // 
            // textBoxBurden
            // 
            this.textBoxBurden.Location = new System.Drawing.Point(120, 24);
            this.textBoxBurden.Name = "textBoxBurden";
            this.textBoxBurden.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(1), null, true, true)});
            this.textBoxBurden.Size = new System.Drawing.Size(80, 20);
            this.textBoxBurden.TabIndex = 0;
            this.textBoxBurden.Tag = null;
            this.textBoxBurden.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBurden.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxBurden.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelDrillBit
            // 
            this.labelDrillBit.Location = new System.Drawing.Point(8, 77);
            this.labelDrillBit.Name = "labelDrillBit";
            this.labelDrillBit.Size = new System.Drawing.Size(80, 16);
            this.labelDrillBit.TabIndex = 9;
            this.labelDrillBit.Text = "Drill bit:";
            // 
            // comboBoxDrillBit
            // 
            this.comboBoxDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDrillBit.Location = new System.Drawing.Point(120, 72);
            this.comboBoxDrillBit.Name = "comboBoxDrillBit";
            this.comboBoxDrillBit.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDrillBit.TabIndex = 2;
            this.comboBoxDrillBit.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.Location = new System.Drawing.Point(128, 21);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(1), null, true, true)});
            this.textBoxMineArea.Size = new System.Drawing.Size(80, 20);
            this.textBoxMineArea.TabIndex = 0;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxMineArea.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxShowActivityCycle
            // 
            this.checkBoxShowActivityCycle.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxShowActivityCycle.Location = new System.Drawing.Point(216, 72);
            this.checkBoxShowActivityCycle.Name = "checkBoxShowActivityCycle";
            this.checkBoxShowActivityCycle.Size = new System.Drawing.Size(48, 24);
            this.checkBoxShowActivityCycle.TabIndex = 3;
            this.checkBoxShowActivityCycle.Text = "Show";
            this.checkBoxShowActivityCycle.CheckedChanged += new System.EventHandler(this.checkBoxShowActivityCycle_CheckedChanged);
            // 
            // comboBoxActivityCycle
            // 
            this.comboBoxActivityCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxActivityCycle.Location = new System.Drawing.Point(88, 72);
            this.comboBoxActivityCycle.Name = "comboBoxActivityCycle";
            this.comboBoxActivityCycle.Size = new System.Drawing.Size(121, 21);
            this.comboBoxActivityCycle.TabIndex = 2;
            this.comboBoxActivityCycle.SelectedIndexChanged += new System.EventHandler(this.comboBoxActivityCycle_SelectedIndexChanged);
            // 
            // labelActivityCycle
            // 
            this.labelActivityCycle.Location = new System.Drawing.Point(8, 77);
            this.labelActivityCycle.Name = "labelActivityCycle";
            this.labelActivityCycle.Size = new System.Drawing.Size(80, 16);
            this.labelActivityCycle.TabIndex = 3;
            this.labelActivityCycle.Text = "Activity cycle:";
            // 
            // comboBoxRockProfile
            // 
            this.comboBoxRockProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRockProfile.Location = new System.Drawing.Point(88, 46);
            this.comboBoxRockProfile.Name = "comboBoxRockProfile";
            this.comboBoxRockProfile.Size = new System.Drawing.Size(121, 21);
            this.comboBoxRockProfile.TabIndex = 1;
            this.comboBoxRockProfile.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelRockProfile
            // 
            this.labelRockProfile.Location = new System.Drawing.Point(8, 52);
            this.labelRockProfile.Name = "labelRockProfile";
            this.labelRockProfile.Size = new System.Drawing.Size(80, 16);
            this.labelRockProfile.TabIndex = 3;
            this.labelRockProfile.Text = "Rock property:";
            // 
            // labelArea
            // 
            this.labelArea.Location = new System.Drawing.Point(8, 27);
            this.labelArea.Name = "labelArea";
            this.labelArea.Size = new System.Drawing.Size(80, 16);
            this.labelArea.TabIndex = 3;
            this.labelArea.Text = "Mine area:";
            // 
            // buttonActivityProperties
            // 
            this.buttonActivityProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonActivityProperties.Enabled = false;
            this.buttonActivityProperties.Location = new System.Drawing.Point(16, 240);
            this.buttonActivityProperties.Name = "buttonActivityProperties";
            this.buttonActivityProperties.TabIndex = 1;
            this.buttonActivityProperties.Text = "Properties";
            this.buttonActivityProperties.Click += new System.EventHandler(this.buttonActivityProperties_Click);
            // 
            // listBoxActivities
            // 
            this.listBoxActivities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxActivities.Location = new System.Drawing.Point(16, 40);
            this.listBoxActivities.Name = "listBoxActivities";
            this.listBoxActivities.Size = new System.Drawing.Size(184, 186);
            this.listBoxActivities.TabIndex = 0;
            this.listBoxActivities.DoubleClick += new System.EventHandler(this.listBoxActivities_DoubleClick);
            this.listBoxActivities.SelectedIndexChanged += new System.EventHandler(this.listBoxActivities_SelectedIndexChanged);
            // 
            // panelInfo
            // 
            this.panelInfo.BorderColor = System.Drawing.Color.Gray;
            this.panelInfo.CaptionColorOne = System.Drawing.Color.White;
            this.panelInfo.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.panelInfo.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelInfo.CaptionTextColor = System.Drawing.Color.Black;
            this.panelInfo.Controls.Add(this.buttonColor);
            this.panelInfo.Controls.Add(this.labelName);
            this.panelInfo.Controls.Add(this.textBoxName);
            this.panelInfo.Controls.Add(this.groupBoxDevelopment);
            this.panelInfo.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelInfo.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelInfo.Location = new System.Drawing.Point(8, 8);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.ShowCaption = false;
            this.panelInfo.Size = new System.Drawing.Size(296, 280);
            this.panelInfo.TabIndex = 13;
            // 
            // buttonColor
            // 
            this.buttonColor.Location = new System.Drawing.Point(256, 16);
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.Size = new System.Drawing.Size(24, 23);
            this.buttonColor.TabIndex = 1;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // panelActivityCycle
            // 
            this.panelActivityCycle.BorderColor = System.Drawing.Color.Gray;
            this.panelActivityCycle.CaptionColorOne = System.Drawing.Color.White;
            this.panelActivityCycle.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
            this.panelActivityCycle.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panelActivityCycle.CaptionTextColor = System.Drawing.Color.Black;
            this.panelActivityCycle.Controls.Add(this.label2);
            this.panelActivityCycle.Controls.Add(this.listBoxActivities);
            this.panelActivityCycle.Controls.Add(this.buttonActivityProperties);
            this.panelActivityCycle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelActivityCycle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelActivityCycle.Location = new System.Drawing.Point(312, 8);
            this.panelActivityCycle.Name = "panelActivityCycle";
            this.panelActivityCycle.ShowCaption = false;
            this.panelActivityCycle.Size = new System.Drawing.Size(216, 280);
            this.panelActivityCycle.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Activity cycle";
            // 
            // PropertySectionLongHoleDrilling
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(538, 328);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panelActivityCycle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PropertySectionLongHoleDrilling";
            this.Text = "Section properties";
            this.groupBoxDevelopment.ResumeLayout(false);
            this.groupBoxDrillParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBurden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            this.panelInfo.ResumeLayout(false);
            this.panelActivityCycle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

	}
}
