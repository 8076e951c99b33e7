namespace PelviNor
{
	/// <summary>
	/// A named layer of the drawing as the layer tool lists it.
	/// </summary>
	public class DrawingLayer
	{
		public string Name;

		public DrawingLayer(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
