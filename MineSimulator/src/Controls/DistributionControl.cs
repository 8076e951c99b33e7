/*
 * A WinForms control that edits either a whole distribution list, shown as an activity time table,
 * or one distribution, shown as a grid plus a type combo box, and that can also act as a C1 grid
 * embedded editor. LoadData stores the data and calls PrintData, which fills the grid only after
 * the Load event has set ControlLoaded. While filling, EnableEvents is false, so grid edits made
 * by the fill do not set Dirty. Later grid edits and type changes set Dirty, and SaveData verifies
 * the grid and writes it back through GridUtil only when Dirty is set. Every branch checks
 * TheDistributionList before theDistribution, so list mode wins whenever a list is set.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1FlexGrid;
using SyvoLia.Baseclasses;
using DistributionInfo = SyvoLia.Baseclasses.DistributionInfo;
using RowColEventArgs = C1.Win.C1FlexGrid.RowColEventArgs;

#endregion

namespace MineSimulator.Controls
{
	public partial class DistributionControl : UserControl, IC1EmbeddedEditor
	{
		private double PresentationFactor = 1.0;

		/// <summary>
		/// Set by grid cell changes while EnableEvents is true and by type changes in the combo
		/// box; it is never reset in this class, so SaveData repeats the save on each later call.
		/// </summary>
		public bool Dirty;
		public DistributionInfoList TheDistributionList;
		private DistributionInfo theDistribution;

		/// <summary>
		/// Scale handed to GridUtil when tables are built and saved; LoadData replaces this default
		/// of 60.
		/// </summary>
		public double Factor = 60.0;
        
		private string rowFormat;
		private string rowTitle;

		/// <summary>
		/// Stays false until the first PrintData finishes, so cell changes before then do not mark
		/// the control dirty.
		/// </summary>
		private bool EnableEvents;
		protected ModelDataHolder ModelData;
		/// <summary>
		/// PrintData returns at once until this is true, so LoadData calls made before the control
		/// loads only store data and the Load handler draws it.
		/// </summary>
		private bool ControlLoaded;

		private IWindowsFormsEditorService EditorService;


		#region Constructors

		/// <summary>
		/// ModelData stays null here until LoadData or C1EditorInitialize supplies it.
		/// </summary>
		public DistributionControl()
		{
			InitializeComponent();
            FillDistributionTypes();
		}

		public DistributionControl(ModelDataHolder modelData, double presentationFactor)
		{
			InitializeComponent();
            
			ModelData = modelData;
            PresentationFactor = presentationFactor; 
            FillDistributionTypes();
		}


		public DistributionControl(DistributionInfo di, ModelDataHolder modelData,
		    IWindowsFormsEditorService editorService)
		{
			InitializeComponent();

			EditorService = editorService;
			ModelData = modelData;
			theDistribution = di;
			FillDistributionTypes();
		}

		#endregion

		/// <summary>
		/// List mode. A null list is replaced by a fractional list of constant type that only this
		/// control holds; values itself is not assigned here.
		/// </summary>
		public void LoadData(ref DistributionInfoList values,
			ModelDataHolder modelData, double factor)
		{
			ModelData = modelData;
			Factor = factor;
			TheDistributionList = values;

			if (TheDistributionList == null)
			{
				TheDistributionList = new DistributionInfoList(ValueBasisEnum.Fractional, false);
				TheDistributionList.DistributionType = DistributionInfo.DistributionEnum.Constant;
			}

			PrintData();
		}

		/// <summary>
		/// Single-distribution mode; a null value becomes a copy of
		/// GridFillInfo.DefaultDistribution. A list set by an earlier call is not cleared, and it
		/// still takes precedence.
		/// </summary>
		public void LoadData(DistributionInfo value, ModelDataHolder modelData,
			double factor, string rowTitle, string rowFormat)
		{
			ModelData = modelData;
			Factor = factor;
			theDistribution = value;
			this.rowTitle = rowTitle;
			this.rowFormat = rowFormat;

			if (theDistribution == null)
			{
				theDistribution =
					new DistributionInfo(GridFillInfo.DefaultDistribution);
			}
            
			theDistribution.PresentationFactor = factor;

			PrintData();
		}

		/// <summary>
		/// Returns true when no check failed; when Dirty is false nothing is checked and the result
		/// is always true.
		/// </summary>
		public bool SaveData(out string error)
		{
			error = "";

			if (Dirty)
			{
				if (TheDistributionList != null)
				{
					if (GridUtil.VerifyActivityTable(netFlexGridTime,
					    TheDistributionList.UseFaceProfiles, out error))
					{
						GridUtil.SaveActivityTable(ModelData.Settings, netFlexGridTime,
							Activity.ActivityTimeTypeEnum.TotalActivityTime, Factor, null);

						// An emptied list is dropped, so afterwards the control falls back to
						// theDistribution in every branch.
						if (TheDistributionList.Count == 0)
							TheDistributionList = null;
					}
				}
				else // theDistribution
				{
					if (theDistribution != null)
					{
						if (GridUtil.VerifyGridForSingleDistribution(netFlexGridTime,
							false, out error))
						{
							GridUtil.SaveGrid(netFlexGridTime, null);
						}
					}
				}
			}

			if (error == "")
				return true;

			return false;
		}

		public bool Verify(bool allowZeroValue, out string error)
		{
			error = "";

			if (TheDistributionList != null)
			{
				return GridUtil.VerifyActivityTable(netFlexGridTime,
				    TheDistributionList.UseFaceProfiles, out error);
			}
			// With neither a list nor a single distribution there is nothing to check, so this
			// returns true.
			if ((theDistribution == null) || GridUtil.VerifyGridForSingleDistribution(netFlexGridTime,
			                                     false, out error))

				return true;

			return false;
		}

		/// <summary>
		/// User-defined entries go after the built-in types and keep their ID, which
		/// SelectDistributionType matches on; a null or empty list adds nothing.
		/// </summary>
		public void AddUserDefinedDistributions(List<IUserDefinedDistribution> distributions)
		{
			if ((distributions != null) && (distributions.Count > 0))
			{
				for (var loop = 0; loop < distributions.Count; loop++)
					comboBoxDistributionType.Items.Add(new DistributionInfoForPresentation(distributions[loop].ID, distributions[loop].Name));
			}
		}

		// The public property.
		public DistributionInfo TheDistribution
		{
			get
			{
				// An empty distribution reads as null, the same as no distribution.
				if ((theDistribution == null) || (theDistribution.IsEmpty))
					return null;
				return theDistribution;
			}
		}

		public string Title
		{
			get { return labelTitle.Text; }
			// Places the combo box right after the label and stretches it to the control width
			// less 3 pixels, so a longer title narrows the combo box.
			set
			{
				labelTitle.Text = value;
				comboBoxDistributionType.Left = labelTitle.Right;
				comboBoxDistributionType.Width = Width - comboBoxDistributionType.Left - 3;
			}
		}

		[Editor(typeof (DistributionEditor), typeof (UITypeEditor))]
		public DistributionInfo Distribution
		{
			// Assigns the field directly without redrawing the grid; the getter goes through
			// TheDistribution, so an empty value reads back as null.
			set { theDistribution = value; }
			get { return TheDistribution; }
		}

		#region Event handlers

		private void ControlValueChanged(object sender, EventArgs e)
		{
			if (!EnableEvents)
				return;

			Dirty = true;
		}

		private void netFlexGridFixTime_CellChanged(object sender, RowColEventArgs e)
		{
			OnControlValueChanged(sender, e);

		}

		/// <summary>
		/// Rebuilds the grid only when the type really changes. For two user-defined entries the
		/// types are equal, so the IDs decide: moving from ID A to ID B refills the grid, while
		/// picking the same built-in type again does nothing.
		/// </summary>
		private void comboBoxDistributionType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBoxDistributionType.SelectedIndex >= 0)
			{
				var dfp = (DistributionInfoForPresentation) comboBoxDistributionType.SelectedItem;
				if (TheDistributionList != null)
				{
					if (TheDistributionList.DistributionType != dfp.DistributionType)
					{
						Dirty = true;
						TheDistributionList.DistributionType = dfp.DistributionType;

						GridUtil.CreateActivityTimeTable(ModelData, netFlexGridTime, TheDistributionList,
							Activity.ActivityTimeTypeEnum.TotalActivityTime, true, Factor, false, "Time");
					}
				}
				else if (theDistribution != null)
				{
					if ((theDistribution.DistributionType != dfp.DistributionType) ||
						((dfp.DistributionType == DistributionInfo.DistributionEnum.UserDefined) &&
						 (!dfp.DistributionID.Equals(theDistribution.UserDefinedDistributionID))))
					{
						Dirty = true;
						// For a user-defined entry only UserDefinedDistributionID is assigned
						// here; every other entry assigns DistributionType.
						if (dfp.DistributionType == DistributionInfo.DistributionEnum.UserDefined)
						{
							theDistribution.UserDefinedDistributionID = dfp.DistributionID;
						}
						else
							theDistribution.DistributionType = dfp.DistributionType;

						var gfi = new GridFillInfo(ModelData, theDistribution, Factor, false, rowFormat);
						GridUtil.FillGrid(gfi, netFlexGridTime, false, (rowTitle == null) ? "Time" : rowTitle);
					}
				}
			}
		}

		private void OnControlValueChanged(object sender, EventArgs e)
		{
			if (!EnableEvents)
				return;

			Dirty = true;
		}

		#endregion

		#region Private functions

		/// <summary>
		/// UserDefined itself is skipped because user-defined entries need an ID and arrive through
		/// AddUserDefinedDistributions. The values array is indexed by position, so positions must
		/// equal values.
		/// </summary>
		private void FillDistributionTypes()
		{
            var distTypes = (int[])Enum.GetValues(typeof(DistributionInfo.DistributionEnum));
            // The program's types run from 0 to UserDefined; Unknown after them is no type.
		    for (var loop = 0; loop <= (int)DistributionInfo.DistributionEnum.UserDefined; loop++)
		    {
                if (distTypes[loop] != (int)DistributionInfo.DistributionEnum.UserDefined)
                    comboBoxDistributionType.Items.Add(new DistributionInfoForPresentation((DistributionInfo.DistributionEnum)distTypes[loop], ((DistributionInfo.DistributionEnum)distTypes[loop]).ToString()));
		    }
		}

		/// <summary>
		/// Takes the first item whose type matches, and for UserDefined it also needs the same ID.
		/// With no match, the current selection stays unchanged.
		/// </summary>
		private void SelectDistributionType(DistributionInfo.DistributionEnum distributionType, Guid distributionID)
		{
			DistributionInfoForPresentation dfp = null;
			for (var loop = 0; loop < comboBoxDistributionType.Items.Count; loop++)
			{
				dfp = (DistributionInfoForPresentation) comboBoxDistributionType.Items[loop];
				if (dfp.DistributionType == distributionType)
				{
					if ((dfp.DistributionType != DistributionInfo.DistributionEnum.UserDefined) ||
						((dfp.DistributionType == DistributionInfo.DistributionEnum.UserDefined) &&
						 (dfp.DistributionID.Equals(distributionID))))
					{
						comboBoxDistributionType.SelectedIndex = loop;
						return;
					}
				}
			}
		}

		private void PrintData()
		{
			if (!ControlLoaded)
				return;

			EnableEvents = false;

			// Keeps only the first row and drops the rest before the table is rebuilt.
			netFlexGridTime.Rows.Count = 1;

			if (TheDistributionList != null)
			{
				GridUtil.CreateActivityTimeTable(ModelData, netFlexGridTime, TheDistributionList,
					Activity.ActivityTimeTypeEnum.TotalActivityTime, true, Factor, false, "Time");

				netFlexGridTime.OnRowColChanged(0);

				// This raises SelectedIndexChanged, but the selected type already equals the
				// list's type, so the handler neither rebuilds the grid nor sets Dirty.
				SelectDistributionType(TheDistributionList.DistributionType, Guid.Empty);
			}
			else if (theDistribution != null)
			{
				var gfi = new GridFillInfo(ModelData, theDistribution, Factor, false, rowFormat);

				GridUtil.FillGrid(gfi, netFlexGridTime, false, (rowTitle == null) ? "Time" : rowTitle);
				netFlexGridTime.OnRowColChanged(0);

				SelectDistributionType(theDistribution.DistributionType, theDistribution.UserDefinedDistributionID);
			}

			// Turned back on only after both the fill and the combo selection are done.
			EnableEvents = true;
		}

		#endregion

		private void DistributionControl_Load(object sender, EventArgs e)
		{
			ControlLoaded = true;

			PrintData();

		}

		private void DistributionControl_Resize(object sender, EventArgs e)
		{
			// Width left for the data columns, as an integer. For example, Width 230, grid Left 0,
			// a border of 2 and a first column of 60 give 230 - 0 - 4 - 60 = 166.
			var w = (Width - netFlexGridTime.Left - SystemInformation.Border3DSize.Width * 2) - netFlexGridTime.Cols[0].WidthDisplay;
			var count = netFlexGridTime.Cols.Count - 1; // All but the fixed columns

			netFlexGridTime.Width = Width - netFlexGridTime.Left;
			comboBoxDistributionType.Width = Width - comboBoxDistributionType.Left;


			// Sizes columns 1 to count-1 as w/count each and leaves the last one to ExtendLastCol.
			// For example, with 3 columns count is 2, so column 1 gets 166/2 = 83.
			for (int loop = 0; loop < count - 1; loop++)
				netFlexGridTime.Cols[loop + 1].WidthDisplay = w / count;
		}


		#region IC1EmbeddedEditor Members

		public string C1EditorFormat(object value, string mask)
		{
			return null;
		}

		public UITypeEditorEditStyle C1EditorGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Saves pending edits and ignores any error message. It returns the field itself, so an
		/// empty distribution comes back rather than null.
		/// </summary>
		public object C1EditorGetValue()
		{
			string error;
			if (Dirty)
				SaveData(out error);
			return theDistribution;
		}

		/// <summary>
		/// Takes font and colours from the grid's attributes. A null value keeps the current
		/// distribution, and LoadData then fills in a default if none is set, with a factor of 1.0.
		/// </summary>
		public void C1EditorInitialize(object value, IDictionary attributes)
		{
			BorderStyle = BorderStyle.None;
			AutoSize = false;
			Font = (Font) attributes["Font"];
			BackColor = (Color) attributes["BackColor"];
			ForeColor = (Color) attributes["ForeColor"];
			
			if (value != null)
				theDistribution = (DistributionInfo) value;

			LoadData(theDistribution, ModelData, 1.0, null, null);

			theDistribution.ToString(true, theDistribution.PresentationFactor);
		}

		public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
		{
			// Returning false means a key press never ends editing by itself.
			return false;
		}

		public void C1EditorUpdateBounds(Rectangle rc)
		{
		}

		/// <summary>
		/// Every value is accepted; checking happens only in SaveData and Verify.
		/// </summary>
		public bool C1EditorValueIsValid()
		{
			return true;
		}

		#endregion

	}
}
