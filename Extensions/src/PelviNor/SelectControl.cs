/*
 * Provides a WinForms panel for selecting model items, either by typing a GUID or by choosing
 * kinds of key points to search for. Init must run after construction: it stores the master
 * control and registers this panel as a sub form, and every handler goes through that master. ID
 * lookups write their outcome to labelResult. Point searches show their count through
 * UpdateResultPoints and then repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Extensions;

namespace PelviNor
{
	/// <summary>
	/// User control to handle all selection, which can be made trough mathematical or element specification.
	/// </summary>
	public class SelectControl : UserControl
	{
		/// <summary>
		/// Null until Init assigns it, so the handlers depend on Init having run first.
		/// </summary>
		Extensions.DeveloperGUI mainControl;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SelectControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Setup event links and create an expanded panel for this control in the master.
		/// </summary>
		/// <param name="master">Master control which handles everything.</param>
		public void Init( Extensions.DeveloperGUI master )
		{
			// Setup
			mainControl = master;

			// Form
			mainControl.CreateSubForm( this, "Find and Select", false, false );

			textBoxID.Focus();
		}

		private void UpdateResultPoints( int nPoints )
		{
			// A count of 0 shows "Nothing selected", while 3 shows "3 points selected".
			if ( nPoints == 0 )
				labelResultPoints.Text = "Nothing selected";
			else
				labelResultPoints.Text = string.Format("{0} points selected", nPoints);
		}

		private void buttonSelectID_MouseClick( object sender, MouseEventArgs e )
		{
			Guid gid;
			// The Guid constructor throws on text that is not a GUID format. The catch takes any
			// exception, echoes the raw text and returns without searching.
			try
			{
				gid = new Guid( textBoxID.Text );
			}
			catch
			{
				labelResult.Text = string.Format("Invalid value for ID={0}", textBoxID.Text);
				return;
			}

			// Passing false asks only for selection. The zoom handler passes true for the same
			// lookup.
			if ( mainControl.FindID( gid, false ) )
				labelResult.Text = string.Format( "Selected ID={0}", gid );
			else
				labelResult.Text = string.Format( "Unable to find ID={0}", gid );
		}

		private void buttonZoomID_MouseClick( object sender, MouseEventArgs e )
		{
			Guid gid;
			try
			{
				gid = new Guid( textBoxID.Text );
			}
			catch
			{
				labelResult.Text = string.Format( "Invalid value for ID={0}", textBoxID.Text );
				return;
			}

			if ( mainControl.FindID( gid, true ) )
				labelResult.Text = string.Format( "Selected and centred ID={0}", gid );
			else
				labelResult.Text = string.Format( "Unable to find ID={0}", gid );
		}

		private void textBoxID_KeyUp( object sender, KeyEventArgs e )
		{
			// Return in the ID box acts like the Select button. The null MouseEventArgs is
			// harmless because that handler never reads its event argument.
			if ( e.KeyCode == Keys.Return )
			{
				buttonSelectID_MouseClick( sender, null );
				e.Handled = true;
			}
		}

		private void textBoxID_Enter( object sender, EventArgs e )
		{
			// Selecting all text on entry lets a newly typed ID replace the previous one.
			textBoxID.SelectAll();
		}

		private void buttonSelectPoints_Click( object sender, EventArgs e )
		{
			// Set state
			mainControl.TriggerEvent( CommandsAndStates.Select_SelectAll );

			// Find points
			SearchTool tool = new SearchTool( mainControl.ModelContent );
			// The four check boxes are passed in the order endpoints, intersections, section
			// boundary, development start, and the last argument is always false. This runs after
			// the state event is triggered and before the command is shown and the view repainted.
			int nFound = tool.SelectAllKeyPoints( checkBoxEndpoints.Checked, checkBoxIntersections.Checked, checkBoxSectionBoundary.Checked, checkBoxDevelopmentStart.Checked, false );
			UpdateResultPoints( nFound );

			// Show info
			mainControl.GetManager().ShowCommand( CommandsAndStates.Select_SelectAll );
			mainControl.RepaintAll();
		}

		private void buttonSelectArea_Click( object sender, EventArgs e )
		{

		}

		private void checkBoxIntersections_CheckedChanged( object sender, EventArgs e )
		{
			// Intersections and endpoints are mutually exclusive. Checking one clears the other,
			// and the resulting CheckedChanged finds only one box checked, so it stops there.
			if ( checkBoxIntersections.Checked && checkBoxEndpoints.Checked )
				checkBoxEndpoints.Checked = false;
		}

		private void checkBoxEndpoints_CheckedChanged( object sender, EventArgs e )
		{
			if ( checkBoxIntersections.Checked && checkBoxEndpoints.Checked )
				checkBoxIntersections.Checked = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's component container is disposed here, and only when called from
			// Dispose rather than a finalizer.
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxID = new System.Windows.Forms.TextBox();
			this.buttonSelectID = new System.Windows.Forms.Button();
			this.buttonZoomID = new System.Windows.Forms.Button();
			this.labelID = new System.Windows.Forms.Label();
			this.extendedPanelPoints = new ExtendedPanel.ExtendedPanel();
			this.labelResultPoints = new System.Windows.Forms.Label();
			this.buttonSelectPoints = new System.Windows.Forms.Button();
			this.checkBoxDevelopmentStart = new System.Windows.Forms.CheckBox();
			this.checkBoxSectionBoundary = new System.Windows.Forms.CheckBox();
			this.checkBoxEndpoints = new System.Windows.Forms.CheckBox();
			this.checkBoxIntersections = new System.Windows.Forms.CheckBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.extendedPanelID = new ExtendedPanel.ExtendedPanel();
			this.labelResult = new System.Windows.Forms.Label();
			this.extendedPanelArea = new ExtendedPanel.ExtendedPanel();
			this.buttonSelectArea = new System.Windows.Forms.Button();
			this.radioButtonContinuous = new System.Windows.Forms.RadioButton();
			this.radioButtonDevelopmentSections = new System.Windows.Forms.RadioButton();
			this.extendedPanelPoints.SuspendLayout();
			this.extendedPanelID.SuspendLayout();
			this.extendedPanelArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxID
			// 
			this.textBoxID.Location = new System.Drawing.Point(40, 17);
			this.textBoxID.Name = "textBoxID";
			this.textBoxID.Size = new System.Drawing.Size(271, 20);
			this.textBoxID.TabIndex = 0;
			this.textBoxID.Enter += new System.EventHandler(this.textBoxID_Enter);
			this.textBoxID.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxID_KeyUp);
			// 
			// buttonSelectID
			// 
			this.buttonSelectID.Location = new System.Drawing.Point(51, 48);
			this.buttonSelectID.Name = "buttonSelectID";
			this.buttonSelectID.Size = new System.Drawing.Size(98, 23);
			this.buttonSelectID.TabIndex = 1;
			this.buttonSelectID.Text = "Select";
			this.buttonSelectID.UseVisualStyleBackColor = true;
			this.buttonSelectID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buttonSelectID_MouseClick);
			// 
			// buttonZoomID
			// 
			this.buttonZoomID.Location = new System.Drawing.Point(213, 48);
			this.buttonZoomID.Name = "buttonZoomID";
			this.buttonZoomID.Size = new System.Drawing.Size(98, 23);
			this.buttonZoomID.TabIndex = 2;
			this.buttonZoomID.Text = "Select and Zoom";
			this.buttonZoomID.UseVisualStyleBackColor = true;
			this.buttonZoomID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buttonZoomID_MouseClick);
			// 
			// labelID
			// 
			this.labelID.AutoSize = true;
			this.labelID.Location = new System.Drawing.Point(16, 20);
			this.labelID.Name = "labelID";
			this.labelID.Size = new System.Drawing.Size(21, 13);
			this.labelID.TabIndex = 3;
			this.labelID.Text = "ID:";
			// 
			// extendedPanelPoints
			// 
			this.extendedPanelPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanelPoints.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelPoints.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelPoints.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelPoints.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelPoints.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelPoints.Controls.Add(this.labelResultPoints);
			this.extendedPanelPoints.Controls.Add(this.buttonSelectPoints);
			this.extendedPanelPoints.Controls.Add(this.checkBoxDevelopmentStart);
			this.extendedPanelPoints.Controls.Add(this.checkBoxSectionBoundary);
			this.extendedPanelPoints.Controls.Add(this.checkBoxEndpoints);
			this.extendedPanelPoints.Controls.Add(this.checkBoxIntersections);
			this.extendedPanelPoints.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelPoints.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelPoints.Location = new System.Drawing.Point(16, 36);
			this.extendedPanelPoints.Name = "extendedPanelPoints";
			this.extendedPanelPoints.ShowCaption = false;
			this.extendedPanelPoints.Size = new System.Drawing.Size(368, 141);
			this.extendedPanelPoints.TabIndex = 24;
			// 
			// labelResultPoints
			// 
			this.labelResultPoints.Location = new System.Drawing.Point(19, 109);
			this.labelResultPoints.Name = "labelResultPoints";
			this.labelResultPoints.Size = new System.Drawing.Size(235, 13);
			this.labelResultPoints.TabIndex = 26;
			this.labelResultPoints.Text = "Nothing selected.";
			// 
			// buttonSelectPoints
			// 
			this.buttonSelectPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectPoints.Location = new System.Drawing.Point(258, 102);
			this.buttonSelectPoints.Name = "buttonSelectPoints";
			this.buttonSelectPoints.Size = new System.Drawing.Size(98, 23);
			this.buttonSelectPoints.TabIndex = 25;
			this.buttonSelectPoints.Text = "Select";
			this.buttonSelectPoints.UseVisualStyleBackColor = true;
			this.buttonSelectPoints.Click += new System.EventHandler(this.buttonSelectPoints_Click);
			// 
			// checkBoxDevelopmentStart
			// 
			this.checkBoxDevelopmentStart.AutoSize = true;
			this.checkBoxDevelopmentStart.Location = new System.Drawing.Point(19, 85);
			this.checkBoxDevelopmentStart.Name = "checkBoxDevelopmentStart";
			this.checkBoxDevelopmentStart.Size = new System.Drawing.Size(157, 17);
			this.checkBoxDevelopmentStart.TabIndex = 24;
			this.checkBoxDevelopmentStart.Text = "Development starting points";
			this.checkBoxDevelopmentStart.UseVisualStyleBackColor = true;
			// 
			// checkBoxSectionBoundary
			// 
			this.checkBoxSectionBoundary.AutoSize = true;
			this.checkBoxSectionBoundary.Location = new System.Drawing.Point(19, 62);
			this.checkBoxSectionBoundary.Name = "checkBoxSectionBoundary";
			this.checkBoxSectionBoundary.Size = new System.Drawing.Size(140, 17);
			this.checkBoxSectionBoundary.TabIndex = 23;
			this.checkBoxSectionBoundary.Text = "Section boundary points";
			this.checkBoxSectionBoundary.UseVisualStyleBackColor = true;
			// 
			// checkBoxEndpoints
			// 
			this.checkBoxEndpoints.AutoSize = true;
			this.checkBoxEndpoints.Location = new System.Drawing.Point(19, 39);
			this.checkBoxEndpoints.Name = "checkBoxEndpoints";
			this.checkBoxEndpoints.Size = new System.Drawing.Size(73, 17);
			this.checkBoxEndpoints.TabIndex = 22;
			this.checkBoxEndpoints.Text = "Endpoints";
			this.checkBoxEndpoints.UseVisualStyleBackColor = true;
			this.checkBoxEndpoints.CheckedChanged += new System.EventHandler(this.checkBoxEndpoints_CheckedChanged);
			// 
			// checkBoxIntersections
			// 
			this.checkBoxIntersections.AutoSize = true;
			this.checkBoxIntersections.Location = new System.Drawing.Point(19, 16);
			this.checkBoxIntersections.Name = "checkBoxIntersections";
			this.checkBoxIntersections.Size = new System.Drawing.Size(112, 17);
			this.checkBoxIntersections.TabIndex = 21;
			this.checkBoxIntersections.Text = "Intersection points";
			this.checkBoxIntersections.UseVisualStyleBackColor = true;
			this.checkBoxIntersections.CheckedChanged += new System.EventHandler(this.checkBoxIntersections_CheckedChanged);
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(16, 16);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(100, 23);
			this.labelTitle.TabIndex = 20;
			this.labelTitle.Text = "Find all ...";
			// 
			// extendedPanelID
			// 
			this.extendedPanelID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanelID.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelID.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelID.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelID.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelID.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelID.Controls.Add(this.labelResult);
			this.extendedPanelID.Controls.Add(this.textBoxID);
			this.extendedPanelID.Controls.Add(this.buttonZoomID);
			this.extendedPanelID.Controls.Add(this.buttonSelectID);
			this.extendedPanelID.Controls.Add(this.labelID);
			this.extendedPanelID.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelID.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelID.Location = new System.Drawing.Point(16, 294);
			this.extendedPanelID.Name = "extendedPanelID";
			this.extendedPanelID.ShowCaption = false;
			this.extendedPanelID.Size = new System.Drawing.Size(368, 98);
			this.extendedPanelID.TabIndex = 25;
			// 
			// labelResult
			// 
			this.labelResult.Location = new System.Drawing.Point(40, 74);
			this.labelResult.Name = "labelResult";
			this.labelResult.Size = new System.Drawing.Size(316, 13);
			this.labelResult.TabIndex = 4;
			this.labelResult.Text = "Write an ID value for any item.";
			// 
			// extendedPanelArea
			// 
			this.extendedPanelArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.extendedPanelArea.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelArea.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelArea.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
			this.extendedPanelArea.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.extendedPanelArea.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelArea.Controls.Add(this.buttonSelectArea);
			this.extendedPanelArea.Controls.Add(this.radioButtonContinuous);
			this.extendedPanelArea.Controls.Add(this.radioButtonDevelopmentSections);
			this.extendedPanelArea.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelArea.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelArea.Enabled = false;
			this.extendedPanelArea.Location = new System.Drawing.Point(16, 183);
			this.extendedPanelArea.Name = "extendedPanelArea";
			this.extendedPanelArea.ShowCaption = false;
			this.extendedPanelArea.Size = new System.Drawing.Size(368, 105);
			this.extendedPanelArea.TabIndex = 27;
			// 
			// buttonSelectArea
			// 
			this.buttonSelectArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectArea.Location = new System.Drawing.Point(258, 67);
			this.buttonSelectArea.Name = "buttonSelectArea";
			this.buttonSelectArea.Size = new System.Drawing.Size(98, 23);
			this.buttonSelectArea.TabIndex = 29;
			this.buttonSelectArea.Text = "Select";
			this.buttonSelectArea.UseVisualStyleBackColor = true;
			this.buttonSelectArea.Click += new System.EventHandler(this.buttonSelectArea_Click);
			// 
			// radioButtonContinuous
			// 
			this.radioButtonContinuous.AutoSize = true;
			this.radioButtonContinuous.Location = new System.Drawing.Point(19, 37);
			this.radioButtonContinuous.Name = "radioButtonContinuous";
			this.radioButtonContinuous.Size = new System.Drawing.Size(139, 17);
			this.radioButtonContinuous.TabIndex = 28;
			this.radioButtonContinuous.TabStop = true;
			this.radioButtonContinuous.Text = "Largest continuous area";
			this.radioButtonContinuous.UseVisualStyleBackColor = true;
			// 
			// radioButtonDevelopmentSections
			// 
			this.radioButtonDevelopmentSections.AutoSize = true;
			this.radioButtonDevelopmentSections.Location = new System.Drawing.Point(19, 14);
			this.radioButtonDevelopmentSections.Name = "radioButtonDevelopmentSections";
			this.radioButtonDevelopmentSections.Size = new System.Drawing.Size(130, 17);
			this.radioButtonDevelopmentSections.TabIndex = 27;
			this.radioButtonDevelopmentSections.TabStop = true;
			this.radioButtonDevelopmentSections.Text = "Development sections";
			this.radioButtonDevelopmentSections.UseVisualStyleBackColor = true;
			// 
			// SelectControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.extendedPanelID);
			this.Controls.Add(this.extendedPanelArea);
			this.Controls.Add(this.extendedPanelPoints);
			this.Controls.Add(this.labelTitle);
			this.Name = "SelectControl";
			this.Size = new System.Drawing.Size(400, 408);
			this.extendedPanelPoints.ResumeLayout(false);
			this.extendedPanelPoints.PerformLayout();
			this.extendedPanelID.ResumeLayout(false);
			this.extendedPanelID.PerformLayout();
			this.extendedPanelArea.ResumeLayout(false);
			this.extendedPanelArea.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TextBox textBoxID;
		private System.Windows.Forms.Button buttonSelectID;
		private System.Windows.Forms.Button buttonZoomID;
		private System.Windows.Forms.Label labelID;
		private ExtendedPanel.ExtendedPanel extendedPanelPoints;
		private System.Windows.Forms.CheckBox checkBoxIntersections;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.CheckBox checkBoxDevelopmentStart;
		private System.Windows.Forms.CheckBox checkBoxSectionBoundary;
		private System.Windows.Forms.CheckBox checkBoxEndpoints;
		private ExtendedPanel.ExtendedPanel extendedPanelID;
		private ExtendedPanel.ExtendedPanel extendedPanelArea;
		private System.Windows.Forms.RadioButton radioButtonContinuous;
		private System.Windows.Forms.RadioButton radioButtonDevelopmentSections;
		private System.Windows.Forms.Button buttonSelectPoints;
		private System.Windows.Forms.Button buttonSelectArea;
		private System.Windows.Forms.Label labelResult;
		private System.Windows.Forms.Label labelResultPoints;
	}
}
