using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	/// <summary>
	/// Tab page hosting the SimStat control panel (simulation series over varied inputs) for one model.
	/// </summary>
	public class SimStatForm : SubScreenBase
	{
		public delegate void SimStatStatusChangedDelegate(object sender, SimStat.ProgressArgs e);

		/// <summary>
		/// Raised when the panel reports a new status or progress of its runs.
		/// </summary>
		public event SimStatStatusChangedDelegate SimStatStatusChangedEvent;

		private SimStat.ControlPanel controlPanel;

		public SimStatForm(ModelDataHolder modelData)
			: base(FormTypeEnum.SimStat)
		{
			ModelData = modelData;
			mode = SubScreenModeEnum.TabPage;
			formName = "SimStat";

			controlPanel = new SimStat.ControlPanel();
			controlPanel.Dock = DockStyle.Fill;
			controlPanel.Mode = SimStat.ControlMode.Embedded;
			controlPanel.StatusChanged += new SimStat.ProgressChangedEventHandler(OnPanelProgress);
			controlPanel.ProgressChanged += new SimStat.ProgressChangedEventHandler(OnPanelProgress);
			Controls.Add(controlPanel);
			controlPanel.LoadData(modelData);
		}

		private void OnPanelProgress(object sender, SimStat.ProgressArgs e)
		{
			if (SimStatStatusChangedEvent != null)
			{
				SimStatStatusChangedEvent(this, e);
			}
		}
	}
}
