/*
 * A WinForms property panel that shows and edits one or more selected advanced long-hole sections
 * at once. The constructor builds the controls, sets tooltips and unit labels, and fills every
 * combo from the DataStorage singleton through LoadLists. It then calls LoadData(null) to show an
 * empty, disabled panel. LoadData shows a selection with EnableEvents off and marks fields where
 * sections differ from the first one. Once events are back on, each change handler writes the
 * edited value to every section in SectionList and then calls DirtyCallback. Distances are shown
 * in the settings' small-distance unit and stored in meters.
 */
#region Using statements.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PelviNor;
using SimBasics;
using SyvoLia.Baseclasses;
using DriveDevelopment;
using SimCore;
#endregion

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Property box for advanced long hole sections.
	/// </summary>
	public class SectionAdvancedLongHole:BaseSectionProperties
	{
		/// <summary>
		/// The sections on display; null means nothing is loaded, and every write handler except
		/// the colour button checks it first. Each entry is cast to AdvancedGraphicSection wherever
		/// it is used.
		/// </summary>
		GraphicSection[] SectionList=null;
		/// <summary>
		/// Guards the tooltip setup in Init so the tooltips are assigned once per instance.
		/// </summary>
		bool initialized = false;
		/// <summary>
		/// Colour shown on the colour button: taken from the first section in LoadData, gray when
		/// nothing is loaded, and replaced by the colour picked in buttonColor_Click.
		/// </summary>
		private System.Drawing.Color SectionColor;
		/// <summary>
		/// Overwritten in the constructor with the name box's designer back colour; ResetBackColor
		/// uses it to clear ColorDifferent marks.
		/// </summary>
		private System.Drawing.Color DefaultBackColor = System.Drawing.Color.Yellow;
		/// <summary>
		/// Public, so a caller can change the marker colour before LoadData runs.
		/// </summary>
		public System.Drawing.Color ColorDifferent = System.Drawing.Color.LightSkyBlue;
		/// <summary>
		/// Turned off for the whole of LoadData. The combo and value-changed handlers and
		/// TextChanged ignore events while it is false, so values set by code are not written back
		/// into the sections.
		/// </summary>
		bool EnableEvents=true;
		/// <summary>
		/// Invoked after each write to the sections. It is assigned before LoadLists runs in the
		/// constructor, but SectionList is still null then, so no handler reaches it during
		/// construction.
		/// </summary>
		DirtyDelegate DirtyCallback;
		private System.Windows.Forms.Label labelDrillsiteLength;
		private C1.Win.C1Input.C1NumericEdit textBoxDrillsiteLength;
		private C1.Win.C1Input.C1TextBox textBoxLength;
		private System.Windows.Forms.Label labelLength;
		/// <summary>
		/// Per-activity change flags from the last edit dialog; index j refers to activity j of the
		/// cycle. They are cleared when another cycle is picked.
		/// </summary>
		private bool[] ActivityDirtyFlags=null;

        /// <summary>
        /// The order matters: InitializeComponent must create the controls before Init, LoadLists
        /// and LoadData touch them, and the default back colour is read only after the designer has
        /// set it up.
        /// </summary>
        public SectionAdvancedLongHole(DirtyDelegate dirtyCallback, ToolTip toolTip)
		{
			// Creates and lays out the child controls and hooks up all of the event handlers used
			// below.
			this.InitializeComponent();

            // Sets the tooltips and the unit-bearing label texts.
            Init(toolTip);
			DirtyCallback=dirtyCallback;
			
			// The panel itself uses the frame colour from DataStorage; only the input boxes use
			// DefaultBackColor.
			this.BackColor = DataStorage.Instance.FrameBackgroundColor;
			// Captured before any field can be marked ColorDifferent, so later resets return to
			// the designer's colour.
			DefaultBackColor = this.textBoxName.BackColor;
			
			// Fills all five lists; nothing is selected yet apart from the "none" entries at index
			// 0.
			LoadLists(true, true, true, true, true);

			// Starts in the empty state, which disables every nested control until a selection is
			// loaded.
			this.LoadData(null, false);
		}

		/// <summary>
		/// Clean up any resources being used.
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
		/// Tooltips are set only on the first call; SetLabels runs on every call.
		/// </summary>
		private void Init(ToolTip toolTip)
		{
			if (!this.initialized)
			{
                toolTip.SetToolTip(this.textBoxName, DataStorageResource.textBoxName_Tooltip_Text);
                toolTip.SetToolTip(this.textBoxMineArea, DataStorageResource.textBoxArea_Tooltip_Text);
                toolTip.SetToolTip(this.buttonColor, DataStorageResource.buttonColor_Tooltip_Text);
                toolTip.SetToolTip(this.comboBoxRockProfile, DataStorageResource.comboBoxRockProfile_Tooltip_Text);
                toolTip.SetToolTip(this.comboBoxActivityCycle, DataStorageResource.comboBoxActivityCycle_Tooltip_Text);
                toolTip.SetToolTip(this.textBoxBurden, DataStorageResource.textBoxRepeatPattern_Tooltip_Text);
                toolTip.SetToolTip(this.comboBoxDrillPattern, DataStorageResource.comboBoxDrillPattern_Tooltip_Text);
                toolTip.SetToolTip(this.textBoxDrillsiteLength, DataStorageResource.textBoxDefaultAdvanceLength_Tooltip_Text);
                toolTip.SetToolTip(this.comboBoxRod, DataStorageResource.comboBoxDrillString_Tooltip_Text);
                toolTip.SetToolTip(this.comboBoxDrillBit, DataStorageResource.comboBoxDrillBit_Tooltip_Text);
                toolTip.SetToolTip(this.buttonShowActivityCycle, DataStorageResource.buttonShowActivityCycle_Tooltip_Text);
                this.initialized = true;
			}
			SetLabels();
		}

		/// <summary>
		/// Fills the panel from the given sections, or clears and disables it when sections is
		/// null. The first section is the reference: each later section that differs from it in a
		/// field turns that field's box ColorDifferent, and the field keeps the first section's
		/// value. Events are off while loading, so setting values here does not mark the name as
		/// edited.
		/// </summary>
		public override void LoadData(GraphicSection[] sections, bool makeComparingRun)
		{
			// Set first so that every Text, Value and SelectedIndex assignment below stays out of
			// the sections.
			this.EnableEvents = false;
			// The local activity cycle added for the previous selection has to be removed before
			// loading, or the combo would collect one extra "-Local" entry per load.
			RemoveSectionActivityCycle();			
			// Assigned before the fields are filled, so once events are back on the handlers act
			// on the new selection.
			SectionList = sections;

			// current becomes the reference (section 0) after the first pass; advSection is the
			// section being compared in each pass.
			AdvancedGraphicSection current = null;
			AdvancedGraphicSection advSection = null;
			if (sections != null)
			{
				// The button colour is taken from the first section only; sections must not be
				// empty here, since index 0 is read.
				SectionColor = (System.Drawing.Color)PelviNor.ViewPanel.GetColour(((SectionGraphics)sections[0].GetDrawingGraphics()).GetColour());
			}
			else
			{
				SectionColor = System.Drawing.Color.Gray;
			}

			if (sections == null)
			{
				this.textBoxName.Enabled = true;
				textBoxName.Text = "";

				this.textBoxLength.Enabled = true;
				this.textBoxLength.Text = "";

				// Runs after the two Enabled = true lines above and sets every nested control to
				// disabled, those two boxes included.
				ResetBackColor(this);
				DrawButtonIcon(this.buttonColor, SectionColor);
				this.textBoxMineArea.Value = null;
				// Index 0 is the "none" entry in both the rock profile and activity cycle combos.
				this.comboBoxRockProfile.SelectedIndex = 0;
				this.comboBoxActivityCycle.SelectedIndex = 0;
				textBoxBurden.Value=null;
				// These three combos have no "none" entry, so -1 is used to clear the selection.
				comboBoxDrillPattern.SelectedIndex=-1;
				comboBoxDrillBit.SelectedIndex=-1;
				comboBoxRod.SelectedIndex=-1;
				textBoxDrillsiteLength.Value=null;
			}
			else
			{
				// Re-enables every control before filling; the area box is then disabled again in
				// a comparing run.
				SetEnable(this);
				this.textBoxMineArea.Enabled = !makeComparingRun;
				// For example, with three sections whose lengths are 5, 5 and 7: section 0 fills
				// the box with 5, section 1 matches and writes 5 again, and section 2 differs, so
				// the box turns ColorDifferent and still shows 5.
				for (int i=0;i<sections.Length;i++)
				{
					advSection = (AdvancedGraphicSection)sections[i];

					if (i == 0)
					{
						DrawButtonIcon(this.buttonColor, SectionColor);
					}
					// current is only set after the first pass, so for the first section the else
					// branch always runs and fills the field; later sections only ever colour the
					// box, never overwrite the value.
					if (current != null && current.description != advSection.description)
					{
						this.textBoxName.BackColor = this.ColorDifferent;
					}
					else
					{
						textBoxName.Text = advSection.description;
					}

					if (current != null && current.length != advSection.length)
					{
						this.textBoxLength.BackColor = this.ColorDifferent;
					}
					else
					{
						// Sections store meters; the box shows the converted small-distance value.
						this.textBoxLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(advSection.length);
					}
					
					if (current != null && current.Area != advSection.Area)
					{
						this.textBoxMineArea.BackColor = this.ColorDifferent;
					}
					else
					{
						this.textBoxMineArea.Value = advSection.Area;
					}
				
					if (current != null &&
						current.RockPropertyGUID.Equals(advSection.RockPropertyGUID) == false)
					{
						this.comboBoxRockProfile.BackColor = this.ColorDifferent;
					}
					else
					{
						// A GUID with no defined profile selects the "none" entry.
						GraphicRockProfile prof = DataStorage.Instance.DefinedRockProfiles.FindProfile(advSection.RockPropertyGUID);
						if (prof == null)
						{
							this.comboBoxRockProfile.SelectedIndex = 0;
						}
						else
						{
							RockProfileInfo info = null;
						
							// Matches by GUID against the list entries, because the combo index
							// differs from the DefinedRockProfiles index once imported profiles
							// are skipped.
							for (int pi=0;pi<this.comboBoxRockProfile.Items.Count;pi++)
							{
								info = (RockProfileInfo)comboBoxRockProfile.Items[pi];
								if (info.GUID.Equals(prof.GUID))
								{
									this.comboBoxRockProfile.SelectedIndex = pi;
									break;
								}
							}
							// If the profile is defined but not in the list (for example an
							// imported rock, which LoadLists leaves out), the selection falls back
							// to the "none" entry at index 0.
							if (this.comboBoxRockProfile.SelectedIndex < 0)
							{
								this.comboBoxRockProfile.SelectedIndex = 0;
							}

						}
					}					

					// Unlike the other fields, the activity cycle is only filled from the first
					// section. When both cycles are non-null the ID comparison decides; when
					// exactly one is null they count as different.
					if (current != null)
					{
						if (((current.ActivityCycle != null) || (advSection.ActivityCycle != null)) &&
							(((current.ActivityCycle == null) && (advSection.ActivityCycle != null)) ||
							((current.ActivityCycle != null) && (advSection.ActivityCycle == null)) ||
							(current.ActivityCycle.ID != advSection.ActivityCycle.ID)))
						{
							this.comboBoxActivityCycle.BackColor = this.ColorDifferent;
						}
					}
					else
					{
						// Filled from the first section only. A null cycle selects "none".
						ActivityList cycle = advSection.ActivityCycle;
						if (cycle == null)
						{
							this.comboBoxActivityCycle.SelectedIndex = 0;
						}
						else
						{
							ActivityCycleInfo info = null;
						
							for (int pi=0;pi<this.comboBoxActivityCycle.Items.Count;pi++)
							{
								info = (ActivityCycleInfo)comboBoxActivityCycle.Items[pi];
								if (info.ActivityCycleID == cycle.ID)
								{
									// A clone of the section's own cycle is inserted in front of
									// the matching global entry and selected, so edits through the
									// "..." button act on a copy named "<name>-Local" and not on
									// the shared global cycle. If no global entry has the same ID,
									// nothing is inserted and the selection stays as it was.
									this.comboBoxActivityCycle.Items.Insert(pi, new ActivityCycleInfo((ActivityList)cycle.Clone(-1), string.Format("{0}-Local", cycle.Name)));
									this.comboBoxActivityCycle.SelectedIndex = pi;
									break;
								}
							}
						}
					}
					
					// Each drill parameter is read through LongHoleProperties cast to
					// GraphicAdvancedLongHoleActivity, on both the reference and the current
					// section.
					if (current != null && ((GraphicAdvancedLongHoleActivity)current.LongHoleProperties).Burden != ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).Burden)
					{
						this.textBoxBurden.BackColor = this.ColorDifferent;
					}
					else
					{
						this.textBoxBurden.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).Burden);
					}
					
					if (current != null && ((GraphicAdvancedLongHoleActivity)current.LongHoleProperties).DrillPatternID != ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).DrillPatternID)
					{
						this.comboBoxDrillPattern.BackColor = this.ColorDifferent;
					}
					else
					{
						int pattern = ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).DrillPatternID;
						// A negative pattern, bit or rod ID means nothing is set; the combo then
						// keeps whatever selection it had, which on the first load is -1.
						if (pattern >= 0)
						{
							DrillPatternInfo info = null;
						
							for (int pi=0;pi<this.comboBoxDrillPattern.Items.Count;pi++)
							{
								info = (DrillPatternInfo)comboBoxDrillPattern.Items[pi];
								if (info.DrillPatternID == pattern)
								{
									this.comboBoxDrillPattern.SelectedIndex = pi;
									break;
								}
							}
						}
					}

					if (current != null && ((GraphicAdvancedLongHoleActivity)current.LongHoleProperties).DrillbitID != ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).DrillbitID)
					{
						this.comboBoxDrillBit.BackColor = this.ColorDifferent;
					}
					else
					{
						int bit = ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).DrillbitID;
						if (bit >= 0)
						{
							MaterialInformation info = null;
						
							for (int pi=0;pi<this.comboBoxDrillBit.Items.Count;pi++)
							{
								info = (MaterialInformation)comboBoxDrillBit.Items[pi];
								if (info.ID == bit)
								{
									this.comboBoxDrillBit.SelectedIndex = pi;
									break;
								}
							}
						}
					}
					if (current != null && ((GraphicAdvancedLongHoleActivity)current.LongHoleProperties).RodID != ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).RodID)
					{
						this.comboBoxRod.BackColor = this.ColorDifferent;
					}
					else
					{
						int rod = ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).RodID;
						if (rod >= 0)
						{
							MaterialInformation info = null;
						
							for (int pi=0;pi<this.comboBoxRod.Items.Count;pi++)
							{
								info = (MaterialInformation)comboBoxRod.Items[pi];
								if (info.ID == rod)
								{
									this.comboBoxRod.SelectedIndex = pi;
									break;
								}
							}
						}
					}
					
					if (current != null && ((GraphicAdvancedLongHoleActivity)current.LongHoleProperties).LengthPerDrillsite != ((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).LengthPerDrillsite)
					{
						this.textBoxDrillsiteLength.BackColor = this.ColorDifferent;
					}
					else
					{
						// Shown in the small-distance unit, like burden and length.
						this.textBoxDrillsiteLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((GraphicAdvancedLongHoleActivity)advSection.LongHoleProperties).LengthPerDrillsite);
					}
					
					// Only the first section becomes the reference, so each later section is
					// compared with section 0 and not with the one before it.
					if (i == 0)
					{
						current=advSection;
					}
					
				}
			}
			
			// Cleared last so that Text changes made during loading do not count as a user edit
			// when the name box is left.
			TextDirty = false;
			// Handlers write user edits through again from here on.
			EnableEvents = true;
		}
		
		/// <summary>
		/// Rebuilds the requested combo lists from DataStorage and tries to keep the current
		/// selection by matching the GUID or ID of the old selected item. Each rebuild can raise
		/// SelectedIndexChanged, which writes to every selected section.
		/// </summary>
		public override void LoadLists(bool activities, bool rockProperties, bool drillBit, bool rods, bool extra)
		{
			// One counter is shared by all of the list blocks below.
			int i;
			if (rockProperties)
			{
				RockProfileInfo info = null;
				RockProfileInfo noneInfo = null;
				// The previously selected entry is kept only for its GUID or ID, so the same item
				// can be found again after the list is rebuilt.
				if (this.comboBoxRockProfile.SelectedIndex >= 0)
				{
					noneInfo = (RockProfileInfo)this.comboBoxRockProfile.Items[this.comboBoxRockProfile.SelectedIndex];
				}
			
				// Clearing also drops the selection, so SelectedIndex is -1 until one of the
				// matches below sets it again.
				this.comboBoxRockProfile.Items.Clear();
			
				// The "none" rock profile entry is always at index 0; LoadData and the rock
				// profile handler depend on that.
				info = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
				this.comboBoxRockProfile.Items.Add(info);
				if (noneInfo != null)
				{
					if (noneInfo.GUID.Equals(info.GUID))
					{
						// Restores "none" if it was the previous selection.
						this.comboBoxRockProfile.SelectedIndex = 0;
					}
				}
				int index=0;
				for (i=0;i<DataStorage.Instance.DefinedRockProfiles.Count;i++)
				{		
					// Imported rock profiles are never offered in this list.
					if (DataStorage.Instance.DefinedRockProfiles[i].Rocktype != RockTypeEnum.ImportedRock)
					{
						info = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
						// Add returns the new index. That index is used instead of i because
						// skipped imported profiles shift the positions.
						index = this.comboBoxRockProfile.Items.Add(info);

						if (noneInfo != null)
						{
							if (noneInfo.GUID.Equals(info.GUID))
							{
								this.comboBoxRockProfile.SelectedIndex = index;
							}
						}
					}
				}
			}
			
			if (activities)
			{
				ActivityCycleInfo info = null;
				ActivityCycleInfo noneInfo = null;
				if (this.comboBoxActivityCycle.SelectedIndex >= 0)
				{
					noneInfo = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
				}
				this.comboBoxActivityCycle.Items.Clear();
				// Index 0 is the "none" cycle with a null Cycle. A global cycle at position i in
				// lists ends up at index i+1 because of it.
				this.comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(null, DataStorageResource.General_NoneWord_Text));
				// A previous "none" entry, or no selection at all, selects "none". A local entry
				// from LoadData is removed by Clear, but its ID still matches the global entry
				// with the same ID, which then gets selected.
				if (noneInfo == null || noneInfo.Cycle == null)
				{
					this.comboBoxActivityCycle.SelectedIndex = 0;
				}
				if (DataStorage.Instance.DefinedActivityCycles != null)
				{
					// Only cycles for AdvancedLongHoleActivity are offered.
					ActivityList[] lists = DataStorage.Instance.DefinedActivityCycles.FindCycle(SyvoLia.Baseclasses.ActivityTypeEnum.AdvancedLongHoleActivity, 1);
					if (lists != null)
					{
						for (i=0;i<lists.Length;i++)
						{
							// Each entry holds a clone, so selecting it hands out a copy and never
							// the stored cycle.
							info = new ActivityCycleInfo(lists[i].Clone(-1), null);
							this.comboBoxActivityCycle.Items.Add(info);
							if (noneInfo != null && noneInfo.ActivityCycleID == info.ActivityCycleID)
							{
								// For example, the second global cycle (i = 1) sits at combo index
								// 2.
								this.comboBoxActivityCycle.SelectedIndex = i+1;
							}
						}
					}
				}
			}

			if (drillBit)
			{
				MaterialInformation info = null;
				MaterialInformation noneInfo = null;
				// This list has no "none" entry. If the old bit is no longer defined, the
				// selection stays at -1.
				if (this.comboBoxDrillBit.SelectedIndex >= 0)
				{
					noneInfo = (MaterialInformation)this.comboBoxDrillBit.Items[this.comboBoxDrillBit.SelectedIndex];
				}
			
				this.comboBoxDrillBit.Items.Clear();
			
				if (DataStorage.Instance.DefinedMaterials != null)
				{
					GraphicMaterialInfo[] infos = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
					if (infos != null)
					{
						for (i=0;i<infos.Length;i++)
						{
							info = new MaterialInformation(infos[i]);
							this.comboBoxDrillBit.Items.Add(info);
							if (noneInfo != null && noneInfo.ID == info.ID)
							{
								// Combo index and array index are the same here because nothing
								// comes before the bits.
								this.comboBoxDrillBit.SelectedIndex = i;
							}
						}
					}
				}
			}
			if (rods)
			{
				MaterialInformation info = null;
				MaterialInformation noneInfo = null;
				if (this.comboBoxRod.SelectedIndex >= 0)
				{
					noneInfo = (MaterialInformation)this.comboBoxRod.Items[this.comboBoxRod.SelectedIndex];
				}
			
				this.comboBoxRod.Items.Clear();
			
				if (DataStorage.Instance.DefinedMaterials != null)
				{
					// Both rods and tubes are offered as drill strings; either lookup can return
					// null.
					GraphicMaterialInfo[] infos1 = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Rod);
					GraphicMaterialInfo[] infos2 = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Tube);
					GraphicMaterialInfo[] infos = null;
					if (infos1 != null)
					{
						infos = infos1;
					}
					if (infos2 != null)
					{
						if (infos == null)
						{
							infos = infos2;
						}
						else
						{
							// Drill strings list rods first, then tubes. For example, 2 rods and 3
							// tubes give 5 entries, with the tubes at indices 2 to 4.
							infos1 = new GraphicMaterialInfo[infos.Length+infos2.Length];
							Array.Copy(infos, 0, infos1, 0, infos.Length);
							Array.Copy(infos2, 0, infos1, infos.Length, infos2.Length);
							infos = infos1;
						}
					}
					if (infos != null)
					{
						for (i=0;i<infos.Length;i++)
						{
							info = new MaterialInformation(infos[i]);
							this.comboBoxRod.Items.Add(info);
							if (noneInfo != null && noneInfo.ID == info.ID)
							{
								// The index matches the combined array, with rods first and tubes
								// after them.
								this.comboBoxRod.SelectedIndex = i;
							}
						}
					}
				}
			}

			if (extra)
			{
				DrillPatternInfo info = null;
				DrillPatternInfo noneInfo = null;
				if (this.comboBoxDrillPattern.SelectedIndex >= 0)
				{
					noneInfo = (DrillPatternInfo)this.comboBoxDrillPattern.Items[this.comboBoxDrillPattern.SelectedIndex];
				}
			
				this.comboBoxDrillPattern.Items.Clear();
			
				// Drill patterns are listed in DefinedDrillPatterns order, so combo index i is
				// pattern entry i.
				if (DataStorage.Instance.DefinedDrillPatterns != null)
				{
					for (i=0;i<DataStorage.Instance.DefinedDrillPatterns.Count;i++)
					{
						info = new DrillPatternInfo(DataStorage.Instance.DefinedDrillPatterns[i]);
						this.comboBoxDrillPattern.Items.Add(info);
						if (noneInfo != null && noneInfo.DrillPatternID == info.DrillPatternID)
						{
							this.comboBoxDrillPattern.SelectedIndex = i;
						}
					}
				}
			}
		}

		/// <summary>
		/// Each label text is a resource format filled with the current small-distance unit string,
		/// so calling this again refreshes the labels after a unit change.
		/// </summary>
		public override void SetLabels()
		{
			this.labelLength.Text = string.Format(DataStorageResource.Label_SectionLength_Text , DataStorage.Instance.Settings.SmallDistanceUnitString);   
			this.labelBurden.Text =  string.Format(DataStorageResource.Label_Burden_Text , DataStorage.Instance.Settings.SmallDistanceUnitString);
			this.labelDrillsiteLength.Text = string.Format(DataStorageResource.Label_DrillsiteLength_Text , DataStorage.Instance.Settings.SmallDistanceUnitString);
		}

		/// <summary>
		/// Removes only the first non-global entry, since LoadData inserts at most one local cycle.
		/// </summary>
		private void RemoveSectionActivityCycle()
		{
			// LoadData turns events off before calling this, so the selection change caused by
			// RemoveAt does not reach the activity cycle handler.
			ActivityCycleInfo info = null;
			for (int i=0;i<this.comboBoxActivityCycle.Items.Count;i++)
			{
				info = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
				if (!info.GlobalActivityCycle)
				{
					this.comboBoxActivityCycle.Items.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Draws a new 16x16 swatch of the given colour and puts it on the button; Refresh repaints
		/// it at once.
		/// </summary>
		private void DrawButtonIcon(Button btn, System.Drawing.Color col)
		{
			Bitmap img = new Bitmap(16,16);
			System.Drawing.Graphics grp = System.Drawing.Graphics.FromImage(img);
			System.Drawing.Brush brus = new SolidBrush(col);

			// Fills 15x15 of the 16x16 bitmap, which leaves a one-pixel edge on the right and
			// bottom.
			grp.FillRectangle(brus, 0, 0, 15, 15);
			btn.Image = img;
			
			btn.Refresh(); 
		}
		
		/// <summary>
		/// Opens a colour dialog starting at col. Only on OK is col replaced and true returned; on
		/// cancel col stays unchanged.
		/// </summary>
		private bool ChangeColor(ref System.Drawing.Color col)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.Color=col;
			if (dlg.ShowDialog()==DialogResult.OK)
			{
				col = dlg.Color;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Besides resetting the input box colours, this disables every nested control; it is used
		/// for the empty state. The reset colour is the name box's designer back colour, read in
		/// the constructor.
		/// </summary>
		private void ResetBackColor(Control main)
		{
			// Recurses into containers, for example groupBoxDevelopment and then
			// groupBoxDrillParameters inside it.
			if (main.Controls != null)
			{
				foreach (Control c in main.Controls)
				{
					if (c is C1.Win.C1Input.C1NumericEdit || c is C1.Win.C1Input.C1TextBox || c is ComboBox)
						c.BackColor = DefaultBackColor;
					
					c.Enabled = false;

					if (c.Controls!=null && c.Controls.Count>0)
					{
						ResetBackColor(c);
					}
				}
			}
		}

		/// <summary>
		/// Recursively enables every nested control, the counterpart of the disabling done in
		/// ResetBackColor.
		/// </summary>
		private void SetEnable(Control main)
		{
			if (main.Controls != null && main.Controls.Count > 0)
			{
				foreach (Control c in main.Controls)
				{
					c.Enabled = true;

					if (c.Controls != null && c.Controls.Count > 0)
					{
						SetEnable(c);
					}
				}
			}
		}

		#region eventhandlers
		/// <summary>
		/// Runs on every focus loss, but writes only after a user edit (TextDirty); EnableEvents is
		/// not checked here.
		/// </summary>
		private void textBoxName_Leave(object sender, System.EventArgs e)
		{
			if (SectionList != null && TextDirty)
			{
				try
				{
					AdvancedGraphicSection section=null;
					// The value is read once, so every section gets a name built from the same
					// text.
					string desc = textBoxName.Text;
							
					// With several sections, only the first gets the typed name; the others get
					// "<name>_1", "<name>_2" and so on, so no two of them share a name.
					for (int i=0;i<SectionList.Length;i++)
					{
						section = (AdvancedGraphicSection)SectionList[i];
						if (i == 0)
						{
							section.description = desc;
						}
						else
						{
							section.description = string.Format(@"{0}_{1}", desc, i);
						}
					}
					// The empty catch swallows any exception from the casts or the callback.
					DirtyCallback(); 
				}
				catch
				{
				}
			}
		}

		private void DataStorage_ActivityCycleListChangedEvent(ActivityCycleList activityCycleList)
		{

		}

		#region Visual Elements

		/// <summary>
		/// The dialog starts from the first section's colour, converted from its float array by
		/// ViewPanel.GetColour.
		/// </summary>
		private void buttonColor_Click(object sender, System.EventArgs e)
		{			
			// Works only with a selection loaded, since SectionList[0] is read.
			float[] flts = ((SectionGraphics)SectionList[0].GetDrawingGraphics()).GetColour();
			System.Drawing.Color col = PelviNor.ViewPanel.GetColour(flts);
			// On OK the button icon and SectionColor are updated, and the colour is converted back
			// and set on every selected section.
			if (ChangeColor(ref col) == true)
			{
				DrawButtonIcon((Button)sender, col);
				SectionColor = col;
				AdvancedGraphicSection section=null;
				for (int i=0;i<SectionList.Length;i++)
				{
					section = (AdvancedGraphicSection)SectionList[i];
					((SectionGraphics)section.GetDrawingGraphics()).SetColour(ViewPanel.GetColour(SectionColor));
				}
			}
		}

		#endregion
		#region Development
		private void comboBoxRockProfile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				// The handler writes to all selected sections at once; index 0 ("none") gives a
				// profile whose GUID is written as is.
				RockProfileInfo prof = (RockProfileInfo)this.comboBoxRockProfile.Items[this.comboBoxRockProfile.SelectedIndex];
				// Guid.Empty is written only when the selected item is null.
				Guid guid = Guid.Empty;
				if (prof != null)
				{
					guid = prof.GUID;
				}
				AdvancedGraphicSection section=null;
				for (int i=0;i<SectionList.Length;i++)
				{
					section = (AdvancedGraphicSection)SectionList[i];
					section.RockPropertyGUID = guid;
				}
					DirtyCallback(); 
			}
		}

		private void comboBoxActivityCycle_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			if (SectionList != null && EnableEvents)
			{
				ActivityCycleInfo info = null;
				if (this.comboBoxActivityCycle.SelectedIndex >= 0)
				{
					info = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
				}
				ActivityList cycle = null;

				// LoadLists always adds the "none" entry, so a null info means the selection was
				// cleared.
				if (info == null)
				{
					// Should not be possible. There will always be a none and a global selection.
					throw new Exception("Must have a valid activity cycle!");
				}

				// The "none" entry has a null Cycle, which clears every section's cycle.
				if (info.Cycle != null)
				{
					cycle = info.Cycle;
				}
				AdvancedGraphicSection section=null;
				for (int i=0;i<SectionList.Length;i++)
				{
					section = (AdvancedGraphicSection)SectionList[i];
					if (cycle != null)
					{
						// Each section gets its own clone, so sections never share one cycle
						// object.
						section.ActivityCycle = cycle.Clone(-1);
					}
					else
					{
						section.ActivityCycle = null;
					}
				}
				// Flags from an earlier edit dialog belong to the old cycle and are dropped.
				this.ActivityDirtyFlags = null;
				DirtyCallback(); 
			}
		}

		private void comboBoxDrillBit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.SectionList != null && EnableEvents)
			{
				int bit = -1;
				// The item at SelectedIndex is read directly; bit stays -1 only when that item is
				// null.
				MaterialInformation info = (MaterialInformation)this.comboBoxDrillBit.Items[this.comboBoxDrillBit.SelectedIndex];
				if (info != null)
				{
					bit = info.ID;
				}
				AdvancedGraphicSection section=null;
				int oldBit;
				for (int i=0;i<SectionList.Length;i++)
				{
					section = (AdvancedGraphicSection)SectionList[i];
					oldBit = ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillbitID;
					// Consumable totals are updated only for sections whose bit really changes, so
					// picking the same bit again does not count it twice.
					if (oldBit != bit)
					{
                        // Called for each section whose bit changes, before the new ID is stored,
                        // with the old and new bit IDs.
                        GraphicLayout.UpdateUniqueConsumables(oldBit, bit);
                        ((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillbitID = bit;
					}
				}
				
				DirtyCallback(); 
			}
		}

		/// <summary>
		/// The dialog edits info.Cycle, which is the clone held by the combo entry (a local copy or
		/// a global clone), not a section's own cycle.
		/// </summary>
		private void buttonShowActivityCycle_Click(object sender, System.EventArgs e)
		{
			// Shows the selected cycle; when the "none" entry is selected (null Cycle) nothing
			// opens.
			ActivityCycleInfo info = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
			if (info.Cycle != null)
			{
				ActivityListForm activityListForm = new ActivityListForm(info.Cycle);

				if (activityListForm.ShowDialog() == DialogResult.OK)
				{
					if (activityListForm.Dirty)
					{
						// The dialog's flags are kept in ActivityDirtyFlags and are cleared again
						// when another cycle is selected.
						this.ActivityDirtyFlags = activityListForm.ActivityDirtyFlags;
						AdvancedGraphicSection section=null;
						for (int i=0;i<SectionList.Length;i++)
						{
							section = (AdvancedGraphicSection)SectionList[i];
							// Only the activities the dialog flagged as changed are copied into
							// each section's cycle, so the other activities keep their own
							// per-section values.
							for (int j=0;j<this.ActivityDirtyFlags.Length;j++)
							{
								if (this.ActivityDirtyFlags[j])
								{
									// The same activity object is written into every selected
									// section.
									section.ActivityCycle[j] = activityListForm.Activities[j];
								}
							}
						}
						DirtyCallback(); 
					}
				}
			}
		}

		/// <summary>
		/// Validates the name box: CHelper.CheckString decides, and on failure the box reports the
		/// error message given here.
		/// </summary>
		private void c1TextBox1_PostValidating(object sender, C1.Win.C1Input.PostValidationEventArgs e)
		{
			string val = Convert.ToString(e.Value);
			
			if (!CHelper.Instance.CheckString(val))
			{
				e.Succeeded = false;
				e.ErrorInfo.ErrorMessage = "Section name is invalid!";
			}
			else
			{
				e.Succeeded = true;
			}
		}
		
		/// <summary>
		/// Runs on every focus loss without checking EnableEvents or whether the value changed, so
		/// each leave writes burden to all sections and calls DirtyCallback.
		/// </summary>
		private void textBoxBurden_Leave(object sender, System.EventArgs e)
		{		
			if (SectionList != null)
			{
				try
				{
					AdvancedGraphicSection section=null;
					// Converts from the display unit to meters before storing; the load path
					// converts back with Convert2SmallDistanceFromMeters. An empty box or a failed
					// conversion is dropped silently by the catch, and the sections keep their old
					// value.
					double tmp = Convert.ToDouble(textBoxBurden.Value);
					tmp = (double)DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(tmp);
					for (int i=0;i<SectionList.Length;i++)
					{
						section = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).Burden = tmp;
					}
					DirtyCallback(); 
				}
				catch
				{
				}
			}
		}

		private void comboBoxDrillPattern_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.SectionList != null && EnableEvents)
			{
				int pattern = -1;
				// Pattern -1 is written only when the selected item is null.
				DrillPatternInfo info = (DrillPatternInfo)this.comboBoxDrillPattern.Items[this.comboBoxDrillPattern.SelectedIndex];
				if (info != null)
				{
					pattern = info.DrillPatternID;
				}
				AdvancedGraphicSection section=null;
				for (int i=0;i<SectionList.Length;i++)
				{
					section = (AdvancedGraphicSection)SectionList[i];
					((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).DrillPatternID = pattern;
				}
				
				DirtyCallback(); 
			}
		}

		/// <summary>
		/// Unlike the drill bit handler, this writes RodID to every section without comparing it to
		/// the old value and without any consumable update.
		/// </summary>
		private void comboBoxRod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.SectionList != null && EnableEvents)
			{
				int bit = -1;
				// The variable named bit holds the drill string ID taken from the rod/tube list.
				MaterialInformation info = (MaterialInformation)this.comboBoxRod.Items[this.comboBoxRod.SelectedIndex];
				if (info != null)
				{
					bit = info.ID;
				}
				AdvancedGraphicSection section=null;
				for (int i=0;i<SectionList.Length;i++)
				{
					section = (AdvancedGraphicSection)SectionList[i];
					((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).RodID = bit;
				}
				
				DirtyCallback(); 
			}
		}

		#endregion

		/// <summary>
		/// Only flags the edit; textBoxName_Leave writes the name to the sections when focus leaves
		/// the box.
		/// </summary>
		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// Loads run with events off, so only user typing sets the flag.
			if(this.EnableEvents)
			{	
				this.TextDirty=true;
			}
		}

		/// <summary>
		/// Area
		/// </summary>
		private void textBoxMineArea_ValueChanged(object sender, System.EventArgs e)
		{
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection section=null;
					// The area is stored as an integer, so Convert.ToInt32 rounds a fractional
					// value before it is written to the sections.
					int tmp = Convert.ToInt32(textBoxMineArea.Value);
					// Convert.ToInt32 rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
					for (int i=0;i<SectionList.Length;i++)
					{
						section = (AdvancedGraphicSection)SectionList[i];
						section.Area = tmp;
					}
					DirtyCallback(); 
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Unlike burden, which is written when the box is left, this is written on every value
		/// change made outside LoadData; the same holds for length and area.
		/// </summary>
		private void textBoxMaxLengthPerDrillsite_ValueChanged(object sender, System.EventArgs e)
		{		
			// Written on each value change made outside LoadData. The value is converted from the
			// display unit to meters first, and a failed conversion is ignored by the catch.
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection section=null;
					
					double tmp = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxDrillsiteLength.Value));
					for (int i=0;i<SectionList.Length;i++)
					{
						section = (AdvancedGraphicSection)SectionList[i];
						((GraphicAdvancedLongHoleActivity)section.LongHoleProperties).LengthPerDrillsite = tmp;
					}
					DirtyCallback(); 
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Same write path as drillsite length: the box value is converted to meters and written to
		/// every section's length; a failed conversion is ignored.
		/// </summary>
		private void textBoxLength_ValueChanged(object sender, System.EventArgs e)
		{		
			if (SectionList != null && EnableEvents)
			{
				try
				{
					AdvancedGraphicSection section=null;
					// The box is a C1TextBox with DataType double, so Value is converted as a
					// number.
					double tmp = Convert.ToDouble(textBoxLength.Value);
					tmp = (double)DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(tmp);
					for (int i=0;i<SectionList.Length;i++)
					{						
							section = (AdvancedGraphicSection)SectionList[i];
							section.length = tmp;
					}
					DirtyCallback(); 
				}
				catch
				{
				}
			}
		}
		#endregion


		#region Class desinger generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label labelRod;
		private System.Windows.Forms.ComboBox comboBoxRod;

		private C1.Win.C1Input.C1TextBox textBoxName;
		private System.Windows.Forms.GroupBox groupBoxDrillParameters;
		private System.Windows.Forms.Label labelDrillPattern;
		private System.Windows.Forms.ComboBox comboBoxDrillPattern;
		private System.Windows.Forms.Label labelBurden;
		private C1.Win.C1Input.C1NumericEdit textBoxBurden;

		private System.Windows.Forms.Label labelDrillBit;
		private System.Windows.Forms.ComboBox comboBoxDrillBit;
		private System.Windows.Forms.Button buttonColor;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.GroupBox groupBoxDevelopment;
		private System.Windows.Forms.Label labelActivityCycle;
		private System.Windows.Forms.ComboBox comboBoxRockProfile;
		private System.Windows.Forms.Label labelRockProfile;
        private System.Windows.Forms.Label labelArea;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private System.Windows.Forms.ComboBox comboBoxActivityCycle;
		private System.Windows.Forms.Button buttonShowActivityCycle;
		/// <summary>
		/// Set by TextChanged on user typing, cleared at the end of LoadData, and checked by
		/// textBoxName_Leave before the name is written.
		/// </summary>
		private bool TextDirty;
		/// <summary>
		/// Creates the controls, nests the drill parameter group inside the development group, sets
		/// validation intervals on the numeric boxes, and wires each event handler used above;
		/// layout is suspended until all of this is done.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonColor = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
			this.comboBoxActivityCycle = new System.Windows.Forms.ComboBox();
			this.labelActivityCycle = new System.Windows.Forms.Label();
			this.buttonShowActivityCycle = new System.Windows.Forms.Button();
			this.groupBoxDrillParameters = new System.Windows.Forms.GroupBox();
			this.labelDrillsiteLength = new System.Windows.Forms.Label();
			this.textBoxDrillsiteLength = new C1.Win.C1Input.C1NumericEdit();
			this.labelRod = new System.Windows.Forms.Label();
			this.comboBoxRod = new System.Windows.Forms.ComboBox();
			this.labelDrillPattern = new System.Windows.Forms.Label();
			this.comboBoxDrillPattern = new System.Windows.Forms.ComboBox();
			this.labelBurden = new System.Windows.Forms.Label();
			this.textBoxBurden = new C1.Win.C1Input.C1NumericEdit();
			this.labelDrillBit = new System.Windows.Forms.Label();
			this.comboBoxDrillBit = new System.Windows.Forms.ComboBox();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.comboBoxRockProfile = new System.Windows.Forms.ComboBox();
			this.labelRockProfile = new System.Windows.Forms.Label();
			this.labelArea = new System.Windows.Forms.Label();
			this.textBoxName = new C1.Win.C1Input.C1TextBox();
			this.textBoxLength = new C1.Win.C1Input.C1TextBox();
			this.labelLength = new System.Windows.Forms.Label();
			this.groupBoxDevelopment.SuspendLayout();
			this.groupBoxDrillParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxDrillsiteLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBurden)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonColor
			// 
			this.buttonColor.Location = new System.Drawing.Point(216, 0);
			this.buttonColor.Name = "buttonColor";
			this.buttonColor.Size = new System.Drawing.Size(24, 23);
			this.buttonColor.TabIndex = 1;
			this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(3, 3);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(56, 16);
			this.labelName.TabIndex = 15;
			this.labelName.Text = "Name:";
			// 
			// groupBoxDevelopment
			// 
			this.groupBoxDevelopment.Controls.Add(this.groupBoxDrillParameters);
			this.groupBoxDevelopment.Controls.Add(this.textBoxMineArea);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.labelActivityCycle);
			this.groupBoxDevelopment.Controls.Add(this.comboBoxRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelRockProfile);
			this.groupBoxDevelopment.Controls.Add(this.labelArea);
			this.groupBoxDevelopment.Controls.Add(this.buttonShowActivityCycle);
			this.groupBoxDevelopment.Location = new System.Drawing.Point(4, 56);
			this.groupBoxDevelopment.Name = "groupBoxDevelopment";
			this.groupBoxDevelopment.Size = new System.Drawing.Size(248, 256);
			this.groupBoxDevelopment.TabIndex = 16;
			this.groupBoxDevelopment.TabStop = false;
			this.groupBoxDevelopment.Text = "Long hole drilling properties";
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
			// buttonShowActivityCycle
			// 
			this.buttonShowActivityCycle.Location = new System.Drawing.Point(216, 72);
			this.buttonShowActivityCycle.Name = "buttonShowActivityCycle";
			this.buttonShowActivityCycle.Size = new System.Drawing.Size(24, 23);
			this.buttonShowActivityCycle.TabIndex = 3;
			this.buttonShowActivityCycle.Text = "...";
			this.buttonShowActivityCycle.Click += new System.EventHandler(this.buttonShowActivityCycle_Click);
			// 
			// groupBoxDrillParameters
			// 
			this.groupBoxDrillParameters.Controls.Add(this.labelDrillsiteLength);
			this.groupBoxDrillParameters.Controls.Add(this.textBoxDrillsiteLength);
			this.groupBoxDrillParameters.Controls.Add(this.labelRod);
			this.groupBoxDrillParameters.Controls.Add(this.comboBoxRod);
			this.groupBoxDrillParameters.Controls.Add(this.labelDrillPattern);
			this.groupBoxDrillParameters.Controls.Add(this.comboBoxDrillPattern);
			this.groupBoxDrillParameters.Controls.Add(this.labelBurden);
			this.groupBoxDrillParameters.Controls.Add(this.textBoxBurden);
			this.groupBoxDrillParameters.Controls.Add(this.labelDrillBit);
			this.groupBoxDrillParameters.Controls.Add(this.comboBoxDrillBit);
			this.groupBoxDrillParameters.Location = new System.Drawing.Point(8, 96);
			this.groupBoxDrillParameters.Name = "groupBoxDrillParameters";
			this.groupBoxDrillParameters.Size = new System.Drawing.Size(232, 152);
			this.groupBoxDrillParameters.TabIndex = 18;
			this.groupBoxDrillParameters.TabStop = false;
			this.groupBoxDrillParameters.Text = "Drill parameters";
			// 
			// labelDrillsiteLength
			// 
			this.labelDrillsiteLength.Location = new System.Drawing.Point(8, 124);
			this.labelDrillsiteLength.Name = "labelDrillsiteLength";
			this.labelDrillsiteLength.Size = new System.Drawing.Size(128, 16);
			this.labelDrillsiteLength.TabIndex = 13;
			this.labelDrillsiteLength.Text = "Length / drillsite (m):";
			// 
			// textBoxDrillsiteLength
			// 
			// 
			// textBoxDrillsiteLength.PostValidation.Intervals
			// 
			this.textBoxDrillsiteLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												  new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																																											 0,
																																											 0,
																																											 0,
																																											 0}), null, true, true)});
			this.textBoxDrillsiteLength.Location = new System.Drawing.Point(144, 120);
			this.textBoxDrillsiteLength.Name = "textBoxDrillsiteLength";
			this.textBoxDrillsiteLength.Size = new System.Drawing.Size(80, 20);
			this.textBoxDrillsiteLength.TabIndex = 4;
			this.textBoxDrillsiteLength.Tag = null;
			this.textBoxDrillsiteLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxDrillsiteLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxDrillsiteLength.ValueChanged += new System.EventHandler(this.textBoxMaxLengthPerDrillsite_ValueChanged);
			// 
			// labelRod
			// 
			this.labelRod.Location = new System.Drawing.Point(8, 100);
			this.labelRod.Name = "labelRod";
			this.labelRod.Size = new System.Drawing.Size(80, 16);
			this.labelRod.TabIndex = 11;
			this.labelRod.Text = "Drill string:";
			// 
			// comboBoxRod
			// 
			this.comboBoxRod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRod.Location = new System.Drawing.Point(104, 96);
			this.comboBoxRod.Name = "comboBoxRod";
			this.comboBoxRod.Size = new System.Drawing.Size(121, 21);
			this.comboBoxRod.TabIndex = 3;
			this.comboBoxRod.SelectedIndexChanged += new System.EventHandler(this.comboBoxRod_SelectedIndexChanged);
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
			this.comboBoxDrillPattern.Location = new System.Drawing.Point(104, 48);
			this.comboBoxDrillPattern.Name = "comboBoxDrillPattern";
			this.comboBoxDrillPattern.Size = new System.Drawing.Size(121, 21);
			this.comboBoxDrillPattern.TabIndex = 1;
			this.comboBoxDrillPattern.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrillPattern_SelectedIndexChanged);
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
			// 
			// textBoxBurden.PostValidation.Intervals
			// 
			this.textBoxBurden.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																																								   1,
																																								   0,
																																								   0,
																																								   0}), null, true, true)});
			this.textBoxBurden.Location = new System.Drawing.Point(144, 24);
			this.textBoxBurden.Name = "textBoxBurden";
			this.textBoxBurden.Size = new System.Drawing.Size(80, 20);
			this.textBoxBurden.TabIndex = 0;
			this.textBoxBurden.Tag = null;
			this.textBoxBurden.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxBurden.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxBurden.Leave += new System.EventHandler(this.textBoxBurden_Leave);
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
			this.comboBoxDrillBit.Location = new System.Drawing.Point(104, 72);
			this.comboBoxDrillBit.Name = "comboBoxDrillBit";
			this.comboBoxDrillBit.Size = new System.Drawing.Size(121, 21);
			this.comboBoxDrillBit.TabIndex = 2;
			this.comboBoxDrillBit.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrillBit_SelectedIndexChanged);
			// 
			// textBoxMineArea
			// 
			// 
			// textBoxMineArea.PostValidation.Intervals
			// 
			this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																										new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
																																								   1,
																																								   0,
																																								   0,
																																								   0}), null, true, true)});
			this.textBoxMineArea.Location = new System.Drawing.Point(128, 21);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.Size = new System.Drawing.Size(80, 20);
			this.textBoxMineArea.TabIndex = 0;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMineArea.ValueChanged += new System.EventHandler(this.textBoxMineArea_ValueChanged);
			// 
			// comboBoxRockProfile
			// 
			this.comboBoxRockProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRockProfile.Location = new System.Drawing.Point(88, 46);
			this.comboBoxRockProfile.Name = "comboBoxRockProfile";
			this.comboBoxRockProfile.Size = new System.Drawing.Size(121, 21);
			this.comboBoxRockProfile.TabIndex = 1;
			this.comboBoxRockProfile.SelectedIndexChanged += new System.EventHandler(this.comboBoxRockProfile_SelectedIndexChanged);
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
			this.labelArea.Text = "Area:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(104, 0);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.RegularExpression;
			this.textBoxName.TabIndex = 0;
			this.textBoxName.Tag = null;
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			this.textBoxName.PostValidating += new C1.Win.C1Input.PostValidationEventHandler(this.c1TextBox1_PostValidating);
			this.textBoxName.Leave += new System.EventHandler(this.textBoxName_Leave);
			// 
			// textBoxLength
			// 
			this.textBoxLength.DataType = typeof(double);
			this.textBoxLength.Location = new System.Drawing.Point(136, 24);
			this.textBoxLength.Name = "textBoxLength";
			this.textBoxLength.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.RegularExpression;
			this.textBoxLength.Size = new System.Drawing.Size(64, 19);
			this.textBoxLength.TabIndex = 2;
			this.textBoxLength.Tag = null;
			this.textBoxLength.ValueChanged += new System.EventHandler(this.textBoxLength_ValueChanged);
			// 
			// labelLength
			// 
			this.labelLength.BackColor = System.Drawing.Color.Transparent;
			this.labelLength.Location = new System.Drawing.Point(3, 27);
			this.labelLength.Name = "labelLength";
			this.labelLength.Size = new System.Drawing.Size(141, 16);
			this.labelLength.TabIndex = 24;
			this.labelLength.Text = "Length:";
			// 
			// SectionAdvancedLongHole
			// 
			this.Controls.Add(this.textBoxLength);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.buttonColor);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.groupBoxDevelopment);
			this.Name = "SectionAdvancedLongHole";
			this.Size = new System.Drawing.Size(256, 312);
			this.groupBoxDevelopment.ResumeLayout(false);
			this.groupBoxDrillParameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxDrillsiteLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxBurden)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
