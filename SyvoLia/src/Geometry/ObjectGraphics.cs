using System;
using System.Runtime.Serialization;
using Framework.Serialization;
using OpenGL;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Class ObjectGraphics is used to display single and moving objects in the view port of the application.
	/// This class uses a field graphics to refer to a graphics object that will be displayed with
	/// this Object Graphics class.
	/// </summary>
	[Serializable]
	public partial class ObjectGraphics: Graphics, ISerializable, IOwnedDataSerializable {
		// Contains Graphics that will be displayed in this object graphics
		private Graphics graphics;

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected ObjectGraphics() {
			// no init
		}
		/// <summary>
        /// Creates a new instance of the ObjectGraphics class.
        /// </summary>
        /// <param name="graphics">Graphics object to display with this Object Graphics instance.</param>
		public ObjectGraphics(Graphics graphics) {
			this.graphics = graphics;
		}
		/// <summary>
        /// Deserializes a specified ObjectGraphics object.
        /// </summary>
        /// <param name="info">Class that holds all the data needed to serialize or deserialize an object.</param>
        /// <param name="context">Contains the source and destination of the serialized stream; provides an 
		/// additional caller defined context.</param>
		protected ObjectGraphics(SerializationInfo info, StreamingContext context): base(info, context) {
			// Only version 1 is accepted, and any other number throws. The keys "objgVersion" and
			// "graphics" must match the ones GetObjectData writes.
			int version = info.GetInt32("objgVersion");
			switch(version) {
				case 1 : // version
					graphics = (Graphics)info.GetValue("graphics", typeof(Graphics));
					break;
				default :
					throw new Exception("Not supported version for ObjectGraphics class!");
			}
		}

		/// <summary>
		/// Fills a SerializationInfo class so that the serializable object will be able to copy itself.
		/// </summary>
		/// <param name="info">Class that holds all the data needed to serialize or deserialize an object.</param>
		/// <param name="context">Describes the source and destination of the serialized stream and provides
		/// an additional caller-defined context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		    base.GetObjectData(info, context);
			info.AddValue("objgVersion", 1); // version
			info.AddValue("graphics", graphics);
		}
		/// <summary>
		/// Method to display a specified element in the form of graphics.
		/// First checks if the element is visible, than checks if the element is a moving object.
		/// Then checks if the moving object has vertices and can be displayed.
		/// </summary>
		/// <param name="element">Element (graph) to display.</param>
		public override void Display(SceneElement element) {
            if(element.Visible) {
				// Every element passed here must be a MovingObject. Any other SceneElement type
				// makes this cast throw.
				MovingObject m = (MovingObject)element;
			    // An object that is not positioned, or whose position is disabled, is skipped
			    // before the matrix stack is touched.
			    if(m.IsPositioned() && m.GetSpace().GetPosition().IsEnabled()) {
				    // The push here and the pop below wrap the local transform, so the caller's
				    // model-view matrix comes back unchanged. Both calls must stay inside this
				    // branch.
				    GL.glPushMatrix();
				    ApplyLocalCoordinates(m.GetSpace());	// Translate and rotate
					if(m.GetFaces() == null || m.GetFaces().Count == 0)	// Checks if has something to show
						graphics.Display(m);
					else {
						Solid face = new Solid();
						// When the object has faces, graphics must be a SectionGraphics, or this
						// cast throws.
						ColouredGraphics cg = ((SectionGraphics)graphics).GetGraphics();
						float[] col = cg.GetColour();
						// The faces are drawn in the base colour and the lines in a colour
						// lightened by 0.1, so the outline stands out against the faces.
						float[] light_col = cg.LightenBy(col, 0.1f);
						face.SetColour(col);
						face.Init();
						face.Display(new System.Collections.ArrayList(m.GetFaces()));
						// cg is shared with the graphics that draws the lines, so its colour is
						// switched only for that call. It is set back to col afterwards so later
						// draws see the base colour.
						cg.SetColour(light_col);
						graphics.Display(m);
						cg.SetColour(col);
					}
				    GL.glPopMatrix();
				}
			}
		}
		/// <summary>
        /// Applies given local coordinates.
        /// </summary>
        /// <param name="space">VectorSpace object which holds information about position and orientation for MovingObject.</param>
		protected void ApplyLocalCoordinates(VectorSpace space) {
			// trns[0] is the rotation about Y (applied negated), trns[1] the rotation about Z,
			// trns[2] a uniform scale and trns[3] a shift along X.
			double[] trns = space.GetTransform();
			double[] p = space.GetPosition().coord;

			// OpenGL applies the last of these calls to a vertex first. A vertex is therefore
			// scaled, shifted along X, rotated about Y, then about Z, and finally moved to the
			// position p.
			GL.glTranslated(p[0], p[1], p[2]);	// Extra translation
			GL.glRotated(trns[1], 0, 0, 1);	// Vector direction
			GL.glRotated(-trns[0],0, 1, 0);
			GL.glTranslated(trns[3], 0, 0);	// Translate back
			GL.glScaled(trns[2], trns[2], trns[2]);	// Scale
		}
		/// <summary>
        /// Sets the colour of this object graphics.
        /// </summary>
        /// <param name="colour"></param>
		public virtual void SetColour(float[] colour) {
			// Only SectionGraphics carries a colour, so for any other graphics type this call does
			// nothing. The colour is set on both the section and its inner ColouredGraphics so the
			// two stay equal.
			if(graphics is SectionGraphics) {
				((SectionGraphics)graphics).SetColour(colour);

                ColouredGraphics cg = ((SectionGraphics)graphics).GetGraphics();
				cg.SetColour(colour);
			}
			
		}
		/// <summary>
        /// Obtains the colour of this ObjectGraphics.
        /// </summary>
        /// <returns></returns>
		public virtual float[] GetColour() {
			// Returns null when the wrapped graphics is not a SectionGraphics.
			if(graphics is SectionGraphics) {
				return ((SectionGraphics)graphics).GetColour();
			}
			return null;
		}
		/// <summary>
        /// Gets the graphics of this ObjectGraphics.
        /// </summary>
        /// <returns>Graphics used in this instance.</returns>
		public virtual Graphics GetGraphics() {
			return graphics;
		}
		/// <summary>
        /// Gets an instance of this ObjectGraphics.
        /// </summary>
        /// <returns>Instance of this ObjectGraphics.</returns>
		public override Graphics InstanceOf() {
            ObjectGraphics copy = (ObjectGraphics)base.InstanceOf();
			// The copy gets the result of graphics.InstanceOf() rather than this instance's
			// graphics field.
			copy.graphics = graphics.InstanceOf();
			return copy;
		}
		/// <summary>
        /// Invalidates this Object graphics by calling an Invalidate() function on an a stored graphics.
        /// </summary>
		public override void Invalidate() {
			graphics.Invalidate();
		}
		/// <summary>
		/// Serializes this ObjectGraphics to a stream of bytes.
		/// </summary>
		/// <param name="writer">The BinaryWriter to write to.</param>
		/// <param name="context">Describes the source and destination of the serialized stream and provides
		/// an additional caller-defined context.</param>
		public override void SerializeOwnedData(SerializationWriter writer, object context) {
			base.SerializeOwnedData(writer,context);
   
			// The version is written after the base data. DeserializeOwnedData must read the same
			// fields in the same order.
			writer.WriteOptimized((short) 1);  // Version
			writer.WriteObject(this.graphics);
		}
		/// <summary>
		/// Deserializes this ObjectGraphics from a stream of bytes.
		/// </summary>
		/// <param name="reader">The BinaryReader to write to.</param>
		/// <param name="context">Describes the source and destination of the serialized stream and provides
		/// an additional caller-defined context.</param>
		public override void DeserializeOwnedData(SerializationReader reader, object context) {
			base.DeserializeOwnedData(reader,context);
   
			// The version is read so the reader stays in step with what was written. Its value is
			// not checked.
			reader.ReadOptimizedInt16();
			this.graphics = (Graphics)reader.ReadObject(); 
		}
	}
}
