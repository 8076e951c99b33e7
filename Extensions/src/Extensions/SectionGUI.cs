/*
 * Lets the user choose how a section is built and which of its route areas to keep, and forwards
 * each choice to an ActionListener as a command. Turning either option box on clears the other,
 * and each change reports ALL_ALTERNATE_PATH or FILL_CONCAVE_EDGES. Ticking or unticking a listed
 * route sends SELECT_ or DESELECT_ALTERNATE_PATH with the item index. setRoute fills the list, all
 * ticked, without reporting those ticks. OK and Cancel send SELECT_SECTION with true or false and
 * release the listener, after which the guarded handlers stop reporting.
 */
namespace Extensions
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using ExtendedPanel;
	using PelviNor;
	/// <summary>
	/// Summary description for SectionGUI.
	/// </summary>
	public class SectionGUI : UserControl, DualBackgroundControl
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.CheckBox checkBoxEndpoints;
		private System.Windows.Forms.CheckBox checkBoxAllPath;
		private System.Windows.Forms.ListView listViewAlternatePath;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAccept;
		private StatusBar statusBar;
		private global::ExtendedPanel.ExtendedPanel extendedPanelAlternatePath;
		private System.Windows.Forms.Label labelAlternatePath;
		/// <summary>
		/// Given by the constructor. create and close set it to null.
		/// </summary>
		private ActionListener manager;

		/// <summary>
		/// Built this way, manager stays null, so the box and tick handlers, which check for it,
		/// report nothing.
		/// </summary>
		public SectionGUI() {InitializeComponent();}
		
		public SectionGUI(ActionListener manager): this()
				{ this.manager = manager; }

		public Color PanelBackColor
		{
			get { return extendedPanelAlternatePath.BackColor; }
			set { extendedPanelAlternatePath.BackColor = value; this.getSectionArea().BackColor = value; }
		}

		/// <summary>
		/// The status bar follows the control's own background, not the panel colour.
		/// </summary>
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; this.getStatusBar().BackColor = value; }
		}

		public CornerStyle PanelCornerStyle
		{
			get { return extendedPanelAlternatePath.CornerStyle; }
			set { extendedPanelAlternatePath.CornerStyle = value; }
		}

		/// <summary>
		/// Assigning a new value raises CheckedChanged, which clears the other box and notifies the
		/// listener.
		/// </summary>
		public void checkFillEndpoint(bool end_of_line) { this.checkBoxEndpoints.Checked = end_of_line; }

		public void close()
		{
			if (manager != null)
			{
				// The listener is dropped before notifying, so after cancel or OK any further
				// close() is ignored.
				ActionListener tmp = manager;
				manager = null;
				tmp.ActionPerformed(CommandsAndStates.SELECT_SECTION, false);
			}
		}
		
		public void create(int check)
		{
			if (manager != null)
			{
				ActionListener tmp = manager;
				manager = null;
				// True marks OK and false marks cancel. The listener is dropped here as well, so this
				// panel sends nothing more until a new listener is supplied.
				tmp.ActionPerformed(CommandsAndStates.SELECT_SECTION, true);
			}
		}

		private ListView getSectionArea() { return listViewAlternatePath; }
		
		private StatusBar getStatusBar() { return statusBar; }

		/// <summary>
		/// Calls the listener with no null check, so it must run while a listener is held, before
		/// OK or Cancel.
		/// </summary>
		public void resume() { manager.ActionPerformed(CommandsAndStates.GET_ROUTES); }

		public void selectRoute(int selected)
			{ manager.ActionPerformed(CommandsAndStates.SELECT_ALTERNATE_PATH, selected); }

		/// <summary>
		/// The index is the zero-based list position, so unticking "Area 1" sends
		/// DESELECT_ALTERNATE_PATH with 0.
		/// </summary>
		public void selectRoute(int selected, bool check)
		{
			if (check)
				manager.ActionPerformed(CommandsAndStates.SELECT_ALTERNATE_PATH, selected);
			else
				manager.ActionPerformed(CommandsAndStates.DESELECT_ALTERNATE_PATH, selected);
		}

		private void setAlternatePathList(bool all_path)
		{
			// where setting of the alternate path given the endpoints, the section is only located between
			// the endpoints.
			if (all_path)
				this.checkBoxEndpoints.Checked = false;
			// If the endpoints box was on, clearing it runs setFillEndpoint(false) first, so the
			// listener gets FILL_CONCAVE_EDGES false before ALL_ALTERNATE_PATH true.
			if (manager != null)
				manager.ActionPerformed(CommandsAndStates.ALL_ALTERNATE_PATH, all_path);
		}

		private void setFillEndpoint(bool end_of_line)
		{
			// Same rule in the other direction: turning this on while multiple routes is on sends
			// ALL_ALTERNATE_PATH false, then FILL_CONCAVE_EDGES true. Turning either box off
			// leaves the other as it is.
			if (end_of_line)
				this.checkBoxAllPath.Checked = false;
			if (manager != null)
				manager.ActionPerformed(CommandsAndStates.FILL_CONCAVE_EDGES, end_of_line);
		}
		
		public void setRoute(int routes)
		{
			ListView lview_routes = getSectionArea();
			// The old items go first. With routes 0 or less the list stays empty, and with routes
			// 3 it shows Area 1 to Area 3, all ticked.
			lview_routes.Clear();
			if (routes > 0)
			{
				// The handler is detached while the list fills, so ticking the new items does not
				// send SELECT_ALTERNATE_PATH for each one. Removing it and adding it back leaves
				// exactly one subscription.
				lview_routes.ItemCheck -= new ItemCheckEventHandler(select);
				for (int i = 0; i < routes; ++i)
				{
					// Labels count from 1, but the item index (from 0) is what the listener
					// receives as the route number.
					ListViewItem route = lview_routes.Items.Add("Area " + (i+1));
					route.Checked = true;
				}
				lview_routes.ItemCheck += new ItemCheckEventHandler(select);
			}
		}
		
		public void setRoute(ArrayList routes) 
		{
			ListView lview_routes = getSectionArea();
			lview_routes.Clear();
			int route_size = routes.Count;

			if (route_size > 0)
			{
				lview_routes.ItemCheck -= new ItemCheckEventHandler(select);
				// Lengths are rounded only for the label; the listener still gets the item index,
				// not the length.
				SyvoLia.Baseclasses.VectorTransforms vector = SyvoLia.Baseclasses.VectorSpace.LinearAlgebra();
				for (int i = 0; i < route_size; ++i)
				{
					// Every entry must be a Section, otherwise the cast throws. The third route is
					// shown as "Area 3, " followed by its rounded length and "m".
					double length = vector.Round(((SyvoLia.Baseclasses.Section) routes[i]).GetLength(), 2);
					ListViewItem route = lview_routes.Items.Add("Area " + (i+1) + ", " + length + "m");
					route.Checked = true;
				}
				lview_routes.ItemCheck += new ItemCheckEventHandler(select);
			}
		}

		public void setText(string text) { getStatusBar().Text = text; }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewAlternatePath = new System.Windows.Forms.ListView();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonAccept = new System.Windows.Forms.Button();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.checkBoxEndpoints = new System.Windows.Forms.CheckBox();
			this.checkBoxAllPath = new System.Windows.Forms.CheckBox();
			this.extendedPanelAlternatePath = new global::ExtendedPanel.ExtendedPanel();
			this.labelAlternatePath = new System.Windows.Forms.Label();
			this.extendedPanelAlternatePath.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewAlternatePath
			// 
			this.listViewAlternatePath.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewAlternatePath.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.listViewAlternatePath.BackColor = System.Drawing.SystemColors.Control;
			this.listViewAlternatePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listViewAlternatePath.CheckBoxes = true;
			this.listViewAlternatePath.Location = new System.Drawing.Point(16, 40);
			this.listViewAlternatePath.Name = "listViewAlternatePath";
			this.listViewAlternatePath.Size = new System.Drawing.Size(240, 152);
			this.listViewAlternatePath.TabIndex = 0;
			this.listViewAlternatePath.UseCompatibleStateImageBehavior = false;
			this.listViewAlternatePath.View = System.Windows.Forms.View.List;
			this.listViewAlternatePath.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.select);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.Location = new System.Drawing.Point(208, 264);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.close);
			// 
			// buttonAccept
			// 
			this.buttonAccept.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonAccept.Location = new System.Drawing.Point(128, 264);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 3;
			this.buttonAccept.Text = "OK";
			this.buttonAccept.Click += new System.EventHandler(this.create);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 290);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(296, 22);
			this.statusBar.TabIndex = 4;
			// 
			// checkBoxEndpoints
			// 
			this.checkBoxEndpoints.Location = new System.Drawing.Point(152, 16);
			this.checkBoxEndpoints.Name = "checkBoxEndpoints";
			this.checkBoxEndpoints.Size = new System.Drawing.Size(112, 32);
			this.checkBoxEndpoints.TabIndex = 1;
			this.checkBoxEndpoints.Text = "Extend section to drift endpoints";
			this.checkBoxEndpoints.CheckedChanged += new System.EventHandler(this.checkedChangedEndpoints);
			// 
			// checkBoxAllPath
			// 
			this.checkBoxAllPath.Location = new System.Drawing.Point(32, 16);
			this.checkBoxAllPath.Name = "checkBoxAllPath";
			this.checkBoxAllPath.Size = new System.Drawing.Size(112, 32);
			this.checkBoxAllPath.TabIndex = 5;
			this.checkBoxAllPath.Text = "Section with multiple routes";
			this.checkBoxAllPath.CheckedChanged += new System.EventHandler(this.checkedChangedAllPath);
			// 
			// extendedPanelAlternatePath
			// 
			this.extendedPanelAlternatePath.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.extendedPanelAlternatePath.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelAlternatePath.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelAlternatePath.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelAlternatePath.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelAlternatePath.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelAlternatePath.Controls.Add(this.labelAlternatePath);
			this.extendedPanelAlternatePath.Controls.Add(this.listViewAlternatePath);
			this.extendedPanelAlternatePath.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelAlternatePath.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelAlternatePath.Location = new System.Drawing.Point(16, 56);
			this.extendedPanelAlternatePath.Name = "extendedPanelAlternatePath";
			this.extendedPanelAlternatePath.ShowCaption = false;
			this.extendedPanelAlternatePath.Size = new System.Drawing.Size(264, 200);
			this.extendedPanelAlternatePath.TabIndex = 6;
			// 
			// labelAlternatePath
			// 
			this.labelAlternatePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelAlternatePath.Location = new System.Drawing.Point(16, 16);
			this.labelAlternatePath.Name = "labelAlternatePath";
			this.labelAlternatePath.Size = new System.Drawing.Size(100, 23);
			this.labelAlternatePath.TabIndex = 1;
			this.labelAlternatePath.Text = "Section routes";
			// 
			// SectionGUI
			// 
			this.Controls.Add(this.extendedPanelAlternatePath);
			this.Controls.Add(this.checkBoxAllPath);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.buttonAccept);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.checkBoxEndpoints);
			this.Name = "SectionGUI";
			this.Size = new System.Drawing.Size(296, 312);
			this.extendedPanelAlternatePath.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void close(object sender, EventArgs e) { close(); }

		public void resume(object sender, EventArgs e) { resume(); }

		private void create(object sender, EventArgs e)
		{
			create(getSectionArea().CheckedIndices.Count);
		}

		private void select(object sender, EventArgs e)
		{
			ListView.SelectedListViewItemCollection selview = ((ListView)sender).SelectedItems;
			for (int i = 0; i < selview.Count; ++i)
			{
				ListViewItem item = selview[i];
			}
		}

		/// <summary>
		/// Sends the index of the item under the pointer as SELECT_ALTERNATE_PATH.
		/// </summary>
		private void select(object sender, MouseEventArgs e)
		{
			int index = ((ListView)sender).GetItemAt(e.X, e.Y).Index;
			selectRoute(index);
		}

		/// <summary>
		/// The manager check makes ticks after OK or Cancel do nothing, and a negative index is
		/// ignored.
		/// </summary>
		private void select(object sender, ItemCheckEventArgs e)
		{
			// NewValue is the state the item is about to take, because ItemCheck fires before
			// Checked changes.
			if (e.Index >= 0 && manager != null)
				selectRoute(e.Index, e.NewValue == CheckState.Checked);
		}
		
		/// <summary>
		/// Runs on every change of Checked, whether from the user, from checkFillEndpoint or from
		/// the other box's handler clearing it, so the two handlers can nest.
		/// </summary>
		private void checkedChangedEndpoints(object sender, EventArgs e) 
			{ setFillEndpoint(((CheckBox) sender).Checked); }
		
		private void checkedChangedAllPath(object sender, EventArgs e) 
			{ setAlternatePathList(((CheckBox) sender).Checked); }

		public void mouseEntered(object sender, EventArgs e){ this.Focus(); }
	}
}
