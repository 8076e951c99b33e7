namespace SimStat
{
	/// <summary>
	/// One study configuration of the panel: its inputs, outputs, results and tree nodes.
	/// </summary>
	public class SimStatConfiguration : ModelClass
	{
	}

	/// <summary>
	/// The configurations of the panel, with the selected one.
	/// </summary>
	public class SimStatConfigurationList : ModelListClass
	{
		public new SimStatConfiguration this[int index]
		{
			get { return (SimStatConfiguration)Models[index]; }
		}

		public new SimStatConfiguration SelectedItem
		{
			get { return (SimStatConfiguration)base.SelectedItem; }
		}
	}
}
