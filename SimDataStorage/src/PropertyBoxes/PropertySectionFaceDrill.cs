/*
 * A dialog that edits the shared properties of one or more mine sections at once: name, colour,
 * mine area, rock profile, activity cycle and drill parameters. The constructor fills the combo
 * boxes from the global DataStorage definitions and then loads the section values. Where sections
 * disagree, a field is flagged with ColorDifferent; otherwise it shows the common value. Change
 * tracking lives in each control's Tag: ControlValueChanged sets it, and loading clears it again.
 * SaveData writes back only tagged fields, and a failed save keeps the dialog open by resetting
 * DialogResult to None.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using SyvoLia; using PelviNor;

using ExtendedPanel;


using SimCore;



using PelviNor; 
using static SyvoLia.Baseclasses.Activity;

#pragma warning disable 1591
namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// This form provides the propoerties for a mine section.
	/// </summary>
	public class PropertySectionFaceDrill : System.Windows.Forms.Form
	{
		/// <summary>
		/// The sections being edited, set by LoadData and written by SaveData. LoadData, SaveData
		/// and buttonColor_Click all read index 0, so the array must hold at least one section.
		/// </summary>
		public GraphicSection[]		SectionList;
		/// <summary>
		/// Set by ControlValueChanged and ChangeColor, cleared at the end of LoadData. Read through
		/// Dirty and by buttonCancel_Click to decide whether to ask about saving.
		/// </summary>
		private bool				m_Dirty = false;

		private Label labelSmallDrillBit;
		private ComboBox comboBoxSmallDrillBit;
		private Label labelBigDrillbit;
		private ComboBox comboBoxBigDrillBit;
		/// <summary>
		/// Colour shown on buttonColor; written to the sections only when buttonColor.Tag has been
		/// set by a colour pick.
		/// </summary>
		private Color SectionColor;
		private Label label2;
		private ExtendedPanel.ExtendedPanel panelActivityCycle;
		private ExtendedPanel.ExtendedPanel panelInfo;
        private Button buttonColor;
        /// <summary>
        /// Background colour that LoadData gives a control when the sections hold different values
        /// for it.
        /// </summary>
        public Color ColorDifferent = Color.LightSkyBlue;
		/// <summary>
		/// Invoked by SaveData after a successful save, and only when Dirty is true.
		/// </summary>
		private DirtyDelegate DirtyCallback = null;
        private GroupBox groupBoxDrillParameters;
        private Label labelSmallHoles;
        private C1.Win.C1Input.C1NumericEdit textBoxSmallHoles;
        private Label labelBigHoles;
        private C1.Win.C1Input.C1NumericEdit textBoxBigHoles;
        private Label labelHoleLength;
        private C1.Win.C1Input.C1NumericEdit textBoxHoleLength;
        private Label labelArea;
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
		/// Creates the dialog for the given sections.
		/// </summary>
		public PropertySectionFaceDrill(GraphicSection[] gsList, DirtyDelegate dirtyCallback)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Init must run before the visibility toggle below, and the toggle before
			// LoadLists/LoadData. Calling the toggle with the box unchecked hides the activity
			// panel and shrinks ClientSize by its width plus 5, so the form opens in its narrow
			// layout.
			Init();
			DirtyCallback = dirtyCallback;
			// Passing null sender and args is enough here, because the handler reads only the
			// check box state.
			checkBoxShowActivityCycle_CheckedChanged(null, null);
            // Lists must be filled before LoadData, which selects items by matching IDs against
            // the combo box contents.
            LoadLists(gsList);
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

		#region My void

		void Init()
		{			
            // The hole length label is formatted with the configured small distance unit, matching
            // the unit conversions in LoadData and SaveData.
            labelBigHoles.Text = DataStorageResource.Label_BigHoles_Text;
            labelSmallHoles.Text = DataStorageResource.Label_SmallHoles_Text;
            labelHoleLength.Text = string.Format(DataStorageResource.Label_HoleLength_Text, DataStorage.Instance.Settings.SmallDistanceUnitString);

			this.BackColor				= DataStorage.Instance.BackgroundColor;

			panelActivityCycle.BackColor	= DataStorage.Instance.FrameBackgroundColor;
			panelInfo.BackColor				= DataStorage.Instance.FrameBackgroundColor;

			// The form keeps its default icon unless a shared dialog icon has been set.
			if(DataStorage.DialogIcon != null)
			{
				this.Icon = DataStorage.DialogIcon;
			}
		}

		/// <summary>
		/// Loads the information for the given section and activity into the dialog.
		/// </summary>
		/// <param name="sections">Array of sections</param>
		void LoadData(GraphicSection[] sections)
		{
			SectionList				= sections;
			// s1 stays null during the first pass, so every field takes the first section's value;
			// later sections are compared against the first one, not the previous one. Example:
			// names "A", "A", "B" give the text "A", and the third pass only turns the box
			// ColorDifferent.
			AdvancedGraphicSection s1 = null, s2;
            RockProfileInfo rinfo;
			SyvoLia.Baseclasses.ActivityCycle act;
			ActivityCycleInfo cinfo;
			MaterialInformation minfo;

			// The colour is always taken from the first section, even when the selection has
			// several colours.
			SectionColor = ViewPanel.GetColour(((SectionGraphics)sections[0].GetDrawingGraphics()).GetColour());

			// set the values for the dialog
			for (int j=0; j<sections.Length; j++)
			{
				// The cast requires every section to be an AdvancedGraphicSection; any other type
				// throws InvalidCastException here.
				s2 = (AdvancedGraphicSection)sections[j];
				if (j == 0) DrawButtonIcon(buttonColor, SectionColor);

				// different names
				if (s1 != null && s1.description != s2.description) textBoxName.BackColor = ColorDifferent;
				else textBoxName.Text = s2.description;
				// different areas
				if (s1 != null && s1.Area != s2.Area) textBoxMineArea.BackColor = ColorDifferent;
				else textBoxMineArea.Value = s2.Area;			
						
				// different rocktype
				if (s1 != null && s1.RockPropertyGUID != s2.RockPropertyGUID) comboBoxRockProfile.BackColor = ColorDifferent;
				else
				{
					// Returns null when the section's GUID matches no defined profile, which
					// selects the "none" entry.
					GraphicRockProfile rock = DataStorage.Instance.DefinedRockProfiles.FindProfile(s2.RockPropertyGUID);
					if (rock == null) comboBoxRockProfile.SelectedIndex = 0;
					else
					{
						rinfo = null;
						// Linear search matching the profile ID against the GUID held by each
						// RockProfileInfo item.
						for (int i=0;i<comboBoxRockProfile.Items.Count;i++)
						{
							rinfo = (RockProfileInfo)comboBoxRockProfile.Items[i];
							if (rinfo.GUID.Equals(rock.ID))
							{
								comboBoxRockProfile.SelectedIndex = i; break;
							}
						}
						// If the profile is unknown or filtered out of the list (for example salt
						// rock), the selection falls back to the leading "none" entry.
						if (comboBoxRockProfile.SelectedIndex < 0) comboBoxRockProfile.SelectedIndex = 0;
					}
				}

				// different activity cycle
				if (s1 != null && (s1.ActivityCycle == null || s2.ActivityCycle == null ? s1.ActivityCycle != s2.ActivityCycle : s1.ActivityCycle.ID != s2.ActivityCycle.ID)) comboBoxActivityCycle.BackColor = ColorDifferent;
				else
				{
                    // Two null cycles count as equal in the test above and one null as different;
                    // otherwise cycles are compared by ID.
                    act = s2.ActivityCycle;

					// Selecting index 0 or any other entry fires
					// comboBoxActivityCycle_SelectedIndexChanged, which also fills the activity
					// list box.
					if (act == null) comboBoxActivityCycle.SelectedIndex = 0;
					else
					{
						cinfo = null;
						for (int i=0;i<comboBoxActivityCycle.Items.Count;i++)
						{
							cinfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[i];
							// If no entry has this ID, the previous selection is left in place.
							if (cinfo.ActivityCycleID == act.ID)
							{
								comboBoxActivityCycle.SelectedIndex = i; break;
							}
						}			
					}
				}	
				
				// number of big holes
				textBoxBigHoles.Value = ((GraphicAdvancedDrillActivity)s2.DrillProperties).BigHoles;
				// number of small holes
				textBoxSmallHoles.Value = ((GraphicAdvancedDrillActivity)s2.DrillProperties).SmallHoles;
				// length of a hole
				textBoxHoleLength.Value = DataStorage.Instance.Settings.Convert2SmallDistanceFromMeters(((GraphicAdvancedDrillActivity)s2.DrillProperties).HoleLength);
				// small drill bit
				if (s1 != null && ((GraphicAdvancedDrillActivity)s1.DrillProperties).SmallDrillbitID != ((GraphicAdvancedDrillActivity)s2.DrillProperties).SmallDrillbitID) comboBoxSmallDrillBit.BackColor = ColorDifferent;
				else
				{
					int id = ((GraphicAdvancedDrillActivity)s2.DrillProperties).SmallDrillbitID;
					// A negative bit ID means no bit is assigned, and the combo box is left
					// without a selection.
					if (id >= 0) 
					{
						minfo = null;
						for (int i=0;i<comboBoxSmallDrillBit.Items.Count;i++)
						{
							minfo = (MaterialInformation)comboBoxSmallDrillBit.Items[i];
							if (minfo.ID == id)
							{
								comboBoxSmallDrillBit.SelectedIndex = i; break;
							}
						}
					}
				}
				// big drill bit
				if (s1 != null && ((GraphicAdvancedDrillActivity)s1.DrillProperties).BigDrillbitID != ((GraphicAdvancedDrillActivity)s2.DrillProperties).BigDrillbitID) comboBoxBigDrillBit.BackColor = ColorDifferent;
				else
				{
					// Same lookup as for the small bit, run against the big bit list, which
					// LoadLists fills with the same materials.
					int id = ((GraphicAdvancedDrillActivity)s2.DrillProperties).BigDrillbitID;
					if (id >= 0) 
					{
						minfo = null;
						for (int i=0;i<comboBoxBigDrillBit.Items.Count;i++)
						{
							minfo = (MaterialInformation)comboBoxBigDrillBit.Items[i];
							if (minfo.ID == id)
							{
								comboBoxBigDrillBit.SelectedIndex = i; break;
							}
						}
					}
				}

				// remember the first section for comparison
				if (j == 0) s1 = s2;
			}

			// Loading the values fires TextChanged and SelectedIndexChanged, which mark controls
			// through ControlValueChanged. Clearing every Tag and the dirty flag here means only
			// later user edits count as changes. Only leaf controls are reset, so container Tags
			// are left as they are.
			ResetTAG(this.Controls);
			m_Dirty		= false;
		}

		/// <summary>
		/// Only the first section is consulted, for its activity cycle; every list is cleared
		/// first, so the method can be rerun without duplicating entries.
		/// </summary>
		void LoadLists(GraphicSection[] sections)
	    {
			GraphicSection		s = sections[0];
			RockProfileInfo		rinfo = null;


			// Rock types
			comboBoxRockProfile.Items.Clear();
			// Index 0 is always a "none" entry. LoadData relies on this when it falls back to
			// SelectedIndex 0.
			rinfo = new RockProfileInfo(DataStorageResource.General_NoneWord_Text);
			comboBoxRockProfile.Items.Add(rinfo);
			
			// Standard rock profiles
			for (int i=0;i<DataStorage.Instance.DefinedRockProfiles.Count;i++)
			{
				// Salt profiles are never offered, so a section holding one shows "none" in
				// LoadData.
				if (DataStorage.Instance.DefinedRockProfiles[i].Rocktype != SyvoLia.Baseclasses.RockTypeEnum.Salt)
				{
					rinfo = new RockProfileInfo(DataStorage.Instance.DefinedRockProfiles[i]);
					comboBoxRockProfile.Items.Add(rinfo);
				}
			}

			// Activity cycles
			comboBoxActivityCycle.Items.Clear();
			// The "none" entry carries a null cycle; SaveData maps it to clearing the section's
			// activity cycle.
			comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(null,DataStorageResource.General_NoneWord_Text));
			if (DataStorage.Instance.DefinedActivityCycles != null)
			{
                // The result is only tested for null. When it is null, no defined cycles are
                // listed.
                ActivityList[] srcCycs = DataStorage.Instance.DefinedActivityCycles.FindCycle(SyvoLia.Baseclasses.ActivityTypeEnum.Drill, 1);

				for (int i=0; srcCycs!=null && i<DataStorage.Instance.DefinedActivityCycles.Count;i++)
				{
					// The section's own cycle is listed next to a clone of the global definition
					// suffixed "-Global", so a locally modified cycle and the global one can both
					// be chosen. Only the first section's cycle is treated this way.
					if (s.ActivityCycle != null && DataStorage.Instance.DefinedActivityCycles[i].ID == s.ActivityCycle.ID) 
					{
						comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(s.ActivityCycle, null));
						comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), string.Format("{0}-Global",DataStorage.Instance.DefinedActivityCycles[i].Name)));
					}
					else comboBoxActivityCycle.Items.Add(new ActivityCycleInfo(DataStorage.Instance.DefinedActivityCycles[i].Clone(-1), null));
				}
			}

			// Drill bits
			comboBoxSmallDrillBit.Items.Clear();
			comboBoxBigDrillBit.Items.Clear();
			// Neither bit list has a "none" entry. Both get a separate MaterialInformation wrapper
			// for each material, in the same order.
			if (DataStorage.Instance.DefinedMaterials != null)
			{
				GraphicMaterialInfo[] minfo = DataStorage.Instance.DefinedMaterials.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
				if (minfo != null)
				{
					for (int i=0;i<minfo.Length;i++)
					{
						comboBoxSmallDrillBit.Items.Add(new MaterialInformation(minfo[i]));
						comboBoxBigDrillBit.Items.Add(new MaterialInformation(minfo[i]));
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from scratch; a null list leaves it empty. Each ActivityInfo keeps the
		/// activity object that listBoxActivities_DoubleClick later matches by reference.
		/// </summary>
		void ShowActivityCycle(ActivityList list)
		{		
			Debug.Assert(listBoxActivities != null, "List box with activities is null");
			listBoxActivities.Items.Clear();
			if (list != null)
			{
				for (int i=0;i<list.Count;i++) listBoxActivities.Items.Add(new ActivityInfo(list[i]));
			}
		}

		/// <summary>
		/// Returns false with a message when the edited name fails CheckString or any write throws;
		/// otherwise returns true.
		/// </summary>
		bool SaveData(out string error)
		{
			error = "";
			// The clone is a shallow array copy used only for its length. The writes below go to
			// the sections themselves.
			AdvancedGraphicSection[] sections		= new AdvancedGraphicSection[SectionList.Length];
			SectionList.CopyTo(sections, 0);
			AdvancedGraphicSection sect		= (AdvancedGraphicSection)SectionList[0].Clone();
			RockProfileInfo rinfo = null;
			ActivityCycleInfo cinfo = null;
			MaterialInformation minfo;
			string name = null;

			// Check name & number of sections
			if (textBoxName.Tag != null)
			{
				// The name is validated only when the user edited it, so mixed names left
				// untouched are never checked.
				if (!CHelper.Instance.CheckString(textBoxName.Text))
				{
					error += "Section name is invalid!\n";
					return false;
				}
				name = textBoxName.Text;
			}
			try
			{
				for (int i=0;i<sections.Length; i++)
				{	
					// Each section is written twice. For the first section, pass 0 writes to a
					// throwaway clone, so any exception from a bad value is raised before the real
					// object is touched. Pass 1 then writes the real one. Later sections are
					// written twice in place.
					if (i == 0) sect = (AdvancedGraphicSection)SectionList[i].Clone();
					else sect = (AdvancedGraphicSection)SectionList[i];
					// Only fields whose control Tag was set by a user edit are written. Untouched
					// fields keep each section's own value, which preserves differences between
					// sections.
					for (int j=0;j<2;j++)
					{
						if (j == 1 && i == 0) sect = (AdvancedGraphicSection)SectionList[i];
						// description
						if (textBoxName.Tag != null) 
						{
							// With a new name, the first section gets the name as typed and the
							// others get name_index, for example "Drift_1", "Drift_2", so names
							// stay distinct.
							if (i == 0) sect.description = name;
							else sect.description = string.Format("{0}_{1}",name,i);
						}
						// color
						if (buttonColor.Tag != null) ((SectionGraphics)sect.GetDrawingGraphics()).SetColour(ViewPanel.GetColour(SectionColor));
						// Mine area
						if (textBoxMineArea.Tag != null) sect.Area = Convert.ToInt32(textBoxMineArea.Value);
						// small holes
						if (textBoxSmallHoles.Tag != null) ((GraphicAdvancedDrillActivity)sect.DrillProperties).SmallHoles = Convert.ToInt32(textBoxSmallHoles.Value);
						// big holes
						if (textBoxBigHoles.Tag != null) ((GraphicAdvancedDrillActivity)sect.DrillProperties).BigHoles = Convert.ToInt32(textBoxBigHoles.Value);
						// hole length
						if (textBoxHoleLength.Tag != null) ((GraphicAdvancedDrillActivity)sect.DrillProperties).HoleLength = DataStorage.Instance.Settings.Convert2MetersFromSmallDistance(Convert.ToInt32(textBoxHoleLength.Value));
						// Activity cycle and rock profile are written only to development
						// sections. The drill data is written to all sections.
						if (sect.DevelopmentSection)
						{
							// activity Cycle
							if (comboBoxActivityCycle.Tag != null)
							{
								// Index 0, the "none" entry, is a valid choice here; only a
								// missing selection leads to the exception below.
								if (comboBoxActivityCycle.SelectedIndex >= 0) cinfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
								// cinfo stays null only if no entry is selected. The exception is
								// turned into the error text by the catch below.
								if (cinfo == null) throw new Exception("Must have a valid activity cycle!");
								// Each section gets its own Clone(-1) of the selected cycle rather
								// than the object held by the combo box entry.
								if (cinfo.Cycle == null) sect.ActivityCycle = null;
								else sect.ActivityCycle	= cinfo.Cycle.Clone(-1) as SyvoLia.Baseclasses.ActivityCycle;
							}
							// rock profile
							if (comboBoxRockProfile.Tag != null)
							{
								rinfo = (RockProfileInfo)comboBoxRockProfile.Items[comboBoxRockProfile.SelectedIndex];
								if (rinfo == null) sect.RockPropertyGUID = Guid.Empty;
								else sect.RockPropertyGUID = rinfo.GUID;
							}							
						}
						// small drill bit
						if (comboBoxSmallDrillBit.Tag != null)
						{
							// Writes the selected material's ID; -1 matches the "no bit"
							// convention that LoadData tests with id >= 0.
							minfo = (MaterialInformation)comboBoxSmallDrillBit.Items[comboBoxSmallDrillBit.SelectedIndex];
							if (minfo == null) ((GraphicAdvancedDrillActivity)sect.DrillProperties).SmallDrillbitID = -1;
							else ((GraphicAdvancedDrillActivity)sect.DrillProperties).SmallDrillbitID = minfo.ID;
						}
						// big drill bit
						if (comboBoxBigDrillBit.Tag != null)
						{
							minfo = (MaterialInformation)comboBoxBigDrillBit.Items[comboBoxBigDrillBit.SelectedIndex];
							if (minfo == null) ((GraphicAdvancedDrillActivity)sect.DrillProperties).BigDrillbitID = -1;
							else ((GraphicAdvancedDrillActivity)sect.DrillProperties).BigDrillbitID = minfo.ID;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any exception message becomes the error text, for example "Must have a valid
				// activity cycle!". Sections before the one that failed keep the values already
				// written to them.
				error = e.Message;
				return false;
			}

			// The callback fires only when something was edited, after every section has been
			// written.
			if (Dirty && DirtyCallback != null) DirtyCallback();

			return true;
		}

		void ResetTAG(Control.ControlCollection ctr)
		{
			foreach(Control c in ctr)
			{
				// Recursion reaches nested leaves such as textBoxHoleLength, which sits three
				// levels down in groupBoxDrillParameters, groupBoxDevelopment and panelInfo.
				if (c.Controls.Count > 0) ResetTAG(c.Controls);
				else c.Tag = null;
			}
		}

		/// <summary>
		/// Draws a button with a small bitmap indicating the material color.
		/// </summary>
		/// <param name="btn">Button which to draw</param>
		/// <param name="col">color of material</param>
		private void DrawButtonIcon(Button btn, Color col)
		{
			// A new bitmap is created on each call and handed to the button as its Image.
			Bitmap bm = new Bitmap(16,16);
			Graphics g = Graphics.FromImage(bm);
			using (Brush b = new SolidBrush(col))
			{
				// Filling 15x15 on a 16x16 bitmap leaves a one-pixel unpainted edge on the right
				// and bottom.
				g.FillRectangle(b,0,0, 15,15);
			}

			btn.Image = bm;
			// Repaints at once so the new colour square shows without waiting for the next paint.
			btn.Refresh();
		}

		/// <summary>
		/// Returns true only when the user confirms the colour dialog with OK; in that case col
		/// holds the new colour and m_Dirty is set.
		/// </summary>
		private bool ChangeColor(ref Color col)
		{
			// change color
			ColorDialog colDlg = new ColorDialog();
			colDlg.Color = col;
			if (colDlg.ShowDialog() == DialogResult.OK) 
			{
				col = colDlg.Color;
				m_Dirty = true;
				return true;
			}
			return false;
		}

		#endregion
		#region public
		/// <summary>
		/// True after any user edit since LoadData finished, including a colour pick.
		/// </summary>
		public bool Dirty
		{
			get { return m_Dirty; }
		}

		#endregion
		#region events
		#endregion

		#region component Events
		private void checkBoxShowActivityCycle_CheckedChanged(object sender, EventArgs e)
		{
			// Each call changes the width by the panel width plus 5. Example: 538 wide unchecked
			// gives 538 - 5 - 216 = 317, and checking it again gives back 538.
			if (checkBoxShowActivityCycle.Checked)
			{
				panelActivityCycle.Visible = true;
				// The width changes by the panel width plus a 5-pixel gap. Showing and then hiding
				// the panel returns the form to its original width.
				ClientSize = new Size(ClientSize.Width + 5 + panelActivityCycle.Width, ClientSize.Height);
			}
			else
			{
				panelActivityCycle.Visible = false;
				ClientSize = new Size(ClientSize.Width - 5 - panelActivityCycle.Width, ClientSize.Height);
			}	
		}

		/// <summary>
		/// buttonOK has DialogResult OK from the designer, so the form closes after this handler
		/// unless it resets the result.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			string error = "";
			if (!SaveData(out error))
			{
				MessageBox.Show(string.Format("Error in values:{0}.",error), "Section error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Setting DialogResult to None keeps the dialog open after a failed save, so the
				// user can correct the values.
				this.DialogResult = DialogResult.None;
			}
		}

		private void buttonActivityProperties_Click(object sender, System.EventArgs e)
		{
			// Reuses the double-click handler. That handler ignores its sender and acts on the
			// list box's current selection.
			listBoxActivities_DoubleClick(sender,e);
		}

		/// <summary>
		/// Also fires while LoadData selects the stored cycle. The Tag set then is cleared by
		/// ResetTAG at the end of loading.
		/// </summary>
		private void comboBoxActivityCycle_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This assumes an entry is selected. The combo box is a drop-down list, and LoadData
			// selects an entry for it.
			ActivityCycleInfo info = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
			ShowActivityCycle(info.Cycle);
			ControlValueChanged(sender,null);
		}

		private void listBoxActivities_DoubleClick(object sender, System.EventArgs e)
		{
			if (listBoxActivities.SelectedIndex >= 0)
			{
				ActivityInfo info = (ActivityInfo)listBoxActivities.Items[listBoxActivities.SelectedIndex];
				// Create new propertiesform for activities
				ActivityPropertiesForm		dlg			= new ActivityPropertiesForm(null, null, info.Activity,false,false);
				dlg.RoundedCorners						= DataStorage.Instance.RoundedCorners;
				// Activities whose type matches the simulation type open with ShowNothing. All
				// others open limited to options without vehicles.
				if (info.Activity.Type == DataStorage.Instance.Settings.SimulationType) dlg.ShowNothing = true;
				else dlg.OnlyWithoutVehicles			= true;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// A confirmed dialog with no changes leaves the cycle and the dirty state as
					// they are.
					if (dlg.Dirty)
					{
						// modify activity
						ActivityCycleInfo selinfo = (ActivityCycleInfo)comboBoxActivityCycle.Items[comboBoxActivityCycle.SelectedIndex];
						// Replaces the first entry of the selected cycle that is the same object
						// as the edited activity; later entries are left alone.
						for (int i=0;i<selinfo.Cycle.Count;i++)
						{
							// The match is by reference, so the list entry must still hold the
							// exact object taken from the selected cycle.
							if (selinfo.Cycle[i] == info.Activity)	// found same activity
							{
								selinfo.Cycle[i] = dlg.ModifiedActivity;
								break;
							}
						}

						// modify the info
						info.Activity = dlg.ModifiedActivity;
						// The edit is stored in the cycle of the combo box entry, so the combo box
						// is flagged as changed, and SaveData then clones that modified cycle into
						// each section.
						ControlValueChanged(comboBoxActivityCycle,null);
					}
				}
			}
		}

		private void listBoxActivities_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The designer starts the button disabled, so it is usable only while an activity is
			// selected.
			if (listBoxActivities.SelectedIndex < 0) buttonActivityProperties.Enabled = false;
			else buttonActivityProperties.Enabled = true;
		}

		/// <summary>
		/// Any non-null Tag counts as edited, because SaveData tests only for null. The sender must
		/// be a Control, or the cast throws.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			((Control)sender).Tag	= 1;
			m_Dirty					= true;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Without edits, the handler returns at once and the form closes with the Cancel
			// result that the designer assigned to the button.
			if (m_Dirty)
			{
                DialogResult res = MessageBox.Show(DataStorageResource.General_SaveDataQuery_Text, DataStorageResource.General_SaveDataQuery_Caption_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				switch(res)
				{
					case DialogResult.Cancel:
						// Choosing Cancel in the prompt keeps the dialog open. Choosing No closes
						// it without saving.
						this.DialogResult = DialogResult.None;
						break;
					// Even after a successful save the dialog closes with DialogResult.Cancel, so
					// a caller learns of the save only through DirtyCallback.
					case DialogResult.Yes:
						// save data
						string error = "";
						if (!this.SaveData(out error))
						{
							MessageBox.Show(string.Format("Error in values:{0}.",error), "Section error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							this.DialogResult = DialogResult.None;
						}						
						break;
					default: 
						break;
				}
			}
		}
		private void buttonColor_Click(object sender, EventArgs e)
		{
			// The colour dialog starts from the first section's stored colour, not from the colour
			// already picked in this dialog.
			float[] colorData = ((SectionGraphics)SectionList[0].GetDrawingGraphics()).GetColour();
			Color icol = ViewPanel.GetColour(colorData);
			// Only a confirmed pick redraws the button, stores the colour and sets the button's
			// Tag, so SaveData writes the colour.
			if (ChangeColor(ref icol))
			{
				DrawButtonIcon((Button)sender,icol);
				SectionColor = icol;
				ControlValueChanged(sender, e);
			}
		}		
		#endregion
		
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
            this.groupBoxDrillParameters = new System.Windows.Forms.GroupBox();
            this.labelBigDrillbit = new System.Windows.Forms.Label();
            this.comboBoxBigDrillBit = new System.Windows.Forms.ComboBox();
            this.labelHoleLength = new System.Windows.Forms.Label();
            this.textBoxHoleLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelSmallDrillBit = new System.Windows.Forms.Label();
            this.comboBoxSmallDrillBit = new System.Windows.Forms.ComboBox();
            this.labelSmallHoles = new System.Windows.Forms.Label();
            this.textBoxSmallHoles = new C1.Win.C1Input.C1NumericEdit();
            this.labelBigHoles = new System.Windows.Forms.Label();
            this.textBoxBigHoles = new C1.Win.C1Input.C1NumericEdit();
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
            ((System.ComponentModel.ISupportInitialize)(this.textBoxHoleLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSmallHoles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBigHoles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).BeginInit();
            this.panelInfo.SuspendLayout();
            this.panelActivityCycle.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(64, 318);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(160, 318);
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
            this.groupBoxDevelopment.Size = new System.Drawing.Size(272, 248);
            this.groupBoxDevelopment.TabIndex = 4;
            this.groupBoxDevelopment.TabStop = false;
            this.groupBoxDevelopment.Text = "Development properties";
            // 
            // groupBoxDrillParameters
            // 
            this.groupBoxDrillParameters.Controls.Add(this.labelBigDrillbit);
            this.groupBoxDrillParameters.Controls.Add(this.comboBoxBigDrillBit);
            this.groupBoxDrillParameters.Controls.Add(this.labelHoleLength);
            this.groupBoxDrillParameters.Controls.Add(this.textBoxHoleLength);
            this.groupBoxDrillParameters.Controls.Add(this.labelSmallDrillBit);
            this.groupBoxDrillParameters.Controls.Add(this.comboBoxSmallDrillBit);
            this.groupBoxDrillParameters.Controls.Add(this.labelSmallHoles);
            this.groupBoxDrillParameters.Controls.Add(this.textBoxSmallHoles);
            this.groupBoxDrillParameters.Controls.Add(this.labelBigHoles);
            this.groupBoxDrillParameters.Controls.Add(this.textBoxBigHoles);
            this.groupBoxDrillParameters.Location = new System.Drawing.Point(8, 96);
            this.groupBoxDrillParameters.Name = "groupBoxDrillParameters";
            this.groupBoxDrillParameters.Size = new System.Drawing.Size(256, 144);
            this.groupBoxDrillParameters.TabIndex = 9;
            this.groupBoxDrillParameters.TabStop = false;
            this.groupBoxDrillParameters.Text = "Drill parameters";
            // 
            // labelBigDrillbit
            // 
            this.labelBigDrillbit.Location = new System.Drawing.Point(8, 91);
            this.labelBigDrillbit.Name = "labelBigDrillbit";
            this.labelBigDrillbit.Size = new System.Drawing.Size(80, 16);
            this.labelBigDrillbit.TabIndex = 17;
            this.labelBigDrillbit.Text = "Big drill bit:";
            // 
            // comboBoxBigDrillBit
            // 
            this.comboBoxBigDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBigDrillBit.Location = new System.Drawing.Point(120, 88);
            this.comboBoxBigDrillBit.Name = "comboBoxBigDrillBit";
            this.comboBoxBigDrillBit.Size = new System.Drawing.Size(121, 21);
            this.comboBoxBigDrillBit.TabIndex = 3;
            this.comboBoxBigDrillBit.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelHoleLength
            // 
            this.labelHoleLength.Location = new System.Drawing.Point(8, 116);
            this.labelHoleLength.Name = "labelHoleLength";
            this.labelHoleLength.Size = new System.Drawing.Size(80, 16);
            this.labelHoleLength.TabIndex = 15;
            this.labelHoleLength.Text = "Hole length (m):";
            // 
            // textBoxHoleLength
            // 
            this.textBoxHoleLength.Location = new System.Drawing.Point(120, 112);
            this.textBoxHoleLength.Name = "textBoxHoleLength";
            this.textBoxHoleLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                0,
                                0,
                                0,
                                0}), null, true, true)});
            this.textBoxHoleLength.Size = new System.Drawing.Size(80, 20);
            this.textBoxHoleLength.TabIndex = 4;
            this.textBoxHoleLength.Tag = null;
            this.textBoxHoleLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxHoleLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxHoleLength.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelSmallDrillBit
            // 
            this.labelSmallDrillBit.Location = new System.Drawing.Point(8, 67);
            this.labelSmallDrillBit.Name = "labelSmallDrillBit";
            this.labelSmallDrillBit.Size = new System.Drawing.Size(80, 16);
            this.labelSmallDrillBit.TabIndex = 13;
            this.labelSmallDrillBit.Text = "Small drill bit:";
            // 
            // comboBoxSmallDrillBit
            // 
            this.comboBoxSmallDrillBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSmallDrillBit.Location = new System.Drawing.Point(120, 64);
            this.comboBoxSmallDrillBit.Name = "comboBoxSmallDrillBit";
            this.comboBoxSmallDrillBit.Size = new System.Drawing.Size(121, 21);
            this.comboBoxSmallDrillBit.TabIndex = 2;
            this.comboBoxSmallDrillBit.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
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
            this.textBoxSmallHoles.Location = new System.Drawing.Point(120, 16);
            this.textBoxSmallHoles.Name = "textBoxSmallHoles";
            this.textBoxSmallHoles.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                1,
                                0,
                                0,
                                0}), null, true, true)});
            this.textBoxSmallHoles.Size = new System.Drawing.Size(80, 20);
            this.textBoxSmallHoles.TabIndex = 0;
            this.textBoxSmallHoles.Tag = null;
            this.textBoxSmallHoles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSmallHoles.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxSmallHoles.TextChanged += new System.EventHandler(this.ControlValueChanged);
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
            this.textBoxBigHoles.Location = new System.Drawing.Point(120, 40);
            this.textBoxBigHoles.Name = "textBoxBigHoles";
            this.textBoxBigHoles.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                0,
                                0,
                                0,
                                0}), null, true, true)});
            this.textBoxBigHoles.Size = new System.Drawing.Size(80, 20);
            this.textBoxBigHoles.TabIndex = 1;
            this.textBoxBigHoles.Tag = null;
            this.textBoxBigHoles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBigHoles.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.textBoxBigHoles.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.Location = new System.Drawing.Point(128, 21);
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                                1,
                                0,
                                0,
                                0}), null, true, true)});
            this.textBoxMineArea.Size = new System.Drawing.Size(80, 20);
            this.textBoxMineArea.TabIndex = 0;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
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
            this.buttonActivityProperties.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.buttonActivityProperties.Enabled = false;
            this.buttonActivityProperties.Location = new System.Drawing.Point(16, 264);
            this.buttonActivityProperties.Name = "buttonActivityProperties";
            this.buttonActivityProperties.TabIndex = 1;
            this.buttonActivityProperties.Text = "Properties";
            this.buttonActivityProperties.Click += new System.EventHandler(this.buttonActivityProperties_Click);
            // 
            // listBoxActivities
            // 
            this.listBoxActivities.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.listBoxActivities.Location = new System.Drawing.Point(16, 40);
            this.listBoxActivities.Name = "listBoxActivities";
            this.listBoxActivities.Size = new System.Drawing.Size(184, 199);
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
            // PropertySectionFaceDrill
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(538, 352);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.panelActivityCycle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PropertySectionFaceDrill";
            this.Text = "Section properties";
            this.groupBoxDevelopment.ResumeLayout(false);
            this.groupBoxDrillParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxHoleLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSmallHoles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxBigHoles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMineArea)).EndInit();
            this.panelInfo.ResumeLayout(false);
            this.panelActivityCycle.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
#pragma warning restore 1591
