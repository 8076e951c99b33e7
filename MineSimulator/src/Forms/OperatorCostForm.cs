/*
 * Edits the set of operator costs, each a named table of nine time periods with a start time, end
 * time and cost. LoadData fills a working list from Cloner.Clone of
 * ModelDataHolder.DefinedOperatorCosts and shows it in a sorted, owner-drawn list box. Selecting
 * an entry prints its table into the grid. Grid edits are parsed, range-checked and written
 * straight into that cost's CostData through the list box item. SaveData hands the whole working
 * list to the callback given at construction. Throughout, EnableEvents is switched off while the
 * form writes cells itself, so CellChanged does not treat those writes as user edits.
 */
namespace MineSimulator.Forms
{

	using MineSimulator;
	using SyvoLia.Baseclasses;
	using SimDataStorage;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class OperatorCostForm : SubScreenBase
	{
		/// <summary>
		/// Receives the working list in SaveData; the constructor rejects null, so SaveData can
		/// call it without a check.
		/// </summary>
		private OperatorCostForm.SaveOperatorCostDelegate SaveOperatorCostCallback;

		private string OperatorCostPropertiesCaption = "";

		/// <summary>
		/// Working list the dialogs add to, rename in and remove from; null when no costs were
		/// defined and none has been added yet.
		/// </summary>
		private OperatorCostList OperatorCosts;

		/// <summary>
		/// List box index handled last by SelectedIndexChanged; -1 means none. Comparing against it
		/// stops a reselection of the same entry from reprinting or re-saving.
		/// </summary>
		private int SelectedOperatorCostIndex = -1;

		/// <summary>
		/// Cleared only while SelectedIndexChanged reverts a failed selection, so the nested event
		/// raised by that revert skips SaveOperatorCost.
		/// </summary>
		private bool ShallSaveOperatorCost = true;

		private bool currentCostDirty;

		private Button buttonNew;

		private Button buttonRemove;

		private Button buttonRename;

		private Label labelInfotext;

		private GroupBox groupBoxProperties;

		private ListBox listBoxOperatorCosts;

		private Label labelOperatorCostName;

		private NETFlexGrid.NETFlexGrid netFlexGridCosts;

		private Label labelOperatorCosts;

		private Label labelOperatorCostNameCaption;

		private ExtendedPanel.ExtendedPanel panelControls;

		private IContainer components;

		/// <summary>
		/// Events stay off while Init and LoadData fill the controls, and dirty is cleared
		/// afterwards, so loading never counts as a user change. A null callback throws before any
		/// state is set.
		/// </summary>
		public OperatorCostForm(ModelDataHolder modelData, OperatorCostForm.SaveOperatorCostDelegate callback)
		:
		base(SubScreenBase.FormTypeEnum.OperatorCosts)
		{
			this.InitializeComponent();
			if (callback == null)
			{
				throw new Exception("The save callback for the operator cost form cannot be null!");
			}
			this.SaveOperatorCostCallback = callback;
			base.ModelData = modelData;
			base.EnableEvents = false;
			this.Init();
			this.LoadData(modelData);
			base.EnableEvents = true;
			base.dirty = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void FillOperatorCostList(OperatorCostList list)
		{
			this.listBoxOperatorCosts.Items.Clear();
			OperatorCostInfo operatorCostInfo = null;
			for (int i = 0; i < list.Count; i++)
			{
				operatorCostInfo = new OperatorCostInfo(list[i]);
				this.listBoxOperatorCosts.Items.Add(operatorCostInfo);
			}
		}

		private void Init()
		{
			// With the CG feature, the list cannot be changed and the grid is read-only, so the
			// form only displays costs.
			if (CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.CG))
			{
				this.buttonNew.Visible = (this.buttonRemove.Visible = (this.buttonRename.Visible = false));
				this.netFlexGridCosts.AllowEditing = false;
			}
			base.formName = MineSim.OperatorCostForm_MainCaption_Text;
			base.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.OperatorCostPropertiesCaption = MineSim.OperatorCostForm_OperatorCostPropertiesCaption_Text;
			this.ShowPropertyControls(false);
			// Row 0 holds the column captions. Rows 1–3, 4–6 and 7–9 each share one day caption,
			// giving three day groups of three periods. The cost caption is formatted with the
			// model's currency.
			this.netFlexGridCosts.SuspendLayout();
			this.netFlexGridCosts[0, 0] = MineSim.OCostForm_DayCaption_Text;
			this.netFlexGridCosts[0, 1] = MineSim.OCostForm_FromCaption_Text;
			this.netFlexGridCosts[0, 2] = MineSim.OCostForm_ToCaption_Text;
			this.netFlexGridCosts[0, 3] = string.Format(MineSim.OCostForm_CostCaption_Text, base.ModelData.Settings.Currency);
			this.netFlexGridCosts[1, 0] = MineSim.OCostForm_MonFriCaption_Text;
			this.netFlexGridCosts[2, 0] = MineSim.OCostForm_MonFriCaption_Text;
			this.netFlexGridCosts[3, 0] = MineSim.OCostForm_MonFriCaption_Text;
			this.netFlexGridCosts[4, 0] = MineSim.OCostForm_SatCaption_Text;
			this.netFlexGridCosts[5, 0] = MineSim.OCostForm_SatCaption_Text;
			this.netFlexGridCosts[6, 0] = MineSim.OCostForm_SatCaption_Text;
			this.netFlexGridCosts[7, 0] = MineSim.OCostForm_SunCaption_Text;
			this.netFlexGridCosts[8, 0] = MineSim.OCostForm_SunCaption_Text;
			this.netFlexGridCosts[9, 0] = MineSim.OCostForm_SunCaption_Text;
			this.netFlexGridCosts.OnRowColChanged(0);
			this.netFlexGridCosts.ResumeLayout(true);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(OperatorCostForm));
			this.listBoxOperatorCosts = new ListBox();
			this.groupBoxProperties = new GroupBox();
			this.netFlexGridCosts = new NETFlexGrid.NETFlexGrid();
			this.labelOperatorCostNameCaption = new Label();
			this.labelOperatorCostName = new Label();
			this.labelInfotext = new Label();
			this.buttonNew = new Button();
			this.buttonRename = new Button();
			this.buttonRemove = new Button();
			this.labelOperatorCosts = new Label();
			this.panelControls = new ExtendedPanel.ExtendedPanel();
			this.groupBoxProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridCosts)).BeginInit();
			this.panelControls.SuspendLayout();
			base.SuspendLayout();
			this.listBoxOperatorCosts.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
			this.listBoxOperatorCosts.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBoxOperatorCosts.Location = new Point(88, 40);
			this.listBoxOperatorCosts.Name = "listBoxOperatorCosts";
			this.listBoxOperatorCosts.Size = new Size(120, 238);
			this.listBoxOperatorCosts.Sorted = true;
			this.listBoxOperatorCosts.TabIndex = 3;
			this.listBoxOperatorCosts.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxOperatorCosts_DrawItem);
			this.listBoxOperatorCosts.SelectedIndexChanged += new System.EventHandler(this.listBoxOperatorCosts_SelectedIndexChanged);
			this.groupBoxProperties.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.groupBoxProperties.Controls.Add(this.netFlexGridCosts);
			this.groupBoxProperties.Controls.Add(this.labelOperatorCostNameCaption);
			this.groupBoxProperties.Controls.Add(this.labelOperatorCostName);
			this.groupBoxProperties.Controls.Add(this.labelInfotext);
			this.groupBoxProperties.Location = new Point(216, 32);
			this.groupBoxProperties.Name = "groupBoxProperties";
			this.groupBoxProperties.Size = new Size(347, 259);
			this.groupBoxProperties.TabIndex = 4;
			this.groupBoxProperties.TabStop = false;
			this.groupBoxProperties.Text = "Properties";
			this.groupBoxProperties.Resize += new System.EventHandler(this.groupBoxProperties_Resize);
			this.netFlexGridCosts.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridCosts.AutoAdjustSize = false;
			this.netFlexGridCosts.AutoClipboard = true;
			this.netFlexGridCosts.ColumnInfo = "4,1,0,0,0,85,Columns:0{Width:64;}\t1{Width:75;Name:\"StartTime\";}\t2{Width:75;Name:\"EndTime\";}\t3{Width:70;Name:\"Cost\";}\t";
			this.netFlexGridCosts.EnableContextMenu = true;
			this.netFlexGridCosts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.netFlexGridCosts.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.netFlexGridCosts.Location = new Point(16, 48);
			this.netFlexGridCosts.Name = "netFlexGridCosts";
			this.netFlexGridCosts.Rows.Count = 10;
			this.netFlexGridCosts.Rows.DefaultSize = 19;
			this.netFlexGridCosts.Size = new Size(314, 198);
			this.netFlexGridCosts.StyleInfo = resources.GetString("netFlexGridCosts.StyleInfo");
			this.netFlexGridCosts.TabIndex = 0;
			this.netFlexGridCosts.Visible = false;
			this.netFlexGridCosts.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCosts_BeforeEdit);
			this.netFlexGridCosts.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCosts_AfterEdit);
			this.netFlexGridCosts.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCosts_CellChanged);
			this.labelOperatorCostNameCaption.Location = new Point(16, 24);
			this.labelOperatorCostNameCaption.Name = "labelOperatorCostNameCaption";
			this.labelOperatorCostNameCaption.Size = new Size(88, 16);
			this.labelOperatorCostNameCaption.TabIndex = 2;
			this.labelOperatorCostNameCaption.Text = "Name:";
			this.labelOperatorCostNameCaption.Visible = false;
			this.labelOperatorCostName.Location = new Point(112, 24);
			this.labelOperatorCostName.Name = "labelOperatorCostName";
			this.labelOperatorCostName.Size = new Size(120, 16);
			this.labelOperatorCostName.TabIndex = 2;
			this.labelOperatorCostName.Text = "Operator cost name";
			this.labelOperatorCostName.Visible = false;
			this.labelInfotext.Location = new Point(56, 16);
			this.labelInfotext.Name = "labelInfotext";
			this.labelInfotext.Size = new Size(200, 64);
			this.labelInfotext.TabIndex = 2;
			this.labelInfotext.Text = "No operator cost selected";
			this.buttonNew.Location = new Point(16, 40);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new Size(64, 23);
			this.buttonNew.TabIndex = 0;
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			this.buttonRename.Enabled = false;
			this.buttonRename.Location = new Point(16, 72);
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Size = new Size(64, 23);
			this.buttonRename.TabIndex = 1;
			this.buttonRename.Text = "Rename...";
			this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new Point(16, 104);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new Size(64, 23);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "Remove...";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			this.labelOperatorCosts.Location = new Point(88, 24);
			this.labelOperatorCosts.Name = "labelOperatorCosts";
			this.labelOperatorCosts.Size = new Size(120, 16);
			this.labelOperatorCosts.TabIndex = 2;
			this.labelOperatorCosts.Text = "Defined operator costs";
			this.panelControls.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			((ExtendedPanel.CornerCtrl)this.panelControls).BorderColor = Color.Gray;
			this.panelControls.CaptionColorOne = Color.White;
			this.panelControls.CaptionColorTwo = Color.FromArgb(155, 255, 165, 0);
			this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.panelControls.CaptionTextColor = Color.Black;
			this.panelControls.Controls.Add(this.labelOperatorCosts);
			this.panelControls.Controls.Add(this.buttonRename);
			this.panelControls.Controls.Add(this.listBoxOperatorCosts);
			this.panelControls.Controls.Add(this.groupBoxProperties);
			this.panelControls.Controls.Add(this.buttonNew);
			this.panelControls.Controls.Add(this.buttonRemove);
			this.panelControls.DirectionCtrlColor = Color.DarkGray;
			this.panelControls.DirectionCtrlHoverColor = Color.Orange;
			this.panelControls.Location = new Point(8, 8);
			this.panelControls.Name = "panelControls";
			this.panelControls.ShowCaption = false;
			this.panelControls.Size = new Size(571, 307);
			this.panelControls.TabIndex = 1;
			base.Controls.Add(this.panelControls);
			base.Name = "OperatorCostForm";
			base.Size = new Size(587, 323);
			this.groupBoxProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridCosts)).EndInit();
			this.panelControls.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Showing or hiding the property controls and enabling Rename and Remove follow any
		/// selection change. Only a move to a different, real entry commits pending edits and
		/// reprints the grid.
		/// </summary>
		private void listBoxOperatorCosts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool hasSelection = this.listBoxOperatorCosts.SelectedIndex >= 0;
			this.ShowPropertyControls(hasSelection);
			if (this.listBoxOperatorCosts.SelectedIndex >= 0 && this.listBoxOperatorCosts.SelectedIndex != this.SelectedOperatorCostIndex)
			{
				try
				{
					if (this.CurrentCostDirty)
					{
						this.SaveOperatorCost();
					}
				}
				catch
				{
					// Saving failed, so the old selection is restored. Setting SelectedIndex
					// re-enters this handler, and the flag keeps that nested call from saving
					// again.
					this.ShallSaveOperatorCost = false;
					this.listBoxOperatorCosts.SelectedIndex = this.SelectedOperatorCostIndex;
					this.ShallSaveOperatorCost = true;
					return;
				}
				OperatorCost cost = ((OperatorCostInfo) this.listBoxOperatorCosts.Items[this.listBoxOperatorCosts.SelectedIndex]).Cost;
				// After a failed save that was not reverted, the grid keeps its unsaved values
				// instead of being overwritten.
				if (!this.CurrentCostDirty)
				{
					this.PrintOperatorCostProperties(cost);
				}
			}
			this.SelectedOperatorCostIndex = this.listBoxOperatorCosts.SelectedIndex;
			this.buttonRemove.Enabled = (this.buttonRename.Enabled = hasSelection);
		}

		public override void LoadData(ModelDataHolder modelData)
		{
			base.LoadData(modelData);
			if (ModelDataHolder.DefinedOperatorCosts != null)
			{
				// The working list comes from Cloner.Clone of the static list, and the form edits
				// that copy. SaveData passes it on through the callback.
				this.OperatorCosts = (OperatorCostList) Cloner.Clone(ModelDataHolder.DefinedOperatorCosts);
				this.FillOperatorCostList(this.OperatorCosts);
			}
			else
			{
				this.OperatorCosts = null;
				this.listBoxOperatorCosts.Items.Clear();
			}
			if (this.listBoxOperatorCosts.Items.Count > 0)
			{
				// Selecting the first displayed entry raises SelectedIndexChanged, which prints
				// its table into the grid.
				this.listBoxOperatorCosts.SelectedIndex = 0;
			}
			this.CurrentCostDirty = false;
			base.dirty = false;
		}

		/// <summary>
		/// Commits any pending grid edit first. If that throws, verification fails with an empty
		/// Error and base.Verify is not reached.
		/// </summary>
		public override bool Verify(out string Error)
		{
			Error = "";
			try
			{
				if (this.CurrentCostDirty)
				{
					this.SaveOperatorCost();
				}
			}
			catch
			{
				return false;
			}
			return base.Verify(out Error);
		}

		public override void SaveData()
		{
			base.SaveData();
			// Hands over the working list, which is null if none was loaded or created.
			this.SaveOperatorCostCallback(this.OperatorCosts);
		}

		private void ShowPropertyControls(bool show)
		{
			this.labelOperatorCostNameCaption.Visible = show;
			this.labelOperatorCostName.Visible = show;
			this.netFlexGridCosts.Visible = show;
			this.labelInfotext.Visible = !show;
		}

		/// <summary>
		/// Does nothing while a failed selection is being reverted. Otherwise it clears the
		/// per-cost flag and marks the whole form dirty.
		/// </summary>
		private void SaveOperatorCost()
		{
			if (this.ShallSaveOperatorCost)
			{
				OperatorCost cost = ((OperatorCostInfo) this.listBoxOperatorCosts.Items[this.SelectedOperatorCostIndex]).Cost;
				this.CurrentCostDirty = false;
				base.dirty = true;
			}
		}

		/// <summary>
		/// Times are stored as decimal hours and shown as hh:mm; for example 7.5 prints as "07:30".
		/// The cost is shown truncated to an integer. Events are off so these writes do not reach
		/// the CellChanged handler.
		/// </summary>
		private void PrintOperatorCostProperties(OperatorCost cost)
		{
			this.groupBoxProperties.Text = string.Format(this.OperatorCostPropertiesCaption, cost.Name);
			this.labelOperatorCostName.Text = cost.Name;
			base.EnableEvents = false;
			this.netFlexGridCosts.SuspendLayout();
			for (int i = 0; i < cost.CostData.GetLength(0); i++)
			{
				this.netFlexGridCosts[i + this.netFlexGridCosts.Rows.Fixed, "StartTime"] = string.Format("{0:00}:{1:00}", (int) cost.CostData[i, 0], cost.CostData[i, 0] % 1.0 * 60.0);
				this.netFlexGridCosts[i + this.netFlexGridCosts.Rows.Fixed, "EndTime"] = string.Format("{0:00}:{1:00}", (int) cost.CostData[i, 1], cost.CostData[i, 1] % 1.0 * 60.0);
				this.netFlexGridCosts[i + this.netFlexGridCosts.Rows.Fixed, "Cost"] = (int) cost.CostData[i, 2];
			}
			this.netFlexGridCosts.ResumeLayout(true);
			base.EnableEvents = true;
		}

		/// <summary>
		/// Setting true also sets the form's dirty flag, but setting false leaves that flag as it
		/// is. A cleared edit still counts as a form change.
		/// </summary>
		private bool CurrentCostDirty
		{
			get
			{
				return this.currentCostDirty;
			}
			set
			{
				if (value)
				{
					base.dirty = true;
				}
				this.currentCostDirty = value;
			}
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// The dialog repeats until the name passes CheckString or the user cancels. The list
			// box index held before the add decides how the new entry is shown.
			OperatorCost operatorCost = new OperatorCost(Guid.Empty);
			bool nameAccepted = true;
			DialogResult dialogResult = DialogResult.Cancel;
			InputForm inputForm = new InputForm(operatorCost.Name, "Enter a new name for the operator cost.", "Operator cost name", InputForm.InputModeEnum.Normal);
			do
			{
				nameAccepted = true;
				dialogResult = inputForm.ShowDialog(this);
				if (dialogResult == DialogResult.OK && !SimCore.CHelper.Instance.CheckString(inputForm.Answer))
				{
					MessageBox.Show(string.Format("The name {0} isn't a valid operator cost name!", inputForm.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					nameAccepted = false;
				}
			}
			while (!nameAccepted);
			if (dialogResult == DialogResult.OK)
			{
				int selectedIndex = this.listBoxOperatorCosts.SelectedIndex;
				operatorCost.Name = inputForm.Answer;
				if (this.OperatorCosts == null)
				{
					this.OperatorCosts = new OperatorCostList();
				}
				this.OperatorCosts.Add(operatorCost);
				OperatorCostInfo operatorCostInfo = new OperatorCostInfo(operatorCost);
				// Pending edits of the previous cost are saved first: under Mono, adding to the
				// sorted list raises SelectedIndexChanged with -1, which drops the previous index.
				if (this.CurrentCostDirty)
				{
					this.SaveOperatorCost();
				}
				int newIndex = this.listBoxOperatorCosts.Items.Add(operatorCostInfo);
				// If the new entry lands at the index already selected, SelectedIndexChanged sees
				// no change and would not print it. That case prints the grid directly.
				if (selectedIndex != newIndex)
				{
					this.listBoxOperatorCosts.SelectedIndex = newIndex;
				}
				else
				{
					this.listBoxOperatorCosts.SelectedIndex = newIndex;
					this.PrintOperatorCostProperties(operatorCost);
				}
				base.dirty = true;
			}
		}

		/// <summary>
		/// Pending edits are committed before the dialog opens. An invalid or duplicate name leaves
		/// the old name in place.
		/// </summary>
		private void buttonRename_Click(object sender, System.EventArgs e)
		{
			OperatorCostInfo operatorCostInfo = (OperatorCostInfo) this.listBoxOperatorCosts.Items[this.listBoxOperatorCosts.SelectedIndex];
			if (this.CurrentCostDirty)
			{
				this.SaveOperatorCost();
			}
			InputForm inputForm = new InputForm(operatorCostInfo.Name, "Enter a new name for the operator cost.", "Operator cost name", InputForm.InputModeEnum.Normal);
			if (inputForm.ShowDialog(this) == DialogResult.OK)
			{
				if (!SimCore.CHelper.Instance.CheckString(inputForm.Answer))
				{
					MessageBox.Show(string.Format("The name {0} isn't a valid operator cost name!", inputForm.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				int index = 0;
				// The match is exact and case-sensitive, against the names in
				// the working list.
				while (index < this.OperatorCosts.Count && !(this.OperatorCosts[index].Name == inputForm.Answer))
				{
					index++;
				}
				// The search includes the entry being renamed, so renaming "A" to "A" is rejected
				// as not unique.
				if (index < this.OperatorCosts.Count)
				{
					MessageBox.Show("The operator cost name isn't unique!\nThe old name will be preserved!", "Operator cost name", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				// The name is set through the list box item, and Refresh redraws it because
				// DrawItem reads Name.
				operatorCostInfo.Name = inputForm.Answer;
				this.listBoxOperatorCosts.Refresh();
				this.PrintOperatorCostProperties(operatorCostInfo.Cost);
				base.dirty = true;
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			OperatorCostInfo operatorCostInfo = (OperatorCostInfo) this.listBoxOperatorCosts.Items[this.listBoxOperatorCosts.SelectedIndex];
			string text = string.Format("Do you want to remove the operator cost {0}?\nThis will affect all simulation which uses this operator cost!", operatorCostInfo.Name);
			if (MessageBox.Show(text, "Remove operator cost", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
			{
				this.OperatorCosts.Remove(operatorCostInfo.Cost);
				this.listBoxOperatorCosts.Items.RemoveAt(this.listBoxOperatorCosts.SelectedIndex);
				// The pending-edit flag belonged to the removed cost, so it is cleared rather than
				// saved.
				this.CurrentCostDirty = false;
				base.dirty = true;
			}
		}

		/// <summary>
		/// Draws each entry by its Name. An empty list box can raise DrawItem with index -1, where
		/// Items[-1] throws. The catch then draws the form's Text, or the item's ToString for other
		/// failures.
		/// </summary>
		private void listBoxOperatorCosts_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			e.DrawFocusRectangle();
			Rectangle bounds = e.Bounds;
			using (SolidBrush solidBrush = new SolidBrush(e.ForeColor))
			{
				try
				{
					OperatorCostInfo operatorCostInfo = (OperatorCostInfo) this.listBoxOperatorCosts.Items[e.Index];
					e.Graphics.DrawString(operatorCostInfo.Name, e.Font, solidBrush, (float) bounds.Left, (float) bounds.Top);
				}
				catch
				{
					if (e.Index != -1)
					{
						e.Graphics.DrawString(this.listBoxOperatorCosts.Items[e.Index].ToString(), e.Font, solidBrush, (float) bounds.Left, (float) bounds.Top);
					}
					else
					{
						e.Graphics.DrawString(base.Text, e.Font, solidBrush, (float) bounds.Left, (float) bounds.Top);
					}
				}
			}
		}

		/// <summary>
		/// Only data cells of a selected cost are handled. Start and end times (columns 1 and 2)
		/// are parsed, checked and linked to the neighbouring period; the cost column takes a
		/// non-negative integer.
		/// </summary>
		private void netFlexGridCosts_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (this.listBoxOperatorCosts.SelectedIndex >= 0 && e.Col > 0 && e.Row > 0)
			{
				base.EnableEvents = false;
				OperatorCost cost = ((OperatorCostInfo) this.listBoxOperatorCosts.Items[this.listBoxOperatorCosts.SelectedIndex]).Cost;
				switch (e.Col)
				{
				case 1:
				case 2:
				{
					string cellText = (string) this.netFlexGridCosts[e.Row, e.Col];
					int hours = 0;
					int minutes = 0;
					// Three formats are tried in turn: "8" gives 8:00; "7.25" is rejected by
					// int.Parse, and double.Parse gives 7:15; "7:30" fails both and is split at
					// the colon. Text with no usable colon sets minutes to -1 so it fails the
					// range check.
					try
					{
						hours = int.Parse(cellText, System.Globalization.NumberStyles.Any);
					}
					catch (Exception)
					{
						try
						{
							double decimalHours = double.Parse(cellText, System.Globalization.NumberStyles.Any);
							hours = (int) decimalHours;
							minutes = (int) (decimalHours % 1.0 * 60.0);
						}
						catch
						{
							try
							{
								int colonIndex = cellText.IndexOf(":");
								if (colonIndex > 0)
								{
									hours = int.Parse(cellText.Substring(0, colonIndex), System.Globalization.NumberStyles.Any);
									if (colonIndex < cellText.Length - 1)
									{
										minutes = int.Parse(cellText.Substring(colonIndex + 1));
									}
								}
								else
								{
									minutes = -1;
								}
							}
							catch
							{
								minutes = -1;
							}
						}
					}
					// Accepts 0:00 to 23:59, plus exactly 24:00. For example, "24:00" passes
					// through the second clause, while "24:30" gets the error marker written into
					// the cell.
					if ((minutes < 0 || minutes >= 60 || hours < 0 || hours >= 24) && (minutes != 0 || hours != 24))
					{
						this.netFlexGridCosts[e.Row, e.Col] = "Fel!";
					}
					else
					{
						this.CurrentCostDirty = true;
						// Converts to decimal hours, so 7:30 becomes 7.5 in CostData.
						double timeInHours = (double) hours + (double) minutes / 60.0;
						this.netFlexGridCosts[e.Row, e.Col] = string.Format("{0}:{1:00}", hours, minutes);
						if (e.Col == 1)
						{
							// In a day group, a period's start time is tied to the previous
							// period's end time, so both are changed together. The first row of
							// each group keeps its stored start time and is redrawn from CostData;
							// BeforeEdit already blocks editing it.
							if ((e.Row - this.netFlexGridCosts.Rows.Fixed) % 3 != 0)
							{
								if (e.Row == this.netFlexGridCosts.Rows.Fixed)
								{
									this.netFlexGridCosts[this.netFlexGridCosts.Rows.Count - 1, "EndTime"] = string.Format("{0}:{1:00}", hours, minutes);
									cost.CostData[cost.CostData.GetLength(0) - 1, 1] = timeInHours;
								}
								else
								{
									this.netFlexGridCosts[e.Row - 1, "EndTime"] = string.Format("{0}:{1:00}", hours, minutes);
									cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed - 1, 1] = timeInHours;
								}
								cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed] = timeInHours;
							}
							else
							{
								try
								{
									this.netFlexGridCosts[e.Row, e.Col] = string.Format("{0}:{1:00}", (int) cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed], cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed] % 1.0 * 60.0);
								}
								catch (Exception ex)
								{
									System.Console.WriteLine(ex.Message);
								}
							}
						}
						else
						{
							if (e.Col == 2)
							{
								// Likewise, an end time also becomes the next period's start time.
								// The last row of each group is redrawn from CostData instead.
								if ((e.Row - this.netFlexGridCosts.Rows.Fixed) % 3 != 2)
								{
									if (e.Row == this.netFlexGridCosts.Rows.Count - 1)
									{
										this.netFlexGridCosts[this.netFlexGridCosts.Rows.Fixed, "StartTime"] = string.Format("{0}:{1:00}", hours, minutes);
										cost.CostData[0, 0] = timeInHours;
									}
									else
									{
										this.netFlexGridCosts[e.Row + 1, "StartTime"] = string.Format("{0}:{1:00}", hours, minutes);
										cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed + 1, 0] = timeInHours;
									}
									cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed] = timeInHours;
								}
								else
								{
									this.netFlexGridCosts[e.Row, e.Col] = string.Format("{0}:{1:00}", (int) cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed], cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed] % 1.0 * 60.0);
								}
							}
						}
					}
					break;
				}
				case 3:
					try
					{
						// The dirty flag is set before the sign check, so a rejected negative cost
						// still marks the cost as changed. The catch restores the stored value for
						// any bad input.
						int enteredCost = int.Parse((string) this.netFlexGridCosts[e.Row, e.Col], System.Globalization.NumberStyles.Integer);
						this.CurrentCostDirty = true;
						if (enteredCost < 0)
						{
							throw new Exception(MineSim.OCostForm_CostError_Text);
						}
						cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed] = (double) enteredCost;
					}
					catch
					{
						this.netFlexGridCosts[e.Row, e.Col] = cost.CostData[e.Row - this.netFlexGridCosts.Rows.Fixed, e.Col - this.netFlexGridCosts.Cols.Fixed];
					}
					break;
				}
				base.EnableEvents = true;
			}
		}

		/// <summary>
		/// Blocks the cells that AfterEdit refuses to link. With row 0 as the only fixed row, start
		/// times in rows 1, 4 and 7 and end times in rows 3, 6 and 9 cannot be edited.
		/// </summary>
		private void netFlexGridCosts_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			int fixedRows = this.netFlexGridCosts.Rows.Fixed;
			if (e.Col == 1 && e.Row % 3 == fixedRows)
			{
				e.Cancel = true;
				return;
			}
			if (e.Col == 2 && e.Row % 3 == 0)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Turns a cell change into the same handling as AfterEdit, then reports it through
		/// ControlValueChanged. The EnableEvents check makes the form's own cell writes pass
		/// through without effect.
		/// </summary>
		private void netFlexGridCosts_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (base.EnableEvents)
			{
				this.netFlexGridCosts_AfterEdit(sender, e);
				this.ControlValueChanged();
			}
		}

		/// <summary>
		/// Caps the grid's size so it keeps equal left and right margins and an 8-pixel bottom
		/// margin. For example, a client width of 340 with the grid at Left 16 gives a maximum
		/// width of 308.
		/// </summary>
		private void groupBoxProperties_Resize(object sender, System.EventArgs e)
		{
			Size clientSize = this.groupBoxProperties.ClientSize;
			Size size = new Size(clientSize.Width - this.netFlexGridCosts.Left * 2, this.groupBoxProperties.ClientSize.Height - this.netFlexGridCosts.Top - 8);
			this.netFlexGridCosts.SetMaximumSize(size);
			this.netFlexGridCosts.OnRowColChanged(0);
		}

		/// <summary>
		/// Signature of the save callback, which receives the form's working list.
		/// </summary>
		public delegate void SaveOperatorCostDelegate(OperatorCostList list);
	}
}
