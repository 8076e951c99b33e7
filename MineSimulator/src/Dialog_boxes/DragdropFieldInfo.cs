namespace MineSimulator.Dialog_boxes
{
	/// <summary>
	/// What a log field drag carries: the field and the list it was taken from.
	/// </summary>
	public class DragdropFieldInfo
	{
		public LogField LogInfo;
		public string FromListName = "";
		public DragdropFieldInfo(LogField lf, string fromListName)
		{
			LogInfo = lf;
			FromListName = fromListName;
		}
	}
}
