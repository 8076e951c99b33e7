using System;
using System.Runtime.Serialization;
using Framework.Serialization;
using OpenGL;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A Serializable class for storing a colour, light and
	/// blending properties.
	/// </summary>
	[Serializable]
	public abstract partial class ColouredGraphics : ISerializable, 
		IOwnedDataSerializableAndRecreatable
	{
		#region Variables
		/// <summary>
		/// The colour RGBA of the graphics primitives.
		/// </summary>
		private float[] colour;

		/// <summary>
		/// Whether or not OpenGL light should affect the drawing primitives.
		/// </summary>
		private bool lighting;

		/// <summary>
		/// Whether or not colour blending should be used when drawing
		/// the graphics primitives.
		/// </summary>
		private bool blending;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor. Creates a new ColouredGraphics object.
		/// </summary>
		protected ColouredGraphics() {}

		/// <summary>
		/// Restores from any of the four stored layouts; fields a layout lacks keep their defaults
		/// of null or false.
		/// </summary>
		protected ColouredGraphics(SerializationInfo info, StreamingContext context) 
		{
			int ver = info.GetInt32("clrgrVersion");
			switch(ver) {
				case 1:
					colour = (float[])info.GetValue("colors", typeof(float[]));
					break;
				case 2:
					colour = (float[])info.GetValue("colors", typeof(float[]));
					lighting = info.GetBoolean("lights");
					break;
				case 3:
					colour = (float[])info.GetValue("colors", typeof(float[]));
					lighting = info.GetBoolean("lights");
					blending = info.GetBoolean("clrgrBlending");
					break;
				case 4:
					// Version 4 holds all fields in one byte blob written by Serialize, so it is
					// read back in the same field order.
					byte[] data = (byte[])info.GetValue("cgrdata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize (reader, null);
					reader.Close();
					break;
				default:
					// An unknown version aborts the whole deserialization rather than leaving the
					// colour half-set.
					throw new Exception("Not supported version for Colouredgraphics class!");
			}
		}

		public virtual void GetObjectData(SerializationInfo info, 
			StreamingContext context) 
		{
			// Always writes the newest layout; a new field needs a new version number here and a
			// new case above.
			info.AddValue("clrgrVersion", 4);
			SerializationWriter writer = new SerializationWriter();
			Serialize (writer, null);
			info.AddValue("cgrdata", writer.ToArray());
			writer.Close();
		}
		#endregion

		/// <summary>
		/// Initialises OpenGL with properties relevant to this object.
		/// </summary>
		public virtual void Init() {
			// Lights:
			if(lighting) GL.glEnable(GL.GL_LIGHTING);
			else GL.glDisable(GL.GL_LIGHTING);

			// Blending
			if(blending) {
				// Depth testing is turned off while blending so that see-through faces drawn later
				// are not hidden by ones drawn earlier.
				GL.glEnable(GL.GL_BLEND);
				GL.glDisable(GL.GL_DEPTH_TEST);
			}
			else {
				GL.glDisable(GL.GL_BLEND);
				GL.glEnable(GL.GL_DEPTH_TEST);
			}				

			// Colour:
			if(colour != null) Display(colour);
		}

		/// <summary>
		/// This method sets OpenGL to use the specified colours for
		/// blending or regular drawing.
		/// </summary>
		/// <param name="colour">The colour.</param>
		public void Display(float[] colour) {
			// Blending forces alpha to 0.5 and ignores the stored alpha, so colour needs only
			// three entries here but four otherwise.
			if(blending) 
				GL.glColor4f(colour[0], colour[1], colour[2], 0.5f);
			else GL.glColor4fv(colour);				
		}

		/// <summary>
		/// Determines whether or not blending is enabled.
		/// </summary>
		/// <returns>True if blending is enabled, false otherwise.</returns>
		public bool Blend() {
			return blending;
		}

		/// <summary>
		/// Returns the colour of this object.
		/// </summary>
		/// <returns>The colour RGBA.</returns>
		public virtual float[] GetColour() {
			return colour;
		}

		/// <summary>
		/// Returns the colour of this object, which may be different from the
		/// GetColour() value if this object has a semi-transparent colour (i.e.
		/// alpha not equal to 1).
		/// </summary>
		/// <returns>The colour RGBA.</returns>
		public float[] GetCurrentColour() {
			// Reads back the colour OpenGL holds now, which after Display() with blending on has
			// alpha 0.5 rather than the stored one.
			float[] colour = new float[4];
			GL.glGetFloatv(GL.GL_CURRENT_COLOR, colour);
			return colour; 
		}

		/// <summary>
		/// Lightens the base_colour by the specified amount.
		/// </summary>
		/// <param name="base_colour">The base colour.</param>
		/// <param name="adjustment">The amount to lighten by.</param>
		/// <returns>The lightened colour.</returns>
		public float[] LightenBy(float[] base_colour, float adjustment) {
			// Only RGB is shifted and clamped to 0..1, e.g. (0.8, 0.2, 0.5) lightened by 0.3 gives
			// (1.0, 0.5, 0.8); alpha is copied unchanged, so base_colour needs four entries.
			int dims = 3;  // colour dimensions
			float[] newcolour = new float[dims + 1];
			for(int i=0; i<dims; i++) {
				float c = base_colour[i] + adjustment;
				if(c < 0) newcolour[i] = 0.0f;
				else if (c > 1) newcolour[i] = 1.0f;
				else newcolour[i] = c;
			}
			// copy alpha:
			newcolour[dims] = base_colour[dims];
			
			return newcolour;
		}

		/// <summary>
		/// Determines whether or not lights should affect this object.
		/// </summary>
		/// <returns>True if lights are used in drawing this object.</returns>
		public bool Lights() {
			return lighting;
		}

		/// <summary>
		/// Sets whether or not colour blending is used. 
		/// </summary>
		/// <param name="blending">True if blending is to be employed.</param>
		public virtual void SetBlend(bool blending) {
			this.blending = blending;
		}

		/// <summary>
		/// Sets the colour to use when drawing this object.
		/// </summary>
		/// <param name="colour">The RGBA colour.</param>
		public virtual void SetColour(float[] colour) {
			this.colour = colour;
		}

		/// <summary>
		/// Sets whether OpenGL light should affect this object.
		/// </summary>
		/// <param name="lighting">True if light should be used when drawing
		/// this object.</param>
		public virtual void SetLight(bool lighting) {
			this.lighting = lighting;
		}

		/// <summary>
		/// Owned-data path used when this object is nested inside another FastSerializer stream.
		/// </summary>
		public virtual void SerializeOwnedData(SerializationWriter writer, 
			object context) 
		{
			Serialize (writer, context);
		}

		public virtual void DeserializeOwnedData(SerializationReader reader, 
			object context) 
		{
			Deserialize (reader, context);
		}

		/// <summary>
		/// The leading short is a layout tag; Deserialize reads it and throws it away, so the order
		/// colour, lighting, blending must match exactly.
		/// </summary>
		private void Serialize(SerializationWriter writer, object context) {
			writer.WriteOptimized((short)1);
			writer.Write(colour);
			writer.Write(lighting);
			writer.Write(blending);
		}

		private void Deserialize(SerializationReader reader, object context) {
			// The layout tag is read only to keep the reader aligned; its value is not checked.
			reader.ReadOptimizedInt16();
			colour = reader.ReadSingleArray();
			lighting = reader.ReadBoolean();
			blending = reader.ReadBoolean();
		}

	}
}
