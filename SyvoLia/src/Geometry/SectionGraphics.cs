using System;
using System.Collections;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class is responsible for visualizing a given section.
	/// It is not the visualization itself but an object holding the
	/// routines on how to draw and visualize.
	/// </summary>
	[Serializable]
	public class SectionGraphics : Graphics, ISerializable,
		IOwnedDataSerializable
	{
		#region Variables
		/// <summary>
		/// The object to draw.
		/// </summary>
		private DisplayGraphics drawing_object;

		/// <summary>
		/// The colour
		/// </summary>
		private float[] colour { 
			get { return colour2; }
			set 
			{
				colour2 = value;
			}
		}
		public bool random_colour;
		private float[] colour2;
		#endregion

		#region Constructors
		protected SectionGraphics() {}

		public SectionGraphics(DisplayGraphics graphics) 
		{
			SetGraphics(graphics);
		}
		public SectionGraphics(DisplayGraphics graphics, float[] colour) 
			: this(graphics) 
		{
			SetColour(colour);
		}
		/// <summary>
		/// With random colouring no fixed colour is kept, and getColour makes a new one on each
		/// call.
		/// </summary>
		public SectionGraphics(DisplayGraphics graphics, bool random_colour) 
			: this(graphics)
		{
			SetColour(random_colour);
		}

		/// <summary>
		/// Reads the base data first because the base constructor runs before this body.
		/// </summary>
		protected SectionGraphics(SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{
			int ver = info.GetInt32("secgrVersion");
			switch(ver) 
			{
				case 1:
					drawing_object = 
						(DisplayGraphics)info.GetValue(
							"secgrDrawObject", typeof(DisplayGraphics));
					// Only an exact Extrusion is converted; subclasses of it are kept as they are.
					if(drawing_object.GetType() == typeof(Extrusion)) 
						drawing_object = new HorisontalExtrusion(
							(Extrusion)drawing_object);
					colour = (float[])info.GetValue(
						"secgrColour", typeof(float[]));
					random_colour = 
						(bool)info.GetValue("secgrRandomised", typeof(bool));
					break;
				default:
					throw new Exception("Not supported version for " +
						"section graphics class!");
			}
		}

		/// <summary>
		/// ISerializable only stores the drawing object, colour and flag; the owned-data path below
		/// writes the same fields plus a layout tag.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, 
			StreamingContext context) 
		{
			base.GetObjectData (info, context);
			info.AddValue("secgrVersion", 1);
			info.AddValue("secgrDrawObject", drawing_object);
			info.AddValue("secgrColour", colour);
			info.AddValue("secgrRandomised", random_colour);
		}
		#endregion

		#region Getters and setters
		public DrawingGraphics CreateGraphics(bool solid_faces) {
			DrawingGraphics graphics = null;
			if(solid_faces) graphics = new FaceX();
			else graphics = new LineX();

			// Under random colouring every new graphics object gets its own colour.
			graphics.SetColour(GetColour());
			graphics.Init();

			return graphics;
		}

		/// <summary>
		/// This method visualizes the block.
		/// </summary>
		public override void Display(SceneElement element) 
		{
			if(element.Visible) {
				drawing_object.Init();
				// A fixed colour overrides the one set by init; with random colouring, colour is
				// null and the object's own colour stays.
				if(colour != null) 
					((ColouredGraphics)drawing_object).Display(colour);
				ArrayList graph = new ArrayList(((Section)element).GetGraph());
				drawing_object.Display(graph);
			}
		}

		/// <summary>
		/// Get the colour of the section.
		/// </summary>
		/// <returns>The section's colour.</returns>
		public virtual float[] GetColour(){
			if(random_colour) {
				// A fresh time-seeded Random on each call means that calls made close together may
				// return the same colour.
				Random colour_generator = new Random();
				float[] colour = {
					 (float)colour_generator.NextDouble(),
					 (float)colour_generator.NextDouble(),
					 (float)colour_generator.NextDouble(),
					 1.0f
				};
				// The RGB sum is kept within 0.5..2.5 by moving one channel: a sum of 0.3 adds 0.2
				// to the brightest channel, and a sum of 2.7 takes 0.2 from the darkest.
				float colsum = colour[0] + colour[1] + colour[2];

				// All too dark:
				if(colsum < 0.5f) {
					int choice = 0;
					for(int i=1; i<3; i++)
						if(colour[i] > colour[choice]) choice = i;
					colour[choice] += (0.5f- colsum);

					// All too light:
				} else if (colsum > 2.5f) {
					int choice = 0;
					for(int i=1; i<3; i++)
						if(colour[i] < colour[choice]) choice = i;					
					colour[choice] -= (colsum - 2.5f);
				}
				
				return colour;
			}
			else return colour;
		}

		/// <summary>
		/// Clamps a random component to the range 0.1..0.9.
		/// </summary>
		private float getColourComponent(Random colour_generator) {
			double v = (float)colour_generator.NextDouble();
			if(v < 0.1 ) v = 0.1;
			if(v > 0.9) v = 0.9;
			return (float)v;
		}

		/// <summary>
		/// Get drawing object.
		/// </summary>
		/// <returns>Drawing object.</returns>
		public DisplayGraphics GetGraphics() {
			return drawing_object;
		}

		/// <summary>
		/// Sets the colour.
		/// </summary>
		/// <param name="colour">The display colour.</param> 
		public virtual void SetColour(float[] colour) {
			// A fixed colour switches random colouring off; the two settings rule each other out.
			this.colour = colour;
			random_colour = false;
		}

		/// <summary>
		/// Sets the colour.
		/// </summary>
		/// <param name="random_colour">Random colouring on/off.</param> 
		public virtual void SetColour(bool random_colour) {
			this.random_colour = random_colour;
			colour = null;
		}

		/// <summary>
		/// Sets the drawing object.
		/// </summary>
		/// <param name="graphics">The new drawing object.</param>
		public void SetGraphics(DisplayGraphics graphics) {
			drawing_object = graphics;
			Invalidate();
		}

		/// <summary>
		/// The clone is given a fixed colour, so a random scheme yields one set colour per
		/// instance.
		/// </summary>
		public override Graphics InstanceOf() {
			SectionGraphics section = 
				(SectionGraphics)base.InstanceOf();
			section.SetColour(GetColour());
			return section;
		}

		/// <summary>
		/// Invalidates the current grahics (force redraw in next display).
		/// </summary>
		public override void Invalidate() {
			base.Invalidate();
		}
		#endregion

		public override void SerializeOwnedData(SerializationWriter writer, 
			object context) 
		{
			base.SerializeOwnedData (writer, context);
			writer.WriteOptimized((short)1);
			writer.WriteObject(drawing_object);
			writer.Write(colour);
			writer.Write(random_colour);
		}

		public override void DeserializeOwnedData(SerializationReader reader, 
			object context) 
		{
			base.DeserializeOwnedData (reader, context);
			reader.ReadOptimizedInt16();
			drawing_object = (DisplayGraphics)reader.ReadObject();
			colour = reader.ReadSingleArray();
			random_colour = reader.ReadBoolean();
		}
	}
}
