/*
 * Edits the properties of one or more cable-bolting sections in one modal dialog. The constructor
 * builds the controls, fills the combo boxes from the first section and the global definitions in
 * DataStorage.Instance, and then shows the first section's values, colouring each field where a
 * later section differs. Every change handler gives its control a non-null Tag and sets m_Dirty.
 * LoadData clears those tags once loading ends, so SaveData writes to all sections only the fields
 * the user touched. SaveData runs from the OK button or from the Yes answer to the save query on
 * Cancel. LoadLists must run before LoadData, because LoadData selects entries by searching the
 * combo items that LoadLists adds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SimDataStorage
{
	namespace PropertyBoxes
	{
		public class PropertySectionCableBolting : Form
		{
			/// <summary>
			/// The sections being edited, set by LoadData. SaveData writes into these objects in
			/// place, and buttonColor_Click reads the starting colour from element 0.
			/// </summary>
			public GraphicSection[] SectionList;
			/// <summary>
			/// Set by ControlValueChanged and ChangeColor and cleared at the end of LoadData. It
			/// decides whether Cancel asks to save and whether SaveData calls DirtyCallback.
			/// </summary>
			bool m_Dirty;
			private Label label2;
			private ExtendedPanel.ExtendedPanel panelActivityCycle;
			private ExtendedPanel.ExtendedPanel panelInfo;
			private Button buttonColor;
			/// <summary>
			/// Invoked by SaveData after a successful save when Dirty is true. It may be null, and
			/// SaveData checks for that.
			/// </summary>
			DirtyDelegate DirtyCallback;
			private GroupBox groupBoxActivityParameters;
			private Label labelRepeatPattern;
			private C1.Win.C1Input.C1NumericEdit textBoxRepeatPattern;
			private Label labelDrillPattern;
			private ComboBox comboBoxDrillPattern;
			private Label labelDrillBit;
			private ComboBox comboBoxDrillBit;
			/// <summary>
			/// Colour shown on buttonColor. It starts as the first section's colour and is replaced
			/// by each accepted pick. SaveData writes it to every section when the button is
			/// tagged.
			/// </summary>
			Color SectionColor;
			Label labelArea;
            /// <summary>
            /// Background for a control whose value is not the same in all edited sections.
            /// LoadData applies it from the constructor, so a later change to this field does not
            /// recolour controls already loaded.
            /// </summary>
            public Color ColorDifferent = Color.LightSkyBlue;
			private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
            private Button buttonOK;
            private Button buttonCancel;
            private TextBox textBoxName;
            private Label labelName;
            private GroupBox groupBoxDevelopment;
            private ComboBox comboBoxActivityCycle;
            private Label labelActivityCycle;
            private CheckBox checkBoxShowActivityCycle;
            private ListBox listBoxActivities;
			private Button buttonActivityProperties;
			private ComboBox comboBoxRockProfile;
			private Label labelRockProfile;
			private System.ComponentModel.Container components = null;

			/// <summary>
			/// Init needs the controls that InitializeComponent creates, and LoadLists must fill
			/// the combo boxes before LoadData searches them. Setting the callback before loading
			/// causes no call, because LoadData never invokes it.
			/// </summary>
			public PropertySectionCableBolting(GraphicSection[] gsList, DirtyDelegate dirtyCallback)
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				Init();
				DirtyCallback=dirtyCallback;

				// The designer leaves the check box unchecked, so this call hides the activity
				// panel and shrinks the form by the panel width plus a 5-pixel gap, from 538 to
				// 538 - 5 - 216 = 317 pixels wide. Checking the box later adds the same amount
				// back.
				this.checkBoxShowActivityCycle_CheckedChanged(null, null);
				this.LoadLists(gsList);
				LoadData(gsList);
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
			/// Applies the shared appearance settings from DataStorage.Instance and overwrites the
			/// repeat-pattern label with a resource text that includes the current small-distance
			/// unit.
			/// </summary>
			void Init()
			{
				labelRepeatPattern.Text = String.Format(DataStorageResource.Label_RepeatPattern_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);
				this.BackColor = DataStorage.Instance.BackgroundColor;
				panelActivityCycle.BackColor= DataStorage.Instance.FrameBackgroundColor;
				panelInfo.BackColor= DataStorage.Instance.FrameBackgroundColor;
				if (DataStorage.DialogIcon != null)
					this.Icon = DataStorage.DialogIcon;
			}
			/// <summary>
			/// The first section is the reference. For any field where a later section differs, the
			/// control is coloured ColorDifferent and keeps the first section's value.
			/// </summary>
			void LoadData(GraphicSection[] sections)
			{
				SectionList = sections;

				AdvancedGraphicSection firstSect=null;
				AdvancedGraphicSection thisSect;

                // GetColour on the section graphics returns a float array, which is converted to a
                // Color for the button icon and for SectionColor.
                this.SectionColor = PelviNor.ViewPanel.GetColour(((SyvoLia.Baseclasses.SectionGraphics)sections[0].GetDrawingGraphics()).GetColour());

				for(int i=0; i<sections.Length; i++)
				{ 
					// Each entry must be an AdvancedGraphicSection, or the cast throws
					// InvalidCastException.
					thisSect=(AdvancedGraphicSection)sections[i];
					if(i==0)
						DrawButtonIcon(buttonColor, this.SectionColor);

					// For three sections named A, A and B, the box shows A and turns
					// ColorDifferent at the third section. Every later section is compared with
					// the first one, not with the previous one.
					if(firstSect!=null && firstSect.description!=thisSect.description)
						this.textBoxName.BackColor=ColorDifferent;
					else
						this.textBoxName.Text=thisSect.description;

					if(firstSect!=null && firstSect.Area != thisSect.Area)
						textBoxMineArea.BackColor = ColorDifferent;
					else
						textBoxMineArea.Value = thisSect.Area;

					// Index 0 of the rock list is the "None" entry. A profile that cannot be
					// found, or one missing from the list because it is coal, falls back to it.
					if(firstSect!=null && !firstSect.RockPropertyGUID.Equals( thisSect.RockPropertyGUID ))
							this.comboBoxRockProfile.BackColor=ColorDifferent;
					else
					{
						// The GUID is looked up among the defined profiles first. An unknown GUID
						// selects the None entry directly, without searching the combo.
						GraphicRockProfile gr=(GraphicRockProfile) DataStorage.Instance.DefinedRockProfiles.FindProfile( thisSect.RockPropertyGUID );
						if(gr==null)
							this.comboBoxRockProfile.SelectedIndex=0;
						else
						{
							RockProfileInfo info=null;
							for(int j=0; j<comboBoxRockProfile.Items.Count; j++)
							{
								info = (RockProfileInfo)comboBoxRockProfile.Items[ j ];
								if(info.GUID.Equals( gr.GUID ))
								{
									comboBoxRockProfile.SelectedIndex=j;
									break;
								}
							}
							if(comboBoxRockProfile.SelectedIndex<0)
								comboBoxRockProfile.SelectedIndex=0;
						}
					}
					// When either cycle is null, the two count as equal only if both are null.
					// Otherwise their IDs are compared, so two separate objects with the same ID
					// count as equal.
					if(firstSect!=null && (firstSect.ActivityCycle==null || thisSect.ActivityCycle==null
						? firstSect.ActivityCycle!=thisSect.ActivityCycle
						: firstSect.ActivityCycle.ID!=thisSect.ActivityCycle.ID))
							this.comboBoxActivityCycle.BackColor=ColorDifferent;
					else
					{
						SyvoLia.Baseclasses.ActivityCycle acList = thisSect.ActivityCycle;
						if(acList==null)
							this.comboBoxActivityCycle.SelectedIndex=0;
						else
						{
							ActivityCycleInfo info=null;
							// There is no fallback here. If no entry has the section's cycle ID,
							// SelectedIndex keeps its earlier value, which for the first section
							// is -1.
							for(int j=0; j<comboBoxActivityCycle.Items.Count; j++)
							{
								info = (ActivityCycleInfo) comboBoxActivityCycle.Items[ j ];
								if(info.ActivityCycleID == acList.ID)
								{
									comboBoxActivityCycle.SelectedIndex=j;
									break;
								}
							}
						}
					}

					// This assignment has no difference check, so after the loop the box shows the
					// last section's distance, converted from meters into small-distance units.
					this.textBoxRepeatPattern.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((GraphicAdvancedCableBoltActivity)thisSect.CableBoltProperties).RepeatPatternDistance);
					// A negative pattern ID skips the lookup, so the combo keeps whatever was
					// selected before, which for the first section is nothing.
					if(firstSect!=null && ((GraphicAdvancedCableBoltActivity)firstSect.CableBoltProperties).DrillPatternID!=((GraphicAdvancedCableBoltActivity)thisSect.CableBoltProperties).DrillPatternID)
						this.comboBoxDrillPattern.BackColor=ColorDifferent;
					else
					{
						int dpID= ((GraphicAdvancedCableBoltActivity)thisSect.CableBoltProperties).DrillPatternID;
						if(dpID >=0)
						{
							DrillPatternInfo info=null;
							for(int j=0; j<comboBoxDrillPattern.Items.Count; j++)
							{
								info = (DrillPatternInfo) comboBoxDrillPattern.Items[ j ];
								if(info.DrillPatternID == dpID)
								{
									comboBoxDrillPattern.SelectedIndex=j;
									break;
								}
							}
						}
					}
					// Handled in the same way as the drill pattern. A negative bit ID leaves the
					// selection unchanged.
					if(firstSect!=null && ((GraphicAdvancedCableBoltActivity)firstSect.CableBoltProperties).DrillbitID!=((GraphicAdvancedCableBoltActivity)thisSect.CableBoltProperties).DrillbitID)
						this.comboBoxDrillBit.BackColor=ColorDifferent;
					else
					{
						int bitID= ((GraphicAdvancedCableBoltActivity)thisSect.CableBoltProperties).DrillbitID;
						if(bitID>=0)
						{
							MaterialInformation info=null;
							for(int j=0; j<comboBoxDrillBit.Items.Count; j++)
							{
								info = (MaterialInformation) comboBoxDrillBit.Items[ j ];
								if(info.ID==bitID)
								{
									comboBoxDrillBit.SelectedIndex=j;
									break;
								}
							}
						}
					}
						
					// The reference is taken only after the first pass, so the first section never
					// compares against itself.
					if(i==0) firstSect = thisSect;
				
				}

				// Setting the selections above raises the change handlers, which tag those
				// controls. Clearing every tag here means that only the fields the user edits
				// afterwards are written back by SaveData.
				this.ResetTAG(this.Controls);
				// This must come after the loop, because each SelectedIndex assignment above ran
				// ControlValueChanged and set the flag.
				m_Dirty=false;
			}
			
			/// <summary>
			/// The lists are built from the first section only. Its own activity cycle gets an
			/// extra entry next to the global copy.
			/// </summary>
			void LoadLists(GraphicSection[] sections)
			{
				// The cast assumes a non-empty array whose first entry is an
				// AdvancedGraphicSection.
				AdvancedGraphicSection gs = (AdvancedGraphicSection)sections[0];
				int i;
				RockProfileInfo rockInfo=null;
                comboBoxRockProfile.Items.Clear();
				// The None entry is always at index 0, which LoadData selects when a profile is
				// not found.
				rockInfo = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
				comboBoxRockProfile.Items.Add(rockInfo);
				for(i=0; i<DataStorage.Instance.DefinedRockProfiles.Count; i++)
				{
					// Coal profiles are left out of this list.
					if((SyvoLia.Baseclasses.RockTypeEnum) DataStorage.Instance.DefinedRockProfiles[ i ].Rocktype!=SyvoLia.Baseclasses.RockTypeEnum.Coal)
					{
						rockInfo = new RockProfileInfo((GraphicRockProfile) DataStorage.Instance.DefinedRockProfiles[ i ]);
						comboBoxRockProfile.Items.Add(rockInfo);
					}
				}

				comboBoxActivityCycle.Items.Clear();
				// The cycle list also starts with a None entry, and LoadData selects index 0 when
				// a section has no cycle.
				ActivityCycleInfo info = new ActivityCycleInfo(null, DataStorageResource.General_NoneWord_Text);
				comboBoxActivityCycle.Items.Add(info);
					
				if(DataStorage.Instance.DefinedActivityCycles != null)
				{				//Cable Bolt Activity Cycles
					// The result is used only as a non-null gate. The loop then adds every defined
					// cycle, cloned, so edits in this dialog do not change the global definitions.
					ActivityList []lists=DataStorage.Instance.DefinedActivityCycles.FindCycle(SyvoLia.Baseclasses.ActivityTypeEnum.CableBolt, 1);
					// Nothing in the loop changes lists, so the condition either stops the loop at
					// once or lets it run over all Count defined cycles.
					for(i=0;(lists!=null)  && i<DataStorage.Instance.DefinedActivityCycles.Count;i++)
					{
						// When a global cycle matches the first section's cycle, two entries are
						// added. The first is a copy of the section's own cycle, and the second is a
						// fresh global clone labelled "<name>-Global".
						if(gs.ActivityCycle!=null && DataStorage.Instance.DefinedActivityCycles[i].ID==gs.ActivityCycle.ID)
						{
							comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(gs.ActivityCycle.Clone(-1), null));
							comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(
								DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), 
								String.Format("{0}-Global", DataStorage.Instance.DefinedActivityCycles[i].Name)));
						}
						else
						{
							comboBoxActivityCycle.Items.Add(
								new ActivityCycleInfo(DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), null));
						}
					}
				}

				// Unlike the rock and cycle lists, the drill pattern and drill bit lists have no
				// None entry.
				comboBoxDrillPattern.Items.Clear();
				if(DataStorage.Instance.DefinedDrillPatterns!=null)
				{
					for(i=0; i < DataStorage.Instance.DefinedDrillPatterns.Count; i++)
					{
						comboBoxDrillPattern.Items.Add(new DrillPatternInfo(DataStorage.Instance.DefinedDrillPatterns[ i ]));
					}
				}

				comboBoxDrillBit.Items.Clear();
				if(DataStorage.Instance.DefinedMaterials!=null)
				{
					GraphicMaterialInfo[] mats;
					// Only materials of the Bit type are offered. A null result leaves the drill
					// bit list empty.
					mats = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
					if(mats!=null)
					{
						for(i=0;i<mats.Length;i++)
						{
							comboBoxDrillBit.Items.Add(new MaterialInformation(mats[i]));
						}
					}
				}
			}

			/// <summary>
			/// Replaces the activity list with one ActivityInfo for each activity of the given
			/// cycle, in order. A null cycle leaves the list empty.
			/// comboBoxActivityCycle_SelectedIndexChanged calls it each time the selection changes.
			/// </summary>
			void ShowActivityCycle(ActivityList list)
			{
				listBoxActivities.Items.Clear();
				if(list!=null)
				{
					for(int i=0; i<list.Count; i++)
					{
						listBoxActivities.Items.Add(new ActivityInfo(list[ i ]));
					}
				}
			}

			/// <summary>
			/// Returns false with text in error when the edited name fails CheckString or when
			/// anything in the write loop throws. The sections are changed in place, so after an
			/// exception the sections already processed keep their new values.
			/// </summary>
			bool SaveData(out string error)
			{
				// The sections array must not be empty, because index 0 is read without a check
				// here and in LoadData and LoadLists.
				AdvancedGraphicSection[] thisSect=new AdvancedGraphicSection[this.SectionList.Length];
				// The typed copy is used only for its length in the loop below.
				this.SectionList.CopyTo(thisSect,0);
				AdvancedGraphicSection firstSection=(AdvancedGraphicSection)SectionList[0].Clone();

				error = "";
				RockProfileInfo rock=null;
				ActivityCycleInfo cycle=null;				
				DrillPatternInfo drillPattern=null;
				MaterialInformation materialInfo=null;

				string name=null;
				// The name is checked only when the user edited it. An untouched name is neither
				// validated nor written.
				if(textBoxName.Tag!=null)
				{
					if(!SimCore.CHelper.Instance.CheckString(textBoxName.Text) )
					{
						error += "Section name is invalid!\n";
						return false;
					}
					name  = textBoxName.Text;
				}

				try
				{
					// firstSection is the section being written in this pass, not always the first
					// one.
					for(int i=0; i<thisSect.Length;i++){
						if(i == 0)
							firstSection =(AdvancedGraphicSection)this.SectionList[ i ].Clone();
						else
							firstSection =(AdvancedGraphicSection)this.SectionList[ i ];//both first and second version

						// Each section is written twice with the same values. For the first
						// section, the first pass writes to a clone and the second pass writes to
						// the list entry. For later sections, both passes write to the list entry.
						for(int k=0; k<2; k++)
						{
							if(k==1 && i==0) 
								firstSection =(AdvancedGraphicSection)this.SectionList[ i ];
//name change
							if(textBoxName.Tag!=null)
							{
								// Only the first section keeps the typed name. The others get
								// their position as a suffix, so "Drift" becomes "Drift_1",
								// "Drift_2" and so on.
								if(i==0)
									firstSection.description= name;//name property
								else
									firstSection.description= 
										String.Format("{0}_{1}", name, i);
							}
//color change
							if(buttonColor.Tag!=null)
								((SyvoLia.Baseclasses.SectionGraphics)firstSection.GetDrawingGraphics()).SetColour(PelviNor.ViewPanel.GetColour(SectionColor));

//mine area change
							if(this.textBoxMineArea.Tag != null)
								firstSection.Area = Convert.ToInt32(this.textBoxMineArea.Value);
					
//Cable repeat pattern change
							if(textBoxRepeatPattern.Tag != null)
								((GraphicAdvancedCableBoltActivity)firstSection.CableBoltProperties).RepeatPatternDistance = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(textBoxRepeatPattern.Value));

							// Activity cycle and rock profile are applied only to sections flagged
							// as development sections. The remaining fields are applied to every
							// section.
							if(firstSection.DevelopmentSection)
							{
								//look at activity cycle
								if(comboBoxActivityCycle.Tag!=null)
								{
									// cycle is declared outside the loops. Once set, it keeps the
									// entry chosen earlier for the remaining sections and passes.
									if(this.comboBoxActivityCycle.SelectedIndex >= 0)
									{
										cycle = (ActivityCycleInfo) this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
									}
									// This exception is caught below, and its message is returned
									// as the error text.
									if(cycle==null)
										throw new Exception("Must have a valid activity cycle!");
									// Each section gets its own clone of the chosen cycle, so the
									// sections do not share one cycle object.
									if(cycle.Cycle==null)
										firstSection.ActivityCycle=null;
									else
										firstSection.ActivityCycle= cycle.Cycle.Clone(-1);
								}
								if(comboBoxRockProfile.Tag !=null)
								{
									// There is no index check here. A SelectedIndex of -1 makes
									// the indexer throw, and the catch below turns that into the
									// error text.
									rock = (RockProfileInfo) this.comboBoxRockProfile.Items[this.comboBoxRockProfile.SelectedIndex];
									if(rock == null)
										firstSection.RockPropertyGUID = Guid.Empty;
									else
										firstSection.RockPropertyGUID = rock.GUID;
								}
							}
							if(comboBoxDrillPattern.Tag!=null)
							{
								// The drill pattern and drill bit are written to every section,
								// whether or not it is a development section.
								drillPattern = (DrillPatternInfo) this.comboBoxDrillPattern.Items[comboBoxDrillPattern.SelectedIndex];
								// A value of -1 stands for no drill pattern. LoadData skips the
								// lookup for negative IDs.
								if(drillPattern==null)
									((GraphicAdvancedCableBoltActivity)firstSection.CableBoltProperties).DrillPatternID=-1;
								else
					((GraphicAdvancedCableBoltActivity)firstSection.CableBoltProperties).DrillPatternID=drillPattern.DrillPatternID;
							}
							if(comboBoxDrillBit.Tag!=null)
							{
								materialInfo = (MaterialInformation) this.comboBoxDrillBit.Items[this.comboBoxDrillBit.SelectedIndex];
								// A value of -1 stands for no drill bit, in the same way as for
								// drill patterns.
								if(materialInfo==null)
									((GraphicAdvancedCableBoltActivity)firstSection.CableBoltProperties).DrillbitID=-1;
								else
									((GraphicAdvancedCableBoltActivity)firstSection.CableBoltProperties).DrillbitID=materialInfo.ID;
							}
						}
					}
					
				}
				catch(Exception e)
				{
					// Only the message is kept, and the caller shows it in a message box.
					error = e.Message; 
					return false;
				}
				// The callback runs only when something was edited since loading.
				if(Dirty && DirtyCallback!=null)
					DirtyCallback();
				return true;
			}
			
			/// <summary>
			/// Containers are only recursed into and keep their own Tag. Only leaf controls are
			/// cleared.
			/// </summary>
			void ResetTAG(Control.ControlCollection ctr)
			{
				foreach(Control c in ctr)
				{
					if(c.Controls.Count>0)
						ResetTAG(c.Controls);
					else
						c.Tag = null;
				}
			}
			
			/// <summary>
			/// Only a 15 x 15 square of the 16 x 16 bitmap is filled.
			/// </summary>
			void DrawButtonIcon(Button btn, Color col)
			{
				// A new bitmap replaces the button image on each call. The button is refreshed so
				// the new colour shows at once.
				Bitmap bitmap = new Bitmap(16,16);
				Graphics graphics = Graphics.FromImage(bitmap);

				using(Brush brush = new SolidBrush(col))
				{
					graphics.FillRectangle(brush, 0,0, 15, 15); 
				}

				btn.Image = bitmap;
				btn.Refresh();
			}
			/// <summary>
			/// Picking a colour marks the form dirty straight away, and the click handler also tags
			/// the button.
			/// </summary>
			bool ChangeColor(ref Color col)
			{
				// The dialog opens on the colour passed in. Only an OK result changes col and the
				// dirty flag.
				ColorDialog cd = new ColorDialog();
				cd.Color = col;
				if(cd.ShowDialog() == DialogResult.OK)
				{
					col = cd.Color;
					this.m_Dirty=true;
					return true;
				}
				return false;
			}

			public bool Dirty
			{
				get{return m_Dirty;}
			}

			/// <summary>
			/// The width changes relative to the current size, so the form stays the right width
			/// only if each call follows a real change of Checked.
			/// </summary>
			private void checkBoxShowActivityCycle_CheckedChanged(object sender, EventArgs e)
			{
				if (this.checkBoxShowActivityCycle.Checked)
				{
					this.panelActivityCycle.Visible = true;
					this.ClientSize = new Size(this.ClientSize.Width + 5 + this.panelActivityCycle.Width, this.ClientSize.Height);
				}
				else
				{
					this.panelActivityCycle.Visible = false;
					this.ClientSize = new Size(this.ClientSize.Width - 5 - this.panelActivityCycle.Width, this.ClientSize.Height);
				}
			}

			private void buttonOK_Click(object sender, EventArgs e)
			{
				// This handler runs before the form closes with buttonOK's DialogResult of OK, so
				// it can cancel the close.
				string error="";
				if(!SaveData(out error))
				{
					MessageBox.Show(String.Format("Error in values:{0}.", error),"Section error",
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
					// A DialogResult of None overrides the OK button's result, so the form stays
					// open and the user can correct the values.
					this.DialogResult=DialogResult.None;
				}
			}

			private void buttonActivityProperties_Click(object sender, EventArgs e)
			{
							// The Properties button acts exactly like a double-click on the
							// selected activity.
							listBoxActivities_DoubleClick(sender, e);
			}

			/// <summary>
			/// Setting SelectedIndex while loading also runs this handler. The tag it sets is
			/// cleared by ResetTAG afterwards.
			/// </summary>
			private void comboBoxActivityCycle_SelectedIndexChanged(object sender, EventArgs e)
			{
				// The cast assumes a valid SelectedIndex. After the activity list is refreshed,
				// the combo is tagged and the form marked dirty.
				ActivityCycleInfo gac = (ActivityCycleInfo) comboBoxActivityCycle.Items[
					this.comboBoxActivityCycle.SelectedIndex];
				ShowActivityCycle(gac.Cycle);

				ControlValueChanged(sender, null);
			}

			/// <summary>
			/// The edited activity replaces the old one inside the selected cycle entry, matched by
			/// reference. Tagging the cycle combo afterwards makes SaveData store that cycle.
			/// </summary>
			private void listBoxActivities_DoubleClick(object sender, EventArgs e)
			{
				// With no activity selected, a double-click does nothing.
				if(listBoxActivities.SelectedIndex >= 0)
				{
					ActivityInfo gac = (ActivityInfo) listBoxActivities.Items[
						this.listBoxActivities.SelectedIndex];
					//activity dialog				
					ActivityPropertiesForm afrm =
						new ActivityPropertiesForm(null, null, gac.Activity, false,false);
					afrm.RoundedCorners = DataStorage.Instance.RoundedCorners;//copies setting to form
					// Activities of the current simulation type are shown with nothing extra.
					// Other activities are restricted to those without vehicles.
					if(gac.Activity.Type==DataStorage.Instance.Settings.SimulationType)
						afrm.ShowNothing=true;
					else
						afrm.OnlyWithoutVehicles=true;

					if(afrm.ShowDialog()==DialogResult.OK)
					{
						if(afrm.Dirty)
						{
							// The change goes into the cycle held by the selected combo entry, a
							// clone made in LoadLists, and not into the global definitions.
							// SaveData later clones that cycle into each section.
							ActivityCycleInfo gac1 = (ActivityCycleInfo) 
								this.comboBoxActivityCycle.Items[
								this.comboBoxActivityCycle.SelectedIndex];
							for(int i=0; i<gac1.Cycle.Count;i++)
							{
								if(gac1.Cycle[i]==gac.Activity)
								{
									gac1.Cycle[i] = afrm.ModifiedActivity;
									break;
								}
							}

							// The list item is updated too, so a second edit of the same activity
							// finds it in the cycle again by reference.
							gac.Activity = afrm.ModifiedActivity;

							ControlValueChanged(this.comboBoxActivityCycle, null );
						}
					}
				}
			}

			private void listBoxActivities_SelectedIndexChanged(object sender, EventArgs e)
			{
				// The Properties button is usable only while an activity is selected.
				if(listBoxActivities.SelectedIndex<0)
					this.buttonActivityProperties.Enabled = false;
				else
					this.buttonActivityProperties.Enabled = true;
			}
			
			/// <summary>
			/// A non-null Tag marks a control as edited by the user, and SaveData writes only
			/// tagged fields.
			/// </summary>
			private void ControlValueChanged(object sender, EventArgs e)
			{
				((Control) sender).Tag = 1;
				m_Dirty = true;
			}

			/// <summary>
			/// Yes saves and closes, unless saving fails. No closes without saving. Cancel sets
			/// DialogResult to None, which keeps the dialog open.
			/// </summary>
			private void buttonCancel_Click(object sender, System.EventArgs e)
			{
				// With no edits, nothing is asked, and the button's own DialogResult of Cancel
				// closes the form. Answering No also leaves that result in place, so the form
				// closes without saving.
				if(m_Dirty)
				{
					DialogResult result = MessageBox.Show(DataStorageResource.General_SaveDataQuery_Text, DataStorageResource.General_SaveDataQuery_Caption_Text, 
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					string error;

					switch(result)
					{
						case DialogResult.Yes:
							error = "";
							if(!SaveData(out error))
							{
								MessageBox.Show(String.Format("Error in values:{0}.", error), "Section error",
									MessageBoxButtons.OK, MessageBoxIcon.Hand);
								this.DialogResult = DialogResult.None;
							}
							break;
						case DialogResult.Cancel:
							this.DialogResult = DialogResult.None;
							break;
					}
				}
			}

			/// <summary>
			/// The picker always starts from the first section's stored colour, not from a colour
			/// picked earlier in this dialog.
			/// </summary>
			private void buttonColor_Click(object sender, EventArgs e)
			{
				float[] cols = ((SyvoLia.Baseclasses.SectionGraphics)SectionList[0].GetDrawingGraphics()).GetColour();
				Color col = PelviNor.ViewPanel.GetColour(cols);
				if(ChangeColor(ref col))
				{
					DrawButtonIcon((Button) sender, col);
					this.SectionColor = col;
					ControlValueChanged(sender, e);
				}
			}

			#region Windows Form Designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.buttonOK = new System.Windows.Forms.Button();
				this.buttonCancel = new System.Windows.Forms.Button();
				this.textBoxName = new System.Windows.Forms.TextBox();
				this.labelName = new System.Windows.Forms.Label();
				this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
				this.groupBoxActivityParameters = new System.Windows.Forms.GroupBox();
				this.labelDrillBit = new System.Windows.Forms.Label();
				this.comboBoxDrillBit = new System.Windows.Forms.ComboBox();
				this.textBoxRepeatPattern = new C1.Win.C1Input.C1NumericEdit();
				this.labelRepeatPattern = new System.Windows.Forms.Label();
				this.labelDrillPattern = new System.Windows.Forms.Label();
				this.comboBoxDrillPattern = new System.Windows.Forms.ComboBox();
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
				this.groupBoxActivityParameters.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.textBoxRepeatPattern)).BeginInit();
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
				this.groupBoxDevelopment.Controls.Add(this.groupBoxActivityParameters);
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
				// groupBoxActivityParameters
				// 
				this.groupBoxActivityParameters.Controls.Add(this.labelDrillBit);
				this.groupBoxActivityParameters.Controls.Add(this.comboBoxDrillBit);
				this.groupBoxActivityParameters.Controls.Add(this.textBoxRepeatPattern);
				this.groupBoxActivityParameters.Controls.Add(this.labelRepeatPattern);
				this.groupBoxActivityParameters.Controls.Add(this.labelDrillPattern);
				this.groupBoxActivityParameters.Controls.Add(this.comboBoxDrillPattern);
				this.groupBoxActivityParameters.Location = new System.Drawing.Point(8, 112);
				this.groupBoxActivityParameters.Name = "groupBoxActivityParameters";
				this.groupBoxActivityParameters.Size = new System.Drawing.Size(256, 104);
				this.groupBoxActivityParameters.TabIndex = 9;
				this.groupBoxActivityParameters.TabStop = false;
				this.groupBoxActivityParameters.Text = "Cable bolt parameters";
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
				this.comboBoxDrillBit.Location = new System.Drawing.Point(120, 72);
				this.comboBoxDrillBit.Name = "comboBoxDrillBit";
				this.comboBoxDrillBit.Size = new System.Drawing.Size(121, 21);
				this.comboBoxDrillBit.TabIndex = 2;
				this.comboBoxDrillBit.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
				// 
				// textBoxRepeatPattern
				// 
				this.textBoxRepeatPattern.Location = new System.Drawing.Point(160, 24);
				this.textBoxRepeatPattern.Name = "textBoxRepeatPattern";
				this.textBoxRepeatPattern.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
					new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
				this.textBoxRepeatPattern.Size = new System.Drawing.Size(80, 20);
				this.textBoxRepeatPattern.TabIndex = 0;
				this.textBoxRepeatPattern.Tag = null;
				this.textBoxRepeatPattern.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
				this.textBoxRepeatPattern.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
				this.textBoxRepeatPattern.TextChanged += new System.EventHandler(this.ControlValueChanged);
				// 
				// labelRepeatPattern
				// 
				this.labelRepeatPattern.Location = new System.Drawing.Point(8, 27);
				this.labelRepeatPattern.Name = "labelRepeatPattern";
				this.labelRepeatPattern.Size = new System.Drawing.Size(160, 16);
				this.labelRepeatPattern.TabIndex = 3;
				this.labelRepeatPattern.Text = "Repeat pattern every (m):";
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
				this.comboBoxDrillPattern.Location = new System.Drawing.Point(120, 48);
				this.comboBoxDrillPattern.Name = "comboBoxDrillPattern";
				this.comboBoxDrillPattern.Size = new System.Drawing.Size(121, 21);
				this.comboBoxDrillPattern.TabIndex = 1;
				this.comboBoxDrillPattern.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
				// 
				// textBoxMineArea
				// 
				this.textBoxMineArea.Location = new System.Drawing.Point(128, 21);
				this.textBoxMineArea.Name = "textBoxMineArea";
				this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
					new C1.Win.C1Input.ValueInterval(new decimal(new int[] {1, 0, 0, 0}), null, true, true)});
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
				// PropertySectionCableBolting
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
				this.Name = "PropertySectionCableBolting";
				this.Text = "Section properties";
				this.groupBoxDevelopment.ResumeLayout(false);
				this.groupBoxActivityParameters.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.textBoxRepeatPattern)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
				this.panelInfo.ResumeLayout(false);
				this.panelActivityCycle.ResumeLayout(false);
				this.ResumeLayout(false);

			}
			#endregion
		}
	}
}
