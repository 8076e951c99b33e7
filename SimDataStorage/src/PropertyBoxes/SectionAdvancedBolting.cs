/*
 * Shows and edits the bolting properties of one or more selected sections in a WinForms panel. The
 * constructor builds the controls, installs tooltips and unit labels, fills the combo lists from
 * DataStorage and then calls LoadData with no sections, which leaves the panel empty and disabled.
 * LoadData fills each control from the first section and gives ColorDifferent to fields where a
 * later section holds another value. While it runs, EnableEvents is false so that handlers which
 * check it write nothing back. After that, each handler writes the edited value into every section
 * in SectionList, converting display units to meters or kilos per meter, and then calls
 * DirtyCallback.
 */
namespace SimDataStorage.PropertyBoxes 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using C1.Win.C1Input;
	using System.Windows.Forms;
	using System.Diagnostics;
	using PelviNor;
	using SyvoLia.Baseclasses;
	
	/// <summary>
	/// Property panel for advanced bolting sections. It keeps the sections being edited in
	/// SectionList and writes user edits straight into those section objects.
	/// </summary>
	public class SectionAdvancedBolting : BaseSectionProperties
	{
		/// <summary>
		/// Overwritten in the constructor with the name box's designer colour. ResetBackColor uses
		/// it to undo the "differs" highlight.
		/// </summary>
		private System.Drawing.Color DefaultBackColor = System.Drawing.Color.Yellow;	
		/// <summary>
		/// Background that LoadData gives a control when a later selected section's value differs
		/// from the first section's. It is public, so the owner can change it before loading.
		/// </summary>
		public System.Drawing.Color ColorDifferent = System.Drawing.Color.LightSkyBlue;
		/// <summary>
		/// The sections being shown, or null when nothing is selected. Every write-back handler
		/// checks for null before touching sections, and edits go directly into these objects.
		/// </summary>
		private GraphicSection [] SectionList;
		/// <summary>
		/// False while LoadData fills the controls. Handlers that check it then skip their
		/// write-back, so loading never counts as a user edit.
		/// </summary>
		private bool EnableEvents = true;
		/// <summary>
		/// Set by textBoxName_TextChanged when the user types. textBoxName_Leave renames the
		/// sections only while it is set.
		/// </summary>
		private bool TextDirty;

		/// <summary>
		/// Guards Init, so tooltips are installed at most once per instance.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// The first section's graphics colour, or gray with no selection. DrawButtonIcon paints it
		/// on buttonColor.
		/// </summary>
		private System.Drawing.Color SectionColor;
		/// <summary>
		/// Called after each write to the sections, so the owner can mark its data as changed.
		/// </summary>
		private DirtyDelegate DirtyCallback;
		private System.Windows.Forms.ComboBox comboBoxDrillBit;
		/// <summary>
		/// Per-activity change flags from ActivityListForm, indexed by activity position. They are
		/// cleared when another cycle is chosen, because the positions then refer to a different
		/// cycle.
		/// </summary>
		private bool [] ActivityDirtyFlags;
		private C1.Win.C1Input.C1NumericEdit textBoxRoundLength;
		private System.Windows.Forms.Label labelBoltsPerRound;
		private C1.Win.C1Input.C1NumericEdit textBoxBoltsPerRound;
		private System.Windows.Forms.Label labelCement;
		private System.Windows.Forms.ComboBox comboBoxCement;
		private C1.Win.C1Input.C1NumericEdit textBoxDrillsiteLength;
		private System.Windows.Forms.Label labelDrillsiteLength;
		private System.Windows.Forms.Label labelBoltType;
		private System.Windows.Forms.Label labelDrillBit;
		private C1.Win.C1Input.C1TextBox textBoxLength;
		private System.Windows.Forms.Label labelLength;
		private C1.Win.C1Input.C1NumericEdit textBoxCementWC;
		private System.Windows.Forms.Label labelWC;
		private C1.Win.C1Input.C1NumericEdit textBoxCementAmountPerMeter;
		private System.Windows.Forms.Label labelCementAmount;
		private System.Windows.Forms.Label labelRingSpacing;
		/// <summary>
		/// Holds the cement controls. comboBoxBolttype_SelectedIndexChanged shows it only for bolts
		/// used with cement and moves the drillsite row and the enclosing heights by its height.
		/// </summary>
		private System.Windows.Forms.Panel panelCement;



		public SectionAdvancedBolting(DirtyDelegate dirtyCallback, System.Windows.Forms.ToolTip toolTip)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Init the label texts etc
			Init(toolTip);

			// LoadData below can fire handlers that call DirtyCallback, so the callback must be
			// set before it.
			DirtyCallback = dirtyCallback;

			// Read after InitializeComponent so the designer colour is captured before any
			// highlight is applied.
			DefaultBackColor = this.textBoxName.BackColor;
			// The panel background comes from the shared frame colour in DataStorage, replacing
			// the designer colour set in InitializeComponent.
			this.BackColor = DataStorage.Instance.FrameBackgroundColor;

			// The lists must be filled before LoadData selects entries in them by index.
			LoadLists(true, true, true, true, true);	// Fill combo and list boxes

			// With null, the fields are cleared, NONE entries are chosen and ResetBackColor
			// disables the child controls. Combo changes made here write nothing back, because
			// SectionList is still null.
			LoadData(null, false);
		}




		/// <summary>
		/// Disposes the designer component container when called from Dispose, then lets the base
		/// class release the rest.
		/// </summary>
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
		/// Two of the tooltips have the small distance unit string formatted in when they are
		/// installed. They keep the unit that was in effect at the first Init, while SetLabels
		/// refreshes the labels on every call.
		/// </summary>
		private void Init(System.Windows.Forms.ToolTip toolTip)
		{
			// Tooltips are installed only once per instance.
			if (!initialized)
			{
				// Install tool tips
				toolTip.SetToolTip(this.textBoxName,DataStorageResource.textBoxName_Tooltip_Text);		
				toolTip.SetToolTip(this.textBoxMineArea,DataStorageResource.textBoxArea_Tooltip_Text);		
				toolTip.SetToolTip(this.buttonColor,DataStorageResource.buttonColor_Tooltip_Text);			
				toolTip.SetToolTip(this.comboBoxRockProfile,DataStorageResource.comboBoxRockProfile_Tooltip_Text);		
				toolTip.SetToolTip(this.comboBoxActivityCycle,DataStorageResource.comboBoxActivityCycle_Tooltip_Text);	
				toolTip.SetToolTip(this.textBoxBoltsPerRound,string.Format(DataStorageResource.textBoxBoltsPerRound_Tooltip_Text,DataStorage.Instance.Settings.SmallDistanceUnitString));
				toolTip.SetToolTip(this.textBoxBoltLength,DataStorageResource.textBoxBoltLength_Tooltip_Text);
				toolTip.SetToolTip(this.textBoxDrillsiteLength,DataStorageResource.textBoxDefaultAdvanceLength_Tooltip_Text);
				toolTip.SetToolTip(this.comboBoxBolttype,DataStorageResource.comboBoxBolttype_Tooltip_Text);
				toolTip.SetToolTip(this.comboBoxCement,DataStorageResource.comboBoxCement_Tooltip_Text);
				toolTip.SetToolTip(this.comboBoxDrillBit,DataStorageResource.comboBoxDrillBit_Tooltip_Text);
				toolTip.SetToolTip(this.textBoxRoundLength,DataStorageResource.textBoxRoundLength_Tooltip_Text);
				toolTip.SetToolTip(this.buttonShowActivityCycle,DataStorageResource.buttonShowActivityCycle_Tooltip_Text);
				toolTip.SetToolTip(this.textBoxCementAmountPerMeter,string.Format(DataStorageResource.textBoxCementAmountPerMeter_Tooltip_Text,DataStorage.Instance.Settings.SmallDistanceUnitString));
				toolTip.SetToolTip(this.textBoxCementWC,DataStorageResource.textBoxCementWC_Tooltip_Text);
				initialized = true;
			}
			// Either way, make sure the labels are set
			SetLabels();

		}


