/*
 * Shows a simulation's steps in an editable grid. FillForm builds a DataTable with a tick column
 * and one column per input value, and ShowResults appends each output and a computed Result column
 * (results.CalcFormula, rounded to two places), binding the table to dtSteps through a DataView.
 * Grid row 0 and column 0 are headers, so step i sits in grid row i+1 with its tick in grid column
 * 1; LabelSteps, SaveResult, the find commands and the select commands all rely on that layout.
 * inpars, results, errors and cp must be set before FillForm is called. The toolbar and the File
 * and View menu commands do nothing while cp.ThreadIsRunning, and bnSave writes edited grid values
 * back into inpars before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections;

namespace SimStat
{
	/// <summary>
	/// Summary description for StepsForm.
	/// </summary>
	public class StepsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Forwards to the panel that frames the grid; SaveResult copies it onto the name dialog so
		/// both look alike.
		/// </summary>
		public Color FrameColor
		{
			get { return extendedPanel1.BackColor; }
			set { extendedPanel1.BackColor = value; }
		}

		/// <summary>
		/// Forwards the panel's corner rounding; SaveResult passes it on to the name dialog as
		/// well.
		/// </summary>
		public int CornerRadie
		{
			get { return extendedPanel1.CornerRadie; }
			set { extendedPanel1.CornerRadie = value; }
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox1;

		/// <summary>
		/// One item per input, whose steps list holds a value, or an ArrayList for array inputs,
		/// per step; null puts the form in step mode, where the rows come from results.
		/// </summary>
		public InDataList inpars;
		/// <summary>
		/// results[0].steps.Count is taken as the number of computed steps, and CalcFormula(j)
		/// gives the Result of step j.
		/// </summary>
		public OutDataList results;
		/// <summary>
		/// Step indices that failed: a value j marks step j as ERROR and a value -j as TIMEOUT, as
		/// read by LabelSteps.
		/// </summary>
		public List<int> errors;

		/// <summary>
		/// Set to true by AddStep, DelStep and bnSave_Click; only the constructor sets it back to
		/// false.
		/// </summary>
		public bool Modified;

		/// <summary>
		/// The table behind the grid; FillForm creates it and ShowResults adds or removes its
		/// output columns.
		/// </summary>
		private DataTable dt;
		private NameForm SetForm;

		/// <summary>
		/// Start indices for the next FindMin and FindMax scans, so repeated calls walk through
		/// steps that tie for the extreme and wrap back to 0.
		/// </summary>
		private int MinFound, MaxFound;

		private NETFlexGrid.NETFlexGrid dtSteps;
		private System.Windows.Forms.Button bnClose;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton tbGraph;
		private System.Windows.Forms.ToolBarButton tbSave;
		private System.Windows.Forms.ToolBarButton tbMin;
		private System.Windows.Forms.ToolBarButton tbMax;
		private System.Windows.Forms.ToolBarButton tbSep2;
		private System.Windows.Forms.ToolBarButton tbSep1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private MessageForm msgForm;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.ToolBarButton tbPlus;
		private System.Windows.Forms.ToolBarButton tbMinus;
		private ExtendedPanel.ExtendedPanel extendedPanel1;
		/// <summary>
		/// Consulted for ThreadIsRunning and used for saving the ticked steps and showing graphs.
		/// </summary>
		public ControlPanel cp;
		private System.Windows.Forms.Button bnSave;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;

		/// <summary>
		/// How many steps the Select 3 min and Select 3 max commands tick.
		/// </summary>
		private int BestResults = 3;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItem18;

		/// <summary>
		/// When true, bnSave_Click skips writing grid values back into inpars.
		/// </summary>
		public bool AutoCombine;

		/// <summary>
		/// bAuto makes the form view-only: editing and deleting are off, the Save button and the
		/// add and delete step commands are hidden, and the close button reads Close instead of
		/// Cancel.
		/// </summary>
		public StepsForm(bool bAuto)
		{
			InitializeComponent();

			MinFound = MaxFound = 0;
			msgForm = new MessageForm();

			AutoCombine = bAuto;

			dtSteps.AllowDelete = dtSteps.AllowEditing = !bAuto;
			bnSave.Visible = tbPlus.Visible = tbMinus.Visible = !bAuto;
			menuItem11.Visible = menuItem12.Visible = !bAuto;
			bnClose.Text = bAuto ? "Close" : "Cancel";

			Modified = false;
		}

		/// <summary>
		/// Builds the grid's table: the tick column, one column per input (an array input one per
		/// element) and one unticked row per step, then the outputs and Result through
		/// ShowResults. Without inputs (step mode) the rows come from the results, so -2 is
		/// returned while there are none.
		/// </summary>
		public int FillForm(ref string s)
		{
			// A fresh table on each call, so output columns from an earlier ShowResults are gone.
			dt = new DataTable();
			if( inpars!=null )
			{
				// Table column 0 is the tick; it appears in grid column 1 because grid column 0
				// holds the step labels.
				dt.Columns.Add(new DataColumn(" ",typeof(bool)));
				for( int j=0;j<inpars.Count;j++ )
				{
					Type t = inpars[j].IsInt() ? typeof(int) : typeof(double);
					// An array input spreads over one column per element, named with 1-based
					// indices; a CombiArray takes its width from the first entry of list[1].
					if( inpars[j].IsArray() || inpars[j].InfoType==SimBasics.InfoEnum.CombiArray )
					{
						int m = inpars[j].IsArray() ? inpars[j].list.Count : ((ArrayList)((ArrayList)inpars[j].list[1])[0]).Count;
						for( int g=0;g<m;g++ )
						{
							dt.Columns.Add(new DataColumn(String.Format("{0}[{1}]",inpars[j].name,g+1),t));
						}
					} else
					{
						dt.Columns.Add(new DataColumn(inpars[j].name,t));
					}
				}
				// One row per step of the first input; the other inputs are read with the same
				// index, so each needs at least as many steps.
				for( int i=0;i<inpars[0].steps.Count;i++ )
				{
					DataRow r = dt.NewRow();
					// n walks the table columns left to right, starting after the tick, in the
					// order the columns were added.
					int n = 1;
					r[0] = false;
					for( int j=0;j<inpars.Count;j++ )
					{
						// An ArrayList step fills as many consecutive columns as it has elements.
						if( inpars[j].steps[i] is ArrayList )
						{
							foreach( object o in (ArrayList)inpars[j].steps[i] )
							{
								r[n++] = o;
							}
						} else
						{
							r[n++] = inpars[j].steps[i];
						}
					}
					dt.Rows.Add(r);
				}
			} else if( results.Count==0 || results[0].steps.Count==0 )
			{
				// Step mode with no outputs or no computed steps: nothing to show.
				return -2;
			}
			// RecalcSize, reached through ShowResults, reads DataSource as a DataView, so the grid
			// must be bound first.
			dtSteps.DataSource = new DataView(dt);
			ShowResults(false);
			// Labels are written after ShowResults has rebound the grid.
			LabelSteps(dt.Rows.Count);
			return 0; //если OK, то 0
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepsForm));
			this.bnClose = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbGraph = new System.Windows.Forms.ToolBarButton();
			this.tbSave = new System.Windows.Forms.ToolBarButton();
			this.tbSep1 = new System.Windows.Forms.ToolBarButton();
			this.tbMin = new System.Windows.Forms.ToolBarButton();
			this.tbMax = new System.Windows.Forms.ToolBarButton();
			this.tbSep2 = new System.Windows.Forms.ToolBarButton();
			this.tbPlus = new System.Windows.Forms.ToolBarButton();
			this.tbMinus = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
			this.dtSteps = new NETFlexGrid.NETFlexGrid();
			this.bnSave = new System.Windows.Forms.Button();
			this.extendedPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtSteps)).BeginInit();
			this.SuspendLayout();
			// 
			// bnClose
			// 
			this.bnClose.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.bnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bnClose.Location = new System.Drawing.Point(528, 337);
			this.bnClose.Name = "bnClose";
			this.bnClose.Size = new System.Drawing.Size(88, 24);
			this.bnClose.TabIndex = 11;
			this.bnClose.Text = "Close";
			this.bnClose.Click += new System.EventHandler(this.bnClose_Click);
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.textBox1.Location = new System.Drawing.Point(8, 267);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(592, 20);
			this.textBox1.TabIndex = 2;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.tbGraph,
																						this.tbSave,
																						this.tbSep1,
																						this.tbMin,
																						this.tbMax,
																						this.tbSep2,
																						this.tbPlus,
																						this.tbMinus});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(626, 28);
			this.toolBar1.TabIndex = 8;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// tbGraph
			// 
			this.tbGraph.ImageIndex = 0;
			this.tbGraph.Name = "tbGraph";
			this.tbGraph.ToolTipText = "Show Graphics";
			// 
			// tbSave
			// 
			this.tbSave.ImageIndex = 1;
			this.tbSave.Name = "tbSave";
			this.tbSave.ToolTipText = "Save Result";
			// 
			// tbSep1
			// 
			this.tbSep1.Name = "tbSep1";
			this.tbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbMin
			// 
			this.tbMin.ImageIndex = 2;
			this.tbMin.Name = "tbMin";
			this.tbMin.ToolTipText = "Find Minimal";
			// 
			// tbMax
			// 
			this.tbMax.ImageIndex = 3;
			this.tbMax.Name = "tbMax";
			this.tbMax.ToolTipText = "Find Maximal";
			// 
			// tbSep2
			// 
			this.tbSep2.Name = "tbSep2";
			this.tbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbPlus
			// 
			this.tbPlus.ImageIndex = 4;
			this.tbPlus.Name = "tbPlus";
			this.tbPlus.ToolTipText = "Add step";
			// 
			// tbMinus
			// 
			this.tbMinus.ImageIndex = 5;
			this.tbMinus.Name = "tbMinus";
			this.tbMinus.ToolTipText = "Delete step";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Silver;
			if (this.imageList1.Images.Count == 0) this.imageList1.Images.AddStrip(new System.Drawing.Bitmap(96, 16)); // blank images while the .resx lacks the stream
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "tb8.bmp");
			this.imageList1.Images.SetKeyName(5, "tb9.bmp");
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem10,
																					  this.menuItem5});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2,
																					  this.menuItem3,
																					  this.menuItem4});
			this.menuItem1.Text = "&File";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "&Save Result";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "&Close";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem11,
																					   this.menuItem12,
																					   this.menuItem16,
																					   this.menuItem13,
																					   this.menuItem14,
																					   this.menuItem15,
																					   this.menuItem17,
																					   this.menuItem18});
			this.menuItem10.Text = "&Edit";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 0;
			this.menuItem11.Text = "&Add step";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 1;
			this.menuItem12.Text = "&Delete step";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 2;
			this.menuItem16.Text = "-";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 3;
			this.menuItem13.Text = "Se&lect all";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 4;
			this.menuItem14.Text = "&Unselect all";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 5;
			this.menuItem15.Text = "Select / unselect";
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 6;
			this.menuItem17.Text = "Select 3 min";
			this.menuItem17.Click += new System.EventHandler(this.menuItem17_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 7;
			this.menuItem18.Text = "Select 3 max";
			this.menuItem18.Click += new System.EventHandler(this.menuItem18_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem9,
																					  this.menuItem6,
																					  this.menuItem7,
																					  this.menuItem8});
			this.menuItem5.Text = "&View";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 0;
			this.menuItem9.Text = "S&how Results";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.Text = "Show &Graphics";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "Find &Minimal";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.Text = "Find Ma&ximal";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// extendedPanel1
			// 
			this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanel1.Controls.Add(this.dtSteps);
			this.extendedPanel1.Controls.Add(this.textBox1);
			this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanel1.Location = new System.Drawing.Point(8, 40);
			this.extendedPanel1.Name = "extendedPanel1";
			this.extendedPanel1.ShowCaption = false;
			this.extendedPanel1.Size = new System.Drawing.Size(608, 291);
			this.extendedPanel1.TabIndex = 9;
			this.extendedPanel1.Resize += new System.EventHandler(this.extendedPanel1_Resize);
			// 
			// dtSteps
			// 
			this.dtSteps.AllowEditing = false;
			this.dtSteps.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.dtSteps.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.dtSteps.AutoAdjustSize = false;
			this.dtSteps.ColumnInfo = "10,1,0,0,0,85,Columns:";
			this.dtSteps.Location = new System.Drawing.Point(8, 8);
			this.dtSteps.Name = "dtSteps";
			this.dtSteps.Rows.DefaultSize = 17;
			this.dtSteps.Size = new System.Drawing.Size(592, 242);
			this.dtSteps.TabIndex = 2;
			this.dtSteps.SelChange += new System.EventHandler(this.dtSteps_SelChange);
			// 
			// bnSave
			// 
			this.bnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bnSave.Location = new System.Drawing.Point(425, 337);
			this.bnSave.Name = "bnSave";
			this.bnSave.Size = new System.Drawing.Size(88, 24);
			this.bnSave.TabIndex = 10;
			this.bnSave.Text = "Save";
			this.bnSave.Click += new System.EventHandler(this.bnSave_Click);
			// 
			// StepsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnClose;
			this.ClientSize = new System.Drawing.Size(626, 369);
			this.Controls.Add(this.bnSave);
			this.Controls.Add(this.extendedPanel1);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.bnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "StepsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Show Steps";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.StepsForm_Closing);
			this.extendedPanel1.ResumeLayout(false);
			this.extendedPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dtSteps)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void bnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		
		/// <summary>
		/// Toggles the output columns and labels the runs.
		/// </summary>
		private void OnShowResults()
		{
			// inpars must be set here; the labels are rewritten for the input step count after the
			// grid is rebound.
			ShowResults(true);
			LabelSteps(inpars[0].steps.Count);
		}

		/// <summary>
		/// Writes each step's label into grid column 0: ERROR or TIMEOUT when errors lists the
		/// step, otherwise Step k counting from 1.
		/// </summary>
		private void LabelSteps(int count)
		{
			for( int j=0;j<count;j++ ) 
			{
				int outcome = 0;
				int k;
				// Every entry is checked, so when a step is listed more than once the last
				// matching entry decides.
				for( k=0;k<errors.Count;k++ )
				{
					if( j==errors[k] )
					{
						outcome = 1;	// ERROR
					}
					if( -j==errors[k] )
					{
						outcome = -1;	// TIMEOUT
					}
				}
				if( outcome==1 )
				{
					dtSteps[j+1,0] = String.Format("ERROR");
				} else if( outcome==-1 )
				{
					dtSteps[j+1,0] = String.Format("TIMEOUT");
				} else
				{
					dtSteps[j+1,0] = String.Format("Step {0}",j+1);
				}
			}
		}
		
		private void bnShowRes_Click(object sender, System.EventArgs e)
		{
			OnShowResults();
		}

		/// <summary>
		/// With change, first fits the grid to n rows, at most 20, then resizes the form and places
		/// both buttons under the grid. Example: 8 rows displayed 17 high make the grid 136 high
		/// and put the buttons at y 209.
		/// </summary>
		private void RecalcSize(int n, bool change)
		{
			if( change )
			{
				int nShowDef = 20;
				if( n<nShowDef )
					nShowDef = n;
				
				dtSteps.Height = dtSteps.Rows[0].HeightDisplay * nShowDef;
			}
			RecalcSize(n);
			bnSave.Location = new Point(bnSave.Location.X,dtSteps.Height+73);
			bnClose.Location = new Point(bnClose.Location.X,dtSteps.Height+73);
		}

		/// <summary>
		/// Derives form and panel size from the grid: form height grid+150 and width grid+40, panel
		/// grid+16 by grid+32; a table with fewer than two columns gets 60 more width.
		/// </summary>
		private void RecalcSize(int n)
		{
			dtSteps.OnRowColChanged(0);

			Height = dtSteps.Height+150;
			textBox1.Width = dtSteps.Width;
			Width = dtSteps.Width+40;

			if(((DataView)dtSteps.DataSource).Table.Columns.Count < 2 )
				Width += 60;

			extendedPanel1.Width = dtSteps.Width + 16;
			extendedPanel1.Height = dtSteps.Height + 32;
		}
		
		/// <summary>
		/// Toggles or builds the output part of the table. n starts as the input column count, so a
		/// table of tick, n inputs, outputs and Result means the outputs are shown already and they
		/// are removed instead.
		/// </summary>
		private void ShowResults(bool show)
		{
			int i, j, m;
			int n = 0;
			if( inpars != null ) n = inpars.GetCount();

			if( results.Count>0 )
			{
				if( dt.Columns.Count==results.Count+n+2 )
				{
					// Removing at n+1 results.Count+1 times strips every output column and Result,
					// leaving the tick and the inputs.
					for( i=0;i<=results.Count;i++)
					{
						dt.Columns.RemoveAt(n+1);
					}				
					DataView dv1 = new DataView(dt);
					dtSteps.DataSource = dv1;
					return;
				}

				OutDataItem o = results[0];
				m = o.steps.Count;

				// No computed steps yet: warn only on a user request, then size the form to the
				// input step count or, in step mode, to the number of errors.
				if( m==0 )
				{
					if( show )
						MessageBox.Show("There are no results yet!","Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					if( inpars!=null )
					{
						n = inpars[0].steps.Count;
					} else if( m==0 )
					{
						n = errors.Count;
					} else
					{
						n = m;
					}
					RecalcSize(n);
					return;
				}

				// Step mode: FillForm left the table empty, so the tick column is added before the
				// outputs.
				if( inpars==null && dt.Columns.Count==0 && results.Count>0 )
				{
					dt.Columns.Add(new DataColumn(" ",typeof(bool)));
				}

				for( i=0;i<results.Count;i++)
				{
					String s;
					s = results[i].name;
					if( results[i].InfoType==SimBasics.InfoEnum.BasicInt )
						dt.Columns.Add(new DataColumn(s,typeof(int)));
					else
						dt.Columns.Add(new DataColumn(s,typeof(double)));
				}

				String sT = "Result";
				dt.Columns.Add(new DataColumn(sT,typeof(double)));
			
				// Only in step mode is the table still rowless; it gets one unticked row per
				// computed step, and n becomes 0 because no input columns precede the outputs.
				if( dt.Rows.Count==0 )
				{
					for( j=0;j<m;j++)
					{
						DataRow r = dt.NewRow();
						r[0] = false;
						dt.Rows.Add(r);
					}
					n = 0;
				}

				// Output i goes to column n+1+i, after the tick and the inputs; each row j below m
				// must already exist.
				for( j=0;j<m;j++)
				{
					DataRow r = dt.Rows[j];

					for( i=0;i<results.Count;i++)
					{
						o = results[i];
						if( o.steps.Count>0 )
						{
							if( o.IsInt() )
							{
								r[i+n+1] = o.steps[j];
							} else 
							{
								// Non-integer outputs are shown to two decimals, e.g. 3.14159
								// becomes 3.14.
								Double d;
								d = Convert.ToDouble(o.steps[j]);
								d = Math.Round(d,2);
								r[i+n+1] = d;
							}
						}
					}

					// The last column holds CalcFormula for the step, also rounded to two
					// decimals.
					r[results.Count+n+1] = Math.Round(results.CalcFormula(j),2);
				}

				DataView dv = new DataView(dt);
				dtSteps.DataSource = dv;
		
				RecalcSize(m);
				// The View menu item is checked when the output columns are now present.
				menuItem9.Checked = dt.Columns.Count==results.Count+n+2;
			} else
			{
				if( show )
					MessageBox.Show("Output parameters are undefined yet!","Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				else if( inpars!=null && inpars.Count>0)
				{
					RecalcSize(inpars[0].steps.Count);
				}
			}
		}

		/// <summary>
		/// Collects ticked rows into cp.SimToSave as zero-based step indices, asks for a name with
		/// NameForm and hands it to cp.SaveSimul. The wait cursors and message form shown here stay
		/// until OnStop is called.
		/// </summary>
		private void SaveResult()
		{
			string s = "example"; 

			SimBasics.HistoryList hl = new SimBasics.HistoryList();
			int i;

			cp.SimToSave.Clear();
			for( i=1;i<dtSteps.Rows.Count;i++)
			{
				C1.Win.C1FlexGrid.Row row = dtSteps.Rows[i];
				string row1 = ((object)row[1]).ToString();
				// A tick cell that prints as empty counts as unticked.
				if( row!=null && row1!="" && Convert.ToBoolean((object)row[1]) )
				{
					cp.SimToSave.Add(i-1);
				}
			}
			// A grid with steps but no tick is refused; an empty grid skips the dialog without a
			// message.
			if( dtSteps.Rows.Count>1 && cp.SimToSave.Count==0 )
			{
				MessageBox.Show("Please choose any item first!","Warning",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			if( cp.SimToSave.Count>0 )
			{
				SetForm = new NameForm();
				SetForm.FrameColor = FrameColor;
				SetForm.BackColor = this.BackColor;
				SetForm.CornerRadie = CornerRadie;

				if( SetForm.ShowDialog()==DialogResult.OK )
				{
					Cursor = Cursors.WaitCursor;
					dtSteps.Cursor = Cursors.WaitCursor;
					msgForm.Show();
					msgForm.Refresh();

					s = SetForm.dataname;
					cp.SaveSimul(s);
				}
			}
		}

		/// <summary>
		/// Undoes the busy state SaveResult sets: hides the message form and restores both cursors.
		/// </summary>
		public void OnStop()
		{
			msgForm.Hide();
			dtSteps.Cursor = Cursors.Default;
			this.Cursor = Cursors.Default;
		}
		
		private void bnShowGraph_Click(object sender, System.EventArgs e)
		{
			cp.ShowGraph();
		}

		/// <summary>
		/// Selects the next step whose Result equals the minimum. A first pass finds the minimum; a
		/// second scans from MinFound, selects the data cells of the matching row and moves
		/// MinFound past it, returning to 0 and scanning again if it runs off the end. Example:
		/// Results 5, 2, 7, 2 select step index 1, then 3, then 1 again.
		/// </summary>
		private void FindMin()
		{
			Double d;
			Double m = 0;
			int i;
			bool bWor = false;

			if( results.Count>0 && results[0].steps.Count>0 )
			{
				for(i=0;i<results[0].steps.Count;i++)
				{
					d = results.CalcFormula(i);
					if( i==0 || m>d )
					{
						m = d;
					}
				}

				do
				{
					for(i=MinFound;i<results[0].steps.Count;i++)
					{

						d = results.CalcFormula(i);
						if( d==m )
						{
							dtSteps.Select(i+1,1,i+1,dtSteps.Cols.Count-1);
							MinFound = i+1;
							bWor = true;
							break;
						}
					}
					// A match at the last step leaves MinFound equal to the count, so the next
					// call wraps on its first scan.
					if( i==results[0].steps.Count )
					{
						MinFound = 0;
					}
				} while( !bWor );
			}
		}
		
		/// <summary>
		/// Mirror of FindMin for the maximum, with its own cursor MaxFound, so minimum and maximum
		/// searches do not disturb each other.
		/// </summary>
		private void FindMax()
		{
			Double d;
			Double m = 0;
			int i;
			bool bWor = false;

			if( results.Count>0 && results[0].steps.Count>0 )
			{
				for(i=0;i<results[0].steps.Count;i++)
				{
					d = results.CalcFormula(i);
					if( i==0 || m<d )
					{
						m = d;
					}
				}

				do
				{
					for(i=MaxFound;i<results[0].steps.Count;i++)
					{

						d = results.CalcFormula(i);
						if( d==m )
						{
							dtSteps.Select(i+1,1,i+1,dtSteps.Cols.Count-1);
							MaxFound = i+1;
							bWor = true;
							break;
						}
					}
					if( i==results[0].steps.Count )
					{
						MaxFound = 0;
					}
				} while( !bWor );
			}
		}

		private void bnFindMin_Click(object sender, System.EventArgs e)
		{
			FindMin();
		}

		private void bnFindMax_Click(object sender, System.EventArgs e)
		{
			FindMax();
		}

		private void dtSteps_SelChange(object sender, System.EventArgs e)
		{
			// Shows the current grid row over the number of data rows; row 0 is the header.
			textBox1.Text = String.Format("Step: {0}/{1}",dtSteps.Row,dtSteps.Rows.Count-1);
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				return;
			}
			
			Close();
		}
		
		/// <summary>
		/// Appends a grid row, relabels every row and clears every tick, not only the new row's,
		/// then regrows the grid.
		/// </summary>
		private void AddStep()
		{
			dtSteps.Rows.Add();
			for( int i=0;i<dtSteps.Rows.Count-1;i++)
			{
				dtSteps[i+1,0]=String.Format("Step {0}",i+1);
				dtSteps[i+1,1]=false;
			}
			RecalcSize(dtSteps.Rows.Count,true);
			Modified = true;
		}

		/// <summary>
		/// After confirmation, removes the current grid row, renumbers the rest from Step 1 and
		/// regrows the grid.
		/// </summary>
		private void DelStep()
		{
			if( MessageBox.Show("Do you really want to delete this simulation step?","",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes )
			{
				int n = dtSteps.Row;
				dtSteps.Rows.Remove(n);
				for( int i=0;i<dtSteps.Rows.Count-1;i++)
				{
					dtSteps[i+1,0]=String.Format("Step {0}",i+1);
				}
				RecalcSize(dtSteps.Rows.Count,true);
				Modified = true;
			}
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				return;
			}

			// Dispatches by button position; positions 2 and 5 are separators and do nothing.
			switch( toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0:
					cp.ShowGraph();
					break;
				case 1:
					SaveResult();
					break;
				case 3:
					FindMin();
					break;
				case 4:
					FindMax();
					break;
				case 6:
					AddStep();
					break;
				case 7:
					DelStep();
					break;
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				return;
			}

			SaveResult();
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				return;
			}

			cp.ShowGraph();
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				return;
			}

			FindMin();
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				return;
			}

			FindMax();
		}

		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				return;
			}

			OnShowResults();
		}	

		/// <summary>
		/// While the thread runs the result is set to None, which is what ShowDialog then returns
		/// to its caller; the close itself is not cancelled.
		/// </summary>
		private void StepsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( cp.ThreadIsRunning ) 
			{
				DialogResult = DialogResult.None;
			}
		}

		private void extendedPanel1_Resize(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Unless AutoCombine, rebuilds every input's steps from the grid, one per data row, in the
		/// column order FillForm used. n counts input columns already read, and grid column n+1 is
		/// the next one, since grid column 0 holds labels and 1 the tick. Example: a scalar and
		/// then a 3-element array read grid column 2, then columns 3 to 5.
		/// </summary>
		private void bnSave_Click(object sender, System.EventArgs e)
		{
			if( !AutoCombine )
			{
				int n = 1, m = 0;
				for( int j=0;j<inpars.Count;j++ ) 
				{
					if ( inpars[j].IsArray())
					{
						m = inpars[j].list.Count;
						for( int i=0;i<inpars[j].steps.Count;i++ )
						{
							((ArrayList)inpars[j].steps[i]).Clear();
						}
						inpars[j].steps.Clear();
						for( int i=1;i<dtSteps.Rows.Count;i++)
						{
							ArrayList al = new ArrayList();
							for( int g=0;g<m;g++ )
							{
								// Empty cells are stored as 0.
								if( ((object)dtSteps.Rows[i][n+g+1]).ToString()=="" )
								{
									al.Add(0);
								} else
								{
									al.Add(dtSteps.Rows[i][n+g+1]);
								}
							}
							inpars[j].steps.Add(al);
						}
						n+=m;
					} else if( inpars[j].InfoType==SimBasics.InfoEnum.CombiArray )
					{
						// A CombiArray's width comes from the first entry of list[1], as in
						// FillForm.
						m = ((ArrayList)((ArrayList)inpars[j].list[1])[0]).Count;
						for( int i=0;i<inpars[j].steps.Count;i++ )
						{
							((ArrayList)inpars[j].steps[i]).Clear();
						}
						inpars[j].steps.Clear();
						for( int i=1;i<dtSteps.Rows.Count;i++)
						{
							ArrayList al = new ArrayList();
							for( int g=0;g<m;g++ )
							{
								if( ((object)dtSteps.Rows[i][n+g+1]).ToString()=="" )
								{
									al.Add(0);
								} else
								{
									al.Add(dtSteps.Rows[i][n+g+1]);
								}
							}
							inpars[j].steps.Add(al);
						}
						n+=m;
					} else
					{
						{
							inpars[j].steps.Clear();
							for( int i=1;i<dtSteps.Rows.Count;i++)
							{
								if( ((object)dtSteps.Rows[i][n+1]).ToString()=="" )
								{
									inpars[j].steps.Add(0);
								} else
								{
									inpars[j].steps.Add(dtSteps.Rows[i][n+1]);
								}
							}
						}
						n++;
					}
				}
			}
			// Modified is set in auto mode too, where nothing was written back; bnSave's
			// DialogResult makes the dialog end with OK.
			Modified = true;
			Close();
		}

		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			AddStep();
		}

		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			DelStep();
		}

		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			for( int i=1;i<dtSteps.Rows.Count;i++)
			{
				dtSteps[i,1]=true;
			}
		}

		private void menuItem14_Click(object sender, System.EventArgs e)
		{
			for( int i=1;i<dtSteps.Rows.Count;i++)
			{
				dtSteps[i,1]=false;
			}
		}

		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			// Flips the tick of the current grid row.
			int n = dtSteps.Row;
			if( n>=0 )
				dtSteps[n,1]=!Convert.ToBoolean(dtSteps[n,1]);
		}

		/// <summary>
		/// Ticks the BestResults steps with the smallest Results and clears every other tick. Each
		/// round picks the lowest Result not chosen yet, the earlier step winning ties. Example:
		/// Results 4, 1, 3, 1 tick step indices 1, 3 and 2.
		/// </summary>
		private void menuItem17_Click(object sender, System.EventArgs e)
		{
			Double d;
			Double m = 0;
			int i;
			int j, z;
			int e1 = -1;

			List<Double> allresults = new List<Double>();
			// Holds chosen step indices rather than Results; Contains compares them as doubles.
			List<Double> bestresults = new List<Double>();

			if( results.Count>0 && results[0].steps.Count>0 )
			{
				for(i=0;i<results[0].steps.Count;i++)
				{
					d = results.CalcFormula(i);
					allresults.Add(d);
				}

				z = BestResults;
				if( allresults.Count < z )
					z = allresults.Count;
				for( j=0;j<z;j++ )
				{
					e1 = -1;
					for(i=0;i<allresults.Count;i++)
					{
						if( bestresults.Contains(i) )
							continue;
						d = allresults[i];
						if( e1<0 || m>d )
						{
							m = d;
							e1 = i;
						}
					}
					bestresults.Add(e1);
				}

				for( i=1;i<dtSteps.Rows.Count;i++)
				{
					dtSteps[i,1]=false;
				}
				for( i=0;i<bestresults.Count;i++)
				{
					dtSteps[(int)bestresults[i]+1,1]=true;
				}
			}
		}

		/// <summary>
		/// Same as the minimum selection, picking the largest Results instead.
		/// </summary>
		private void menuItem18_Click(object sender, System.EventArgs e)
		{
			Double d;
			Double m = 0;
			int i;
			int j, z;
			int e1 = -1;

			List<Double> allresults = new List<Double>();
			List<Double> bestresults = new List<Double>();

			if( results.Count>0 && results[0].steps.Count>0 )
			{
				for(i=0;i<results[0].steps.Count;i++)
				{
					d = results.CalcFormula(i);
					allresults.Add(d);
				}

				z = BestResults;
				if( allresults.Count < z )
					z = allresults.Count;
				for( j=0;j<z;j++ )
				{
					e1 = -1;
					for(i=0;i<allresults.Count;i++)
					{
						if( bestresults.Contains(i) )
							continue;
						d = allresults[i];
						if( e1<0 || m<d )
						{
							m = d;
							e1 = i;
						}
					}
					bestresults.Add(e1);
				}

				for( i=1;i<dtSteps.Rows.Count;i++)
				{
					dtSteps[i,1]=false;
				}
				for( i=0;i<bestresults.Count;i++)
				{
					dtSteps[(int)bestresults[i]+1,1]=true;
				}
			}
		}
	}
}
