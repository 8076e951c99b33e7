/*
 * Lets the user pick a start point for the simulation, either from a checkbox list of numbered
 * predefined points or as a custom point, and reports each choice to an ActionListener.
 * SetBoundary fills the predefined list. Checking an item, by hand or through TriggerSelect, runs
 * select and then SelectPoint, which sends RESETPOINT with the index. The Activate button toggles
 * custom mode and sends RESETPOINT with a bool. OK and Cancel end the dialog by sending START with
 * true or false through Accept or Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Animation;

namespace Extensions
{
	/// <summary>
	/// A <see cref="UserControl"/> to set the startpoint of the linkage transport simulation.
	/// </summary>
	public class StartpointControl : UserControl, DualBackgroundControl
	{
		/// <summary>
		/// Null when the designer constructor was used, and set to null by Close and Accept. The
		/// null checks on it make the control send no further notifications after that.
		/// </summary>
		private PelviNor.ActionListener eventManager;
		private ListView listViewAvailable;
		private Button buttonCancel;
		private Button buttonAccept;
		private StatusBar statusBarStartpoint;
		private System.ComponentModel.Container components;
		private ExtendedPanel.ExtendedPanel extendedPanelAvailable;
		private Label labelAvailable;
		private ExtendedPanel.ExtendedPanel extendedPanelCustom;
		private Label labelCustom;
		private ListView listViewCustom;
        private Button buttonCustom;
        private Label labelCustomDescription;

		/// <summary>
		/// Constructor for Visual Studio only.
		/// </summary>
		public StartpointControl()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Constructor for the control
		/// </summary>
		/// <param name="manager">ActionListener for action events</param>
		public StartpointControl(PelviNor.ActionListener manager) : this()
		{
			eventManager = manager;
			// Gives the control focus as soon as the mouse enters it.
			MouseEnter +=new EventHandler(MouseEntered);
		}

		#region Clean up
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.listViewAvailable = new System.Windows.Forms.ListView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.statusBarStartpoint = new System.Windows.Forms.StatusBar();
            this.extendedPanelAvailable = new ExtendedPanel.ExtendedPanel();
            this.labelAvailable = new System.Windows.Forms.Label();
            this.extendedPanelCustom = new ExtendedPanel.ExtendedPanel();
            this.labelCustom = new System.Windows.Forms.Label();
            this.listViewCustom = new System.Windows.Forms.ListView();
            this.buttonCustom = new System.Windows.Forms.Button();
            this.labelCustomDescription = new System.Windows.Forms.Label();
            this.extendedPanelAvailable.SuspendLayout();
            this.extendedPanelCustom.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewAvailable
            // 
            this.listViewAvailable.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.listViewAvailable.BackColor = System.Drawing.SystemColors.Control;
            this.listViewAvailable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewAvailable.CheckBoxes = true;
            this.listViewAvailable.FullRowSelect = true;
            this.listViewAvailable.HideSelection = false;
            this.listViewAvailable.Location = new System.Drawing.Point(16, 40);
            this.listViewAvailable.MultiSelect = false;
            this.listViewAvailable.Name = "listViewAvailable";
            this.listViewAvailable.Size = new System.Drawing.Size(240, 96);
            this.listViewAvailable.TabIndex = 0;
            this.listViewAvailable.UseCompatibleStateImageBehavior = false;
            this.listViewAvailable.View = System.Windows.Forms.View.List;
            this.listViewAvailable.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.select);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(208, 264);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.Close);
            // 
            // buttonAccept
            // 
            this.buttonAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAccept.Location = new System.Drawing.Point(128, 264);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(75, 23);
            this.buttonAccept.TabIndex = 3;
            this.buttonAccept.Text = "OK";
            this.buttonAccept.Click += new System.EventHandler(this.Accept);
            // 
            // statusBarStartpoint
            // 
            this.statusBarStartpoint.Location = new System.Drawing.Point(0, 290);
            this.statusBarStartpoint.Name = "statusBarStartpoint";
            this.statusBarStartpoint.Size = new System.Drawing.Size(296, 22);
            this.statusBarStartpoint.TabIndex = 4;
            this.statusBarStartpoint.Text = "Select a startpoint for this section.";
            // 
            // extendedPanelAvailable
            // 
            this.extendedPanelAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.extendedPanelAvailable.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelAvailable.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelAvailable.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelAvailable.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelAvailable.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelAvailable.Controls.Add(this.labelAvailable);
            this.extendedPanelAvailable.Controls.Add(this.listViewAvailable);
            this.extendedPanelAvailable.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelAvailable.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelAvailable.Location = new System.Drawing.Point(16, 16);
            this.extendedPanelAvailable.Name = "extendedPanelAvailable";
            this.extendedPanelAvailable.ShowCaption = false;
            this.extendedPanelAvailable.Size = new System.Drawing.Size(264, 144);
            this.extendedPanelAvailable.TabIndex = 5;
            // 
            // labelAvailable
            // 
            this.labelAvailable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAvailable.Location = new System.Drawing.Point(16, 16);
            this.labelAvailable.Name = "labelAvailable";
            this.labelAvailable.Size = new System.Drawing.Size(136, 23);
            this.labelAvailable.TabIndex = 1;
            this.labelAvailable.Text = "Available startpoints";
            // 
            // extendedPanelCustom
            // 
            this.extendedPanelCustom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelCustom.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelCustom.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelCustom.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelCustom.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelCustom.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelCustom.Controls.Add(this.labelCustom);
            this.extendedPanelCustom.Controls.Add(this.listViewCustom);
            this.extendedPanelCustom.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelCustom.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelCustom.Location = new System.Drawing.Point(16, 168);
            this.extendedPanelCustom.Name = "extendedPanelCustom";
            this.extendedPanelCustom.ShowCaption = false;
            this.extendedPanelCustom.Size = new System.Drawing.Size(168, 88);
            this.extendedPanelCustom.TabIndex = 6;
            // 
            // labelCustom
            // 
            this.labelCustom.Enabled = false;
            this.labelCustom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCustom.Location = new System.Drawing.Point(16, 16);
            this.labelCustom.Name = "labelCustom";
            this.labelCustom.Size = new System.Drawing.Size(136, 23);
            this.labelCustom.TabIndex = 1;
            this.labelCustom.Text = "Defined startpoint";
            // 
            // listViewCustom
            // 
            this.listViewCustom.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewCustom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.listViewCustom.BackColor = System.Drawing.SystemColors.Control;
            this.listViewCustom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewCustom.CheckBoxes = true;
            this.listViewCustom.FullRowSelect = true;
            this.listViewCustom.HideSelection = false;
            this.listViewCustom.Location = new System.Drawing.Point(16, 40);
            this.listViewCustom.MultiSelect = false;
            this.listViewCustom.Name = "listViewCustom";
            this.listViewCustom.Size = new System.Drawing.Size(144, 40);
            this.listViewCustom.TabIndex = 0;
            this.listViewCustom.UseCompatibleStateImageBehavior = false;
            this.listViewCustom.View = System.Windows.Forms.View.List;
            // 
            // buttonCustom
            // 
            this.buttonCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCustom.Location = new System.Drawing.Point(200, 176);
            this.buttonCustom.Name = "buttonCustom";
            this.buttonCustom.Size = new System.Drawing.Size(75, 23);
            this.buttonCustom.TabIndex = 7;
            this.buttonCustom.Text = "Activate";
            this.buttonCustom.Click += new System.EventHandler(this.CustomActivate);
            // 
            // labelCustomDescription
            // 
            this.labelCustomDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCustomDescription.Location = new System.Drawing.Point(200, 208);
            this.labelCustomDescription.Name = "labelCustomDescription";
            this.labelCustomDescription.Size = new System.Drawing.Size(88, 48);
            this.labelCustomDescription.TabIndex = 8;
            this.labelCustomDescription.Text = "Select any point from the drawing as starting point.";
            // 
            // StartpointControl
            // 
            this.Controls.Add(this.labelCustomDescription);
            this.Controls.Add(this.buttonCustom);
            this.Controls.Add(this.extendedPanelCustom);
            this.Controls.Add(this.extendedPanelAvailable);
            this.Controls.Add(this.statusBarStartpoint);
            this.Controls.Add(this.buttonAccept);
            this.Controls.Add(this.buttonCancel);
            this.Name = "StartpointGUI";
            this.Size = new System.Drawing.Size(296, 312);
            this.extendedPanelAvailable.ResumeLayout(false);
            this.extendedPanelCustom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Cancels the startpoint selection and notifies the action listener.
        /// </summary>
        public void Close()
		{
            if (eventManager != null) {
			    PelviNor.ActionListener em = eventManager;
                // The field is cleared before the listener is called. Any Close or Accept that
                // arrives during that callback, or later, then finds null and returns, so START is
                // sent at most once.
                eventManager = null;
			    em.ActionPerformed(PelviNor.CommandsAndStates.START, false);
            }
		}

		/// <summary>
		/// Method to flag to accept the set startpoint.
		/// </summary>
		/// <param name="point">Index of startpoint to use or -1</param>
		public void Accept(int point)
		{
			if (eventManager == null)
				return;

			PelviNor.ActionListener em = eventManager;
            eventManager = null;
			// Sends START with true no matter which start point was checked.
			em.ActionPerformed(PelviNor.CommandsAndStates.START, true);
		}

		/// <summary>
		/// Command handler to select a predefined startpoint.
		/// </summary>
		/// <param name="point">Index of startpoint selected</param>
		public void SelectPoint(int point)
		{
			ListView lv = GetBoundaryArea();
			// ItemCheck fires before the clicked item changes state, so CheckedItems here holds
			// the earlier checks and not the item being checked. The count is taken once, before
			// any unchecking.
			int load = lv.CheckedItems.Count;

			for(int i=0; i<load; i++)
				lv.CheckedItems[i].Checked = false;

			// A predefined choice replaces any custom point.
			if(listViewCustom.Items.Count > 0)
				listViewCustom.Clear();

			// Nothing is sent if the control was built with the designer constructor or has already
			// been closed, because eventManager is then null.
			if(eventManager != null)
				eventManager.ActionPerformed(PelviNor.CommandsAndStates.RESETPOINT, point);
		}
		
		/// <summary>
		/// Command handler triggering the selection of a predefined startpoint.
		/// </summary>
		/// <param name="point">Index of startpoint selected, or -1 for a custom startpoint</param>
		public void TriggerSelect(int point)
		{
			// Checking the item fires ItemCheck, so select and SelectPoint run and the listener
			// gets RESETPOINT with this index.
			if(point >= 0)
				GetBoundaryArea().Items[point].Checked = true;
			else
			{
				if(listViewCustom.Items.Count == 0)
				{
					// The custom point gets the next number after the predefined ones. For
					// example, with 3 predefined points it is named "Point 4". Nothing is added if
					// a custom point already exists.
					ListViewItem i = listViewCustom.Items.Add("Point " + (GetBoundaryArea().Items.Count+1));
					i.Checked = true;

					// The resulting ItemCheck has NewValue Unchecked, which select ignores, so
					// this sends no RESETPOINT.
					if(listViewAvailable.CheckedItems.Count > 0)
						listViewAvailable.CheckedItems[0].Checked = false;
				}
			}
		}

		/// <summary>
		/// Initialize the pos list of predefined startpoints.
		/// </summary>
		/// <param name="points">No. of predefined startpoints</param>
		public void SetBoundary(int points)
		{
			ListView listview = GetBoundaryArea();
			listview.Clear();

			if(points > 0)
			{
				for(int i=0; i<points; i++)
				{
					ListViewItem item = listview.Items.Add("Point " + (i+1));
					item.Checked = false;
				}
				// Checking the first item goes through select and SelectPoint, so the listener is
				// told that point 0 is the start point. With zero or a negative count, the list is
				// left empty.
				listview.Items[0].Checked = true;
			}
		}

		/// <summary>
		/// Print given text to status bar.
		/// </summary>
		/// <param name="text">Text to print</param>
		public void SetText(string text)
		{
			GetStatusBar().Text = text;
		}

		/// <summary>
		/// Command handler to set the custom startpoint usage
		/// </summary>
		/// <param name="activate">True to enable custom startpoint, False otherwise</param>
		private void CustomActivate(bool activate)
		{
			// The label's Enabled flag is the stored custom-mode state; the button handler below
			// reads it and flips it.
			labelCustom.Enabled = activate;
			
			if(activate)
				buttonCustom.Text = "De-activate";
			else
			{
				// Turning custom mode off while a custom point exists checks predefined point 0.
				// SelectPoint then clears the custom list.
				if(listViewCustom.Items.Count > 0)
					TriggerSelect(0);

				buttonCustom.Text = "Activate";
			}

			if(eventManager != null)
				eventManager.ActionPerformed(PelviNor.CommandsAndStates.RESETPOINT, activate);
		}

		#region Helpers
		/// <summary>
		/// Get startpoints listview GUI element.
		/// </summary>
		/// <returns>Startpoints listview GUI element</returns>
		private ListView GetBoundaryArea()
		{
			return listViewAvailable;
		}

		/// <summary>
		/// Get statusbar GUI element.
		/// </summary>
		/// <returns>Statusbar GUI element</returns>
		private StatusBar GetStatusBar()
		{
			return statusBarStartpoint;
		}

		/// <summary>
		/// Helper method to resume the scene.
		/// </summary>
		private void Resume()
		{
			eventManager.ActionPerformed(PelviNor.CommandsAndStates.RESUMESCENE);
		}
		#endregion

		#region Control properties
		/// <summary>
		/// Keeps both panels and their list views the same color. The getter reads only the first
		/// panel.
		/// </summary>
		public Color PanelBackColor
		{
			get { return extendedPanelAvailable.BackColor; }
			set 
			{
				extendedPanelAvailable.BackColor = value;
				GetBoundaryArea().BackColor = value;
				extendedPanelCustom.BackColor = value;
				listViewCustom.BackColor = value;
			}
		}

		public ExtendedPanel.CornerStyle PanelCornerStyle
		{
			get { return extendedPanelAvailable.CornerStyle; }
			set
			{
				extendedPanelAvailable.CornerStyle = value;
				extendedPanelCustom.CornerStyle = value;
			}
		}

		/// <summary>
		/// The status bar follows the control's own background color.
		/// </summary>
		public override Color BackColor 
		{
			get { return base.BackColor; }
			set
			{ 
				base.BackColor = value; 
				GetStatusBar().BackColor = value; 
			}
		}
		#endregion

		#region GUI Event handlers
		/// <summary>
		/// GUI handler for the cancel button
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Eventinfo</param>
		public void Close(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// GUI handler for the accept button
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Eventinfo</param>
		private void Accept(object sender, EventArgs e)
		{
			ListView lv = GetBoundaryArea();
			
			// A predefined point wins over a custom one. With nothing checked, OK acts like Cancel
			// and sends START with false.
			if(lv.CheckedIndices.Count > 0)
				Accept(lv.CheckedIndices[0]);
			else if(listViewCustom.CheckedIndices.Count > 0)
				Accept(-1);
			else
				Close();
		}

		/// <summary>
		/// GUI handler for the predefined startpoint list
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Eventinfo</param>
		private void select(object sender, ItemCheckEventArgs e)
		{
			// Unchecks are ignored, so only a newly checked item leads to a RESETPOINT
			// notification.
			if(e.NewValue == CheckState.Checked)
				SelectPoint(e.Index);
		}

		/// <summary>
		/// GUI handler for custom startpoint activation.
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Eventinfo</param>
		private void CustomActivate(object sender, EventArgs e)
		{
			// Toggles: disabled label means activate, enabled label means de-activate.
			CustomActivate(!labelCustom.Enabled);
		}

		/// <summary>
		/// Event handler for mouse enter events. Gives the control the focus.
		/// </summary>
		/// <param name="sender">Event source</param> 
		/// <param name="e">Eventinfo</param> 
		public void MouseEntered(object sender, EventArgs e)
		{
			Focus();
		}

		/// <summary>
		/// GUI handler for implicit resuming.
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Eventinfo</param>
		public void Resume(object sender, EventArgs e)
		{
			Resume();
		}
		#endregion
	}
}
