/*
 * A WinForms property panel that shows and edits the cable-bolting settings of one or more
 * selected AdvancedGraphicSection objects. LoadLists fills the combo boxes from the shared
 * DataStorage catalogues, and LoadData then copies the first section's values into the editors,
 * tinting each editor whose value differs in a later section. While EnableEvents is false the
 * change handlers write nothing back. Once it is true, each handler converts display units to
 * metres or kilograms per metre, writes the value into every selected section and reports the edit
 * through DirtyCallback. The name and ring-spacing boxes write on Leave, guarded by their dirty
 * flags; the other editors write on each value or selection change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyvoLia.Baseclasses;
using PelviNor;
using C1.Win.C1Input;
using SimCore;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Property box for advanced cable bolting sections.
	/// </summary>
	public class SectionAdvancedCableBolting : BaseSectionProperties
	{		
		private Label labelCement;
		private ComboBox comboBoxCement;
		private Label labelDrillsiteLength;
		private C1.Win.C1Input.C1NumericEdit textBoxDrillsiteLength;
		private C1.Win.C1Input.C1TextBox textBoxLength;		
		private Label labelLength;
		private C1.Win.C1Input.C1NumericEdit textBoxCementAmountPerMeter;
		private Label labelCementAmount;
		private C1.Win.C1Input.C1NumericEdit textBoxCementWC;
		private Label labelWC;
		/// <summary>
		/// Labels the repeat-pattern distance box; SetLabels rebuilds its caption with the current
		/// small distance unit, as it does for the other unit-bearing labels.
		/// </summary>
		private Label labelRingSpacing;

		/// <summary>
		/// Sections currently being edited, as passed to LoadData; null when nothing is selected,
		/// and then every handler that checks it writes nothing.
		/// </summary>
		private GraphicSection[] SectionList;
		/// <summary>
		/// Set once the tooltips are attached, so repeated Init calls only refresh the labels.
		/// </summary>
		private bool initialized = false;
		/// <summary>
		/// Set by TextChanged on the name box while events are enabled; textBoxName_Leave writes
		/// the name only when it is set, and only LoadData clears it.
		/// </summary>
		private bool TextDirty = false;
		/// <summary>
		/// Set by TextChanged on the repeat-pattern box while events are enabled;
		/// textBoxRepeatPattern_Leave writes the distance only when it is set, and only LoadData
		/// clears it.
		/// </summary>
		private bool RepeatPatternDirty = false;
		/// <summary>
		/// Colour shown on buttonColor: the first section's drawing colour, Gray when no section is
		/// loaded, or the colour last picked in the dialog.
		/// </summary>
		private System.Drawing.Color SectionColor;
		/// <summary>
		/// Called after an edit has been written into the sections.
		/// </summary>
		DirtyDelegate DirtyCallback;
		/// <summary>
		/// Per-activity change flags from the last accepted ActivityListForm edit; cleared when
		/// another activity cycle is chosen.
		/// </summary>
		bool[] ActivityDirtyFlags;

		/// <summary>
		/// Replaced in the constructor by the name box's own back colour, so ResetBackColor returns
		/// editors to their normal colour. Within this class the field hides the inherited static
		/// Control.DefaultBackColor.
		/// </summary>
		System.Drawing.Color DefaultBackColor = System.Drawing.Color.Yellow;
		/// <summary>
		/// Back colour given to an editor when the selected sections disagree on its value; the
		/// editor then keeps showing the first section's value.
		/// </summary>
		public System.Drawing.Color ColorDifferent = System.Drawing.Color.LightSkyBlue;
		/// <summary>
		/// False while LoadData fills the editors, so the change handlers neither write the
		/// displayed values back into the sections nor mark them dirty.
		/// </summary>
		bool EnableEvents = true;

		private System.Windows.Forms.Button buttonShowActivityCycle;
		private C1.Win.C1Input.C1TextBox textBoxName;
		private System.Windows.Forms.GroupBox groupBoxActivityParameters;
		private Label labelDrillBit;
		private ComboBox comboBoxDrillBit;
		private C1.Win.C1Input.C1NumericEdit textBoxRepeatPattern;
		private Label labelDrillPattern;
		private ComboBox comboBoxDrillPattern;
		private System.Windows.Forms.Button buttonColor;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.GroupBox groupBoxDevelopment;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private System.Windows.Forms.ComboBox comboBoxActivityCycle;
		private System.Windows.Forms.Label labelActivityCycle;
		private System.Windows.Forms.ComboBox comboBoxRockProfile;
		private System.Windows.Forms.Label labelRockProfile;
		private System.Windows.Forms.Label labelArea;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The order matters. Init needs the designer controls, DefaultBackColor must be captured
		/// before LoadData resets colours, and LoadLists must add the None entries before LoadData
		/// selects index 0 in the rock and activity boxes.
		/// </summary>
		public SectionAdvancedCableBolting(DirtyDelegate dirtyCallback, ToolTip toolTip)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			
			Init(toolTip);

			this.DirtyCallback = dirtyCallback;

			DefaultBackColor = textBoxName.BackColor;

			BackColor = DataStorage.Instance.FrameBackgroundColor;

			// Populate lists
			LoadLists(true, true, true, true, true);

			// Load some initial data
			LoadData(null, false);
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
		/// Tooltips are attached only on the first call; the unit-bearing labels are refreshed on
		/// every call.
		/// </summary>
		private void Init(ToolTip toolTip)
		{
			if (!initialized)
			{
				// Setup tooltips
				toolTip.SetToolTip(textBoxName, DataStorageResource.textBoxName_Tooltip_Text);
				toolTip.SetToolTip(textBoxMineArea, DataStorageResource.textBoxArea_Tooltip_Text);
				toolTip.SetToolTip(buttonColor, DataStorageResource.buttonColor_Tooltip_Text);
				toolTip.SetToolTip(comboBoxRockProfile, DataStorageResource.comboBoxRockProfile_Tooltip_Text);
				toolTip.SetToolTip(comboBoxActivityCycle, DataStorageResource.comboBoxActivityCycle_Tooltip_Text);
				toolTip.SetToolTip(textBoxRepeatPattern, DataStorageResource.textBoxRepeatPattern_Tooltip_Text);
				toolTip.SetToolTip(comboBoxDrillPattern, DataStorageResource.comboBoxDrillPattern_Tooltip_Text);
				toolTip.SetToolTip(textBoxDrillsiteLength, DataStorageResource.textBoxDefaultAdvanceLength_Tooltip_Text);
				toolTip.SetToolTip(comboBoxCement, DataStorageResource.comboBoxCement_Tooltip_Text);
				toolTip.SetToolTip(comboBoxDrillBit, DataStorageResource.comboBoxDrillBit_Tooltip_Text);	
				// The cement tooltip embeds the small distance unit string, formatted once when
				// the tooltips are first attached.
				toolTip.SetToolTip(textBoxCementAmountPerMeter, String.Format(DataStorageResource.textBoxCementAmountPerMeter_Tooltip_Text, DataStorage.Instance.Settings.SmallDistanceUnitString));
				toolTip.SetToolTip(textBoxCementWC, DataStorageResource.textBoxCementWC_Tooltip_Text);	
				toolTip.SetToolTip(buttonShowActivityCycle, DataStorageResource.buttonShowActivityCycle_Tooltip_Text);	
				initialized = true;
			}
			// Labels
			SetLabels();
		}

		#region Overrides
		/// <summary>
		/// Fills the editors from the given sections, or clears and disables them when sections is
		/// null. makeComparingRun only decides whether the mine area box is editable.
		/// </summary>
		public override void LoadData(GraphicSection[] sections, bool makeComparingRun)
		{
			// The TextChanged, SelectedIndexChanged and ValueChanged handlers check this flag, so
			// the values assigned below are not written back to the sections.
			EnableEvents = false;
			// Removes the first activity-cycle entry whose GlobalActivityCycle is false, before
			// entries for the new sections are inserted further down.
			RemoveSectionActivityCycle();
			SectionList = sections;
			AdvancedGraphicSection editSection = null;
			AdvancedGraphicSection		currentSection = null;
			if (sections != null)
			{
				// A non-null array is expected to hold at least one section; the first section's
				// drawing colour sets the button icon for the whole selection.
				SectionColor = ViewPanel.GetColour(((SectionGraphics)sections[0].GetDrawingGraphics()).GetColour());
			}
			else
			{
				SectionColor = Color.Gray;
			}

			// Clear
			if (sections == null)
			{
				textBoxName.Enabled = true;
				textBoxName.Text = "";

				textBoxLength.Enabled = true;
				textBoxLength.Text = "";

				// Restores the normal back colours and disables every child control recursively,
				// leaving the panel read-only while nothing is selected.
				ResetBackColor(this);				
				DrawButtonIcon(buttonColor, SectionColor);

				textBoxMineArea.Value = null;
                // Rock profile and activity cycle go to their None entry at index 0; the remaining
                // combo boxes are left with no selection.
                comboBoxRockProfile.SelectedIndex = 0;
				comboBoxActivityCycle.SelectedIndex = 0;

				textBoxDrillsiteLength.Value = null;
                textBoxRepeatPattern.Value = null;
                comboBoxDrillPattern.SelectedIndex = -1;				
				comboBoxDrillBit.SelectedIndex = -1;
				comboBoxCement.SelectedIndex = -1;
				textBoxCementAmountPerMeter.Value = null;
                textBoxCementWC.Value = null;
			}
			else	// Enable and set properties that are different
			{
				// SetEnable turns every control on; the mine area box and the cement amount and
				// W/C boxes are narrowed again further down.
				SetEnable(this);

				// Mine area
				textBoxMineArea.Enabled = !makeComparingRun;

				// Fill the boxes with general data
				for (int i = 0; i < sections.Length; i++)
				{
					// Each section after the first is compared with the first (currentSection); a
					// field that differs tints its editor and leaves the first section's value
					// showing. For lengths 10, 10 and 12 m, the box shows 10 m in the small unit
					// and turns ColorDifferent on the third section.
					editSection = (AdvancedGraphicSection)sections[i];
					
					if (i == 0)
					{
						DrawButtonIcon(buttonColor, SectionColor);				
					}				

					// Custom name if different
					if (currentSection != null && currentSection.description != editSection.description)
					{
						textBoxName.BackColor = ColorDifferent;
					}
					else
					{					
						textBoxName.Text = editSection.description;
					}

					// Custom length if different
					if (currentSection != null && currentSection.length != editSection.length)
					{
						textBoxLength.BackColor = ColorDifferent;
					}
					else
					{					
						// Sections store metres; the box shows the small distance unit from the
						// settings.
						textBoxLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(editSection.length);
					}

					// Mine area if different
					if (currentSection != null && currentSection.Area != editSection.Area)
					{
						textBoxMineArea.BackColor = ColorDifferent;
					}
					else
					{
						textBoxMineArea.Value = editSection.Area;
					}

					// Check rock profile
					if ( currentSection != null && currentSection.RockPropertyGUID != editSection.RockPropertyGUID )
					{
						comboBoxRockProfile.BackColor = ColorDifferent;
					}
					else
					{
						// A GUID with no defined profile selects None. A profile that exists but
						// has no entry in the box keeps the current selection, or falls back to
						// None if nothing is selected.
						RockProfile rock = DataStorage.Instance.DefinedRockProfiles.FindProfile(editSection.RockPropertyGUID);
						if (rock == null)
						{
							comboBoxRockProfile.SelectedIndex = 0;
						}
						else
						{
							RockProfileInfo info = null;
							int j = 0;
							for ( ;j < comboBoxRockProfile.Items.Count; j++)
							{
								info = (RockProfileInfo)comboBoxRockProfile.Items[j];
								if (info.GUID.Equals(rock.ID))
								{
									comboBoxRockProfile.SelectedIndex = j;
									break;
								}
							}
							if (comboBoxRockProfile.SelectedIndex < 0)
							{
								comboBoxRockProfile.SelectedIndex = 0;
							}
						}
					}

					// Activity cycle
					if (currentSection != null)
					{
						// For later sections the cycle counts as different when only one side has
						// a cycle or when the two IDs differ.
						if ( (currentSection.ActivityCycle != null || editSection.ActivityCycle != null) &&
							(currentSection.ActivityCycle == null && editSection.ActivityCycle != null || 
							currentSection.ActivityCycle != null && editSection.ActivityCycle == null || 
							currentSection.ActivityCycle.ID != editSection.ActivityCycle.ID ))
						{
							comboBoxActivityCycle.BackColor = ColorDifferent;
						}
					}
					else
					{
						// Only the first section fills the box. Next to the matching global entry
						// at index j it inserts an entry holding a Clone(-1) of the section's own
						// cycle, named "<name>-Local", and selects it, which pushes the global
						// entry to j + 1. If no entry has the cycle's ID, the selection is left
						// unchanged.
						ActivityList local = editSection.ActivityCycle;
						if (local == null)
						{
							comboBoxActivityCycle.SelectedIndex = 0;
						}
						else
						{
							ActivityCycleInfo info = null;
							for (int j = 0; j < comboBoxActivityCycle.Items.Count; j++)
							{
								info = (ActivityCycleInfo)comboBoxActivityCycle.Items[j];
								if (info.ActivityCycleID == local.ID)
								{
									comboBoxActivityCycle.Items.Insert(j, new ActivityCycleInfo(local.Clone(-1), String.Format("{0}-Local", local.Name)));
									comboBoxActivityCycle.SelectedIndex = j;
									break;
								}
							}
						}
					}

					// Check drilling pattern distance
					if (currentSection != null && ((GraphicAdvancedCableBoltActivity)currentSection.CableBoltProperties).RepeatPatternDistance != ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).RepeatPatternDistance )
					{
						textBoxRepeatPattern.BackColor = ColorDifferent;
					}
					else
					{
						// Shown in small distance units.
						textBoxRepeatPattern.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).RepeatPatternDistance);
					}

					// Check drilling pattern ID
					if (currentSection != null && ((GraphicAdvancedCableBoltActivity)currentSection.CableBoltProperties).DrillPatternID != ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).DrillPatternID )
					{
						comboBoxDrillPattern.BackColor = ColorDifferent;
					}
					else
					{
						// A negative ID means no pattern is set, and the current selection is
						// kept; the drill bit below is handled the same way.
						int id = ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).DrillPatternID;
						if (id >= 0)
						{
							DrillPatternInfo drill = null;
							for (int j = 0; j < comboBoxDrillPattern.Items.Count; j++)
							{
								drill = (DrillPatternInfo)comboBoxDrillPattern.Items[j];
								if (drill.DrillPatternID == id)
								{
									comboBoxDrillPattern.SelectedIndex = j;
									break;
								}
							}
						}
					}

					// Check drillbit ID
					if (currentSection != null && ((GraphicAdvancedCableBoltActivity)currentSection.CableBoltProperties).DrillbitID != ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).DrillbitID)
					{
						comboBoxDrillBit.BackColor = ColorDifferent;
					}
					else
					{
						int id = ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).DrillbitID;
						if (id >= 0)
						{
							MaterialInformation material = null;							
							for (int j = 0; j < comboBoxDrillBit.Items.Count; j++)
							{
								material = (MaterialInformation)comboBoxDrillBit.Items[j];
								if (material.ID == id)
								{
									comboBoxDrillBit.SelectedIndex = j;
									break;
								}
							}
						}
					}

					// Check cement ID
					if (currentSection != null && ((GraphicAdvancedCableBoltActivity)currentSection.CableBoltProperties).CementID != ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementID)
					{
						comboBoxCement.BackColor = ColorDifferent;
					}
					else
					{
						int id = ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementID;
						if (id >= 0)
						{
							MaterialInformation material = null;							
							for (int j = 0; j < comboBoxCement.Items.Count; j++)
							{
								material = (MaterialInformation)comboBoxCement.Items[j];
								if (material.ID == id)
								{
									// Setting SelectedIndex to its current value raises no event,
									// so the handler is called directly to refresh the enabled
									// state of the cement fields.
									if ( comboBoxCement.SelectedIndex == j )
									{
										comboBoxCement_SelectedIndexChanged(null, null);
									}
									comboBoxCement.SelectedIndex = j;									
									break;
								}
							}
						}
						else
						{
							// A negative cement ID selects None. The direct call runs with events
							// disabled, so it only disables the cement amount and W/C boxes that
							// SetEnable turned on and writes nothing to the sections.
							comboBoxCement.SelectedIndex = 0;
							comboBoxCement_SelectedIndexChanged(null, null);
						}

					}

					// Check cement WC
					if (currentSection != null && ((GraphicAdvancedCableBoltActivity)currentSection.CableBoltProperties).CementWC != ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementWC)
					{
						textBoxCementWC.BackColor = ColorDifferent;
					}
					else
					{
						// The water/cement ratio is stored and shown as it is, with no unit
						// conversion.
						textBoxCementWC.Value = ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementWC;
					}

					// Check cement amount
					if (currentSection != null && ((GraphicAdvancedCableBoltActivity)currentSection.CableBoltProperties).CementAmountPerMeter != ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementAmountPerMeter)
					{
						textBoxCementAmountPerMeter.BackColor = ColorDifferent;
					}
					else
					{
						// Stored as kilograms per metre; shown in the small weight per small
						// distance unit.
						textBoxCementAmountPerMeter.Value = DataStorage.Instance.Settings.Convert2SmallWeightPerSmallDistanceFromKiloPerMeter(((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementAmountPerMeter);
					}

					// Check length per drillsite
					if (currentSection != null && ((GraphicAdvancedCableBoltActivity)currentSection.CableBoltProperties).LengthPerDrillsite != ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).LengthPerDrillsite)
					{
						textBoxDrillsiteLength.BackColor = ColorDifferent;
					}
					else
					{
						textBoxDrillsiteLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).LengthPerDrillsite);
					}					

					// Update pointer
					if (i == 0)
					{
						// Only the first section becomes the reference, so each later section is
						// compared with it and not with its neighbour.
						currentSection = editSection;
					}
				}
			}

			// Clearing the dirty flags stops a name or ring-spacing edit made before this load
			// from being written into the newly loaded sections on the next Leave.
			TextDirty = false;
			RepeatPatternDirty = false;
			EnableEvents = true;
		}

		/// <summary>
		/// Each flagged group is rebuilt in four steps: remember the selected item, clear the box,
		/// re-add the catalogue entries, then reselect the entry with the same GUID or ID. The
		/// index allows for a None entry at 0 where the box has one. The cement list is rebuilt
		/// under the drillBit flag.
		/// </summary>
		public override void LoadLists(bool activities, bool rockProperties, bool drillBit, bool rods, bool extra)
		{
			// Rock profiles
			if (rockProperties)
			{
				// Save
				RockProfileInfo rock = null;
				RockProfileInfo selectedRock = null;
				if (comboBoxRockProfile.SelectedIndex >= 0)
				{
					selectedRock = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
				}
				comboBoxRockProfile.Items.Clear();

				// Add none
				rock = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
				comboBoxRockProfile.Items.Add(rock);
				if (selectedRock != null)
				{
					if (selectedRock.GUID.Equals(rock.GUID))
					{
						comboBoxRockProfile.SelectedIndex = 0;
					}
				}						

				// Add entries
				for (int i = 0; i < DataStorage.Instance.DefinedRockProfiles.Count; i++)
				{
					rock = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
					comboBoxRockProfile.Items.Add(rock);
					if (selectedRock != null)
					{
						if (selectedRock.GUID.Equals(rock.GUID))
						{
							// Defined profile i sits at index i + 1 because None occupies index 0.
							comboBoxRockProfile.SelectedIndex = i + 1;
						}
					}
				}
			}

			// Activities - activity cycles
			if ( activities )
			{
				// Save and clear
				ActivityCycleInfo info = null;
				ActivityCycleInfo selectedInfo = null;

				if (comboBoxActivityCycle.SelectedIndex >= 0)
				{
					selectedInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
				}
				comboBoxActivityCycle.Items.Clear();
				
				// Add NONE
				comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(null, DataStorageResource.General_NoneWord_Text));
				// The None entry carries no cycle and is selected when nothing, or None, was
				// selected before.
				if (selectedInfo == null || selectedInfo.Cycle == null)
				{
					comboBoxActivityCycle.SelectedIndex = 0;
				}

				// Add entries
				if (DataStorage.Instance.DefinedActivityCycles != null)
				{
					// Only cycles of the AdvancedCableBolting activity type are offered. Each
					// entry holds a Clone(-1) of the catalogue list, and the previous selection is
					// matched by ActivityCycleID.
					ActivityList[] lists = DataStorage.Instance.DefinedActivityCycles.FindCycle(SyvoLia.Baseclasses.ActivityTypeEnum.AdvancedCableBolting, 1);
					if (lists != null)
					{
						for (int i = 0; i < lists.Length; i++)
						{
							// Copy
							info = new ActivityCycleInfo(lists[i].Clone(-1), null);				
							comboBoxActivityCycle.Items.Add(info);

							if (selectedInfo != null && selectedInfo.ActivityCycleID == info.ActivityCycleID)
							{
								comboBoxActivityCycle.SelectedIndex = i + 1;// account for NONE							
							}
						}
					}
				}
			}	
								
			// Drill bit			
			if (drillBit)
			{
				MaterialInformation info = null;
				MaterialInformation selectedInfo = null;

				// Store previous selected value and then clear
				if (comboBoxDrillBit.SelectedIndex >= 0)
				{
					selectedInfo = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
				}
				comboBoxDrillBit.Items.Clear();
								
				if (DataStorage.Instance.DefinedMaterials != null)
				{
					// Drill bits have no None entry, so catalogue bit i sits at index i; if the
					// previously selected bit is gone, the box is left with no selection.
					GraphicMaterialInfo[] materials = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
					if (materials != null)
					{
						for (int i = 0; i < materials.Length; i++)
						{
							// Copy
							info = new MaterialInformation(materials[i]);				
							comboBoxDrillBit.Items.Add(info);

							if (selectedInfo != null && selectedInfo.ID == info.ID)
							{
								comboBoxDrillBit.SelectedIndex = i;							
							}
						}
					}
				}			

				// Store previous selected value and then clear
				info = null;
				selectedInfo = null;
				if (comboBoxCement.SelectedIndex >= 0)
				{
					selectedInfo = (MaterialInformation)comboBoxCement.Items[comboBoxCement.SelectedIndex];
				}
				comboBoxCement.Items.Clear();
								
				// None				
				info = new MaterialInformation(null);
				comboBoxCement.Items.Add(info);
				// A previous selection with ID -1 is treated as None and reselected at index 0.
				if (selectedInfo == null || selectedInfo.ID == -1)
				{
					comboBoxCement.SelectedIndex = 0;
				}

				if (DataStorage.Instance.DefinedMaterials != null)
				{
					GraphicMaterialInfo[] materials = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Cement);
					if (materials != null)
					{
						for (int i = 0; i < materials.Length; i++)
						{
							// Copy
							info = new MaterialInformation(materials[i]);				
							comboBoxCement.Items.Add(info);

							if (selectedInfo != null && selectedInfo.ID == info.ID)
							{
								comboBoxCement.SelectedIndex = i + 1; // account for None							
							}
						}
					}
				}			
			}

			// These lists are only relevant for face - drilling
			if (extra)
			{
				// Drill patterns likewise have no None entry and keep catalogue order, so pattern
				// i sits at index i.
				DrillPatternInfo info = null;				
				DrillPatternInfo selectedInfo = null;

				// Store previous selected value and then clear
				if (comboBoxDrillPattern.SelectedIndex >= 0)
				{
					selectedInfo = (DrillPatternInfo)comboBoxDrillPattern.Items[comboBoxDrillPattern.SelectedIndex];
				}
				comboBoxDrillPattern.Items.Clear();

				// Drill pattern
				if (DataStorage.Instance.DefinedDrillPatterns != null)
				{
					for (int i = 0; i < DataStorage.Instance.DefinedDrillPatterns.Count; i++)
					{
						// Copy
						info = new DrillPatternInfo(DataStorage.Instance.DefinedDrillPatterns[i]);				
						comboBoxDrillPattern.Items.Add(info);
						if (selectedInfo != null && selectedInfo.DrillPatternID == info.DrillPatternID)
						{
							comboBoxDrillPattern.SelectedIndex = i;							
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the unit-bearing captions from the current settings, so the units named on
		/// screen match those used by the conversions in LoadData and the handlers.
		/// </summary>
		public override void SetLabels()
		{
			labelLength.Text = String.Format(DataStorageResource.Label_SectionLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
			labelCementAmount.Text = String.Format(DataStorageResource.Label_CementAmountPerLength_Text, DataStorage.Instance.Settings.WeightSmallUnitString, DataStorage.Instance.Settings.SmallDistanceUnitString);			
			labelRingSpacing.Text = String.Format(DataStorageResource.Label_RingSpacing_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
			labelDrillsiteLength.Text = String.Format(DataStorageResource.Label_DrillsiteLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
		}
		#endregion

		#region Private
		/// <summary>
		/// Removes at most one entry, the first whose GlobalActivityCycle is false, and then stops.
		/// </summary>
		private void RemoveSectionActivityCycle()
		{
			ActivityCycleInfo info = null;
			for (int i = 0; i < comboBoxActivityCycle.Items.Count; i++)
			{
				info = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
				if ( !info.GlobalActivityCycle )
				{
					comboBoxActivityCycle.Items.RemoveAt(i);
					return;
				}
			}
		}
		/// <summary>
		/// Paints a 16x16 bitmap with a filled 15x15 square of the given colour and sets it as the
		/// button image; Refresh repaints the button at once.
		/// </summary>
		private void DrawButtonIcon(Button btn, Color col)
		{
			Bitmap bitmap = new Bitmap(16,16);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
			Brush b = new SolidBrush(col);
			g.FillRectangle(b, 0,0,15,15);			
			btn.Image = bitmap;
			btn.Refresh();
		}

		/// <summary>
		/// Opens a colour dialog preset to col. On OK it writes the chosen colour back through the
		/// ref and returns true; otherwise col keeps its value and false is returned.
		/// </summary>
		private bool ChangeColor(ref Color col)
		{			
			// Dialog
			ColorDialog dialog = new ColorDialog();
			dialog.Color = col;			
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				col = dialog.Color;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Recursively gives every C1 edit box and combo box the default back colour and disables
		/// every control, labels and group boxes included.
		/// </summary>
		private void ResetBackColor(Control main)
		{
			if (main.Controls != null)
			{
				foreach(Control c in main.Controls)
				{
					if (c is C1NumericEdit || c is C1TextBox || c is ComboBox)
					{
						c.BackColor = DefaultBackColor;
					}
					c.Enabled = false;
					if (c.Controls != null && c.Controls.Count > 0)
					{
						ResetBackColor(c);
					}
				}
			}
		}

		/// <summary>
		/// Recursively enables every child control; back colours are not touched.
		/// </summary>
		private void SetEnable(Control main)
		{            
			if (main.Controls != null &&  main.Controls.Count > 0)
			{
				foreach(Control c in main.Controls)
				{	                
					{
						c.Enabled = true;
					}

					// A div => recurse
					if (c.Controls != null && c.Controls.Count > 0)
					{
						SetEnable(c);
					}
				}
			}
		}
		#endregion 

		#region Delegates
		/// <summary>
		/// With three sections and the text "Drift", the names become "Drift", "Drift_1" and
		/// "Drift_2", so only the first section keeps the exact text. TextDirty stays set, so each
		/// later Leave rewrites the names until the next LoadData; any exception is swallowed and
		/// no dirty notice is sent.
		/// </summary>
		private void textBoxName_Leave(object sender, EventArgs e)
		{			
            if (SectionList != null && TextDirty)
			{
				try
				{
					AdvancedGraphicSection editSection = null;
					string text = textBoxName.Text;
					for (int i = 0; i < SectionList.Length; i++)
					{
						editSection = (AdvancedGraphicSection)SectionList[i];

						if (i == 0)
						{
							editSection.description = text;
						}
						else
						{						
							editSection.description = String.Format("{0}_{1}", text, i);
						}
					}
					
					DirtyCallback();
				}
				catch 
				{		
				}
			}
		}	

		
		/// <summary>
		/// Starts from the first section's colour. On OK it applies the picked colour, converted
		/// through ViewPanel.GetColour, to the drawing graphics of every selected section.
		/// </summary>
		private void buttonColor_Click(object sender, EventArgs e)
		{
			float[] col = ((SectionGraphics)SectionList[0].GetDrawingGraphics()).GetColour();
			Color oldColor = ViewPanel.GetColour(col);

			if (ChangeColor(ref oldColor) == true)
			{
				DrawButtonIcon((Button)sender, oldColor);
				SectionColor = oldColor;

				AdvancedGraphicSection editSection = null;

				for (int i = 0; i < SectionList.Length; i++)
				{
					editSection = (AdvancedGraphicSection)SectionList[i];

					((SectionGraphics)editSection.GetDrawingGraphics()).SetColour(ViewPanel.GetColour(SectionColor));
				}
			}
		}
		
		/// <summary>
		/// Writes the selected profile's GUID into every section; Guid.Empty is used only if the
		/// entry itself is null.
		/// </summary>
		private void comboBoxRockProfile_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				RockProfileInfo rock = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
				Guid guid = Guid.Empty;
				if (rock != null)
				{
					guid = rock.GUID;
				}	

				AdvancedGraphicSection editSection = null;

				for (int i = 0; i < SectionList.Length; i++)
				{
					editSection = (AdvancedGraphicSection)SectionList[i];
					editSection.RockPropertyGUID = guid;
				}

				DirtyCallback();
			}
		}

		/// <summary>
		/// Writes the chosen cycle into every section, each getting the result of its own Clone(-1)
		/// call. Choosing the None entry, whose Cycle is null, removes the cycle from every
		/// section. Having no selection at all throws, and earlier activity edit flags are
		/// discarded.
		/// </summary>
		private void comboBoxActivityCycle_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				// Get selected item
				ActivityCycleInfo info = null;
				if (comboBoxActivityCycle.SelectedIndex >= 0)
				{
					info = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
				}

				// We must have a valid list
				ActivityList list = null;
				if (info == null)
				{
					throw new Exception("Must have a valid activity cycle!");
				}
				else if (info.Cycle != null)
				{
					list = info.Cycle;
				}

				// Loop through sections
				AdvancedGraphicSection editSection = null;
				for (int i = 0; i < SectionList.Length; i++)
				{
					// Get section
					editSection = (AdvancedGraphicSection)SectionList[i];

					// Set cycle
					if (list != null)
					{
						editSection.ActivityCycle = list.Clone(-1);
					}
					else
					{
						editSection.ActivityCycle = null;
					}
				}
				
				ActivityDirtyFlags = null;
				DirtyCallback();
			}
		}		

		/// <summary>
		/// UpdateUniqueConsumables is called once for each section whose bit actually changes. With
		/// bits 4, 4 and 7 and bit 7 chosen, it is called twice with (4, 7) and the third section
		/// is left as is; DirtyCallback runs even when nothing changed.
		/// </summary>
		private void comboBoxDrillBit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				// Get selected item
				int id = -1;
				MaterialInformation mat = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
				if (mat != null)
				{
					id = mat.ID;
				}
				// Loop through sections
				AdvancedGraphicSection editSection = null;				
				for (int i = 0; i < SectionList.Length; i++)
				{
					editSection = (AdvancedGraphicSection) SectionList[i];
					int oldID = ((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).DrillbitID;
						
					if ( oldID != id)
					{
						// Update list of special materials used in the scene
						GraphicLayout.UpdateUniqueConsumables(oldID, id);
						((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).DrillbitID = id;
					}
				}
				DirtyCallback();
			}
		}

		/// <summary>
		/// The dialog edits the cycle held by the selected combo entry. On OK with changes, each
		/// activity whose flag is set is copied by position into every selected section's cycle, so
		/// each of those cycles must have at least as many positions as there are flags.
		/// </summary>
		private void buttonShowActivityCycle_Click(object sender, EventArgs e)
		{
			// Get selected item
			ActivityCycleInfo info = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
			
			if (info.Cycle != null)
			{
				ActivityListForm form = new ActivityListForm(info.Cycle);

				if (form.ShowDialog() == DialogResult.OK)
				{
					if (form.Dirty){
						
						ActivityDirtyFlags = form.ActivityDirtyFlags;
						// loop through sections
						AdvancedGraphicSection editSection = null;
						for (int i = 0; i < SectionList.Length; i++)
						{
							editSection = (AdvancedGraphicSection)SectionList[i];						

							// loop through activites
							for (int j = 0; j < ActivityDirtyFlags.Length; j++)
							{
								if (ActivityDirtyFlags[j])
								{
									// replace changed activity
									editSection.ActivityCycle[j] = form.Activities[j];							
								}
							}
						}

						DirtyCallback();
					}
				}
			}
		}

		/// <summary>
		/// Rejects names that CHelper.Instance.CheckString refuses, in addition to the designer's
		/// NoEmptyString rule on the same box.
		/// </summary>
		private void c1TextBox1_PostValidating(object sender, C1.Win.C1Input.PostValidationEventArgs e)
		{
			string tmp = Convert.ToString(e.Value);
			if (!CHelper.Instance.CheckString(tmp))
			{
				e.Succeeded = false;
				e.ErrorInfo.ErrorMessage = "Section name is invalid!";
				return;
			}

			e.Succeeded = true;
		}
		#endregion

		/// <summary>
		/// Writes the selected pattern's DrillPatternID into every section; -1 is kept only if the
		/// entry itself is null.
		/// </summary>
		private void comboBoxDrillPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				int id = -1;
				DrillPatternInfo info = (DrillPatternInfo)comboBoxDrillPattern.Items[comboBoxDrillPattern.SelectedIndex];
				if (info != null)
				{
					id = info.DrillPatternID;
				}
	
				AdvancedGraphicSection editSection = null;
				for (int i = 0; i < SectionList.Length; i++)
				{
					editSection = (AdvancedGraphicSection) SectionList[i];
					((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).DrillPatternID = id;
				}
				DirtyCallback();
			}
		}

		private void textBoxRepeatPattern_Leave(object sender, EventArgs e)
		{
			if (SectionList != null && RepeatPatternDirty)
			{
				try
				{
					AdvancedGraphicSection editSection = null;
					double d = Convert.ToDouble(textBoxRepeatPattern.Value);
					d = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(d);

					for (int i = 0; i < SectionList.Length; i++)
					{
						editSection = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).RepeatPatternDistance = d;
					}
					
					DirtyCallback();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Only user edits mark the name dirty; the text that LoadData sets does not.
		/// </summary>
		private void textBoxName_TextChanged(object sender, EventArgs e)
		{
			if (EnableEvents)
			{
				TextDirty = true;
			}
		}

		private void textBoxRepeatPattern_TextChanged(object sender, EventArgs e)
		{
			if (EnableEvents)
			{
				RepeatPatternDirty = true;
			}
		}

		/// <summary>
		/// The value is converted before the EnableEvents check, so a value that cannot be
		/// converted is swallowed in both states. Convert.ToInt32 rounds to the nearest integer
		/// with halves to even, so 2.5 becomes 2.
		/// </summary>
		private void textBoxMineArea_ValueChanged(object sender, EventArgs e)
		{
			if (SectionList != null)
			{
				try
				{
					AdvancedGraphicSection editSection = null;
					int i = Convert.ToInt32(textBoxMineArea.Value);
					if (!EnableEvents)
					{
						return;
					}
					for (int j = 0; j < SectionList.Length; j++)
					{
						editSection = (AdvancedGraphicSection)SectionList[j];
						editSection.Area = i;
					}
					DirtyCallback();
				}
				catch
				{
				}
			}
		}	
		/// <summary>
		/// Wired to the drillsite length box; converts the small distance value to metres and
		/// writes it as LengthPerDrillsite of every section.
		/// </summary>
		private void textBoxMaxLengthPerDrillsite_ValueChanged(object sender, EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection editSection = null;
					double d = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDrillsiteLength.Value));
					for (int i = 0; i < SectionList.Length; i++)
					{
						editSection = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).LengthPerDrillsite = d;
					}
					
					DirtyCallback();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The enabled state of the cement amount and W/C boxes is set before the EnableEvents
		/// check, which lets LoadData call this handler just to refresh it. The boxes are enabled
		/// only for an entry whose ID is 0 or more.
		/// </summary>
		private void comboBoxCement_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (SectionList != null)
			{				
				// Get selected item
				int id = -1;
				MaterialInformation mat = (MaterialInformation)comboBoxCement.Items[comboBoxCement.SelectedIndex];
				GraphicCementMaterialInfo info = null;
				if (mat != null)
				{
					id = mat.ID;	
					if (mat.ID >= 0)
					{
						info = (GraphicCementMaterialInfo)DataStorage.Instance.DefinedMaterials.FindMaterial(id);
					}
				}

				textBoxCementAmountPerMeter.Enabled = textBoxCementWC.Enabled = !(mat == null || mat.ID < 0);
				if (!EnableEvents)
				{
					return;
				}

				// Loop through sections
				AdvancedGraphicSection editSection = null;
				int i;
				for (i = 0; i < SectionList.Length; i++)
				{
					editSection = (AdvancedGraphicSection)SectionList[i];
					((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementID = id;
					// Update cement W/C
					if (info != null)
					{
						// Assigning the W/C box while events are enabled raises
						// textBoxCementWC_ValueChanged, which writes the material's WaterCement,
						// or 0 for None, into every section's CementWC.
						textBoxCementWC.Value = info.WaterCement;
					}
					else
					{
						textBoxCementWC.Value = 0;
					}
				}
				DirtyCallback();
			}
		}

		private void textBoxLength_ValueChanged(object sender, EventArgs e)
		{
			if (SectionList != null)
			{
				try
				{
					AdvancedGraphicSection editSection = null;					
					// Converted before the EnableEvents check, as in the mine area handler; the
					// value then goes from the small distance unit to metres.
					double length = Convert.ToDouble(textBoxLength.Value);
					if (!EnableEvents)
					{
						return;
					}
					// Convert to default units
					length = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(length);
					
					for (int i = 0; i < SectionList.Length; i++)
					{
						editSection = (AdvancedGraphicSection)SectionList[i];
						editSection.length = length;
					}
					
					DirtyCallback();
				}
				catch
				{
				}
			}
		}

		private void textBoxCementAmountPerMeter_ValueChanged(object sender, EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection editSection = null;
					// Shown in the small weight per small distance unit and stored in kilograms
					// per metre.
					double length = Convert.ToDouble(textBoxCementAmountPerMeter.Value);
					// Convert to default units
					length = DataStorage.Instance.Settings.Convert2KilosPerMeterFromSmallWeight(length);

					for (int i = 0; i < SectionList.Length; i++)
					{
						editSection = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementAmountPerMeter = length;
					}
					
					DirtyCallback();
				}
				catch
				{
				}
			}
		}

		private void textBoxCementWC_ValueChanged(object sender, EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection editSection = null;
					// Taken as entered; no unit conversion applies to the water/cement ratio.
					double wc = Convert.ToDouble(textBoxCementWC.Value);

					for (int i = 0; i < SectionList.Length; i++)
					{
						editSection = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedCableBoltActivity)editSection.CableBoltProperties).CementWC = wc;
					}
					
					DirtyCallback();
				}
				catch
				{
				}
			}
		}
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonColor = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
			this.groupBoxActivityParameters = new System.Windows.Forms.GroupBox();
			this.textBoxCementAmountPerMeter = new C1.Win.C1Input.C1NumericEdit();
			this.labelCementAmount = new System.Windows.Forms.Label();
			this.textBoxCementWC = new C1.Win.C1Input.C1NumericEdit();
			this.labelWC = new System.Windows.Forms.Label();
			this.labelCement = new System.Windows.Forms.Label();
			this.comboBoxCement = new System.Windows.Forms.ComboBox();
			this.labelDrillsiteLength = new System.Windows.Forms.Label();
			this.textBoxDrillsiteLength = new C1.Win.C1Input.C1NumericEdit();
			this.labelDrillBit = new System.Windows.Forms.Label();
			this.comboBoxDrillBit = new System.Windows.Forms.ComboBox();
			this.textBoxRepeatPattern = new C1.Win.C1Input.C1NumericEdit();
			this.labelRingSpacing = new System.Windows.Forms.Label();
			this.labelDrillPattern = new System.Windows.Forms.Label();
			this.comboBoxDrillPattern = new System.Windows.Forms.ComboBox();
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
			this.groupBoxActivityParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementAmountPerMeter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementWC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDrillsiteLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxRepeatPattern)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonColor
			// 
			this.buttonColor.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonColor.Location = new System.Drawing.Point(216, 0);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 1;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// labelName
			// 
			this.labelName.BackColor = System.Drawing.Color.Transparent;
			this.labelName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelName.Location = new System.Drawing.Point(3, 3);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(56, 16);
			this.labelName.TabIndex = 15;
			this.labelName.Text = "Name:";
			// 
			// groupBoxDevelopment
			// 
			this.groupBoxDevelopment.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxDevelopment.Controls.Add(this.groupBoxActivityParameters);
			this.groupBoxDevelopment.Controls.Add(this.textBoxMineArea);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.labelActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelArea);
			this.groupBoxDevelopment.Controls.Add(this.buttonShowActivityCycle);
			this.groupBoxDevelopment.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxDevelopment.Location = new System.Drawing.Point(4, 56);
			this.groupBoxDevelopment.Name = "groupBoxDevelopment";
			this.groupBoxDevelopment.Size = new System.Drawing.Size(248, 312);
			this.groupBoxDevelopment.TabIndex = 16;
			this.groupBoxDevelopment.TabStop = false;
			this.groupBoxDevelopment.Text = "Cable bolt properties";
			// 
			// groupBoxActivityParameters
			// 
			this.groupBoxActivityParameters.Controls.Add(this.textBoxCementAmountPerMeter);
			this.groupBoxActivityParameters.Controls.Add(this.labelCementAmount);
			this.groupBoxActivityParameters.Controls.Add(this.textBoxCementWC);
			this.groupBoxActivityParameters.Controls.Add(this.labelWC);
			this.groupBoxActivityParameters.Controls.Add(this.labelCement);
			this.groupBoxActivityParameters.Controls.Add(this.comboBoxCement);
			this.groupBoxActivityParameters.Controls.Add(this.labelDrillsiteLength);
			this.groupBoxActivityParameters.Controls.Add(this.textBoxDrillsiteLength);
			this.groupBoxActivityParameters.Controls.Add(this.labelDrillBit);
			this.groupBoxActivityParameters.Controls.Add(this.comboBoxDrillBit);
			this.groupBoxActivityParameters.Controls.Add(this.textBoxRepeatPattern);
			this.groupBoxActivityParameters.Controls.Add(this.labelRingSpacing);
			this.groupBoxActivityParameters.Controls.Add(this.labelDrillPattern);
			this.groupBoxActivityParameters.Controls.Add(this.comboBoxDrillPattern);
			this.groupBoxActivityParameters.Location = new System.Drawing.Point(8, 104);
			this.groupBoxActivityParameters.Name = "groupBoxActivityParameters";
			this.groupBoxActivityParameters.Size = new System.Drawing.Size(232, 200);
			this.groupBoxActivityParameters.TabIndex = 18;
			this.groupBoxActivityParameters.TabStop = false;
			this.groupBoxActivityParameters.Text = "Cable bolt parameters";
			// 
			// textBoxCementAmountPerMeter
			// 
			this.textBoxCementAmountPerMeter.Enabled = false;
			this.textBoxCementAmountPerMeter.Location = new System.Drawing.Point(168, 144);
			this.textBoxCementAmountPerMeter.Name = "textBoxCementAmountPerMeter";
			this.textBoxCementAmountPerMeter.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													   new C1.Win.C1Input.ValueInterval(((object)(new decimal(new int[] {
																																														0,
																																														0,
																																														0,
																																														0}))), null, true, true)});
			this.textBoxCementAmountPerMeter.Size = new System.Drawing.Size(56, 20);
			this.textBoxCementAmountPerMeter.TabIndex = 5;
			this.textBoxCementAmountPerMeter.Tag = null;
			this.textBoxCementAmountPerMeter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxCementAmountPerMeter.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxCementAmountPerMeter.ValueChanged += new System.EventHandler(this.textBoxCementAmountPerMeter_ValueChanged);
			// 
			// labelCementAmount
			// 
			this.labelCementAmount.Location = new System.Drawing.Point(8, 148);
			this.labelCementAmount.Name = "labelCementAmount";
			this.labelCementAmount.Size = new System.Drawing.Size(168, 16);
			this.labelCementAmount.TabIndex = 27;
			this.labelCementAmount.Text = "Cement/hole meter (kilo)";
			// 
			// textBoxCementWC
			// 
			this.textBoxCementWC.Enabled = false;
			this.textBoxCementWC.Increment = ((object)(new decimal(new int[] {
                                                                                 1,0,0,65536})));
			this.textBoxCementWC.Location = new System.Drawing.Point(168, 120);
			this.textBoxCementWC.Name = "textBoxCementWC";
			this.textBoxCementWC.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										  new C1.Win.C1Input.ValueInterval(((object)(new decimal(new int[] {
                                                                                                                                                                                   0,0,0,0}))), ((object)(new decimal(new int[] {
                                                                                                                                                                                                                                    1,0,0,0}))), true, true)});
			this.textBoxCementWC.Size = new System.Drawing.Size(56, 20);
			this.textBoxCementWC.TabIndex = 4;
			this.textBoxCementWC.Tag = null;
			this.textBoxCementWC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxCementWC.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxCementWC.ValueChanged += new System.EventHandler(this.textBoxCementWC_ValueChanged);
			// 
			// labelWC
			// 
			this.labelWC.Location = new System.Drawing.Point(8, 124);
			this.labelWC.Name = "labelWC";
			this.labelWC.Size = new System.Drawing.Size(144, 16);
			this.labelWC.TabIndex = 25;
			this.labelWC.Text = "Cement W/C:";
			// 
			// labelCement
			// 
			this.labelCement.Location = new System.Drawing.Point(8, 101);
			this.labelCement.Name = "labelCement";
			this.labelCement.Size = new System.Drawing.Size(80, 16);
			this.labelCement.TabIndex = 21;
			this.labelCement.Text = "Cement:";
			// 
			// comboBoxCement
			// 
			this.comboBoxCement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCement.Location = new System.Drawing.Point(104, 96);
			this.comboBoxCement.Name = "comboBoxCement";
			this.comboBoxCement.TabIndex = 3;
			this.comboBoxCement.SelectedIndexChanged += new System.EventHandler(this.comboBoxCement_SelectedIndexChanged);
			// 
			// labelDrillsiteLength
			// 
			this.labelDrillsiteLength.Location = new System.Drawing.Point(8, 173);
			this.labelDrillsiteLength.Name = "labelDrillsiteLength";
			this.labelDrillsiteLength.Size = new System.Drawing.Size(128, 16);
			this.labelDrillsiteLength.TabIndex = 15;
			this.labelDrillsiteLength.Text = "Length / drillsite (m):";
			// 
			// textBoxDrillsiteLength
			// 
			this.textBoxDrillsiteLength.Location = new System.Drawing.Point(168, 168);
			this.textBoxDrillsiteLength.Name = "textBoxDrillsiteLength";
			this.textBoxDrillsiteLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												 new C1.Win.C1Input.ValueInterval(((object)(new decimal(new int[] {
																																																  0,
																																																  0,
																																																  0,
																																																  0}))), null, true, true)});
			this.textBoxDrillsiteLength.Size = new System.Drawing.Size(56, 20);
			this.textBoxDrillsiteLength.TabIndex = 6;
			this.textBoxDrillsiteLength.Tag = null;
			this.textBoxDrillsiteLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxDrillsiteLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxDrillsiteLength.ValueChanged += new System.EventHandler(this.textBoxMaxLengthPerDrillsite_ValueChanged);
			// 
			// labelDrillBit
			// 
			this.labelDrillBit.Location = new System.Drawing.Point(8, 77);
			this.labelDrillBit.Name = "labelDrillBit";
			this.labelDrillBit.Size = new System.Drawing.Size(80, 16);
			this.labelDrillBit.TabIndex = 11;
			this.labelDrillBit.Text = "Drill bit:";
			// 
			// comboBoxDrillBit
			// 
			this.comboBoxDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDrillBit.Location = new System.Drawing.Point(104, 72);
			this.comboBoxDrillBit.Name = "comboBoxDrillBit";
			this.comboBoxDrillBit.TabIndex = 2;
			this.comboBoxDrillBit.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrillBit_SelectedIndexChanged);
			// 
			// textBoxRepeatPattern
			// 
			this.textBoxRepeatPattern.DataType = typeof(double);
			this.textBoxRepeatPattern.Location = new System.Drawing.Point(168, 24);
			this.textBoxRepeatPattern.Name = "textBoxRepeatPattern";
			this.textBoxRepeatPattern.Size = new System.Drawing.Size(56, 20);
			this.textBoxRepeatPattern.TabIndex = 0;
			this.textBoxRepeatPattern.Tag = null;
			this.textBoxRepeatPattern.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxRepeatPattern.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxRepeatPattern.Leave += new System.EventHandler(this.textBoxRepeatPattern_Leave);
			this.textBoxRepeatPattern.TextChanged += new System.EventHandler(this.textBoxRepeatPattern_TextChanged);
			// 
			// labelRingSpacing
			// 
			this.labelRingSpacing.Location = new System.Drawing.Point(8, 27);
			this.labelRingSpacing.Name = "labelRingSpacing";
			this.labelRingSpacing.Size = new System.Drawing.Size(168, 16);
			this.labelRingSpacing.TabIndex = 3;
			this.labelRingSpacing.Text = "Ring spacing (m):";
			// 
			// labelDrillPattern
			// 
			this.labelDrillPattern.Location = new System.Drawing.Point(8, 53);
			this.labelDrillPattern.Name = "labelDrillPattern";
			this.labelDrillPattern.Size = new System.Drawing.Size(80, 16);
			this.labelDrillPattern.TabIndex = 3;
			this.labelDrillPattern.Text = "Drill pattern:";
			// 
			// comboBoxDrillPattern
			// 
			this.comboBoxDrillPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDrillPattern.Location = new System.Drawing.Point(104, 48);
			this.comboBoxDrillPattern.Name = "comboBoxDrillPattern";
			this.comboBoxDrillPattern.TabIndex = 1;
			this.comboBoxDrillPattern.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrillPattern_SelectedIndexChanged);
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.Location = new System.Drawing.Point(136, 21);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										  new C1.Win.C1Input.ValueInterval(((object)(new decimal(new int[] {
																																																   1,
																																																   0,
																																																   0,
																																																   0}))), null, true, true)});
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
			this.labelActivityCycle.Size = new System.Drawing.Size(88, 16);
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
			this.textBoxName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxName.Location = new System.Drawing.Point(104, 0);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.NoEmptyString;
			this.textBoxName.TabIndex = 0;
			this.textBoxName.Tag = null;
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			this.textBoxName.PostValidating += new C1.Win.C1Input.PostValidationEventHandler(this.c1TextBox1_PostValidating);
			this.textBoxName.Leave += new System.EventHandler(this.textBoxName_Leave);
			// 
			// textBoxLength
			// 
			this.textBoxLength.DataType = typeof(double);
			this.textBoxLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxLength.Location = new System.Drawing.Point(136, 24);
			this.textBoxLength.Name = "textBoxLength";
			this.textBoxLength.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.NoEmptyString;
			this.textBoxLength.Size = new System.Drawing.Size(64, 20);
			this.textBoxLength.TabIndex = 2;
			this.textBoxLength.Tag = null;
			this.textBoxLength.ValueChanged += new System.EventHandler(this.textBoxLength_ValueChanged);
			// 
			// labelLength
			// 
			this.labelLength.BackColor = System.Drawing.Color.Transparent;
			this.labelLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLength.Location = new System.Drawing.Point(3, 27);
			this.labelLength.Name = "labelLength";
			this.labelLength.Size = new System.Drawing.Size(133, 16);
			this.labelLength.TabIndex = 24;
			this.labelLength.Text = "Length:";
			// 
			// SectionAdvancedCableBolting
			// 
			this.Controls.Add(this.textBoxLength);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.buttonColor);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.groupBoxDevelopment);
			this.Name = "SectionAdvancedCableBolting";
			this.Size = new System.Drawing.Size(256, 368);
			this.groupBoxDevelopment.ResumeLayout(false);
			this.groupBoxActivityParameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementAmountPerMeter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementWC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDrillsiteLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxRepeatPattern)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
