namespace PelviNor
{
	/// <summary>
	/// The model-view scaling of a viewport: its zoom and the model point at the view centre, handed
	/// from one view to the others.
	/// </summary>
	public class ModelView
	{
		public double Zoom;
		public double[] Centre;

		public ModelView(double zoom, double[] centre)
		{
			Zoom = zoom;
			Centre = (double[])centre.Clone();
		}
	}
}
