/*
 * Carries a dragged activity together with the name of the list it was dragged from.
 */
using SimDataStorage;

namespace MineSimulator
{
	public class DragdropInfo
	{
		public ActivityInfoForuGUI ActInfo;
		public string FromListName="";
		public DragdropInfo(ActivityInfoForuGUI ai, string fromListName)
		{
			ActInfo = ai;
			FromListName = fromListName;
		}
	}
}
