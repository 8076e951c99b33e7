/*
 * Container settings panel with a tree of child settings controls on the left and the selected
 * child shown in the area on the right. Init must run before any other member, because it creates
 * the child list. AddControl appends each child to the list and to the tree together, so list
 * indexes and node order stay the same. The OK and Cancel buttons pass Accept or Cancel to every
 * child, and OK also saves the camera settings, before closing the properties view. Background
 * colour and corner style are read from the first child that supports a dual background and are
 * written to every such child.
 */
using PelviNor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions
{
    public class SettingsMultiControl : SettingsControl, DualBackgroundControl
    {
        /// <summary>
        /// The list of settings controls this panel contains.
        /// </summary>
        List<SettingsControl> settingControls;
        /// <summary>
        /// This is the DevManager passed to Init, which Accept uses to save the camera settings.
        /// </summary>
        DevManager viewManager;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelSettings;
		private System.Windows.Forms.TreeView treeViewSelector;
		private System.Windows.Forms.Button buttonAccept;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsMultiControl()
        {
			InitializeComponent();
        }

        /// <summary>
        /// Initializes this control with a manager and caption (see ExtendedPanel).
        /// </summary>
        /// <param name="eventManager">The ActionListener to pass events to.</param>
        /// <param name="description">The description to use as a caption.</param>
		/// <param name="manager">The DevManager to pass events to which this panel changes.</param>
		public override void Init( ActionListener eventManager, string description, DevManager manager )
        {
            // The list is created here and not in the constructor, so AddControl, Accept, Cancel
            // and the background properties may only be used after Init.
            base.Init( eventManager, description, manager );
            settingControls = new List<SettingsControl>();
            viewManager = manager;
        }

		#region Component Designer generated code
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonAccept = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.treeViewSelector = new System.Windows.Forms.TreeView();
			this.panelSettings = new System.Windows.Forms.Panel();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonAccept);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Location = new System.Drawing.Point(0, 312);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(416, 40);
			this.panelBottom.TabIndex = 0;
			// 
			// buttonAccept
			// 
			this.buttonAccept.Location = new System.Drawing.Point(248, 8);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 1;
			this.buttonAccept.Text = "OK";
			this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(328, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// treeViewSelector
			// 
			this.treeViewSelector.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeViewSelector.Location = new System.Drawing.Point(0, 0);
			this.treeViewSelector.Name = "treeViewSelector";
			this.treeViewSelector.Size = new System.Drawing.Size(120, 312);
			this.treeViewSelector.TabIndex = 4;
			this.treeViewSelector.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSelector_AfterSelect);
			// 
			// panelSettings
			// 
			this.panelSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSettings.Location = new System.Drawing.Point(120, 0);
			this.panelSettings.Name = "panelSettings";
			this.panelSettings.Size = new System.Drawing.Size(296, 312);
			this.panelSettings.TabIndex = 5;
			// 
			// SettingsMultiControl
			// 
			this.Controls.Add(this.panelSettings);
			this.Controls.Add(this.treeViewSelector);
			this.Controls.Add(this.panelBottom);
			this.Name = "SettingsMultiControl";
			this.Size = new System.Drawing.Size(416, 352);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
        /// Saves all settings in the components on this panel.
        /// </summary>
        public override void Accept()
        {
            // Children accept in the order they were added, and the camera settings are saved only
            // after all of them.
            for (int i = 0, size = settingControls.Count; i < size; i++)
                settingControls[i].Accept();
            
            viewManager.SaveCameraSettings();
        }

		public override void Cancel()
		{
			for (int i = 0, size = settingControls.Count; i < size; i++)
				settingControls[i].Cancel();
		}

		public override void Close()
		{
			// The drawing tools close as the properties do: that close clears every panel either fills.
			Close(CommandsAndStates.Close3DViewProperties);
		}

        /// <summary>
        /// Adds a settings control to this panel.
        /// </summary>
        /// <param name="panel">The control to add to this panel.</param>
        public void AddControl(SettingsControl panel)
        {
            settingControls.Add( panel );
            TreeNode node = new TreeNode( panel.GetText() );
            // The node's Tag holds the control itself so that SelectControl(TreeNode) can show it
            // without searching the list.
            node.Tag = panel;
            treeViewSelector.Nodes.Add(node);
        }

        public void SelectControl(int selected)
        {
            // Clearing only takes the shown child out of the display area. It stays in
            // settingControls and can be shown again. The index follows the order of the
            // AddControl calls.
            panelSettings.Controls.Clear();
            panelSettings.Controls.Add(settingControls[selected]);
        }

        public void SelectControl(TreeNode selected)
        {
            panelSettings.Controls.Clear();
            panelSettings.Controls.Add((SettingsControl)selected.Tag);
        }

        #region DualBackgroundControl members
        public Color PanelBackColor 
		{ 
			get 
			{
				// Returns the colour of the first child that implements DualBackgroundControl. For
				// example, with children [plain, dual with red] the result is red. With no such
				// child the panel's own BackColor is returned.
				for (int i = 0, size = settingControls.Count; i<size; i++)
				{
					object cur = settingControls[ i ];
					if (cur is DualBackgroundControl)
						return ((DualBackgroundControl)cur).PanelBackColor;
				}
				return this.BackColor;
			} 
			set 
			{
				// With no dual-background child the setter does nothing, and this panel's own
				// BackColor is left unchanged.
				for (int i = 0, size = settingControls.Count; i < size; i++)
				{
					object cur = settingControls[i];
					if (cur is DualBackgroundControl)
						((DualBackgroundControl)cur).PanelBackColor = value;
				}
			} 
		}

		public ExtendedPanel.CornerStyle PanelCornerStyle
		{
			get 
			{
				for (int i = 0, size = settingControls.Count; i < size; i++)
				{
					object cur = settingControls[i];
					if (cur is DualBackgroundControl)
						return ((DualBackgroundControl)cur).PanelCornerStyle;
				}
				// Slope is the fallback used when no child supports a dual background.
				return ExtendedPanel.CornerStyle.Slope;
			}
			set 
			{
				for (int i = 0, size = settingControls.Count; i < size; i++)
				{
					object cur = settingControls[i];
					if (cur is DualBackgroundControl)
						((DualBackgroundControl)cur).PanelCornerStyle = value;
				}
			}
		}
        #endregion

		private void treeViewSelector_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SelectControl(e.Node);
		}

		private void buttonAccept_Click(object sender, EventArgs e)
		{
			// Accepting before closing makes sure the children and the camera settings are saved
			// before the panels are cleared.
			Accept();
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Each child restores its own saved values before the view is closed.
			Cancel();
			Close();
		}
    }
}
