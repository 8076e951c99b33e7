/*
 * A settings panel for a background grid. open() takes a Grid, keeps it as the live object, stores
 * a binary clone as backup, and fills the checkboxes and numeric fields from it. Each control
 * event goes through a handler that writes to the live grid only while isEnabled() is true, then
 * triggers a view redraw. showGrid and reset call disable() before filling the fields and enable()
 * afterwards, so the change events those writes fire leave the grid untouched. cancel() copies
 * every backed-up setting back onto the live grid, while reset() restores only size, line interval
 * and ground.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using C1.Win.C1Input;
using PelviNor;



namespace Extensions
{
	public class GridControl_bak : SettingsControl
    {

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.CheckBox checkBoxGrid;
		private System.Windows.Forms.Label labelGridSize;
		private System.Windows.Forms.Panel panelGridProperties;
		private System.Windows.Forms.CheckBox checkBoxBack;
		private System.Windows.Forms.CheckBox checkBoxLeft;
		private System.Windows.Forms.Button buttonReset;
		private C1.Win.C1Input.C1NumericEdit textBoxGroundLevel;
		private System.Windows.Forms.CheckBox checkBoxAutoAdjust;
		private System.Windows.Forms.Panel panelGridValues;
		private System.Windows.Forms.CheckBox checkBoxBottom;
		private C1.Win.C1Input.C1NumericEdit textBoxGridLines;
		private C1.Win.C1Input.C1NumericEdit textBoxGridSize;
		private System.Windows.Forms.Label labelGridLines;
		private System.Windows.Forms.Label labelGroundLevel;
		private System.Windows.Forms.GroupBox groupBoxOptions;

		/// <summary>
		/// Snapshot taken in showGrid(Grid); cancel and reset read from it and nothing here writes
		/// to it afterwards.
		/// </summary>
		private Grid backup_grid;
		/// <summary>
		/// The object passed to open(), edited in place; it is null until open() runs, and the
		/// setters dereference it.
		/// </summary>
		private Grid current_grid;

		public GridControl_bak() : base()
		{
			InitializeComponent();
		}

		public override void accept()
		{			
			// nothing to do
		}

		public override void cancel()
		{
			// When disabled, the restore is skipped but the redraw below still happens.
			if (isEnabled())
			{
				// restore backups
				current_grid.setVisible(backup_grid.isVisible());
				current_grid.setVisible(ProjectionEnum.front, backup_grid.isVisible(ProjectionEnum.front));
				current_grid.setVisible(ProjectionEnum.bottom, backup_grid.isVisible(ProjectionEnum.bottom));
				current_grid.setVisible(ProjectionEnum.left, backup_grid.isVisible(ProjectionEnum.left));
				// The auto-size flag is restored before the explicit size and interval.
				current_grid.setSize(backup_grid.isAutoSize());
				current_grid.setSize(backup_grid.getSize(), backup_grid.getLineInterval());
				current_grid.setGround(backup_grid.getGround());
			}
			apply();
		}

		public override void apply()
		{
			showGrid();
		}

		protected override void reset()
		{
			// Visibility and auto-size keep their edited values; only size, interval and ground go
			// back to the snapshot.
			current_grid.setSize(backup_grid.getSize(), backup_grid.getLineInterval());
			current_grid.setGround(backup_grid.getGround());
			// Writing the three fields fires their TextChanged handlers, which call apply() each
			// time; disabling first keeps those handlers from writing to the grid.
			disable();
			showPosition();
			enable();
			apply();
		}

		public override void open(Object values)
		{
			showGrid((Grid)values);
		}

		public override void close()
		{
			close(CommandsAndStates.grid);
		}

		public bool getAutoAdjust()
		{
			return checkBoxAutoAdjust.Checked;
		}

		private void setAutoAdjust(bool auto)
		{
			// change settings
			if (isEnabled())
			{
				// Turning auto on also disables panelGridValues below, so the manual size fields
				// cannot be edited.
				current_grid.setSize(auto);
			}
			// adjust panel
			panelGridValues.Enabled = !auto;
		}

		private void setGround(double level)
		{
			// change settings
			if (isEnabled())
			{
				current_grid.setGround(level);
			}
			// show changes
			apply();
		}

		private void setSize(int size, int interval)
		{
			// change settings
			if (isEnabled())
			{
				current_grid.setSize(size, interval);
			}
			// show changes
			apply();
		}

		/// <summary>
		/// Touches no grid state; the visibility is passed to the view through trigger, and the
		/// plane checkboxes only become usable while it is on.
		/// </summary>
		private void setVisible(bool visible)
		{
			// change panel
			panelGridProperties.Enabled = visible;
			// show changes
			trigger(CommandsAndStates.view, visible);
		}


		// show / hide commands

		private void showGrid()
		{
			// only request redraw to view
			// use prepared grid
			trigger(CommandsAndStates.view);
		}

		public void showGrid(Grid grid)
		{
			// show this for grid
			current_grid = grid;
			// make backup
			backup_grid = (Grid)Cloning.binaryClone(grid);
			// stop displaying changes
			disable();
			// show options
			checkBoxGrid.Checked = current_grid.isVisible();
			// The "Behind" checkbox maps to ProjectionEnum.front.
			checkBoxBack.Checked = current_grid.isVisible(ProjectionEnum.front);
			checkBoxBottom.Checked = current_grid.isVisible(ProjectionEnum.bottom);
			checkBoxLeft.Checked = current_grid.isVisible(ProjectionEnum.left);
			// show position
			showPosition();
			// Set after showPosition while still disabled, so its handler only toggles
			// panelGridValues.Enabled.
			checkBoxAutoAdjust.Checked = current_grid.isAutoSize();
			enable();
		}

		private void showGridPlane(ProjectionEnum plane, bool visible)
		{
			// modify grid
			if (isEnabled())
			{
				current_grid.setVisible(plane, visible);
			}
			// update display
			apply();
		}

		private void showPosition()
		{
			// display values
			textBoxGridSize.Value = current_grid.getSize();
			textBoxGridLines.Value = current_grid.getLineInterval();
			textBoxGroundLevel.Value = current_grid.getGround();
		}

		#region Component Designer generated code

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

		#endregion
		private void InitializeComponent()
        {
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.checkBoxGrid = new System.Windows.Forms.CheckBox();
            this.panelGridProperties = new System.Windows.Forms.Panel();
            this.checkBoxLeft = new System.Windows.Forms.CheckBox();
            this.checkBoxBack = new System.Windows.Forms.CheckBox();
            this.checkBoxBottom = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoAdjust = new System.Windows.Forms.CheckBox();
            this.panelGridValues = new System.Windows.Forms.Panel();
            this.textBoxGroundLevel = new C1.Win.C1Input.C1NumericEdit();
            this.labelGroundLevel = new System.Windows.Forms.Label();
            this.textBoxGridLines = new C1.Win.C1Input.C1NumericEdit();
            this.labelGridLines = new System.Windows.Forms.Label();
            this.textBoxGridSize = new C1.Win.C1Input.C1NumericEdit();
            this.labelGridSize = new System.Windows.Forms.Label();
            this.buttonReset = new System.Windows.Forms.Button();
            this.groupBoxOptions.SuspendLayout();
            this.panelGridProperties.SuspendLayout();
            this.panelGridValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGroundLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridLines)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridSize)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupBoxOptions.Controls.Add(this.checkBoxGrid);
            this.groupBoxOptions.Controls.Add(this.panelGridProperties);
            this.groupBoxOptions.Controls.Add(this.checkBoxAutoAdjust);
            this.groupBoxOptions.Controls.Add(this.panelGridValues);
            this.groupBoxOptions.Location = new System.Drawing.Point(16, 16);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(264, 256);
            this.groupBoxOptions.TabIndex = 1;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Grid options";
            // 
            // checkBoxGrid
            // 
            this.checkBoxGrid.Location = new System.Drawing.Point(16, 16);
            this.checkBoxGrid.Name = "checkBoxGrid";
            this.checkBoxGrid.Size = new System.Drawing.Size(168, 24);
            this.checkBoxGrid.TabIndex = 7;
            this.checkBoxGrid.Text = "Visible background grid";
            this.checkBoxGrid.CheckedChanged += new System.EventHandler(this.setVisible);
            // 
            // panelGridProperties
            // 
            this.panelGridProperties.Controls.Add(this.checkBoxLeft);
            this.panelGridProperties.Controls.Add(this.checkBoxBack);
            this.panelGridProperties.Controls.Add(this.checkBoxBottom);
            this.panelGridProperties.Enabled = false;
            this.panelGridProperties.Location = new System.Drawing.Point(32, 40);
            this.panelGridProperties.Name = "panelGridProperties";
            this.panelGridProperties.Size = new System.Drawing.Size(216, 56);
            this.panelGridProperties.TabIndex = 7;
            // 
            // checkBoxLeft
            // 
            this.checkBoxLeft.Location = new System.Drawing.Point(120, 32);
            this.checkBoxLeft.Name = "checkBoxLeft";
            this.checkBoxLeft.Size = new System.Drawing.Size(88, 24);
            this.checkBoxLeft.TabIndex = 14;
            this.checkBoxLeft.Text = "Left";
            this.checkBoxLeft.CheckedChanged += new System.EventHandler(this.showGridPlaneLeft);
            // 
            // checkBoxBack
            // 
            this.checkBoxBack.Location = new System.Drawing.Point(16, 8);
            this.checkBoxBack.Name = "checkBoxBack";
            this.checkBoxBack.Size = new System.Drawing.Size(88, 24);
            this.checkBoxBack.TabIndex = 15;
            this.checkBoxBack.Text = "Behind";
            this.checkBoxBack.CheckedChanged += new System.EventHandler(this.showGridPlaneBack);
            // 
            // checkBoxBottom
            // 
            this.checkBoxBottom.Location = new System.Drawing.Point(120, 8);
            this.checkBoxBottom.Name = "checkBoxBottom";
            this.checkBoxBottom.Size = new System.Drawing.Size(88, 24);
            this.checkBoxBottom.TabIndex = 16;
            this.checkBoxBottom.Text = "Below";
            this.checkBoxBottom.CheckedChanged += new System.EventHandler(this.showGridPlaneBottom);
            // 
            // checkBoxAutoAdjust
            // 
            this.checkBoxAutoAdjust.Location = new System.Drawing.Point(16, 104);
            this.checkBoxAutoAdjust.Name = "checkBoxAutoAdjust";
            this.checkBoxAutoAdjust.Size = new System.Drawing.Size(168, 24);
            this.checkBoxAutoAdjust.TabIndex = 5;
            this.checkBoxAutoAdjust.Text = "Adjust gridsize automatically";
            this.checkBoxAutoAdjust.CheckedChanged += new System.EventHandler(this.setAutoAdjust);
            // 
            // panelGridValues
            // 
            this.panelGridValues.Controls.Add(this.textBoxGroundLevel);
            this.panelGridValues.Controls.Add(this.textBoxGridLines);
            this.panelGridValues.Controls.Add(this.textBoxGridSize);
            this.panelGridValues.Controls.Add(this.labelGridLines);
            this.panelGridValues.Controls.Add(this.labelGroundLevel);
            this.panelGridValues.Controls.Add(this.labelGridSize);
            this.panelGridValues.Controls.Add(this.buttonReset);
            this.panelGridValues.Location = new System.Drawing.Point(32, 128);
            this.panelGridValues.Name = "panelGridValues";
            this.panelGridValues.Size = new System.Drawing.Size(216, 120);
            this.panelGridValues.TabIndex = 5;
            // 
            // textBoxGroundLevel
            // 
            this.textBoxGroundLevel.DataType = typeof(double);
            this.textBoxGroundLevel.Label = this.labelGroundLevel;
            this.textBoxGroundLevel.Location = new System.Drawing.Point(112, 56);
            this.textBoxGroundLevel.Name = "textBoxGroundLevel";
            this.textBoxGroundLevel.Size = new System.Drawing.Size(96, 20);
            this.textBoxGroundLevel.TabIndex = 16;
            this.textBoxGroundLevel.Tag = null;
            this.textBoxGroundLevel.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxGroundLevel.TextChanged += new System.EventHandler(this.setGroundLevel);
            // 
            // labelGroundLevel
            // 
            this.labelGroundLevel.AutoSize = true;
            this.labelGroundLevel.Location = new System.Drawing.Point(8, 56);
            this.labelGroundLevel.Name = "labelGroundLevel";
            this.labelGroundLevel.Size = new System.Drawing.Size(99, 16);
            this.labelGroundLevel.TabIndex = 13;
            this.labelGroundLevel.Text = "Grid display depth:";
            this.labelGroundLevel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxGridLines
            // 
            this.textBoxGridLines.DataType = typeof(int);
            this.textBoxGridLines.Label = this.labelGridLines;
            this.textBoxGridLines.Location = new System.Drawing.Point(112, 32);
            this.textBoxGridLines.Name = "textBoxGridLines";
            this.textBoxGridLines.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(((long)(1)), null, true, true)});
            this.textBoxGridLines.Size = new System.Drawing.Size(96, 20);
            this.textBoxGridLines.TabIndex = 15;
            this.textBoxGridLines.Tag = null;
            this.textBoxGridLines.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxGridLines.TextChanged += new System.EventHandler(this.setGridLineInterval);
            // 
            // labelGridLines
            // 
            this.labelGridLines.AutoSize = true;
            this.labelGridLines.Location = new System.Drawing.Point(8, 32);
            this.labelGridLines.Name = "labelGridLines";
            this.labelGridLines.Size = new System.Drawing.Size(68, 16);
            this.labelGridLines.TabIndex = 11;
            this.labelGridLines.Text = "Line interval:";
            this.labelGridLines.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxGridSize
            // 
            this.textBoxGridSize.DataType = typeof(int);
            this.textBoxGridSize.Label = this.labelGridSize;
            this.textBoxGridSize.Location = new System.Drawing.Point(112, 8);
            this.textBoxGridSize.Name = "textBoxGridSize";
            this.textBoxGridSize.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
                        new C1.Win.C1Input.ValueInterval(((long)(1)), null, true, true)});
            this.textBoxGridSize.Size = new System.Drawing.Size(96, 20);
            this.textBoxGridSize.TabIndex = 14;
            this.textBoxGridSize.Tag = null;
            this.textBoxGridSize.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxGridSize.TextChanged += new System.EventHandler(this.setGridSize);
            // 
            // labelGridSize
            // 
            this.labelGridSize.AutoSize = true;
            this.labelGridSize.Location = new System.Drawing.Point(8, 8);
            this.labelGridSize.Name = "labelGridSize";
            this.labelGridSize.Size = new System.Drawing.Size(78, 16);
            this.labelGridSize.TabIndex = 9;
            this.labelGridSize.Text = "Total grid size:";
            this.labelGridSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(128, 88);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.TabIndex = 8;
            this.buttonReset.Text = "Reset";
            this.buttonReset.Click += new System.EventHandler(this.reset);
            // 
            // GridControl
            // 
            this.Controls.Add(this.groupBoxOptions);
            this.Name = "GridControl";
            this.Size = new System.Drawing.Size(296, 312);
            this.groupBoxOptions.ResumeLayout(false);
            this.panelGridProperties.ResumeLayout(false);
            this.panelGridValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGroundLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridLines)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxGridSize)).EndInit();
            this.ResumeLayout(false);

        }

		private void setVisible(Object sender, System.EventArgs e)
		{
			setVisible(((CheckBox)sender).Checked);
		}

		private void showGridPlaneBack(Object sender, System.EventArgs e)
		{
			showGridPlane(ProjectionEnum.front, ((CheckBox)sender).Checked);
		}

		private void showGridPlaneBottom(Object sender, System.EventArgs e)
		{
			showGridPlane(ProjectionEnum.bottom, ((CheckBox)sender).Checked);
		}

		private void showGridPlaneLeft(Object sender, System.EventArgs e)
		{
			showGridPlane(ProjectionEnum.left, ((CheckBox)sender).Checked);
		}

		private void setAutoAdjust(Object sender, System.EventArgs e)
		{
			setAutoAdjust(((CheckBox)sender).Checked);
		}

		private void setGridSize(Object sender, System.EventArgs e)
		{
            try
            {
                // Convert.ToInt32 throws on text such as "12a"; the empty catch then leaves the
                // grid as it was while the user is still typing.
                int size = Convert.ToInt32(textBoxGridSize.Text);
                // Parsed values below 1, such as "0", are ignored.
                if (size >= 1)
                {
                    // Keeps the current interval; for example, typing 20 while the interval is 5
                    // calls setSize(20, 5).
                    setSize(size, current_grid.getLineInterval());
                }
            }
            catch
            {
                // do nothing
            }
        }

        private void setGridLineInterval(Object sender, System.EventArgs e)
        {
            try
            {
                int lines = Convert.ToInt32(textBoxGridLines.Text);
                if (lines >= 1)
                {
                    // Keeps the current size; with size 20, typing 4 calls setSize(20, 4).
                    setSize(current_grid.getSize(), lines);
                }
            }
            catch
            {
                // do nothing
            }
        }

		private void setGroundLevel(object sender, EventArgs e)
		{
            try
            {
                // No range check is applied here, so a negative depth is passed on as typed.
                double depth = Convert.ToDouble(textBoxGroundLevel.Text);
                setGround(depth);
            }
            catch
            {
                // do nothing
            }
        }

	}

}