#region Methods

		/// <summary>
		/// Values come from the first section. For each later section, a field that differs from
		/// the first is left as it is and gets ColorDifferent, so a mixed field shows the first
		/// section's value highlighted. makeComparingRun only decides whether the area box stays
		/// editable. The combo lists must already be filled, because entries are chosen by
		/// searching Items.
		/// </summary>
		public override void LoadData(GraphicSection [] sections, bool makeComparingRun)
		{
			// Marks the following control updates as coming from the load rather than from the
			// user. textBoxName_TextChanged checks this flag.
			this.EnableEvents = false;

			// Remove existing section activity cycle from the list
			RemoveSectionActivityCycle();

			// Stored by reference. The handlers later write into these same section objects.
			SectionList = sections;

			// SectionPrev is assigned only when n is 0, so it stays the first section for the
			// whole loop. Each later section is compared with the first, not with its neighbour.
			AdvancedGraphicSection SectionPrev = null;

			AdvancedGraphicSection Section = null;

			// The button colour is taken from the first section only, with gray when nothing is
			// selected.
			if (sections != null) 
				SectionColor = ViewPanel.GetColour(((SectionGraphics)sections[0].GetDrawingGraphics()).GetColour());
			else
				SectionColor = Color.Gray;

			// No selection: ResetBackColor clears earlier highlights and disables the controls.
			// Combo index changes here return early in their handlers, because SectionList is
			// null.
			if (sections == null)
			{
				this.textBoxName.Enabled = true;
				this.textBoxName.Text = "";
				this.textBoxLength.Enabled = true;
				this.textBoxLength.Text = "";
				ResetBackColor(this);
				DrawButtonIcon(this.buttonColor, SectionColor);
				this.textBoxMineArea.Value = null;
				this.comboBoxRockProfile.SelectedIndex = 0;
				this.comboBoxActivityCycle.SelectedIndex = 0;
				this.textBoxBoltsPerRound.Value = null;
				this.textBoxRoundLength.Value = null;
				this.textBoxBoltLength.Value = null;
				this.comboBoxBolttype.SelectedIndex = -1;
				this.comboBoxDrillBit.SelectedIndex = -1;
				this.comboBoxCement.SelectedIndex = -1;
				this.textBoxDrillsiteLength.Value = null;
				this.textBoxCementAmountPerMeter.Value = null;
				this.textBoxCementWC.Value = null;

			}
			else
			{
				// Enable all controls
				SetEnable(this);
				// The area box is enabled only when this is not a comparing run.
				this.textBoxMineArea.Enabled = !makeComparingRun;

				for (int n = 0; n<sections.Length; n++)
				{
					// Every selected section must be an AdvancedGraphicSection, or this cast
					// throws.
					Section = (AdvancedGraphicSection)sections[n];
					if (n==0)
						DrawButtonIcon(this.buttonColor, SectionColor);

					// --------------------------------
					// Set properties
					// --------------------------------
					if (SectionPrev != null && Section.description != SectionPrev.description)
					{
						this.textBoxName.BackColor = ColorDifferent;
					}
					else
					{
						this.textBoxName.Text = Section.description;
					}

					if (SectionPrev != null && Section.length != SectionPrev.length)
					{
						this.textBoxLength.BackColor = ColorDifferent;
					}
					else
					{
						// Sections store lengths in meters, and the box shows small distance
						// units.
						this.textBoxLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(Section.length);
					}

					if (SectionPrev != null && SectionPrev.Area != Section.Area)
					{
						this.textBoxMineArea.BackColor = ColorDifferent;
					}
					else
					{
						this.textBoxMineArea.Value = Section.Area;
					}

					// --------------------------------
					// Set properties
					// --------------------------------

					// Special handling for Rock property
					if (SectionPrev!=null && SectionPrev.RockPropertyGUID.Equals(Section.RockPropertyGUID)==false)
					{
						comboBoxRockProfile.BackColor = ColorDifferent;
					}
					else
					{
						// When no profile comes back for the section's GUID, NONE at index 0 is
						// shown.
						GraphicRockProfile profile = DataStorage.Instance.DefinedRockProfiles.FindProfile(Section.RockPropertyGUID);
						if (profile == null)
						{
							comboBoxRockProfile.SelectedIndex = 0;
						}
						else
						{
							RockProfileInfo info = null;
							for (int i=0; i<comboBoxRockProfile.Items.Count; i++)
							{
								info = (RockProfileInfo)comboBoxRockProfile.Items[i];
								if (info.GUID.Equals(profile.GUID)==true)
								{
									comboBoxRockProfile.SelectedIndex = i;
									break;
								}
							}
							// If the profile exists but has no entry in the list, NONE is
							// selected.
							if (comboBoxRockProfile.SelectedIndex<0)
								comboBoxRockProfile.SelectedIndex = 0;
						}
					}

					/// Special handling for Activity cycle
					if (SectionPrev!=null)
					{
						// This is true when exactly one of the two cycles is null or both exist
						// with different IDs. When both are null the cycles count as equal.
						if ((SectionPrev.ActivityCycle != null || Section.ActivityCycle != null)
							&& ((SectionPrev.ActivityCycle == null && Section.ActivityCycle != null) ||
								(SectionPrev.ActivityCycle != null && Section.ActivityCycle == null) ||
								(SectionPrev.ActivityCycle.ID != Section.ActivityCycle.ID)))
						{
							this.comboBoxActivityCycle.BackColor = ColorDifferent;
						}
					}
					else
					{
						// Only the first section picks the cycle entry, since SectionPrev is null
						// only on the first pass.
						ActivityList BlockCycle = Section.ActivityCycle;
						if (BlockCycle == null)
						{
							comboBoxActivityCycle.SelectedIndex = 0;
						}
						else
						{
							ActivityCycleInfo info = null;
							for (int i=0; i<comboBoxActivityCycle.Items.Count; i++)
							{
								info = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
								if (info.ActivityCycleID == BlockCycle.ID)
								{
									// A "-Local" copy of the section's cycle is inserted in front
									// of the matching global entry and selected, which pushes the
									// global entry down one place. RemoveSectionActivityCycle
									// takes it out again on the next load.
									comboBoxActivityCycle.Items.Insert(i, new ActivityCycleInfo(BlockCycle.Clone(-1),BlockCycle.Name + "-Local"));
									// The inserted entry wraps a clone of the section's cycle, so
									// the dialog opened from buttonShowActivityCycle works on that
									// copy and not on the section's cycle object or the global
									// one.
									comboBoxActivityCycle.SelectedIndex = i;							
									break;
								}
							}
						}
					}

					/// Special handling for bolt length
					if (SectionPrev!=null && SectionPrev.BoltProperties.BoltLength != Section.BoltProperties.BoltLength)
					{
						this.textBoxBoltLength.BackColor = ColorDifferent;
					}
					else
					{
						// Meters are converted to small distance units for display.
						// textBoxBoltLength_Leave converts back.
						this.textBoxBoltLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(Section.BoltProperties.BoltLength);
					}


					/// Special handling for round Length
					if (SectionPrev!=null && SectionPrev.BoltProperties.RoundLength != Section.BoltProperties.RoundLength)
					{
						this.textBoxRoundLength.BackColor = ColorDifferent;
					}
					else
					{
						this.textBoxRoundLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(Section.BoltProperties.RoundLength);
					}


					/// Special handling for number of bolts per round
					if (SectionPrev!=null && SectionPrev.BoltProperties.BoltsPerRound != Section.BoltProperties.BoltsPerRound)
					{
						this.textBoxBoltsPerRound.BackColor = ColorDifferent;
					}
					else
					{
						// Bolts per round is a plain count and needs no unit conversion.
						this.textBoxBoltsPerRound.Value = Section.BoltProperties.BoltsPerRound;
					}

					/// Special handling for bolt type
					if (SectionPrev!=null && SectionPrev.BoltProperties.BoltID != Section.BoltProperties.BoltID)
					{
						this.comboBoxBolttype.BackColor = ColorDifferent;
					}
					else
					{
						int id = Section.BoltProperties.BoltID;
						// Negative IDs select nothing and leave the current selection unchanged.
						if (id >= 0)
						{
							MaterialInformation MI = null;
							for (int i=0; i<comboBoxBolttype.Items.Count; i++)
							{
								MI = (MaterialInformation)comboBoxBolttype.Items[i];
								if (MI.ID == id)
								{
									comboBoxBolttype.SelectedIndex = i;
									break;
								}
							}
						}
					}

					/// Special handling for drillbit type
					if (SectionPrev!=null && SectionPrev.BoltProperties.DrillbitID != Section.BoltProperties.DrillbitID)
					{
						this.comboBoxDrillBit.BackColor = ColorDifferent;
					}
					else
					{
						int id = Section.BoltProperties.DrillbitID;
						// As with bolt types, a negative drill bit ID leaves the current selection
						// as it is.
						if (id >= 0)
						{
							MaterialInformation MI = null;
							for (int i=0; i<comboBoxDrillBit.Items.Count; i++)
							{
								MI = (MaterialInformation)comboBoxDrillBit.Items[i];
								if (MI.ID == id)
								{
									comboBoxDrillBit.SelectedIndex = i;
									break;
								}
							}
						}
					}

					/// Special handling for cement type
					if (SectionPrev!=null && SectionPrev.BoltProperties.CementID != Section.BoltProperties.CementID)
					{
						this.comboBoxCement.BackColor = ColorDifferent;
					}
					else
					{
						int id = Section.BoltProperties.CementID;
						if (id >= 0)
						{
							MaterialInformation MI = null;
							for (int i=0; i<comboBoxCement.Items.Count; i++)
							{
								MI = (MaterialInformation)comboBoxCement.Items[i];
								if (MI.ID == id)
								{
									// Setting SelectedIndex to the index it already has raises no
									// SelectedIndexChanged, so the handler is called directly to
									// refresh the W/C value and the enabled state.
									if (comboBoxCement.SelectedIndex == i)
									{
										// Must run anyway to get update WC and enabled flags
										comboBoxCement_SelectedIndexChanged(null, null);
										break;
									}
									comboBoxCement.SelectedIndex = i;
									break;
								}
							}
						}
						else
						{
							// A negative cement ID selects the NONE entry at index 0.
							comboBoxCement.SelectedIndex = 0;
							// Must run anyway to get update WC and enabled flags
							comboBoxCement_SelectedIndexChanged(null, null);
						}
					}

					/// Special handling for cement W/C
					if (SectionPrev!=null && SectionPrev.BoltProperties.CementWC != Section.BoltProperties.CementWC)
					{
						this.textBoxCementWC.BackColor = ColorDifferent;
					}
					else
					{
						// The cement block above can raise comboBoxCement_SelectedIndexChanged,
						// which puts the cement's default W/C into this box. Because this step
						// runs afterwards, the section's stored W/C replaces that default, so the
						// two blocks must stay in this order.
						this.textBoxCementWC.Value = Section.BoltProperties.CementWC;
					}

					/// Special handling for cement per meter
					if (SectionPrev!=null && SectionPrev.BoltProperties.CementAmountPerMeter != Section.BoltProperties.CementAmountPerMeter)
					{
						this.textBoxCementAmountPerMeter.BackColor = ColorDifferent;
					}
					else
					{
						// Kilos per meter are converted to small weight per small distance, the
						// units that labelCementAmount names.
						this.textBoxCementAmountPerMeter.Value = DataStorage.Instance.Settings.Convert2SmallWeightPerSmallDistanceFromKiloPerMeter(Section.BoltProperties.CementAmountPerMeter);
					}


					/// Special handling for default advance length
					if (SectionPrev!=null && SectionPrev.BoltProperties.DefaultAdvanceDistance != Section.BoltProperties.DefaultAdvanceDistance)
					{
						this.textBoxDrillsiteLength.BackColor = ColorDifferent;
					}
					else
					{
						// The drillsite box shows DefaultAdvanceDistance, converted from meters.
						this.textBoxDrillsiteLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(Section.BoltProperties.DefaultAdvanceDistance);
					}

					// if = 0: Save for next time, used to keep the values again.
					if (n==0)
						SectionPrev = Section;
				}
			}
			// Text set during the load is not a user edit. TextDirty is cleared so leaving the
			// name box does not rename the sections.
			this.TextDirty = false;
			this.EnableEvents = true;

		}

		/// <summary>
		/// Each list remembers its selected item, rebuilds itself from DataStorage and then
		/// reselects the item with the same GUID or ID. If that item no longer exists, nothing is
		/// reselected, except where NONE is selected as the default.
		/// </summary>
		public override void LoadLists(bool activities, bool rockProperties, bool drillBit, bool rods, bool extra)
		{
			// ------------------
			// Rock profiles
			// ------------------
			if (rockProperties)
			{
				RockProfileInfo prevProfile = null;
				RockProfileInfo curProfile = null;
				// The selection is read before Clear, because clearing the items drops it.
				if (this.comboBoxRockProfile.SelectedIndex>=0)
				{
					prevProfile = (RockProfileInfo)this.comboBoxRockProfile.Items[this.comboBoxRockProfile.SelectedIndex];
				}

				this.comboBoxRockProfile.Items.Clear();

				// First update the NONE, which is always present
				curProfile = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
				this.comboBoxRockProfile.Items.Add(curProfile);
				// Reselect NONE if it was selected before
				if (prevProfile != null)
				{
					if (prevProfile.GUID.Equals(curProfile.GUID))
					{
						this.comboBoxRockProfile.SelectedIndex = 0;
					}
				}

				// Then add the other possible
				int index = 0;
				// Air profiles are skipped and NONE sits at slot 0, so list positions differ from
				// DefinedRockProfiles positions. The index returned by Add is used to reselect.
				for (int i=0; i<DataStorage.Instance.DefinedRockProfiles.Count; i++)
				{
					// Air profiles are never offered for a section.
					if (DataStorage.Instance.DefinedRockProfiles[i].Rocktype != SyvoLia.Baseclasses.RockTypeEnum.Air)
					{
						curProfile = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
						index = this.comboBoxRockProfile.Items.Add(curProfile);
						// Reselect the profile
						if (prevProfile != null)
						{
							if (prevProfile.GUID.Equals(curProfile.GUID))
							{
								this.comboBoxRockProfile.SelectedIndex = index;
							}
						}
					}
				}
			}

			// ------------------
			// Activity Cycles
			// ------------------
			if (activities)
			{
				ActivityCycleInfo curActivity = null;
				ActivityCycleInfo prevActivity = null;
				if (this.comboBoxActivityCycle.SelectedIndex>=0)
				{
					// If the "-Local" entry was selected, its cycle has the ID of the global cycle
					// it came from. After the rebuild, that global entry is the one reselected.
					prevActivity = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
				}

				this.comboBoxActivityCycle.Items.Clear();

				// Add the "none-part" first as default

				this.comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(null, DataStorageResource.General_NoneWord_Text));
				// NONE is selected when nothing or NONE was selected before. A previously selected
				// cycle is reselected below.
				if (prevActivity == null || prevActivity.Cycle==null)
				{
					this.comboBoxActivityCycle.SelectedIndex = 0;	// Default to NONE
				}

				// Then add the other possible
				if (DataStorage.Instance.DefinedActivityCycles!=null)
				{
					// Only cycles of the Bolting activity type are offered.
					ActivityList [] cycles = DataStorage.Instance.DefinedActivityCycles.FindCycle(SyvoLia.Baseclasses.ActivityTypeEnum.Bolting, 1);
					if (cycles != null)
					{
						for (int i=0; i<cycles.Length; i++)
						{
							// Entries hold clones of the defined cycles. Choosing one hands each
							// section a further clone, never the defined cycle object.
							curActivity = new ActivityCycleInfo(cycles[i].Clone(-1), null);
							this.comboBoxActivityCycle.Items.Add(curActivity);

							// Reselect the activity
							if (prevActivity != null)
							{
								if (prevActivity.ActivityCycleID == curActivity.ActivityCycleID)
								{
									// The index is offset by one because NONE takes slot 0. For
									// example cycles[2] sits at index 3.
									this.comboBoxActivityCycle.SelectedIndex = i+1;	// as first is "none"
								}
							}
						}
					}
				}
			}

			if (drillBit)
			{
				// ------------------
				// Drill bits
				// ------------------
				MaterialInformation curMI = null;
				MaterialInformation prevMI = null;
				if (this.comboBoxDrillBit.SelectedIndex>=0)
				{
					prevMI = (MaterialInformation)this.comboBoxDrillBit.Items[this.comboBoxDrillBit.SelectedIndex];
				}
				
				// The drill bit list has no NONE entry. If the previously selected bit no longer
				// exists, nothing is selected after the rebuild.
				this.comboBoxDrillBit.Items.Clear();

				// Then add the drill bit possible for this method
				if (DataStorage.Instance.DefinedMaterials!=null)
				{
					GraphicMaterialInfo [] drillbits = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
					if (drillbits != null)
					{
						for (int i=0; i<drillbits.Length; i++)
						{
							curMI = new MaterialInformation(drillbits[i]);
							this.comboBoxDrillBit.Items.Add(curMI);
							
							// Reselect the material
							if (prevMI != null)
							{
								if (prevMI.ID == curMI.ID)
								{
									// The drill bit list has no NONE entry, so the list index
									// equals the array index.
									this.comboBoxDrillBit.SelectedIndex = i;
								}
							}
						}
					}
				}

				// ------------------
				// Cements
				// ------------------
				curMI = null;
				prevMI = null;
				if (this.comboBoxCement.SelectedIndex>=0)
				{
					prevMI = (MaterialInformation)this.comboBoxCement.Items[this.comboBoxCement.SelectedIndex];
				}
				
				this.comboBoxCement.Items.Clear();

				// First update the NONE, which is always present
				curMI = new MaterialInformation(null);
				this.comboBoxCement.Items.Add(curMI);

				// An ID of -1 marks the NONE entry.
				if (prevMI == null || prevMI.ID == -1)
				{
					this.comboBoxCement.SelectedIndex = 0;
				}

				// Then add the other possible
				if (DataStorage.Instance.DefinedMaterials!=null)
				{
					// Cement entries follow NONE. Their reselection index is the array index plus
					// one.
					GraphicMaterialInfo [] cements = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Cement);
					if (cements != null)
					{
						for (int i=0; i<cements.Length; i++)
						{
							curMI = new MaterialInformation(cements[i]);
							this.comboBoxCement.Items.Add(curMI);

							// Reselect the material
							if (prevMI != null)
							{
								if (prevMI.ID == curMI.ID)
								{
									// Shifted by one for the NONE entry at slot 0.
									this.comboBoxCement.SelectedIndex = i+1;
								}
							}
						}
					}
				}

			}

			if (extra)
			{
				// ------------------
				// Bolts
				// ------------------
				MaterialInformation curMI = null;
				MaterialInformation prevMI = null;
				if (this.comboBoxBolttype.SelectedIndex>=0)
				{
					prevMI = (MaterialInformation)this.comboBoxBolttype.Items[this.comboBoxBolttype.SelectedIndex];
				}
				
				// The bolt list has no NONE entry, so a bolt that no longer exists leaves the list
				// unselected.
				this.comboBoxBolttype.Items.Clear();

				// Then add the bolts possible for this method
				if (DataStorage.Instance.DefinedMaterials!=null)
				{
					// All three bolt families share one combo list, in the order Bolt, CementBolt,
					// BoltWithCement. startIndex is the offset of the current family. For example,
					// with 3 Bolt and 2 CementBolt items, CementBolt[1] sits at index 4 and
					// BoltWithCement[0] at index 5.
					int startIndex = 0;
					GraphicMaterialInfo [] bolts1 = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bolt);
					GraphicMaterialInfo [] bolts2 = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.CementBolt);			
					GraphicMaterialInfo [] bolts3 = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.BoltWithCement);			
					if (bolts1 != null || bolts2 != null || bolts3 != null)
					{
						for (int i=0; bolts1!=null && i<bolts1.Length; i++)
						{
							curMI = new MaterialInformation(bolts1[i]);
							this.comboBoxBolttype.Items.Add(curMI);
							
							// Reselect the material
							if (prevMI != null)
							{
								if (prevMI.ID == curMI.ID)
								{
									this.comboBoxBolttype.SelectedIndex = i;
								}
							}
						}
						// A missing family adds nothing to the offset, so the next family starts
						// right after the last item added.
						if (bolts1 != null)
						{
							startIndex = bolts1.Length;
						}
						for (int i=0; bolts2!=null && i<bolts2.Length; i++)
						{
							curMI = new MaterialInformation(bolts2[i]);
							this.comboBoxBolttype.Items.Add(curMI);
							
							// Reselect the material
							if (prevMI != null)
							{
								if (prevMI.ID == curMI.ID)
								{
									this.comboBoxBolttype.SelectedIndex = startIndex+i;
								}
							}
						}
						if (bolts2 != null)
						{
							startIndex += bolts2.Length;
						}
						for (int i=0; bolts3!=null && i<bolts3.Length; i++)
						{
							curMI = new MaterialInformation(bolts3[i]);
							this.comboBoxBolttype.Items.Add(curMI);
							
							// Reselect the material
							if (prevMI != null)
							{
								if (prevMI.ID == curMI.ID)
								{
									this.comboBoxBolttype.SelectedIndex = startIndex+i;
								}
							}
						}
					}
				}
			}
		}


		
		/// <summary>
		/// Labels carry the current unit strings, so this runs again on every Init, even after the
		/// tooltips are installed.
		/// </summary>
		public override void SetLabels()
		{
			this.labelLength.Text = string.Format (DataStorageResource.Label_SectionLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
			// The cement amount label takes both the weight unit and the distance unit, matching
			// the conversion LoadData uses for that box.
			this.labelCementAmount.Text = string.Format(DataStorageResource.Label_CementAmountPerLength_Text, DataStorage.Instance.Settings.WeightSmallUnitString, DataStorage.Instance.Settings.SmallDistanceUnitString);
			this.labelRingSpacing.Text = string.Format (DataStorageResource.Label_RingSpacing_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
			this.labelBoltLength.Text = string.Format (DataStorageResource.Label_BoltLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
			this.labelDrillsiteLength.Text = string.Format (DataStorageResource.Label_DrillsiteLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
		}



		/// <summary>
		/// Removes the first non-global entry, which is the "-Local" cycle LoadData inserts. At
		/// most one entry is removed per call.
		/// </summary>
		private void RemoveSectionActivityCycle()
		{
			ActivityCycleInfo info = null;

			// LoadData calls this after setting EnableEvents to false. A selection change caused
			// by the removal therefore writes nothing to the sections.
			for (int i=0; i<this.comboBoxActivityCycle.Items.Count; i++)
			{
				info = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[i];
				if (info.GlobalActivityCycle == false)
				{
					this.comboBoxActivityCycle.Items.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Paints a 16x16 bitmap of the given colour onto the button as its swatch.
		/// </summary>
		private void DrawButtonIcon(System.Windows.Forms.Button btn, System.Drawing.Color col)
		{
			// Make a bitmap to put in the button
			Bitmap bmp = new Bitmap(16,16);
			System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(bmp);
			System.Drawing.Brush brush = new System.Drawing.SolidBrush(col);
			// Filling 15 by 15 from the origin leaves the bitmap's last row and column unpainted.
			gfx.FillRectangle(brush, 0,0,15,15);

			// Each call gives the button a new bitmap, replacing the previous image.
			btn.Image = bmp;
			btn.Refresh();
		}
		/// <summary>
		/// Returns true and updates col only when the dialog is closed with OK. Otherwise col is
		/// left unchanged.
		/// </summary>
		private bool ChangeColor(ref System.Drawing.Color col)
		{
			ColorDialog dlg = new ColorDialog();

			dlg.Color = col;

			// The chosen colour is copied back only on OK. Cancel leaves the ref argument
			// unchanged.
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				col = dlg.Color;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks the whole control tree. Input controls get DefaultBackColor back, and every child
		/// control is disabled.
		/// </summary>
		private void ResetBackColor(System.Windows.Forms.Control main)
		{
			if (main.Controls != null)
			{
				foreach (System.Windows.Forms.Control child in main.Controls)
				{
					// Reset the back color of the input controls
					if (child is C1.Win.C1Input.C1NumericEdit || child is C1.Win.C1Input.C1TextBox || child is System.Windows.Forms.ComboBox)
					{
						// All three input control types get the same DefaultBackColor captured
						// from the name box, which removes any ColorDifferent highlight.
						child.BackColor = DefaultBackColor;
					}

					// Disable all controls
					child.Enabled = false;

					// keep going down in the hierachy
					if (child.Controls != null && child.Controls.Count > 0)
						ResetBackColor(child);
				}
			}
		}

		/// <summary>
		/// Enables every control in the tree. The caller re-disables whatever must stay read-only.
		/// </summary>
		private void SetEnable(System.Windows.Forms.Control main)
		{
			if (main.Controls != null && main.Controls.Count > 0)
			{
				foreach (System.Windows.Forms.Control child in main.Controls)
				{
					// Disabled labels and boxes are re-enabled as well. LoadData then turns the
					// area box off again for comparing runs.
					child.Enabled = true;

					// keep going down in the hierachy
					if (child.Controls != null && child.Controls.Count > 0)
						SetEnable(child);
				}
			}
		}

#endregion

#region Event handlers for GUI controls

		/// <summary>
		/// The name is written only when it was typed after the last load. The first section gets
		/// the text as typed, and the others get "_1", "_2", and so on. For example "Drift" on
		/// three sections gives "Drift", "Drift_1", "Drift_2".
		/// </summary>
		private void textBoxName_Leave(object sender, System.EventArgs e)
		{
			// This runs on Leave rather than on each keystroke, so the name is written once per
			// edit. TextDirty stops a plain focus change from renaming the sections.
			if (SectionList != null && TextDirty)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					// The suffix is the section's position in SectionList, so the array order
					// decides which section keeps the plain name.
					string FormText = this.textBoxName.Text;

					// Name Entry Control
					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						if (i==0)
							Section.description = FormText;
						else
							Section.description = FormText + "_" + i;
					}
					// A failed write is swallowed, and in that case the dirty callback is not
					// called.
					this.DirtyCallback();
				}
				catch
				{
				}
			}
		}


		private void DataStorage_ActivityCycleListChangedEvent(ActivityCycleList activityCycleList)
		{
		}

		private void buttonColor_Click(object sender, System.EventArgs e)
		{
		}

		private void comboBoxRockProfile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				// Index 0 is NONE, whose GUID is written to the sections like any other profile's
				// GUID.
				RockProfileInfo Profile = (RockProfileInfo)this.comboBoxRockProfile.Items[this.comboBoxRockProfile.SelectedIndex];
				// Guid.Empty is used only if the selected item is null.
				Guid GUID = System.Guid.Empty;
				if (Profile != null)
					GUID = Profile.GUID;

				AdvancedGraphicSection Section = null;

				for (int i = 0; i < SectionList.Length; i++)
				{
					Section = (AdvancedGraphicSection)SectionList[i];
					// Every selected section gets the same rock profile GUID.
					Section.RockPropertyGUID = GUID;
				}

				this.DirtyCallback();
			}
		}

		private void comboBoxActivityCycle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				ActivityCycleInfo ActivityInfo = null;
				// The index is checked here, so a missing selection reaches the exception below
				// instead of failing on the indexer.
				if (this.comboBoxActivityCycle.SelectedIndex>=0)
					ActivityInfo = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
				ActivityList ActivityCycle = null;

				if (ActivityInfo == null)
				{
					// There is always a NONE entry, so only a missing selection reaches this
					// exception.
					throw new Exception("Must have a valid activity cycle!");
				}
				else if (ActivityInfo.Cycle!=null)
				{
					// A null Cycle marks the NONE entry. Each section's cycle is then set to null.
					ActivityCycle = (ActivityList)ActivityInfo.Cycle;
				}

				AdvancedGraphicSection Section = null;

				for (int i = 0; i < SectionList.Length; i++)
				{
					Section = (AdvancedGraphicSection)SectionList[i];

					if (ActivityCycle != null)
					{
						// Each section gets its own clone so that later per-activity edits on one
						// section do not reach the others.
						Section.ActivityCycle = ActivityCycle.Clone(-1);
					}
					else
					{
						Section.ActivityCycle = null;
					}
				}
				// Remove changes for activities
				this.ActivityDirtyFlags = null;
				// DirtyCallback is called after all sections are updated, so the owner sees the
				// new cycle on every section.
				this.DirtyCallback();
			}
		}

		private void comboBoxDrillBit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				// -1 is used as the "no drill bit" ID because 0 is a valid ID.
				int ID = -1;	// As 0 is also valid index
				// The selected item is read by index without a check. This handler relies on a
				// selection being present whenever sections are loaded.
				MaterialInformation MI = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
				if (MI != null)
				{
					ID = MI.ID;
				}

				AdvancedGraphicSection Section = null;

				// Modify for all selected...
				for (int i = 0; i < SectionList.Length; i++)
				{
					Section = (AdvancedGraphicSection)SectionList[i];
					// For example, three sections on bit 4 switched to bit 7 report (4, 7) three
					// times. A section already on bit 7 reports nothing and is left unchanged.
					int oldID = Section.BoltProperties.DrillbitID;
					// The shared consumable bookkeeping is only told about real changes, with the
					// old and new IDs.
					if (oldID != ID)
					{
						// Update the consumables
						GraphicLayout.UpdateUniqueConsumables(oldID, ID);
						Section.BoltProperties.DrillbitID = ID;
					}
				}
				this.DirtyCallback();
			}
		}

		/// <summary>
		/// A Leave handler that does not check EnableEvents. Each time focus leaves the box, it
		/// writes the current value to every section and calls DirtyCallback, even when the value
		/// did not change.
		/// </summary>
		private void textBoxBoltsPerDistance_Leave(object sender, System.EventArgs e)
		{
			if (SectionList != null)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					// The value is converted to an int; if the conversion throws, the catch leaves
					// the sections unchanged.
					int BoltsPerRound = System.Convert.ToInt32(this.textBoxBoltsPerRound.Value);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						Section.BoltProperties.BoltsPerRound = BoltsPerRound;
					}

					this.DirtyCallback();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Runs on Leave, like the bolts-per-round box. Every section gets the same bolt length,
		/// converted to meters from the displayed small distance units.
		/// </summary>
		private void textBoxBoltLength_Leave(object sender, System.EventArgs e)
		{
			if (SectionList != null)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					// A null Value converts to 0 here as well.
					double Length = System.Convert.ToDouble(this.textBoxBoltLength.Value);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						// The box shows small distance units while the sections store meters.
						Section.BoltProperties.BoltLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Length);
					}

					this.DirtyCallback();
				}
				catch
				{}
			}
		}

		/// <summary>
		/// EnableEvents guards only the BoltID write. During LoadData the cement panel still
		/// toggles to match the displayed bolt type, and DirtyCallback still runs.
		/// </summary>
		private void comboBoxBolttype_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null)
			{
				MaterialInformation MI = null;
				int ID = -1;	// As 0 is also valid index
				MI = (MaterialInformation)this.comboBoxBolttype.Items[this.comboBoxBolttype.SelectedIndex];
				if (MI != null)
				{
					ID = MI.ID;
				}

				AdvancedGraphicSection Section = null;

				for (int i = 0; i < SectionList.Length; i++)
				{
					Section = (AdvancedGraphicSection)SectionList[i];
					// The loop still runs while EnableEvents is false, but then it leaves BoltID
					// unchanged.
					if (EnableEvents)
						Section.BoltProperties.BoltID = ID;
				}

				// Show information box for combines bolt/cement materials
				if (((GraphicBoltMaterialInfo)MI.Material).UsedWithCement)
				{
					// The visibility check keeps the moves paired, so choosing several cement
					// bolts in a row shifts the layout only once.
					if (panelCement.Visible == false)
					{
						// Show the topic
						panelCement.Visible = true;

						// Move all under a bit down
						this.labelDrillsiteLength.Top += panelCement.Height;
						this.textBoxDrillsiteLength.Top += panelCement.Height;

						// Make the holder bigger
						this.groupBoxBoltingParameters.Height += panelCement.Height;
						this.Height += panelCement.Height;
					}
				}
				else
				{
					// For example, with the designer sizes, a panel height of 72 moves the
					// drillsite label from 220 up to 148 and shrinks the group box from 248 to
					// 176.
					if (panelCement.Visible == true)
					{
						// Hide the topic
						panelCement.Visible = false;

						// Move all under a bit up
						this.labelDrillsiteLength.Top -= panelCement.Height;
						this.textBoxDrillsiteLength.Top -= panelCement.Height;

						// Make the holder smaller
						this.groupBoxBoltingParameters.Height -= panelCement.Height;
						this.Height -= panelCement.Height;
					}
				}

				this.DirtyCallback();
			}
		}

		private void buttonShowActivityCycle_Click(object sender, System.EventArgs e)
		{
			ActivityCycleInfo ActivityInfo = null;
			// The NONE entry has a null Cycle, so for it the button does nothing.
			ActivityInfo = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
				
			if (ActivityInfo.Cycle != null)
			{
				// The dialog edits the cycle held by the combo entry, which is a clone or the
				// "-Local" copy.
				ActivityListForm Form = new ActivityListForm(ActivityInfo.Cycle);

				// Only activities the dialog flagged as changed are copied, by position, into
				// every selected section's cycle. The other activities keep their own values.
				if (Form.ShowDialog() == System.Windows.Forms.DialogResult.OK && Form.Dirty)
				{
					// Kept until another cycle is selected in
					// comboBoxActivityCycle_SelectedIndexChanged.
					this.ActivityDirtyFlags = Form.ActivityDirtyFlags;

					AdvancedGraphicSection Section = null;
					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						// Sections without a cycle are skipped and are given none.
						if (Section.ActivityCycle == null)
							continue;

						for (int a = 0; a < ActivityDirtyFlags.Length; a++)
						{
							if (this.ActivityDirtyFlags[a])
							{
								// For example, flags {false, true} copy only activity 1 into each
								// section. Every section's activity 0 keeps its own value.
								Section.ActivityCycle[a] = Form.Activities[a];
							}
						}
					}
					this.DirtyCallback();
				}
			}
		}

		/// <summary>
		/// Handles Leave of textBoxDrillsiteLength, so the value is written whenever focus leaves
		/// that box.
		/// </summary>
		private void textBoxDefaultRoundLength_Leave(object sender, System.EventArgs e)
		{
			if (SectionList != null)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					// The drill-site box is stored in the section's DefaultAdvanceDistance,
					// converted from small distance units to meters.
					double RoundLength = System.Convert.ToDouble(this.textBoxDrillsiteLength.Value);
					RoundLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(RoundLength);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						Section.BoltProperties.DefaultAdvanceDistance = RoundLength;
					}

					this.DirtyCallback();
				}
				catch
				{
				}
			}
		}


