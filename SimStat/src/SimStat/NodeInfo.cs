namespace SimStat
{
	/// <summary>
	/// Tag of a configuration tree node: what the node shows and the item behind it.
	/// </summary>
	public class NodeInfo
	{
		public NodeType Type;
		public object Object;

		public NodeInfo(NodeType type, object obj)
		{
			Type = type;
			Object = obj;
		}
	}

	/// <summary>
	/// State shared with the timeout timer of a run: status 1 timed out, 2 finished.
	/// </summary>
	public class TimerState
	{
		public int counter;
		public int status;
		public System.Threading.Timer tmr;
	}
}
