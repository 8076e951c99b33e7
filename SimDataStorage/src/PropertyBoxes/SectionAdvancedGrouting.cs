/*
 * Shows and edits the grouting properties of one or more selected sections in a Windows Forms
 * panel. The properties are name, length, colour, area, rock profile, activity cycle, holes, hole
 * length, length per setup and drill bit. LoadLists fills the rock profile, activity cycle and
 * drill bit combo boxes from the DataStorage singleton. LoadData then copies the selected
 * sections' values into the controls, tinting a control with ColorDifferent when a later section
 * disagrees with the first. Edit handlers write the new value to every section in SectionList and
 * then call the dirty callback. SectionList stays null while LoadData fills the controls, so the
 * change events it triggers return without writing anything back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
	public class SectionAdvancedGrouting : SimDataStorage.PropertyBoxes.BaseSectionProperties
	{
		/// <summary>
		/// Null while no sections are loaded and for the whole of LoadData; most handlers test it
		/// first and do nothing when it is null.
		/// </summary>
		private GraphicSection[] SectionList = null; // A list of selected Sections.

		/// <summary>
		/// Guards the tooltip setup so it runs once even if Init is called again.
		/// </summary>
		private bool initialized;
		
		/// <summary>
		/// Overwritten in the constructor with the name box's designer colour; ResetBackColor uses
		/// it to clear ColorDifferent tinting.
		/// </summary>
		private System.Drawing.Color DefaultBackColor = Color.Yellow;
		/// <summary>
		/// Back colour marking a control whose value differs between the loaded sections, so the
		/// control can show only the first section's value.
		/// </summary>
		public  System.Drawing.Color ColorDifferent = Color.LightSkyBlue;
		/// <summary>
		/// Colour drawn on buttonColor: the first section's colour, or gray when nothing is loaded.
		/// </summary>
		private System.Drawing.Color SectionColor;

		/// <summary>
		/// Called after each edit has been written to the sections.
		/// </summary>
		private DirtyDelegate DirtyCallback;

		/// <summary>
		/// Only textBoxName_TextChanged reads this flag, so text filled in by LoadData does not
		/// count as a user edit.
		/// </summary>
		private bool EnableEvents = true;

		/// <summary>
		/// Set by typing and cleared at the end of LoadData; textBoxName_Leave writes the name only
		/// while it is set.
		/// </summary>
		private bool TextDirty = false; // To spped up execution time in the textbox

		/// <summary>
		/// One flag per activity of the current cycle, taken from ActivityListForm; entry n true
		/// means activity n was edited. Reset to null when a whole cycle is chosen in the combo
		/// box.
		/// </summary>
		private bool[] ActivityDirtyFlags;

		/// <summary>
		/// Init needs the designer controls, so it runs after InitializeComponent. LoadLists must
		/// run before LoadData(null), because LoadData selects index 0 of the rock and cycle combo
		/// boxes and LoadLists always puts a first entry in each.
		/// </summary>
		public SectionAdvancedGrouting(DirtyDelegate dirtyCallback, ToolTip toolTip)
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();
			Init(toolTip);

			// Callback
			DirtyCallback = dirtyCallback;

			DefaultBackColor = textBoxName.BackColor;

			// Settings
			BackColor = DataStorage.Instance.FrameBackgroundColor;
			
			LoadLists(true, true, true, true, true);

			LoadData(null, false);
		}

		#region Overrides

		/// <summary>
		/// Disposes the designer container before the base control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		
		#region SectionProperties implementation

		#region Initialization

		// Initialize extras
		private void Init(ToolTip toolTip)
		{
			// Tooltips are attached only on the first call; the labels are refreshed on every
			// call.
			if(!initialized)
			{
				toolTip.SetToolTip(textBoxName, DataStorageResource.textBoxName_Tooltip_Text);
				toolTip.SetToolTip(textBoxMineArea, DataStorageResource.textBoxArea_Tooltip_Text);
				toolTip.SetToolTip(buttonColor, DataStorageResource.buttonColor_Tooltip_Text);
				toolTip.SetToolTip(comboBoxRockProfile, DataStorageResource.comboBoxRockProfile_Tooltip_Text);
				toolTip.SetToolTip(comboBoxActivityCycle, DataStorageResource.comboBoxActivityCycle_Tooltip_Text);
				toolTip.SetToolTip(textBoxHoles, DataStorageResource.textBoxHoles_Tooltip_Text);
				toolTip.SetToolTip(textBoxHoleLength, DataStorageResource.textBoxHoleLength_Tooltip_Text);
				toolTip.SetToolTip(textBoxLengthToAdvance, DataStorageResource.textBoxLengthToAdvance_Tooltip_Text);
				toolTip.SetToolTip(comboBoxDrillBit, DataStorageResource.comboBoxDrillBit_Tooltip_Text);
				toolTip.SetToolTip(buttonShowActivityCycle, DataStorageResource.buttonShowActivityCycle_Tooltip_Text);
				initialized = true;
			}
			SetLabels();
		}

		#endregion
		
		#region Connections and interactions

		/// <summary>
		/// Fills the controls from the given sections, or clears them when sections is null.
		/// prevSection is set only for the first section, so every later section is compared with
		/// the first one. For names "A", "A", "B": the first section writes "A", the second matches
		/// and writes "A" again, and the third differs, which tints the name box while it keeps
		/// showing "A".
		/// </summary>
		public override void LoadData(GraphicSection[] sections, bool makeComparingRun)
		{
			EnableEvents = false;

			// Drops the first entry not flagged GlobalActivityCycle before a new selection is
			// loaded.
			RemoveSectionActivityCycle();

			SectionList = null;

			AdvancedGraphicSection prevSection = null;
			AdvancedGraphicSection curSection = null;

			int i;

			if(sections != null)
			{
				// A non-null array must hold at least one section, because the colour is read from
				// element 0.
				SectionColor = PelviNor.ViewPanel.GetColour(sections[0].GetDrawingGraphics().GetColour());
			}
			else
			{
				SectionColor = Color.Gray;
			}

			if(sections == null)
			{
				textBoxName.Enabled     = true;
				textBoxName.Text        = "";

				textBoxLength.Enabled   = true;
				textBoxLength.Text      = "";

				// Clears the tint on numeric edits, text boxes and combo boxes, and disables every
				// child control recursively, including the two enabled just above.
				ResetBackColor(this);
				DrawButtonIcon(this.buttonColor, SectionColor);
				this.textBoxMineArea.Value = null;

				// Index 0 is the "None" rock entry that LoadLists always adds first.
				comboBoxRockProfile.SelectedIndex = 0;

				comboBoxActivityCycle.SelectedIndex = 0;

				this.textBoxHoles.Value                = null;
				this.textBoxHoleLength.Value           = null;
				this.textBoxLengthToAdvance.Value      = null;
				this.comboBoxDrillBit.SelectedIndex    = -1;
			}
			else
			{
				// Enables every child control recursively before values are filled in.
				SetEnable(this);

				// The area stays read-only during a comparing run.
				textBoxMineArea.Enabled = !makeComparingRun;

				for (int ii = 0; ii < sections.Length; ii++) {
					curSection = (AdvancedGraphicSection)sections[ii];

					if (ii == 0) {
						DrawButtonIcon(this.buttonColor, SectionColor);
					}

					if (prevSection != null && prevSection.description != curSection.description)
					{
						textBoxName.BackColor = ColorDifferent;
					}
					else
					{
						textBoxName.Text = curSection.description;
					}
					if (prevSection != null && prevSection.length != curSection.length)
					{
						textBoxLength.BackColor = ColorDifferent;
					}
					else
					{
						textBoxLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(curSection.length);
					}
					if (prevSection != null && prevSection.Area != curSection.Area)
					{
						textBoxMineArea.BackColor = ColorDifferent;
					}
					else
					{
						textBoxMineArea.Value = curSection.Area;
					}
					if (prevSection != null && prevSection.RockPropertyGUID != curSection.RockPropertyGUID)
					{
						comboBoxRockProfile.BackColor = ColorDifferent;
					}
					else
					{
						// A GUID with no defined profile falls back to the "None" entry at index
						// 0.
						GraphicRockProfile profile = DataStorage.Instance.DefinedRockProfiles.FindProfile(curSection.RockPropertyGUID);
						if (profile == null)
						{
							comboBoxRockProfile.SelectedIndex = 0;
						}
						else
						{
							RockProfileInfo info = null;
							for (i = 0; i < comboBoxRockProfile.Items.Count; i++)
							{
								info = (RockProfileInfo)comboBoxRockProfile.Items[i];
								if(info.GUID.Equals(profile.GUID))
								{
									comboBoxRockProfile.SelectedIndex = i;
									break;
								}
							}
							// Falls back to "None" when the profile exists but is not listed, for
							// example a Void rock type that LoadLists skips.
							if (comboBoxRockProfile.SelectedIndex < 0) comboBoxRockProfile.SelectedIndex = 0;
						}
					}
					// The first section selects its cycle; later sections only compare with it.
					// The condition is true when exactly one cycle is null, or when both exist
					// with different IDs. When both are null the first clause is false, so the ID
					// comparison never runs on a null cycle.
					if (prevSection != null)
					{
						if ((prevSection.ActivityCycle != null || curSection.ActivityCycle != null) &&
							((prevSection.ActivityCycle == null && curSection.ActivityCycle != null) ||
							(prevSection.ActivityCycle != null && curSection.ActivityCycle == null) ||
							prevSection.ActivityCycle.ID != curSection.ActivityCycle.ID))
						{
							comboBoxActivityCycle.BackColor = ColorDifferent;
						}
					}
					else
					{
						ActivityList cycle = curSection.ActivityCycle;
						if (cycle == null)
						{
							comboBoxActivityCycle.SelectedIndex = 0;
						}
						else
						{
							ActivityCycleInfo info = null;
							for	(i = 0; i < comboBoxActivityCycle.Items.Count; i++)
							{
								info = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
								if (info.ActivityCycleID == cycle.ID)
								{
									// Inserts a clone named "<name>-Local" at the matching entry's
									// position and selects it, which pushes the shared entry down
									// by one.
									comboBoxActivityCycle.Items.Insert(i, new ActivityCycleInfo((ActivityList)cycle.Clone(-1),string.Format("{0}-Local",((ActivityList)cycle).Name)));
									comboBoxActivityCycle.SelectedIndex = i;
									break;
								}
							}
						}
					}


					if (prevSection != null && prevSection.GroutingProperties.HolesPerSetup != curSection.GroutingProperties.HolesPerSetup)
					{
						textBoxHoles.BackColor = ColorDifferent;
					}
					else
					{
						textBoxHoles.Value = curSection.GroutingProperties.HolesPerSetup;
					}
					if (prevSection != null && prevSection.GroutingProperties.LengthPerSetup != curSection.GroutingProperties.LengthPerSetup)
					{
						textBoxLengthToAdvance.BackColor = ColorDifferent;
					}
					else
					{
						textBoxLengthToAdvance.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(curSection.GroutingProperties.LengthPerSetup);
					}
					if (prevSection != null && prevSection.GroutingProperties.HoleLength != curSection.GroutingProperties.HoleLength)
					{
						textBoxHoleLength.BackColor = ColorDifferent;
					}
					else
					{
						textBoxHoleLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(curSection.GroutingProperties.HoleLength);
					}
					if (prevSection != null && prevSection.GroutingProperties.DrillbitID != curSection.GroutingProperties.DrillbitID)
					{
						comboBoxDrillBit.BackColor = ColorDifferent;
					}
					else
					{
						// A negative ID, or an ID not in the list, leaves the drill bit selection
						// unchanged.
						int bitID = curSection.GroutingProperties.DrillbitID;
						if(bitID >= 0)
						{
							MaterialInformation component = null;
							for	(i = 0; i < comboBoxDrillBit.Items.Count; i++)
							{
								component = (MaterialInformation)comboBoxDrillBit.Items[i];
								if(component.ID == bitID)
								{
									comboBoxDrillBit.SelectedIndex = i;
									break;
								}
							}
						}
					}
					// Pins the comparison baseline to the first section.
					if (ii == 0) prevSection = curSection;
				}
			}
			// Assigned last so that edit handlers start writing back only once every control holds
			// loaded values.
			SectionList = sections;
			TextDirty = false;
			EnableEvents = true;
		}

		/// <summary>
		/// Add activity list, rockvalues and drillbit stuff that differes from machine to machine
		/// </summary>
		/// <param name="activities"></param>
		/// <param name="rockProperties"></param>
		public override void LoadLists(bool activities, bool rockProperties, bool drillBit, bool rods, bool extra)
		{
			// Rebuilds each requested combo box and tries to reselect the entry chosen before,
			// matching by GUID or ID because the item objects are recreated.
			int i;

			if(rockProperties)
			{
				RockProfileInfo info = null;
				RockProfileInfo lastSelected = null;

				if(comboBoxRockProfile.SelectedIndex >= 0)
				{
					lastSelected = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
				}

				comboBoxRockProfile.Items.Clear();

				// The "None" rock entry always sits at index 0.
				info = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
				comboBoxRockProfile.Items.Add(info);
				if(lastSelected != null)
				{
					if(lastSelected.GUID.Equals(info.GUID))
					{
						comboBoxRockProfile.SelectedIndex = 0;
					}
				}

				int xx = 0;

				for(i = 0; i < DataStorage.Instance.DefinedRockProfiles.Count; i++)
				{
					// Void rock types are skipped, so a combo index can differ from the index in
					// DefinedRockProfiles; the index returned by Add is used for reselection.
					if(DataStorage.Instance.DefinedRockProfiles[i].Rocktype != RockTypeEnum.Void)
					{
						info = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
						xx = comboBoxRockProfile.Items.Add(info);
						if(lastSelected != null)
						{
							if(lastSelected.GUID.Equals(info.GUID))
							{
								comboBoxRockProfile.SelectedIndex = xx;
							}
						}
					}
				}
			}
			if (activities)
			{
				ActivityCycleInfo info = null;
				ActivityCycleInfo lastSelected = null;

				if(comboBoxActivityCycle.SelectedIndex >= 0)
				{
					lastSelected = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
				}
				comboBoxActivityCycle.Items.Clear();

				// The entry with a null cycle at index 0 stands for "no cycle".
				comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(null, null));
				if(lastSelected == null || lastSelected.Cycle == null)
				{
					comboBoxActivityCycle.SelectedIndex = 0;
				}

				if(DataStorage.Instance.DefinedActivityCycles != null)
				{
					// Hardcoded to activity type 14, AdvancedGrouting only supports and uses this
					ActivityList[] lists = DataStorage.Instance.DefinedActivityCycles.FindCycle(SyvoLia.Baseclasses.ActivityTypeEnum.AdvancedGrouting, 1);
					if(lists != null)
					{
						for(i = 0; i < lists.Length; i++)
						{
							info = new ActivityCycleInfo(lists[i].Clone(-1), null);
							comboBoxActivityCycle.Items.Add(info);
							if(lastSelected != null)
							{
								if(lastSelected.ActivityCycleID == info.ActivityCycleID)
								{
									// Adds one to skip the null entry at index 0; a match at
									// lists[2] selects index 3.
									comboBoxActivityCycle.SelectedIndex = i + 1;
								}
							}
						}
					}
				}
			}
			if(drillBit)
			{
				MaterialInformation info = null;
				MaterialInformation lastSelected = null;

				if(comboBoxDrillBit.SelectedIndex >= 0)
				{
					lastSelected = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
				}
				comboBoxDrillBit.Items.Clear();

				if(DataStorage.Instance.DefinedMaterials != null)
				{
					// The drill bit list has no "None" entry, so combo index i equals array index
					// i; with no match the selection stays at -1 after Clear.
					GraphicMaterialInfo[] components = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
					if(components != null)
					{
						for(i = 0; i < components.Length; i++)
						{
							info = new MaterialInformation(components[i]);
							comboBoxDrillBit.Items.Add(info);
							if(lastSelected != null)
							{
								if(lastSelected.ID == info.ID)
								{
									comboBoxDrillBit.SelectedIndex = i;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Update labels depending on length extra unit
		/// </summary>
		public override void SetLabels()
		{
			// The unit string from settings is formatted into each length label.
			labelLength.Text           = string.Format(DataStorageResource.Label_SectionLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
			labelHoleLength.Text       = string.Format(DataStorageResource.Label_HoleLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);  //"Hole length (m):"
			labelDrillsiteLength.Text  = string.Format(DataStorageResource.Label_DrillsiteLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString); //"Length per setup (m):";
		}

		#endregion

		#region Local methods
		/// <summary>
		/// Removes at most one entry, the first that is not global.
		/// </summary>
		private void RemoveSectionActivityCycle()
		{
			ActivityCycleInfo prev = null;
			for(int i = 0; i < comboBoxActivityCycle.Items.Count; i++)
			{
				prev = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
				if(!prev.GlobalActivityCycle)
				{
					comboBoxActivityCycle.Items.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Paints a 16x16 bitmap filled with the colour from the origin and puts it on the button
		/// as its icon.
		/// </summary>
		private void DrawButtonIcon(System.Windows.Forms.Button btn, System.Drawing.Color col)
		{
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(16, 16);
			System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
			System.Drawing.Brush b = new System.Drawing.SolidBrush(col);
			g.FillRectangle(b, 0, 0, 15, 15);
			btn.Image = bmp;
			btn.Refresh();
		}

		/// <summary>
		/// Writes the value of every control with a non-null Tag to all sections and returns false
		/// with a message on the first exception. The first section is written twice: first into a
		/// clone as a dry run, then into the real section. Later sections are written directly on
		/// both passes.
		/// </summary>
		private bool SaveData(out string error)
		{
			error = "";

			// We make some backups here so we see if something is stupidly wrong so we can cancel the operation
			
			AdvancedGraphicSection[] backupsectionList = new AdvancedGraphicSection[SectionList.Length];
			SectionList.CopyTo(backupsectionList, 0);
			AdvancedGraphicSection clonedSection = (AdvancedGraphicSection)SectionList[0].Clone();

			RockProfileInfo rockInfo       = null;
			ActivityCycleInfo cycleInfo    = null;
			MaterialInformation drillBit = null;
			
			
			string sectionName = null;

			// An invalid name returns before any section is touched.
			if(textBoxName.Tag != null)
			{
				if(!CHelper.Instance.CheckString(textBoxName.Text))
				{
					error += "Section name is invalid!\n";
					return false;
				}
				sectionName = textBoxName.Text;
			}

			try
			{
				for(int ii = 0; ii < backupsectionList.Length; ii++)
				{
					if(ii==0)
					{
						clonedSection = (AdvancedGraphicSection)SectionList[ii].Clone();
					}
					else
					{
						clonedSection = (AdvancedGraphicSection)SectionList[ii];
					}
	
					// Do it two times just in case the error is a result of erroneous input
					// We try to save stuffs in order to find the exception and then turn that parameter back again...
					for(int xx = 0; xx < 2; xx++)
					{
						// Second pass: switch from the dry-run clone to the real first section.
						if(xx == 1 && ii == 0) clonedSection = (AdvancedGraphicSection)SectionList[ii];
		
						if(textBoxName.Tag != null)
						{
							if(ii == 0)
							{
								clonedSection.description = sectionName;
							}
							else
							{
								// Later sections get an index suffix; "Drift" over three sections
								// gives "Drift", "Drift_1" and "Drift_2".
								clonedSection.description = string.Format("{0}_{1}", sectionName, ii);
							}
						}
	
						if(buttonColor.Tag != null)
						{
							clonedSection.GetDrawingGraphics().SetColour(PelviNor.ViewPanel.GetColour(this.SectionColor));
						}
	
						if(textBoxMineArea.Tag != null)
						{
							clonedSection.Area = Convert.ToInt32(((C1.Win.C1Input.C1TextBox)textBoxMineArea).Value);
						}
	
						if(textBoxHoles.Tag != null)
						{
							((AdvancedGraphicSection)clonedSection).GroutingProperties.HolesPerSetup = Convert.ToInt32(((C1.Win.C1Input.C1TextBox)textBoxHoles).Value);
						}
						if(textBoxLengthToAdvance.Tag != null)
						{
							((AdvancedGraphicSection)clonedSection).GroutingProperties.LengthPerSetup = Convert.ToInt32(((C1.Win.C1Input.C1TextBox)textBoxLengthToAdvance).Value);
						}
						if(textBoxHoleLength.Tag != null)
						{
							// Convert length back to meters
							((AdvancedGraphicSection)clonedSection).GroutingProperties.HoleLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToInt32(((C1.Win.C1Input.C1TextBox)textBoxHoleLength).Value));
						}

						// The activity cycle and rock profile are applied only to development
						// sections.
						if(clonedSection.DevelopmentSection)
						{
							if(comboBoxActivityCycle.Tag != null)
							{
								if(comboBoxActivityCycle.SelectedIndex >= 0)
								{
									cycleInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
								}
								if (cycleInfo == null) 
								{
									throw new Exception ("Must have a valid activity cycle!");
								}
								if(cycleInfo.Cycle == null)
								{
									clonedSection.ActivityCycle = null;
								}
								else
								{
									clonedSection.ActivityCycle = cycleInfo.Cycle.Clone(-1);
								}
							}
							else
							{
								// With the cycle combo untagged, only the activities flagged by
								// the editor dialog are copied, each as a clone.
								if(ActivityDirtyFlags != null)
								{
									if(comboBoxActivityCycle.SelectedIndex >= 0)
									{
										cycleInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
									}
									if (cycleInfo == null) 
									{
										throw new Exception ("Must have a valid activity cycle!");
									}
									for(int dd = 0; dd < ActivityDirtyFlags.Length; dd++)
									{
										if(ActivityDirtyFlags[dd] == true)
										{
											clonedSection.ActivityCycle[dd] = cycleInfo.Cycle[dd].Clone();
										}
									}
								}
							}

							if(comboBoxRockProfile.Tag != null)
							{
								rockInfo = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
								if(rockInfo == null)
								{
									clonedSection.RockPropertyGUID = System.Guid.Empty;
								}
								else
								{
									clonedSection.RockPropertyGUID = rockInfo.GUID;
								}
							}
						}

						// Drill bits apply to every section, development or not.
						if(comboBoxDrillBit.Tag != null)
						{
							drillBit = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
							if(drillBit == null)
							{
								((AdvancedGraphicSection)clonedSection).GroutingProperties.DrillbitID = -1;
							}
							else
							{
								((AdvancedGraphicSection)clonedSection).GroutingProperties.DrillbitID = drillBit.ID;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Any failure in either pass ends up here, and the message is returned to the
				// caller.
				error = ex.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Updates col and returns true only when the user confirms the dialog.
		/// </summary>
		private bool ChangeColor(ref System.Drawing.Color col)
		{
			System.Windows.Forms.ColorDialog c = new ColorDialog();
			c.Color = col;
			if ( c.ShowDialog() == DialogResult.OK) 
			{
				col = c.Color;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Recurses into containers such as the group boxes, so nested edits are reset and disabled
		/// too.
		/// </summary>
		private void ResetBackColor(System.Windows.Forms.Control main)
		{
			if (main.Controls != null)
			{
				foreach (Control c in main.Controls)
				{
					if(c is C1.Win.C1Input.C1NumericEdit || c is C1.Win.C1Input.C1TextBox || c is ComboBox)
					{
						c.BackColor = DefaultBackColor;
					}
					c.Enabled = false;
					if(c.Controls != null && c.Controls.Count > 0)
					{
						ResetBackColor(c);
					}
				}
			}	
		}

		/// <summary>
		/// Recursive counterpart used when sections are loaded.
		/// </summary>
		private void SetEnable(System.Windows.Forms.Control main)
		{
			if (main.Controls != null && main.Controls.Count > 0)
			{
				foreach (Control c in main.Controls)
				{
					c.Enabled = true;
					if(c.Controls != null && c.Controls.Count > 0)
					{
						SetEnable(c);
					}
				}
			}	
		}

		#endregion

		#region GUI
		/// <summary>
		/// Names are written only when focus leaves the box and the text changed, using the same
		/// suffix scheme as SaveData; exceptions are swallowed.
		/// </summary>
		void textBoxName_Leave(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				if(TextDirty)
				{
					try
					{
						AdvancedGraphicSection c = null;
						string newname = textBoxName.Text;

						for(int i = 0; i < SectionList.Length; i++)
						{
							c = (AdvancedGraphicSection)SectionList[i];
	
							if(i == 0)
							{
								c.description = newname;
							}
							else
							{
								c.description = string.Format("{0}_{1}", newname, i);
							}
						}
						DirtyCallback();
					}
					catch{}
				}
			}
		}
		
		void DataStorage_ActivityCycleListChangedEvent(ActivityCycleList activityCycleList)
		{
		}

		/// <summary>
		/// Starts the dialog from the first section's stored colour and, on OK, writes the chosen
		/// colour to every section.
		/// </summary>
		void buttonColor_Click(object sender, EventArgs e)
		{
			float[] olddd = SectionList[0].GetDrawingGraphics().GetColour();
			System.Drawing.Color c = PelviNor.ViewPanel.GetColour(olddd);
			
			if(ChangeColor(ref c))
			{
				DrawButtonIcon((System.Windows.Forms.Button)sender, c);
				SectionColor = c;
				AdvancedGraphicSection curSection = null;
				for(int i = 0; i < SectionList.Length; i++)
				{
					curSection = (AdvancedGraphicSection)SectionList[i];
					curSection.GetDrawingGraphics().SetColour(PelviNor.ViewPanel.GetColour(SectionColor));
				}
			}

		}

		/// <summary>
		/// The "None" entry or a null item becomes Guid.Empty on every section.
		/// </summary>
		void comboBoxRockProfile_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				RockProfileInfo rockInfo = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
				System.Guid rockProfileID = System.Guid.Empty;
				if(rockInfo != null) rockProfileID = rockInfo.GUID;

				AdvancedGraphicSection curSection = null;
				for(int i = 0; i < SectionList.Length; i++)
				{
					curSection = (AdvancedGraphicSection)SectionList[i];
					curSection.RockPropertyGUID = rockProfileID;
				}
				DirtyCallback();
			}
		}

		/// <summary>
		/// Each section gets its own Clone of the chosen cycle, or null for the first entry.
		/// Earlier per-activity flags are dropped because the whole cycle was replaced.
		/// </summary>
		void comboBoxActivityCycle_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				ActivityCycleInfo cycleInfo = null;

				if(comboBoxActivityCycle.SelectedIndex >= 0)
				{
					cycleInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
				}

				ActivityList cycle = null;
				if (cycleInfo == null) 
				{
					throw new Exception ("Must have a valid activity cycle!");
				}
				if(cycleInfo.Cycle != null)
				{
					cycle = cycleInfo.Cycle;
				}
				AdvancedGraphicSection curSection = null;

				for(int i = 0; i < SectionList.Length; i++)
				{
					curSection = (AdvancedGraphicSection)SectionList[i];
					
					if(cycle != null)
					{
						curSection.ActivityCycle = cycle.Clone(-1);
					}
					else
					{
						curSection.ActivityCycle = null;
					}
				}
				ActivityDirtyFlags = null;
				DirtyCallback();
			}	
		}

		/// <summary>
		/// Only sections whose bit actually changes are passed to UpdateUniqueConsumables, with the
		/// old and new ID, before the new ID is stored; -1 means no bit.
		/// </summary>
		void comboBoxDrillBit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				int bitID = -1;

				MaterialInformation bit = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
				if(bit != null) bitID = bit.ID;

				AdvancedGraphicSection curSection = null;

				for(int i = 0; i < SectionList.Length; i++)
				{
					curSection = (AdvancedGraphicSection)SectionList[i];

					int oldBit = curSection.GroutingProperties.DrillbitID;
					if(oldBit != bitID)
					{
						GraphicLayout.UpdateUniqueConsumables(oldBit, bitID);
						curSection.GroutingProperties.DrillbitID = bitID;
					}
				}
				DirtyCallback();
			}	
		}

		/// <summary>
		/// Opens the editor on the selected entry's cycle. On OK with changes, each flagged
		/// activity from the form is stored by index into every section's cycle. The flags are kept
		/// for SaveData.
		/// </summary>
		void buttonShowActivityCycle_Click(object sender, EventArgs e)
		{
			ActivityCycleInfo cycleInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
			if(cycleInfo.Cycle != null)
			{
				ActivityListForm form = new ActivityListForm(cycleInfo.Cycle);
				if(form.ShowDialog() == DialogResult.OK)
				{
					if(form.Dirty)
					{
                        ActivityDirtyFlags = form.ActivityDirtyFlags;

						AdvancedGraphicSection curSection = null;

						for(int i = 0; i < SectionList.Length; i++)
						{
							curSection = (AdvancedGraphicSection)SectionList[i];

						    for (int ii = 0; ii < ActivityDirtyFlags.Length; ii++)
						    {
						        if (ActivityDirtyFlags[ii])
						        {
                                    curSection.ActivityCycle[ii] = form.Activities[ii];
						        }
						    }
						}
						DirtyCallback();
					}
				}
			}
		}

		/// <summary>
		/// Custom post-validation for the name box: CheckString decides, and a rejected name
		/// reports an error message.
		/// </summary>
		private void c1TextBox1_PostValidating(object sender, C1.Win.C1Input.PostValidationEventArgs e)
		{
			string str = Convert.ToString(e.Value);
			if(!CHelper.Instance.CheckString(str))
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
		/// Ignores text set by LoadData, because LoadData sets EnableEvents to false while it fills
		/// the controls.
		/// </summary>
		private void textBoxName_TextChanged(object sender, EventArgs e)
		{
			if(EnableEvents) TextDirty = true;
		}
		
		/// <summary>
		/// A value that cannot convert throws into the empty catch, which leaves the sections
		/// unchanged and skips the dirty callback.
		/// </summary>
		private void textBoxMineArea_ValueChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				try
				{
					AdvancedGraphicSection curSection = null;
					int area = Convert.ToInt32(textBoxMineArea.Value);

					for(int i = 0; i < SectionList.Length; i++)
					{
						curSection = (AdvancedGraphicSection)SectionList[i];
						curSection.Area = area;
					}
					DirtyCallback();
				}
				catch{}
			}
		}

		/// <summary>
		/// Same pattern as the area: an integer applied to every section.
		/// </summary>
		private void textBoxHoles_ValueChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				try
				{
					AdvancedGraphicSection curSection = null;
					int holes = Convert.ToInt32(textBoxHoles.Value);

					for(int i = 0; i < SectionList.Length; i++)
					{
						curSection = (AdvancedGraphicSection)SectionList[i];
	
						((AdvancedGraphicSection)curSection).GroutingProperties.HolesPerSetup = holes;
					}
					DirtyCallback();
				}
				catch{}
			}
		}

		/// <summary>
		/// The box shows the small display unit; the value is converted to meters before it is
		/// stored, mirroring the conversion in LoadData.
		/// </summary>
		private void textBoxHoleLength_ValueChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				try
				{
					AdvancedGraphicSection curSection = null;
					double length = Convert.ToDouble(textBoxHoleLength.Value);

					// Convert to meters
					length = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(length);

					for(int i = 0; i < SectionList.Length; i++)
					{
						curSection = (AdvancedGraphicSection)SectionList[i];

						((AdvancedGraphicSection)curSection).GroutingProperties.HoleLength = length;
					}
					DirtyCallback();
				}
				catch{}
			}	
		}

		/// <summary>
		/// Also converted from the small display unit to meters before it is stored.
		/// </summary>
		private void textBoxLengthToAdvance_ValueChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				try
				{
					AdvancedGraphicSection curSection = null;
					double lenght = Convert.ToDouble(textBoxLengthToAdvance.Value);

					// Convert to meters
					lenght = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(lenght);

					for(int i = 0; i < SectionList.Length; i++)
					{
						curSection = (AdvancedGraphicSection)SectionList[i];

						((AdvancedGraphicSection)curSection).GroutingProperties.LengthPerSetup = lenght;
					}
					DirtyCallback();
				}
				catch{}
			}	
		}

		/// <summary>
		/// The section length round-trips through the same unit conversions as the hole length.
		/// </summary>
		private void textBoxLength_ValueChanged(object sender, EventArgs e)
		{
			if(SectionList != null)
			{
				try
				{
					AdvancedGraphicSection curSection = null;
					double length = Convert.ToDouble(textBoxLength.Value);

					// Convert to meters
					length = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(length);

					for(int i = 0; i < SectionList.Length; i++)
					{
						curSection = (AdvancedGraphicSection)SectionList[i];

						curSection.length = length;
					}
					DirtyCallback();
				}
				catch{}
			}
		}
		
		#endregion

		#endregion
		
		#region Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonColor = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
			this.groupBoxDrillParameters = new System.Windows.Forms.GroupBox();
			this.textBoxLengthToAdvance = new C1.Win.C1Input.C1NumericEdit();
			this.comboBoxDrillBit = new System.Windows.Forms.ComboBox();
			this.labelHoleLength = new System.Windows.Forms.Label();
			this.textBoxHoleLength = new C1.Win.C1Input.C1NumericEdit();
			this.labelDrillBit = new System.Windows.Forms.Label();
			this.labelHoles = new System.Windows.Forms.Label();
			this.textBoxHoles = new C1.Win.C1Input.C1NumericEdit();
			this.labelDrillsiteLength = new System.Windows.Forms.Label();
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
			((System.ComponentModel.ISupportInitialize)(this.textBoxLengthToAdvance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoleLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoles)).BeginInit();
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
			this.labelName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			this.groupBoxDevelopment.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxDevelopment.Location = new System.Drawing.Point(4, 56);
			this.groupBoxDevelopment.Name = "groupBoxDevelopment";
			this.groupBoxDevelopment.Size = new System.Drawing.Size(248, 224);
			this.groupBoxDevelopment.TabIndex = 16;
			this.groupBoxDevelopment.TabStop = false;
			this.groupBoxDevelopment.Text = "Grouting properties";
			// 
			// groupBoxDrillParameters
			// 
			this.groupBoxDrillParameters.Controls.Add(this.textBoxLengthToAdvance);
			this.groupBoxDrillParameters.Controls.Add(this.comboBoxDrillBit);
			this.groupBoxDrillParameters.Controls.Add(this.labelHoleLength);
			this.groupBoxDrillParameters.Controls.Add(this.textBoxHoleLength);
			this.groupBoxDrillParameters.Controls.Add(this.labelDrillBit);
			this.groupBoxDrillParameters.Controls.Add(this.labelHoles);
			this.groupBoxDrillParameters.Controls.Add(this.textBoxHoles);
			this.groupBoxDrillParameters.Controls.Add(this.labelDrillsiteLength);
			this.groupBoxDrillParameters.Location = new System.Drawing.Point(8, 96);
			this.groupBoxDrillParameters.Name = "groupBoxDrillParameters";
			this.groupBoxDrillParameters.Size = new System.Drawing.Size(232, 120);
			this.groupBoxDrillParameters.TabIndex = 9;
			this.groupBoxDrillParameters.TabStop = false;
			this.groupBoxDrillParameters.Text = "Drill parameters";
			// 
			// textBoxLengthToAdvance
			// 
			this.textBoxLengthToAdvance.Location = new System.Drawing.Point(128, 64);
			this.textBoxLengthToAdvance.Name = "textBoxLengthToAdvance";
			this.textBoxLengthToAdvance.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																													 new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true)});
			this.textBoxLengthToAdvance.Size = new System.Drawing.Size(80, 20);
			this.textBoxLengthToAdvance.TabIndex = 2;
			this.textBoxLengthToAdvance.Tag = null;
			this.textBoxLengthToAdvance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxLengthToAdvance.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxLengthToAdvance.ValueChanged += new System.EventHandler(this.textBoxLengthToAdvance_ValueChanged);
			// 
			// comboBoxDrillBit
			// 
			this.comboBoxDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDrillBit.Location = new System.Drawing.Point(88, 88);
			this.comboBoxDrillBit.Name = "comboBoxDrillBit";
			this.comboBoxDrillBit.TabIndex = 3;
			this.comboBoxDrillBit.SelectedIndexChanged += new System.EventHandler(this.comboBoxDrillBit_SelectedIndexChanged);
			// 
			// labelHoleLength
			// 
			this.labelHoleLength.Location = new System.Drawing.Point(8, 43);
			this.labelHoleLength.Name = "labelHoleLength";
			this.labelHoleLength.Size = new System.Drawing.Size(112, 16);
			this.labelHoleLength.TabIndex = 15;
			this.labelHoleLength.Text = "Hole length (m):";
			// 
			// textBoxHoleLength
			// 
			this.textBoxHoleLength.Location = new System.Drawing.Point(128, 40);
			this.textBoxHoleLength.Name = "textBoxHoleLength";
			this.textBoxHoleLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												new C1.Win.C1Input.ValueInterval(new decimal(new int[] {0, 0, 0, 0}), null, true, true)});
			this.textBoxHoleLength.Size = new System.Drawing.Size(80, 20);
			this.textBoxHoleLength.TabIndex = 1;
			this.textBoxHoleLength.Tag = null;
			this.textBoxHoleLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxHoleLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxHoleLength.ValueChanged += new System.EventHandler(this.textBoxHoleLength_ValueChanged);
			// 
			// labelDrillBit
			// 
			this.labelDrillBit.Location = new System.Drawing.Point(8, 92);
			this.labelDrillBit.Name = "labelDrillBit";
			this.labelDrillBit.Size = new System.Drawing.Size(80, 16);
			this.labelDrillBit.TabIndex = 13;
			this.labelDrillBit.Text = "Drill bit:";
			// 
			// labelHoles
			// 
			this.labelHoles.Location = new System.Drawing.Point(8, 22);
			this.labelHoles.Name = "labelHoles";
			this.labelHoles.Size = new System.Drawing.Size(80, 16);
			this.labelHoles.TabIndex = 3;
			this.labelHoles.Text = "Holes:";
			// 
			// textBoxHoles
			// 
			this.textBoxHoles.Location = new System.Drawing.Point(128, 16);
			this.textBoxHoles.Name = "textBoxHoles";
			this.textBoxHoles.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																											 new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
			this.textBoxHoles.Size = new System.Drawing.Size(80, 20);
			this.textBoxHoles.TabIndex = 0;
			this.textBoxHoles.Tag = null;
			this.textBoxHoles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxHoles.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
			this.textBoxHoles.ValueChanged += new System.EventHandler(this.textBoxHoles_ValueChanged);
			// 
			// labelDrillsiteLength
			// 
			this.labelDrillsiteLength.Location = new System.Drawing.Point(8, 67);
			this.labelDrillsiteLength.Name = "labelDrillsiteLength";
			this.labelDrillsiteLength.Size = new System.Drawing.Size(120, 16);
			this.labelDrillsiteLength.TabIndex = 3;
			this.labelDrillsiteLength.Text = "Length to advance (m):";
			// 
			// textBoxMineArea
			// 
			this.textBoxMineArea.Location = new System.Drawing.Point(136, 21);
			this.textBoxMineArea.Name = "textBoxMineArea";
			this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																												 new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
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
			this.textBoxName.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBoxName.Location = new System.Drawing.Point(104, 0);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.Custom;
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
			this.textBoxLength.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.Custom;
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
			// SectionAdvancedGrouting
			// 
			this.Controls.Add(this.textBoxLength);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.buttonColor);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.groupBoxDevelopment);
			this.Name = "SectionAdvancedGrouting";
			this.Size = new System.Drawing.Size(256, 280);
			this.groupBoxDevelopment.ResumeLayout(false);
			this.groupBoxDrillParameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textBoxLengthToAdvance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoleLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxHoles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxLength)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.ComboBox comboBoxDrillBit;

		private System.Windows.Forms.Label labelHoles;
		/// <summary>
		/// Post-validation in InitializeComponent sets a lower bound of 1 for this field, as it
		/// does for the mine area.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxHoles;
		/// <summary>
		/// Post-validation sets a lower bound of 0 here, as it does for the hole length.
		/// </summary>
		private C1.Win.C1Input.C1NumericEdit textBoxLengthToAdvance;
		private C1.Win.C1Input.C1TextBox textBoxLength;
		private System.Windows.Forms.Label labelLength;
		private System.Windows.Forms.Label labelDrillsiteLength;
		private System.Windows.Forms.Button buttonShowActivityCycle;
		/// <summary>
		/// Validated by c1TextBox1_PostValidating and written to the sections only in
		/// textBoxName_Leave.
		/// </summary>
		private C1.Win.C1Input.C1TextBox textBoxName;
		private System.Windows.Forms.Button buttonColor;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.GroupBox groupBoxDevelopment;
		private System.Windows.Forms.GroupBox groupBoxDrillParameters;
		private System.Windows.Forms.Label labelHoleLength;
		private C1.Win.C1Input.C1NumericEdit textBoxHoleLength;
		private System.Windows.Forms.Label labelDrillBit;
		private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
		private System.Windows.Forms.ComboBox comboBoxActivityCycle;
		private System.Windows.Forms.Label labelActivityCycle;
		private System.Windows.Forms.ComboBox comboBoxRockProfile;
		private System.Windows.Forms.Label labelRockProfile;
		private System.Windows.Forms.Label labelArea;
		
		/// <summary>
		/// Designer container, disposed in Dispose when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
	}
}