#endregion

		#region Events from buttons and combos	
		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// Text changes made while LoadData is filling the box are ignored.
			if (EnableEvents)
				this.TextDirty = true;
		}

		/// <summary>
		/// Runs on every value change, unlike the Leave handlers. Each up-down step writes to all
		/// sections and calls DirtyCallback.
		/// </summary>
		private void textBoxMineArea_ValueChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					// Area is stored as an int.
					int MineArea = System.Convert.ToInt32(this.textBoxMineArea.Value);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						Section.Area = MineArea;
					}

					this.DirtyCallback();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Like the area box, this runs on every value change and is skipped while LoadData fills
		/// the box.
		/// </summary>
		private void textBoxRoundLength_ValueChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					// Ring spacing is entered in small distance units and stored in meters in
					// RoundLength.
					double RoundLength = System.Convert.ToDouble(this.textBoxRoundLength.Value);
					RoundLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(RoundLength);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						Section.BoltProperties.RoundLength = RoundLength;
					}

					this.DirtyCallback();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// LoadData calls this with null arguments when the selection does not change. sender and e
		/// are not used.
		/// </summary>
		private void comboBoxCement_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null)
			{
				MaterialInformation MI = null;
				int ID = -1;	// As 0 is also valid index
				MI = (MaterialInformation)this.comboBoxCement.Items[this.comboBoxCement.SelectedIndex];
				GraphicCementMaterialInfo curCement = null;
				if (MI != null)
				{
					ID = MI.ID;

					// The NONE entry has an ID below zero, so no material lookup is done for it.
					if (MI.ID >= 0)
					{
						// The result is cast to GraphicCementMaterialInfo, so any material with a
						// non-negative ID in this list is taken to be a cement.
						curCement = (GraphicCementMaterialInfo)DataStorage.Instance.DefinedMaterials.FindMaterial(ID);
					}
				}

				// Only enabled when a cement is selected
				this.textBoxCementAmountPerMeter.Enabled = this.textBoxCementWC.Enabled = (MI != null && MI.ID >= 0);

				AdvancedGraphicSection Section = null;
				for (int i = 0; i < SectionList.Length; i++)
				{
					Section = (AdvancedGraphicSection)SectionList[i];
					if (EnableEvents)
						Section.BoltProperties.CementID = ID;

					// Get default value
					if (curCement != null)
					{
						// Setting the box to the cement's default W/C raises
						// textBoxCementWC_ValueChanged, which writes that value to every selected
						// section. Without a cement the value is 0.
						this.textBoxCementWC.Value = curCement.WaterCement;
					}
					else
					{
						// With NONE selected, the W/C value becomes 0, and both cement boxes were
						// disabled above.
						this.textBoxCementWC.Value = 0;
					}
				}

				// Ok, all sections same regarding these values...
				this.DirtyCallback();
			}
		}

		/// <summary>
		/// Every selected section gets the same length. There is no per-section offset as there is
		/// for names.
		/// </summary>
		private void textBoxLength_ValueChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					// textBoxLength has DataType double in the designer, so its Value converts
					// directly. A null Value gives 0.
					double Length = System.Convert.ToDouble(this.textBoxLength.Value);

					// Lengths are stored in meters on the sections.
					Length = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Length);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						Section.length = Length;
					}

					this.DirtyCallback();
				}
				catch
				{
				}
			}		
		}

		/// <summary>
		/// W/C is stored as entered, with no unit conversion. It also runs when
		/// comboBoxCement_SelectedIndexChanged sets the cement's default value.
		/// </summary>
		private void textBoxCementWC_ValueChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					double CementWC = System.Convert.ToDouble(this.textBoxCementWC.Value);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						Section.BoltProperties.CementWC = CementWC;
					}

					this.DirtyCallback();
				}
				catch
				{
				}
			}		
		}

		/// <summary>
		/// Like the other value-changed handlers, it is skipped while LoadData fills the box.
		/// </summary>
		private void textBoxCementAmountPerMeter_ValueChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection Section = null;
					double CementAmount = System.Convert.ToDouble(this.textBoxCementAmountPerMeter.Value);
					// The amount is shown in small weight per small distance and stored in kilos
					// per meter.
					CementAmount = DataStorage.Instance.Settings.Convert2KilosPerMeterFromSmallWeight(CementAmount);

					for (int i = 0; i < SectionList.Length; i++)
					{
						Section = (AdvancedGraphicSection)SectionList[i];
						Section.BoltProperties.CementAmountPerMeter = CementAmount;
					}

					this.DirtyCallback();
				}
				catch
				{
				}
			}		
		}


		#endregion


		#region Windows Form Designer generated code
		private System.Windows.Forms.GroupBox groupBoxDevelopment;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		/// <summary>
		/// Holds NONE first, at most one "-Local" copy of the first section's cycle, and the
		/// defined bolting cycles.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxActivityCycle;
		private System.Windows.Forms.Label labelActivityCycle;
		private System.Windows.Forms.ComboBox comboBoxRockProfile;
		private System.Windows.Forms.Label labelRockProfile;
		private System.Windows.Forms.Label labelArea;
		private System.Windows.Forms.Button buttonShowActivityCycle;
		private System.Windows.Forms.Label labelName;

		/// <summary>
		/// Shows SectionColor, painted by DrawButtonIcon.
		/// </summary>
		private System.Windows.Forms.Button buttonColor;
		/// <summary>
		/// Its BackColor at construction becomes DefaultBackColor, the colour ResetBackColor
		/// restores to all input controls.
		/// </summary>
		private C1.Win.C1Input.C1TextBox textBoxName;

		/// <summary>
		/// Its height grows and shrinks with panelCement's visibility.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxBoltingParameters;
		/// <summary>
		/// Holds the Bolt, CementBolt and BoltWithCement families in that order, without a NONE
		/// entry.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxBolttype;
		private System.Windows.Forms.Label labelBoltLength;
		private C1.Win.C1Input.C1NumericEdit textBoxBoltLength;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.comboBoxActivityCycle = new System.Windows.Forms.ComboBox();
			this.labelActivityCycle = new System.Windows.Forms.Label();
			this.comboBoxRockProfile = new System.Windows.Forms.ComboBox();
			this.labelRockProfile = new System.Windows.Forms.Label();
			this.labelArea = new System.Windows.Forms.Label();
			this.buttonShowActivityCycle = new System.Windows.Forms.Button();
			this.groupBoxBoltingParameters = new System.Windows.Forms.GroupBox();
			this.panelCement = new System.Windows.Forms.Panel();
			this.textBoxCementAmountPerMeter = new C1.Win.C1Input.C1NumericEdit();
			this.labelWC = new System.Windows.Forms.Label();
			this.labelCement = new System.Windows.Forms.Label();
			this.comboBoxCement = new System.Windows.Forms.ComboBox();
			this.labelCementAmount = new System.Windows.Forms.Label();
			this.textBoxCementWC = new C1.Win.C1Input.C1NumericEdit();
			this.labelRingSpacing = new System.Windows.Forms.Label();
			this.textBoxRoundLength = new C1.Win.C1Input.C1NumericEdit();
			this.textBoxDrillsiteLength = new C1.Win.C1Input.C1NumericEdit();
			this.labelDrillsiteLength = new System.Windows.Forms.Label();
			this.comboBoxBolttype = new System.Windows.Forms.ComboBox();
			this.labelBoltType = new System.Windows.Forms.Label();
			this.labelDrillBit = new System.Windows.Forms.Label();
			this.comboBoxDrillBit = new System.Windows.Forms.ComboBox();
			this.labelBoltsPerRound = new System.Windows.Forms.Label();
			this.textBoxBoltsPerRound = new C1.Win.C1Input.C1NumericEdit();
			this.labelBoltLength = new System.Windows.Forms.Label();
			this.textBoxBoltLength = new C1.Win.C1Input.C1NumericEdit();
			this.buttonColor = new System.Windows.Forms.Button();
			this.textBoxName = new C1.Win.C1Input.C1TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxLength = new C1.Win.C1Input.C1TextBox();
			this.labelLength = new System.Windows.Forms.Label();
			this.groupBoxDevelopment.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			this.groupBoxBoltingParameters.SuspendLayout();
			this.panelCement.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementAmountPerMeter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementWC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxRoundLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDrillsiteLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoltsPerRound)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoltLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxDevelopment
			// 
			this.groupBoxDevelopment.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxDevelopment.Controls.Add(this.textBoxMineArea);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.labelActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelArea);
			this.groupBoxDevelopment.Controls.Add(this.buttonShowActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.groupBoxBoltingParameters);
			this.groupBoxDevelopment.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBoxDevelopment.Location = new System.Drawing.Point(8, 48);
			this.groupBoxDevelopment.Name = "groupBoxDevelopment";
			this.groupBoxDevelopment.Size = new System.Drawing.Size(248, 352);
			this.groupBoxDevelopment.TabIndex = 20;
			this.groupBoxDevelopment.TabStop = false;
			this.groupBoxDevelopment.Text = "Bolt activity properties";
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.Location = new System.Drawing.Point(136, 21);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										   new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
                                                                                                                                                                                 1,
                                                                                                                                                                                 0,
                                                                                                                                                                                 0,
                                                                                                                                                                                 0}), null, true, true)});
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
			this.labelRockProfile.Location = new System.Drawing.Point(8, 50);
			this.labelRockProfile.Name = "labelRockProfile";
			this.labelRockProfile.Size = new System.Drawing.Size(96, 16);
			this.labelRockProfile.TabIndex = 3;
			this.labelRockProfile.Text = "Rock property:";
			// 
			// labelArea
			// 
			this.labelArea.Location = new System.Drawing.Point(8, 25);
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
			// groupBoxBoltingParameters
			// 
			this.groupBoxBoltingParameters.Controls.Add(this.panelCement);
			this.groupBoxBoltingParameters.Controls.Add(this.labelRingSpacing);
			this.groupBoxBoltingParameters.Controls.Add(this.textBoxRoundLength);
			this.groupBoxBoltingParameters.Controls.Add(this.textBoxDrillsiteLength);
			this.groupBoxBoltingParameters.Controls.Add(this.labelDrillsiteLength);
			this.groupBoxBoltingParameters.Controls.Add(this.comboBoxBolttype);
			this.groupBoxBoltingParameters.Controls.Add(this.labelBoltType);
			this.groupBoxBoltingParameters.Controls.Add(this.labelDrillBit);
			this.groupBoxBoltingParameters.Controls.Add(this.comboBoxDrillBit);
			this.groupBoxBoltingParameters.Controls.Add(this.labelBoltsPerRound);
			this.groupBoxBoltingParameters.Controls.Add(this.textBoxBoltsPerRound);
			this.groupBoxBoltingParameters.Controls.Add(this.labelBoltLength);
			this.groupBoxBoltingParameters.Controls.Add(this.textBoxBoltLength);
			this.groupBoxBoltingParameters.Location = new System.Drawing.Point(8, 96);
			this.groupBoxBoltingParameters.Name = "groupBoxBoltingParameters";
			this.groupBoxBoltingParameters.Size = new System.Drawing.Size(232, 248);
			this.groupBoxBoltingParameters.TabIndex = 23;
			this.groupBoxBoltingParameters.TabStop = false;
			this.groupBoxBoltingParameters.Text = "Bolting parameters";
			// 
			// panelCement
			// 
			this.panelCement.Controls.Add(this.textBoxCementAmountPerMeter);
			this.panelCement.Controls.Add(this.labelWC);
			this.panelCement.Controls.Add(this.labelCement);
			this.panelCement.Controls.Add(this.comboBoxCement);
			this.panelCement.Controls.Add(this.labelCementAmount);
			this.panelCement.Controls.Add(this.textBoxCementWC);
			this.panelCement.Location = new System.Drawing.Point(0, 144);
			this.panelCement.Name = "panelCement";
			this.panelCement.Size = new System.Drawing.Size(224, 72);
			this.panelCement.TabIndex = 24;
			// 
			// textBoxCementAmountPerMeter
			// 
			this.textBoxCementAmountPerMeter.Enabled = false;
			this.textBoxCementAmountPerMeter.Location = new System.Drawing.Point(168, 48);
			this.textBoxCementAmountPerMeter.Name = "textBoxCementAmountPerMeter";
			this.textBoxCementAmountPerMeter.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													   new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
                                                                                                                                                                                 0,
                                                                                                                                                                                 0,
                                                                                                                                                                                 0,
                                                                                                                                                                                 0}), null, true, true)});
			this.textBoxCementAmountPerMeter.Size = new System.Drawing.Size(56, 20);
			this.textBoxCementAmountPerMeter.TabIndex = 2;
			this.textBoxCementAmountPerMeter.Tag = null;
			this.textBoxCementAmountPerMeter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxCementAmountPerMeter.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxCementAmountPerMeter.ValueChanged += new System.EventHandler(this.textBoxCementAmountPerMeter_ValueChanged);
			// 
			// labelWC
			// 
			this.labelWC.Location = new System.Drawing.Point(8, 28);
			this.labelWC.Name = "labelWC";
			this.labelWC.Size = new System.Drawing.Size(144, 16);
			this.labelWC.TabIndex = 21;
			this.labelWC.Text = "Cement W/C:";
			// 
			// labelCement
			// 
			this.labelCement.Location = new System.Drawing.Point(8, 4);
			this.labelCement.Name = "labelCement";
			this.labelCement.Size = new System.Drawing.Size(80, 16);
			this.labelCement.TabIndex = 19;
			this.labelCement.Text = "Cement:";
			// 
			// comboBoxCement
			// 
			this.comboBoxCement.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCement.Location = new System.Drawing.Point(104, 0);
			this.comboBoxCement.Name = "comboBoxCement";
			this.comboBoxCement.TabIndex = 0;
			this.comboBoxCement.SelectedIndexChanged += new System.EventHandler(this.comboBoxCement_SelectedIndexChanged);
			// 
			// labelCementAmount
			// 
			this.labelCementAmount.Location = new System.Drawing.Point(8, 52);
			this.labelCementAmount.Name = "labelCementAmount";
			this.labelCementAmount.Size = new System.Drawing.Size(168, 16);
			this.labelCementAmount.TabIndex = 23;
			this.labelCementAmount.Text = "Cement/hole meter (kilo)";
			// 
			// textBoxCementWC
			// 
			this.textBoxCementWC.Enabled = false;
			this.textBoxCementWC.Increment = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  65536});
			this.textBoxCementWC.Location = new System.Drawing.Point(168, 24);
			this.textBoxCementWC.Name = "textBoxCementWC";
			this.textBoxCementWC.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										  new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
                                                                                                                                                                                  0,
                                                                                                                                                                                  0,
                                                                                                                                                                                  0,
                                                                                                                                                                                  0}), new System.Decimal(new int[] {
                                                                                                                                                                                                                        1,
                                                                                                                                                                                                                        0,
                                                                                                                                                                                                                        0,
                                                                                                                                                                                                                        0}), true, true)});
			this.textBoxCementWC.Size = new System.Drawing.Size(56, 20);
			this.textBoxCementWC.TabIndex = 1;
			this.textBoxCementWC.Tag = null;
			this.textBoxCementWC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxCementWC.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxCementWC.ValueChanged += new System.EventHandler(this.textBoxCementWC_ValueChanged);
			// 
			// labelRingSpacing
			// 
			this.labelRingSpacing.Location = new System.Drawing.Point(8, 28);
			this.labelRingSpacing.Name = "labelRingSpacing";
			this.labelRingSpacing.Size = new System.Drawing.Size(136, 16);
			this.labelRingSpacing.TabIndex = 17;
			this.labelRingSpacing.Text = "Ring spacing (m):";
			// 
			// textBoxRoundLength
			// 
			this.textBoxRoundLength.Location = new System.Drawing.Point(144, 24);
			this.textBoxRoundLength.Name = "textBoxRoundLength";
			this.textBoxRoundLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											 new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
                                                                                                                                                                                   0,
                                                                                                                                                                                   0,
                                                                                                                                                                                   0,
                                                                                                                                                                                   0}), null, false, true)});
			this.textBoxRoundLength.Size = new System.Drawing.Size(80, 20);
			this.textBoxRoundLength.TabIndex = 0;
			this.textBoxRoundLength.Tag = null;
			this.textBoxRoundLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxRoundLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxRoundLength.ValueChanged += new System.EventHandler(this.textBoxRoundLength_ValueChanged);
			// 
			// textBoxDrillsiteLength
			// 
			this.textBoxDrillsiteLength.Location = new System.Drawing.Point(168, 216);
			this.textBoxDrillsiteLength.Name = "textBoxDrillsiteLength";
			this.textBoxDrillsiteLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												 new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
                                                                                                                                                                                   0,
                                                                                                                                                                                   0,
                                                                                                                                                                                   0,
                                                                                                                                                                                   0}), null, true, true)});
			this.textBoxDrillsiteLength.Size = new System.Drawing.Size(56, 20);
			this.textBoxDrillsiteLength.TabIndex = 5;
			this.textBoxDrillsiteLength.Tag = null;
			this.textBoxDrillsiteLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxDrillsiteLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxDrillsiteLength.Leave += new System.EventHandler(this.textBoxDefaultRoundLength_Leave);
			// 
			// labelDrillsiteLength
			// 
			this.labelDrillsiteLength.Location = new System.Drawing.Point(8, 220);
			this.labelDrillsiteLength.Name = "labelDrillsiteLength";
			this.labelDrillsiteLength.Size = new System.Drawing.Size(144, 16);
			this.labelDrillsiteLength.TabIndex = 15;
			this.labelDrillsiteLength.Text = "Drillsite length (m):";
			// 
			// comboBoxBolttype
			// 
			this.comboBoxBolttype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBolttype.Location = new System.Drawing.Point(104, 120);
			this.comboBoxBolttype.Name = "comboBoxBolttype";
			this.comboBoxBolttype.TabIndex = 4;
			this.comboBoxBolttype.SelectedIndexChanged += new System.EventHandler(this.comboBoxBolttype_SelectedIndexChanged);
			// 
			// labelBoltType
			// 
			this.labelBoltType.Location = new System.Drawing.Point(8, 124);
			this.labelBoltType.Name = "labelBoltType";
			this.labelBoltType.Size = new System.Drawing.Size(80, 16);
			this.labelBoltType.TabIndex = 13;
			this.labelBoltType.Text = "Bolt type:";
			// 
			// labelDrillBit
			// 
			this.labelDrillBit.Location = new System.Drawing.Point(8, 100);
			this.labelDrillBit.Name = "labelDrillBit";
			this.labelDrillBit.Size = new System.Drawing.Size(80, 16);
			this.labelDrillBit.TabIndex = 11;
			this.labelDrillBit.Text = "Drill bit:";
			// 
			// comboBoxDrillBit
			// 
			this.comboBoxDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDrillBit.Location = new System.Drawing.Point(104, 96);
			this.comboBoxDrillBit.Name = "comboBoxDrillBit";
			this.comboBoxDrillBit.TabIndex = 3;
			this.comboBoxDrillBit.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrillBit_SelectedIndexChanged);
			// 
			// labelBoltsPerRound
			// 
			this.labelBoltsPerRound.Location = new System.Drawing.Point(8, 53);
			this.labelBoltsPerRound.Name = "labelBoltsPerRound";
			this.labelBoltsPerRound.Size = new System.Drawing.Size(88, 16);
			this.labelBoltsPerRound.TabIndex = 3;
			this.labelBoltsPerRound.Text = "Bolts / ring:";
			// 
			// textBoxBoltsPerRound
			// 
			this.textBoxBoltsPerRound.Location = new System.Drawing.Point(144, 48);
			this.textBoxBoltsPerRound.Name = "textBoxBoltsPerRound";
			this.textBoxBoltsPerRound.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											   new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
                                                                                                                                                                                 1,
                                                                                                                                                                                 0,
                                                                                                                                                                                 0,
                                                                                                                                                                                 0}), null, true, true)});
			this.textBoxBoltsPerRound.Size = new System.Drawing.Size(80, 20);
			this.textBoxBoltsPerRound.TabIndex = 1;
			this.textBoxBoltsPerRound.Tag = null;
			this.textBoxBoltsPerRound.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxBoltsPerRound.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxBoltsPerRound.Leave += new System.EventHandler(this.textBoxBoltsPerDistance_Leave);
			// 
			// labelBoltLength
			// 
			this.labelBoltLength.Location = new System.Drawing.Point(8, 76);
			this.labelBoltLength.Name = "labelBoltLength";
			this.labelBoltLength.Size = new System.Drawing.Size(112, 16);
			this.labelBoltLength.TabIndex = 3;
			this.labelBoltLength.Text = "Bolt length (m):";
			// 
			// textBoxBoltLength
			// 
			this.textBoxBoltLength.Location = new System.Drawing.Point(144, 72);
			this.textBoxBoltLength.Name = "textBoxBoltLength";
			this.textBoxBoltLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {
                                                                                                                                                                                  0,
                                                                                                                                                                                  0,
                                                                                                                                                                                  0,
                                                                                                                                                                                  0}), null, true, true)});
			this.textBoxBoltLength.Size = new System.Drawing.Size(80, 20);
			this.textBoxBoltLength.TabIndex = 2;
			this.textBoxBoltLength.Tag = null;
			this.textBoxBoltLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxBoltLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxBoltLength.Leave += new System.EventHandler(this.textBoxBoltLength_Leave);
			// 
			// buttonColor
			// 
			this.buttonColor.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonColor.Location = new System.Drawing.Point(224, 0);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 1;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// textBoxName
			// 
			this.textBoxName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxName.Location = new System.Drawing.Point(112, 0);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.EmptyAsNullChecked;
			this.textBoxName.TabIndex = 0;
			this.textBoxName.Tag = null;
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			this.textBoxName.Leave += new System.EventHandler(this.textBoxName_Leave);
			// 
			// labelName
			// 
			this.labelName.BackColor = System.Drawing.Color.Transparent;
			this.labelName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelName.Location = new System.Drawing.Point(8, 3);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(56, 16);
			this.labelName.TabIndex = 19;
			this.labelName.Text = "Name:";
			// 
			// textBoxLength
			// 
			this.textBoxLength.DataType = typeof(double);
			this.textBoxLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxLength.Location = new System.Drawing.Point(144, 24);
			this.textBoxLength.Name = "textBoxLength";
			this.textBoxLength.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.EmptyAsNullChecked;
			this.textBoxLength.Size = new System.Drawing.Size(64, 20);
			this.textBoxLength.TabIndex = 2;
			this.textBoxLength.Tag = null;
			this.textBoxLength.ValueChanged += new System.EventHandler(this.textBoxLength_ValueChanged);
			// 
			// labelLength
			// 
			this.labelLength.BackColor = System.Drawing.Color.Transparent;
			this.labelLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLength.Location = new System.Drawing.Point(8, 27);
			this.labelLength.Name = "labelLength";
			this.labelLength.Size = new System.Drawing.Size(144, 16);
			this.labelLength.TabIndex = 22;
			this.labelLength.Text = "Length:";
			// 
			// SectionAdvancedBolting
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.textBoxLength);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.groupBoxDevelopment);
			this.Controls.Add(this.buttonColor);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelName);
			this.Name = "SectionAdvancedBolting";
			this.Size = new System.Drawing.Size(264, 400);
			this.groupBoxDevelopment.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			this.groupBoxBoltingParameters.ResumeLayout(false);
			this.panelCement.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementAmountPerMeter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxCementWC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxRoundLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDrillsiteLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoltsPerRound)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBoltLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
