/*
 * Shows a dialog that edits the bolting-related properties of one or more sections at once. The
 * constructor builds the controls and fills the rock profile, activity cycle, bolt type and drill
 * bit lists from DataStorage. It then loads the values from the sections, comparing each one with
 * the first and colouring fields that differ. Every edit event sets the control's Tag and the
 * dirty flag, and SaveData writes back only the tagged fields to all sections. OK saves and keeps
 * the dialog open on error, while Cancel asks whether to save when something has changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1Input;

using SyvoLia.Baseclasses;
using SimCore;
using PelviNor;
using static SyvoLia.Baseclasses.Activity;

namespace SimDataStorage.PropertyBoxes{
	/// <summary>
	/// Holds the sections in SectionList, which LoadData sets; SaveData writes the edited values
	/// into those same objects, except that the first section is first tried on a clone.
	/// </summary>
	public class PropertySectionBolting : System.Windows.Forms.Form{
		/// <summary>
		/// LoadData reads this colour, and LoadData runs inside the constructor, so changing the
		/// field afterwards does not recolour fields that are already marked.
		/// </summary>
		public Color ColorDifferent = System.Drawing.Color.LightSkyBlue;
		public GraphicSection[] SectionList;
		/// <summary>
		/// ControlValueChanged and ChangeColor set this flag, and the end of LoadData clears it;
		/// the Dirty property, SaveData's callback and the Cancel prompt all read it.
		/// </summary>
		bool m_Dirty = false;
        private Label label2;
	    private ExtendedPanel.ExtendedPanel panelActivityCycle;
		private ExtendedPanel.ExtendedPanel panelInfo;
		Button buttonColor;
		/// <summary>
		/// SaveData invokes this after a successful save, only when Dirty is true; it may be null.
		/// </summary>
		DirtyDelegate DirtyCallback;
        private GroupBox groupBoxBoltingParameters;
        private Label labelBoltsPerDistance;
        private C1.Win.C1Input.C1NumericEdit textBoxBoltsPerDistance;
        private Label labelBoltLength;
        private C1.Win.C1Input.C1NumericEdit textBoxBoltLength;
        private Label labelDrillBit;
        private ComboBox comboBoxDrillBit;
        private Label label1;
        private ComboBox comboBoxBolttype;
		/// <summary>
		/// Starts as the first section's colour and is replaced only when the colour dialog is
		/// confirmed; SaveData writes it to the sections only when buttonColor carries a Tag.
		/// </summary>
		Color SectionColor;
		Label labelArea;
		C1NumericEdit textBoxMineArea;
		Button buttonOK;
		Button buttonCancel;
		TextBox textBoxName;
		Label labelName;
		GroupBox groupBoxDevelopment;
		ComboBox comboBoxActivityCycle;
		Label labelActivityCycle;
		CheckBox checkBoxShowActivityCycle;
		ListBox listBoxActivities;
		Button buttonActivityProperties;
		ComboBox comboBoxRockProfile;
		Label labelRockProfile;
		private System.ComponentModel.Container components;

		/// <summary>
		/// gsList must hold at least one element, because LoadLists and LoadData index [0]; every
		/// element is cast to AdvancedGraphicSection.
		/// </summary>
		public PropertySectionBolting(GraphicSection[] gsList, DirtyDelegate dirtyCallback){
			// Init must follow InitializeComponent, because it changes the text and colours of the
			// controls created there.
			InitializeComponent();
			Init();
			
			this.DirtyCallback = dirtyCallback;
			// Called once with the box unchecked so the activity panel is hidden and the form
			// shrinks by the panel width plus 5 pixels.
			checkBoxShowActivityCycle_CheckedChanged(null,null);
			// The lists must be filled before LoadData, which selects items by index and ID.
			LoadLists(gsList);
			LoadData(gsList);
		}

		///<summary>
		/// Clean up any resources being used
		///</summary>
		protected override void Dispose(bool disposing){
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		void Init(){
            this.labelBoltsPerDistance.Text = "Bolts/meter:";
            // Overwrites the designer's fixed text, so the bolt length label shows the small
            // distance unit from the settings.
            this.labelBoltLength.Text = String.Format(DataStorageResource.Label_BoltLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelActivityCycle.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.panelInfo.BackColor = DataStorage.Instance.FrameBackgroundColor;

			if (DataStorage.DialogIcon != null) {
				this.Icon = DataStorage.DialogIcon;
			}
		} 

		void LoadData(GraphicSection[] sections){
			this.SectionList = sections;
			AdvancedGraphicSection last = null;
			AdvancedGraphicSection act = null;

			// The section stores its colour as a float array, which ViewPanel.GetColour turns into
			// a Color.
			SectionColor = ViewPanel.GetColour(((PelviNor.SectionGraphics)sections[0].GetDrawingGraphics()).GetColour()); 
			for(int i=0; i<sections.Length; i++){
				act = (AdvancedGraphicSection)sections[i];
				
				if(i == 0){
					// The colour button shows only the first section's colour; differing colours
					// are not highlighted.
					DrawButtonIcon(buttonColor, SectionColor);
				}

				// "last" stays the first section after the first pass, so every section is
				// compared with the first one, not with its neighbour. A differing value turns the
				// field blue and keeps the first section's value in it.
				if(last != null && last.description != act.description)
					textBoxName.BackColor = ColorDifferent;
				else
					textBoxName.Text = act.description;

				if(last != null && last.Area != act.Area)
					textBoxMineArea.BackColor = ColorDifferent;
				else
					textBoxMineArea.Value = act.Area;

				GraphicRockProfile profile;
				int in_i;
				// Rock profiles are compared by GUID with Equals.
				if(last != null && last.RockPropertyGUID.Equals(act.RockPropertyGUID) == false)
					comboBoxRockProfile.BackColor = ColorDifferent;
				else{
					profile = DataStorage.Instance.DefinedRockProfiles.FindProfile(act.RockPropertyGUID);
					if(profile == null){
						// Index 0 is the "none" entry that LoadLists adds first, so a GUID with no
						// defined profile shows as none.
						comboBoxRockProfile.SelectedIndex = 0;
					}
					else{
						RockProfileInfo rp = null;
						for(in_i=0; in_i<comboBoxRockProfile.Items.Count; in_i++){
							rp = (RockProfileInfo)comboBoxRockProfile.Items[in_i];
							if(rp.GUID.Equals(profile.GUID)){
								comboBoxRockProfile.SelectedIndex = in_i;
								break;
							}
						}
						// When the profile exists but is not listed, such as a coal profile that
						// LoadLists leaves out, the loop finds no match and the selection falls
						// back to "none".
						if(comboBoxRockProfile.SelectedIndex < 0) comboBoxRockProfile.SelectedIndex = 0;
					}
				}

				ActivityCycle cycle;
				// The comparison treats two null cycles as equal and a null cycle against a
				// non-null one as different; otherwise it compares the IDs.
				if(last != null && (last.ActivityCycle == null ? act.ActivityCycle != null : (act.ActivityCycle == null || last.ActivityCycle.ID != act.ActivityCycle.ID)))
					comboBoxActivityCycle.BackColor = ColorDifferent;
				else{
					cycle = act.ActivityCycle;
					if(cycle == null)
						comboBoxActivityCycle.SelectedIndex = 0;
					else{
						ActivityCycleInfo ci = null;
						for(in_i=0; in_i<comboBoxActivityCycle.Items.Count; in_i++){
							ci = (ActivityCycleInfo)comboBoxActivityCycle.Items[in_i];
							if(ci.ActivityCycleID == cycle.ID){
								// Setting SelectedIndex fires
								// comboBoxActivityCycle_SelectedIndexChanged, which fills
								// listBoxActivities with this cycle's activities and tags the
								// combo box until ResetTAG clears the tag.
								comboBoxActivityCycle.SelectedIndex = in_i;
								break;
							}
						}
					}
				}
				// Bolt length and bolts per metre are never compared, so they end up showing the
				// last section's values.
				this.textBoxBoltLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(act.BoltProperties.BoltLength);
				this.textBoxBoltsPerDistance.Value = act.BoltProperties.BoltsPerRound;
				
				// A bolt or drill bit ID below zero leaves the combo box with no selection.
				if(last != null && last.BoltProperties.BoltID != act.BoltProperties.BoltID)
					comboBoxBolttype.BackColor = ColorDifferent;
				else
				{
					// The ID is cast to int to compare it with MaterialInformation.ID; when no
					// listed material matches, the combo box keeps its previous selection or none.
					int bit = (int)act.BoltProperties.BoltID;
					if(bit >= 0){
						MaterialInformation mat = null;
						for(in_i=0; in_i<comboBoxBolttype.Items.Count; in_i++){
							mat = (MaterialInformation)comboBoxBolttype.Items[in_i];
							if(mat.ID == bit){
								comboBoxBolttype.SelectedIndex = in_i;
								break;
							}
						}
					}
				}
				
				if(last != null && last.BoltProperties.DrillbitID != act.BoltProperties.DrillbitID)
					comboBoxDrillBit.BackColor = ColorDifferent;
				else
				{
					int bit = (int)act.BoltProperties.DrillbitID;
					if(bit >= 0){
						MaterialInformation mat = null;
						for(in_i=0; in_i<comboBoxDrillBit.Items.Count; in_i++){
							mat = (MaterialInformation)comboBoxDrillBit.Items[in_i];
							if(mat.ID == bit){
								comboBoxDrillBit.SelectedIndex = in_i;
								break;
							}
						}
					}
				}
				
				// This must run after all comparisons; setting it earlier would make the first
				// section compare against itself.
				if(i == 0){
					last = act;
				}
			}
			//reset parameter tag changes
			ResetTAG(Controls);
			// The change events above also set the dirty flag, so it is cleared here too.
			m_Dirty = false;
		}
		/// <summary>
		/// Rebuilds all four lists, and only the first section's activity cycle is taken into
		/// account. The rock and cycle lists start with a "none" entry, while the bolt and drill
		/// bit lists have none, so an empty material list leaves those combo boxes empty.
		/// </summary>
		void LoadLists(GraphicSection[] sections){
			GraphicSection section = sections[0];  

            comboBoxRockProfile.Items.Clear();
            RockProfileInfo rpi;
            // Index 0 is always the "none" entry; LoadData falls back to it when the profile is
            // missing or not listed. Coal profiles are left out.
            rpi = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
            comboBoxRockProfile.Items.Add(rpi);
            for (int i = 0; i < DataStorage.Instance.DefinedRockProfiles.Count; i++)
            {
                if (DataStorage.Instance.DefinedRockProfiles[i].Rocktype != RockTypeEnum.Coal)
                {
                    rpi = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
                    this.comboBoxRockProfile.Items.Add(rpi);
                }
            }

			comboBoxActivityCycle.Items.Clear();					
			comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(null, DataStorageResource.General_NoneWord_Text));
			if(DataStorage.Instance.DefinedActivityCycles != null){
				// The FindCycle result serves only as a null check; the loop walks every defined
				// cycle, not just the returned ones.
				ActivityList[] cycles = DataStorage.Instance.DefinedActivityCycles.FindCycle(ActivityTypeEnum.Bolt, 1);
				for(int i=0; cycles != null && i<DataStorage.Instance.DefinedActivityCycles.Count; i++){
					// The section's own cycle is listed first and a fresh copy of the global cycle
					// is added after it with a "-Global" suffix, so the user can pick either the
					// section's edited copy or the global one. Only the first section's cycle gets
					// this pair.
					if(section.ActivityCycle != null && DataStorage.Instance.DefinedActivityCycles[i].ID == section.ActivityCycle.ID){
						comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(section.ActivityCycle.Clone(-1), null));
						// Clone(-1) gives the list its own copies so edits in the activity list do
						// not alter the defined cycles.
						comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), string.Format("{0}-Global",(DataStorage.Instance.DefinedActivityCycles[i].Name))));
						}
					else
						comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), null));
				}
			}

			comboBoxBolttype.Items.Clear();
			if(DataStorage.Instance.DefinedMaterials != null){
				// Only materials of type Bolt are listed, in the order FindMaterial returns them.
				GraphicMaterialInfo[] mat = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bolt);
				if(mat != null){
					for(int i=0; i<mat.Length; i++){
						comboBoxBolttype.Items.Add(new MaterialInformation(mat[i]));
					}
				}
			}

			comboBoxDrillBit.Items.Clear();
			if(DataStorage.Instance.DefinedMaterials != null){
				// Same as the bolt list, but with materials of type Bit.
				GraphicMaterialInfo[] mat = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
				if(mat != null){
					for(int i=0; i<mat.Length; i++){
						comboBoxDrillBit.Items.Add(new MaterialInformation(mat[i]));
					}
				}
			}
		}
		/// <summary>
		/// A null list leaves the list box empty, which is what the "none" cycle entry shows.
		/// </summary>
		public void ShowActivityCycle(ActivityList list){
			this.listBoxActivities.Items.Clear();
			
				if(list != null)
					for(int i=0; i<list.Count; i++){
						this.listBoxActivities.Items.Add(new ActivityInfo(list[i]));
					}
		}

		/// <summary>
		/// Returns false with a message in error when the name check fails or any exception is
		/// raised while writing; the dirty callback runs only on success.
		/// </summary>
		bool SaveData(out string error){
			error = "";
			// Only the array length is used from this copy; the loop below reads SectionList
			// directly.
			AdvancedGraphicSection[] sectionArray = new AdvancedGraphicSection[this.SectionList.Length];
			this.SectionList.CopyTo(sectionArray, 0);
			// This clone is replaced in the loop before it is used.
			AdvancedGraphicSection section = (AdvancedGraphicSection)this.SectionList[0].Clone();
			RockProfileInfo rockInfoProfile = null;
			ActivityCycleInfo actInfo = null;
			MaterialInformation materialInfo= null;			
			string desc = null;

			// A Tag that is not null marks a control the user changed; only such fields are
			// written, so values that differ between sections stay as they were.
			if(textBoxName.Tag != null)
			{
				// The name is validated only when it was edited; on failure the method returns
				// before any section is written.
				if(!CHelper.Instance.CheckString(textBoxName.Text))
				{
					error += "Section name is invalid!\n";
					return false;
				}
				else
				desc = textBoxName.Text;
			}
			

			try{
				for(int i=0; i<sectionArray.Length; i++){
					if(i==0)
						section = (AdvancedGraphicSection)(this.SectionList[i].Clone());
					else
						section = (AdvancedGraphicSection)this.SectionList[i];
					// For the first section, pass j = 0 writes into a clone and pass j = 1 into
					// the real section. Any exception, such as the missing activity cycle, is
					// therefore raised on the clone before the first section is touched. Later
					// sections are written twice in place.
					for(int j=0; j<2; j++){							
						if(j == 1 && i == 0) section = (AdvancedGraphicSection)this.SectionList[i];
						if(textBoxName.Tag != null)
						{
							// With several sections, each after the first gets an index suffix to
							// keep names apart, e.g. "Drift" becomes "Drift_1", "Drift_2".
							if(i == 0)
								section.description = desc;                                                                
							else
								section.description = String.Format("{0}_{1}", desc, i);
						}
						if(this.buttonColor.Tag != null)
							((SectionGraphics)section.GetDrawingGraphics()).SetColour(ViewPanel.GetColour(SectionColor));

						if(this.textBoxMineArea.Tag != null)
							section.Area = Convert.ToInt32(this.textBoxMineArea.Value);

						if(this.textBoxBoltLength.Tag != null)
							section.BoltProperties.BoltLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToDouble(this.textBoxBoltLength.Value));

						if(this.textBoxBoltsPerDistance.Tag != null)
							section.BoltProperties.BoltsPerRound = Convert.ToInt32(this.textBoxBoltsPerDistance.Value);

						// Activity cycle and rock profile are written only for development
						// sections; other sections keep their values.
						if(section.DevelopmentSection){
							if(comboBoxActivityCycle.Tag != null){
								if(comboBoxActivityCycle.SelectedIndex >= 0)
									actInfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
								// actInfo holds its value across loop passes, so it is null only
								// when nothing has been selected yet.
								if(actInfo == null){
										throw new Exception("Must have a valid activity cycle!");
								}
								else{							
									if(actInfo.Cycle == null)
										section.ActivityCycle = null;
									else
										section.ActivityCycle = actInfo.Cycle.Clone(-1);
								}
							}

							if(comboBoxRockProfile.Tag != null){
								// A SelectedIndex of -1 makes the indexer throw, and the catch
								// below turns that into the error message.
								rockInfoProfile = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
								if(rockInfoProfile == null)
								{
									section.RockPropertyGUID = System.Guid.Empty;
								}
								else
									section.RockPropertyGUID = rockInfoProfile.GUID;
							}
						}

						if(comboBoxBolttype.Tag != null){
							// As with the rock profile, an empty bolt list or no selection throws
							// here and is reported through the error text.
							materialInfo = (MaterialInformation)comboBoxBolttype.Items[comboBoxBolttype.SelectedIndex];
							if(materialInfo == null){
								section.BoltProperties.BoltID = -1;
							}
							else{
								section.BoltProperties.BoltID = materialInfo.ID;
							}
						}							
							
						if(comboBoxDrillBit.Tag != null){
							// The drill bit follows the same rule as the bolt type.
							materialInfo = (MaterialInformation)comboBoxDrillBit.Items[comboBoxDrillBit.SelectedIndex];
							if(materialInfo == null){
								section.BoltProperties.DrillbitID = -1;
							}
							else{
								section.BoltProperties.DrillbitID = materialInfo.ID;
							}
						}							
					}
				}
			}
			catch(System.Exception e){
				// The exception message becomes the error text; sections after the first that were
				// already written in earlier passes keep their new values.
				error = e.Message; 
				return false;
			}	

			// The callback is skipped when nothing was changed, for example when OK is pressed
			// straight away.
			if(Dirty && DirtyCallback != null){
				DirtyCallback.Invoke();					
			}
	
			return true;
		}
		/// <summary>
		/// Only leaf controls are reset; containers such as group boxes and panels keep their Tag.
		/// </summary>
		void ResetTAG(Control.ControlCollection ctr){
			// A control with children is descended into, so nested group boxes and panels are
			// reached at any depth.
			foreach(Control myCtrl in ctr){
				if(myCtrl.Controls.Count > 0)
					ResetTAG(myCtrl.Controls);
				else
					myCtrl.Tag = null;
			}
		}

		/// <summary>
		/// Draws a 16 by 16 bitmap and fills a 15 by 15 square from the top-left corner, so the
		/// last pixel column and row stay transparent.
		/// </summary>
		void DrawButtonIcon(Button btn, System.Drawing.Color col){
			Bitmap bmp = new Bitmap(16,16);
			System.Drawing.Graphics gPicture = System.Drawing.Graphics.FromImage(bmp);
			using(Brush b = new SolidBrush(col)){
				gPicture.FillRectangle(b, 0, 0, 15, 15);
			}
			btn.Image = bmp;
			btn.Refresh();
		}

		/// <summary>
		/// Returns false and leaves the colour unchanged when the colour dialog is not confirmed
		/// with OK.
		/// </summary>
		bool ChangeColor(ref System.Drawing.Color col){
			// The dialog opens on the passed colour, so Cancel leaves col exactly as it came in.
			ColorDialog colDlg = new ColorDialog();
			colDlg.Color = col;
			if(colDlg.ShowDialog() == DialogResult.OK){
				col = colDlg.Color;
				m_Dirty = true;
				return true;
			}
			return false;
		}
		public bool Dirty{
			get { return this.m_Dirty; }
		}
		/// <summary>
		/// The form is resized so the activity panel is added to or removed from the right side,
		/// with a 5 pixel gap.
		/// </summary>
		private void checkBoxShowActivityCycle_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBoxShowActivityCycle.Checked){
				this.panelActivityCycle.Visible = true;
				// With the 216 pixel panel, hiding it in the constructor shrinks the designer
				// width of 538 to 317, and showing it returns the width to 538.
				this.ClientSize = new Size(this.ClientSize.Width+5+this.panelActivityCycle.Width,this.ClientSize.Height);
			}
			else{
				this.panelActivityCycle.Visible = false;
				this.ClientSize = new Size(this.ClientSize.Width-5-this.panelActivityCycle.Width,this.ClientSize.Height);
			}
		}

		/// <summary>
		/// buttonOK has DialogResult OK, so the form closes after this handler unless the result is
		/// reset.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string error = "";
			if(!SaveData(out error)){
				MessageBox.Show(String.Format("Error in values:{0}.",error), "Section error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Setting DialogResult to None keeps the dialog open after the OK button's own
				// DialogResult would close it.
				this.DialogResult = DialogResult.None;
			}
		}

		private void buttonActivityProperties_Click(object sender, System.EventArgs e)
		{
			this.listBoxActivities_DoubleClick(sender, e);
		}

		private void comboBoxActivityCycle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Every selection change, including those made during LoadData, refreshes the activity
			// list and tags the combo box.
			ActivityCycleInfo aci = (ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex];
			ShowActivityCycle(aci.Cycle);
			
			this.ControlValueChanged(sender, null);							
		}

		private void listBoxActivities_DoubleClick(object sender, System.EventArgs e)
		{
			// Nothing happens without a selection; the Properties button forwards here and is
			// enabled only while an item is selected.
			if(this.listBoxActivities.SelectedIndex >= 0){
				ActivityInfo ai = ((ActivityInfo)this.listBoxActivities.Items[this.listBoxActivities.SelectedIndex]);
				// The dialog edits the selected activity, and its result is read back from
				// ModifiedActivity.
				ActivityPropertiesForm dlg = new ActivityPropertiesForm(null, null, ai.Activity, false, false);
				dlg.RoundedCorners = DataStorage.Instance.RoundedCorners;
				if(ai.Activity.Type == DataStorage.Instance.Settings.SimulationType)
					dlg.ShowNothing = true;
				else
					dlg.OnlyWithoutVehicles = true;//block all podible activities for vehicles simulation
				if(dlg.ShowDialog() == DialogResult.OK && dlg.Dirty)
				{
					// The edited activity replaces the instance in the selected cycle itself; this
					// cycle is the one SaveData clones into the sections.
					ActivityCycle acy = ((ActivityCycleInfo)this.comboBoxActivityCycle.Items[this.comboBoxActivityCycle.SelectedIndex]).Cycle;
					for(int i=0; i<acy.Count; i++){
						if(acy[i] == ai.Activity){
							acy[i] = dlg.ModifiedActivity;
							break;
						}
					}
					// The list item is pointed at the new instance too, so a second edit finds it
					// in the cycle by reference.
					ai.Activity = dlg.ModifiedActivity;
					// The activity cycle combo box is marked as changed so SaveData writes the
					// edited cycle.
					this.ControlValueChanged(this.comboBoxActivityCycle, null);
				}
			}			
		}

		private void listBoxActivities_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.listBoxActivities.SelectedIndex < 0){
				this.buttonActivityProperties.Enabled = false;
			}
			else{
				this.buttonActivityProperties.Enabled = true;
			}
		}

		private void ControlValueChanged(object sender, System.EventArgs e)
		{
			// NOTE: Only changed controls will act in Save Method
			((Control)sender).Tag = 1;
			this.m_Dirty = true;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Yes saves and closes unless saving fails. No closes without saving. Cancel keeps the
			// dialog open.
			if(this.m_Dirty){
				DialogResult res = MessageBox.Show(DataStorageResource.General_SaveDataQuery_Text, DataStorageResource.General_SaveDataQuery_Caption_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch(res){
					case DialogResult.Yes:
						{
							string error = "";
							if(!SaveData(out error)){
								MessageBox.Show(String.Format("Error in values:{0}.",error), "Section error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								this.DialogResult = DialogResult.None;
							}
						}
						break;
					case DialogResult.Cancel:
						this.DialogResult = DialogResult.None;
						break;
				}	
			}
		}

		private void buttonColor_Click(object sender, System.EventArgs e)
		{
			// The starting colour is read from the first section, not from SectionColor, so a
			// colour picked earlier in this dialog is not the dialog's starting colour.
			float[] col = ((SectionGraphics)SectionList[0].GetDrawingGraphics()).GetColour();
			Color c = ViewPanel.GetColour(col);
			if(this.ChangeColor(ref c)){
				this.DrawButtonIcon((Button)sender, c);
				// SectionColor changes only when the colour dialog returns OK, so the Tag and
				// dirty flag stay unset when the user backs out.
				this.SectionColor = c;
				this.ControlValueChanged(sender, e);
			}
		}

		/// <summary>
		/// Builds the layout. The name, area, bolt and material controls report edits through
		/// ControlValueChanged, while the activity cycle combo box goes through its own handler.
		/// The numeric fields accept at least 1 for the area and bolts per metre and at least 0 for
		/// the bolt length. The 538 pixel width includes the activity panel at x 312, which the
		/// constructor hides.
		/// </summary>
		private void InitializeComponent(){
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.groupBoxDevelopment = new System.Windows.Forms.GroupBox();
            this.groupBoxBoltingParameters = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDrillBit = new System.Windows.Forms.Label();
            this.comboBoxDrillBit = new System.Windows.Forms.ComboBox();
            this.comboBoxBolttype = new System.Windows.Forms.ComboBox();
            this.labelBoltsPerDistance = new System.Windows.Forms.Label();
            this.textBoxBoltsPerDistance = new C1.Win.C1Input.C1NumericEdit();
            this.labelBoltLength = new System.Windows.Forms.Label();
            this.textBoxBoltLength = new C1.Win.C1Input.C1NumericEdit();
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
            this.groupBoxBoltingParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoltsPerDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoltLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            this.panelInfo.SuspendLayout();
            this.panelActivityCycle.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(64, 326);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(160, 326);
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
            this.groupBoxDevelopment.Controls.Add(this.groupBoxBoltingParameters);
            this.groupBoxDevelopment.Controls.Add(this.textBoxMineArea);
            this.groupBoxDevelopment.Controls.Add(this.checkBoxShowActivityCycle);
            this.groupBoxDevelopment.Controls.Add(this.comboBoxActivityCycle);
            this.groupBoxDevelopment.Controls.Add(this.labelActivityCycle);
            this.groupBoxDevelopment.Controls.Add(this.comboBoxRockProfile);
            this.groupBoxDevelopment.Controls.Add(this.labelRockProfile);
            this.groupBoxDevelopment.Controls.Add(this.labelArea);
            this.groupBoxDevelopment.Location = new System.Drawing.Point(16, 48);
            this.groupBoxDevelopment.Name = "groupBoxDevelopment";
            this.groupBoxDevelopment.Size = new System.Drawing.Size(272, 248);
            this.groupBoxDevelopment.TabIndex = 4;
            this.groupBoxDevelopment.TabStop = false;
            this.groupBoxDevelopment.Text = "Development properties";
            // 
            // groupBoxBoltingParameters
            // 
            this.groupBoxBoltingParameters.Controls.Add(this.comboBoxBolttype);
            this.groupBoxBoltingParameters.Controls.Add(this.label1);
            this.groupBoxBoltingParameters.Controls.Add(this.labelDrillBit);
            this.groupBoxBoltingParameters.Controls.Add(this.comboBoxDrillBit);
            this.groupBoxBoltingParameters.Controls.Add(this.labelBoltsPerDistance);
            this.groupBoxBoltingParameters.Controls.Add(this.textBoxBoltsPerDistance);
            this.groupBoxBoltingParameters.Controls.Add(this.labelBoltLength);
            this.groupBoxBoltingParameters.Controls.Add(this.textBoxBoltLength);
            this.groupBoxBoltingParameters.Location = new System.Drawing.Point(8, 112);
            this.groupBoxBoltingParameters.Name = "groupBoxBoltingParameters";
            this.groupBoxBoltingParameters.Size = new System.Drawing.Size(256, 128);
            this.groupBoxBoltingParameters.TabIndex = 9;
            this.groupBoxBoltingParameters.TabStop = false;
            this.groupBoxBoltingParameters.Text = "Bolting parameters";
            // 
            // comboBoxBolttype
            // 
            this.comboBoxBolttype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBolttype.Location = new System.Drawing.Point(120, 72);
            this.comboBoxBolttype.Name = "comboBoxBolttype";
            this.comboBoxBolttype.Size = new System.Drawing.Size(121, 21);
            this.comboBoxBolttype.TabIndex = 2;
            this.comboBoxBolttype.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 13;
            this.label1.Text = "Bolt type:";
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
            this.comboBoxDrillBit.Location = new System.Drawing.Point(120, 96);
            this.comboBoxDrillBit.Name = "comboBoxDrillBit";
            this.comboBoxDrillBit.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDrillBit.TabIndex = 3;
            this.comboBoxDrillBit.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelBoltsPerDistance
            // 
            this.labelBoltsPerDistance.Location = new System.Drawing.Point(8, 29);
            this.labelBoltsPerDistance.Name = "labelBoltsPerDistance";
            this.labelBoltsPerDistance.Size = new System.Drawing.Size(88, 16);
            this.labelBoltsPerDistance.TabIndex = 3;
            this.labelBoltsPerDistance.Text = "Bolts / meter:";
            // 
            // textBoxBoltsPerDistance
            // 
            this.textBoxBoltsPerDistance.Location = new System.Drawing.Point(120, 24);
            this.textBoxBoltsPerDistance.Name = "textBoxBoltsPerDistance";
            this.textBoxBoltsPerDistance.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                                   new C1.Win.C1Input.ValueInterval(1m, null, true, true)});
            this.textBoxBoltsPerDistance.Size = new System.Drawing.Size(80, 20);
            this.textBoxBoltsPerDistance.TabIndex = 0;
            this.textBoxBoltsPerDistance.Tag = null;
            this.textBoxBoltsPerDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBoltsPerDistance.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxBoltsPerDistance.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelBoltLength
            // 
            this.labelBoltLength.Location = new System.Drawing.Point(8, 53);
            this.labelBoltLength.Name = "labelBoltLength";
            this.labelBoltLength.Size = new System.Drawing.Size(88, 16);
            this.labelBoltLength.TabIndex = 3;
            this.labelBoltLength.Text = "Bolt length (m):";
            // 
            // textBoxBoltLength
            // 
            this.textBoxBoltLength.Location = new System.Drawing.Point(120, 48);
            this.textBoxBoltLength.Name = "textBoxBoltLength";
            this.textBoxBoltLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                            new C1.Win.C1Input.ValueInterval(0m, null, true, true)});
            this.textBoxBoltLength.Size = new System.Drawing.Size(80, 20);
            this.textBoxBoltLength.TabIndex = 1;
            this.textBoxBoltLength.Tag = null;
            this.textBoxBoltLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBoltLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.UpDown;
            this.textBoxBoltLength.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.Location = new System.Drawing.Point(128, 21);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                                                                                                          new C1.Win.C1Input.ValueInterval(1m, null, true, true)});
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
            this.buttonActivityProperties.Location = new System.Drawing.Point(16, 264);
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
            this.listBoxActivities.Size = new System.Drawing.Size(184, 212);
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
            this.panelInfo.CornerStyle = ExtendedPanel.CornerStyle.Rectangle;
            this.panelInfo.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelInfo.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelInfo.Location = new System.Drawing.Point(8, 8);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.ShowCaption = false;
            this.panelInfo.Size = new System.Drawing.Size(296, 304);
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
            this.panelActivityCycle.CornerStyle = ExtendedPanel.CornerStyle.Rectangle;
            this.panelActivityCycle.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelActivityCycle.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelActivityCycle.Location = new System.Drawing.Point(312, 8);
            this.panelActivityCycle.Name = "panelActivityCycle";
            this.panelActivityCycle.ShowCaption = false;
            this.panelActivityCycle.Size = new System.Drawing.Size(216, 304);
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
            // PropertySectionBolting
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(538, 360);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panelActivityCycle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PropertySectionBolting";
            this.Text = "Section properties";
            this.groupBoxDevelopment.ResumeLayout(false);
            this.groupBoxBoltingParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoltsPerDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBoltLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            this.panelInfo.ResumeLayout(false);
            this.panelActivityCycle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
	}
}
