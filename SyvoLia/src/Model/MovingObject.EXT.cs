namespace SyvoLia.Baseclasses
{
	public partial class MovingObject
	{
		/// <summary>
		/// Whether vehicles are drawn with their front towards the face they work at.
		/// </summary>
		public static bool DrawVehicleFrontToFace;

		/// <summary>
		/// The index in VisualisationModels of the model shown.
		/// </summary>
		public int CurrentModel;

		/// <summary>
		/// How far loading has gone, as the simulation reports it.
		/// </summary>
		public double Progress;
	}
}
