/*
 * Edits a list of resource pool entries (pool GUID, count, desired) against the pools defined in
 * ModelData. The constructor clones the caller's list into ResourcePools and fills the grid with
 * one row per entry; each row's UserData is a RowInfo holding that entry and its two buttons. Cell
 * edits, the per-row edit and remove buttons, and the New button all change the working copy and
 * set Dirty. SetSize resizes the grid, panel and form after rows change. OK publishes the working
 * copy as ConfiguredList; Cancel leaves it untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using C1.Win.C1FlexGrid;


using SyvoLia.Baseclasses;
using ExtendedPanel;
using NETFlexGrid;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Summary description for ResourcePoolsForm.
	/// </summary>
	public class ResourcePoolsForm : System.Windows.Forms.Form
	{
		protected ModelDataHolder ModelData;
		/// <summary>
		/// Stays null unless OK is clicked with at least one entry; it then refers to the working
		/// list itself, not a copy.
		/// </summary>
		public ResourcePoolInformationList ConfiguredList = null;
		public bool Dirty = false;

		/// <summary>
		/// Cleared while LoadData writes cells, so CellChanged neither marks Dirty nor writes back
		/// during loading.
		/// </summary>
		private bool EnableDirtyFlag = true;

		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label labelInfo;

		/// <summary>
		/// Working copy of the caller's list, so edits can be dropped by cancelling.
		/// </summary>
		private ResourcePoolInformationList ResourcePools = null;

		private ExtendedPanel.ExtendedPanel panelMain;
		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.Button buttonNew;
		private NETFlexGrid.NETFlexGrid netFlexGridResourcePools;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ResourcePoolsForm(ModelDataHolder modelData, 
			ResourcePoolInformationList pools)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must be set before LoadData, because each row looks up its pool name in
			// ModelData.ResourcePools.
			ModelData = modelData;

			Init();
			LoadData(pools);
		}
		private void Init()
		{
			this.BackColor = DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			if (DataStorage.DialogIcon != null)
				Icon = DataStorage.DialogIcon;
		}
		private void LoadData(ResourcePoolInformationList pools)
		{
			EnableDirtyFlag = false;

			// copy actual set to be able to cancel
			if (pools != null)
				ResourcePools = Cloner.Clone(pools) as ResourcePoolInformationList;
			else
				ResourcePools = new ResourcePoolInformationList();

			// Only the header row (row 0) remains, so data rows start at index 1 and the handlers
			// skip row 0.
			netFlexGridResourcePools.Rows.Count = 1;
			ResourcePoolInformation pi = null;

			if (ResourcePools.Count > 0)
			{
				for (int i = 0; i < ResourcePools.Count; i++)
				{
					pi = ResourcePools[i];
					PrintResourcePoolRow(pi, null);
				}

				SetSize();
				netFlexGridResourcePools.Visible = true;
				labelInfo.Visible = false;

				// Each model pool may appear once, so New is disabled when all are listed; for
				// example, 3 entries against 3 model pools.
				if (ResourcePools.Count == ModelData.ResourcePools.Count)
					buttonNew.Enabled = false;
			}

			EnableDirtyFlag = true;
		}
		/// <summary>
		/// With printRow null a row is appended, otherwise that row is overwritten. Column 3 holds
		/// the owner-drawn buttons. The FindPool result is used unchecked, so the entry's GUID must
		/// exist in the model.
		/// </summary>
		private void PrintResourcePoolRow(ResourcePoolInformation pi, Row printRow)
		{
			ResourcePoolData rpd = null;


			Row row = printRow;
			if (printRow == null)
				row = netFlexGridResourcePools.Rows.Add();

			rpd = ModelData.ResourcePools.FindPool(pi.ResourcePoolGuid);
			row.UserData = new RowInfo(pi);
			row[0] = rpd.Name;
			row[1] = pi.Count;
			row[2] = pi.Desired;
		}
		private void SetSize()
		{
			int oldHeight = netFlexGridResourcePools.Height;

			// Worked example: grid height 21 and last row bottom 38 give diff 17, so the grid
			// limit becomes 21+17+5 and the panel and form grow by 17. After a removal, diff is
			// negative and they shrink.
			int diff = netFlexGridResourcePools.Rows[netFlexGridResourcePools.Rows.Count-1].Bottom
				- oldHeight;
			netFlexGridResourcePools.SetMaximumSize(
				new Size(netFlexGridResourcePools.Width+5, netFlexGridResourcePools.Height+diff+5));
			netFlexGridResourcePools.OnRowColChanged();

			panelMain.Height += diff;
			Height += diff;
		}
		private void netFlexGridResourcePools_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (EnableDirtyFlag && e.Row > 0)
			{
				// Only columns 1 (count) and 2 (desired) map to entry fields.
				if (e.Col == 1 || e.Col == 2)
				{
					switch(e.Col)
					{
						case 1:
						{
							// Text that does not convert to an int is ignored: the entry keeps its
							// old value and Dirty is not set.
							try 
							{
								int newValue = Convert.ToInt32(netFlexGridResourcePools[e.Row, e.Col]);
								RowInfo ri = (RowInfo)netFlexGridResourcePools.Rows[e.Row].UserData;
								ri.PoolInfo.Count = newValue;
								Dirty = true;
							} 
							catch
							{
							}
							break;
						}
						case 2:
						{
							try 
							{
								int newValue = Convert.ToInt32(netFlexGridResourcePools[e.Row, e.Col]);
								RowInfo ri = (RowInfo)netFlexGridResourcePools.Rows[e.Row].UserData;
								ri.PoolInfo.Desired = newValue;
								Dirty = true;
							} 
							catch
							{
							}
							break;
						}
					}
				}
			}
		}

		private void netFlexGridResourcePools_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			// The default cell is painted, then two real Buttons are laid over it: edit on the
			// left half, remove on the right half.
			if (e.Row > 0 && e.Col == 3)
			{
				e.DrawCell();

				// create edit button
				Button b = null;
				RowInfo ri = (RowInfo)netFlexGridResourcePools.Rows[e.Row].UserData;
				// Buttons are created once per row and cached in RowInfo, then moved on every
				// paint so they follow the cell rectangle.
				if (ri.EditButton == null)
				{
					b = new Button();
					b.Text = "";
					b.Image = imageList1.Images[1];
					ri.EditButton = b;
					((C1FlexGrid)sender).Controls.Add(b);
					b.BackColor = SystemColors.Control;
					b.Click += new EventHandler(EditButton_Click);
				}
				else
				{
					b = ri.EditButton;
				}
				Rectangle r = ((C1FlexGrid)sender).GetCellRect(e.Row, e.Col, false);
				b.Location = new Point(r.Left, r.Top);
				b.Size = new Size(r.Width/2, r.Height);
				// The Tag carries the RowInfo to the click handlers.
				b.Tag = ri;


				// create remove button
				if (ri.RemoveButton == null)
				{
					b = new Button();
					b.Text = "";
					b.Image = imageList1.Images[0];
					ri.RemoveButton = b;
					((C1FlexGrid)sender).Controls.Add(b);
					b.BackColor = SystemColors.Control;
					b.Click += new EventHandler(RemoveButton_Click);
				}
				else
				{
					b = ri.RemoveButton;
				}
				b.Location = new Point(r.Left + r.Width/2, r.Top);
				b.Size = new Size(r.Width/2, r.Height);
				b.Tag = ri;

				e.Handled = true;
			}
		}

		private void EditButton_Click(object sender, EventArgs e)
		{
			RowInfo ri = (RowInfo)((Button)sender).Tag;
			 
			NewEditResourcePoolForm nerpf = new NewEditResourcePoolForm(ModelData, ri.PoolInfo, ResourcePools);
			// Nothing changes when the dialog is cancelled or the same pool is picked again.
			if (nerpf.ShowDialog() == DialogResult.OK &&
				nerpf.SelectedResourcePool.GUID != ri.PoolInfo.ResourcePoolGuid)
			{
				ri.PoolInfo.ResourcePoolGuid = nerpf.SelectedResourcePool.GUID;
				// Finds the row whose entry now has the new GUID, which is this entry's row, and
				// reprints it to show the new pool name.
				int i = 1;
				for (; i < netFlexGridResourcePools.Rows.Count; i++)
					if (((RowInfo)netFlexGridResourcePools.Rows[i].UserData).PoolInfo.ResourcePoolGuid == 
						ri.PoolInfo.ResourcePoolGuid)
						break;

				PrintResourcePoolRow(ri.PoolInfo, netFlexGridResourcePools.Rows[i]);
				Dirty = true;
			}
		}
		private void RemoveButton_Click(object sender, EventArgs e)
		{
			RowInfo ri = (RowInfo)((Button)sender).Tag;

			ResourcePoolData rpd = ModelData.ResourcePools.FindPool(ri.PoolInfo.ResourcePoolGuid);
			if (MessageBox.Show(
				string.Format("Do you want to remove the {0} resource pool?", rpd.Name),
				"Remove resource pool", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// Both searches match by GUID, so they rely on each GUID appearing only once in
				// the list.
				int i = 0;
				for (; i < ResourcePools.Count; i++)
					if (ResourcePools[i].ResourcePoolGuid == ri.PoolInfo.ResourcePoolGuid)
						break;

				ResourcePools.RemoveAt(i);

				// The buttons are child controls of the grid, so they are disposed along with the
				// row.
				if (ri.EditButton != null)
					ri.EditButton.Dispose();
				if (ri.RemoveButton != null)
					ri.RemoveButton.Dispose();

				for (i = 1; i < netFlexGridResourcePools.Rows.Count; i++)
					if (((RowInfo)netFlexGridResourcePools.Rows[i].UserData).PoolInfo.ResourcePoolGuid == 
						ri.PoolInfo.ResourcePoolGuid)
						break;

				netFlexGridResourcePools.Rows.Remove(i);

				SetSize();
				// At least one pool is now unused, so New can be enabled again.
				buttonNew.Enabled = true;
				Dirty = true;
			}
		}
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			NewEditResourcePoolForm nerpf = new NewEditResourcePoolForm(ModelData, null, ResourcePools);
			if (nerpf.ShowDialog() == DialogResult.OK)
			{
				// Picking a pool that is already listed adds nothing. New entries start with count
				// 0 and desired 1.
				if (ResourcePools.FindPool(nerpf.SelectedResourcePool.GUID) == null)
				{
					ResourcePoolInformation pi = new ResourcePoolInformation(
						nerpf.SelectedResourcePool.GUID, 0, 1);

					// The first entry replaces the empty-list label with the grid.
					netFlexGridResourcePools.Visible = true;
					labelInfo.Visible = false;

					ResourcePools.Add(pi);
					PrintResourcePoolRow(pi, null);
					Dirty = true;
					SetSize();

					if (ResourcePools.Count == ModelData.ResourcePools.Count)
						buttonNew.Enabled = false;
				}
			}
		}
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// An empty list is reported as null. The designer sets DialogResult.OK on the button,
			// so the form closes after this handler runs.
			if (ResourcePools == null || ResourcePools.Count == 0)
			{
				ConfiguredList = null;
				return;
			}

			ConfiguredList = ResourcePools;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourcePoolsForm));
			this.panelMain = new ExtendedPanel.ExtendedPanel();
			this.labelInfo = new System.Windows.Forms.Label();
			this.netFlexGridResourcePools = new NETFlexGrid.NETFlexGrid();
			this.labelCaption = new System.Windows.Forms.Label();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridResourcePools)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.BorderColor = System.Drawing.Color.Gray;
			this.panelMain.CaptionColorOne = System.Drawing.Color.White;
			this.panelMain.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelMain.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelMain.CaptionTextColor = System.Drawing.Color.Black;
			this.panelMain.Controls.Add(this.labelInfo);
			this.panelMain.Controls.Add(this.netFlexGridResourcePools);
			this.panelMain.Controls.Add(this.labelCaption);
			this.panelMain.Controls.Add(this.buttonNew);
			this.panelMain.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelMain.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelMain.Location = new System.Drawing.Point(8, 8);
			this.panelMain.Name = "panelMain";
			this.panelMain.ShowCaption = false;
			this.panelMain.Size = new System.Drawing.Size(304, 95);
			this.panelMain.TabIndex = 14;
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(8, 43);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(216, 16);
			this.labelInfo.TabIndex = 7;
			this.labelInfo.Text = "No resources exist yet. Click 'New' to add";
			// 
			// netFlexGridResourcePools
			// 
			this.netFlexGridResourcePools.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.netFlexGridResourcePools.AutoAdjustSize = false;
			this.netFlexGridResourcePools.ColumnInfo = resources.GetString("netFlexGridResourcePools.ColumnInfo");
			this.netFlexGridResourcePools.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.netFlexGridResourcePools.Location = new System.Drawing.Point(8, 40);
			this.netFlexGridResourcePools.Name = "netFlexGridResourcePools";
			this.netFlexGridResourcePools.Rows.Count = 1;
			this.netFlexGridResourcePools.Rows.DefaultSize = 17;
			this.netFlexGridResourcePools.Size = new System.Drawing.Size(293, 21);
			this.netFlexGridResourcePools.StyleInfo = resources.GetString("netFlexGridResourcePools.StyleInfo");
			this.netFlexGridResourcePools.TabIndex = 6;
			this.netFlexGridResourcePools.Visible = false;
			this.netFlexGridResourcePools.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridResourcePools_OwnerDrawCell);
			this.netFlexGridResourcePools.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridResourcePools_CellChanged);
			// 
			// labelCaption
			// 
			this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCaption.Location = new System.Drawing.Point(16, 16);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(184, 16);
			this.labelCaption.TabIndex = 5;
			this.labelCaption.Text = "Resource pools";
			// 
			// buttonNew
			// 
			this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonNew.Location = new System.Drawing.Point(8, 63);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(72, 23);
			this.buttonNew.TabIndex = 1;
			this.buttonNew.Text = "New...";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(81, 111);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(169, 111);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 23);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Settings.ico");
			// 
			// ResourcePoolsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 140);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResourcePoolsForm";
			this.ShowInTaskbar = false;
			this.Text = "Resource pools";
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.netFlexGridResourcePools)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


	}
}
