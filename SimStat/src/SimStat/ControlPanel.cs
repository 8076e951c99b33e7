/*
 * Lets a user build configurations of one simulation model and run them in batches: the user picks
 * input and output items from the model's structure, gives the inputs sets of values, and the
 * model runs once per value combination (auto-combine mode) or once per user-made step (step
 * mode). The model structure is read from ModelData through a SimStatStructureHandler and shown in
 * two trees. Each configuration sits both in ConfigurationList and as a root node of
 * treeSelClasses whose Tag holds it, and most methods act on the static SelectedConfiguration.
 * Runs execute on a worker thread that starts each simulation and waits on an event set by the
 * finish callback or a timeout timer. RunAll chains the checked configurations through
 * asynchronous delegate calls. Configurations are saved and loaded with BinaryFormatter as a
 * versioned sequence of values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SimBasics;
using SyvoLia.Baseclasses;
using System.IO;
using System.Reflection;
using ExtendedPanel;
using C1.Win.C1Command;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using SimDataStorage;
using DirectionEnum = SimBasics.DirectionEnum;

namespace SimStat
{
	/// <summary>
	/// Summary description for ControlPanel.
	/// </summary>
	public class ControlPanel : UserControl
	{
		#region Event declarations
		/// <summary>
		/// Raised here with ProgressArgs(1, 0, 0) when runs start, (1, k + 1, n) after run k of n,
		/// and (2, 0, 0) when they stop.
		/// </summary>
		public event ProgressChangedEventHandler ProgressChanged;
		/// <summary>
		/// Raised here with ProgressArgs(2, 0, 0) when a single run batch or a RunAll sequence
		/// stops.
		/// </summary>
		public event ProgressChangedEventHandler StatusChanged;
		public event EventHandler BeforeStartSim;
		public event EventHandler AfterFinishSim;

		/// <summary>
		/// Raised after OnInitGraph has filled the report control, so a handler sees the results
		/// already attached.
		/// </summary>
		public event ReportSpace.GraphEventHandler InitGraph;
		public event ReportSpace.GraphEventHandler SaveGraph;
		/// <summary>
		/// When anything subscribes, ShowGraph raises this with null arguments instead of opening
		/// its own ReportForm.
		/// </summary>
		public event ReportSpace.GraphEventHandler UserShowGraph;

		/// <summary>
		/// Static, so every ControlPanel instance shares it. It is set on tree selection
		/// (GetCurrentNode, GetCurrentModel), on load, on adding a configuration and by RunAll, and
		/// most methods act on it.
		/// </summary>
		static public SimStatConfiguration SelectedConfiguration = null;

		private System.Windows.Forms.Panel panelDelModel;
		private System.Windows.Forms.Button bnDelModel;
		private System.Windows.Forms.Panel panelGraph;
		private System.Windows.Forms.Button bnGraph;
		private System.Windows.Forms.Panel panelStart;
		private System.Windows.Forms.Button bnStart;
		private System.Windows.Forms.Panel panelRunAll;
		private System.Windows.Forms.Button bnRunAll;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem newStepToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyStepToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteStepToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteAllStepsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setValueToolStripMenuItem;

		protected virtual void OnProgressChanged(ProgressArgs e)
		{
			if (ProgressChanged != null) ProgressChanged(this, e);
		}
		protected virtual void OnStatusChanged(ProgressArgs e)
		{
			if (StatusChanged != null) StatusChanged(this, e);
		}
		protected virtual void OnBeforeStartSim(EventArgs e)
		{
			if (BeforeStartSim != null) BeforeStartSim(this, e);
		}
		protected virtual void OnAfterFinishSim(EventArgs e)
		{
			if (AfterFinishSim != null) AfterFinishSim(this, e);
		}
		protected virtual void OnInitGraph(ReportSpace.GraphEventArgs e)
		{
			// Attaches the selected configuration's results, errors and names to the report
			// control and subscribes to its events. This lets the panel remember the chosen report
			// in LastReport and pass save requests on through its own SaveGraph event.
			if (e != null && e.repCtrl != null && SelectedConfiguration != null)
			{
				e.repCtrl.results = SelectedConfiguration.ResultList;
				e.repCtrl.errors = SelectedConfiguration.ErrorList;
				e.repCtrl.ModelName = SelectedConfiguration.Name;
				e.repCtrl.ReportName = LastReport;
				e.repCtrl.ReportChanged += new EventHandler(OnReportChanged);
				e.repCtrl.SaveGraph += new ReportSpace.GraphEventHandler(DoSaveGraph);
			};
			if (InitGraph != null) InitGraph(this, e);
		}
		protected virtual void OnSaveGraph(ReportSpace.GraphEventArgs e)
		{
			if (SaveGraph != null) SaveGraph(this, e);
		}
		protected virtual void OnUserShowGraph(ReportSpace.GraphEventArgs e)
		{
			if (UserShowGraph != null) UserShowGraph(this, e);
		}
		/// <summary>
		/// Relays a report control's save request to this panel's SaveGraph subscribers.
		/// </summary>
		protected void DoSaveGraph(object sender, ReportSpace.GraphEventArgs e)
		{
			OnSaveGraph(e);
		}
		#endregion

		#region Declarations
		private System.Windows.Forms.TreeView treeSelClasses;
		private System.Windows.Forms.TreeView treeViewInputData;
		private System.Windows.Forms.Button bnAdd;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button bnDel;
		private System.Windows.Forms.Button bnDel2;
		private System.Windows.Forms.Button bnAdd2;
		private System.Windows.Forms.TreeView treeAllOut;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;

		public SetInForm ValForm;
		public StepsForm StepForm;
		public SetOutForm ResForm;
		public ListForm SimForm;

		/// <summary>
		/// Kept parallel to the root nodes of treeSelClasses: GetCurrentModel finds a
		/// configuration's index by matching the root Tag, and bnDelModel_Click removes the same
		/// index from both.
		/// </summary>
		public SimStatConfigurationList ConfigurationList = null;
		/// <summary>
		/// Panel-level lists, separate from the configurations' own lists; Save reads the counts of
		/// ParamList and ResultList, so they must be set before Save runs.
		/// </summary>
		public InDataList ParamList = null;
		public OutDataList ResultList = null;
		public List<int> ErrorList = null;
		/// <summary>
		/// Run indexes that ThreadProc2 saves as stored simulations, in this order.
		/// </summary>
		public List<int> SimToSave = new List<int>();
		public string ModelName;
		public string ServerPath;
		public string ClientPath;
		/// <summary>
		/// Counter array: ShowResults and IncPos use it as an odometer with one digit per input,
		/// and CreateCombination uses it as one digit per group.
		/// </summary>
		public int[] pos;
		public string SimName;
		/// <summary>
		/// SaveToStream and Save do nothing while this is negative; the constructor sets -1 and
		/// LoadFromStream restores the stored value.
		/// </summary>
		public int SimID; // current simulation ID
		public int Fails;
		public int MaxStep;
		/// <summary>
		/// Set by OnStartUpdate and SaveSimul, cleared by OnStopUpdate and OnStopSave; while it is
		/// set, StartSimul treats a call as a stop request and most UI actions return early.
		/// </summary>
		public bool ThreadIsRunning;
		public bool Modified;
		protected SyvoLia.Baseclasses.ModelDataHolder ModelData;
		private int cornerRadie = 5;
		/// <summary>
		/// Tracks which combining mode FullStructure was last built for: CompleteOptimization for
		/// auto-combine, CurrentOptimization for step mode.
		/// </summary>
		private SimBasics.ReportType OptimizationType;
		/// <summary>
		/// Index of the next root node of treeSelClasses that RunAll will process; moving it to
		/// Nodes.Count ends the chain.
		/// </summary>
		public int CurrentRootTreeItem = 0;
		/// <summary>
		/// Model structure tree used by ItemExist, GetCoordByName and FillInOutLists; rebuilt by
		/// LoadData and OnSelectConfiguration.
		/// </summary>
		private SimBasics.CommonInfoList FullStructure = new SimBasics.CommonInfoList();
		public object myResult = null;
		/// <summary>
		/// Name of the report last chosen in the graph window, handed back to the report control
		/// the next time a graph opens.
		/// </summary>
		public string LastReport = "";
		private bool AutoCombine = true;
		private ReportForm GraphForm;
		/// <summary>
		/// Native call used by HideCheckBox to change a tree item's state directly.
		/// </summary>
		[DllImport("user32.dll")]
		static extern IntPtr SendMessage(IntPtr hWnd, uint Msg,IntPtr wParam, IntPtr lParam);
		/// <summary>
		/// Managed copy of the native tree-view item record; the fields keep the native order
		/// because the struct is copied byte for byte into unmanaged memory.
		/// </summary>
		public struct TVITEM
		{
			public int mask;
			public IntPtr hItem;
			public int state;
			public int stateMask;
			[MarshalAs(UnmanagedType.LPTStr)]
			public string lpszText;
			public int cchTextMax;
			public int iImage;
			public int iSelectedImage;
			public int cChildren;
			public IntPtr lParam;
		}

		/// <summary>
		/// TVIF_STATE marks the state fields as valid, TVIS_STATEIMAGEMASK selects the state-image
		/// bits that hold the checkbox, and TVM_SETITEM is the set-item message at TV_FIRST + 63.
		/// </summary>
		public const int TVIF_STATE = 0x8;
		public const int TVIS_STATEIMAGEMASK = 0xF000;
		public const int TV_FIRST = 0x1100;
		public const int TVM_SETITEM = TV_FIRST + 63;
		private int NumberSteps;
		private System.Threading.Thread thread;
		private Assembly myAssembly;
		private object myObj;
		private string SaveName;

		/// <summary>
		/// Parameterless delegate used to marshal calls onto the UI thread with Invoke.
		/// </summary>
		private delegate void DelegateStopAll();
		private Color frameColor;
		private Color parentColor;
		private ControlMode mode = ControlMode.Autonome;
		/// <summary>
		/// One-shot timeout for the current run: ThreadProc creates it, and SimFinished or
		/// CheckStatus stops and disposes it.
		/// </summary>
		private System.Threading.Timer timer;
		/// <summary>
		/// Signals the end of one run; SimFinished, SimFinished2 and CheckStatus set it, and
		/// ThreadProc waits on it. Being static, it is shared by all instances.
		/// </summary>
		private static ManualResetEvent mre = new ManualResetEvent(false);
		/// <summary>
		/// Set when ThreadProc ends; RunAll waits on it before moving to the next configuration.
		/// </summary>
		private static ManualResetEvent mre2 = new ManualResetEvent(false);
		/// <summary>
		/// Shared run status: 0 while a run is pending, 1 after a timeout, 2 after a successful
		/// finish.
		/// </summary>
		private TimerState tState;
		private TimerCallback timerDelegate;

		private bool Initialized;
		/// <summary>
		/// While true, OnStartUpdate and OnStopUpdate skip their UI changes, and OnStopAllUpdate
		/// restores the controls at the end of the whole sequence.
		/// </summary>
		private bool RunAllMode;
		/// <summary>
		/// Checked by the ThreadProc loop before each run, so a stop takes effect after the current
		/// run ends.
		/// </summary>
		private bool StopRequested;
		/// <summary>
		/// Holds the first error text met during RunAll; later errors are not added.
		/// </summary>
		private string ErrorLog;
		private C1ToolBar c1ToolBar1;
		private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1CommandLink c1CommandLinkAddConfiguration;
		private C1Command c1CommandAddConfiguration;
		#endregion




		public ControlPanel()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			// The timeout state and callback must exist before any run, because ThreadProc hands
			// them to each new timer.
			tState = new TimerState();
			timerDelegate = new TimerCallback(CheckStatus);
			ArrayList aList = new ArrayList();
			LastReport = "";
			treeViewInputData.Nodes.Clear();
			SimID = -1;
			ThreadIsRunning = false;
			Modified = false;
			OptimizationType = ReportType.CompleteOptimization;
			// Setting Mode runs ControlPanel_ChangeLayout, which moves designer controls, so this
			// must follow InitializeComponent.
			Mode = ControlMode.Autonome;
			SimToSave = new List<int>();
			ConfigurationList = new SimStatConfigurationList();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		public int CornerRadie
		{
			get{return cornerRadie;}
			set{cornerRadie = value;}
		}
		public Color FrameColor
		{
			get{return frameColor;}
			set{frameColor = value;}
		}
		public Color ParentColor
		{
			get{return parentColor;}
			set{parentColor = value;}
		}
		/// <summary>
		/// Setting the mode lays the controls out again, since the margins and the
		/// delete-configuration panel depend on it.
		/// </summary>
		public ControlMode Mode
		{
			get{return mode;}
			set
			{
				mode = value;
				ControlPanel_ChangeLayout();
			}
		}

		/// <summary>
		/// Timer callback, run on a thread-pool thread when a run exceeds its time limit. It stops
		/// and disposes the timer, marks the status as timed out (1) and releases the waiting
		/// worker. It touches only the state object it receives.
		/// </summary>
		static private void CheckStatus(Object state)
		{
			TimerState ts = (TimerState)state;
			ts.counter += 1;
			if (ts.tmr != null)
			{
				ts.tmr.Change(-1, -1);
				ts.tmr.Dispose();
			}
			ts.status = 1;
			ts.tmr = null;
			Console.WriteLine("Timeout!");
			mre.Set();
		}

		/// <summary>
		/// Finish callback for a run. It stops the timeout timer; the try absorbs the exception
		/// thrown when CheckStatus has already disposed it. Only an OK finish sets status 2; an
		/// error leaves status 0, so ThreadProc counts the run as failed without calling
		/// StopSimulation.
		/// </summary>
		public void SimFinished(SimulationFinishStateEnum state, Guid simulationID, string error)
		{
			try
			{ 
				timer.Change(-1, -1);
				timer.Dispose();
			}
			catch ( Exception ex)
			{
				Console.Write(ex.Message);
			};
			switch (state)
			{
				case SimulationFinishStateEnum.OK:
					tState.status = 2;
					break;
				case SimulationFinishStateEnum.Error:
					break;
				default:
					break;
			}
			mre.Set();
		}

		/// <summary>
		/// Same status handling as SimFinished, without touching the timer.
		/// </summary>
		public void SimFinished2(SimulationFinishStateEnum state, Guid simulationID, string error)
		{
			switch (state)
			{
				case SimulationFinishStateEnum.OK:
					tState.status = 2;
					break;
				case SimulationFinishStateEnum.Error:
					break;
				default:
					break;
			}
			mre.Set();
		}

		/// <summary>
		/// Rebuilds the structure and both trees only when the configuration's combining mode
		/// differs from OptimizationType. For example, an auto-combine configuration selected while
		/// CurrentOptimization is set switches to CompleteOptimization and refills the trees;
		/// selecting it again does nothing.
		/// </summary>
		public void OnSelectConfiguration(SimStatConfiguration config)
		{
			if (config == null) return;
			if ((config.AutoCombine && OptimizationType == ReportType.CurrentOptimization) ||
				(!config.AutoCombine && OptimizationType == ReportType.CompleteOptimization))
			{
				if (config.AutoCombine)
					OptimizationType = ReportType.CompleteOptimization;
				else
					OptimizationType = ReportType.CurrentOptimization;
				FullStructure = GetFullStructure(new List<CommonInfo>(), -1);
				FillInOutLists();
			};
		}
		/// <summary>
		/// Sets the mode from bAuto unconditionally and rebuilds FullStructure, but leaves the
		/// trees as they are; LoadFromStream calls this before adding nodes, and its final LoadData
		/// refills the trees.
		/// </summary>
		public void OnSelectConfiguration(SimStatConfiguration config, bool bAuto)
		{
			if (bAuto)
				OptimizationType = ReportType.CompleteOptimization;
			else
				OptimizationType = ReportType.CurrentOptimization;
			FullStructure = GetFullStructure(new List<CommonInfo>(), -1);
		}
		public int GetConfigCount()
		{
			if (ConfigurationList != null)
				return ConfigurationList.Count;
			return 0;
		}
		/// <summary>
		/// Reads one configuration written by SaveToStream, in the same order. Returns 0 on
		/// success, -1 when the stored model ID differs from the loaded model's (after a warning),
		/// and -2 when the header is wrong. Version 4 streams hold several steps of inputs, and
		/// older ones hold a single input list. LoadData runs on both 0 and -2 but not on -1.
		/// </summary>
		public int LoadFromStream(string sName, Stream str)
		{
			MemoryStream mStream = new MemoryStream();
			int result = 0;
			int version = 0;
			int index = 0;
			string s;
			
			BinaryFormatter bf1 = new BinaryFormatter();
			bf1.Binder = new SimBasics.OwnTypesDeserializationBinder();
			s = (string)bf1.Deserialize(str);
			TreeNode node = null;
			// The header has the form "ASTAT v." followed by two digits; "ASTAT v.04" gives
			// version 4.
			if (s.Substring(0, 8) == "ASTAT v.")
			{
				version = Convert.ToInt32(s.Substring(8, 2));
				Guid guid = (Guid)bf1.Deserialize(str);
				// A stream saved for another model is rejected, since its input and output
				// coordinates refer to that model's structure.
				if (ModelData == null || guid != ModelData.ModelID )
				{
					s = string.Format("Model stored in this file has another simulation server! [Model ID = {0}]", guid);
					MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return -1;
				};
				int nStepsNumber = 1;
				int count = 0;
				InDataList steps = null;
				SimStatConfiguration model = new SimStatConfiguration();
				// The flag is stored negated, and streams before version 2 lack it, so they load
				// as auto-combine.
				model.AutoCombine = version > 1 ? !(bool)bf1.Deserialize(str) : true;
				model.timeLimit = (int)bf1.Deserialize(str);
				// The stored name goes to ModelName, while the configuration is named after sName
				// below; LoadFromFile passes the file path there.
				ModelName = (string)bf1.Deserialize(str);
				model.Fails = (int)bf1.Deserialize(str);
				model.MaxStep = (int)bf1.Deserialize(str);
				// Overwrites the panel's SimID, so a later save writes back the loaded ID.
				SimID = (int)bf1.Deserialize(str);
				// Only version 4 streams have a step count, and a non-null Steps list is what
				// marks step mode elsewhere.
				if (version > 3)
				{
					nStepsNumber = (int)bf1.Deserialize(str);
					model.Steps = new List<InDataList>();
				};

				model.Name = SimName = sName;
				model.CreateTreeItem(model, treeSelClasses);
				if (model.Steps != null)
					PrintNode(model, model.instepNode, NodeType.InputSteps, false);

				// Sets OptimizationType and FullStructure before the input nodes are printed,
				// since PrintNode checks each input's coordinates against FullStructure.
				OnSelectConfiguration(model, model.AutoCombine);
				InDataItem param;
				OutDataItem res;
				// Older streams run this loop once with node left null, filling ParamList instead
				// of Steps.
				for (int step = 0; step < nStepsNumber; step++)
				{
					if (version > 3)
					{
						node = PrintNode(model, null, NodeType.InputStep, true);
						steps = new InDataList();
						model.Steps.Add(steps);
					};
					count = (int)bf1.Deserialize(str);
					for (index = 0; index < count; index++)
					{
						param = (InDataItem)bf1.Deserialize(str);
						// In step mode, arrays are saved with each step value wrapped in a
						// one-element list; this unwraps them by taking element 0 of each, so
						// [[a],[b]] becomes [a, b].
						if (param.IsArray() || param.InfoType == InfoEnum.CombiArray)
						{
							if (!model.AutoCombine)
							{
								ArrayList steps2 = new ArrayList();
								if (param.steps != null)
									for (int k = 0; k < param.steps.Count; k++)
									{
										ArrayList list = (ArrayList)param.steps[k];
										if (list != null && list.Count > 0)
											steps2.Add(list[0]);
									};
								param.steps.Clear();
								param.steps = steps2;
							}
						};
						if (version > 3)
						{
							steps.Add(param);
						}
						else
						{
							model.ParamList.Add(param);
						};
						// PrintNode with create set adds a node for the last input of the last
						// step (or of ParamList), so the item must be added before this call.
						PrintNode(model, node, NodeType.Input, true);
					};

					// Refreshes the Results label after each step.
					PrintNode(model, model.resultNode, NodeType.Results, true);
				};
				count = (int)bf1.Deserialize(str);
				for (index = 0; index < count; index++)
				{
					res = (OutDataItem)bf1.Deserialize(str);
					model.ResultList.Add(res);
					PrintNode(model, model.resultNode, NodeType.Output, true);
				};
				model.ErrorList = (List<int>)bf1.Deserialize(str);
				ConfigurationList.Add(model);
				// The loaded configuration becomes the selected one.
				SelectedConfiguration = model;
			}
			else
			{
				result = -2;
			};
			// Refreshes FullStructure and both parameter trees from the current model.
			LoadData(ModelData);
			return result;
		}
		/// <summary>
		/// Swaps in the framework's deserialization binder for the duration of the load and
		/// restores the previous one in finally, even when LoadFromStream throws. The file path
		/// becomes the configuration name.
		/// </summary>
		public int LoadFromFile(string name)
		{
			int result;
			FileStream str = new FileStream(name, FileMode.Open, FileAccess.Read);
			Framework.Serialization.Binder.SetBinders(null, new SimBasics.OwnTypesDeserializationBinder());
			try
			{
				result = LoadFromStream(name, str);
			}
			finally
			{
				Framework.Serialization.Binder.RestorePreviousBinder();
			}
			str.Close();
			return result;
		}
		/// <summary>
		/// Writes configuration nModel as: header, model ID, negated AutoCombine, time limit, name,
		/// Fails, MaxStep, SimID, the inputs, the output count and items, and the error list. Step
		/// mode writes "ASTAT v.04" with a step count and, per step, an item count and the items.
		/// Otherwise it writes "ASTAT v.03" with one count and ParamList. It returns false when
		/// SimID is negative. Otherwise it returns true and clears Modified, even when
		/// ConfigurationList is empty and nothing is written.
		/// </summary>
		public bool SaveToStream(Stream str, int nModel)
		{
			if (SimID < 0)
				return false;

			int index;
			InDataItem dataItem;
			OutDataItem outDataItem;
			BinaryFormatter bf1 = new BinaryFormatter();
			if (ConfigurationList != null && ConfigurationList.Count > 0)
			{
				SimStatConfiguration model = ConfigurationList[nModel];
				ModelName = model.Name;
				if (model.Steps != null && model.Steps.Count > 0)
				{
					bf1.Serialize(str, "ASTAT v.04");
				}
				else
				{
					bf1.Serialize(str, "ASTAT v.03");
				};
				// LoadFromStream compares this ID with its model and rejects a mismatch.
				bf1.Serialize(str, ModelData.ModelID);
				bf1.Serialize(str, !model.AutoCombine);
				bf1.Serialize(str, model.timeLimit);
				bf1.Serialize(str, model.Name);
				bf1.Serialize(str, model.Fails);
				bf1.Serialize(str, model.MaxStep);
				bf1.Serialize(str, SimID);
				if (model.Steps != null && model.Steps.Count > 0)
				{
					bf1.Serialize(str, model.Steps.Count);
					for (index = 0; index < model.Steps.Count; index++)
					{
						bf1.Serialize(str, model.Steps[index].Count);
						for (int i = 0; i < model.Steps[index].Count; i++)
						{
							dataItem = model.Steps[index][i];
							if (dataItem.IsArray() || dataItem.InfoType == InfoEnum.CombiArray)
							{
								// Wraps each step value of an array in a one-element list, so [a,
								// b] is written as [[a], [b]]. The wrapping replaces the item's
								// steps list in the model itself, not a copy.
								if (!model.AutoCombine)
								{
									ArrayList steps = new ArrayList();
									if (dataItem.steps != null)
										for (int j = 0; j < dataItem.steps.Count; j++)
										{
											ArrayList list = new ArrayList();
											list.Add(dataItem.steps[j]);
											steps.Add(list);
										};
									dataItem.steps.Clear();
									dataItem.steps = steps;
								}
							};
							bf1.Serialize(str, dataItem);
						};
					};
				}
				else
				{
					bf1.Serialize(str, model.ParamList.Count);
					for (index = 0; index < model.ParamList.Count; index++)
					{
						dataItem = model.ParamList[index];
						bf1.Serialize(str, dataItem);
					};
				};
				bf1.Serialize(str, model.ResultList.Count);
				for (index = 0; index < model.ResultList.Count; index++)
				{
					outDataItem = model.ResultList[index];
					bf1.Serialize(str, outDataItem);
				};
				bf1.Serialize(str, model.ErrorList);
			};
			Modified = false;
			return true;
		}

		/// <summary>
		/// Asks for a file name and writes configuration 0 there. It returns at once when SimID is
		/// negative or in Autonome mode. An unmodified panel with empty ParamList and ResultList
		/// asks for confirmation first, and an existing file is deleted before it is written.
		/// </summary>
		public void Save()
		{
			if (SimID < 0) return;
			if (Mode == ControlMode.Autonome) return;
			if (!Modified && ParamList.Count == 0 && ResultList.Count == 0 && 
				MessageBox.Show("The model is empty! Do you want to save it anyway?",
				"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				return;
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			FileStream str;
			saveFileDialog1.FileName = ModelName;
			saveFileDialog1.Filter = "Statistic model files (*.smf)|*.smf|All files (*.*)|*.*";
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				if (File.Exists(saveFileDialog1.FileName))
					File.Delete(saveFileDialog1.FileName);
				str = new FileStream(saveFileDialog1.FileName, FileMode.Create);
				SaveToStream(str, 0);
				str.Close();
			};
		}
		/// <summary>
		/// In auto-combine mode, expands each input's values into one value per run before showing
		/// the run table. It multiplies the value counts; for example, 2 and 3 values give 6 runs.
		/// It walks pos like an odometer with the first input changing fastest and copies each
		/// input's current value into steps[k]. It then opens StepsForm and, in step mode, updates
		/// icons, the Results label, Modified and the Graph button from the result.
		/// </summary>
		public void ShowResults()
		{
			int i;
			int j;
			int k;
			int n = 0;
			int num;
			string name = "";
			if (ThreadIsRunning) return;
			InDataItem param;
			ArrayList list;
			ArrayList list2;
			ArrayList list3;
			SimStatConfiguration model;
			model = ConfigurationList.SelectedItem;
			if (model == null) return;
			
			if (model.AutoCombine)
			{
				pos = new int[model.ParamList.Count];
				for (k = 0; k < model.ParamList.Count; k++)
				{
					// n starts at 1 with the first input, so a configuration without inputs leaves
					// n at 0 and shows the warning.
					if (k == 0) n = 1;
					param = model.ParamList[k];
					n *= param.GetCount();
					pos[k] = 0;
				};
				if (n == 0)
				{
					MessageBox.Show("You have not defined values for one or more input parameters yet!",
						"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				};
				if (n > model.MaxStep)
				{
					if (MessageBox.Show("Number of steps is too big! Do you want to continue anyway?",
						"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					{
						return;
					}
				};
				// Steps are cleared and refilled, so each input ends with exactly n entries.
				num = 0;
				for (k = 0; k < model.ParamList.Count; k++)
					model.ParamList[k].steps.Clear();

				// For an array input, run k gets a list holding element pos[j] of every sub-list.
				// For a combination input, it gets a copy of the pos[j]-th combination from
				// list[1]. For a plain input, it gets list[pos[j]].
				for (k = 0; k < n; k++)
				{
					for (j = 0; j < model.ParamList.Count; j++)
					{
						param = model.ParamList[j];
						if (param.IsArray())
						{
							list = new ArrayList();
							for (i = 0; i < param.list.Count; i++)
							{
								list2 = (ArrayList)param.list[i];
								list.Add(list2[pos[j]]);
							};
							if (k < param.steps.Count)
								param.steps[k] = list;
							else
								param.steps.Add(list);
						}
						else if (param.InfoType == InfoEnum.CombiArray)
						{
							list = new ArrayList();
							list3 = (ArrayList)param.list[1];
							list2 = (ArrayList)list3[pos[j]];
							for (i = 0; i < list2.Count; i++)
							{
								list.Add(list2[i]);
							};
							if (k < param.steps.Count)
								param.steps[k] = list;
							else
								param.steps.Add(list);
						}
						else if (k < param.steps.Count)
							param.steps[k] = param.list[pos[j]];
						else
							param.steps.Add(param.list[pos[j]]);
					};
					// Iteration
					IncPos(num, null);
				};
			};
			// In step mode inpars is null, so the form takes its inputs from the configuration's
			// steps instead of ParamList.
			StepForm = new StepsForm(model.AutoCombine);
			StepForm.cp = this;
			if (SelectedConfiguration.Steps != null)
				StepForm.inpars = null;
			else
				StepForm.inpars = model.ParamList;
			StepForm.results = model.ResultList;
			StepForm.errors = model.ErrorList;
			StepForm.FrameColor = FrameColor;
			StepForm.BackColor = ParentColor;
			StepForm.CornerRadie = CornerRadie;
			int res = 0;
			// FillForm returns 0 when the form can open, -1 when the item named in name no longer
			// matches the structure, and -2 when there are no results.
			if ((res = StepForm.FillForm(ref name)) == 0)
			{
				// Show basic steps
				StepForm.ShowDialog();
				if (!model.AutoCombine)
				{
					TreeNode t = model.resultNode;
					TreeNode inTree = model.inNode;

					// Input nodes are matched to ParamList by position, so node order under the
					// Input group must equal list order; image 4 marks inputs that have values, 0
					// those without.
					if (inTree != null && SelectedConfiguration.Steps == null)
					{
						for (int o = 0; o < inTree.Nodes.Count; o++)
						{
							if (model.ParamList[o].steps.Count > 0)
								inTree.Nodes[o].ImageIndex = inTree.Nodes[o].SelectedImageIndex = 4;
							else
								inTree.Nodes[o].ImageIndex = inTree.Nodes[o].SelectedImageIndex = 0;
						}
					};
					if (model.ResultList != null && model.ResultList[0].steps.Count > 0)
					{
						PrintNode(model, t, NodeType.Results, false);
					};
					Modified = StepForm.Modified;
					bnGraph.Enabled = model.HasResults();
				}
			}
			else
			{
				if (res == -1)
					MessageBox.Show("The structure of " + name + " was changed. Please, check input parameters first!",
						"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				if (res == -2)
					MessageBox.Show("There are no results yet!",
						"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

			};
			return;
		}

		/// <summary>
		/// Opens the graph of the selected configuration. It returns while runs are active, and in
		/// auto-combine mode when there are no inputs. The first output's step count decides
		/// whether results exist. A UserShowGraph subscriber replaces the built-in ReportForm;
		/// otherwise the form is filled through OnInitGraph and shown modally.
		/// </summary>
		public void ShowGraph()
		{
			if (ThreadIsRunning) return;
			if (SelectedConfiguration.AutoCombine && !SelectedConfiguration.HasParams())
				return;
			if (SelectedConfiguration.HasResults())
			{
				int howmany;
				OutDataItem outRes = (OutDataItem)SelectedConfiguration.ResultList[0];
				howmany = outRes.steps.Count;
				if (howmany == 0)
				{
					MessageBox.Show("There are no results yet!",
						"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				};
				if (UserShowGraph != null)
				{
					UserShowGraph(this, null);
					return;
				};
				GraphForm = new ReportForm();
				OnInitGraph(new ReportSpace.GraphEventArgs(GraphForm.RC));
				GraphForm.RC.FillForm(true, false);
				GraphForm.ShowDialog();
				return;
			};
			MessageBox.Show("Output parameters are undefined yet!",
				"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		/// <summary>
		/// Checks every input and then every output of the selected configuration with
		/// GetItemByCoord and stops at the first it rejects. name is left holding that item's name,
		/// so the caller can name it in a message.
		/// </summary>
		public bool CheckCurrentStructure(ref string name)
		{
			int i;
			InDataItem param;
			OutDataItem outData;
			ArrayList coord = new ArrayList();
			CommonInfo info = default(CommonInfo);
			for (i = 0; i < SelectedConfiguration.ParamList.Count; i++)
			{
				param = (InDataItem)SelectedConfiguration.ParamList[i];
				name = param.name;
				coord.Clear();
				if (GetItemByCoord(param.coord, ref info) == false)
				{
					return false;
				};
			};
			for (i = 0; i < SelectedConfiguration.ResultList.Count; i++)
			{
				outData = (OutDataItem)SelectedConfiguration.ResultList[i];
				name = outData.name;
				coord.Clear();
				if (GetItemByCoord(outData.coord, ref info) == false)
				{
					return false;
				};
			};
			return true;
		}

		/// <summary>
		/// Starts ThreadProc2 to save the runs listed in SimToSave under the given name; OnStopSave
		/// clears ThreadIsRunning when it ends.
		/// </summary>
		public void SaveSimul(string name)
		{
			SaveName = name;
			thread = new Thread(new ThreadStart(ThreadProc2));
			thread.Start();
			ThreadIsRunning = true;
		}
		/// <summary>
		/// Starts the runs of the selected configuration on a thread. Returns their number, or
		/// -2 no outputs, -4 no input values, -5 too many runs, -6 no model (RunAll's messages).
		/// </summary>
		public int StartSimul()
		{
			// A call while runs are active acts as the Stop button: the worker ends after its
			// current run, and 0 is returned.
			if (ThreadIsRunning)
			{
				StopRequested = true;
				return 0;
			}
			if (ModelData == null || SelectedConfiguration == null) return -6;
			if (!SelectedConfiguration.HasResults()) return -2;
			// For example, two auto-combined inputs with 3 and 4 values give 12 runs, while step
			// mode gives the number of steps.
			int n = GetTotalNumberOfSteps(SelectedConfiguration);
			if (n == 0 || !SelectedConfiguration.HasParams()) return -4;
			if (n > SelectedConfiguration.MaxStep) return -5;
			StopRequested = false;
			// Disables the controls and marks the thread as running before it starts, so the UI is
			// locked for the whole batch.
			OnStartUpdate();
			thread = new Thread(new ThreadStart(ThreadProc));
			thread.Start();
			return n;
		}

		/// <summary>
		/// Value of input j in run k: the k-th combination of all inputs (the first input
		/// changes fastest), or in steps mode the value of the input in step k.
		/// </summary>
		private object GetRunValue(SimStatConfiguration model, InDataList pars, int j, int k)
		{
			InDataItem param = pars[j];
			if (!model.AutoCombine)
			{
				// In step mode each step holds its own item, so the run value is the first stored
				// step value, else the first listed value, else null.
				ArrayList values = param.steps.Count > 0 ? param.steps : param.list;
				return values.Count > 0 ? values[0] : null;
			}
			// Dividing by the counts of earlier inputs and taking the remainder gives this input's
			// digit. With counts 2, 3 and 4 and k = 17: input 0 gets 17 % 2 = 1, input 1 gets (17
			// / 2) % 3 = 2, and input 2 gets (17 / 6) % 4 = 2.
			for (int i = 0; i < j; i++)
				k /= pars[i].GetCount();
			int p = k % param.GetCount();
			if (param.IsArray())
			{
				ArrayList list = new ArrayList();
				for (int i = 0; i < param.list.Count; i++)
					list.Add(((ArrayList)param.list[i])[p]);
				return list;
			}
			if (param.InfoType == InfoEnum.CombiArray)
				return ((ArrayList)param.list[1])[p];
			return param.list[p];
		}

		/// <summary>
		/// Edits the selected configuration's properties in PropForm and writes them back on OK.
		/// When ModelName is the empty string, OK is turned into Cancel without writing. A new
		/// configuration created in step mode gets an empty Steps list, which marks step mode
		/// elsewhere. The Properties node shows the time limit in seconds, the unit ThreadProc
		/// multiplies by 1000 for the timer.
		/// </summary>
		public DialogResult ShowProperties(bool bNew)
		{
			DialogResult res = DialogResult.Cancel;
			PropForm form = new PropForm();
			form.Timeout = SelectedConfiguration.timeLimit;
			form.Steps = SelectedConfiguration.Fails;
			form.MaxStep = SelectedConfiguration.MaxStep;
			form.FrameColor = FrameColor;
			form.BackColor = ParentColor;
			form.CornerRadie = CornerRadie;
			form.AutoCombine = SelectedConfiguration.AutoCombine;
			form.ConfigName = SelectedConfiguration.Name;
			form.Creation = bNew;
			if ((res = form.ShowDialog()) == DialogResult.OK)
			{
				if (ModelName == "")
					return DialogResult.Cancel;
				SelectedConfiguration.timeLimit = form.Timeout;
				SelectedConfiguration.Fails = form.Steps;
				SelectedConfiguration.MaxStep = form.MaxStep;
				SelectedConfiguration.AutoCombine = form.AutoCombine;
				SelectedConfiguration.Name = form.ConfigName;
				if (SelectedConfiguration.propNode != null)
					SelectedConfiguration.propNode.Text = "Properties {Timeout: " + SelectedConfiguration.timeLimit.ToString() + "s}";
				
				if (bNew && !SelectedConfiguration.AutoCombine)
					SelectedConfiguration.Steps = new List<InDataList>();
				Modified = true;
			};
			return res;
		}
		public void ClearAll()
		{
		}

		/// <summary>
		/// Must run before ItemExist, FillTree or a run, since they all read the structure built
		/// from this holder.
		/// </summary>
		public void LoadData(ModelDataHolder modelData)
		{
			ModelData = modelData;
			FullStructure = GetFullStructure(new List<CommonInfo>(), -1);
			FillInOutLists();
		}
		/// <summary>
		/// Follows a coordinate path down FullStructure: each entry is found by GUID at the current
		/// level, must have the same name, and its SubItems become the next level. For a path [A,
		/// B], A is found at the top and B under A. An empty path returns true. If a level has no
		/// SubItems before the path ends, the remaining entries are not checked and the result is
		/// true.
		/// </summary>
		bool ItemExist(List<CommonInfo> info)
		{
			CommonInfoList p = FullStructure;
			for (int m = 0; p != null && m < info.Count; m++)
			{
				int i = 0;
				while (i < p.Count)
				{
					Guid g = p[i].GUID;
					if (!g.Equals(info[m].GUID)) i++;
					else break;
				};
				if (i >= p.Count)
				{
					return false;
				}
				if (p[i].Name != info[m].Name)
					return false;
				p = p[i].SubItems;
			};
			return true;
		}
		private void OnNew()
		{
		}
		private void OnOpen()
		{
		}
		/// <summary>
		/// Asks outside Autonome mode whether to save a modified model; the result tells the caller
		/// whether to go on.
		/// </summary>
		private bool OnSave()
		{
			bool Result = true;

			if (Modified)
			{
				if(Mode == ControlMode.Autonome)
                {
                    Save();
                }
				else
				{
					DialogResult r;
					if ((r = MessageBox.Show("This model was modified. Do you want to save changes?", 
						"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)) == DialogResult.Yes)
					{
						Save();
						Result = true;
					}
					else if (r == DialogResult.No)
						Result = true;
					else
						Result = false;
				}
			};
			return Result;
		}
		private bool OnStart()
		{
			return false;
		}
		/// <summary>
		/// Aborts the worker and gives it 500 ms to unwind.
		/// </summary>
		private void OnStop()
		{
			if (ThreadIsRunning)
			{
				thread.Abort();
				Thread.Sleep(500);
			}
		}
		/// <summary>
		/// Empties all three trees and the selected configuration's lists, disables the editing
		/// buttons and clears Modified.
		/// </summary>
		private void OnClose()
		{
			treeViewInputData.Nodes.Clear();
			treeAllOut.Nodes.Clear();
			treeSelClasses.Nodes.Clear();
			if (SelectedConfiguration != null)
			{
				SelectedConfiguration.ParamList.Clear();
				SelectedConfiguration.ResultList.Clear();
				SelectedConfiguration.ErrorList.Clear();
			};
			bnAdd2.Enabled = bnDel.Enabled = bnDel2.Enabled = bnAdd.Enabled = false;
			bnGraph.Enabled = false;
			bnRunAll.Enabled = false;

			Modified = false;
		}
		private bool GetItemByCoord(List<CommonInfo> coord, ref CommonInfo info)
		{
			return false;
		}
		/// <summary>
		/// The tree node kinds below are recognised by text and image index together: Input groups
		/// use image 1, Output groups image 2, and step nodes image 6.
		/// </summary>
		private bool IsInput(TreeNode node)
		{
			if (node != null && node.Text == "Input" && node.ImageIndex == 1)
				return true;
			return false;
		}
		private bool IsOutput(TreeNode node)
		{
			if (node != null && node.Text == "Output" && node.ImageIndex == 2)
				return true;
			return false;
		}
		/// <summary>
		/// "Step 3" matches here; "Steps {3}" does not, since its fifth character is 's', not a
		/// space.
		/// </summary>
		private bool IsStep(TreeNode node)
		{
			if (node != null && node.Text.Length >= 5 && node.Text.Substring(0, 5) == "Step " && node.ImageIndex == 6)
				return true;
			return false;
		}
		private bool IsSteps(TreeNode node)
		{
			if (node != null && node.ImageIndex == 6 &&
				node.Text.Length >= 5 && node.Text.Substring(0, 5) == "Steps")
				return true;
			return false;
		}
		/// <summary>
		/// Looks for an item by its display path, with levels joined by "--&gt;", such as
		/// "A--&gt;B". On success coord holds the chain of items from the top; on failure, Sub
		/// items pushed while searching are popped again.
		/// </summary>
		private bool GetCoordByName(string prev, string name, ref List<CommonInfo> coord)
		{
			string s = "";
			CommonInfo info;
			for (int i = 0; i < FullStructure.Count; i++)
			{
				info = FullStructure[i];
				if (info.InfoType == InfoEnum.Sub)
				{
					coord.Add(info);
					if (prev != "") s = prev + "-->";
					s += info.Name;
					if (!GetCoordByName(s, name, ref coord))
						coord.RemoveAt(coord.Count - 1);
					else
						return true;
				};
				s = "";
				if (prev != "") s = prev + "-->";
				if (name == s + info.Name)
				{
					coord.Add(info);
					return true;
				}
			};
			return false;
		}
		/// <summary>
		/// Climbs from the selected node to its root, makes the root's configuration the selected
		/// one, and returns the child of the requested kind by image index: 1 Input, 2 Output, 7
		/// Properties, 8 Results. InputSteps looks for a Steps node inside the Input group and
		/// returns null if there is none. With no selection it returns null; when no child matches
		/// it returns the root itself.
		/// </summary>
		private TreeNode GetCurrentNode(NodeType nType)
		{
			TreeNode top = null;
			if (treeSelClasses.SelectedNode != null)
			{
				top = treeSelClasses.SelectedNode;
				while (top.Parent != null)
					top = top.Parent;
			};
			if (top != null)
			{
				SelectedConfiguration = (SimStatConfiguration)top.Tag;
				for (int i = 0; i < top.Nodes.Count; i++)
				{
					if (nType == NodeType.InputSteps && top.Nodes[i].ImageIndex == 1)
					{
						for (int j = 0; j < top.Nodes[i].Nodes.Count; j++)
							if (IsSteps(top.Nodes[i].Nodes[j]))
								return top.Nodes[i].Nodes[j];
						return null;
					};
					if (nType == NodeType.Input && top.Nodes[i].ImageIndex == 1)
					{
						return top.Nodes[i];
					};
					if (nType == NodeType.Output && top.Nodes[i].ImageIndex == 2)
					{
						return top.Nodes[i];
					};
					if (nType == NodeType.Properties && top.Nodes[i].ImageIndex == 7)
					{
						return top.Nodes[i];
					};
					if (nType == NodeType.Results && top.Nodes[i].ImageIndex == 8)
					{
						return top.Nodes[i];
					}
				}
			};
			return top;
		}
		/// <summary>
		/// Same climb as GetCurrentNode. It also selects the root's configuration and returns its
		/// index in ConfigurationList, or -1 when nothing is selected.
		/// </summary>
		private int GetCurrentModel()
		{
			int result = -1;
			TreeNode top = null;
			if (treeSelClasses.SelectedNode != null)
			{
				top = treeSelClasses.SelectedNode;
				while (top.Parent != null)
					top = top.Parent;
			};
			if (top != null)
			{
				SelectedConfiguration = (SimStatConfiguration)top.Tag;
				for (int i = 0; i < ConfigurationList.Count; i++)
				{
					if (top.Tag == ConfigurationList[i])
						result = i;
				}
			};
			return result;
		}
		private void AddParam(ref TreeView treeSrc)
		{
		}

		private SimBasics.History GetHistoryByID(int id)
		{
			return null;
		}

		/// <summary>
		/// Odometer step whose digits run from 0 to number and carry into the next position; with
		/// number = 2, pos [2, 0] becomes [0, 1].
		/// </summary>
		private void IncPosGroup(int p, int len, int number)
		{
			pos[p]++;
			if (pos[p] > number)
			{
				pos[p] = 0;
				if (p < len - 1)
					IncPosGroup(p + 1, len, number);
			};
		}
		/// <summary>
		/// Turns the digits in pos into one split of number across the groups. Each group before
		/// the last takes its digit, as long as the running sum stays within number and the digit
		/// is within lmts[p] (a negative limit means none). The last group takes the remainder.
		/// With number = 3 and pos [1, 2, 0], the result is [1, 2, 0]; with pos [2, 2, 0] the sum
		/// exceeds 3 and it returns false.
		/// </summary>
		private bool SetGroup(int p, int number, ArrayList list, ArrayList lmts)
		{
			int i, res;
			res = 0;
			for (i = 0; i <= p; i++)
			{
				res += pos[i];
			};
			if (res <= number)
			{
				if (p < lmts.Count-1)
				{
					if ((int)lmts[p] >= 0 && pos[p] > (int)lmts[p])
						return false;
					list.Add(pos[p]);
					return SetGroup(p + 1, number, list, lmts);
				};
				list.Add(number - res + pos[p]);
				return true;
			}
			return false;
		}
		/// <summary>
		/// For a combination input, list[0] holds totals and list[2] per-group limits, and list[1]
		/// is replaced with every split of each total across the groups. (number + 1)^(groups - 1)
		/// digit patterns are tried per total, and SetGroup keeps the valid ones. With total 2, two
		/// groups and no limits, the result is [0, 2], [1, 1], [2, 0].
		/// </summary>
		private void CreateCombination(InDataItem param)
		{
			int i, j, k, l, number;
			ArrayList arl;
			ArrayList arl2 = new ArrayList();
			if (param.InfoType == InfoEnum.CombiArray)
			{
				ArrayList al = (ArrayList)param.list[2];
				pos = new int[al.Count];
				for (j = 0; j < ((ArrayList)param.list[0]).Count; j++)
				{
					l = 1;
					number = (int)((ArrayList)param.list[0])[j];
					for (i = 0; i < al.Count; i++)
					{
						pos[i] = 0;
						if (i < al.Count - 1)
							l *= (number + 1);
					};
					for (k = 0; k < l; k++)
					{
						arl = new ArrayList();
						if (SetGroup(0, number, arl, al))
							arl2.Add(arl);
						IncPosGroup(0, al.Count, number);
					};
				};
				param.list[1] = arl2;
			}
		}

		/// <summary>
		/// Advances pos like an odometer over the inputs' value counts, input 0 fastest; with
		/// counts 2 and 3, pos [1, 0] becomes [0, 1]. A carry out of the last input leaves all
		/// digits at 0. A null pos makes the call a no-op.
		/// </summary>
		private void IncPos(int index, InDataList parList)
		{
			int count = 0;
			if (pos == null) return;
			pos[index]++;
			InDataItem param;
			if (parList == null)
				param = (InDataItem)SelectedConfiguration.ParamList[index];
			else
				param = parList[index];
			count = param.GetCount();
			if (pos[index] >= count)
			{
				pos[index] = 0;
				if (parList == null)
				{
					if (index < SelectedConfiguration.ParamList.Count - 1)
						IncPos(index + 1, null);
				}
				else
				{
					if (index < SelectedConfiguration.ParamList.Count-1)
						IncPos(index + 1, parList);
				}
			};
		}
		/// <summary>
		/// Multiplies an input's values into one number and divides by 100 whenever the product
		/// passes 100, which keeps it small; for example, values 20 and 30 give 20, then 600, then
		/// 6. For arrays the product restarts at 1 for each sub-list, so the last non-empty
		/// sub-list decides the result. Combination inputs use their totals in list[0], enums give
		/// their value count, and an empty input gives 0.
		/// </summary>
		private double CalcCheckSum(InDataItem data)
		{
			double sum = 0;
			if (data.IsArray())
			{
				for (int i = 0; i < data.list.Count; i++)
				{
					for (int j = 0; j < ((ArrayList)data.list[i]).Count; j++)
					{
						if (j == 0) sum = 1;
						if (data.IsInt())
							sum *= Convert.ToInt32(((ArrayList)data.list[i])[j]);
						else
							sum *= Convert.ToDouble(((ArrayList)data.list[i])[j]);
						if (sum > 100) sum /= 100;
					}
				}
			}
			else if (data.InfoType == InfoEnum.CombiArray)
			{
				for (int j = 0; j < ((ArrayList)data.list[0]).Count; j++)
				{
					if (j == 0) sum = 1;
					sum *= (int)((ArrayList)data.list[0])[j];
					if (sum > 100) sum /= 100;
				};
			}
			else
			{
				for (int i = 0; i < data.list.Count; i++)
				{
					if (i == 0) sum = 1;
					switch (data.InfoType)
					{
						case InfoEnum.BasicInt:
						case InfoEnum.CombiArray:
							sum *= (int)data.list[i];
							break;
						case InfoEnum.BasicEnum:
							sum *= data.list.Count;
							i = data.list.Count;
							break;
						default:
							sum *= (double)data.list[i];
							break;
					};
					if (sum > 100) sum /= 100;
				}
			}
			return sum;
		}
		#region RunAll
		// RunAll methods
		delegate int TestDelegate(string param);
		/// <summary>
		/// Locks the editing controls and turns the Run all button into Stop for the whole RunAll
		/// sequence.
		/// </summary>
		void OnRunAllUpdate()
		{
			RunAllMode = true;
			if (RunAllMode)
			{
				bnAdd.Enabled = bnAdd2.Enabled = bnDel.Enabled = bnDel2.Enabled = c1CommandAddConfiguration.Enabled =
					bnDelModel.Enabled = bnGraph.Enabled = bnStart.Enabled = false;
				bnRunAll.Text = "Stop";
				OnProgressChanged(new ProgressArgs(1, 0, 0));
			};
		}
		/// <summary>
		/// Called from the RunAll completion callback on a worker thread, so it re-enters itself on
		/// the UI thread through Invoke. It restores the controls only while RunAllMode is set,
		/// then clears it.
		/// </summary>
		void OnStopAllUpdate()
		{
			if (bnAdd.InvokeRequired)
			{
				DelegateStopAll d = new DelegateStopAll(OnStopAllUpdate);
				this.Invoke(d);
				return;
			};
			if (RunAllMode)
			{
				bnAdd.Enabled = bnAdd2.Enabled = bnDel.Enabled = bnDel2.Enabled = c1CommandAddConfiguration.Enabled =
					bnDelModel.Enabled = bnGraph.Enabled = bnStart.Enabled = true;
				bnRunAll.Text = "Run All";
				OnStatusChanged(new ProgressArgs(2, 0, 0));
				OnProgressChanged(new ProgressArgs(2, 0, 0));
				RunAllMode = false;
			}
		}
		/// <summary>
		/// Skipped in RunAll mode, so ThreadIsRunning stays false during a RunAll sequence, and
		/// stopping goes through bnRunAll_Click instead.
		/// </summary>
		void OnStartUpdate()
		{
			if (RunAllMode) return;
			bnAdd.Enabled = bnAdd2.Enabled = bnDel.Enabled = bnDel2.Enabled = c1CommandAddConfiguration.Enabled = 
				bnDelModel.Enabled = bnGraph.Enabled = bnRunAll.Enabled = false;
			bnStart.Text = "Stop";
			OnProgressChanged(new ProgressArgs(1, 0, 0));
			ThreadIsRunning = true;
		}
		void OnStopUpdate()
		{
			if (RunAllMode) return;
			bnAdd.Enabled = bnAdd2.Enabled = bnDel.Enabled = bnDel2.Enabled = c1CommandAddConfiguration.Enabled = 
				bnDelModel.Enabled = bnGraph.Enabled = bnRunAll.Enabled = true;
			bnStart.Text = "Run";
			OnStatusChanged(new ProgressArgs(2, 0, 0));
			OnProgressChanged(new ProgressArgs(2, 0, 0));
			ThreadIsRunning = false;
		}

		/// <summary>
		/// Runs each combination as a simulation of the model: sets the inputs, starts it through
		/// the SimulationModelManager, waits for its end or the timeout, and collects the outputs.
		/// A failed run adds 0 to each output and its index to ErrorList.
		/// </summary>
		private void ThreadProc()
		{
			SimStatConfiguration model = SelectedConfiguration;
			SimStatStructureHandler hand = new SimStatStructureHandler(ModelData, StructureTypeEnum.ManualCombinations);
			int n = GetTotalNumberOfSteps(model);
			int failed = 0;
			string msg;
			// Old results are removed first, because each run below appends one value per output.
			model.RemoveResults();
			// Runs stop after n runs, on a stop request, or once failures exceed Fails; with Fails
			// = 2 the loop ends after the third failure.
			for (int k = 0; k < n && !StopRequested && failed <= model.Fails; k++)
			{
				InDataList pars = model.Steps != null ? model.Steps[k] : model.ParamList;
				for (int j = 0; j < pars.Count; j++)
					hand.SetValue(pars[j].coord, GetRunValue(model, pars, j, k));
				// Status and event are reset before the timer starts, so an earlier signal cannot
				// end this wait. The timer fires once after timeLimit seconds, since its period is
				// -1.
				tState.status = 0;
				mre.Reset();
				timer = new System.Threading.Timer(timerDelegate, tState, model.timeLimit * 1000, -1);
				tState.tmr = timer;
				Guid id = SimulationModelManager.StartSimulation(ModelData, null,
					(state, simulationID, remote, error) => SimFinished(state, simulationID, error),
					new SimulationStartInfo(true, false, Guid.Empty, true), out msg);
				// An empty ID means the simulation did not start: nothing is waited for, and
				// status 0 counts as a failure.
				if (!id.Equals(Guid.Empty))
					mre.WaitOne();
				else
					timer.Dispose();
				if (tState.status != 2)
				{
					// Only a timed-out run is stopped explicitly; a run that ended in error has
					// already finished.
					if (tState.status == 1)
						SimulationModelManager.StopSimulation(ModelData.ModelID, Guid.Empty);
					failed++;
					model.ErrorList.Add(k);
				}
				for (int j = 0; j < model.ResultList.Count; j++)
				{
					OutDataItem o = model.ResultList[j];
					// A failed run still adds 0 to every output, so each output's steps index
					// stays equal to the run index.
					object v = tState.status == 2 ? hand.GetValue(o.coord) : 0;
					o.steps.Add(o.InfoType == InfoEnum.BasicInt ? (object)Convert.ToInt32(v) : Convert.ToDouble(v));
				}
				OnProgressChanged(new ProgressArgs(1, k + 1, n));
			}
			// Runs on the worker thread, so the UI is restored through Invoke when needed.
			if (InvokeRequired)
				Invoke(new DelegateStopAll(OnStopUpdate));
			else
				OnStopUpdate();
			// Releases RunAll, which waits for this configuration before starting the next.
			mre2.Set();
		}
		/// <summary>
		/// Runs on the UI thread after ThreadProc2 and shows the collected save errors, if any.
		/// </summary>
		void OnStopSave(string error)
		{
			StepForm.OnStop();
			ThreadIsRunning = false;
			if (error != "")
				MessageBox.Show(error, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Saves each run in SimToSave as a simulation of the model with the run's inputs, named
		/// SaveName with the next number of that name among the saved simulations (HistoryList);
		/// then hides the wait window of StepForm and tells of a save that failed.
		/// </summary>
		private void ThreadProc2()
		{
			SimStatConfiguration model = SelectedConfiguration;
			SimStatStructureHandler hand = new SimStatStructureHandler(ModelData, StructureTypeEnum.ManualCombinations);
			// Trailing digits are stripped from the name and the next free number is appended, so
			// "Run12" becomes "Run" plus the sequence number the history store gives for SaveName.
			string prefix = SaveName.TrimEnd("0123456789".ToCharArray());
			string error, errors = "";
			object outArg;
			foreach (int k in SimToSave)
			{
				InDataList pars = model.Steps != null ? model.Steps[k] : model.ParamList;
				for (int j = 0; j < pars.Count; j++)
					hand.SetValue(pars[j].coord, GetRunValue(model, pars, j, k));
				// Each saved simulation is recorded with the current Windows user name and today's
				// date.
				History hist = new History(-1, prefix + DataStorage.Instance.GetHistory(false).GetNextSequenceNumber(SaveName),
					"Mine", Environment.UserName, DateTime.Today);
				if (!DataStorage.Instance.SaveData(null, new object[] { ModelData, hist, false, false }, out outArg, out error))
					errors += error;
			}
			// Invoke needs a window handle, so the control must still exist when the save ends.
			Invoke(new DelegateStopAll(delegate { OnStopSave(errors); }));
		}

		/// <summary>
		/// One link of the RunAll chain, run on a thread-pool thread. If the root at
		/// CurrentRootTreeItem is checked, it is selected and run, and the call waits on mre2 until
		/// ThreadProc ends. A negative StartSimul code is logged once: -2 maps to the first
		/// message, -4 to the third, -5 to the fourth and -6 to the fifth. The index then advances,
		/// whatever happened.
		/// </summary>
		private int RunAll(string param)
		{
			int res = 0;
			string[] mes = new string[]{"Not defined output parameters", "Structure for the simulation was changed",
				"Not defined values for one or more input parameters",
				"Number of steps is too big", "Module is not initialized"};
			res = 0;
			TreeNode top;
			int k = CurrentRootTreeItem;
			int i = k + 1;
			if (k < treeSelClasses.Nodes.Count)
			{
				top = treeSelClasses.Nodes[k];
				if (top.Checked)
				{
					SelectedConfiguration = (SimStatConfiguration)top.Tag;
					OnSelectConfiguration(SelectedConfiguration);
					// Reset before starting, so the previous configuration's signal cannot release
					// this wait.
					mre2.Reset();
					if ((res = StartSimul()) >= 0)
						mre2.WaitOne();
					else if (ErrorLog == "")
						ErrorLog = "Error '" + mes[-res - 2] + "' on step " + i.ToString();
				}
			};
			CurrentRootTreeItem++;
			// Proceed to next
			return 0;
		}
		/// <summary>
		/// Completion callback of each RunAll link: it finishes the call and starts the next link
		/// while roots remain. Otherwise it restores the UI and reports completion together with
		/// the first error logged.
		/// </summary>
		void MyCallback(IAsyncResult res)
		{
			TestDelegate d = (TestDelegate)res.AsyncState;
			d.EndInvoke(res);
			TestDelegate d2;
			if (CurrentRootTreeItem < treeSelClasses.Nodes.Count)
			{
				d2 = new TestDelegate(RunAll);
				d2.BeginInvoke("New Start", new AsyncCallback(MyCallback), d2);
			}
			else
			{
				// All simulation were completed
				OnStopAllUpdate();
				string mesName = "All simulations were completed!";
				if (ErrorLog != "") mesName += "\n" + ErrorLog;
				MessageBox.Show(mesName, "Information",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
		#endregion
		/// <summary>
		/// Reads the model structure from a new handler over ModelData; LoadData must have set
		/// ModelData first.
		/// </summary>
		CommonInfoList GetFullStructure(List<CommonInfo> coord, int atIndex)
		{
			CommonInfoList result = null;
			SimStatStructureHandler hand = new SimStatStructureHandler(ModelData, StructureTypeEnum.ManualCombinations);
			result = hand.Structure;
			return result;
		}
		#region TreeOperations

		/// <summary>
		/// Copies structure items into tree nodes with images 6 for Sub, 1 for In, 2 for Out and 3
		/// for InOut. With inout true, In and InOut leaves are kept; with inout false, Out leaves
		/// are kept. A Sub node is added only when its recursion added something, so empty branches
		/// disappear. Returns whether any node was added.
		/// </summary>
		bool FillTree(bool inout, TreeNodeCollection nodes, CommonInfoList items)
		{
			
			bool res;
			bool result = false;
			int nodeType = 0;
			CommonInfo tmpInfo;

			if (items != null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					tmpInfo = items[i];
					if (tmpInfo.InfoType == InfoEnum.Sub)
						nodeType = 6;
					else switch (tmpInfo.InData)
					{
						case DirectionEnum.In:
							nodeType = 1;
							break;
						case DirectionEnum.Out:
							nodeType = 2;
							break;
						case DirectionEnum.InOut:
							nodeType = 3;
							break;
						default:
							break;
					};
					if (!(inout && (nodeType == 1 || nodeType == 3)))
					{
						if ((inout || nodeType != 2) && tmpInfo.InfoType != InfoEnum.Sub)
							continue;
					};
					res = true;
					TreeNode node = new TreeNode(tmpInfo.Name, nodeType, nodeType);
					node.Tag = tmpInfo;
					if (tmpInfo.InfoType == InfoEnum.Sub)
					{
						bool inData = inout == true && (nodeType == 1 || nodeType == 3 || nodeType == 6 || nodeType == 0);
						res = FillTree(inData, node.Nodes, tmpInfo.SubItems);
					};
					if (res)
					{
						result = true;
						nodes.Add(node);
					};
				}
			}
			return result;
		}
		/// <summary>
		/// Re-enters itself on the UI thread when needed, then rebuilds the input tree and the
		/// output tree from FullStructure.
		/// </summary>
		private void FillInOutLists()
		{
			if (treeViewInputData.InvokeRequired)
			{
				DelegateStopAll d = new DelegateStopAll(FillInOutLists);
				this.Invoke(d);
				return;
			};
			treeViewInputData.Nodes.Clear();
			treeAllOut.Nodes.Clear();
			FillTree(true, treeViewInputData.Nodes, FullStructure);
			FillTree(false, treeAllOut.Nodes, FullStructure);
		}
		/// <summary>
		/// Auto-combine gives the product of the inputs' value counts, for example 2 × 3 = 6, or 0
		/// without inputs. Step mode gives the number of steps, or 0 when Steps is null.
		/// </summary>
		private int GetTotalNumberOfSteps(SimStatConfiguration model)
		{
			int total = 0;
			if (model.AutoCombine)
			{
				for (int i = 0; i < model.ParamList.Count; i++)
				{
					if (i == 0) total = 1;
					total *= model.ParamList[i].GetCount();
				};
			}
			else
			{
				if (model.Steps != null)
					total = model.Steps.Count;
			}
			return total;
		}
		/// <summary>
		/// Creates or relabels one node of a configuration's tree. With create set, Input, Output,
		/// InputSteps and InputStep add a node for the last item or a new step and return it.
		/// Without it, the node passed in is refreshed. Input and Output nodes get image 5 when
		/// their coordinates are missing from FullStructure. Input nodes get image 4 when they hold
		/// values, else 0.
		/// </summary>
		TreeNode PrintNode(SimStatConfiguration model, TreeNode node, NodeType nodeType, bool create)
		{
			int num;
			InDataItem input=null;
			string s = "";
			TreeNode result = null;
			switch (nodeType)
			{
				case NodeType.Results:
					// With inputs, the Results label counts ParamList in step mode, all
					// combinations for a combination input, and otherwise the first input's
					// values; without inputs it counts the first output's results.
					if (model.ParamList != null && model.ParamList.Count > 0)
					{
						input = model.ParamList[0];
						if (!model.AutoCombine)
							num = model.ParamList.Count;
						else if (input.InfoType == InfoEnum.CombiArray)
						{
							num = GetTotalNumberOfSteps(model);
						}
						else
							num = input.list.Count;
						model.resultNode.Text = "Results {" + num.ToString() + "}";
					}
					else if (model.ResultList != null && model.ResultList.Count > 0 && 
						model.ResultList[0].steps.Count > 0)
					{
						model.resultNode.Text = "Results {" + model.ResultList[0].steps.Count.ToString() + "}";
					};
					break;
				case NodeType.Input:
					if (create)
					{
						if (model.AutoCombine)
							input = model.ParamList[model.ParamList.Count-1];
						else
							input = model.Steps[model.Steps.Count - 1][model.Steps[model.Steps.Count - 1].Count - 1];
						s = "";
						// In step mode a scalar input's first value is shown in braces, unless it
						// prints as "0".
						if (!model.AutoCombine && input.steps != null && 
							input.steps.Count > 0 && !input.IsArray() && input.steps[0].ToString() != "0")
						{
							s = " {" + input.steps[0].ToString() + "}";
						};
						int ind = 5;
						result = new TreeNode(input.name + s, ind, ind);
						result.Tag = new NodeInfo(NodeType.Input, input);
						if (model.AutoCombine)
							node = model.inNode;
						node.Nodes.Add(result);
						node = result;
					}
					else
					{
						input = (InDataItem)(((NodeInfo)node.Tag).Object);
					};
					if (input == null) return null;
					s = "";
					if (!model.AutoCombine && !input.IsArray() && input.steps != null && 
						input.steps.Count > 0 && input.steps[0].ToString() != "0")
					{
						s = " {" + input.steps[0].ToString() + "}";
					};
					if (model.AutoCombine && input.InfoType == 
						InfoEnum.CombiArray && input.list.Count > 0 && 
						((ArrayList)input.list[0]).Count > 0)
					{
						s = " {" + ((ArrayList)input.list[0]).Count.ToString() + "}";
					};
					string s1 = node.Text;
					int i = s1.IndexOf("{");
					// Text from the first "{" on is replaced, so the label never gains a second
					// count.
					if (i >= 0) s1 = s1.Remove(i, s1.Length - i);
					node.Text = s1 + s;
					int nType = 0;
					if (!ItemExist(input.coord))
						nType = 5; // Error
					else switch (input.InfoType)
					{
						case InfoEnum.BasicEnum:
							if (input.list.Count > 0)
								nType = 4;
							break;
						default:
							if (input.steps != null && input.steps.Count > 0)
								nType = 4;							
							break;
					};
					node.SelectedImageIndex = node.ImageIndex = nType;
					break;
				case NodeType.Output:
					OutDataItem outRes = model.ResultList[model.ResultList.Count - 1];
					num = 0;
					if (!ItemExist(outRes.coord))
						num = 5; // Error
					if (create)
					{
						result = new TreeNode(outRes.name, num, num);
						result.Tag = new NodeInfo(NodeType.Output, outRes);
						model.outNode.Nodes.Add(result);
					}
					break;
				case NodeType.InputSteps:
					if (create)
					{
						result = new TreeNode("Steps {0}", 6, 6);
						result.Tag = new NodeInfo(NodeType.InputSteps, null);
						if (!model.AutoCombine)
							node = model.inNode;
						node.Nodes.Add(result);
						node = result;
					}
					else
					{
						node.Text = string.Format("Steps {{{0}}}", node.Nodes.Count);
					};
					break;
				case NodeType.InputStep:
					if (create && !model.AutoCombine)
					{
						node = model.instepNode;
						node = new TreeNode(string.Format("Step {0}", node.Nodes.Count + 1), 6, 6);
						node.Tag = new NodeInfo(NodeType.InputStep, null);
						model.instepNode.Nodes.Add(node);
						PrintNode(model, model.instepNode, NodeType.InputSteps, false);
						result = node;
					};
					break;
				default:
					break;
			};
			return result;
		}
		/// <summary>
		/// Edits an input's values. On OK, combination inputs get their splits regenerated, the
		/// node label is refreshed, and old results are removed since they no longer match the
		/// inputs.
		/// </summary>
		private void Input_Edit(InDataItem param)
		{
			if (treeSelClasses.SelectedNode != null)
			{
				ValForm = new SetInForm(param);
				ValForm.Text = "Set Input: " + param.name;
				ValForm.FrameColor = FrameColor;
				ValForm.BackColor = ParentColor;
				ValForm.CornerRadie = CornerRadie;
				if (ValForm.ShowDialog() == DialogResult.OK)
				{
					if (param.InfoType == InfoEnum.CombiArray)
						CreateCombination(param);
					SetNodeHeader(treeSelClasses.SelectedNode, true);
					SelectedConfiguration.RemoveResults();
					PrintNode(SelectedConfiguration, null, NodeType.Results, false);
					bnStart.Enabled = bnRunAll.Enabled = SelectedConfiguration.HasParams();
					Modified = true;
				}
			}
		}

		/// <summary>
		/// Modified is set only when the dialog changed the output's sign or weight.
		/// </summary>
		private void Output_Edit(OutDataItem outdata)
		{
			if (treeSelClasses.SelectedNode != null)
			{
				bool sign = outdata.sign;
				double weight = outdata.weight;

				OutDataItem resultParam;
				ResForm = new SetOutForm(outdata, SelectedConfiguration.ResultList.GetResultFormula());
				ResForm.Text = "Set Output: " + outdata.name;
				ResForm.FrameColor = FrameColor;
				ResForm.BackColor = ParentColor;
				ResForm.CornerRadie = CornerRadie;
				if (ResForm.ShowDialog() == DialogResult.OK)
				{
					resultParam = ResForm.Param;
					outdata = resultParam;
					if (sign != outdata.sign || weight != outdata.weight)
						Modified = true;
				}
			}
		}
		/// <summary>
		/// Deletes the configuration item a node stands for, after confirmation. Steps, inputs and
		/// outputs are removed from the configuration's list at the node's index among its
		/// siblings, so node order must match list order. Root nodes and the Results and Steps
		/// nodes are ignored. Later steps are renumbered, labels and buttons refreshed, and results
		/// removed.
		/// </summary>
		private void treeSelClasses_Delete(TreeNode node2Delete)
		{
			int i;
			int n = -1;
			ConfigurationList.SelectedIndex = GetCurrentModel();
			if (node2Delete != null)
			{
				TreeNode parent = node2Delete.Parent;
				if (parent == null) return;
				NodeInfo info = (NodeInfo)node2Delete.Tag;
				if (info != null)
				{
					switch (info.Type)
					{
						case NodeType.Results:
						case NodeType.InputSteps:
							break;
						case NodeType.InputStep:
							if (System.Windows.Forms.MessageBox.Show("Do you really want to delete this input parameter?", "Warning",
								System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
								return;
							for (i = 0; i < parent.Nodes.Count; i++)
							{
								if (parent.Nodes[i] == node2Delete)
								{
									n = i;
									break;
								}
							};
							SelectedConfiguration.Steps.RemoveAt(n);
							parent.Nodes.RemoveAt(n);
							for (i = n; i < parent.Nodes.Count; i++)
							{
								parent.Nodes[i].Text = string.Format("Step {0}", i + 1);
							};
							if (n < parent.Nodes.Count)
								treeSelClasses.SelectedNode = parent.Nodes[n];
							PrintNode(SelectedConfiguration, SelectedConfiguration.instepNode, NodeType.InputSteps, false);
							PrintNode(SelectedConfiguration, null, NodeType.Results, false);
							bnRunAll.Enabled = SelectedConfiguration.HasParams();
							SelectedConfiguration.RemoveResults();
							bnStart.Enabled = SelectedConfiguration.Steps.Count > 0;
							bnGraph.Enabled = SelectedConfiguration.HasParams() && SelectedConfiguration.HasResults();
							Modified = true;
							break;
						case NodeType.Input:
							if (IsSteps(node2Delete)) return;
							if (System.Windows.Forms.MessageBox.Show("Do you really want to delete this input parameter?", "Warning",
								System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
								return;
							for (i = 0; i < parent.Nodes.Count; i++)
							{
								if (parent.Nodes[i] == node2Delete)
								{
									n = i;
									break;
								}
							};
							SelectedConfiguration.ParamList.RemoveAt(n);
							parent.Nodes.RemoveAt(n);
							if (n < parent.Nodes.Count)
								treeSelClasses.SelectedNode = parent.Nodes[n];
							PrintNode(SelectedConfiguration, null, NodeType.Results, false);
							bnStart.Enabled = 
							bnRunAll.Enabled = SelectedConfiguration.HasParams();
							SelectedConfiguration.RemoveResults();
							bnGraph.Enabled = SelectedConfiguration.HasParams() && SelectedConfiguration.HasResults();
							Modified = true;
							break;
						case NodeType.Output:
							if (System.Windows.Forms.MessageBox.Show("Do you really want to delete this output parameter?", "Warning",
								System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
								return;
							// The output index is taken from the selected node; the delete callers
							// pass that same node.
							for (i = 0; i < parent.Nodes.Count; i++)
							{
								if (parent.Nodes[i] == treeSelClasses.SelectedNode)
								{
									n = i;
								}
							};
							SelectedConfiguration.ResultList.RemoveAt(n);
							parent.Nodes.RemoveAt(n);
							if (n < parent.Nodes.Count)
								treeSelClasses.SelectedNode = parent.Nodes[n];
							bnGraph.Enabled = SelectedConfiguration.HasParams() && SelectedConfiguration.HasResults();
							Modified = true;
							break;
						default:
							break;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Creates a configuration through the properties dialog. The new object temporarily
		/// becomes SelectedConfiguration so ShowProperties edits it, and the previous selection
		/// returns on cancel or when a duplicate name is declined. A duplicate name is allowed
		/// after confirmation.
		/// </summary>
		private void c1CommandAddConfiguration_Click(object sender, ClickEventArgs e)
		{
			SimStatConfiguration tmp = SelectedConfiguration;
			SelectedConfiguration = new SimStatConfiguration();
			if (ShowProperties(true) == DialogResult.OK)
			{
				// Check if a model with this name exists ...
				bool exist = false;
				for (int i = 0; i < ConfigurationList.Count; i++)
				{
					if (SelectedConfiguration.Name == ConfigurationList[i].Name)
						exist = true;
				};
				if (exist && MessageBox.Show("Configuration with name <" + SelectedConfiguration.Name +
					"> already exists! Do you want to create it anyway?" ,
					"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
				{
					SelectedConfiguration = tmp;
					return;
				};
				{
					SelectedConfiguration.CreateTreeItem(SelectedConfiguration, treeSelClasses);
					ConfigurationList.Add(SelectedConfiguration);
				};
			}
			else
				SelectedConfiguration = tmp;
			OnSelectConfiguration(SelectedConfiguration);
		}

		private void bnAdd_Click(object sender, EventArgs e)
		{
			AddParam(ref treeViewInputData);
		}

		/// <summary>
		/// Also wired to double-click and to the Set value menu item; it opens the editor that
		/// matches the selected node's kind, and renames the root after a Properties change.
		/// </summary>
		private void bnSet_Click(object sender, EventArgs e)
		{
			if (ThreadIsRunning) return;
			ConfigurationList.SelectedIndex = GetCurrentModel();
			if (treeSelClasses.SelectedNode != null &&
				treeSelClasses.SelectedNode.Parent != null)
			{
				NodeInfo info = null;
				if (treeSelClasses.SelectedNode.Tag != null)
				{
					info = (NodeInfo)treeSelClasses.SelectedNode.Tag;
				};
				switch (info.Type)
				{
					case NodeType.Properties:
						if (ShowProperties(false) != DialogResult.OK) break;
						treeSelClasses.SelectedNode.Parent.Text = SelectedConfiguration.Name;
						break;
					case NodeType.Input:
						Input_Edit((InDataItem)info.Object);
						break;
					case NodeType.Output:
						Output_Edit((OutDataItem)info.Object);
						break;
					case NodeType.Results:
						ShowResults();
						break;
					default:
						break;
				}
			}
		}

		private void bnShow_Click(object sender, EventArgs e)
		{
			ShowResults();
		}

		private void bnStart_Click(object sender, EventArgs e)
		{
			StartSimul();
		}

		/// <summary>
		/// A second click while RunAll is active stops it: the index moves past the last root so
		/// MyCallback ends the chain, and StopRequested ends the current batch after its run. A
		/// first click clears the log and starts the chain on a thread-pool thread.
		/// </summary>
		private void bnRunAll_Click(object sender, EventArgs e)
		{
			if (RunAllMode)
			{
				CurrentRootTreeItem = treeSelClasses.Nodes.Count;
				StopRequested = true;
				return;
			}
			ErrorLog = "";
			CurrentRootTreeItem = 0;
			OnRunAllUpdate();
			TestDelegate d = new TestDelegate(RunAll);
			d.BeginInvoke("Start", new AsyncCallback(MyCallback), d);
		}
		/// <summary>
		/// Relabels an input node with the same suffix rule as PrintNode. When marked and a suffix
		/// exists, images 0 and 6 become their marked forms 4 and 9; otherwise the marked forms go
		/// back.
		/// </summary>
		protected void SetNodeHeader(TreeNode node, bool marked)
		{
			InDataItem param = (InDataItem)(((NodeInfo)node.Tag).Object);
			if (param == null) return;
			string s = "";
			if (!SelectedConfiguration.AutoCombine && !param.IsArray() && param.steps != null &&
				param.steps.Count > 0 && param.steps[0].ToString() != "0")
			{
				s = " {" + param.steps[0].ToString() + "}";
			};
			if (SelectedConfiguration.AutoCombine && param.InfoType == 
				InfoEnum.CombiArray && param.list.Count > 0 &&
				((ArrayList)param.list[0]).Count > 0)
			{
				s = " {" + ((ArrayList)param.list[0]).Count.ToString() + "}";
			};
			string s1 = node.Text;
			int i = s1.IndexOf("{");
			if (i >= 0) s1 = s1.Remove(i, s1.Length - i);
			node.Text = s1 + s;
			if(marked && s != "")
			{
				if (node.ImageIndex == 0)
					node.SelectedImageIndex = node.ImageIndex = 4;
				if (node.ImageIndex == 6)
					node.SelectedImageIndex = node.ImageIndex = 9;
			}
			else
			{
				if (node.ImageIndex == 4)
					node.SelectedImageIndex = node.ImageIndex = 0;
				if (node.ImageIndex == 9)
					node.SelectedImageIndex = node.ImageIndex = 6;
			}
		}
		#region Event Handlers

		private void treeSelClasses_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyValue == 46) // Del Key pressed
			{
				treeSelClasses_Delete(treeSelClasses.SelectedNode);
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			treeSelClasses_Delete(treeSelClasses.SelectedNode);
		}

		private void button2_Click(object sender, EventArgs e)
		{
			treeSelClasses_Delete(treeSelClasses.SelectedNode);
		}

		/// <summary>
		/// Removes the root node and the ConfigurationList entry at the same index, which relies on
		/// the two staying in the same order.
		/// </summary>
		private void bnDelModel_Click(object sender, EventArgs e)
		{
			// Delete current model ...
			if (treeSelClasses.SelectedNode != null)
			{
				int n = GetCurrentModel();
				if (MessageBox.Show("Do you really want to delete this configuration?", "Warning",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					treeSelClasses.Nodes[n].Remove();
					ConfigurationList.Models.RemoveAt(n);
					Modified = true;
				}
			}
		}

		/// <summary>
		/// Autonome mode uses no margin and hides the delete-configuration panel; otherwise a
		/// 16-pixel margin is used. The parameter trees are then placed and the full resize runs.
		/// </summary>
		void ControlPanel_ChangeLayout()
		{
			int left, top;
			if (Mode == ControlMode.Autonome)
			{
				left = 0;
				top = 0;
				panelDelModel.Visible = false;
			}
			else
			{
				left = 16;
				top = 16;
				panelDelModel.Visible = true;
			}
            left = 126;
            treeViewInputData.Location = new Point(left, 16 + top);
            treeAllOut.Location = new Point(left, 188 + top);
            label3.Location = new Point(left, top);
            label4.Location = new Point(left, 172 + top);
			ControlPanel_Resize(null, null);
		}

		/// <summary>
		/// Splits the width into two columns of w = (Width - 192 - 2 × margin) / 2. At the designer
		/// size of 688 in Autonome mode, w = 248, the parameter trees start at 110 and the
		/// configuration tree at 248 + 88 + 110 = 446. Heights split in half: a height of 380 gives
		/// h = 190 per parameter tree and 380 for the configuration tree. Below the minimum sizes,
		/// fixed sizes of 80 and 50 are used.
		/// </summary>
		private void ControlPanel_Resize(object sender, EventArgs e)
		{
			int w, nLeft, nTop;
			if (Mode == ControlMode.Autonome)
			{
				nLeft = 0;
				nTop = 0;
			}
			else
			{
				nLeft = 16;
				nTop = 16;
			}
            if (this.Width < 352 + nLeft*2)
            {
                w = 80;
                treeViewInputData.Width = 80;
                treeAllOut.Width = 80;
                label3.Width = 80;
                label4.Width = 80;
            }
            else
            {
                w = (this.Width - 192 - nLeft * 2) / 2;
                treeSelClasses.Width = w;
                label1.Width = w;
                treeViewInputData.Width = w;
                treeAllOut.Width = w;
                label3.Width = w;
                label4.Width = w;
                nLeft += 110;
                treeSelClasses.Location = new Point(w + 88 + nLeft, 16 + nTop);
				c1ToolBar1.Location = new Point(w + 88 + nLeft, c1ToolBar1.Top);
                label1.Location = new Point(w + 88 + nLeft, nTop);
                treeViewInputData.Location = new Point(nLeft, 16 + nTop);
                treeAllOut.Location = new Point(nLeft, 188 + nTop);
                label3.Location = new Point(nLeft, nTop);
                label4.Location = new Point(nLeft, 172 + nTop);
            }
            nLeft -= 110;
            int h;
            if (this.Height < 160 + nLeft*2)
            {
                h = 50;
                treeViewInputData.Height = h;
                treeAllOut.Height = h;
                treeSelClasses.Height = 2 * h;
                bnAdd.Location = new Point(8 + w + nLeft + 110, h / 2 + nLeft - 4);
                bnDel.Location = new Point(8 + w + nLeft + 110, h / 2 + nLeft + 24);
                bnAdd2.Location = new Point(8 + w + nLeft + 110, h * 3 / 2 + nLeft + 20);
                bnDel2.Location = new Point(8 + w + nLeft + 110, h * 3 / 2 + nLeft + 48);
            }
            else
            {
                h = (this.Height - nLeft * 2) / 2;
                treeSelClasses.Height = 2 * h;
                treeViewInputData.Height = h;
                treeAllOut.Height = h;
                treeAllOut.Location = new Point(nLeft + 110, h + 40 + nTop);
                label4.Location = new Point(nLeft + 110, h + 24 + nTop);
                bnAdd.Location = new Point(8 + w + nLeft + 110, h / 2 + nLeft - 4);
                bnDel.Location = new Point(8 + w + nLeft + 110, h / 2 + nLeft + 24);
                bnAdd2.Location = new Point(8 + w + nLeft + 110, h * 3 / 2 + nLeft + 20);
                bnDel2.Location = new Point(8 + w + nLeft + 110, h * 3 / 2 + nLeft + 48);
            }
        }

		private void bnAdd2_Click(object sender, EventArgs e)
		{
			AddParam(ref treeAllOut);
		}

		private void treeAllClasses_DoubleClick(object sender, EventArgs e)
		{
			AddParam(ref treeViewInputData);
		}

		private void treeAllOut_DoubleClick(object sender, EventArgs e)
		{
			AddParam(ref treeAllOut);
		}

		/// <summary>
		/// Buttons do not inherit the panel's colour because their BackColor is set explicitly, so
		/// it is copied to them.
		/// </summary>
		private void ControlPanel_BackColorChanged(object sender, EventArgs e)
		{
			bnDelModel.BackColor = this.BackColor;
			bnRunAll.BackColor = this.BackColor;
			bnStart.BackColor = this.BackColor;
			bnGraph.BackColor = this.BackColor;
			bnAdd.BackColor = this.BackColor;
			bnDel.BackColor = this.BackColor;
			bnAdd2.BackColor = this.BackColor;
			bnDel2.BackColor = this.BackColor;
		}

		private void ControlPanel_FontChanged(object sender, EventArgs e)
		{
			bnDelModel.Font = this.Font;
			bnRunAll.Font = this.Font;
			bnStart.Font = this.Font;
			bnGraph.Font = this.Font;
			bnAdd.Font = this.Font;
			bnDel.Font = this.Font;
			bnAdd2.Font = this.Font;
			bnDel2.Font = this.Font;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPanel));
			this.treeSelClasses = new System.Windows.Forms.TreeView();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newStepToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyStepToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteStepToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteAllStepsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.treeViewInputData = new System.Windows.Forms.TreeView();
			this.bnAdd = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.treeAllOut = new System.Windows.Forms.TreeView();
			this.bnDel = new System.Windows.Forms.Button();
			this.bnDel2 = new System.Windows.Forms.Button();
			this.bnAdd2 = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.panelDelModel = new System.Windows.Forms.Panel();
			this.bnDelModel = new System.Windows.Forms.Button();
			this.panelGraph = new System.Windows.Forms.Panel();
			this.bnGraph = new System.Windows.Forms.Button();
			this.panelStart = new System.Windows.Forms.Panel();
			this.bnStart = new System.Windows.Forms.Button();
			this.panelRunAll = new System.Windows.Forms.Panel();
			this.bnRunAll = new System.Windows.Forms.Button();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.c1CommandAddConfiguration = new C1.Win.C1Command.C1Command();
			this.c1CommandLinkAddConfiguration = new C1.Win.C1Command.C1CommandLink();
			this.contextMenuStrip1.SuspendLayout();
			this.panelDelModel.SuspendLayout();
			this.panelGraph.SuspendLayout();
			this.panelStart.SuspendLayout();
			this.panelRunAll.SuspendLayout();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// treeSelClasses
			// 
			this.treeSelClasses.CheckBoxes = true;
			this.treeSelClasses.ContextMenuStrip = this.contextMenuStrip1;
			this.treeSelClasses.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.treeSelClasses.HideSelection = false;
			this.treeSelClasses.ImageIndex = 0;
			this.treeSelClasses.ImageList = this.imageList1;
			this.treeSelClasses.Location = new System.Drawing.Point(446, 62);
			this.treeSelClasses.Name = "treeSelClasses";
			this.treeSelClasses.SelectedImageIndex = 0;
			this.treeSelClasses.Size = new System.Drawing.Size(232, 290);
			this.treeSelClasses.TabIndex = 17;
			this.treeSelClasses.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tree_DrawNode);
			this.treeSelClasses.DoubleClick += new System.EventHandler(this.bnSet_Click);
			this.treeSelClasses.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeSelClasses_AfterSelect);
			this.treeSelClasses.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeSelClasses_MouseDown);
			this.treeSelClasses.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeSelClasses_KeyDown);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newStepToolStripMenuItem,
            this.copyStepToolStripMenuItem,
            this.deleteStepToolStripMenuItem,
            this.deleteAllStepsToolStripMenuItem,
            this.setValueToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(153, 114);
			// 
			// newStepToolStripMenuItem
			// 
			this.newStepToolStripMenuItem.Enabled = false;
			this.newStepToolStripMenuItem.Name = "newStepToolStripMenuItem";
			this.newStepToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.newStepToolStripMenuItem.Text = "New step";
			this.newStepToolStripMenuItem.Click += new System.EventHandler(this.newStepToolStripMenuItem_Click);
			// 
			// copyStepToolStripMenuItem
			// 
			this.copyStepToolStripMenuItem.Enabled = false;
			this.copyStepToolStripMenuItem.Name = "copyStepToolStripMenuItem";
			this.copyStepToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.copyStepToolStripMenuItem.Text = "Copy step";
			this.copyStepToolStripMenuItem.Click += new System.EventHandler(this.copyStepToolStripMenuItem_Click);
			// 
			// deleteStepToolStripMenuItem
			// 
			this.deleteStepToolStripMenuItem.Enabled = false;
			this.deleteStepToolStripMenuItem.Name = "deleteStepToolStripMenuItem";
			this.deleteStepToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.deleteStepToolStripMenuItem.Text = "Delete step";
			this.deleteStepToolStripMenuItem.Click += new System.EventHandler(this.deleteStepToolStripMenuItem_Click);
			// 
			// deleteAllStepsToolStripMenuItem
			// 
			this.deleteAllStepsToolStripMenuItem.Enabled = false;
			this.deleteAllStepsToolStripMenuItem.Name = "deleteAllStepsToolStripMenuItem";
			this.deleteAllStepsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.deleteAllStepsToolStripMenuItem.Text = "Delete all steps";
			this.deleteAllStepsToolStripMenuItem.Click += new System.EventHandler(this.deleteAllStepsToolStripMenuItem_Click);
			// 
			// setValueToolStripMenuItem
			// 
			this.setValueToolStripMenuItem.Enabled = false;
			this.setValueToolStripMenuItem.Name = "setValueToolStripMenuItem";
			this.setValueToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.setValueToolStripMenuItem.Text = "Set value";
			this.setValueToolStripMenuItem.Click += new System.EventHandler(this.setValueToolStripMenuItem_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			if (this.imageList1.Images.Count == 0) this.imageList1.Images.AddStrip(new System.Drawing.Bitmap(160, 16)); // blank images while the .resx lacks the stream
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "file.bmp");
			this.imageList1.Images.SetKeyName(7, "prop.bmp");
			this.imageList1.Images.SetKeyName(8, "steps.bmp");
			this.imageList1.Images.SetKeyName(9, "inpfile.bmp");
			// 
			// treeViewInputData
			// 
			this.treeViewInputData.HideSelection = false;
			this.treeViewInputData.ImageIndex = 0;
			this.treeViewInputData.ImageList = this.imageList1;
			this.treeViewInputData.Location = new System.Drawing.Point(126, 32);
			this.treeViewInputData.Name = "treeViewInputData";
			this.treeViewInputData.SelectedImageIndex = 0;
			this.treeViewInputData.Size = new System.Drawing.Size(232, 148);
			this.treeViewInputData.TabIndex = 16;
			this.treeViewInputData.DoubleClick += new System.EventHandler(this.treeAllClasses_DoubleClick);
			// 
			// bnAdd
			// 
			this.bnAdd.BackColor = System.Drawing.SystemColors.Control;
			this.bnAdd.Enabled = false;
			this.bnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnAdd.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnAdd.Location = new System.Drawing.Point(366, 72);
			this.bnAdd.Name = "bnAdd";
			this.bnAdd.Size = new System.Drawing.Size(72, 24);
			this.bnAdd.TabIndex = 15;
			this.bnAdd.Text = "Add";
			this.bnAdd.UseVisualStyleBackColor = false;
			this.bnAdd.Click += new System.EventHandler(this.bnAdd_Click);
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(446, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.TabIndex = 23;
			this.label1.Text = "Available configurations";
			// 
			// treeAllOut
			// 
			this.treeAllOut.HideSelection = false;
			this.treeAllOut.ImageIndex = 0;
			this.treeAllOut.ImageList = this.imageList1;
			this.treeAllOut.Location = new System.Drawing.Point(126, 204);
			this.treeAllOut.Name = "treeAllOut";
			this.treeAllOut.SelectedImageIndex = 0;
			this.treeAllOut.Size = new System.Drawing.Size(232, 148);
			this.treeAllOut.TabIndex = 24;
			this.treeAllOut.DoubleClick += new System.EventHandler(this.treeAllOut_DoubleClick);
			// 
			// bnDel
			// 
			this.bnDel.BackColor = System.Drawing.SystemColors.Control;
			this.bnDel.Enabled = false;
			this.bnDel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnDel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnDel.Location = new System.Drawing.Point(366, 112);
			this.bnDel.Name = "bnDel";
			this.bnDel.Size = new System.Drawing.Size(72, 24);
			this.bnDel.TabIndex = 25;
			this.bnDel.Text = "Delete";
			this.bnDel.UseVisualStyleBackColor = false;
			this.bnDel.Click += new System.EventHandler(this.button1_Click);
			// 
			// bnDel2
			// 
			this.bnDel2.BackColor = System.Drawing.SystemColors.Control;
			this.bnDel2.Enabled = false;
			this.bnDel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnDel2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnDel2.Location = new System.Drawing.Point(366, 296);
			this.bnDel2.Name = "bnDel2";
			this.bnDel2.Size = new System.Drawing.Size(72, 24);
			this.bnDel2.TabIndex = 27;
			this.bnDel2.Text = "Delete";
			this.bnDel2.UseVisualStyleBackColor = false;
			this.bnDel2.Click += new System.EventHandler(this.button2_Click);
			// 
			// bnAdd2
			// 
			this.bnAdd2.BackColor = System.Drawing.SystemColors.Control;
			this.bnAdd2.Enabled = false;
			this.bnAdd2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnAdd2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnAdd2.Location = new System.Drawing.Point(366, 256);
			this.bnAdd2.Name = "bnAdd2";
			this.bnAdd2.Size = new System.Drawing.Size(72, 24);
			this.bnAdd2.TabIndex = 26;
			this.bnAdd2.Text = "Add";
			this.bnAdd2.UseVisualStyleBackColor = false;
			this.bnAdd2.Click += new System.EventHandler(this.bnAdd2_Click);
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label3.Location = new System.Drawing.Point(126, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(232, 16);
			this.label3.TabIndex = 28;
			this.label3.Text = "Available input parameters";
			// 
			// label4
			// 
			this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label4.Location = new System.Drawing.Point(126, 188);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(232, 16);
			this.label4.TabIndex = 29;
			this.label4.Text = "Available output parameters";
			// 
			// panelDelModel
			// 
			this.panelDelModel.Controls.Add(this.bnDelModel);
			this.panelDelModel.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelDelModel.Location = new System.Drawing.Point(0, 0);
			this.panelDelModel.Name = "panelDelModel";
			this.panelDelModel.Size = new System.Drawing.Size(96, 32);
			this.panelDelModel.TabIndex = 35;
			// 
			// bnDelModel
			// 
			this.bnDelModel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bnDelModel.BackColor = System.Drawing.SystemColors.Control;
			this.bnDelModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnDelModel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnDelModel.Location = new System.Drawing.Point(8, 0);
			this.bnDelModel.Name = "bnDelModel";
			this.bnDelModel.Size = new System.Drawing.Size(88, 24);
			this.bnDelModel.TabIndex = 30;
			this.bnDelModel.Text = "Delete";
			this.bnDelModel.UseVisualStyleBackColor = false;
			this.bnDelModel.Click += new System.EventHandler(this.bnDelModel_Click);
			// 
			// panelGraph
			// 
			this.panelGraph.Controls.Add(this.bnGraph);
			this.panelGraph.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelGraph.Location = new System.Drawing.Point(0, 32);
			this.panelGraph.Name = "panelGraph";
			this.panelGraph.Size = new System.Drawing.Size(96, 32);
			this.panelGraph.TabIndex = 37;
			// 
			// bnGraph
			// 
			this.bnGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bnGraph.BackColor = System.Drawing.SystemColors.Control;
			this.bnGraph.Enabled = false;
			this.bnGraph.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnGraph.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnGraph.Location = new System.Drawing.Point(8, 0);
			this.bnGraph.Name = "bnGraph";
			this.bnGraph.Size = new System.Drawing.Size(88, 24);
			this.bnGraph.TabIndex = 18;
			this.bnGraph.Text = "Graph";
			this.bnGraph.UseVisualStyleBackColor = false;
			this.bnGraph.Click += new System.EventHandler(this.bnGraph_Click);
			// 
			// panelStart
			// 
			this.panelStart.Controls.Add(this.bnStart);
			this.panelStart.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelStart.Location = new System.Drawing.Point(0, 64);
			this.panelStart.Name = "panelStart";
			this.panelStart.Size = new System.Drawing.Size(96, 32);
			this.panelStart.TabIndex = 38;
			// 
			// bnStart
			// 
			this.bnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bnStart.BackColor = System.Drawing.SystemColors.Control;
			this.bnStart.Enabled = false;
			this.bnStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnStart.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnStart.Location = new System.Drawing.Point(8, 0);
			this.bnStart.Name = "bnStart";
			this.bnStart.Size = new System.Drawing.Size(88, 24);
			this.bnStart.TabIndex = 19;
			this.bnStart.Text = "Run";
			this.bnStart.UseVisualStyleBackColor = false;
			this.bnStart.Click += new System.EventHandler(this.bnStart_Click);
			// 
			// panelRunAll
			// 
			this.panelRunAll.Controls.Add(this.bnRunAll);
			this.panelRunAll.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelRunAll.Location = new System.Drawing.Point(0, 96);
			this.panelRunAll.Name = "panelRunAll";
			this.panelRunAll.Size = new System.Drawing.Size(96, 32);
			this.panelRunAll.TabIndex = 39;
			// 
			// bnRunAll
			// 
			this.bnRunAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bnRunAll.BackColor = System.Drawing.SystemColors.Control;
			this.bnRunAll.Enabled = false;
			this.bnRunAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bnRunAll.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnRunAll.Location = new System.Drawing.Point(8, 0);
			this.bnRunAll.Name = "bnRunAll";
			this.bnRunAll.Size = new System.Drawing.Size(88, 24);
			this.bnRunAll.TabIndex = 21;
			this.bnRunAll.Text = "Run all";
			this.bnRunAll.UseVisualStyleBackColor = false;
			this.bnRunAll.Click += new System.EventHandler(this.bnRunAll_Click);
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.panelRunAll);
			this.panelButtons.Controls.Add(this.panelStart);
			this.panelButtons.Controls.Add(this.panelGraph);
			this.panelButtons.Controls.Add(this.panelDelModel);
			this.panelButtons.Location = new System.Drawing.Point(16, 16);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(96, 192);
			this.panelButtons.TabIndex = 32;
			// 
			// c1ToolBar1
			// 
			this.c1ToolBar1.AccessibleName = "Tool Bar";
			this.c1ToolBar1.CommandHolder = this.c1CommandHolder1;
			this.c1ToolBar1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkAddConfiguration});
			this.c1ToolBar1.Location = new System.Drawing.Point(446, 32);
			this.c1ToolBar1.Name = "c1ToolBar1";
			this.c1ToolBar1.Size = new System.Drawing.Size(24, 24);
			this.c1ToolBar1.Text = "c1ToolBar1";
			this.c1ToolBar1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Silver;
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1CommandAddConfiguration);
			this.c1CommandHolder1.Owner = this;
			// 
			// c1CommandAddConfiguration
			// 
			this.c1CommandAddConfiguration.Icon = ((System.Drawing.Icon)(resources.GetObject("c1CommandAddConfiguration.Icon")));
			this.c1CommandAddConfiguration.Name = "c1CommandAddConfiguration";
			this.c1CommandAddConfiguration.ShortcutText = "";
			this.c1CommandAddConfiguration.Text = "Add configuration";
			this.c1CommandAddConfiguration.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandAddConfiguration_Click);
			// 
			// c1CommandLinkAddConfiguration
			// 
			this.c1CommandLinkAddConfiguration.Command = this.c1CommandAddConfiguration;
			// 
			// ControlPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.c1ToolBar1);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.bnDel2);
			this.Controls.Add(this.bnAdd2);
			this.Controls.Add(this.bnDel);
			this.Controls.Add(this.treeAllOut);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.treeSelClasses);
			this.Controls.Add(this.treeViewInputData);
			this.Controls.Add(this.bnAdd);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ControlPanel";
			this.Size = new System.Drawing.Size(688, 380);
			this.BackColorChanged += new System.EventHandler(this.ControlPanel_BackColorChanged);
			this.FontChanged += new System.EventHandler(this.ControlPanel_FontChanged);
			this.Resize += new System.EventHandler(this.ControlPanel_Resize);
			this.contextMenuStrip1.ResumeLayout(false);
			this.panelDelModel.ResumeLayout(false);
			this.panelGraph.ResumeLayout(false);
			this.panelStart.ResumeLayout(false);
			this.panelRunAll.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Remembers the report the user picked, so the next graph window opens with it.
		/// </summary>
		private void OnReportChanged(object sender, EventArgs e)
		{
			LastReport = GraphForm.RC.ReportName;
		}
        #region MovedToStructureHandler

		/// <summary>
		/// Enables the tree's context menu commands for the node just selected. On a step or inside
		/// one, all step commands are enabled. Elsewhere, New step is enabled only in step mode and
		/// Delete all steps only on the Steps node. Set value needs a non-root node with a Tag.
		/// </summary>
		private void CheckIfStep()
		{
			GetCurrentModel();
			OnSelectConfiguration(SelectedConfiguration);
			TreeNode node = treeSelClasses.SelectedNode;
			TreeNode parent = node != null ? node.Parent : null;
			if (node != null)
			{
				if (IsStep(node) || IsStep(parent))
				{
					newStepToolStripMenuItem.Enabled = true;
					copyStepToolStripMenuItem.Enabled = true;
					deleteStepToolStripMenuItem.Enabled = true;
					deleteAllStepsToolStripMenuItem.Enabled = true;
				}
				else
				{
					newStepToolStripMenuItem.Enabled = !SelectedConfiguration.AutoCombine;
					copyStepToolStripMenuItem.Enabled = false;
					deleteStepToolStripMenuItem.Enabled = false;
					if (IsSteps(node))
						deleteAllStepsToolStripMenuItem.Enabled = true;
					else
						deleteAllStepsToolStripMenuItem.Enabled = false;
				}
			}
			else
			{
				newStepToolStripMenuItem.Enabled = false;
				copyStepToolStripMenuItem.Enabled = false;
				deleteStepToolStripMenuItem.Enabled = false;
				deleteAllStepsToolStripMenuItem.Enabled = false;
			};
			if (node != null && node.Tag != null && node.Level != 0)
				setValueToolStripMenuItem.Enabled = true;
			else
				setValueToolStripMenuItem.Enabled = false;
		}
		/// <summary>
		/// Adds a step to the selected configuration. When no Steps node exists yet, the Steps node
		/// is attached and Steps is created. After confirmation, inputs lying loose under the Input
		/// group are copied two levels deep into the first step and removed. Their items move from
		/// the front of ParamList into the new step's list, which relies on node order matching
		/// list order. Existing step nodes are renumbered first so the new one gets the next
		/// number.
		/// </summary>
		private void newStepToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int j = 0;
			int m = 0;
			if (SelectedConfiguration == null) return;
			TreeNode tn1 = GetCurrentNode(NodeType.InputSteps);
			if (tn1 == null)
			{
				TreeNode tnInput = GetCurrentNode(NodeType.Input);
				for (int i = 0; i < tnInput.Nodes.Count; i++)
				{
					if (!IsSteps(tnInput.Nodes[i])) m++;
				};
				if (m > 0 &&
					MessageBox.Show("There are already some parameters that are not connected to any step! If you continue they will be moved to the first step. Do you want to continue?",
					"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return;
			};
			if (tn1 != null)
			{
				for (int i = 0; i < tn1.Nodes.Count; i++)
				{
					if (IsStep(tn1.Nodes[i]))
					{
						j++;
						tn1.Nodes[i].Text = "Step " + j.ToString();
					}
				}
			};
			if (tn1 == null)
			{
				PrintNode(SelectedConfiguration, SelectedConfiguration.instepNode, NodeType.InputSteps, false);
				SelectedConfiguration.resultNode.Text = "Results {1}";
				SelectedConfiguration.inNode.Nodes.Add(SelectedConfiguration.instepNode);
				SelectedConfiguration.Steps = new List<InDataList>();
			}
			else
			{
				PrintNode(SelectedConfiguration, SelectedConfiguration.instepNode, NodeType.InputSteps, false);
				SelectedConfiguration.resultNode.Text = string.Format("Results {{{0}}}", (j + 1));
			};
			TreeNode tn = PrintNode(SelectedConfiguration, null, NodeType.InputStep, true);
			InDataList param = new InDataList();
			if (m > 0)
			{
				TreeNode tn2 = GetCurrentNode(NodeType.Input);
				for (int i = 0; i < tn2.Nodes.Count; i++)
				{
					if (!IsSteps(tn2.Nodes[i]))
					{
						TreeNode tn3 = new TreeNode(tn2.Nodes[i].Text, tn2.Nodes[i].ImageIndex, tn2.Nodes[i].SelectedImageIndex);
						tn3.Tag = tn2.Nodes[i].Tag;
						for (int j1 = 0; j1 < tn2.Nodes[i].Nodes.Count; j1++)
						{
							TreeNode tn4 = new TreeNode(tn2.Nodes[i].Nodes[j1].Text, tn2.Nodes[i].Nodes[j1].ImageIndex, tn2.Nodes[i].Nodes[j1].SelectedImageIndex);
							tn4.Tag = tn2.Nodes[i].Nodes[j1].Tag;
							tn3.Nodes.Add(tn4);
						};
						SelectedConfiguration.instepNode.Nodes[0].Nodes.Add(tn3);
						// The decrement keeps the loop on the node that slides into the removed
						// one's place.
						tn2.Nodes[i--].Remove();
						param.Add(SelectedConfiguration.ParamList[0]);
						SelectedConfiguration.ParamList.RemoveAt(0);
					}
				}
			};
			SelectedConfiguration.Steps.Add(param);
			SelectedConfiguration.resultNode.Expand();
			treeSelClasses.SelectedNode = tn;
			bnStart.Enabled = true;
		}
		/// <summary>
		/// Duplicates the selected step or the step containing the selected node. The index comes
		/// from the label, so "Step 3" gives 2. The node is copied two levels deep with its Tags,
		/// and a new InDataList receives field-by-field copies of the step's items, whose lists are
		/// copied element by element.
		/// </summary>
		private void copyStepToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int j = 0;
			TreeNode actNode=null;
			TreeNode node2=null;
			TreeNode node1 = treeSelClasses.SelectedNode;
			TreeNode node3 = node1 != null ? node1.Parent : null;
			if (node1 != null && node3 != null)
			{
				if (IsStep(node1))
					actNode = node1;
				if (IsStep(node3))
					actNode = node3;
				node2 = actNode.Parent;
				string s = actNode.Text.Remove(0, 5);
				int i = Convert.ToInt32(s) - 1;
				{
					for (int i1 = 0; i1 < node2.Nodes.Count; i1++)
					{
						if (IsStep(node2.Nodes[i1]))
						{
							j++;
							node2.Nodes[i1].Text = "Step " + j.ToString();
						}
					}
					TreeNode tn = new TreeNode(string.Format("Step {0}", j + 1), 6, 6);
					for (int i1 = 0; i1 < actNode.Nodes.Count; i1++)
					{
						TreeNode tn2 = new TreeNode(actNode.Nodes[i1].Text, actNode.Nodes[i1].ImageIndex, actNode.Nodes[i1].SelectedImageIndex);
						tn2.Tag = actNode.Nodes[i1].Tag;
						for (int j1 = 0; j1 < actNode.Nodes[i1].Nodes.Count; j1++)
						{
							TreeNode tn3 = new TreeNode(actNode.Nodes[i1].Nodes[j1].Text, actNode.Nodes[i1].Nodes[j1].ImageIndex, actNode.Nodes[i1].Nodes[j1].SelectedImageIndex);
							tn3.Tag = actNode.Nodes[i1].Nodes[j1].Tag;
							tn2.Nodes.Add(tn3);
						};
						tn.Nodes.Add(tn2);
					};
					node2.Nodes.Add(tn);
					SelectedConfiguration.resultNode.Text = string.Format("Results {{{0}}}", j + 1);
					InDataList param = new InDataList();
					for (int i1=0;i1<SelectedConfiguration.Steps[i].Count;i1++)
					{
						InDataItem tmpParam = SelectedConfiguration.Steps[i][i1];
						InDataItem item = new InDataItem();
						item.UseMin = tmpParam.UseMin;
						item.UseMax = tmpParam.UseMax;
						item.Type = tmpParam.Type;
						item.name = tmpParam.name;
						item.MinLimit = tmpParam.MinLimit;
						item.MaxLimit = tmpParam.MaxLimit;
						item.InfoType = tmpParam.InfoType;
						item.ID = tmpParam.ID;
						item.BasicItem = tmpParam.BasicItem;
						if (tmpParam.coord != null)
						{
							for (int j1 = 0; j1 < tmpParam.coord.Count; j1++)
							{
								item.coord.Add(tmpParam.coord[j1]);
							}
						};
						if (tmpParam.list != null)
						{
							for (int j1 = 0; j1 < tmpParam.list.Count; j1++)
							{
								item.list.Add(tmpParam.list[j1]);
							}
						};
						if (tmpParam.steps != null)
						{
							for (int j1 = 0; j1 < tmpParam.steps.Count; j1++)
							{
								item.steps.Add(tmpParam.steps[j1]);
							}
						};
						param.Add(item);
					};
					SelectedConfiguration.Steps.Add(param);
				}
			}
		}
		/// <summary>
		/// Removes the step whose label number gives the index, along with the first output's
		/// result at the same index. It then renumbers the remaining step nodes, refreshes the
		/// Steps and Results labels, and disables Run once no steps remain.
		/// </summary>
		private void deleteStepToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int j = 0;
			TreeNode actNode = null;
			TreeNode node2 = null;
			TreeNode node1 = treeSelClasses.SelectedNode;
			TreeNode node3 = node1 != null ? node1.Parent : null;
			if (node1 != null && node3 != null)
			{
				if (IsStep(node1))
					actNode = node1;
				if (IsStep(node3))
					actNode = node3;
				node2 = actNode.Parent;
				string s = actNode.Text.Remove(0, 5);
				int i = Convert.ToInt32(s) - 1;
				if (i >= 0)
				{
					SelectedConfiguration.Steps.RemoveAt(i);
					if (SelectedConfiguration.ResultList.Count > 0)
						SelectedConfiguration.ResultList[0].steps.RemoveAt(i);
				};
				actNode.Remove();
				for (int i1 = 0; i1 < node2.Nodes.Count; i1++)
				{
					if (IsStep(node2.Nodes[i1]))
					{
						j++;
						node2.Nodes[i1].Text = "Step " + j.ToString();
					}
				}
				PrintNode(SelectedConfiguration, SelectedConfiguration.instepNode, NodeType.InputSteps, false);
				SelectedConfiguration.resultNode.Text = string.Format("Results {{{0}}}", j);
			};
			if (SelectedConfiguration.Steps != null && SelectedConfiguration.Steps.Count == 0)
				bnStart.Enabled = false;
		}

		/// <summary>
		/// Removes the first step node and the first list entry together on each pass, keeping
		/// nodes and Steps paired until both are empty, then resets both labels to zero.
		/// </summary>
		private void deleteAllStepsToolStripMenuItem_Click(object sender, EventArgs e)
		{
            if (MessageBox.Show("Do you really want to delete all steps?", "Warning",
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
            {
            	TreeNode selected = GetCurrentNode(NodeType.InputSteps);
				if (selected != null)
				{
					int n = selected.Nodes.Count;
					for (int i=0; i< n; i++)
					{
						selected.Nodes[0].Remove();
						if (SelectedConfiguration != null)
						{
							SelectedConfiguration.Steps[0].Clear();
							SelectedConfiguration.Steps.RemoveAt(0);
						}
					};
					SelectedConfiguration.instepNode.Text = "Steps {0}";
					SelectedConfiguration.resultNode.Text = "Results {0}";
				}
            }
		}

		private void setValueToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bnSet_Click(sender, e);
		}

		/// <summary>
		/// The tree is owner-drawn only so this hook runs: every non-root node loses its checkbox,
		/// leaving checkboxes on configuration roots, whose Checked state RunAll reads.
		/// </summary>
		private void tree_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			if (e.Node.Level > 0) HideCheckBox(e.Node);
			e.DrawDefault = true;
		}
		/// <summary>
		/// State image index 0 means no checkbox. The struct is copied into unmanaged memory
		/// because the message takes a pointer, and the memory is freed afterwards because
		/// SendMessage returns only after the tree has handled it.
		/// </summary>
		private void HideCheckBox(TreeNode node)
		{
			TVITEM tvi = new TVITEM();
			tvi.hItem = node.Handle;
			tvi.mask = TVIF_STATE;
			tvi.stateMask = TVIS_STATEIMAGEMASK;
			tvi.state = 0;
			IntPtr pTvi = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(tvi));
			System.Runtime.InteropServices.Marshal.StructureToPtr(tvi, pTvi, false);
			SendMessage(treeSelClasses.Handle, TVM_SETITEM, IntPtr.Zero, pTvi);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(pTvi);

		}
		private void treeSelClasses_AfterSelect(object sender, TreeViewEventArgs e)
		{
			bnAdd2.Enabled = bnDel.Enabled = bnDel2.Enabled = bnAdd.Enabled = true;
			CheckIfStep();
		}

		/// <summary>
		/// Selects the node under the mouse, so a right click acts on that node. Run is then
		/// enabled in auto-combine mode when the first input has a steps list, and in step mode
		/// when at least one step exists.
		/// </summary>
		private void treeSelClasses_MouseDown(object sender, MouseEventArgs e)
		{
			treeSelClasses.SelectedNode = treeSelClasses.GetNodeAt(e.X, e.Y);
			CheckIfStep();

			bnStart.Enabled = false;
			if (SelectedConfiguration != null)
			{
				if (SelectedConfiguration.AutoCombine)
				{
					if (SelectedConfiguration.ParamList != null &&
						SelectedConfiguration.ParamList.Count > 0 &&
						SelectedConfiguration.ParamList[0].steps != null)
							bnStart.Enabled = true;
				}
				else
				{
					if (SelectedConfiguration.Steps != null &&
						SelectedConfiguration.Steps.Count > 0) bnStart.Enabled = true;
				}
			}
		}
		#endregion
		private void bnGraph_Click(object sender, EventArgs e)
		{
			if (ThreadIsRunning) return;
			ShowGraph();
		}
		#region DelegatesForInvoking
		delegate void ThreadCallback();
		public delegate void ThreadDelegate();
		#endregion

	}
}
