/*
 * Shows and edits the development settings shared by one or more selected sections: area, dates,
 * start delay, face and rock profiles, activity cycle, max drill length, loading and priority
 * flags, and precheck configuration. On load, LoadLists fills the combo boxes from the model
 * definitions. LoadData then fills the controls from the first main (non-sub) section and colours
 * any control whose value differs in a later main section. Each edit handler sets the edited
 * control's Tag and marks the tab dirty, and ResetTAG clears those tags after loading, so SaveData
 * writes only the fields the user touched. Picking another activity cycle resets
 * ActivityDirtyFlags and carries activities or transport destinations over from the previous
 * cycle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using SyvoLia;
using SyvoLia.Baseclasses;
using CodeSupport;

using C1.Win.C1Input;

namespace MineSimulator.Property_boxes
{
	/// <summary>
	/// Property tab for the development settings of sections.
	/// </summary>
	public class SectionDevelopment : PropertyTab
	{
		#region Instance Fields

		/// <summary>
		/// The selected sections. SaveData writes into these objects directly, and LoadLists uses
		/// entry 0 to decide how the section's own cycle is listed.
		/// </summary>
		private List<SectionData> SectionList;
		/// <summary>
		/// Combo index selected before the current change, or -1 for none.
		/// comboBoxActivityCycle_SelectedIndexChanged reads it to find the previous cycle before
		/// overwriting it.
		/// </summary>
		int ActivitySelectedIndex = -1;
		/// <summary>
		/// When true, a cycle change copies matching activities from the old cycle through
		/// CopySettings. When false, only loading-transport destinations are moved, through
		/// SetTransportDestinations.
		/// </summary>
		bool CopyActivitiesFromPrevious = false;
		/// <summary>
		/// Back colour given to a control when the selected main sections disagree on its value.
		/// </summary>
		Color ColorDifferent = SimDataStorage.DataStorage.ColorDifferent;
		/// <summary>
		/// Random id for this tab's "none" precheck entry. SaveData turns it into Guid.Empty, so it
		/// is never stored on a section.
		/// </summary>
		Guid noneGuid = Guid.NewGuid();
		#endregion
		#region Designer Fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelMaxDrillLength;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private System.Windows.Forms.CheckBox checkBoxShowActivityCycle;
		private System.Windows.Forms.DateTimePicker dateTimePickerEnddate;
		private System.Windows.Forms.CheckBox checkBoxUseStartdate;
		private System.Windows.Forms.DateTimePicker dateTimePickerStartdate;
		private System.Windows.Forms.ComboBox comboBoxFaceProfiles;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelStartdate;
		private System.Windows.Forms.Label labelEnddate;
		private System.Windows.Forms.CheckBox checkBoxUseEnddate;
		private System.Windows.Forms.ComboBox comboBoxActivityCycle;
		private System.Windows.Forms.Label labelActivityCycle;
		private System.Windows.Forms.ComboBox comboBoxRockProfile;
		private System.Windows.Forms.Label labelRockProfile;
		private System.Windows.Forms.Label labelArea;
		private System.Windows.Forms.CheckBox checkBoxLoadingIsDoneAtFace;
		private System.Windows.Forms.ComboBox comboBoxPrecheck;
		private System.Windows.Forms.Label labelPrecheck;
		private System.Windows.Forms.TextBox textBoxMaxDrillLength;
		private System.Windows.Forms.CheckBox checkBoxPrioritizedFace;
		private MineSimulator.Controls.DistributionControl timeControlStartDelay;
		#endregion

		/// <summary>
		/// Builds only the controls. No Init runs and no section list is set.
		/// </summary>
		public SectionDevelopment()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Init reads ModelData settings, so it runs after the base constructor has received the
		/// model. SectionList is set before the Load event, which hands it to LoadLists and
		/// LoadData.
		/// </summary>
		public SectionDevelopment(List<SectionData> sections, ModelDataHolder modelData) : base(PropertyTabTypeEnum.Development, modelData)
		{
			InitializeComponent();
			Init();
			
			SectionList = sections;
		}
		
		private void Init()
		{
			this.Caption = MainForm.rm.GetString("SectionProperties_Development_Caption");
			this.Visible = false;
			// The label shows the small distance unit because the text box takes values in that
			// unit. SaveData and LoadData convert between it and meters.
			labelMaxDrillLength.Text = String.Format(MineSim.Label_MaxDrillLength_Text, ModelData.Settings.SmallDistanceUnitString);
			this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;

			// With the NoAC feature, the cycle, face, rock and precheck combos are disabled, so
			// their Tags stay null and SaveData never writes those fields.
			if (CodeUtil.HasFeature(Feature.FeatureEnum.NoAC))
				comboBoxActivityCycle.Enabled = comboBoxFaceProfiles.Enabled = comboBoxRockProfile.Enabled = comboBoxPrecheck.Enabled = false;

			checkBoxLoadingIsDoneAtFace.Text = MineSim.LoadingIsDoneAtFace_Text;
			// Tooltips:
			toolTip1.SetToolTip(textBoxMineArea, "The area the section belongs to. Vehicles can be set to only work in certain areas.");
			// The tooltip texts are fixed English strings, except the three that come from the
			// MineSim resources.
			toolTip1.SetToolTip(checkBoxUseStartdate, "Use a start date when the section can be started at");
			toolTip1.SetToolTip(dateTimePickerStartdate, "The start date when the section can start");
			toolTip1.SetToolTip(checkBoxUseEnddate, "Use a desired end date when the section should be finished.");
			toolTip1.SetToolTip(dateTimePickerEnddate, "The desired end date");
			toolTip1.SetToolTip(checkBoxLoadingIsDoneAtFace, MineSim.Tooltip_LoadingIsDoneAtFace);
			toolTip1.SetToolTip(comboBoxRockProfile, "The rock property for the section. If NONE, waste is used.");
			toolTip1.SetToolTip(comboBoxFaceProfiles, "The face profile for the section");
			toolTip1.SetToolTip(comboBoxActivityCycle, "The activity cycle to use when developing the section");
			toolTip1.SetToolTip(checkBoxShowActivityCycle, "Shows/hides the selected activity cycle.");
			toolTip1.SetToolTip(textBoxMaxDrillLength, MineSim.Label_MaxDrillLength_Tooltip);
			toolTip1.SetToolTip(checkBoxPrioritizedFace, MineSim.PrioritizedFace_Tooltip);
		}
		
		/// <summary>
		/// Returns true after writing every tagged field into each main section from the first main
		/// section onward. Returns false, with the reason in error, when the start delay fails
		/// validation or when an exception is thrown, for example when no face profile or activity
		/// cycle is selected.
		/// </summary>
		public override bool SaveData(out string error)
		{
			error = "";

			// The cloned list is used only for its Count, which bounds the outer section loop.
			List<SectionData> copies = null;
			SimDataStorage.FaceProfileInfoForGui face = null;
			SimDataStorage.RockProfileInformation rockProfile = null;
			SimDataStorage.ActivityCycleInfo cycleInfo = null;
			
			try
			{
				//copy the sections first!
				copies = (List<SectionData>) SyvoLia.Baseclasses.Cloner.Clone(SectionList);
				
				//are there any changes to the activities? If not set dirty flags to null
				int localCounter;
				// The empty-bodied loop stops at the first true flag. If none is true, the flags
				// are cleared so that the activity-only branch below is skipped. For example,
				// flags {false, false} leave the counter at 2, which is at least the length 2, so
				// the flags become null.
				for (localCounter = 0; 
					(ActivityDirtyFlags != null) && localCounter < ActivityDirtyFlags.Length && (!ActivityDirtyFlags[localCounter]);
					localCounter++);
				
				if ((ActivityDirtyFlags != null) && (localCounter >= ActivityDirtyFlags.Length))
				{
					this.ActivityDirtyFlags = null;
				}
				
				//must be at least one section IsSubSection == false!					
				for (localCounter = 0; localCounter < SectionList.Count && SectionList[localCounter].IsSubSection ; localCounter++);
				
				// By this point localCounter indexes the first main section, or equals Count if
				// there is none, in which case nothing is written. dosubs is true only for that
				// first section: it gets a trial pass on a clone and then a real pass. Every later
				// section is written once, directly.
				bool dosubs = true; 
				SectionData section = null;
				DistributionInfoList dil = null;
				// The start delay is saved when its control reports Dirty or was tagged earlier.
				// Setting Tag to 1 makes the per-section check below apply. A bad value returns
				// before any section is touched.
				if (timeControlStartDelay.Dirty == true || timeControlStartDelay.Tag != null)
				{
					//save the data
					timeControlStartDelay.Tag = 1;
					string terror;
					if (!timeControlStartDelay.SaveData(out terror))
					{
						error = "Start delay values incorrect:" + terror;
						return false;
					}
					// The list is cloned once here and again for each section, so no two sections
					// share one DistributionInfoList.
					dil = (DistributionInfoList) SyvoLia.Baseclasses.Cloner.Clone(timeControlStartDelay.TheDistributionList);
				}

				while (localCounter < copies.Count)
				{
					//create the temporary data
					if (dosubs)
						section = (SectionData)((SceneElement)SectionList[localCounter]).Clone();
					else
						section = SectionList[localCounter];
					// counter limits the inner loop to two passes for the first main section and
					// one for the others. A subsection fails the loop condition at once and is
					// left untouched.
					int counter = 0;
					
					//Do we need to iterate also for subsections
					while (!section.IsSubSection && counter < (dosubs ? 2 : 1)) 
					{
						// The first pass writes into a clone, so a missing face profile or cycle
						// throws before any stored section changes. For the first main section,
						// the second pass switches to the stored section.
						if (counter == 1 && dosubs)
						{
							section = SectionList[localCounter];
						}
						//Check if property is dirty by using TAG!!
						if (timeControlStartDelay.Tag != null)
						{
							// Each field is written only if its control carries a Tag, meaning the
							// user changed it since LoadData. An untouched control keeps each
							// section's own, possibly different, value.
							section.StartDelay = (DistributionInfoList)SyvoLia.Baseclasses.Cloner.Clone(dil);
						}

						if (textBoxMineArea.Tag != null) 
							section.Area = Convert.ToInt32(textBoxMineArea.Value);
				
						if (checkBoxUseStartdate.Tag != null) 
							section.UseStartdate = checkBoxUseStartdate.Checked;

						if (dateTimePickerStartdate.Tag != null) 
							section.StartDate = dateTimePickerStartdate.Value;

						if (checkBoxUseEnddate.Tag != null) 
							section.UseEnddate = checkBoxUseEnddate.Checked;
						if (dateTimePickerEnddate.Tag != null) 
							section.EndDate = dateTimePickerEnddate.Value;

						if (checkBoxLoadingIsDoneAtFace.Tag != null)
							section.LoadingToTruckIsDoneAtLocation = checkBoxLoadingIsDoneAtFace.Checked;

						if (checkBoxPrioritizedFace.Tag != null)
							section.PrioritizedLocationForLTandCleaning = checkBoxPrioritizedFace.Checked;
						
						//Following fields is not used for SubSections!
						if (section.DevelopmentSection) 
						{ 
							// face keeps its value across sections. The throw fires only when
							// nothing is selected in the combo, because the selection cannot
							// change during the save.
							if (comboBoxFaceProfiles.Tag != null) 
							{
								if (this.comboBoxFaceProfiles.SelectedIndex >= 0)
									face = (SimDataStorage.FaceProfileInfoForGui)comboBoxFaceProfiles.Items[comboBoxFaceProfiles.SelectedIndex];
					
								if (face == null)
									throw new Exception("Must have a valid face profile!");
								section.FaceProfileGuid = face.GUID;
							}
					
							// A tagged cycle combo replaces the cycle on every section.
							// GenerateNewUniqueInstanceID then gives each section's copy its own
							// instance id before settings or destinations are carried over from
							// the old cycle.
							if (this.comboBoxActivityCycle.Tag != null) 
							{
								if (this.comboBoxActivityCycle.SelectedIndex >= 0)
									cycleInfo = (SimDataStorage.ActivityCycleInfo)this.comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
					
								if (cycleInfo == null)
									throw new Exception("Must have a valid activity cycle!");
	
								ActivityCycle oldCycle = section.ActivityCycle;
								section.SetActivityCycle(ModelData, cycleInfo.Cycle);
								section.ActivityCycle.GenerateNewUniqueInstanceID();
								if (CopyActivitiesFromPrevious)
									this.CopySettings(oldCycle, section.ActivityCycle);
								else
									this.SetTransportDestinations(oldCycle, section.ActivityCycle);
							}
							else if (ActivityDirtyFlags != null)
							{
								// This branch runs when the cycle combo is untouched but some
								// activities were edited. The cycle is replaced only if its GUID
								// differs. Then only the flagged positions are overwritten with
								// clones of the combo cycle's activities.
								if (this.comboBoxActivityCycle.SelectedIndex >= 0)
									cycleInfo = (SimDataStorage.ActivityCycleInfo)this.comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
					
								if (cycleInfo == null)
									throw new Exception("Must have a valid activity cycle!");
								
								if (section.ActivityCycle.GUID != cycleInfo.Cycle.GUID)
								{
									ActivityCycle oldCycle = section.ActivityCycle;
									section.SetActivityCycle(ModelData, cycleInfo.Cycle);
									if (CopyActivitiesFromPrevious)
										this.CopySettings(oldCycle, section.ActivityCycle);
									else
										this.SetTransportDestinations(oldCycle, section.ActivityCycle);
								}
								
								// Index i addresses the same position in the combo's cycle and the
								// section's cycle. For example, flags {false, true, false} replace
								// only activity 1.
								for (int i = 0; i < ActivityDirtyFlags.Length; i++)
								{
									if (ActivityDirtyFlags[i])
									{
										section.ActivityCycle[i] = (Activity)SyvoLia.Baseclasses.Cloner.Clone(cycleInfo.Cycle[i]);
									}
								}
							}
					
							if (comboBoxRockProfile.Tag != null)
							{
								// Index 0 is the "none" entry that LoadLists adds first. Every
								// other entry is a non-special rock profile.
								rockProfile = (SimDataStorage.RockProfileInformation)this.comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
								if (rockProfile == null)
									section.RockPropertyGUID = Guid.Empty;
								else
									section.RockPropertyGUID = rockProfile.GUID;
							}
							
							if (textBoxMaxDrillLength.Tag != null)
							{
								// Text that fails to parse, or is zero or negative (such as the
								// unlimited word or "0"), stores 0, meaning unlimited. A positive
								// value such as 2.5 is converted from the small distance unit to
								// meters.
								double number = 0;
								bool unlimited = true;
								if (Double.TryParse(textBoxMaxDrillLength.Text, out number) && number > 0) unlimited = false;
								if (unlimited)
								{
									section.MaxDrillLength = 0;
								}
								else
								{
									section.MaxDrillLength = ModelData.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(number));
								}
							}
						}
						
						// The "none" entry carries noneGuid and is stored as Guid.Empty. LoadData
						// maps Guid.Empty back to index 0.
						if (this.comboBoxPrecheck.Tag != null)
						{
							ActivityPrecheckInfoList info = (ActivityPrecheckInfoList)comboBoxPrecheck.SelectedItem;
							//Compability issues:
							if (info.ID.Equals(noneGuid) == true)
								section.ActivityPrecheckConfiguration = Guid.Empty;
							else
								section.ActivityPrecheckConfiguration = info.ID;
						}

						counter++;
					}//end	SubSection while
					// After the first outer pass, sections are written directly with no trial
					// clone.
					dosubs = false; //no need to loop subsections more than once (first time is all sections)

					localCounter++;
				} //end all sections while
			} 
			catch (Exception e)
			{
				// Every exception becomes the returned message. Sections written before the throw
				// keep their new values.
				error = e.Message;
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Builds one clone of the first selected section that carries the pasted values. It shows
		/// that clone through LoadData, then tags the pasted controls so the next SaveData writes
		/// them into every selected main section.
		/// </summary>
		public override void Paste(object dataObject)
		{
			SectionData paste = (SectionData) dataObject;
            SectionData section = (SectionData)((SceneElement)SectionList[0]).Clone();
			section.SetActivityCycle(ModelData, paste.ActivityCycle);
            // Cement data and rolling resistance are copied into the clone but have no control on
            // this tab, so SaveData does not carry them to the sections.
            section.CementData = paste.CementData; //always copy cement!
            section.Area = paste.Area;
            section.EndDate = paste.EndDate;
            section.FaceProfileGuid = paste.FaceProfileGuid;
			section.MaxDrillLength = paste.MaxDrillLength;
			section.RockPropertyGUID = paste.RockPropertyGUID;
			section.RollingResistance = paste.RollingResistance;
			section.StartDate = paste.StartDate;
			section.StartDelay = paste.StartDelay;
            section.UseEnddate = paste.UseEnddate;
            section.UseStartdate = paste.UseStartdate;
			List<SectionData> sections = new List<SectionData>();
			sections.Add(section);
			// LoadData clears every Tag and the dirty flag, so the tags and dirty below must be
			// set after it returns.
			LoadData(sections, true);
			
			comboBoxActivityCycle.Tag = 1;
			checkBoxUseEnddate.Tag = 1;
			checkBoxUseStartdate.Tag = 1;
			textBoxMineArea.Tag = 1;
			dateTimePickerStartdate.Tag = 1;
			dateTimePickerEnddate.Tag = 1;
			comboBoxFaceProfiles.Tag = 1;
			comboBoxRockProfile.Tag = 1;
			textBoxMaxDrillLength.Tag = 1;
			timeControlStartDelay.Tag = 1;
			// Dirty is set so the pasted values count as pending edits.
			this.dirty = true;
		}

		/// <summary>
		/// Load the data for this property box
		/// </summary>
		/// <param name="sections">List of sections</param>
		/// <param name="paste">True is we only paste the settings to the GUI</param>
		private void LoadData(List<SectionData> sections, bool paste)
		{
			// first becomes the reference section once the first main section has been read. other
			// is the section currently being compared against it.
			SectionData first = null;
			SectionData other = null;
			// EnableEvents = false makes OnRockTypeChanged ignore selections made while loading.
			// Other handlers still tag controls, but ResetTAG clears those tags at the end.
			EnableEvents = false;
			int counter = 0;

			// Skips leading subsections. If every section is a subsection, or the list is empty,
			// the else branch throws.
			for (;counter < sections.Count && sections[counter].IsSubSection; counter++);

			if (counter < sections.Count)
			{
				other = sections[counter];
				//first non subsection is scene bar non-subsection
				if (!other.IsSubSection)
				{
					// Only the first main section becomes the reference. A later section whose
					// value differs colours the control instead of overwriting it.
					for (int n = 0; n < sections.Count; n++)
					{
						other = sections[n];
						if (!other.IsSubSection)
						{
							// Each field follows the same pattern. The first main section sets the
							// control, a later differing value colours it, and a later equal value
							// leaves it unchanged or rewrites the same value.
							if (first != null && first.Area != other.Area)
							{
								textBoxMineArea.BackColor = ColorDifferent;
							}
							else
							{
								textBoxMineArea.Value = other.Area;
							}
							
							// Two start delays differ when the first is null and the other is not,
							// or when EqualsTo reports a difference. The scale passed on load,
							// 24*60*60 = 86400, is the number of seconds in a day, matching the
							// control's "days" title.
							if (first != null && 
								(
									(first.StartDelay == null && first.StartDelay != other.StartDelay) ||
									(first.StartDelay != null && first.StartDelay.EqualsTo(other.StartDelay) == false)
								)
							)
								{
									
									timeControlStartDelay.BackColor = ColorDifferent;
								}
								else
								{
									timeControlStartDelay.LoadData(ref other.StartDelay, ModelData, 24*60*60);										
								}
							
							if (first != null && first.FaceProfileGuid.Equals(other.FaceProfileGuid) == false)
							{
								comboBoxFaceProfiles.BackColor = ColorDifferent;
							}
							else
							{
								if (first == null)
								{
									//Find and select the profile
									FaceProfile profile = ModelDataHolder.DefinedFaceProfiles.FindProfile(other.FaceProfileGuid);
									// If the GUID is not among the defined profiles, nothing is
									// selected. If it is defined but LoadLists filtered it out as
									// inactive, it is appended. The loop then leaves counter equal
									// to the old item count, which is the new item's index. For
									// example, with 3 items and no match, counter is 3 and the
									// added item is selected at 3.
									if (profile == null)
									{
										comboBoxFaceProfiles.SelectedIndex = -1;
									}
									else
									{
										SimDataStorage.FaceProfileInfoForGui prof = null;
										bool found = false;
										//Find profile in combo
										for(counter = 0; counter < comboBoxFaceProfiles.Items.Count; counter++)
										{
											prof = ((SimDataStorage.FaceProfileInfoForGui)comboBoxFaceProfiles.Items[counter]);
											if (prof.GUID.Equals(profile.GUID) == true)
											{
												comboBoxFaceProfiles.SelectedIndex = counter;
												found = true;
												break;
											}
										}//for profiles in UI

										if (found == false)
										{
											//Must be profile that is removed or inactive!
											comboBoxFaceProfiles.Items.Add(new SimDataStorage.FaceProfileInfoForGui(profile));
											comboBoxFaceProfiles.SelectedIndex = counter;
										}
									}//case profile found by guid
								}//first
							}

							if (first != null && first.RockPropertyGUID.Equals(other.RockPropertyGUID) == false)
							{
								comboBoxRockProfile.BackColor = ColorDifferent;
							}
							else
							{
								if (first == null)
								{
									// An unknown rock GUID, including Guid.Empty, selects index 0,
									// the "none" entry.
									RockProfile rock = ModelDataHolder.DefinedRockProperties.FindProfile(other.RockPropertyGUID);
									if (rock == null)
									{
										comboBoxRockProfile.SelectedIndex = 0;
									}
									else
									{
										SimDataStorage.RockProfileInformation rockprof = null;
										//Find profile in combo
										for(counter = 0; counter < comboBoxRockProfile.Items.Count; counter++)
										{
											rockprof = ((SimDataStorage.RockProfileInformation)comboBoxRockProfile.Items[counter]);
											if (rockprof.GUID.Equals(rock.GUID) == true)
											{
												comboBoxRockProfile.SelectedIndex = counter;
												break;
											}
										}//for profiles in UI
										//if not found set none
										if (comboBoxRockProfile.SelectedIndex < 0)
										{
											// If no item matched, the selection falls back to the
											// "none" entry.
											comboBoxRockProfile.SelectedIndex = 0;
										}
									}//case profile found by guid
								}//first
							}

							if (first != null && first.UseStartdate != other.UseStartdate)
							{
								checkBoxUseStartdate.BackColor = ColorDifferent;
							}
							else
							{
								checkBoxUseStartdate.Checked = other.UseStartdate;
							}
							
							if (first != null && first.StartDate != other.StartDate)
							{
								dateTimePickerStartdate.BackColor = ColorDifferent;
							}
							else
							{
								dateTimePickerStartdate.Value = other.StartDate;
							}
							
							if (first != null && first.UseEnddate != other.UseEnddate)
							{
								checkBoxUseEnddate.BackColor = ColorDifferent;
							}
							else
							{
								checkBoxUseEnddate.Checked = other.UseEnddate;
							}
							
							if (first != null && first.EndDate != other.EndDate)
							{
								dateTimePickerEnddate.BackColor = ColorDifferent;
							}
							else
							{
								dateTimePickerEnddate.Value = other.EndDate;
							}

							if (first != null && first.LoadingToTruckIsDoneAtLocation != other.LoadingToTruckIsDoneAtLocation)
							{
								checkBoxLoadingIsDoneAtFace.BackColor = ColorDifferent;
							}
							else if (first == null) //if no other found to differ from
							{
								checkBoxLoadingIsDoneAtFace.Checked = other.LoadingToTruckIsDoneAtLocation;
							}

							if (first != null && first.PrioritizedLocationForLTandCleaning != other.PrioritizedLocationForLTandCleaning)
							{
								checkBoxPrioritizedFace.BackColor = ColorDifferent;
							}
							else if (first == null) //if no other found to differ from
							{
								checkBoxPrioritizedFace.Checked = other.PrioritizedLocationForLTandCleaning;
							}

							// Two cycles differ when exactly one of them is null, or when both
							// exist and their GUIDs differ.
							if (first != null && 
								(
									((other.ActivityCycle == null && first.ActivityCycle != null) || (other.ActivityCycle != null && first.ActivityCycle == null) )
									|| 
									((other.ActivityCycle != null && first.ActivityCycle != null) && !(first.ActivityCycle.GUID.Equals(other.ActivityCycle.GUID)))
								)
							)
								
							{
								comboBoxActivityCycle.BackColor = ColorDifferent;
							}
							else
							{
								if (first == null)
								{
									//Find and select the profile
									ActivityCycle cycle = other.ActivityCycle;
									// A null cycle leaves nothing selected. A cycle not in the
									// list is added as a clone labelled " <Removed>", and the
									// index returned by Items.Add becomes the selection.
									if (cycle == null)
									{
										comboBoxActivityCycle.SelectedIndex = -1;
									}
									else
									{
										SimDataStorage.ActivityCycleInfo acycle = null;
										//Find cycle in combo
										for(counter = 0; counter < comboBoxActivityCycle.Items.Count; counter++)
										{
											acycle = ((SimDataStorage.ActivityCycleInfo)comboBoxActivityCycle.Items[counter]);
											if (acycle.ActivityCycleGuid.Equals(cycle.GUID) == true)
											{
												comboBoxActivityCycle.SelectedIndex = counter;
												break;
											}
										}//for cycles in UI
										if (counter >= comboBoxActivityCycle.Items.Count)
											comboBoxActivityCycle.SelectedIndex = comboBoxActivityCycle.Items.Add(new SimDataStorage.ActivityCycleInfo(cycle.Clone(cycle.UniqueInstanceID), cycle.Name + " <Removed>"));
									}//case cycle found by guid
								}//first
							}
							if (first != null && first.MaxDrillLength != other.MaxDrillLength)
							{
								textBoxMaxDrillLength.BackColor = ColorDifferent;
							}
							else
							{
								// A stored 0 means unlimited and is shown as the unlimited word.
								// Any other value is converted from meters to the small distance
								// unit.
								if (other.MaxDrillLength == 0)
								{
									textBoxMaxDrillLength.Text = MineSim.General_UnlimitedWord_Text;
								}
								else
								{
									textBoxMaxDrillLength.Text = ModelData.Settings.Convert2SmallDistanceFromMeters(other.MaxDrillLength).ToString();
								}
							}


							//PreCheck Config
							if (first != null && first.ActivityPrecheckConfiguration.Equals(other.ActivityPrecheckConfiguration) == false)
							{
								comboBoxPrecheck.BackColor = ColorDifferent;
							}
							else
							{
								// Guid.Empty selects index 0, the "none" entry added first by
								// FillPrecheckConfigurations. The search has no break, so if ids
								// repeat, the last match is selected. If nothing matches, the
								// selection is left as it was.
								if (other.ActivityPrecheckConfiguration.Equals(Guid.Empty))
								{
									// Old style
									comboBoxPrecheck.SelectedIndex = 0; // None?
								}
								else
								{
									//Find config
									ActivityPrecheckInfoList info = null;
									//Find profile in combo
									for (counter = 0; counter < comboBoxPrecheck.Items.Count; counter++)
									{
										info = ((ActivityPrecheckInfoList)comboBoxPrecheck.Items[counter]);
										if (info.ID.Equals(other.ActivityPrecheckConfiguration) == true)
										{
											comboBoxPrecheck.SelectedIndex = counter;
										}
									}//for profiles in UI
								}//else of compability
							}

							// The reference is fixed only after all comparisons for the first main
							// section are done.
							if (first == null)
								first = other;
						}
					}//move thru all selected
				}
				

				// Clears the tags set by change handlers that fired during loading, so SaveData
				// sees only edits made after this point.
				ResetTAG(this.Controls);
			}//counter < sections.Count
			else
			{
				throw new Exception("Only main sections are allowed to show properties for! Select one or more main sections by selecting the proper select tool!");
			}
			// From here on, handlers react to the user and the tab starts out clean.
			EnableEvents = true;
			this.dirty = false;
		}

		/// <summary>
		/// Load the lists to combo boxes, etc
		/// </summary>
		private void LoadLists(List<SectionData> sections)
		{
			// Entry 0 decides how the current cycle is listed, so an empty list throws here.
			SectionData dummy = sections[0];
			//Load face profile combobox
			comboBoxFaceProfiles.Items.Clear();
			for (int i = 0; i < ModelDataHolder.DefinedFaceProfiles.Count; i++)
			{
				// When the model has an active-profile list, only profiles found there with Active
				// set are offered. With no list, every defined profile is offered.
				if (ModelData.ActiveFaceProfiles != null && 
					(ModelData.ActiveFaceProfiles.Find(delegate(FaceProfile f) { return (f.GUID.Equals(ModelDataHolder.DefinedFaceProfiles[i].GUID) && f.Active == true); } ) == null)) 
					continue;
				comboBoxFaceProfiles.Items.Add(new SimDataStorage.FaceProfileInfoForGui(ModelDataHolder.DefinedFaceProfiles[i]));
			}
			
			
			// The "none" entry goes in first, at index 0, which LoadData, SaveData and
			// CheckRockProperty rely on. Special rock types are not offered.
			SimDataStorage.RockProfileInformation prof = null;
			comboBoxRockProfile.Items.Clear();
			//Add the none alternative that is SimDataStorage.RockProfileInformation with GUID=Guid.Empty and 
			//SimDataStorage.RockProfileInformation.Rock = null
			prof = new SimDataStorage.RockProfileInformation(MineSim.General_NoneWord);
			comboBoxRockProfile.Items.Add(prof);
			
			for (int i = 0; i < 	ModelDataHolder.DefinedRockProperties.Count; i++)
			{
				if (ModelDataHolder.DefinedRockProperties[i].Rocktype != RockTypeEnum.Special)
				{
					prof = new SimDataStorage.RockProfileInformation(ModelDataHolder.DefinedRockProperties[i]);
					comboBoxRockProfile.Items.Add(prof);
				}
			}
			
			//Load Activity Cycles combobox
			comboBoxActivityCycle.Items.Clear();
			// With no defined cycles, the combo stays empty and LoadData marks any section cycle
			// as " <Removed>".
			if (ModelDataHolder.DefinedActivityCycles != null)
			{
				for (int i = 0; i < ModelDataHolder.DefinedActivityCycles.Count; i++)
				{
					// The section's current cycle is listed twice. One entry is the section's own
					// copy, which keeps its instance id. The other is the global definition with
					// an empty instance id. Other cycles are listed only if they are
					// Development cycles.
					if ((dummy.ActivityCycle != null) && ModelDataHolder.DefinedActivityCycles[i].GUID.Equals(dummy.ActivityCycle.GUID))
					{
						//2 of same kind, one for each section
						comboBoxActivityCycle.Items.Add(new SimDataStorage.ActivityCycleInfo(dummy.ActivityCycle.Clone(dummy.ActivityCycle.UniqueInstanceID)));
						
						//This is the global one
						comboBoxActivityCycle.Items.Add(new SimDataStorage.ActivityCycleInfo(ModelDataHolder.DefinedActivityCycles[i].Clone(Guid.Empty), ModelDataHolder.DefinedActivityCycles[i].Name + "-Global"));
					}
					else if (ModelDataHolder.DefinedActivityCycles[i].ActivityListType == ActivityCycle.ActivityListTypeEnum.Development)
					{
						//This is the global one
						comboBoxActivityCycle.Items.Add(new SimDataStorage.ActivityCycleInfo(ModelDataHolder.DefinedActivityCycles[i].Clone(Guid.Empty)));
					}
				}
			}
			
			// Precheck entries are added after the other lists, with "none" at index 0.
			FillPrecheckConfigurations();
			
		}

		/// <summary>
		/// For each old activity, finds the first unclaimed new activity with the same Type and
		/// ActivityName and copies a clone of the old one into it, unless the user has flagged that
		/// position as edited. For example, old [Drill, Charge] and new [Charge, Drill] copy old 0
		/// into new 1 and old 1 into new 0. Old activities with no match are dropped. A null old
		/// cycle copies nothing.
		/// </summary>
		private void CopySettings(ActivityCycle oldCycle, ActivityCycle newCycle)
		{
			if (oldCycle != null)
			{
				// copied makes two old activities of the same type and name fill two separate
				// slots instead of overwriting one.
				bool[] copied = new bool[newCycle.Count];
				for (int i = 0; i < oldCycle.Count; i++)
				{
					int counter = 0;
					//find matching new cycle location
					while ((counter < newCycle.Count) && 
						((copied[counter])  ||
						(oldCycle[i].Type != newCycle[counter].Type || oldCycle[i].ActivityName != newCycle[counter].ActivityName))
					)
					{
						counter++;
					}
					
					//found mathcing!
					if (counter < newCycle.Count)
					{
						copied[counter] = true;
						// The flags are indexed by position in the new cycle.
						if (ActivityDirtyFlags == null || ActivityDirtyFlags[counter] == false)
						{
							//copy the settings
							newCycle[counter] = (Activity) SyvoLia.Baseclasses.Cloner.Clone(oldCycle[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Carries the loading-transport destinations from the old cycle to the new one. If the old
		/// cycle has no loading-transport activity, the new one's automatic destinations are made
		/// explicit instead.
		/// </summary>
		private void SetTransportDestinations(ActivityCycle oldCycle, ActivityCycle newCycle)
		{
			Activity oldActivity = null;
			if (oldCycle != null)
			{
				oldActivity = oldCycle.FindActivity(ActivityTypeEnum.LoadingTransport);
			}

			Activity newActivity = null;
			if (newCycle != null)
			{
				newActivity = newCycle.FindActivity(ActivityTypeEnum.LoadingTransport);
			}
			// Nothing changes when the new cycle has no loading-transport activity.
			if (newActivity != null)
			{
				if (oldActivity != null)
				{
					//set the transport destination for all loaders if left default
					int count = oldActivity.LTInfo.GetAlternatives(RockTypeEnum.Ore);
					int countTarget = newActivity.LTInfo.GetAlternatives(RockTypeEnum.Ore);
					for (int i = 0; i < count; i++)
					{
						if (countTarget >= count &&  
							oldActivity.LTInfo[i,RockTypeEnum.Ore].TransportDestinationID != Guid.Empty)
						{
							newActivity.LTInfo[i,RockTypeEnum.Ore].TransportDestinationID = oldActivity.LTInfo[i, RockTypeEnum.Ore].TransportDestinationID;
							newActivity.LTInfo[i,RockTypeEnum.Ore].TransportDestinationType = oldActivity.LTInfo[i, RockTypeEnum.Ore].TransportDestinationType;
						}
					}
					count = oldActivity.LTInfo.GetAlternatives(RockTypeEnum.Waste);
					countTarget = newActivity.LTInfo.GetAlternatives(RockTypeEnum.Waste);
					for (int i = 0; i < count; i++)
					{
						if ( countTarget >= count && 
							oldActivity.LTInfo[i,RockTypeEnum.Waste].TransportDestinationID != Guid.Empty)
						{
							newActivity.LTInfo[i,RockTypeEnum.Waste].TransportDestinationID = oldActivity.LTInfo[i,RockTypeEnum.Waste].TransportDestinationID;
							newActivity.LTInfo[i,RockTypeEnum.Waste].TransportDestinationType = oldActivity.LTInfo[i, RockTypeEnum.Waste].TransportDestinationType;
						}
					}
					// Special destinations are copied only when JustOreWaste is false on the old
					// activity.
					if (!oldActivity.LTInfo.JustOreWaste == true)
					{
						count = oldActivity.LTInfo.GetAlternatives(RockTypeEnum.Special);
						countTarget = newActivity.LTInfo.GetAlternatives(RockTypeEnum.Special);
						for (int i = 0; i < count; i++)
						{
							if ( countTarget >= count && 
								oldActivity.LTInfo[i,RockTypeEnum.Special].TransportDestinationID != Guid.Empty)
							{
								newActivity.LTInfo[i,RockTypeEnum.Special].TransportDestinationID = oldActivity.LTInfo[i,RockTypeEnum.Special].TransportDestinationID;
								newActivity.LTInfo[i,RockTypeEnum.Special].TransportDestinationType = oldActivity.LTInfo[i,RockTypeEnum.Special].TransportDestinationType;
							}
						}
					}
				}
				else 
				{
					// With no old activity, each automatic destination becomes a stockpile, or a
					// reject for special rock.
					for (int i=0; i<newActivity.LTInfo.Count; i++)
					{
						if (newActivity.LTInfo[i].TransportDestinationType == DestinationEnum.automatic)
						{
							if (newActivity.LTInfo[i].RockType != RockTypeEnum.Special)
								newActivity.LTInfo[i].TransportDestinationType = DestinationEnum.stockpile;
							else
								newActivity.LTInfo[i].TransportDestinationType = DestinationEnum.reject;
						}
					}
				}
			}
		}

		/// <summary>
		/// Clear the tags of all leaf controls
		/// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			// Only leaf controls are cleared. A control with children, such as a container, keeps
			// its own Tag.
			foreach (Control control in ctr)
			{
				if (control.Controls.Count > 0)
					ResetTAG(control.Controls);
				else
					control.Tag = null;
			}
		}

		/// <summary>
		/// On change of the use start date checkbox
		/// Enable/disable the start date control
		/// </summary>
		private void checkBoxUseStartdate_CheckedChanged(object sender, System.EventArgs e)
		{
			// The label and date picker follow the checkbox, and the checkbox is tagged so
			// SaveData writes the flag.
			this.labelStartdate.Enabled = dateTimePickerStartdate.Enabled = checkBoxUseStartdate.Checked;
			ControlValueChanged(sender, null);
		}

		/// <summary>
		/// On change of the use end date checkbox
		/// Enable/disable the end date control
		/// </summary>
		private void checkBoxUseEnddate_CheckedChanged(object sender, System.EventArgs e)
		{
			this.labelEnddate.Enabled = dateTimePickerEnddate.Enabled = checkBoxUseEnddate.Checked;
			ControlValueChanged(sender, null);
		}

		/// <summary>
		/// Shows the selected cycle in the property form when the checkbox is checked and a cycle
		/// is selected, and shows none otherwise. This handler does not tag anything, so Load can
		/// call it with a null sender.
		/// </summary>
		private void checkBoxShowActivityCycle_CheckedChanged(object sender, System.EventArgs e)
		{
			SimDataStorage.ActivityCycleInfo info = null;
			if (ActivitySelectedIndex >= 0 && checkBoxShowActivityCycle.Checked)
			{
				info = (SimDataStorage.ActivityCycleInfo)comboBoxActivityCycle.Items[this.ActivitySelectedIndex];
				CurrentShownActivityCycle = info.Cycle;
			}
			else
			{
				CurrentShownActivityCycle = null;
			}
			
			if (this.PropertyForm != null)
			{
				this.PropertyForm.ActivityCycleVisible = checkBoxShowActivityCycle.Checked;
				this.PropertyForm.ShowActivityCycle(CurrentShownActivityCycle);
			}
		}

		/// <summary>
		/// The activity cycle control has been changed
		/// </summary>
		private void comboBoxActivityCycle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The previous item has to be read before ActivitySelectedIndex is overwritten,
			// because it supplies the old cycle for the carry-over below.
			SimDataStorage.ActivityCycleInfo oldInfo = null;
			if (ActivitySelectedIndex >= 0)
			{
				oldInfo = (SimDataStorage.ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.ActivitySelectedIndex];
			}
			ActivitySelectedIndex = this.comboBoxActivityCycle.SelectedIndex;
			SimDataStorage.ActivityCycleInfo info = null;
			if (comboBoxActivityCycle.SelectedIndex >= 0)
			{
				info = (SimDataStorage.ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
				ActivityCycle cycleOld = null;
				ActivityCycle cycle = null;
				if (oldInfo != null)
				{
					cycleOld = oldInfo.Cycle;
					if (info != null && info.Cycle != null)
					{
						this.CopyActivitiesFromPrevious = false; //reset
					}
				}
				if (info != null)
				{
					cycle = info.Cycle;
					//Set the active face profiles if such exists
					info.Cycle.SetActiveFaceProfiles(ModelData.ActiveFaceProfiles);
				}
				// A fresh cycle starts with one false flag per activity, so no activity counts as
				// edited yet.
				this.ActivityDirtyFlags = new bool[cycle.Count];
				
				if (CopyActivitiesFromPrevious)
					this.CopySettings(cycleOld, cycle);
				else
					this.SetTransportDestinations(cycleOld, cycle);

				// The form shows the newly selected cycle only while the show checkbox is checked.
				if (this.PropertyForm != null && checkBoxShowActivityCycle.Checked)
					this.PropertyForm.ShowActivityCycle(info.Cycle);
			}
			else if (this.PropertyForm != null)
			{
				this.PropertyForm.ShowActivityCycle(null);
			}

			// Tags the combo so SaveData replaces the cycle on every main section.
			this.ControlValueChanged(sender, null);
		}
		
		/// <summary>
		/// If contols value has been changed, call dirty = true and set Tag to something else than null
		/// </summary>
		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			((Control)sender).Tag = 1;
			// Any non-null Tag works, because SaveData only tests for null.
			this.dirty = true;
		}

		/// <summary>
		/// On leaving the box, text that does not parse or is not positive becomes the unlimited
		/// word. That change fires TextChanged, which tags the box.
		/// </summary>
		private void textBoxMaxDrillLength_Leave(object sender, System.EventArgs e)
		{
			// Check for zero  and then set as unlimited
			double number = 0;
			bool unlimited = true;
			if (Double.TryParse(textBoxMaxDrillLength.Text, out number) && number > 0) unlimited = false;
			if (unlimited)
			{
				textBoxMaxDrillLength.Text = MineSim.General_UnlimitedWord_Text; ;
			}
		}

		/// <summary>
		/// Ignored during LoadData. The minerals tab is disabled when an ore rock profile is
		/// selected and enabled otherwise, including for the "none" entry, whose Rock is null.
		/// </summary>
		private void OnRockTypeChanged(object sender, System.EventArgs e)
		{
			if (EnableEvents)
			{
				ControlValueChanged(sender, e);
				SimDataStorage.RockProfileInformation rock = (SimDataStorage.RockProfileInformation)this.comboBoxRockProfile.SelectedItem;

				if (this.PropertyForm != null)
					this.PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Minerals, (rock.Rock != null && rock.Rock.Rocktype == RockTypeEnum.Ore) ? TabStateEnum.Disable : TabStateEnum.Enable);
			}
		}

		/// <summary>
		/// The lists must be filled before LoadData, which selects items by index in them. After
		/// that, the cycle display and the minerals tab state are brought in line with the loaded
		/// values. Without ModelData, nothing is loaded.
		/// </summary>
		private void SectionDevelopment_Load(object sender, System.EventArgs e)
		{
			if (ModelData != null)
			{
				this.LoadLists(SectionList);
				this.LoadData(SectionList, false);
				checkBoxShowActivityCycle_CheckedChanged(null, null);
				CheckRockProperty();
			}
		}	

		private void comboBoxPrecheck_SelectedIndexChanged(object sender, EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		/// <summary>
		/// Sets the minerals tab the same way OnRockTypeChanged does, but without tagging the rock
		/// combo, so it can run right after loading.
		/// </summary>
		private void CheckRockProperty()
		{
			SimDataStorage.RockProfileInformation rock = (SimDataStorage.RockProfileInformation)this.comboBoxRockProfile.Items[this.comboBoxRockProfile.SelectedIndex];
			if (this.PropertyForm != null)
				this.PropertyForm.AlterOtherTab(PropertyTabTypeEnum.Minerals, (rock.Rock != null && rock.Rock.Rocktype == RockTypeEnum.Ore) ? TabStateEnum.Disable : TabStateEnum.Enable);
		}


		/// <summary>
		/// The start delay control keeps its own Dirty flag, and no shown change handler marks the
		/// tab for it, so the tab also counts as dirty when that control is. The setter changes
		/// only the base flag.
		/// </summary>
		public override bool Dirty
		{
			get 
			{ 
				return base.Dirty || this.timeControlStartDelay.Dirty;
			}
			set
			{
				base.Dirty = value;
			}
		}
		
		// <summary>
		// Clean up any resources being used.
		// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not from a finalizer.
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
		/// The "none" entry, carrying noneGuid, is added first at index 0, followed by every
		/// defined precheck configuration in order.
		/// </summary>
		private void FillPrecheckConfigurations()
		{
			ActivityPrecheckInfoList list;
			list = new ActivityPrecheckInfoList(MineSim.General_NoneWord, noneGuid);
			this.comboBoxPrecheck.Items.Add( list);
			if (ModelDataHolder.DefinedActivityPrecheckInfos != null)
			{
				for (int i = 0; i < ModelDataHolder.DefinedActivityPrecheckInfos.Count; i++)
				{
					this.comboBoxPrecheck.Items.Add( ModelDataHolder.DefinedActivityPrecheckInfos[i]);
				}
			}		
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelMaxDrillLength = new System.Windows.Forms.Label();
			this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxShowActivityCycle = new System.Windows.Forms.CheckBox();
			this.dateTimePickerEnddate = new System.Windows.Forms.DateTimePicker();
			this.checkBoxUseStartdate = new System.Windows.Forms.CheckBox();
			this.dateTimePickerStartdate = new System.Windows.Forms.DateTimePicker();
			this.comboBoxFaceProfiles = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.labelStartdate = new System.Windows.Forms.Label();
			this.labelEnddate = new System.Windows.Forms.Label();
			this.checkBoxUseEnddate = new System.Windows.Forms.CheckBox();
			this.comboBoxActivityCycle = new System.Windows.Forms.ComboBox();
			this.labelActivityCycle = new System.Windows.Forms.Label();
			this.comboBoxRockProfile = new System.Windows.Forms.ComboBox();
			this.labelRockProfile = new System.Windows.Forms.Label();
			this.labelArea = new System.Windows.Forms.Label();
			this.checkBoxLoadingIsDoneAtFace = new System.Windows.Forms.CheckBox();
			this.labelPrecheck = new System.Windows.Forms.Label();
			this.comboBoxPrecheck = new System.Windows.Forms.ComboBox();
			this.textBoxMaxDrillLength = new System.Windows.Forms.TextBox();
			this.checkBoxPrioritizedFace = new System.Windows.Forms.CheckBox();
			this.timeControlStartDelay = new MineSimulator.Controls.DistributionControl();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.timeControlStartDelay);
			this.panelMain.Controls.Add(this.checkBoxPrioritizedFace);
			this.panelMain.Controls.Add(this.textBoxMaxDrillLength);
			this.panelMain.Controls.Add(this.comboBoxPrecheck);
			this.panelMain.Controls.Add(this.labelPrecheck);
			this.panelMain.Controls.Add(this.checkBoxLoadingIsDoneAtFace);
			this.panelMain.Controls.Add(this.labelMaxDrillLength);
			this.panelMain.Controls.Add(this.textBoxMineArea);
			this.panelMain.Controls.Add(this.dateTimePickerEnddate);
			this.panelMain.Controls.Add(this.checkBoxUseStartdate);
			this.panelMain.Controls.Add(this.dateTimePickerStartdate);
			this.panelMain.Controls.Add(this.checkBoxShowActivityCycle);
			this.panelMain.Controls.Add(this.comboBoxFaceProfiles);
			this.panelMain.Controls.Add(this.label1);
			this.panelMain.Controls.Add(this.labelStartdate);
			this.panelMain.Controls.Add(this.labelEnddate);
			this.panelMain.Controls.Add(this.checkBoxUseEnddate);
			this.panelMain.Controls.Add(this.labelActivityCycle);
			this.panelMain.Controls.Add(this.comboBoxActivityCycle);
			this.panelMain.Controls.Add(this.labelArea);
			this.panelMain.Controls.Add(this.comboBoxRockProfile);
			this.panelMain.Controls.Add(this.labelRockProfile);
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 200;
			this.toolTip1.AutoPopDelay = 9000;
			// 
			// labelMaxDrillLength
			// 
			this.labelMaxDrillLength.Location = new System.Drawing.Point(8, 118);
			this.labelMaxDrillLength.Name = "labelMaxDrillLength";
			this.labelMaxDrillLength.Size = new System.Drawing.Size(112, 15);
			this.labelMaxDrillLength.TabIndex = 31;
			this.labelMaxDrillLength.Text = "Max drill length (m):";
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.Location = new System.Drawing.Point(120, 11);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
			this.textBoxMineArea.Size = new System.Drawing.Size(80, 20);
			this.textBoxMineArea.TabIndex = 12;
			this.textBoxMineArea.Tag = null;
			this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMineArea.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxShowActivityCycle
			// 
			this.checkBoxShowActivityCycle.Appearance = System.Windows.Forms.Appearance.Button;
			this.checkBoxShowActivityCycle.Checked = true;
			this.checkBoxShowActivityCycle.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowActivityCycle.Location = new System.Drawing.Point(412, 58);
			this.checkBoxShowActivityCycle.Name = "checkBoxShowActivityCycle";
			this.checkBoxShowActivityCycle.Size = new System.Drawing.Size(27, 25);
			this.checkBoxShowActivityCycle.TabIndex = 28;
			this.checkBoxShowActivityCycle.Text = ">>";
			this.checkBoxShowActivityCycle.CheckedChanged += new System.EventHandler(this.checkBoxShowActivityCycle_CheckedChanged);
			// 
			// dateTimePickerEnddate
			// 
			this.dateTimePickerEnddate.Enabled = false;
			this.dateTimePickerEnddate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerEnddate.Location = new System.Drawing.Point(123, 89);
			this.dateTimePickerEnddate.Name = "dateTimePickerEnddate";
			this.dateTimePickerEnddate.Size = new System.Drawing.Size(80, 20);
			this.dateTimePickerEnddate.TabIndex = 24;
			this.dateTimePickerEnddate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxUseStartdate
			// 
			this.checkBoxUseStartdate.Location = new System.Drawing.Point(11, 33);
			this.checkBoxUseStartdate.Name = "checkBoxUseStartdate";
			this.checkBoxUseStartdate.Size = new System.Drawing.Size(104, 16);
			this.checkBoxUseStartdate.TabIndex = 14;
			this.checkBoxUseStartdate.Text = "Start date";
			this.checkBoxUseStartdate.CheckedChanged += new System.EventHandler(this.checkBoxUseStartdate_CheckedChanged);
			// 
			// dateTimePickerStartdate
			// 
			this.dateTimePickerStartdate.Enabled = false;
			this.dateTimePickerStartdate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerStartdate.Location = new System.Drawing.Point(123, 49);
			this.dateTimePickerStartdate.Name = "dateTimePickerStartdate";
			this.dateTimePickerStartdate.Size = new System.Drawing.Size(80, 20);
			this.dateTimePickerStartdate.TabIndex = 15;
			this.dateTimePickerStartdate.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// comboBoxFaceProfiles
			// 
			this.comboBoxFaceProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFaceProfiles.Location = new System.Drawing.Point(287, 37);
			this.comboBoxFaceProfiles.Name = "comboBoxFaceProfiles";
			this.comboBoxFaceProfiles.Size = new System.Drawing.Size(121, 21);
			this.comboBoxFaceProfiles.TabIndex = 26;
			this.comboBoxFaceProfiles.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(203, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 15);
			this.label1.TabIndex = 18;
			this.label1.Text = "Face profile:";
			// 
			// labelStartdate
			// 
			this.labelStartdate.Enabled = false;
			this.labelStartdate.Location = new System.Drawing.Point(19, 54);
			this.labelStartdate.Name = "labelStartdate";
			this.labelStartdate.Size = new System.Drawing.Size(120, 16);
			this.labelStartdate.TabIndex = 16;
			this.labelStartdate.Text = "Preferred start date:";
			// 
			// labelEnddate
			// 
			this.labelEnddate.Enabled = false;
			this.labelEnddate.Location = new System.Drawing.Point(19, 94);
			this.labelEnddate.Name = "labelEnddate";
			this.labelEnddate.Size = new System.Drawing.Size(104, 16);
			this.labelEnddate.TabIndex = 22;
			this.labelEnddate.Text = "Preferred end date:";
			// 
			// checkBoxUseEnddate
			// 
			this.checkBoxUseEnddate.Location = new System.Drawing.Point(11, 73);
			this.checkBoxUseEnddate.Name = "checkBoxUseEnddate";
			this.checkBoxUseEnddate.Size = new System.Drawing.Size(104, 16);
			this.checkBoxUseEnddate.TabIndex = 17;
			this.checkBoxUseEnddate.Text = "End date";
			this.checkBoxUseEnddate.CheckedChanged += new System.EventHandler(this.checkBoxUseEnddate_CheckedChanged);
			// 
			// comboBoxActivityCycle
			// 
			this.comboBoxActivityCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxActivityCycle.Location = new System.Drawing.Point(287, 60);
			this.comboBoxActivityCycle.Name = "comboBoxActivityCycle";
			this.comboBoxActivityCycle.Size = new System.Drawing.Size(121, 21);
			this.comboBoxActivityCycle.TabIndex = 27;
			this.comboBoxActivityCycle.SelectedIndexChanged += new System.EventHandler(this.comboBoxActivityCycle_SelectedIndexChanged);
			// 
			// labelActivityCycle
			// 
			this.labelActivityCycle.Location = new System.Drawing.Point(203, 63);
			this.labelActivityCycle.Name = "labelActivityCycle";
			this.labelActivityCycle.Size = new System.Drawing.Size(73, 18);
			this.labelActivityCycle.TabIndex = 23;
			this.labelActivityCycle.Text = "Activity cycle:";
			// 
			// comboBoxRockProfile
			// 
			this.comboBoxRockProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRockProfile.Location = new System.Drawing.Point(287, 14);
			this.comboBoxRockProfile.Name = "comboBoxRockProfile";
			this.comboBoxRockProfile.Size = new System.Drawing.Size(121, 21);
			this.comboBoxRockProfile.TabIndex = 25;
			this.comboBoxRockProfile.SelectedIndexChanged += new System.EventHandler(this.OnRockTypeChanged);
			// 
			// labelRockProfile
			// 
			this.labelRockProfile.Location = new System.Drawing.Point(203, 17);
			this.labelRockProfile.Name = "labelRockProfile";
			this.labelRockProfile.Size = new System.Drawing.Size(80, 16);
			this.labelRockProfile.TabIndex = 21;
			this.labelRockProfile.Text = "Rock property:";
			// 
			// labelArea
			// 
			this.labelArea.Location = new System.Drawing.Point(8, 14);
			this.labelArea.Name = "labelArea";
			this.labelArea.Size = new System.Drawing.Size(80, 16);
			this.labelArea.TabIndex = 20;
			this.labelArea.Text = "Mine area:";
			// 
			// checkBoxLoadingIsDoneAtFace
			// 
			this.checkBoxLoadingIsDoneAtFace.Location = new System.Drawing.Point(11, 137);
			this.checkBoxLoadingIsDoneAtFace.Name = "checkBoxLoadingIsDoneAtFace";
			this.checkBoxLoadingIsDoneAtFace.Size = new System.Drawing.Size(272, 25);
			this.checkBoxLoadingIsDoneAtFace.TabIndex = 32;
			this.checkBoxLoadingIsDoneAtFace.Text = "Loading is done at the face";
			this.checkBoxLoadingIsDoneAtFace.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelPrecheck
			// 
			this.labelPrecheck.Location = new System.Drawing.Point(203, 86);
			this.labelPrecheck.Name = "labelPrecheck";
			this.labelPrecheck.Size = new System.Drawing.Size(88, 18);
			this.labelPrecheck.TabIndex = 33;
			this.labelPrecheck.Text = "Precheck config:";
			// 
			// comboBoxPrecheck
			// 
			this.comboBoxPrecheck.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPrecheck.Location = new System.Drawing.Point(287, 83);
			this.comboBoxPrecheck.Name = "comboBoxPrecheck";
			this.comboBoxPrecheck.Size = new System.Drawing.Size(121, 21);
			this.comboBoxPrecheck.TabIndex = 34;
			this.comboBoxPrecheck.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrecheck_SelectedIndexChanged);
			// 
			// textBoxMaxDrillLength
			// 
			this.textBoxMaxDrillLength.Location = new System.Drawing.Point(121, 115);
			this.textBoxMaxDrillLength.Name = "textBoxMaxDrillLength";
			this.textBoxMaxDrillLength.Size = new System.Drawing.Size(82, 20);
			this.textBoxMaxDrillLength.TabIndex = 35;
			this.textBoxMaxDrillLength.TextChanged += new System.EventHandler(this.ControlValueChanged);
			this.textBoxMaxDrillLength.Leave += new System.EventHandler(this.textBoxMaxDrillLength_Leave);
			// 
			// checkBoxPrioritizedFace
			// 
			this.checkBoxPrioritizedFace.Location = new System.Drawing.Point(11, 157);
			this.checkBoxPrioritizedFace.Name = "checkBoxPrioritizedFace";
			this.checkBoxPrioritizedFace.Size = new System.Drawing.Size(312, 25);
			this.checkBoxPrioritizedFace.TabIndex = 36;
			this.checkBoxPrioritizedFace.Text = "Prioritized face for loading & transport and face cleaning";
			this.checkBoxPrioritizedFace.CheckedChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// timeControlStartDelay
			// 
			this.timeControlStartDelay.Distribution = null;
			this.timeControlStartDelay.Location = new System.Drawing.Point(11, 188);
			this.timeControlStartDelay.Name = "timeControlStartDelay";
			this.timeControlStartDelay.Size = new System.Drawing.Size(272, 68);
			this.timeControlStartDelay.TabIndex = 38;
			this.timeControlStartDelay.Title = "Start delay (days):";
			// 
			// SectionDevelopment
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "SectionDevelopment";
			this.Load += new System.EventHandler(this.SectionDevelopment_Load);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
