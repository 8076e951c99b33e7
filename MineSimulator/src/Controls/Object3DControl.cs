/*
 * Hosts a planner-mode DeveloperGUI 3D view for editing one vehicle's 3D form, and moves two of
 * the view's toolbars into this control's own docks. The view's scene starts with a fixed design
 * track. Redraw loads TheVehicle's graphics into the view, creating an empty model and
 * MovingObject when none exist, and rebuilds the animation-state menu. The toolbar commands import
 * a DXF file as the vehicle's source, reset its form, or pick the current animation model. Dirty
 * changes from the view are passed on through DirtyChanged. When focus leaves, the view's scale
 * and matrix go out through FocusLeft. Redraw, the state menu and SaveData dereference TheVehicle
 * without a null check, so the owner must set it first.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Command;
using Extensions;
using PelviNor;
using SimCore;
using SyvoLia.Baseclasses;
using SimDataStorage;

#endregion

namespace MineSimulator.Controls
{
	public class Object3DControl : UserControl
	{
		/// <summary>
        /// Event to be invoked whenever something has changed, which is relay etc.
        /// In case of start's settings dialog, it is enough to relay it to upper mode
        /// </summary>
		public event DirtyDelegate DirtyChanged;

		/// <summary>
		/// Carries the view manager's current scale and transform matrix, read at the moment the
		/// control loses focus.
		/// </summary>
		public delegate void FocusLeftEvent(double scale, float[] matrix);
		public event FocusLeftEvent FocusLeft;

		private System.Windows.Forms.StatusStrip statusStripInfo;
		private C1.Win.C1Command.C1CommandDock c1CommandDockBottom;
		private C1.Win.C1Command.C1CommandDock c1CommandDock1;
		private C1.Win.C1Command.C1ToolBar c1ToolBar1;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1Command cImportObject;
		private C1.Win.C1Command.C1CommandLink clImportObject;
		private C1.Win.C1Command.C1Command cDeleteObject;
		private C1.Win.C1Command.C1CommandLink clDeleteObject;
		private C1.Win.C1Command.C1CommandLink clObjectState;
		private C1.Win.C1Command.C1CommandMenu cObjectState;
		private C1.Win.C1Command.C1CommandLink clObjectStateDefault;
		private C1.Win.C1Command.C1Command cObjectStateDefault;

		/// <summary>
		/// The single scene shared with the view; Init adds the design track to it once, and Redraw
		/// and import reassign it as ModelContent before clearing the view.
		/// </summary>
		SceneGraph Scene = new SceneGraph();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by the owner; its Vehicle3DModelData.VehicleGraphics is the object that gets edited,
		/// replaced or reset here.
		/// </summary>
		public MineVehicle TheVehicle;
		public DeveloperGUI ModelControl;

		public Object3DControl()
		{
			// Must run before Init, because Init adds borrowed toolbars to c1CommandDock1 and
			// c1CommandDockBottom, which are created here.
			InitializeComponent();
			Init();
		}

		#region ReadColourTable

		/// <summary>
		/// Reads color codes.
		/// </summary>
		private List<int[]> ReadColourTable()
		{
			//get and prepare the file name for reading
			String filePath = Assembly.GetExecutingAssembly().Location;
			// The path is built with a backslash separator, and the file is looked up next to the
			// executing assembly.
			string directory = Path.GetDirectoryName(filePath);
			directory = directory + "\\ColourCodes.txt";

			List<int[]> ttt = new List<int[]>();

			String temp = null;

			/*
			 colors are stored in TAB separated r,g,b values
			*/
			String[] t = null;
			// The single separator is the tab character.
			char[] tts = new char[1] {(char)9};

			StreamReader sr = null;
			try
			{
				if (File.Exists(directory) == true)
				{
					sr = new StreamReader(directory);
					while (sr.EndOfStream == false)
					{
						temp = sr.ReadLine();
						t = temp.Split(tts);
						// Lines with any other field count, empty lines included, are skipped;
						// "255<TAB>128<TAB>0" becomes {255, 128, 0}, kept in column order.
						if (t.Length == 3) //2 tabs
						{
							int r = Convert.ToInt32(t[0]);
							int b = Convert.ToInt32(t[1]);
							int g = Convert.ToInt32(t[2]);
							ttt.Add(new int[3] { r, b, g });
						}
					}
					sr.Close();
				}
			}
			catch (Exception)
			{
				if (sr != null)
				{
					sr.Close();
				}
				// A line that fails to convert discards the whole table; the caller gets null
				// rather than the rows read so far, while a missing file yields an empty list.
				return null;
			}

			return ttt;
		}
		#endregion

		private void Init()
		{
			ModelControl = new DeveloperGUI();
			ModelControl.DirtyChanged += ModelControl_DirtyChanged;
			ModelControl.Dock = System.Windows.Forms.DockStyle.Fill;

			ModelControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Planner);
            ModelControl.BackColor = DataStorage.Instance.FrameBackgroundColor;
            ModelControl.FrameBackColor = DataStorage.Instance.BackgroundColor;

            this.Controls.Add(ModelControl);
            // In front of the docks it fills the room between them; behind them it covered
            // their toolbars where the window system stacks the last made child on top (Mono).
            ModelControl.BringToFront();

			// All editing panels are switched off before the VehicleDesign event is triggered, so
			// that mode starts with them hidden.
			ModelControl.EnableDevelopment = false;
			ModelControl.EnableDrawing = false;
			ModelControl.EnableImport = false;
			ModelControl.EnableObjects = false;
			ModelControl.EnableProperty = false;

			ModelControl.TriggerEvent(CommandsAndStates.VehicleDesign);

			// Toolbar index 3 is moved into the top dock and index 1 into the bottom dock; both
			// are taken out of ModelControl's own layout.
			C1.Win.C1Command.C1ToolBar[] toolbars = ModelControl.GetToolBar();
			//open mode
			toolbars[3].Visible = true;
			toolbars[3].Location = new Point(30, 0);

			this.c1CommandDock1.Controls.Add(toolbars[3]);
			this.c1CommandDock1.Refresh();

			this.c1CommandDockBottom.Controls.Add(toolbars[1]);
			this.c1CommandDockBottom.Refresh();

			// May be null when the colour file cannot be parsed.
			ModelControl.ColourCodeTable = ReadColourTable();

			ModelControl.SetViewDisplayPattern(PelviNor.ViewLayout.SingleView);

			ModelControl.ModelContent = Scene;

			Scene.AddImage(CreateVehicleDesignTrack());

			ModelControl.EnableCommand(CommandsAndStates.ZoomAll, false);

			// Cleared last so the setup steps above leave the control in an unchanged state.
			ModelControl.Dirty = false;
		}

		/// <summary>
		/// Passes the view's dirty notification straight on to this control's subscribers.
		/// </summary>
		private void ModelControl_DirtyChanged()
		{
			if (this.DirtyChanged != null)
				this.DirtyChanged();
		}

		/// <summary>
		/// Reads graphical objects from the DXF file until the reader returns null. For each
		/// non-empty object it gathers its items and, when the first vertex has a Section, that
		/// section's graph, then detaches the Section from the vertex. A NullReferenceException
		/// during reading ends the loop quietly. The reader is closed whether or not Open
		/// succeeded.
		/// </summary>
		public void SetVehicleGraph(string fileName)
		{
			ArrayList objects = new ArrayList();
			ArrayList graphList = new ArrayList();
			DXFReader reader = new DXFReader();

			if (reader.Open(fileName, null, null))
			{
				try
				{
					int objType = 0;
					int prevObjType = 0;

					ArrayList go = reader.ReadGraphicalObject(out objType);
					while (go != null)
					{
						if (go.Count > 0)
						{
							objects.AddRange(go);
							Vertex v = (Vertex)go[0];
							if (v.Section != null)
							{
								GraphList gr = v.Section.GetGraph();
								graphList.AddRange(gr);
								v.Section = null;
							}
						}
						go = reader.ReadGraphicalObject(out prevObjType);
						if (go != null)
							objType = prevObjType;
					}
				}
				catch (System.NullReferenceException)
				{
				}
			}
			reader.Close();
		}

		public byte[] Get3DObjectResource(string resName)
		{
			// File.Open throws for a missing or locked file, so the caller sees an exception; the
			// length is cast to int, which limits the read to files under 2 GB.
			BinaryReader tReader = new BinaryReader(File.Open(resName, FileMode.Open));
			if (tReader != null)
			{
				byte[] resourceBytes = new byte[tReader.BaseStream.Length];
				resourceBytes = tReader.ReadBytes((int)tReader.BaseStream.Length);
				tReader.Close();
				return resourceBytes;
			}
			return null;
		}

		/// <summary>
		/// Shows TheVehicle's graphics at the origin. When no graphics exist, it first creates the
		/// model and a MovingObject named "test vehicle" and stores them on the vehicle. The view
		/// is then reset and the animation-state menu rebuilt.
		/// </summary>
		public void Redraw()
		{
			Vertex v = new Vertex(0, 0, 0);
			MovingObject[] vehs = new MovingObject[1];
			bool tData = false;

            if (TheVehicle.Vehicle3DModelData != null && TheVehicle.Vehicle3DModelData.VehicleGraphics != null)
            {
                vehs[0] = TheVehicle.Vehicle3DModelData.VehicleGraphics;
                tData = true;
            } 
            else {

                // Setup the vehicle model data, if it does not exist
                if (TheVehicle.Vehicle3DModelData == null )
                    TheVehicle.Vehicle3DModelData = new VehicleModel();

                if (TheVehicle.Vehicle3DModelData.VehicleGraphics == null)
                    TheVehicle.Vehicle3DModelData.VehicleGraphics = vehs[0] = new MovingObject( "test vehicle" );
            }
			
			vehs[0].GetSpace().SetPosition(v);

			ModelControl.ModelContent = Scene;

			// Clear runs after ModelContent is reassigned, so the scene is current before vehicles
			// are set.
			ModelControl.TriggerEvent(CommandsAndStates.Clear);
			
			ModelControl.SetVehicles(vehs);

			// Existing graphics are selected through a vehicle ADD event; a freshly created empty
			// object only gets the scene's selection commands.
			if (tData)
			{
				SceneEvent ev = new SceneEvent( SceneEvent.EventSet.VEHICLE, SceneEvent.EventType.ADD, vehs[0]);
				ModelControl.ApplySelectionEvent(ev);
			}
			else
			{
				ModelControl.ShowSelectionCommands( Scene.GetSelection() );
			}

		    // Pads VisualisationModels to at least one entry per animation state and never removes
		    // any; with 3 states and 1 existing entry, two new entries are appended.
		    if (TheVehicle.AnimationStateList != null)
		    {
		        int numberOfAnimations = TheVehicle.AnimationStateList.Length;

		        List<ItemVisualisationModel> objectVisualisationModels = vehs[0].VisualisationModels;

                if (objectVisualisationModels == null)
                {
                    vehs[0].VisualisationModels = new List<ItemVisualisationModel>(numberOfAnimations);
                    objectVisualisationModels = vehs[0].VisualisationModels;
                }

                while (objectVisualisationModels.Count < numberOfAnimations)
                {
                    objectVisualisationModels.Add(new ItemVisualisationModel());
                }
            }

            /*
             *  Configure vehicle animation states
             */
		    if (AdvancedFeatures.EnableVehicleAnimationStates)
		    {
		        UpdateVehicleAnimationStateCommand(TheVehicle.AnimationStateList);
            }
            else
            {
                UpdateVehicleAnimationStateCommand(null);
            }

			CloseSubForms();
			// Reprint
			ModelControl.RepaintAll();
		}

		/// <summary>
		/// Dispatches on the clicked link: import, reset, or one of the state entries in
		/// cObjectState.
		/// </summary>
		private void OnCommand(object sender, ClickEventArgs e)
		{
			if (e.CallerLink == clImportObject)
			{
				if (TheVehicle != null)
				{
					OpenFileDialog a = new OpenFileDialog();
					a.Filter = "Autocad DXF (*.dxf)|*.dxf";
					if (a.ShowDialog() == DialogResult.OK)
					{
						MovingObject[] objs = new MovingObject[1];
						// Assumes Vehicle3DModelData and VehicleGraphics already exist, which a
						// prior Redraw ensures; the raw DXF bytes become the object's Source.
						objs[0] = TheVehicle.Vehicle3DModelData.VehicleGraphics;
						objs[0].Source = Get3DObjectResource(a.FileName);

						this.ModelControl.ModelContent = this.Scene;

						ModelControl.TriggerEvent(CommandsAndStates.Clear);
						
						ModelControl.SetVehicles(objs);

						SceneEvent ev = new SceneEvent(SceneEvent.EventSet.VEHICLE, SceneEvent.EventType.ADD, objs[0]);
						ModelControl.ApplySelectionEvent(ev);

						ModelControl.TriggerEvent(CommandsAndStates.VehicleDesign);

						//reset graphical data from graph section and its graph
						((Section)objs[0]).GetGraph().Clear();

						CloseSubForms();

						ModelControl.Dirty = true;
						ModelControl.RepaintAll();

						if (DirtyChanged != null)
							DirtyChanged();
					}
				}
			}
			else if (e.CallerLink == clDeleteObject)
			{
				if ((TheVehicle != null) && (TheVehicle.Vehicle3DModelData != null) && (TheVehicle.Vehicle3DModelData.VehicleGraphics != null))
				{
					DialogResult tDlg = MessageBox.Show("Do you really want to reset the form of object?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (tDlg == DialogResult.Yes)
					{
						// The graphics are disposed and set to null, so the following Redraw
						// builds a new empty MovingObject.
						TheVehicle.Vehicle3DModelData.VehicleGraphics.Dispose();
						TheVehicle.Vehicle3DModelData.VehicleGraphics = null;

						CloseSubForms();

						ModelControl.Dirty = true;
						this.Redraw();

						if (DirtyChanged != null)
							DirtyChanged();
					}
				}
			}
			else
			{
				// The position of the clicked link is used as the model index; clicking the third
				// entry sets CurrentModel to 2. This matches because the menu is built in
				// AnimationStateList order.
				for (int i = 0; i < cObjectState.CommandLinks.Count; i++)
				{
					if (e.CallerLink == cObjectState.CommandLinks[i])
					{
						for (int t = 0; t < cObjectState.CommandLinks.Count; t++)
						{
							cObjectState.CommandLinks[t].Command.Checked = false;
						}
						cObjectState.CommandLinks[i].Command.Checked = true;

						MovingObject mov = (MovingObject)TheVehicle.Vehicle3DModelData.VehicleGraphics;
						mov.CurrentModel = i;

						CloseSubForms();

						// Reprint
						ModelControl.RepaintAll();
					}
				}
			}
		}

		private void Object3DControl_Leave(object sender, EventArgs e)
		{
			if (FocusLeft != null)
			{
				DevManager m = ModelControl.GetManager();
				double scale = m.GetScale();
				float[] matrix = m.GetMatrix();
				FocusLeft(scale, matrix);
			}
		}

		/// <summary>
		/// Uses to create design track to set mining vehicle.
		/// </summary>
		public MovingObject CreateVehicleDesignTrack()
		{
			MovingObject mObj = new MovingObject("Vehicle Design Track");
			GraphList g = new GraphList();
			Vertex v1 = new Vertex(0, 0, 0);
			Vertex v2 = new Vertex(-25, 0, 0);

			Edge e = new Edge(v1, v2);
			v1.Connections.Add(e);
			v2.Connections.Add(e);

			g.Add(v1);
			g.Add(e);
			g.Add(v2);

			v2 = new Vertex(25, 0, 0);
			e = new Edge(v1, v2);
			v1.Connections.Add(e);
			v2.Connections.Add(e);
			g.Add(e);
			g.Add(v2);

			v1 = v2;
			v2 = new Vertex(20, -5, 0);
			e = new Edge(v1, v2);
			v1.Connections.Add(e);
			v2.Connections.Add(e);
			g.Add(e);
			g.Add(v2);

			v2 = new Vertex(20, 5, 0);
			e = new Edge(v1, v2);
			v1.Connections.Add(e);
			v2.Connections.Add(e);
			g.Add(e);
			g.Add(v2);

			mObj.SetGraph(g);

			mObj.GetSpace().SetPosition(new Vertex(0, 0, 0));

			return mObj;
		}

		/// <summary>
		/// Removes every current state command from the holder and clears the menu, including the
		/// designer's "XXX" entry on the first call. It then adds one command per state name, or a
		/// single "Default" command when given null, each wired to OnCommand. An empty array leaves
		/// the menu empty with nothing checked.
		/// </summary>
		private void UpdateVehicleAnimationStateCommand(string[] animationStates)
		{
			for (int i = 0; i < cObjectState.CommandLinks.Count; i++)
			{
				C1.Win.C1Command.C1Command cmd = cObjectState.CommandLinks[i].Command as C1.Win.C1Command.C1Command;
				c1CommandHolder1.Commands.Remove(cmd);
			}

			cObjectState.CommandLinks.Clear();

		    if (animationStates == null)
		    {
		        string stateName = "Default";

                /*
				*  create command
				*/
                C1.Win.C1Command.C1Command cmd = new C1.Win.C1Command.C1Command();
                cmd.Name = "commandAnime";
                cmd.ShortcutText = "The default animation state for this vehicle";
                cmd.Text = stateName;
                cmd.Click += new C1.Win.C1Command.ClickEventHandler(OnCommand);
                c1CommandHolder1.Commands.Add(cmd);

                /*
				*  create submenu
				*/
                C1.Win.C1Command.C1CommandLink cLink = new C1.Win.C1Command.C1CommandLink();
                cLink.Command = cmd;
                cObjectState.CommandLinks.Add(cLink);

		    } else
		    {
                for (int i = 0; i < animationStates.Length; i++)
                {
                    string stateName = animationStates[i];
                    /*
                     *  create command
                     */
                    C1.Win.C1Command.C1Command cmd = new C1.Win.C1Command.C1Command();
                    cmd.Name = "commandAnime";
                    cmd.ShortcutText = "";
                    cmd.Text = stateName;
                    cmd.Click += new C1.Win.C1Command.ClickEventHandler(OnCommand);
                    c1CommandHolder1.Commands.Add(cmd);

                    /*
                     *  create submenu
                     */
                    C1.Win.C1Command.C1CommandLink cLink = new C1.Win.C1Command.C1CommandLink();
                    cLink.Command = cmd;
                    cObjectState.CommandLinks.Add(cLink);
		        }
            }

			/*
			 * set first state as selected
			 */
			if (cObjectState.CommandLinks.Count > 0)
				cObjectState.CommandLinks[0].Command.Checked = true;
		}

		/// <summary>
		/// Closes the form hosting the vehicle position panel if the manager has one open, so it
		/// does not outlive the object it shows.
		/// </summary>
		public void CloseSubForms()
		{
			DevManager man = ModelControl.GetManager();
			if (man.VehiclePositionGUI != null)
			{
				man.VehiclePositionGUI.FindForm().Close();
			}
		}

		/// <summary>
		/// Requires VehicleGraphics to be non-null. Has3DData is read only after Verify3DModel
		/// runs, and the length is truncated toward zero, so 12.9 becomes 12.
		/// </summary>
		public void SaveData()
		{
			MovingObject obj = TheVehicle.Vehicle3DModelData.VehicleGraphics;

			obj.GetSpace().SetPosition(null); // revert to default value
			obj.Verify3DModel();
			TheVehicle.Has3DData = obj.Contains3DModel;
			TheVehicle.Length = (int)obj.Length;

			ModelControl.Dirty = false;
		}

        #region Component Designer generated code
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's component container is disposed here; ModelControl and the
			// borrowed toolbars are owned as child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Object3DControl));
			this.statusStripInfo = new System.Windows.Forms.StatusStrip();
			this.c1CommandDock1 = new C1.Win.C1Command.C1CommandDock();
			this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.cImportObject = new C1.Win.C1Command.C1Command();
			this.cDeleteObject = new C1.Win.C1Command.C1Command();
			this.cObjectState = new C1.Win.C1Command.C1CommandMenu();
			this.clObjectStateDefault = new C1.Win.C1Command.C1CommandLink();
			this.cObjectStateDefault = new C1.Win.C1Command.C1Command();
			this.clImportObject = new C1.Win.C1Command.C1CommandLink();
			this.clDeleteObject = new C1.Win.C1Command.C1CommandLink();
			this.clObjectState = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandDockBottom = new C1.Win.C1Command.C1CommandDock();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).BeginInit();
			this.c1CommandDock1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).BeginInit();
			this.SuspendLayout();
			// 
			// statusStripInfo
			// 
			this.statusStripInfo.Location = new System.Drawing.Point(0, 278);
			this.statusStripInfo.Name = "statusStripInfo";
			this.statusStripInfo.Size = new System.Drawing.Size(241, 22);
			this.statusStripInfo.TabIndex = 0;
			this.statusStripInfo.Text = "statusStrip1";
			// 
			// c1CommandDock1
			// 
			this.c1CommandDock1.Controls.Add(this.c1ToolBar1);
			this.c1CommandDock1.Id = 1;
			this.c1CommandDock1.Location = new System.Drawing.Point(0, 0);
			this.c1CommandDock1.Name = "c1CommandDock1";
			this.c1CommandDock1.Size = new System.Drawing.Size(241, 26);
			// 
			// c1ToolBar1
			// 
			this.c1ToolBar1.AccessibleName = "Tool Bar";
			this.c1ToolBar1.CommandHolder = this.c1CommandHolder1;
			this.c1ToolBar1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clImportObject,
            this.clDeleteObject,
            this.clObjectState});
			this.c1ToolBar1.Location = new System.Drawing.Point(0, 0);
			this.c1ToolBar1.Name = "c1ToolBar1";
			this.c1ToolBar1.Size = new System.Drawing.Size(90, 24);
			this.c1ToolBar1.Text = "c1ToolBar1";
			this.c1ToolBar1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.cImportObject);
			this.c1CommandHolder1.Commands.Add(this.cDeleteObject);
			this.c1CommandHolder1.Commands.Add(this.cObjectState);
			this.c1CommandHolder1.Commands.Add(this.cObjectStateDefault);
			this.c1CommandHolder1.Owner = this;
			// 
			// cImportObject
			// 
			this.cImportObject.Image = ((System.Drawing.Image)(resources.GetObject("cImportObject.Image")));
			this.cImportObject.Name = "cImportObject";
			this.cImportObject.ShortcutText = "";
			this.cImportObject.Text = "Import av object from DXF";
			this.cImportObject.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// cDeleteObject
			// 
			this.cDeleteObject.Image = ((System.Drawing.Image)(resources.GetObject("cDeleteObject.Image")));
			this.cDeleteObject.Name = "cDeleteObject";
			this.cDeleteObject.ShortcutText = "";
			this.cDeleteObject.Text = "Reset object\'s form";
			this.cDeleteObject.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// cObjectState
			// 
			this.cObjectState.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clObjectStateDefault});
			this.cObjectState.HideNonRecentLinks = false;
			this.cObjectState.Name = "cObjectState";
			this.cObjectState.ShortcutText = "";
			this.cObjectState.ShowToolTips = true;
			this.cObjectState.Text = "Choose state for object";
			this.cObjectState.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
			// 
			// clObjectStateDefault
			// 
			this.clObjectStateDefault.Command = this.cObjectStateDefault;
			// 
			// cObjectStateDefault
			// 
			this.cObjectStateDefault.CheckAutoToggle = true;
			this.cObjectStateDefault.Name = "cObjectStateDefault";
			this.cObjectStateDefault.ShortcutText = "";
			this.cObjectStateDefault.Text = "XXX";
			this.cObjectStateDefault.Click += new C1.Win.C1Command.ClickEventHandler(this.OnCommand);
			// 
			// clImportObject
			// 
			this.clImportObject.Command = this.cImportObject;
			// 
			// clDeleteObject
			// 
			this.clDeleteObject.Command = this.cDeleteObject;
			this.clDeleteObject.SortOrder = 1;
			// 
			// clObjectState
			// 
			this.clObjectState.Command = this.cObjectState;
			this.clObjectState.SortOrder = 2;
			// 
			// c1CommandDockBottom
			// 
			this.c1CommandDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.c1CommandDockBottom.Id = 2;
			this.c1CommandDockBottom.Location = new System.Drawing.Point(0, 253);
			this.c1CommandDockBottom.Name = "c1CommandDockBottom";
			this.c1CommandDockBottom.Size = new System.Drawing.Size(241, 25);
			// 
			// Object3DControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.c1CommandDock1);
			this.Controls.Add(this.c1CommandDockBottom);
			this.Controls.Add(this.statusStripInfo);
			this.Name = "Object3DControl";
			this.Size = new System.Drawing.Size(241, 300);
			this.Leave += new System.EventHandler(this.Object3DControl_Leave);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).EndInit();
			this.c1CommandDock1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
