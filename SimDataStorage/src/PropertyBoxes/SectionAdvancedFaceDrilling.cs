/*
 * Shows and edits one or more AdvancedGraphicSection objects at once in a WinForms panel: name,
 * length, colour, mining area, rock profile, activity cycle and face-drilling parameters. LoadData
 * fills the controls from the first section, with events muted, and tints with ColorDifferent any
 * control whose value differs between the first section and a later one. After that, each change
 * handler writes its edited value straight into every section in SectionList and calls
 * DirtyCallback. LoadLists rebuilds the combo boxes from the DataStorage singleton and keeps the
 * current selection where its GUID or ID is still present. SaveData is a separate path that copies
 * only controls with a non-null Tag into the sections.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using SimCore;
using PelviNor;
using SyvoLia.Baseclasses;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	public class SectionAdvancedFaceDrilling : BaseSectionProperties
	{
		/// <summary>
		/// Sections currently shown. The constructor's LoadData(null,false) sets it to null, and
		/// while it is null every change handler that checks it does nothing.
		/// </summary>
		private GraphicSection[] SectionList;
		/// <summary>
		/// Replaced in the constructor by the name box's own back colour. ResetBackColor uses it to
		/// remove the ColorDifferent tint.
		/// </summary>
		private System.Drawing.Color DefaultBackColor = System.Drawing.Color.Yellow;
		/// <summary>
		/// Back colour marking a control whose value in some loaded section differs from the first
		/// section's value.
		/// </summary>
		public System.Drawing.Color ColorDifferent = System.Drawing.Color.LightSkyBlue;
		/// <summary>
		/// Makes Init attach the tooltips only once, even if Init is called again.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// Colour shown on buttonColor. It is read from the first section in LoadData, is gray when
		/// no sections are loaded, and is replaced by buttonColor_Click.
		/// </summary>
		private System.Drawing.Color SectionColor;
		/// <summary>
		/// Called after a handler has written a value into the sections.
		/// </summary>
		private DirtyDelegate DirtyCallback;
		/// <summary>
		/// Per-activity edit flags taken from ActivityListForm; entry j is true when activity j was
		/// edited. Choosing a whole new cycle sets this to null, and SaveData uses it only when the
		/// cycle combo's Tag is null.
		/// </summary>
		private bool[] ActivityDirtyFlags;
		private C1.Win.C1Input.C1TextBox textBoxLength;
		private System.Windows.Forms.Label labelLength;

		// This is used to disable events when we update or load data!
		private bool EnableEvents = true;

		// This flag is used to detect if a text has changed or not.
		private bool TextDirty = false;
		private System.Windows.Forms.Button buttonShowActivityCycle;
		private C1.Win.C1Input.C1TextBox textBoxName;
		private System.Windows.Forms.ComboBox comboBoxSmallDrillBit;
		private System.Windows.Forms.ComboBox comboBoxBigDrillBit;
		private System.Windows.Forms.Label labelBigDrillbit;
		private System.Windows.Forms.Button buttonColor;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.GroupBox groupBoxDevelopment;
		private System.Windows.Forms.GroupBox groupBoxDrillParameters;
		private System.Windows.Forms.Label labelHoleLength;
		private C1.Win.C1Input.C1NumericEdit textBoxHoleLength;
		private System.Windows.Forms.Label labelDrillBit;
		private System.Windows.Forms.Label labelSmallHoles;
		private C1.Win.C1Input.C1NumericEdit textBoxSmallHoles;
		private System.Windows.Forms.Label labelBigHoles;
		private C1.Win.C1Input.C1NumericEdit textBoxBigHoles;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private System.Windows.Forms.ComboBox comboBoxActivityCycle;
		private System.Windows.Forms.Label labelActivityCycle;
		private System.Windows.Forms.ComboBox comboBoxRockProfile;
		private System.Windows.Forms.Label labelRockProfile;
		private System.Windows.Forms.Label labelArea;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Order matters here. The controls must exist before Init sets tooltips and labels, and
		/// DefaultBackColor must be read from a created control. LoadLists must add the (None)
		/// entries before LoadData(null,false) sets SelectedIndex 0, because setting that index on
		/// an empty combo box throws.
		/// </summary>
		public SectionAdvancedFaceDrilling(DirtyDelegate dirtyCallback,ToolTip toolTip)
		{
			InitializeComponent();

			Init(toolTip);
			DirtyCallback = dirtyCallback;

			DefaultBackColor = this.textBoxName.BackColor;

			this.BackColor = DataStorage.Instance.FrameBackgroundColor;
			labelName.BackColor = DataStorage.Instance.FrameBackgroundColor;
			groupBoxDevelopment.BackColor = DataStorage.Instance.FrameBackgroundColor;


			LoadLists(true,true,true,true,true);
			LoadData(null,false);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Tooltips are guarded by the initialized flag, but SetLabels runs on every call so the
		/// unit text in the labels is refreshed. The small-holes tooltip has the small-distance
		/// unit string formatted into it.
		/// </summary>
		private void Init(ToolTip toolTip)
		{
			if(!initialized) {
				toolTip.SetToolTip(textBoxName,DataStorageResource.textBoxName_Tooltip_Text);
				toolTip.SetToolTip(textBoxMineArea,DataStorageResource.textBoxArea_Tooltip_Text);
				toolTip.SetToolTip(buttonColor,DataStorageResource.buttonColor_Tooltip_Text);
				toolTip.SetToolTip(comboBoxRockProfile,DataStorageResource.comboBoxRockProfile_Tooltip_Text);
				toolTip.SetToolTip(comboBoxActivityCycle,DataStorageResource.comboBoxActivityCycle_Tooltip_Text);
				toolTip.SetToolTip(textBoxSmallHoles, string.Format(DataStorageResource.textBoxSmallHoles_Tooltip_Text,DataStorage.Instance.Settings.SmallDistanceUnitString));
				toolTip.SetToolTip(textBoxBigHoles,DataStorageResource.textBoxBigHoles_Tooltip_Text);
				toolTip.SetToolTip(textBoxHoleLength,DataStorageResource.textBoxHoleLength_Tooltip_Text);
				toolTip.SetToolTip(comboBoxSmallDrillBit,DataStorageResource.comboBoxSmallDrillBit_Tooltip_Text);
				toolTip.SetToolTip(comboBoxBigDrillBit,DataStorageResource.comboBoxBigDrillBit_Tooltip_Text);
				toolTip.SetToolTip(buttonShowActivityCycle,DataStorageResource.buttonShowActivityCycle_Tooltip_Text);

				initialized = true;
			}
			SetLabels();
		}

		/// <summary>
		/// Fills the controls from the sections. A null array resets and disables the panel;
		/// otherwise sections[0] must exist. makeComparingRun only decides whether the area box is
		/// editable. Each field takes the first section's value, and a later section that differs
		/// only tints the control, so the shown value is always section 0's.
		/// </summary>
		public override void LoadData(GraphicSection[] sections,bool makeComparingRun)
		{
			// This flag gates TextDirty and the change handlers while values are loaded, so
			// loading does not write the shown values back into the sections.
			EnableEvents = false;
			// Removes the first combo entry whose GlobalActivityCycle is false before new sections
			// are read. Without this, the "-Local" entry inserted further down would be added
			// again on each load.
			this.RemoveSectionActivityCycle();

			SectionList = sections;

			AdvancedGraphicSection refSection = null;
			AdvancedGraphicSection checkSection = null;

			if(sections!=null) { // Create color from first section
				// The colour is read from the first section's drawing graphics as a float array
				// and converted with ViewPanel.GetColour.
				this.SectionColor = ViewPanel.GetColour(((SectionGraphics)sections[0].GetDrawingGraphics()).GetColour());
			} else {
				this.SectionColor = System.Drawing.Color.Gray;
			}

			if(sections==null) {
				// Reset all from old values.
				this.textBoxName.Enabled = true;
				this.textBoxName.Text = "";
				this.textBoxLength.Enabled = true;
				this.textBoxLength.Text = "";
				// Restores the default back colour on input controls and disables every control in
				// the panel, nested ones included.
				this.ResetBackColor(this);
				DrawButtonIcon(buttonColor,SectionColor);

				// Must clear all backcolors etc!

				textBoxMineArea.Value = null;
				// Index 0 is the (None) entry that LoadLists places first in the rock profile list
				// and the activity cycle list. The drill bit lists have no such entry, so they use
				// -1 for no selection.
				comboBoxRockProfile.SelectedIndex = 0;
				comboBoxActivityCycle.SelectedIndex = 0;
				textBoxBigHoles.Value = null;
				textBoxSmallHoles.Value = null;
				textBoxHoleLength.Value = null;
				comboBoxSmallDrillBit.SelectedIndex = -1;
				comboBoxBigDrillBit.SelectedIndex = -1;
			} else {
				// Enable all input controls
				this.SetEnable(this);

				// Only time to disable
				this.textBoxMineArea.Enabled = !makeComparingRun;

				// Go through all selected sections
				for(int s=0; s<sections.Length; s++) {
					checkSection = (AdvancedGraphicSection)sections[s];
					if(s==0) {
						DrawButtonIcon(this.buttonColor, SectionColor);
					}

					// Check name
					if(refSection!=null && (refSection.description!=checkSection.description)) {
						this.textBoxName.BackColor=ColorDifferent;
					} else {
						this.textBoxName.Text=checkSection.description;
					}

					// Check length
					if(refSection!=null && (refSection.length!=checkSection.length)) {
						textBoxLength.BackColor=ColorDifferent;
					} else {
						// Convert length depending on units
						this.textBoxLength.Value=(DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(checkSection.length));
					}

					// Check area
					if(refSection!=null && (refSection.Area!=checkSection.Area)) {
						textBoxMineArea.BackColor=ColorDifferent;
					} else {
						this.textBoxMineArea.Value=checkSection.Area;
					}

					// Check rockprofiles
					if(refSection!=null && !refSection.RockPropertyGUID.Equals(checkSection.RockPropertyGUID)) {
						this.comboBoxRockProfile.BackColor = ColorDifferent;
					} else {
						// lookup name of GUID profile
						GraphicRockProfile rProfile = DataStorage.Instance.DefinedRockProfiles.FindProfile(checkSection.RockPropertyGUID);
						if(rProfile==null) {
							this.comboBoxRockProfile.SelectedIndex=0;
						} else {
							RockProfileInfo pi = null;
							for(int i=0;i<comboBoxRockProfile.Items.Count;i++) {
								pi = (RockProfileInfo)comboBoxRockProfile.Items[i];
								if(pi.GUID.Equals(rProfile.GUID)) {
									comboBoxRockProfile.SelectedIndex = i;
									break;
								}
							}
							if(comboBoxRockProfile.SelectedIndex < 0) {
								comboBoxRockProfile.SelectedIndex = 0; // (None)
							}
						}
					}

					// Check activity cycle
					if(refSection!=null) {
						// The cycles count as different when exactly one of them is null, or when
						// both are non-null and their IDs differ. Example: first cycle ID 3 and
						// later cycle null gives a tint; both null gives none.
						if((checkSection.ActivityCycle!=null||refSection.ActivityCycle!=null)&&(checkSection.ActivityCycle==null&&refSection.ActivityCycle!=null||checkSection.ActivityCycle!=null&&refSection.ActivityCycle==null||checkSection.ActivityCycle.ID!=refSection.ActivityCycle.ID)) {
							// Different activity cycle
							this.comboBoxActivityCycle.BackColor = ColorDifferent;
						}
					} else { // Set first activity cycle
						// Only the first section decides the selection. If its cycle matches a
						// listed global cycle by ID, a "Name-Local" entry is inserted at that
						// position and selected, which moves the global entry down one slot.
						// Events are muted here, so this selection is not written back.
						ActivityList refACycle = checkSection.ActivityCycle;
						if(refACycle==null) {
							this.comboBoxActivityCycle.SelectedIndex=0; // (None)
						} else {
							ActivityCycleInfo acInfo = null;
							for(int i=0;i<this.comboBoxActivityCycle.Items.Count;i++) {
								acInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
								if(acInfo.ActivityCycleID==refACycle.ID) {
									this.comboBoxActivityCycle.Items.Insert(i,new ActivityCycleInfo(refACycle.Clone(-1),String.Format("{0}-Local",refACycle.Name)));
									this.comboBoxActivityCycle.SelectedIndex = i;
									break;
								}
							}
						}
					}

					// Check big holes, bigHoles
					if(refSection!=null && (((GraphicAdvancedDrillActivity)(refSection.DrillProperties)).BigHoles != ((GraphicAdvancedDrillActivity)checkSection.DrillProperties).BigHoles)) {
						textBoxBigHoles.BackColor=ColorDifferent;
					} else {
						// BigHoles is shown without unit conversion, unlike the two length fields.
						this.textBoxBigHoles.Value=((GraphicAdvancedDrillActivity)checkSection.DrillProperties).BigHoles;
					}

					// Check small holes
					if(refSection!=null && (((GraphicAdvancedDrillActivity)(refSection.DrillProperties)).SmallHoles != ((GraphicAdvancedDrillActivity)checkSection.DrillProperties).SmallHoles)) {
						textBoxSmallHoles.BackColor=ColorDifferent;
					} else {
						this.textBoxSmallHoles.Value=((GraphicAdvancedDrillActivity)checkSection.DrillProperties).SmallHoles;
					}

					// Check hole length
					if(refSection!=null && (((GraphicAdvancedDrillActivity)(refSection.DrillProperties)).HoleLength != ((GraphicAdvancedDrillActivity)checkSection.DrillProperties).HoleLength)) {
						this.textBoxHoleLength.BackColor=ColorDifferent;
					} else {
						// Hole length is stored in metres and shown in the small-distance unit.
						this.textBoxHoleLength.Value=(DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((GraphicAdvancedDrillActivity)checkSection.DrillProperties).HoleLength));
					}

					// Check small drillbit
					if(refSection!=null && (((GraphicAdvancedDrillActivity)(refSection.DrillProperties)).SmallDrillbitID != ((GraphicAdvancedDrillActivity)checkSection.DrillProperties).SmallDrillbitID)) {
						comboBoxSmallDrillBit.BackColor = ColorDifferent;
					} else {
						// A negative bit ID leaves the combo selection unchanged. Otherwise the
						// list is searched by material ID, and an ID not in the list also leaves
						// the selection unchanged.
						int drillBitType = ((GraphicAdvancedDrillActivity)checkSection.DrillProperties).SmallDrillbitID;
						if(drillBitType>=0) {
							MaterialInformation curDrillBit=null;
							for(int i=0;i<comboBoxSmallDrillBit.Items.Count;i++) {
								curDrillBit = (MaterialInformation)comboBoxSmallDrillBit.Items[i];
								if(curDrillBit.ID == drillBitType) {
									comboBoxSmallDrillBit.SelectedIndex = i;
									break;
								}
							}
						}
					}

					// Check big drillbit
					if(refSection!=null && (((GraphicAdvancedDrillActivity)(refSection.DrillProperties)).BigDrillbitID != ((GraphicAdvancedDrillActivity)checkSection.DrillProperties).BigDrillbitID)) {
						comboBoxBigDrillBit.BackColor = ColorDifferent;
					} else {
						int bigdrillBitType = ((GraphicAdvancedDrillActivity)checkSection.DrillProperties).BigDrillbitID;
						if(bigdrillBitType>=0) {
							MaterialInformation curDrillBit=null;
							for(int i=0;i<comboBoxBigDrillBit.Items.Count;i++) {
								curDrillBit = (MaterialInformation)comboBoxBigDrillBit.Items[i];
								if(curDrillBit.ID == bigdrillBitType) {
									comboBoxBigDrillBit.SelectedIndex = i;
									break;
								}
							}
						}
					}

					// Change refSection ?
					if(s==0) {
						refSection = checkSection;
					}
				}

			} // End of else 

			// Set dirty flag down
			TextDirty = false;

			// Enable events again
			EnableEvents = true;
		}

		/// <summary>
		/// Each flag rebuilds one combo box from the DataStorage singleton. Clearing Items drops
		/// the selection, so the selected entry is captured first and then reselected by GUID or ID
		/// if it is still present after the rebuild.
		/// </summary>
		public override void LoadLists(bool activities,bool rockProperties,bool drillBit,bool rods,bool extra)
		{
			// Fill rock profile list
			if(rockProperties){
				
				RockProfileInfo noneProf = null;
				RockProfileInfo selectedProf = null;

				// Selected profile
				if(comboBoxRockProfile.SelectedIndex>=0) {
					selectedProf = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
				}

				comboBoxRockProfile.Items.Clear();

				// None rock profile
				noneProf = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
				comboBoxRockProfile.Items.Add(noneProf);
		
				// A previous selection of the (None) profile is recognised by comparing GUIDs with
				// the new (None) entry.
				if(selectedProf!=null && selectedProf.GUID.Equals(noneProf.GUID)) {
					comboBoxRockProfile.SelectedIndex = 0;
				}

				int index = 0;
				
				RockProfileInfo profInfo = null;
				for(int i=0;i<DataStorage.Instance.DefinedRockProfiles.Count;i++) {
					// Backfill profiles are left out, so a section that refers to one shows (None)
					// in LoadData.
					if(DataStorage.Instance.DefinedRockProfiles[i].Rocktype !=
						RockTypeEnum.Backfill) {
						profInfo = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
						index = comboBoxRockProfile.Items.Add(profInfo);
						if(selectedProf!=null) {
							if(selectedProf.GUID.Equals(profInfo.GUID)) {
								// Add returns the new item's index, which stays correct even
								// though backfill profiles are skipped. Example: if the selected
								// GUID is the third profile that is not backfill, it lands at
								// index 3 after (None).
								this.comboBoxRockProfile.SelectedIndex = index;
							}
						}
					}
				}
			}

			if(activities){
				ActivityCycleInfo none = null;
				ActivityCycleInfo selectedInfo = null;

				if(comboBoxActivityCycle.SelectedIndex>=0) {
					selectedInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
				}
				comboBoxActivityCycle.Items.Clear();
				// The (None) entry carries a null Cycle. Both SaveData and the change handler turn
				// a null Cycle into a null ActivityCycle on the section.
				comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(null,DataStorageResource.General_NoneWord_Text));
				if(selectedInfo == null || selectedInfo.Cycle == null) {
					this.comboBoxActivityCycle.SelectedIndex = 0; // (None)
				}

				if(DataStorage.Instance.DefinedActivityCycles!=null) {
					ActivityList[] cycles = DataStorage.Instance.DefinedActivityCycles.FindCycle(ActivityTypeEnum.Development,1);
					if(cycles!=null) {
						ActivityCycleInfo info = null;
						for(int i=0;i<cycles.Length;i++) {
							info = new ActivityCycleInfo(cycles[i].Clone(-1),null); // Don't need description here
							comboBoxActivityCycle.Items.Add(info);
							if(selectedInfo!=null) {
								if (selectedInfo.ActivityCycleID==info.ActivityCycleID) {
									// i+1 is used because (None) occupies index 0. Any local entry
									// from LoadData is not recreated by this rebuild.
									comboBoxActivityCycle.SelectedIndex = i+1;	// Skip (None)
								}
							}
						}
					}
				}
				
			}

			// The drill bit lists have no (None) entry, so the position of a bit in the list
			// equals its index i in the array returned by FindMaterial.
			if(drillBit) {

				MaterialInformation noneMaterial = null;
				MaterialInformation selectedMaterial = null;

				// Small drillbits.

				// Does the user have something selected?
				if(comboBoxSmallDrillBit.SelectedIndex>=0) {
					selectedMaterial = (MaterialInformation)comboBoxSmallDrillBit.Items[comboBoxSmallDrillBit.SelectedIndex];
				}

				// Clear combobox
				comboBoxSmallDrillBit.Items.Clear();

				if(DataStorage.Instance.DefinedMaterials!=null) {
					GraphicMaterialInfo[] bits = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
					if(bits!=null) {
						for(int i=0;i<bits.Length;i++) {
							noneMaterial = new MaterialInformation(bits[i]);
							comboBoxSmallDrillBit.Items.Add(noneMaterial);
							if(selectedMaterial!=null) {
								if(selectedMaterial.ID == noneMaterial.ID) {
									comboBoxSmallDrillBit.SelectedIndex = i;
								}
							}
						}
					}
				}



				// Means for big drill bits the same as above.
				if(comboBoxBigDrillBit.SelectedIndex>=0) {
					selectedMaterial = (MaterialInformation)comboBoxBigDrillBit.Items[comboBoxBigDrillBit.SelectedIndex];
				} else {
					selectedMaterial = null;
				}
				comboBoxBigDrillBit.Items.Clear();
				if(DataStorage.Instance.DefinedMaterials!=null) {
					GraphicMaterialInfo[] bits = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
					if(bits!=null) {
						for(int i=0;i<bits.Length;i++) {
							noneMaterial = new MaterialInformation(bits[i]);
							comboBoxBigDrillBit.Items.Add(noneMaterial);
							if(selectedMaterial!=null) {
								if(selectedMaterial.ID == noneMaterial.ID) {
									comboBoxBigDrillBit.SelectedIndex = i;
								}
							}
						}
					}
				}

			}

		}


		
		/// <summary>
		/// Puts the current small-distance unit into the length labels. Call it again after the
		/// unit setting changes.
		/// </summary>
		public override void SetLabels()
		{
			// Update lables depending on unit
			labelLength.Text = String.Format(DataStorageResource.Label_SectionLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
			labelHoleLength.Text = String.Format(DataStorageResource.Label_HoleLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
		}

		private void RemoveSectionActivityCycle() 
		{
			// Remove section activity cycle if it exists!
			ActivityCycleInfo info = null;
			for(int i=0;i<comboBoxActivityCycle.Items.Count;i++) {
				info = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
				if(!info.GlobalActivityCycle) {
					comboBoxActivityCycle.Items.RemoveAt(i);
					break;
				}
			}
		}
		
		/// <summary>
		/// Builds a 16x16 bitmap and fills a 15x15 square from its top-left corner in the given
		/// colour. It sets the bitmap as the button image and repaints the button.
		/// </summary>
		private void DrawButtonIcon(Button btn, Color col)
		{
			Bitmap mp = new Bitmap(16,16);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(mp);
			Brush br = new SolidBrush(col);
			g.FillRectangle(br,0,0,15,15);
			btn.Image = mp;
			btn.Refresh();
		}


		/// <summary>
		/// Copies into every section each field whose control Tag is non-null. It returns false
		/// with a message in error when the name fails CheckString or when any step throws. Names
		/// follow the pattern used by textBoxName_Leave: "Drift", "Drift_1", "Drift_2" for three
		/// sections.
		/// </summary>
		private bool SaveData(out string error)
		{
			error = "";

			AdvancedGraphicSection[] sections = new AdvancedGraphicSection[this.SectionList.Length];
			this.SectionList.CopyTo(sections, 0);

			AdvancedGraphicSection clone = (AdvancedGraphicSection)SectionList[0].Clone();

			RockProfileInfo rInfo = null;
			ActivityCycleInfo acInfo = null;
			MaterialInformation matInfo = null;

			string newSectionName = null;

			// Extract section name before we start to play!
			if(textBoxName.Tag!=null) {
				// Check if the section name is correct!
				if(!CHelper.Instance.CheckString(textBoxName.Text)) {
					error += String.Format("Section name is invalid!\n");
					return false;
				}
				newSectionName = textBoxName.Text;
			}


			// Let us modify the sections!!!
			try {
				// For the first section, pass j=0 writes into the object returned by Clone() and
				// pass j=1 writes into the section itself. A value that throws therefore fails
				// before section 0 is touched. Every later section is written directly in both
				// passes.
				for(int i=0;i<sections.Length;i++) {
					if(i==0) {
						clone = (AdvancedGraphicSection)this.SectionList[i].Clone();
					} else {
						clone = (AdvancedGraphicSection)this.SectionList[i];
					}

					for(int j=0;j<2;j++) {
						if(j == 1 && i == 0) { // Original
							clone = (AdvancedGraphicSection)this.SectionList[i];
						}
						// Check name --
						if(textBoxName.Tag!=null) {
							// This name is the same for all sections. We will add id nr for the sections from 2..Length
							if(i==0) {
								((SceneElement)clone).description = newSectionName;
							} else {
								((SceneElement)clone).description = String.Format("{0}_{1}",newSectionName,i);
							}
						}

						// Check color --
						if(buttonColor.Tag!=null) {
							((SectionGraphics)((SceneElement)clone).GetDrawingGraphics()).SetColour(ViewPanel.GetColour(SectionColor));
						}

						// Check area --
						if(textBoxMineArea.Tag!=null) {
							// Convert.ToInt32 turns a null Value into 0 and rounds non-integral
							// values.
							clone.Area=System.Convert.ToInt32(textBoxMineArea.Value);
						}

						// Check small holes --
						if(textBoxSmallHoles.Tag!=null) {
							((GraphicAdvancedDrillActivity)clone.DrillProperties).SmallHoles = System.Convert.ToInt32(textBoxSmallHoles.Value);
						}
						// Check big holes --
						if(textBoxBigHoles.Tag!=null) {
							((GraphicAdvancedDrillActivity)clone.DrillProperties).BigHoles = System.Convert.ToInt32(textBoxBigHoles.Value);
						}

						// Check hole length --
						if(textBoxHoleLength.Tag!=null) {
							// Convert from current units to meters!
							((GraphicAdvancedDrillActivity)clone.DrillProperties).HoleLength=DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(System.Convert.ToInt32(textBoxHoleLength.Value));
						}

						// The activity cycle and the rock profile are applied only to development
						// sections; the other fields apply to every section.
						if(clone.DevelopmentSection) {

							// Check activity cycle
							if(comboBoxActivityCycle.Tag!=null) {
								if(comboBoxActivityCycle.SelectedIndex>=0) {
									acInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
								}
								// The exception is caught at the end of the method and becomes the
								// error text and a false result.
								if(acInfo==null) {
									throw(new Exception("Must have a valid activity cycle!"));
								}

								if(acInfo.Cycle==null) { 
									clone.ActivityCycle = null;
								} else {
									clone.ActivityCycle = acInfo.Cycle.Clone(-1);
								}
							} else if(ActivityDirtyFlags!=null) {
								if(comboBoxActivityCycle.SelectedIndex>=0) {
									acInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
								}
								if(acInfo==null) {
									throw(new Exception("Must have a valid activity cycle!"));
								}
								
								// Check each activity individually
								for(int ind=0;ind<ActivityDirtyFlags.Length;ind++) {
									if(ActivityDirtyFlags[ind]) {
										clone.ActivityCycle[ind] = acInfo.Cycle[ind].Clone();
									}
								}
							}

							// Check rockprofile
							if(comboBoxRockProfile.Tag!=null) {
								rInfo = (RockProfileInfo)comboBoxRockProfile.Items[this.comboBoxRockProfile.SelectedIndex];
								if(rInfo==null) {
									clone.RockPropertyGUID = System.Guid.Empty;
								} else {
									clone.RockPropertyGUID = rInfo.GUID;
								}
							}
						}

						// Check drillbits
						if(comboBoxSmallDrillBit.Tag!=null) {
							// A null item in the combo maps to bit ID -1.
							matInfo = (MaterialInformation)comboBoxSmallDrillBit.Items[comboBoxSmallDrillBit.SelectedIndex];
							if(matInfo == null) {
								((GraphicAdvancedDrillActivity)clone.DrillProperties).SmallDrillbitID = -1;
							} else {
								((GraphicAdvancedDrillActivity)clone.DrillProperties).SmallDrillbitID = matInfo.ID;
							}
						}
						if(comboBoxBigDrillBit.Tag!=null) {
							matInfo = (MaterialInformation)comboBoxBigDrillBit.Items[comboBoxBigDrillBit.SelectedIndex];
							if(matInfo == null) {
								((GraphicAdvancedDrillActivity)clone.DrillProperties).BigDrillbitID = -1;
							} else {
								((GraphicAdvancedDrillActivity)clone.DrillProperties).BigDrillbitID = matInfo.ID;
							}
						}
					}
				}
			} catch(Exception ex) {
				error = ex.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Opens the colour dialog preset to col. It returns true and overwrites col only when the
		/// user confirms with OK.
		/// </summary>
		private bool ChangeColor(ref Color col)
		{
			// Select new color and set col = selected color
			ColorDialog mycd = new ColorDialog();
			mycd.Color = col;
			if(mycd.ShowDialog()==DialogResult.OK){
				col=mycd.Color;			
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks the control tree depth-first. Input controls get DefaultBackColor, and every
		/// control at every depth is disabled.
		/// </summary>
		private void ResetBackColor(Control main)
		{
			if(main.Controls!=null) {
				foreach(Control c in main.Controls) {
					if(c is C1.Win.C1Input.C1NumericEdit || c is C1.Win.C1Input.C1TextBox || c is ComboBox) {
						c.BackColor = DefaultBackColor;
					}
					c.Enabled=false;
					if(c.Controls!=null&&c.Controls.Count>0) {
						ResetBackColor(c);
					}
				}
			}
		}

		/// <summary>
		/// Walks the control tree depth-first and enables every control.
		/// </summary>
		private void SetEnable(Control main)
		{
			if(main.Controls!=null&&main.Controls.Count>0) {
				foreach(Control c in main.Controls) {
					c.Enabled = true;
					// Recursive!
					if(c.Controls!=null&&c.Controls.Count>0) {
						SetEnable(c);
					}
				}
			}
		}

		/// <summary>
		/// Writes the name only if the user typed since the last load (TextDirty). The first
		/// section gets the plain name and section i gets "name_i". Any exception is swallowed, so
		/// nothing is reported.
		/// </summary>
		private void textBoxName_Leave(object sender, System.EventArgs e)
		{
			if(SectionList!=null && this.TextDirty){
				try{
					AdvancedGraphicSection curSection = null;
					string sectionName = textBoxName.Text;
					for(int i=0;i<SectionList.Length;i++) {
						curSection = (AdvancedGraphicSection)SectionList[i];
						if(i==0) {
							((SceneElement)curSection).description = sectionName; 
						} else {
							((SceneElement)curSection).description = String.Format("{0}_{1}",sectionName,i);
						}
					}
					DirtyCallback.Invoke();
				} catch {}
			}
		}

		private void DataStorage_ActivityCycleListChangedEvent(ActivityCycleList activityCycleList)
		{
		}

		/// <summary>
		/// Starts the dialog from the first section's colour. On OK it updates the button icon and
		/// SectionColor and writes the colour into every section.
		/// </summary>
		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			float[] col = ((SectionGraphics)((SceneElement)SectionList[0]).GetDrawingGraphics()).GetColour();
			Color cc = ViewPanel.GetColour(col);
			if(this.ChangeColor(ref cc)) {
				DrawButtonIcon((Button)sender,cc);
				SectionColor = cc;

				AdvancedGraphicSection curSection = null;
				for(int i=0;i<SectionList.Length;i++) {
					curSection = (AdvancedGraphicSection)SectionList[i];
					((SectionGraphics)((SceneElement)curSection).GetDrawingGraphics()).SetColour(ViewPanel.GetColour(SectionColor));
				}
			}
		}

		/// <summary>
		/// Writes the selected profile's GUID into every section, not only development sections. A
		/// null item maps to Guid.Empty.
		/// </summary>
		private void comboBoxRockProfile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(SectionList!=null && EnableEvents) {
				RockProfileInfo rInfo = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
				System.Guid rProfile = System.Guid.Empty;
				if(rInfo!=null) {
					rProfile = rInfo.GUID;
				}

				AdvancedGraphicSection curSection = null;
				for(int i=0;i<SectionList.Length;i++) {
					curSection = (AdvancedGraphicSection)SectionList[i];
					curSection.RockPropertyGUID = rProfile;
				}

				DirtyCallback.Invoke();
			}
		}

		/// <summary>
		/// Every section receives the result of its own Clone(-1) call on the selected cycle, or
		/// null for (None). A negative index throws, and that exception is not caught in this
		/// handler.
		/// </summary>
		private void comboBoxActivityCycle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(SectionList!=null && EnableEvents) {
				ActivityCycleInfo acInfo = null;
				if(comboBoxActivityCycle.SelectedIndex>=0) {
					acInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
				}
				ActivityList clone=null;
				if(acInfo==null) {
					throw(new Exception("Must have a valid activity cycle!"));
				}
				if(acInfo.Cycle!=null) {
					clone = acInfo.Cycle;
				}
				
				AdvancedGraphicSection curSection = null;
				for(int i=0;i<SectionList.Length;i++) {
					curSection = (AdvancedGraphicSection)SectionList[i];
					if(clone!=null) {
						curSection.ActivityCycle = clone.Clone(-1);
					} else {
						curSection.ActivityCycle = null;
					}
				}

				// Make sure no individual activities changes are cached!
				ActivityDirtyFlags = null;

				DirtyCallback.Invoke();
			}
		}

		/// <summary>
		/// Runs when focus leaves the box, not on each value change, and writes the value even if
		/// it did not change. Conversion errors are swallowed.
		/// </summary>
		private void textBoxSmallHoles_Leave(object sender, System.EventArgs e)
		{
			if(SectionList!=null) {
				try{
					AdvancedGraphicSection curSection = null;
					int smallHoles = Convert.ToInt32(textBoxSmallHoles.Value);
					for(int i=0;i<SectionList.Length;i++) {
						curSection = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedDrillActivity)curSection.DrillProperties).SmallHoles = smallHoles;
					}
					DirtyCallback.Invoke();
				} catch {}
			}
		}

		private void textBoxBigHoles_Leave(object sender, System.EventArgs e)
		{
			if(SectionList!=null) {
				try{
					AdvancedGraphicSection curSection = null;
					int bigHoles = Convert.ToInt32(textBoxBigHoles.Value);
					for(int i=0;i<SectionList.Length;i++) {
						curSection = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedDrillActivity)curSection.DrillProperties).BigHoles = bigHoles;
					}
					DirtyCallback.Invoke();
				} catch {}
			}
		}

		/// <summary>
		/// Only sections whose small bit ID differs from the selection are changed. For each of
		/// them GraphicLayout.UpdateUniqueConsumables(old,new) is called before the ID is set.
		/// Example: sections with IDs 4 and 7 and a selection of 7 cause one call, with (4,7).
		/// </summary>
		private void comboBoxDrillBit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(SectionList!=null && EnableEvents) {
				int drillBit = -1;
				MaterialInformation drillBitType = ((MaterialInformation)comboBoxSmallDrillBit.Items[comboBoxSmallDrillBit.SelectedIndex]);
				if(drillBitType!=null) {
					drillBit = drillBitType.ID;
				}

				AdvancedGraphicSection curSection = null;
				int curDBit =0;
				for(int i=0;i<SectionList.Length;i++) {
					curSection = (AdvancedGraphicSection)SectionList[i];
					curDBit = ((GraphicAdvancedDrillActivity)curSection.DrillProperties).SmallDrillbitID;
					if(curDBit != drillBit) {
						// Decrease off old drillbit 
						GraphicLayout.UpdateUniqueConsumables(curDBit,drillBit);
						((GraphicAdvancedDrillActivity)curSection.DrillProperties).SmallDrillbitID = drillBit;
					}
				}
				DirtyCallback.Invoke();
			}
		}

		/// <summary>
		/// Converts the shown value back to metres once, then stores the same value in every
		/// section.
		/// </summary>
		private void textBoxHoleLength_Leave(object sender, System.EventArgs e)
		{
			if(SectionList!=null) {
				try{
					AdvancedGraphicSection curSection = null;
					double holeLength = Convert.ToDouble(textBoxHoleLength.Value);

					// Convert from current units to meters!
					holeLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(holeLength);

					for(int i=0;i<SectionList.Length;i++) {
						curSection = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedDrillActivity)curSection.DrillProperties).HoleLength = holeLength;
					}
					DirtyCallback.Invoke();
				} catch {}
			}
		}

		/// <summary>
		/// Opens the activity editor on the selected cycle's list. On OK with changes, each flagged
		/// activity is copied into every section at the same index, and the flags are kept for
		/// SaveData. (None) has a null Cycle, so it opens nothing.
		/// </summary>
		private void buttonShowActivityCycle_Click(object sender, System.EventArgs e)
		{
			ActivityCycleInfo info = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
			if(info.Cycle!=null) {
				ActivityListForm cycleForm = new ActivityListForm(info.Cycle);
				if(cycleForm.ShowDialog()==DialogResult.OK) {
					if(cycleForm.Dirty) {
						ActivityDirtyFlags = cycleForm.ActivityDirtyFlags;

						AdvancedGraphicSection curSection = null;
						for(int i=0;i<SectionList.Length;i++) {
							curSection = (AdvancedGraphicSection)SectionList[i];
							for(int j=0;j<ActivityDirtyFlags.Length;j++) {
								if(ActivityDirtyFlags[j]) {
									curSection.ActivityCycle[j] = cycleForm.Activities[j];	// This will clone the activity
								}
							}
						}
						DirtyCallback.Invoke();
					}
				}
			}
		}

		/// <summary>
		/// Sets the validation result for the name box. A name that fails CheckString is rejected
		/// with an error message.
		/// </summary>
		private void c1TextBox1_PostValidating(object sender, C1.Win.C1Input.PostValidationEventArgs e)
		{
			string newName = Convert.ToString(e.Value);
			if(!CHelper.Instance.CheckString(newName)) {
				e.Succeeded=false;
				e.ErrorInfo.ErrorMessage="Section name is invalid!";
			} else {
				e.Succeeded=true;
			}
		}

		/// <summary>
		/// Works the same as the small-bit handler but on BigDrillbitID. It calls
		/// UpdateUniqueConsumables only for sections whose ID actually changes.
		/// </summary>
		private void comboBoxBigDrillBit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(SectionList!=null && EnableEvents) {
				int drillBit = -1;
				MaterialInformation drillBitType = ((MaterialInformation)comboBoxBigDrillBit.Items[comboBoxBigDrillBit.SelectedIndex]);
				if(drillBitType!=null) {
					drillBit = drillBitType.ID;
				}

				AdvancedGraphicSection curSection = null;
				int curDBit =0;
				for(int i=0;i<SectionList.Length;i++) {
					curSection = (AdvancedGraphicSection)SectionList[i];
					curDBit = ((GraphicAdvancedDrillActivity)curSection.DrillProperties).BigDrillbitID;
					if(curDBit != drillBit) {
						// Decrease off old drillbit 
						GraphicLayout.UpdateUniqueConsumables(curDBit,drillBit);
						((GraphicAdvancedDrillActivity)curSection.DrillProperties).BigDrillbitID = drillBit;
					}
				}
				DirtyCallback.Invoke();
			}
		}

		/// <summary>
		/// Because EnableEvents is false during LoadData, only user edits mark the name as dirty.
		/// </summary>
		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			if(EnableEvents) {TextDirty = true;}
		}

		/// <summary>
		/// Runs on every value change, so the EnableEvents check stops LoadData's own assignments
		/// from being written back. A null or invalid value is swallowed.
		/// </summary>
		private void textBoxMineArea_ValueChanged(object sender, System.EventArgs e)
		{
			if(SectionList!=null && EnableEvents) {
				try{
					AdvancedGraphicSection curSection = null;
					int area = Convert.ToInt32(this.textBoxMineArea.Value);
					for(int i=0;i<SectionList.Length;i++) {
						curSection = (AdvancedGraphicSection)SectionList[i];
						curSection.Area = area;
					}
					DirtyCallback.Invoke();
				} catch {}
			}
		}

		/// <summary>
		/// The shown length is in the small-distance unit; it is converted back to metres before it
		/// is written into every section.
		/// </summary>
		private void textBoxLength_ValueChanged(object sender, System.EventArgs e)
		{
			if(SectionList!=null && EnableEvents) {
				try{
					AdvancedGraphicSection curSection = null;
					// The length is displayed in local units
					double length = Convert.ToDouble(this.textBoxLength.Value);

					// Convert length back to meters!
					length = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(length);

					for(int i=0;i<SectionList.Length;i++) {
						curSection = (AdvancedGraphicSection)SectionList[i];
						curSection.length = length;
					}
					DirtyCallback.Invoke();
				} catch {}
			}
		}


		/// <summary>
		/// Designer layout. Every Tag starts as null, and SaveData applies only fields whose Tag is
		/// non-null. The numeric boxes get post-validation intervals with no upper bound, and the
		/// name box is validated through its PostValidating event.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonColor = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
			this.groupBoxDrillParameters = new System.Windows.Forms.GroupBox();
			this.comboBoxBigDrillBit = new System.Windows.Forms.ComboBox();
			this.labelBigDrillbit = new System.Windows.Forms.Label();
			this.comboBoxSmallDrillBit = new System.Windows.Forms.ComboBox();
			this.labelHoleLength = new System.Windows.Forms.Label();
			this.textBoxHoleLength = new C1.Win.C1Input.C1NumericEdit();
			this.labelDrillBit = new System.Windows.Forms.Label();
			this.labelSmallHoles = new System.Windows.Forms.Label();
			this.textBoxSmallHoles = new C1.Win.C1Input.C1NumericEdit();
			this.labelBigHoles = new System.Windows.Forms.Label();
			this.textBoxBigHoles = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.comboBoxActivityCycle = new System.Windows.Forms.ComboBox();
			this.labelActivityCycle = new System.Windows.Forms.Label();
			this.comboBoxRockProfile = new System.Windows.Forms.ComboBox();
			this.labelRockProfile = new System.Windows.Forms.Label();
			this.labelArea = new System.Windows.Forms.Label();
			this.buttonShowActivityCycle = new System.Windows.Forms.Button();
			this.textBoxName = new C1.Win.C1Input.C1TextBox();
			this.textBoxLength = new C1.Win.C1Input.C1TextBox();
			this.labelLength = new System.Windows.Forms.Label();
			this.groupBoxDevelopment.SuspendLayout();
			this.groupBoxDrillParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoleLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSmallHoles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBigHoles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonColor
			// 
			this.buttonColor.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonColor.Location = new System.Drawing.Point(216, 0);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 1;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// labelName
			// 
			this.labelName.BackColor = System.Drawing.SystemColors.Control;
			this.labelName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelName.Location = new System.Drawing.Point(3, 3);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(56, 16);
			this.labelName.TabIndex = 15;
			this.labelName.Text = "Name:";
			// 
			// groupBoxDevelopment
			// 
			this.groupBoxDevelopment.BackColor = System.Drawing.SystemColors.Control;
			this.groupBoxDevelopment.Controls.Add(this.groupBoxDrillParameters);
			this.groupBoxDevelopment.Controls.Add(this.textBoxMineArea);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.labelActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelArea);
			this.groupBoxDevelopment.Controls.Add(this.buttonShowActivityCycle);
			this.groupBoxDevelopment.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBoxDevelopment.Location = new System.Drawing.Point(4, 56);
			this.groupBoxDevelopment.Name = "groupBoxDevelopment";
			this.groupBoxDevelopment.Size = new System.Drawing.Size(248, 240);
			this.groupBoxDevelopment.TabIndex = 16;
			this.groupBoxDevelopment.TabStop = false;
			this.groupBoxDevelopment.Text = "Face drilling properties";
			// 
			// groupBoxDrillParameters
			// 
			this.groupBoxDrillParameters.Controls.Add(this.comboBoxBigDrillBit);
			this.groupBoxDrillParameters.Controls.Add(this.labelBigDrillbit);
			this.groupBoxDrillParameters.Controls.Add(this.comboBoxSmallDrillBit);
			this.groupBoxDrillParameters.Controls.Add(this.labelHoleLength);
			this.groupBoxDrillParameters.Controls.Add(this.textBoxHoleLength);
			this.groupBoxDrillParameters.Controls.Add(this.labelDrillBit);
			this.groupBoxDrillParameters.Controls.Add(this.labelSmallHoles);
			this.groupBoxDrillParameters.Controls.Add(this.textBoxSmallHoles);
			this.groupBoxDrillParameters.Controls.Add(this.labelBigHoles);
			this.groupBoxDrillParameters.Controls.Add(this.textBoxBigHoles);
			this.groupBoxDrillParameters.Location = new System.Drawing.Point(8, 96);
			this.groupBoxDrillParameters.Name = "groupBoxDrillParameters";
			this.groupBoxDrillParameters.Size = new System.Drawing.Size(232, 136);
			this.groupBoxDrillParameters.TabIndex = 9;
			this.groupBoxDrillParameters.TabStop = false;
			this.groupBoxDrillParameters.Text = "Drill parameters";
			// 
			// comboBoxBigDrillBit
			// 
			this.comboBoxBigDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBigDrillBit.Location = new System.Drawing.Point(96, 88);
			this.comboBoxBigDrillBit.Name = "comboBoxBigDrillBit";
			this.comboBoxBigDrillBit.Size = new System.Drawing.Size(112, 21);
			this.comboBoxBigDrillBit.TabIndex = 3;
			this.comboBoxBigDrillBit.SelectedIndexChanged += new System.EventHandler(this.comboBoxBigDrillBit_SelectedIndexChanged);
			// 
			// labelBigDrillbit
			// 
			this.labelBigDrillbit.Location = new System.Drawing.Point(8, 91);
			this.labelBigDrillbit.Name = "labelBigDrillbit";
			this.labelBigDrillbit.Size = new System.Drawing.Size(88, 16);
			this.labelBigDrillbit.TabIndex = 17;
			this.labelBigDrillbit.Text = "Big drill bit:";
			// 
			// comboBoxSmallDrillBit
			// 
			this.comboBoxSmallDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSmallDrillBit.Location = new System.Drawing.Point(96, 64);
			this.comboBoxSmallDrillBit.Name = "comboBoxSmallDrillBit";
			this.comboBoxSmallDrillBit.Size = new System.Drawing.Size(112, 21);
			this.comboBoxSmallDrillBit.TabIndex = 2;
			this.comboBoxSmallDrillBit.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrillBit_SelectedIndexChanged);
			// 
			// labelHoleLength
			// 
			this.labelHoleLength.Location = new System.Drawing.Point(8, 117);
			this.labelHoleLength.Name = "labelHoleLength";
			this.labelHoleLength.Size = new System.Drawing.Size(112, 16);
			this.labelHoleLength.TabIndex = 15;
			this.labelHoleLength.Text = "Hole length (m):";
			// 
			// textBoxHoleLength
			// 
			this.textBoxHoleLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											 new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
																																							   0,
																																							   0,
																																							   0,
																																							   0}), null, true, true)});
			this.textBoxHoleLength.Location = new System.Drawing.Point(128, 112);
			this.textBoxHoleLength.Name = "textBoxHoleLength";
			this.textBoxHoleLength.Size = new System.Drawing.Size(80, 20);
			this.textBoxHoleLength.TabIndex = 4;
			this.textBoxHoleLength.Tag = null;
			this.textBoxHoleLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxHoleLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxHoleLength.Leave += new System.EventHandler(this.textBoxHoleLength_Leave);
			// 
			// labelDrillBit
			// 
			this.labelDrillBit.Location = new System.Drawing.Point(8, 67);
			this.labelDrillBit.Name = "labelDrillBit";
			this.labelDrillBit.Size = new System.Drawing.Size(88, 16);
			this.labelDrillBit.TabIndex = 13;
			this.labelDrillBit.Text = "Small drill bit:";
			// 
			// labelSmallHoles
			// 
			this.labelSmallHoles.Location = new System.Drawing.Point(8, 22);
			this.labelSmallHoles.Name = "labelSmallHoles";
			this.labelSmallHoles.Size = new System.Drawing.Size(80, 16);
			this.labelSmallHoles.TabIndex = 3;
			this.labelSmallHoles.Text = "Small holes:";
			// 
			// textBoxSmallHoles
			// 
			this.textBoxSmallHoles.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
																																							  1,
																																							  0,
																																							  0,
																																							  0}), null, true, true)});
			this.textBoxSmallHoles.Location = new System.Drawing.Point(128, 16);
			this.textBoxSmallHoles.Name = "textBoxSmallHoles";
			this.textBoxSmallHoles.Size = new System.Drawing.Size(80, 20);
			this.textBoxSmallHoles.TabIndex = 0;
			this.textBoxSmallHoles.Tag = null;
			this.textBoxSmallHoles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSmallHoles.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxSmallHoles.Leave += new System.EventHandler(this.textBoxSmallHoles_Leave);
			// 
			// labelBigHoles
			// 
			this.labelBigHoles.Location = new System.Drawing.Point(8, 45);
			this.labelBigHoles.Name = "labelBigHoles";
			this.labelBigHoles.Size = new System.Drawing.Size(80, 16);
			this.labelBigHoles.TabIndex = 3;
			this.labelBigHoles.Text = "Big holes:";
			// 
			// textBoxBigHoles
			// 
			this.textBoxBigHoles.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										   new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
																																							 0,
																																							 0,
																																							 0,
																																							 0}), null, true, true)});
			this.textBoxBigHoles.Location = new System.Drawing.Point(128, 40);
			this.textBoxBigHoles.Name = "textBoxBigHoles";
			this.textBoxBigHoles.Size = new System.Drawing.Size(80, 20);
			this.textBoxBigHoles.TabIndex = 1;
			this.textBoxBigHoles.Tag = null;
			this.textBoxBigHoles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxBigHoles.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxBigHoles.Leave += new System.EventHandler(this.textBoxBigHoles_Leave);
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										  new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
																																							1,
																																							0,
																																							0,
																																							0}), null, true, true)});
			this.textBoxMineArea.Location = new System.Drawing.Point(136, 21);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.Size = new System.Drawing.Size(80, 20);
			this.textBoxMineArea.TabIndex = 0;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxMineArea.ValueChanged += new System.EventHandler(this.textBoxMineArea_ValueChanged);
			// 
			// comboBoxActivityCycle
			// 
			this.comboBoxActivityCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxActivityCycle.Location = new System.Drawing.Point(96, 72);
			this.comboBoxActivityCycle.Name = "comboBoxActivityCycle";
			this.comboBoxActivityCycle.TabIndex = 2;
			this.comboBoxActivityCycle.SelectedIndexChanged += new System.EventHandler(this.comboBoxActivityCycle_SelectedIndexChanged);
			// 
			// labelActivityCycle
			// 
			this.labelActivityCycle.Location = new System.Drawing.Point(8, 77);
			this.labelActivityCycle.Name = "labelActivityCycle";
			this.labelActivityCycle.Size = new System.Drawing.Size(96, 16);
			this.labelActivityCycle.TabIndex = 3;
			this.labelActivityCycle.Text = "Activity cycle:";
			// 
			// comboBoxRockProfile
			// 
			this.comboBoxRockProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRockProfile.Location = new System.Drawing.Point(96, 46);
			this.comboBoxRockProfile.Name = "comboBoxRockProfile";
			this.comboBoxRockProfile.TabIndex = 1;
			this.comboBoxRockProfile.SelectedIndexChanged += new System.EventHandler(this.comboBoxRockProfile_SelectedIndexChanged);
			// 
			// labelRockProfile
			// 
			this.labelRockProfile.Location = new System.Drawing.Point(8, 52);
			this.labelRockProfile.Name = "labelRockProfile";
			this.labelRockProfile.Size = new System.Drawing.Size(96, 16);
			this.labelRockProfile.TabIndex = 3;
			this.labelRockProfile.Text = "Rock property:";
			// 
			// labelArea
			// 
			this.labelArea.Location = new System.Drawing.Point(8, 27);
			this.labelArea.Name = "labelArea";
			this.labelArea.Size = new System.Drawing.Size(80, 16);
			this.labelArea.TabIndex = 3;
			this.labelArea.Text = "Area:";
			// 
			// buttonShowActivityCycle
			// 
			this.buttonShowActivityCycle.Location = new System.Drawing.Point(216, 72);
			this.buttonShowActivityCycle.Name = "buttonShowActivityCycle";
			this.buttonShowActivityCycle.Size = new System.Drawing.Size(24, 23);
			this.buttonShowActivityCycle.TabIndex = 3;
			this.buttonShowActivityCycle.Text = "...";
			this.buttonShowActivityCycle.Click += new System.EventHandler(this.buttonShowActivityCycle_Click);
			// 
			// textBoxName
			// 
			this.textBoxName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxName.Location = new System.Drawing.Point(104, 0);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.PostValidatingEvent;
			this.textBoxName.TabIndex = 0;
			this.textBoxName.Tag = null;
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			this.textBoxName.PostValidating += new C1.Win.C1Input.PostValidationEventHandler(this.c1TextBox1_PostValidating);
			this.textBoxName.Leave += new System.EventHandler(this.textBoxName_Leave);
			// 
			// textBoxLength
			// 
			this.textBoxLength.DataType = typeof(double);
			this.textBoxLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxLength.Location = new System.Drawing.Point(136, 24);
			this.textBoxLength.Name = "textBoxLength";
			this.textBoxLength.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.PostValidatingEvent;
			this.textBoxLength.Size = new System.Drawing.Size(64, 20);
			this.textBoxLength.TabIndex = 2;
			this.textBoxLength.Tag = null;
			this.textBoxLength.ValueChanged += new System.EventHandler(this.textBoxLength_ValueChanged);
			// 
			// labelLength
			// 
			this.labelLength.BackColor = System.Drawing.Color.Transparent;
			this.labelLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLength.Location = new System.Drawing.Point(3, 27);
			this.labelLength.Name = "labelLength";
			this.labelLength.Size = new System.Drawing.Size(133, 16);
			this.labelLength.TabIndex = 24;
			this.labelLength.Text = "Length:";
			// 
			// SectionAdvancedFaceDrilling
			// 
			this.Controls.Add(this.textBoxLength);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.buttonColor);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.groupBoxDevelopment);
			this.Name = "SectionAdvancedFaceDrilling";
			this.Size = new System.Drawing.Size(256, 296);
			this.groupBoxDevelopment.ResumeLayout(false);
			this.groupBoxDrillParameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoleLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxSmallHoles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBigHoles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).EndInit();
			this.ResumeLayout(false);

		}

	}
}
