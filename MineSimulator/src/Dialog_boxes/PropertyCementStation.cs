/*
 * Edits the properties of one or more cement stations in a single dialog. The constructor casts
 * the given locations, Init builds the cement-type map for the fill-speed grid, and LoadData
 * copies the first station's values into the controls, tinting any control whose field differs in
 * another station. Each later edit sets the dirty flag and a non-null Tag on its control. On OK,
 * or on a Yes answer at Cancel, SaveData writes only the tagged fields into every station and then
 * calls the dirty callback. Fill-speed rows keep their CementFillInfo in the row's UserData, and
 * each row has a remove button whose Tag holds its row index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ExtendedPanel;
using SimCore;
using SimDataStorage;
using SyvoLia.Baseclasses;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace MineSimulator.Dialog_boxes
{
	public class PropertyCementStation : Form
	{
		#region Fields (30) 

		/// <summary>
		/// The stations being edited, obtained from the caller's list by casting each element.
		/// SaveData writes changes directly into these objects.
		/// </summary>
		private List<CementStationData> LocationList;
		private Button IDOK;
		private Button IDCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by any edit made after LoadData finishes and exposed through Dirty. IDCancel_Click
		/// uses it to decide whether to ask about saving.
		/// </summary>
		private bool dirty = false;
		/// <summary>
		/// Cleared while the code itself writes grid cells, so netFlexGridFillTimes_CellChanged
		/// ignores those writes.
		/// </summary>
		private bool EnableEvents = true;
		private ImageList imageList1;
		private Label label1;
		private Label labelFillSpeeds;
		private Label labelName;
		private NETFlexGrid.NETFlexGrid netFlexGridFillTimes;
		private Label labelWorkTime;
		private CheckBox checkBoxUnlimitedCapacity;
		private ExtendedPanel.ExtendedPanel panelCommon;
		private DateTimePicker dateTimePickerAvailableAtDate;
		private Label labelStartNoEarlierThanDate;
		private CheckBox checkBoxAlwaysWorking;
		private TextBox textBoxName;
		private C1.Win.C1Input.C1TextBox textBoxStartTime;
		private Label labelMTTR;
		private C1.Win.C1Input.C1NumericEdit textBoxMTTR;
		private C1.Win.C1Input.C1NumericEdit textBoxMTBF;
		private C1.Win.C1Input.C1TextBox textBoxEndTime;
		private CheckBox checkBoxNoBreakdowns;
		private Label labelMTBF;
		private Button buttonNew;

		/// <summary>
		/// Called by SaveData after a successful save, but only when the form is dirty.
		/// </summary>
		private SimDataStorage.DirtyDelegate DirtyCallback;
		/// <summary>
		/// Maps each cement Guid to its display name and serves as the DataMap of grid column 0.
		/// </summary>
		private Hashtable CementTypes;
		/// <summary>
		/// Background tint for a control whose field is not the same in all edited stations.
		/// </summary>
		private Color ColorDifferent = DataStorage.ColorDifferent;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of <see cref="PropertyCementStation"/>.
		/// </summary>
		/// <param name="locList">A <see cref="List{LocationData}"/> value: The list of cement stations used to initialize the form.</param>
		/// <param name="dirtyCallback">A <see cref="SimDataStorage.DirtyDelegate"/> value: A method that will be called when the data is changed.
		/// </param>
		public PropertyCementStation(List<LocationData> locList, DirtyDelegate dirtyCallback)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Init runs before LoadData, so column 0 already has its Guid type and name map when
			// FillCementTable writes rows.
			DirtyCallback = dirtyCallback;
			LocationList = locList.ConvertAll(LocConverter);
			Init();
			LoadData(LocationList);
		}

		#endregion Constructors 

		#region Methods (12) 

		// Public Methods (1) 

		public static CementStationData LocConverter(LocationData loc)
		{
			// The cast throws if any selected location is not a CementStationData.
			return (CementStationData)loc;
		}

		// Protected Methods (1) 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		// Private Methods (10) 

		private void buttonNew_Click(object sender, EventArgs e)
		{
			// A new row starts as "All" with a stored fill speed of 1, shown as 60.
			CementInfo ci = new CementInfo(Guid.Empty, 1);
			// Passing a null row makes PrintCementInfoRow append a new row, together with its
			// remove button.
			PrintCementInfoRow(ci, null);
			// Tags the grid so that SaveData rewrites the cement info of every station.
			ControlValueChanged(netFlexGridFillTimes, null);
		}

		private void cellButton_Click(object sender, System.EventArgs e)
		{
			// Y was set to the row index when the button was created, and it is renumbered after
			// each removal.
			int row = ((Point)((Button)sender).Tag).Y;

			if (MessageBox.Show("Are you sure you want to remove the info at row " + row + "?",
				"Remove cement info",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) != DialogResult.Yes)
			{
				return;
			}
			netFlexGridFillTimes.Rows.Remove(row);
			// Rows below the removed one move up by one, so their button Tags are renumbered to
			// keep Y equal to the row index that cellButton_Click removes.
			for (int i = row; i < netFlexGridFillTimes.Rows.Count; ++i)
			{
				((Button)(netFlexGridFillTimes.Rows[i].UserData as CementFillInfo).RemoveButton).Tag = new Point(2, i);
			}
			ControlValueChanged(netFlexGridFillTimes, e);
			netFlexGridFillTimes.OnRowColChanged();
		}

		private void checkBoxAlwaysWorking_CheckedChanged(object sender, EventArgs e)
		{
			// Disabling only blocks editing. If the time boxes were tagged earlier, SaveData still
			// writes their values.
			labelWorkTime.Enabled =
				textBoxStartTime.Enabled =
				textBoxEndTime.Enabled = !checkBoxAlwaysWorking.Checked;
			ControlValueChanged(sender, e);
		}

		private void checkBoxDevelopment_CheckedChanged(object sender, EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		private void checkBoxNoBreakdowns_CheckedChanged(object sender, EventArgs e)
		{
			labelMTBF.Enabled = textBoxMTBF.Enabled =
				labelMTTR.Enabled = textBoxMTTR.Enabled = !checkBoxNoBreakdowns.Checked;
			ControlValueChanged(sender, e);
		}

		private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
		{
			// Hides the fill table while unlimited is checked. Existing rows are kept, and they
			// are still saved if the grid was edited.
			buttonNew.Enabled = netFlexGridFillTimes.Enabled = !checkBoxUnlimitedCapacity.Checked;
			ControlValueChanged(sender, e);
		}

		/// <summary>
		/// A non-null Tag marks a control as edited; SaveData writes a field to the stations only
		/// when its control carries a Tag.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			(sender as Control).Tag = 1;
			dirty = true;
		}

		private void dateTimePickerAvailableAtDate_ValueChanged(object sender, System.EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		/// <summary>
		/// When CementInfo is null, only the header row remains, and SaveCementData will write null
		/// back unless rows are added.
		/// </summary>
		private void FillCementTable(CementStationData loc)
		{
			if (loc.CementInfo != null)
			{
				int i;
				for (i = 0; i < loc.CementInfo.Length; ++i)
				{
					PrintCementInfoRow(loc.CementInfo[i], null);
				}
			}
			else
			{
				netFlexGridFillTimes.OnRowColChanged();
			}
		}

		private void IDCancel_Click(object sender, System.EventArgs e)
		{
			// When nothing was edited, the button's own DialogResult of Cancel closes the form
			// without asking.
			if (dirty)
			{
				DialogResult r = System.Windows.Forms.MessageBox.Show(MineSim.General_SaveDataQuery_Text,
					MineSim.General_SaveDataQuery_Caption_Text,
					System.Windows.Forms.MessageBoxButtons.YesNoCancel,
					System.Windows.Forms.MessageBoxIcon.Question);

				switch (r)
				{
					// After a successful save the form still closes with DialogResult.Cancel.
					// Callers must read Dirty to learn that data was written.
					case DialogResult.Yes:
						string errorString = "";
						if (!SaveData(out errorString))
						{
							MessageBox.Show("Error in values:" + errorString + ".",
								"Location error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
							// IDCancel closes the form with Cancel by default; None keeps it open
							// so the values can be corrected. Answering No closes without saving.
							this.DialogResult = DialogResult.None;
						}
						break;
					case DialogResult.Cancel:
						// Cancel in the question keeps the dialog open with the edits intact.
						this.DialogResult = DialogResult.None;
						break;
				}
			}
		}

		private void IDOK_Click(object sender, System.EventArgs e)
		{
			string errorString = "";
			// On failure the form stays open with the error shown. On success the OK button's
			// DialogResult closes it.
			if (!SaveData(out errorString))
			{
				MessageBox.Show("Error in values:" + errorString + ".",
					"Loading bay error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				DialogResult = DialogResult.None;
			}
		}

		private void Init()
		{
			BackColor = DataStorage.Instance.BackgroundColor;
			panelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;
			CementTypes = new Hashtable();
			// Guid.Empty is shown as "All"; the DataMap turns column 0 into a choice of these
			// names while the cell holds the Guid.
			CementTypes.Add(Guid.Empty, "All");
			// Hashtable.Add throws if two cement materials share a GUID, or if one of them uses
			// Guid.Empty.
			List<MaterialInfo> mi = ModelDataHolder.DefinedMaterials.FindMaterial(MaterialInfo.MaterialType.Cement);
			for (int i = 0; i < mi.Count; ++i)
			{
				CementTypes.Add(mi[i].GUID, mi[i].Name);
			}
			netFlexGridFillTimes.Cols[0].DataType = typeof(Guid);
			netFlexGridFillTimes.Cols[0].DataMap = CementTypes;
			if (DataStorage.DialogIcon != null)
			{
				this.Icon = DataStorage.DialogIcon;
			}
		}

		private void LoadData(List<CementStationData> locList)
		{
			CementStationData prevLoc = null;
			CementStationData curLoc = null;

			for (int i = 0; i < locList.Count; ++i)
			{
				curLoc = locList[i];
				// prevLoc is only set at i == 0. A station whose name differs from the first tints
				// the box, and the text keeps the first station's name.
				if (prevLoc != null && prevLoc.Name != curLoc.Name)
				{
					textBoxName.BackColor = ColorDifferent;
				}
				else
				{
					textBoxName.Text = curLoc.Name;
				}
				if (prevLoc != null && prevLoc.AvailableDate != curLoc.AvailableDate)
				{
					dateTimePickerAvailableAtDate.BackColor = ColorDifferent;
				}
				else
				{
					if (prevLoc == null)
					{
						// DateTime.MinValue lies below the picker's range, so it is shown as the
						// picker's MinDate instead.
						if (curLoc.AvailableDate == DateTime.MinValue)
						{
							dateTimePickerAvailableAtDate.Value = dateTimePickerAvailableAtDate.MinDate;
						}
						else
						{
							dateTimePickerAvailableAtDate.Value = curLoc.AvailableDate;
						}
					}
				}
				if (prevLoc != null && prevLoc.UseUnlimitedFillSpeed != curLoc.UseUnlimitedFillSpeed)
				{
					checkBoxUnlimitedCapacity.BackColor = ColorDifferent;
				}
				else
				{
					// Setting Checked fires CheckedChanged, which also enables or disables the
					// dependent controls to match the loaded value.
					checkBoxUnlimitedCapacity.Checked = curLoc.UseUnlimitedFillSpeed;
				}
				if (prevLoc != null && prevLoc.UseAvailability != curLoc.UseAvailability)
				{
					checkBoxNoBreakdowns.BackColor = ColorDifferent;
				}
				else
				{
					// The box shows the inverse of UseAvailability: a station that uses
					// availability loads as unchecked.
					checkBoxNoBreakdowns.Checked = !curLoc.UseAvailability;
				}
				if (prevLoc != null && prevLoc.MTBF != curLoc.MTBF)
				{
					textBoxMTBF.BackColor = ColorDifferent;
				}
				else
				{
					// The box shows hours while the station stores seconds: 2 h is stored as 7200.
					textBoxMTBF.Value = curLoc.MTBF / 3600.0;
				}
				if (prevLoc != null && prevLoc.MTTR != curLoc.MTTR)
				{
					textBoxMTTR.BackColor = ColorDifferent;
				}
				else
				{
					textBoxMTTR.Value = curLoc.MTTR / 3600;
				}
				if (prevLoc != null && prevLoc.WorkAlways != curLoc.WorkAlways)
				{
					checkBoxAlwaysWorking.BackColor = ColorDifferent;
				}
				else
				{
					checkBoxAlwaysWorking.Checked = curLoc.WorkAlways;
				}
				if (prevLoc != null && prevLoc.StartTime != curLoc.StartTime)
				{
					textBoxStartTime.BackColor = ColorDifferent;
				}
				else
				{
					// StartTime is in seconds after midnight: 27000 gives 07:30:00. SaveData turns
					// the time of day back into seconds.
					textBoxStartTime.Value = new DateTime(1, 1, 1,
						(int)(curLoc.StartTime / 3600),
						(int)((curLoc.StartTime % 3600) / 60),
						(int)(curLoc.StartTime % 60));
				}
				if (prevLoc != null && prevLoc.EndTime != curLoc.EndTime)
				{
					textBoxEndTime.BackColor = ColorDifferent;
				}
				else
				{
					// Same conversion as StartTime. For example, 61200 seconds gives 17:00:00.
					textBoxEndTime.Value = new DateTime(1, 1, 1,
						(int)(curLoc.EndTime / 3600),
						(int)((curLoc.EndTime % 3600) / 60),
						(int)(curLoc.EndTime % 60));
				}
				if (prevLoc != null && prevLoc.CementInfo != curLoc.CementInfo)
				{
					netFlexGridFillTimes.BackColor = ColorDifferent;
				}
				else
				{
					// The fill table is built from the first station only.
					if (prevLoc == null)
					{
						FillCementTable(curLoc);
					}
				}
				// Every station is compared with the first one, not with its neighbour; a field
				// that differs from the first is tinted and keeps the first station's value.
				if (i == 0)
				{
					prevLoc = curLoc;
				}
			}
			// Loading the controls above fires their change handlers, which set dirty and mark
			// Tags, so both are reset here; only edits made after this point count as changes.
			dirty = false;
			ResetTAG(this.Controls);
		}

		private void netFlexGridFillTimes_CellChanged(object sender, RowColEventArgs e)
		{
			if (EnableEvents == false)
			{
				return;
			}

			// Row 0 is the header row, and column 2 holds the remove button, so only the cement
			// and speed cells are handled.
			if (e.Row <= 0 || e.Col > 1)
			{
				return;
			}

			// Each data row carries its CementFillInfo, attached by PrintCementInfoRow.
			CementFillInfo cfi = netFlexGridFillTimes.Rows[e.Row].UserData as CementFillInfo;
			switch (e.Col)
			{
				case 0: // Cement's name
					try
					{
						// If the cell value is not a Guid, for example after the cell is cleared,
						// the cast throws and the row is redrawn from its stored CementInfo.
						System.Guid val = (System.Guid)netFlexGridFillTimes[e.Row, e.Col];
						cfi.CementInfo.CementGuid = val;
					}
					catch
					{
						EnableEvents = false;
						PrintCementInfoRow(cfi.CementInfo, netFlexGridFillTimes.Rows[e.Row]);
						EnableEvents = true;
					}
					break;
				case 1: // Fill speed
					try
					{
						// If the value cannot be converted, the catch puts the stored speed back
						// in the cell, shown multiplied by 60.
						int val = Convert.ToInt32(netFlexGridFillTimes[e.Row, e.Col]);
						// The grid shows FillSpeed times 60: an entry of 120 is stored as 2.0, and
						// 2.0 is shown again as 120.
						cfi.CementInfo.FillSpeed = (val / 60d);
					}
					catch
					{
						EnableEvents = false;
						netFlexGridFillTimes[e.Row, e.Col] = (cfi.CementInfo.FillSpeed * 60f);
						EnableEvents = true;
					}
					break;
			}
			// The sender is the grid, so its Tag is set and SaveData will rewrite CementInfo for
			// the stations.
			ControlValueChanged(sender, e);
		}

		private void PrintCementInfoRow(CementInfo ci, Row row)
		{
			// Writing cells below raises CellChanged; the flag keeps the handler from treating
			// these writes as user edits.
			EnableEvents = false;
			if(row == null)
			{
				row = netFlexGridFillTimes.Rows.Add();
				// The grid, panel and form all grow by the grid's height change, so the new row is
				// visible without scrolling.
				int h = netFlexGridFillTimes.Height;
				// SetMaximumSize is given a height that reaches just past the new last row's
				// bottom.
				netFlexGridFillTimes.SetMaximumSize(new Size(panelCommon.Width - 16, netFlexGridFillTimes.Rows[netFlexGridFillTimes.Rows.Count - 1].Bottom + 10));
				netFlexGridFillTimes.OnRowColChanged();
				// h becomes the number of pixels the grid grew by, and it is added to both the
				// panel and the form.
				h = netFlexGridFillTimes.Height - h;
				panelCommon.Height += h;
				this.Height += h;

				CementFillInfo cfi = new CementFillInfo(ci);
				cfi.RemoveButton = new Button();
				Button btn = (Button)cfi.RemoveButton;
				btn.Text = "";
				// The button is placed exactly over the column 2 cell of the new row.
				Rectangle r = netFlexGridFillTimes.GetCellRect(row.SafeIndex, 2, false);
				btn.Location = new Point(r.Left, r.Top);
				btn.BackColor = SystemColors.Control;
				btn.Size = new System.Drawing.Size(r.Width, r.Height);
				// X is the button column and Y the grid row this button removes.
				btn.Tag = new Point(2, row.SafeIndex);
				// Image 0 of imageList1 is the delete icon loaded in InitializeComponent.
				btn.Image = imageList1.Images[0];
				btn.Click += new System.EventHandler(cellButton_Click);
				netFlexGridFillTimes.Controls.Add(btn);
				// Links the row to its data. SaveCementData and cellButton_Click read it back from
				// here.
				row.UserData = cfi;
			}
			else
			{
				(row.UserData as CementFillInfo).CementInfo = ci;
			}
			row[0] = ci.CementGuid;
			// The shown value is FillSpeed times 60. For example, a stored 1.5 is shown as 90.
			row[1] = (ci.FillSpeed * 60f);
			EnableEvents = true;
		}
		
		/// <summary>
		/// Clears the Tag of every leaf control, recursing into containers such as panelCommon. The
		/// containers' own Tags are left as they are.
		/// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control control in ctr)
			{
				// The grid has child controls (the remove buttons) but is not recursed into, so
				// its own Tag is cleared while the buttons keep the Point row index in theirs.
				if (control.Controls.Count > 0 && control != netFlexGridFillTimes)
				{
					ResetTAG(control.Controls);
				}
				else
				{
					control.Tag = null;
				}
			}
		}

		private bool SaveData(out string error)
		{
			error = "";
			// Index 0 holds a clone of the first station and the stations themselves follow from
			// index 1, so with several stations named "A" the first becomes "A-1", the second
			// "A-2".
			List<CementStationData> locList = new List<CementStationData>();
			// GetRange copies the list of references, so the stations from index 1 on are the real
			// LocationList objects.
			locList.AddRange(LocationList.GetRange(0, LocationList.Count));
			// The clone at index 0 receives the same edits, but it is not written back anywhere.
			locList.Insert(0, (CementStationData)LocationList[0].Clone());
			CementStationData loc = null;

			try
			{
				string name = "";
				// The name is checked once before the loop. If CheckString rejects it, the
				// exception message becomes the returned error and no station is changed.
				if (textBoxName.Tag != null)
				{
					if (CHelper.Instance.CheckString(textBoxName.Text) == false)
					{
						throw new Exception("Location name is invalid!");
					}
					name = textBoxName.Text;
				}
				for (int i = 0; i < locList.Count; ++i)
				{
					loc = locList[i];

					if (textBoxName.Tag != null)
					{
						if (LocationList.Count == 1)
						{
							// A single station keeps the exact name. With several stations, each
							// one gets a suffix equal to its index in locList.
							loc.Name = name;
						}
						else
						{
							loc.Name = string.Format("{0}-{1}", name, i);
						}
					}
					if (dateTimePickerAvailableAtDate.Tag != null)
					{
						loc.AvailableDate = Convert.ToDateTime(dateTimePickerAvailableAtDate.Value);
					}
					if (checkBoxUnlimitedCapacity.Tag != null)
					{
						loc.UseUnlimitedFillSpeed = checkBoxUnlimitedCapacity.Checked;
					}
					if (checkBoxAlwaysWorking.Tag != null)
					{
						loc.WorkAlways = checkBoxAlwaysWorking.Checked;
					}
					if (textBoxStartTime.Tag != null)
					{
						// Only the time of day is kept: 07:30 becomes 27000 seconds.
						loc.StartTime = Convert.ToDateTime(textBoxStartTime.Value).TimeOfDay.TotalSeconds;
					}
					if (textBoxEndTime.Tag != null)
					{
						loc.EndTime = Convert.ToDateTime(textBoxEndTime.Value).TimeOfDay.TotalSeconds;
					}
					if (checkBoxNoBreakdowns.Tag != null)
					{
						loc.UseAvailability = !checkBoxNoBreakdowns.Checked;
					}
					if (textBoxMTBF.Tag != null)
					{
						// Hours are turned back into seconds: 1.5 h becomes 5400.
						loc.MTBF = Convert.ToDouble(textBoxMTBF.Value) * 3600;
					}
					if (textBoxMTTR.Tag != null)
					{
						// Rounded to whole seconds by Convert.ToInt32. For example, 0.25 h becomes
						// 900.
						loc.MTTR = Convert.ToInt32(Convert.ToDouble(textBoxMTTR.Value) * 3600);
					}
					if (netFlexGridFillTimes.Tag != null)
					{
						// Every station receives the same list of rows from the grid.
						SaveCementData(loc);
					}
				}
			}
			catch(Exception ex)
			{
				error = ex.Message;
				return false;
			}

			// The callback runs only after a successful save with at least one edit.
			if(this.Dirty && DirtyCallback != null)
			{
				DirtyCallback();
			}
			return true;
		}

		private void SaveCementData(CementStationData loc)
		{
			// Only the header row remains, so the station gets no cement info at all rather than
			// an empty array.
			if (netFlexGridFillTimes.Rows.Count == 1)
			{
				loc.CementInfo = null;
				return;
			}
			// Row 0 is the header row, so grid row i fills array slot i - 1.
			loc.CementInfo = new CementInfo[netFlexGridFillTimes.Rows.Count - 1];
			CementFillInfo cfi = null;

			for (int i = 1; i < netFlexGridFillTimes.Rows.Count; ++i)
			{
				cfi = netFlexGridFillTimes.Rows[i].UserData as CementFillInfo;
				// The array holds the objects returned by Cloner.Clone, not the CementInfo
				// instances held in the grid rows.
				loc.CementInfo[i - 1] = Cloner.Clone(cfi.CementInfo) as CementInfo;
			}
		}

		#endregion Methods 

		#region Properties (1) 

		/// <summary>
		/// Stays true after SaveData. Only LoadData resets it.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return dirty;
			}
		}
		#endregion Properties 

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyCementStation));
			this.IDOK = new System.Windows.Forms.Button();
			this.IDCancel = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.checkBoxUnlimitedCapacity = new System.Windows.Forms.CheckBox();
			this.panelCommon = new ExtendedPanel.ExtendedPanel();
			this.buttonNew = new System.Windows.Forms.Button();
			this.labelFillSpeeds = new System.Windows.Forms.Label();
			this.netFlexGridFillTimes = new NETFlexGrid.NETFlexGrid();
			this.textBoxStartTime = new C1.Win.C1Input.C1TextBox();
			this.textBoxMTBF = new C1.Win.C1Input.C1NumericEdit();
			this.checkBoxAlwaysWorking = new System.Windows.Forms.CheckBox();
			this.labelWorkTime = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxNoBreakdowns = new System.Windows.Forms.CheckBox();
			this.labelMTBF = new System.Windows.Forms.Label();
			this.textBoxEndTime = new C1.Win.C1Input.C1TextBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.dateTimePickerAvailableAtDate = new System.Windows.Forms.DateTimePicker();
			this.labelStartNoEarlierThanDate = new System.Windows.Forms.Label();
			this.textBoxMTTR = new C1.Win.C1Input.C1NumericEdit();
			this.labelMTTR = new System.Windows.Forms.Label();
			this.panelCommon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridFillTimes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxStartTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMTBF)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxEndTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMTTR)).BeginInit();
			this.SuspendLayout();
			// 
			// IDOK
			// 
			this.IDOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.IDOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.IDOK.Location = new System.Drawing.Point(48, 280);
			this.IDOK.Name = "IDOK";
			this.IDOK.Size = new System.Drawing.Size(75, 23);
			this.IDOK.TabIndex = 0;
			this.IDOK.Text = "OK";
			this.IDOK.Click += new System.EventHandler(this.IDOK_Click);
			// 
			// IDCancel
			// 
			this.IDCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.IDCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.IDCancel.Location = new System.Drawing.Point(136, 280);
			this.IDCancel.Name = "IDCancel";
			this.IDCancel.Size = new System.Drawing.Size(75, 23);
			this.IDCancel.TabIndex = 1;
			this.IDCancel.Text = "Cancel";
			this.IDCancel.Click += new System.EventHandler(this.IDCancel_Click);
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(16, 16);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(56, 16);
			this.labelName.TabIndex = 2;
			this.labelName.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(96, 13);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(120, 20);
			this.textBoxName.TabIndex = 0;
			this.textBoxName.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxUnlimitedCapacity
			// 
			this.checkBoxUnlimitedCapacity.Location = new System.Drawing.Point(16, 197);
			this.checkBoxUnlimitedCapacity.Name = "checkBoxUnlimitedCapacity";
			this.checkBoxUnlimitedCapacity.Size = new System.Drawing.Size(120, 16);
			this.checkBoxUnlimitedCapacity.TabIndex = 6;
			this.checkBoxUnlimitedCapacity.Text = "Unlimited fill speed";
			this.checkBoxUnlimitedCapacity.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedCapacity_CheckedChanged);
			// 
			// panelCommon
			// 
			this.panelCommon.BorderColor = Color.Gray;
			this.panelCommon.CaptionColorOne = Color.White;
			this.panelCommon.CaptionColorTwo = Color.FromArgb(155, 255, 165, 0);
			this.panelCommon.CaptionFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.panelCommon.CaptionTextColor = Color.Black;
			this.panelCommon.Controls.Add(this.textBoxMTTR);
			this.panelCommon.Controls.Add(this.labelMTTR);
			this.panelCommon.Controls.Add(this.dateTimePickerAvailableAtDate);
			this.panelCommon.Controls.Add(this.labelStartNoEarlierThanDate);
			this.panelCommon.Controls.Add(this.buttonNew);
			this.panelCommon.Controls.Add(this.labelFillSpeeds);
			this.panelCommon.Controls.Add(this.netFlexGridFillTimes);
			this.panelCommon.Controls.Add(this.textBoxStartTime);
			this.panelCommon.Controls.Add(this.textBoxMTBF);
			this.panelCommon.Controls.Add(this.labelName);
			this.panelCommon.Controls.Add(this.textBoxName);
			this.panelCommon.Controls.Add(this.checkBoxUnlimitedCapacity);
			this.panelCommon.Controls.Add(this.checkBoxAlwaysWorking);
			this.panelCommon.Controls.Add(this.labelWorkTime);
			this.panelCommon.Controls.Add(this.label1);
			this.panelCommon.Controls.Add(this.checkBoxNoBreakdowns);
			this.panelCommon.Controls.Add(this.labelMTBF);
			this.panelCommon.Controls.Add(this.textBoxEndTime);
			this.panelCommon.DirectionCtrlColor = Color.DarkGray;
			this.panelCommon.DirectionCtrlHoverColor = Color.Orange;
			this.panelCommon.Location = new System.Drawing.Point(8, 8);
			this.panelCommon.Name = "panelCommon";
			this.panelCommon.ShowCaption = false;
			this.panelCommon.Size = new System.Drawing.Size(248, 266);
			this.panelCommon.TabIndex = 8;
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(160, 221);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(64, 16);
			this.buttonNew.TabIndex = 7;
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// labelFillSpeeds
			// 
			this.labelFillSpeeds.Location = new System.Drawing.Point(16, 221);
			this.labelFillSpeeds.Name = "labelFillSpeeds";
			this.labelFillSpeeds.Size = new System.Drawing.Size(104, 16);
			this.labelFillSpeeds.TabIndex = 11;
			this.labelFillSpeeds.Text = "Fill speeds:";
			// 
			// netFlexGridFillTimes
			// 
			this.netFlexGridFillTimes.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridFillTimes.AutoAdjustSize = false;
			this.netFlexGridFillTimes.AutoClipboard = true;
			this.netFlexGridFillTimes.ClipboardCopyMode = ((C1.Win.C1FlexGrid.ClipboardCopyModeEnum)(3));
			this.netFlexGridFillTimes.ColumnInfo = resources.GetString("netFlexGridFillTimes.ColumnInfo");
			this.netFlexGridFillTimes.KeyActionTab = ((C1.Win.C1FlexGrid.KeyActionEnum)(3));
			this.netFlexGridFillTimes.Location = new System.Drawing.Point(16, 237);
			this.netFlexGridFillTimes.Name = "netFlexGridFillTimes";
			this.netFlexGridFillTimes.Rows.Count = 1;
			this.netFlexGridFillTimes.Rows.DefaultSize = 17;
			this.netFlexGridFillTimes.Size = new System.Drawing.Size(224, 21);
			this.netFlexGridFillTimes.StyleInfo = resources.GetString("netFlexGridFillTimes.StyleInfo");
			this.netFlexGridFillTimes.TabIndex = 8;
			this.netFlexGridFillTimes.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridFillTimes_CellChanged);
			// 
			// textBoxStartTime
			// 
			this.textBoxStartTime.CustomFormat = "HH:mm";
			this.textBoxStartTime.DataType = typeof(System.DateTime);
			this.textBoxStartTime.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxStartTime.Location = new System.Drawing.Point(120, 97);
			this.textBoxStartTime.Name = "textBoxStartTime";
			this.textBoxStartTime.Size = new System.Drawing.Size(40, 20);
			this.textBoxStartTime.TabIndex = 2;
			this.textBoxStartTime.Tag = null;
			this.textBoxStartTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// textBoxMTBF
			// 
			this.textBoxMTBF.Location = new System.Drawing.Point(144, 145);
			this.textBoxMTBF.Name = "textBoxMTBF";
			this.textBoxMTBF.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, true, true)});
			this.textBoxMTBF.Size = new System.Drawing.Size(80, 20);
			this.textBoxMTBF.TabIndex = 5;
			this.textBoxMTBF.Tag = null;
			this.textBoxMTBF.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMTBF.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// checkBoxAlwaysWorking
			// 
			this.checkBoxAlwaysWorking.Location = new System.Drawing.Point(16, 73);
			this.checkBoxAlwaysWorking.Name = "checkBoxAlwaysWorking";
			this.checkBoxAlwaysWorking.Size = new System.Drawing.Size(120, 24);
			this.checkBoxAlwaysWorking.TabIndex = 1;
			this.checkBoxAlwaysWorking.Text = "Work always";
			this.checkBoxAlwaysWorking.CheckedChanged += new System.EventHandler(this.checkBoxAlwaysWorking_CheckedChanged);
			// 
			// labelWorkTime
			// 
			this.labelWorkTime.Location = new System.Drawing.Point(40, 101);
			this.labelWorkTime.Name = "labelWorkTime";
			this.labelWorkTime.Size = new System.Drawing.Size(112, 16);
			this.labelWorkTime.TabIndex = 2;
			this.labelWorkTime.Text = "Work time:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(160, 97);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(16, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "-";
			// 
			// checkBoxNoBreakdowns
			// 
			this.checkBoxNoBreakdowns.Location = new System.Drawing.Point(16, 121);
			this.checkBoxNoBreakdowns.Name = "checkBoxNoBreakdowns";
			this.checkBoxNoBreakdowns.Size = new System.Drawing.Size(120, 24);
			this.checkBoxNoBreakdowns.TabIndex = 4;
			this.checkBoxNoBreakdowns.Text = "No breakdowns";
			this.checkBoxNoBreakdowns.CheckedChanged += new System.EventHandler(this.checkBoxNoBreakdowns_CheckedChanged);
			// 
			// labelMTBF
			// 
			this.labelMTBF.Location = new System.Drawing.Point(40, 149);
			this.labelMTBF.Name = "labelMTBF";
			this.labelMTBF.Size = new System.Drawing.Size(112, 16);
			this.labelMTBF.TabIndex = 2;
			this.labelMTBF.Text = "MTBF (h):";
			// 
			// textBoxEndTime
			// 
			this.textBoxEndTime.CustomFormat = "HH:mm";
			this.textBoxEndTime.DataType = typeof(System.DateTime);
			this.textBoxEndTime.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.textBoxEndTime.Location = new System.Drawing.Point(176, 97);
			this.textBoxEndTime.Name = "textBoxEndTime";
			this.textBoxEndTime.Size = new System.Drawing.Size(40, 20);
			this.textBoxEndTime.TabIndex = 3;
			this.textBoxEndTime.Tag = null;
			this.textBoxEndTime.ValueChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			// 
			// dateTimePickerAvailableAtDate
			// 
			this.dateTimePickerAvailableAtDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerAvailableAtDate.Location = new System.Drawing.Point(157, 41);
			this.dateTimePickerAvailableAtDate.Name = "dateTimePickerAvailableAtDate";
			this.dateTimePickerAvailableAtDate.Size = new System.Drawing.Size(83, 20);
			this.dateTimePickerAvailableAtDate.TabIndex = 23;
			this.dateTimePickerAvailableAtDate.ValueChanged += new System.EventHandler(this.dateTimePickerAvailableAtDate_ValueChanged);
			// 
			// labelStartNoEarlierThanDate
			// 
			this.labelStartNoEarlierThanDate.Location = new System.Drawing.Point(16, 45);
			this.labelStartNoEarlierThanDate.Name = "labelStartNoEarlierThanDate";
			this.labelStartNoEarlierThanDate.Size = new System.Drawing.Size(162, 16);
			this.labelStartNoEarlierThanDate.TabIndex = 22;
			this.labelStartNoEarlierThanDate.Text = "Available at date:";
			// 
			// textBoxMTTR
			// 
			this.textBoxMTTR.Location = new System.Drawing.Point(144, 168);
			this.textBoxMTTR.Name = "textBoxMTTR";
			this.textBoxMTTR.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
			new C1.Win.C1Input.ValueInterval(new decimal(new int[] { 0, 0, 0, 0 }), null, true, true)});
			this.textBoxMTTR.Size = new System.Drawing.Size(80, 20);
			this.textBoxMTTR.TabIndex = 25;
			this.textBoxMTTR.Tag = null;
			this.textBoxMTTR.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxMTTR.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelMTTR
			// 
			this.labelMTTR.Location = new System.Drawing.Point(40, 172);
			this.labelMTTR.Name = "labelMTTR";
			this.labelMTTR.Size = new System.Drawing.Size(112, 16);
			this.labelMTTR.TabIndex = 24;
			this.labelMTTR.Text = "MTTR (h):";
			// 
			// PropertyCementStation
			// 
			this.AcceptButton = this.IDOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.IDCancel;
			this.ClientSize = new System.Drawing.Size(262, 310);
			this.Controls.Add(this.panelCommon);
			this.Controls.Add(this.IDOK);
			this.Controls.Add(this.IDCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "PropertyCementStation";
			this.Text = "Properties for Cement station";
			this.panelCommon.ResumeLayout(false);
			this.panelCommon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridFillTimes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxStartTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMTBF)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxEndTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxMTTR)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
