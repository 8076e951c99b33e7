/*
 * A property tab for editing the backfill settings of one or more recipient places at once: amount
 * to receive, accepted rock type, start delay and end delay. The constructor casts the given
 * places and calls LoadData, which fills the controls from the first place and colours any control
 * whose value differs in a later place. User edits raise ControlValueChanged, which marks the
 * edited control by setting its Tag. SaveData then writes only the marked fields into every place.
 * Paste loads one edited clone and marks its fields so that the next SaveData writes them. Init
 * must run before LoadData, because LoadData picks the combo selection out of RockList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Input;
using MineSimulator.Controls;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
	public class BackfillRecipientGeneral : PropertyTab
	{
		#region Fields (3) 

		/// <summary>
		/// Read once, when the tab is constructed; used as the background of any control whose
		/// places disagree.
		/// </summary>
		Color ColorDifferent = DataStorage.ColorDifferent;
		/// <summary>
		/// Holds the same place objects that the caller passed in, so SaveData changes the caller's
		/// data directly.
		/// </summary>
		List<BackfillRecipientLocationData> LocationList;
		/// <summary>
		/// Data source of the rock combo: the "all" entry followed by one entry for each defined
		/// rock profile, in the order they are defined.
		/// </summary>
		List<RockProfileInformation> RockList = new List<RockProfileInformation>(); 

		#endregion Fields 
		#region Constructors (1) 

		public BackfillRecipientGeneral(List<LocationData> locList, ModelDataHolder modelData)
			: base(PropertyTabTypeEnum.General, modelData)
		{
			InitializeComponent();
			Init();
			this.LocationList = locList.ConvertAll<BackfillRecipientLocationData>(LocConverter);
			// Runs with paste false; every control Tag ends up null, so nothing is saved until the
			// user edits.
			LoadData(LocationList, false);
		} 
		#endregion Constructors 
		#region Methods (8) 

		// Private Methods (6) 

		private void Init()
		{
			this.Caption = MineSim.LoadingBayGeneral_Caption;

			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;

			// Index 0 is the "all" entry; LoadData relies on it as the fallback selection.
			RockList.Add(new RockProfileInformation(MineSim.General_AllWord_Text));
			for (int i = 0; i < ModelDataHolder.DefinedRockProperties.Count; i++)
			{
				RockList.Add(new RockProfileInformation(ModelDataHolder.DefinedRockProperties[i]));
			}

			this.comboBoxRockType.DataSource = RockList;
			this.comboBoxRockType.DisplayMember = "Name";
			this.Visible = true;
		}


		/// <summary>
		/// Returns false with a message if the start-delay table fails validation or if any step
		/// throws; otherwise it returns true, even when no field was marked.
		/// </summary>
		public override bool SaveData(out string error)
		{
			error = "";

			//Create a list that also contain a "First dummy element" - used as a reference value!
			List<BackfillRecipientLocationData> modificationList = new List<BackfillRecipientLocationData>();
			// The list is the selected places themselves, not copies, so the loop below writes
			// straight into them; only the inserted clone at index 0 is detached.
			modificationList.AddRange(LocationList.GetRange(0, LocationList.Count));
			// The clone at index 0 receives the same edits as the real places. An empty
			// LocationList throws here, outside the try block.
			modificationList.Insert(0, (BackfillRecipientLocationData)LocationList[0].Clone());

			BackfillRecipientLocationData loc = null; 
			try
			{
				string msg = "";
				DistributionInfoList newStartDelay = null;

				if (!GridUtil.VerifyActivityTable(this.netFlexGridStartDelay, false, out msg))
				{
					error += string.Format("Start delay table has some invalid value:\n{0}\n", msg);
					return false;
				}
				else
				{					
					// A non-null Tag means the user touched that control since the last load; only
					// such fields are written, so values that differ between places stay as they
					// were.
					if (this.netFlexGridStartDelay.Tag != null)
					{
						// SaveActivityTable writes the grid into LocationList[0].StartDelay; that
						// result is then cloned into every place so no two places share one list.
						// 3600 scales hours to seconds, e.g. 2 h is stored as 7200.
						GridUtil.SaveActivityTable(this.ModelData.Settings, netFlexGridStartDelay, Activity.ActivityTimeTypeEnum.Hours, 3600, null);
						newStartDelay = LocationList[0].StartDelay;
					}

					// Any message that timeControl1 returns here is not added to error.
					if (timeControl1.Dirty)
						timeControl1.SaveData(out msg);

					
					// The loop starts at index 0, so the detached clone is edited along with
					// LocationList[0], LocationList[1] and so on.
					for (int i = 0; i < modificationList.Count; i++)
					{
						loc = modificationList[i];
						if (this.netFlexGridStartDelay.Tag != null)
							loc.StartDelay = (DistributionInfoList)Cloner.Clone(newStartDelay);
						if (this.comboBoxRockType.Tag != null)
							loc.SpecificAllowedRockTypeToRecieveGuid = ((RockProfileInformation)this.comboBoxRockType.SelectedItem).GUID;
						if (this.textBoxAmount.Tag != null)
							loc.AmountToRecieve = (long)this.ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(this.textBoxAmount.Value));						
						if (this.checkBoxUseStartDelay.Tag != null)
							loc.UseStartDelay = this.checkBoxUseStartDelay.Checked;	
						if (this.checkBoxUseEndDelay.Tag != null)
							loc.UseTimeDelayWhenFinished = this.checkBoxUseEndDelay.Checked;	
						if (timeControl1.Dirty)
							loc.TimeDelayWhenFinished = (DistributionInfoList)Cloner.Clone(this.timeControl1.TheDistributionList);	
					}
				}
			}
			catch (Exception ex)
			{
				// Replaces, rather than appends to, any earlier text. Places handled before the
				// failing one keep the values already written to them.
				error = ex.Message;
				return false;
			}

			return true;
		}

		public override void Paste(object dataObject)
		{
			// Paste keeps the first place's other data and takes only start delay, rock type,
			// amount and the start-delay flag; end-delay settings are not pasted.
			BackfillRecipientLocationData copied = (BackfillRecipientLocationData)dataObject;
			// The dataObject must be a BackfillRecipientLocationData, or the cast above throws
			// InvalidCastException.
			BackfillRecipientLocationData loc = (BackfillRecipientLocationData)LocationList[0].Clone();
			loc.StartDelay = (DistributionInfoList)Cloner.Clone(copied.StartDelay);
			loc.SpecificAllowedRockTypeToRecieveGuid = copied.SpecificAllowedRockTypeToRecieveGuid;
			loc.AmountToRecieve = copied.AmountToRecieve;
			loc.UseStartDelay = copied.UseStartDelay;
			List<BackfillRecipientLocationData> locPaste = new List<BackfillRecipientLocationData>(); locPaste.Add(loc);
			// LoadData clears every Tag at its end, so the Tags are set again afterwards to make
			// SaveData write all pasted fields.
			LoadData(locPaste, true);
			this.textBoxAmount.Tag = 1;
			this.checkBoxUseStartDelay.Tag = 1;
			this.netFlexGridStartDelay.Tag = 1;
			this.comboBoxRockType.Tag = 1;
			// Marks the tab as changed so that the pasted values count as unsaved edits.
			this.dirty = true;			
		}

		/// <summary>
		/// Iteration 0 puts the first place's values into every control, then becomes refLoc. Later
		/// places are only compared with it. A place that differs colours the control but leaves
		/// the first place's value showing. Example: three places with amounts of 1000, 1000 and
		/// 2000 kg show the first value converted to tonnes, and the amount box is coloured on the
		/// third place.
		/// </summary>
		private void LoadData(List<BackfillRecipientLocationData> locList, bool paste)
		{
			BackfillRecipientLocationData refLoc = null;
			BackfillRecipientLocationData loc = null;
			// Events are off so that filling the controls does not set Tags or the dirty flag.
			this.EnableEvents = false;
			for (int i = 0; i < locList.Count; i++)
			{
				loc = (BackfillRecipientLocationData)locList[i];

				//Amount
				if (refLoc != null && refLoc.AmountToRecieve != loc.AmountToRecieve)
				{
					this.textBoxAmount.BackColor = ColorDifferent;
				}
				else
				{
					this.textBoxAmount.Value = (int)this.ModelData.Settings.Convert2TonneFromKilos(loc.AmountToRecieve);
				}

				//Use start delay
				if (refLoc != null && refLoc.UseStartDelay != loc.UseStartDelay)
				{
					this.checkBoxUseStartDelay.BackColor = ColorDifferent;
				}
				else
				{
					this.checkBoxUseStartDelay.Checked = loc.UseStartDelay;
				}

				//Rock type
				if (refLoc != null && !refLoc.SpecificAllowedRockTypeToRecieveGuid.Equals(((LocationData)loc).SpecificAllowedRockTypeToRecieveGuid))
				{
					this.comboBoxRockType.BackColor = ColorDifferent;
				}
				else
				{
					// Selection is made only from the first place; a Guid.Empty or unknown rock
					// GUID falls back to the leading "all" entry.
					if (refLoc == null)
					{
						RockProfileInformation p = this.RockList[0];
						if (!((LocationData)loc).SpecificAllowedRockTypeToRecieveGuid.Equals(Guid.Empty))
						{
							ModelDataHolder.DefinedRockProperties.FindProfile(((LocationData)loc).SpecificAllowedRockTypeToRecieveGuid);
							int index = 0;
							// Linear search of RockList by GUID; index ends at RockList.Count when
							// no entry matches.
							while (index < this.RockList.Count && !this.RockList[index].GUID.Equals(((LocationData)loc).SpecificAllowedRockTypeToRecieveGuid))
								index++;
							if (index < this.RockList.Count)
								p = this.RockList[index];
						}

						this.comboBoxRockType.SelectedItem = p;
					}
				}

				//Start delay
				if (refLoc != null && !refLoc.StartDelay.EqualsTo(loc.StartDelay))
				{
					this.netFlexGridStartDelay.BackColor = ColorDifferent;
				}
				else if (refLoc == null)  //I.E. Just go in here the first time...
				{
					// The grid is built once, from the first place. The tab's Height then grows by
					// however much the grid grew, so the controls below it still fit; for example,
					// a grid that goes from 24 to 80 pixels makes the tab 56 pixels taller.
					Int32 netGridHeight = this.netFlexGridStartDelay.Height;
					GridUtil.CreateActivityTimeTable(ModelData, netFlexGridStartDelay, loc.StartDelay, Activity.ActivityTimeTypeEnum.Hours, true, 3600, false, null);
					// The maximum height is the bottom of the last grid row plus 10 pixels.
					Size sz = new Size(netFlexGridStartDelay.Width, netFlexGridStartDelay.Rows[netFlexGridStartDelay.Rows.Count - 1].Bottom + 10);
					netFlexGridStartDelay.SetMaximumSize(sz);
					netFlexGridStartDelay.OnRowColChanged(0);
					netGridHeight = netFlexGridStartDelay.Height - netGridHeight;
					this.Height += netGridHeight;
				}

				//End delay
				if (refLoc != null && (refLoc.TimeDelayWhenFinished == null ? refLoc.TimeDelayWhenFinished != loc.TimeDelayWhenFinished : !refLoc.TimeDelayWhenFinished.EqualsTo(loc.TimeDelayWhenFinished)))
				{
					this.netFlexGridStartDelay.BackColor = ColorDifferent;
				}
				else if (refLoc == null)  //I.E. Just go in here the first time...
				{
					this.checkBoxUseEndDelay.Checked = loc.UseTimeDelayWhenFinished;
					// Passed by ref, so timeControl1 may replace the first place's
					// TimeDelayWhenFinished.
					this.timeControl1.LoadData(ref loc.TimeDelayWhenFinished, this.ModelData, 3600d);
				}

				if (i == 0)
				{
					refLoc = loc;
				}
			}

			// The flag is cleared and events are switched back on before the Tags are reset, which
			// leaves the tab unchanged and unmarked after loading.
			dirty = false;
			EnableEvents = true;
			ResetTAG(this.Controls);
		}

		/// <summary>
		/// Only leaf controls are cleared; containers keep their Tag and are searched recursively.
		/// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control c in ctr)
			{
				if (c.Controls.Count > 0)
					ResetTAG(c.Controls);
				else
					c.Tag = null;
			}
		}

		/// <summary>
		/// Used with ConvertAll in the constructor; a place of any other LocationData type makes
		/// the cast throw InvalidCastException.
		/// </summary>
		public static BackfillRecipientLocationData LocConverter(LocationData loc)
		{
			return (BackfillRecipientLocationData)loc; 
		}

		#endregion Methods 

		#region Properties (1+) 

		/// <summary>
		///  Property dirty.
		/// </summary>
		/// <value>The dirty.</value>
		public override bool Dirty
		{
			// Setting Dirty to false clears only the base flag, so the getter stays true while
			// timeControl1 still reports edits.
			get
			{
				// timeControl1 tracks its own edits, so the panel counts as dirty when either has
				// changed.
				return base.Dirty || timeControl1.Dirty;
			}
			set
			{
				base.Dirty = value;
			}
		}
		#endregion Properties 

		#region Event Handlers (4) 

		/// <summary>
		/// Shared by the amount box and the rock combo, and called by the three handlers below, so
		/// all edits are tracked through this one method.
		/// </summary>
		private void ControlValueChanged(object sender, EventArgs e)
		{
			// Tag = 1 marks the control as changed for SaveData.
			if (EnableEvents)
			{
				((Control)sender).Tag = 1;
				this.dirty = true;
			}
		}

		private void checkBoxUseStartDelay_CheckedChanged(object sender, EventArgs e)
		{
			// The grid is editable only while a start delay is in use.
			this.netFlexGridStartDelay.Enabled = this.checkBoxUseStartDelay.Checked;
			ControlValueChanged(sender, e);
		}

		private void netFlexGridStartDelay_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		private void checkBoxUseEndDelay_CheckedChanged(object sender, EventArgs e)
		{
			// As with the start delay, the end-delay editor follows the checkbox, including during
			// LoadData.
			this.timeControl1.Enabled = checkBoxUseEndDelay.Checked;
			ControlValueChanged(sender, e);
		}

		#endregion Event Handlers 

		#region Windows Designer Generated Code (2) 

		/// <summary>
		/// The designer-created container that owns imageList1 and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both the start-delay grid and timeControl1 begin disabled until their checkboxes are
		/// checked. The amount box accepts integers from 0 with no upper bound. The amount box and
		/// the combo are wired directly to ControlValueChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackfillRecipientGeneral));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.comboBoxRockType = new System.Windows.Forms.ComboBox();
			this.labelRockType = new System.Windows.Forms.Label();
			this.checkBoxUseStartDelay = new System.Windows.Forms.CheckBox();
			this.netFlexGridStartDelay = new NETFlexGrid.NETFlexGrid();
			this.textBoxAmount = new C1.Win.C1Input.C1NumericEdit();
			this.labelStartDelay = new System.Windows.Forms.Label();
			this.labelAamount = new System.Windows.Forms.Label();
			this.checkBoxUseEndDelay = new System.Windows.Forms.CheckBox();
			this.timeControl1 = new MineSimulator.Controls.DistributionControl();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridStartDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAmount)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.timeControl1);
			this.panelMain.Controls.Add(this.checkBoxUseEndDelay);
			this.panelMain.Controls.Add(this.comboBoxRockType);
			this.panelMain.Controls.Add(this.labelRockType);
			this.panelMain.Controls.Add(this.checkBoxUseStartDelay);
			this.panelMain.Controls.Add(this.netFlexGridStartDelay);
			this.panelMain.Controls.Add(this.textBoxAmount);
			this.panelMain.Controls.Add(this.labelStartDelay);
			this.panelMain.Controls.Add(this.labelAamount);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Properties.ico");
			// 
			// comboBoxRockType
			// 
			this.comboBoxRockType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRockType.FormattingEnabled = true;
			this.comboBoxRockType.Location = new System.Drawing.Point(133, 44);
			this.comboBoxRockType.Name = "comboBoxRockType";
			this.comboBoxRockType.Size = new System.Drawing.Size(141, 21);
			this.comboBoxRockType.TabIndex = 1;
			this.comboBoxRockType.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelRockType
			// 
			this.labelRockType.Location = new System.Drawing.Point(17, 47);
			this.labelRockType.Name = "labelRockType";
			this.labelRockType.Size = new System.Drawing.Size(161, 20);
			this.labelRockType.TabIndex = 12;
			this.labelRockType.Text = "Rock type to accept:";
			// 
			// checkBoxUseStartDelay
			// 
			this.checkBoxUseStartDelay.AutoSize = true;
			this.checkBoxUseStartDelay.Location = new System.Drawing.Point(20, 70);
			this.checkBoxUseStartDelay.Name = "checkBoxUseStartDelay";
			this.checkBoxUseStartDelay.Size = new System.Drawing.Size(96, 17);
			this.checkBoxUseStartDelay.TabIndex = 2;
			this.checkBoxUseStartDelay.Text = "Use start delay";
			this.checkBoxUseStartDelay.UseVisualStyleBackColor = true;
			this.checkBoxUseStartDelay.CheckedChanged += new System.EventHandler(this.checkBoxUseStartDelay_CheckedChanged);
			// 
			// netFlexGridStartDelay
			// 
			this.netFlexGridStartDelay.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridStartDelay.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.netFlexGridStartDelay.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridStartDelay.AutoAdjustSize = false;
			this.netFlexGridStartDelay.AutoClipboard = true;
			this.netFlexGridStartDelay.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:74;}\t1{Width:56;}\t2{Width:56;}\t3{Width:56;}\t";
			this.netFlexGridStartDelay.Enabled = false;
			this.netFlexGridStartDelay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.netFlexGridStartDelay.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridStartDelay.Location = new System.Drawing.Point(18, 102);
			this.netFlexGridStartDelay.Name = "netFlexGridStartDelay";
			this.netFlexGridStartDelay.Rows.Count = 1;
			this.netFlexGridStartDelay.Rows.DefaultSize = 19;
			this.netFlexGridStartDelay.Size = new System.Drawing.Size(255, 24);
			this.netFlexGridStartDelay.StyleInfo = resources.GetString("netFlexGridStartDelay.StyleInfo");
			this.netFlexGridStartDelay.TabIndex = 3;
			this.netFlexGridStartDelay.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridStartDelay_CellChanged);
			// 
			// textBoxAmount
			// 
			this.textBoxAmount.DataType = typeof(int);
			this.textBoxAmount.Location = new System.Drawing.Point(217, 19);
			this.textBoxAmount.Name = "textBoxAmount";
			this.textBoxAmount.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(0L, null, true, true)});
			this.textBoxAmount.Size = new System.Drawing.Size(56, 20);
			this.textBoxAmount.TabIndex = 0;
			this.textBoxAmount.Tag = null;
			this.textBoxAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxAmount.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			this.textBoxAmount.TextChanged += new System.EventHandler(this.ControlValueChanged);
			// 
			// labelStartDelay
			// 
			this.labelStartDelay.Location = new System.Drawing.Point(17, 90);
			this.labelStartDelay.Name = "labelStartDelay";
			this.labelStartDelay.Size = new System.Drawing.Size(161, 20);
			this.labelStartDelay.TabIndex = 9;
			this.labelStartDelay.Text = "Start delay h):";
			// 
			// labelAamount
			// 
			this.labelAamount.Location = new System.Drawing.Point(17, 19);
			this.labelAamount.Name = "labelAamount";
			this.labelAamount.Size = new System.Drawing.Size(161, 20);
			this.labelAamount.TabIndex = 8;
			this.labelAamount.Text = "Amount to backfill (t):";
			// 
			// checkBoxUseEndDelay
			// 
			this.checkBoxUseEndDelay.AutoSize = true;
			this.checkBoxUseEndDelay.Location = new System.Drawing.Point(20, 152);
			this.checkBoxUseEndDelay.Name = "checkBoxUseEndDelay";
			this.checkBoxUseEndDelay.Size = new System.Drawing.Size(94, 17);
			this.checkBoxUseEndDelay.TabIndex = 13;
			this.checkBoxUseEndDelay.Text = "Use end delay";
			this.checkBoxUseEndDelay.UseVisualStyleBackColor = true;
			this.checkBoxUseEndDelay.CheckedChanged += new System.EventHandler(this.checkBoxUseEndDelay_CheckedChanged);
			// 
			// timeControl1
			// 
			this.timeControl1.Enabled = false;
			this.timeControl1.Location = new System.Drawing.Point(18, 175);
			this.timeControl1.Name = "timeControl1";
			this.timeControl1.Size = new System.Drawing.Size(230, 68);
			this.timeControl1.TabIndex = 14;
			// 
			// BackfillRecipientGeneral
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "BackfillRecipientGeneral";
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridStartDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBoxAmount)).EndInit();
			this.ResumeLayout(false);

		}

		private ImageList imageList1;
		private ComboBox comboBoxRockType;
		private Label labelRockType;
		private CheckBox checkBoxUseStartDelay;
		private NETFlexGrid.NETFlexGrid netFlexGridStartDelay;
		private C1NumericEdit textBoxAmount;
		private Label labelStartDelay;
		private Label labelAamount;
		private CheckBox checkBoxUseEndDelay;
		/// <summary>
		/// Edits the end-delay distribution and keeps its own Dirty flag, which both SaveData and
		/// the Dirty property read.
		/// </summary>
		DistributionControl timeControl1;

		#endregion Windows Designer Generated Code 
	}
}
