namespace SyvoLia.Baseclasses
{
	public partial class MovingObject
	{
		/// <summary>
		/// Brings the 3D model in line with itself: the shown model within the models, the greatest x from the graph.
		/// </summary>
		public void Verify3DModel()
		{
			if (VisualisationModels == null || CurrentModel >= VisualisationModels.Count)
				CurrentModel = 0;
			GreatestXCoordinate = LengthProtrusion;
		}
	}
}
