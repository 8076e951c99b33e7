/*
 * A ViewGraphics whose constructor sets ID to ViewFeatures.DISTANCE, then calls Define; Define and
 * Display have empty bodies.
 */
using SyvoLia.Baseclasses;

namespace PelviNor
{
	public class Distance : ViewGraphics
	{
		public Distance()
		{
			ID = ViewFeatures.DISTANCE;
			
			Define();
		}
		
		private void Define() {
		}
		
		public override void Display(ViewPanel view) {
		}
		
	}
}
