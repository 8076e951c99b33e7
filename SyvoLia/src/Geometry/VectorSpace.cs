using System;
using System.Collections;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{	
	/// <summary>
	/// Space for enclosed objects visualization.
	/// </summary>
	[Serializable]
	public class VectorSpace : ISerializable
	{
		#region Variables
		public static double[] origin = {0,0,0}, x_axis = {1,0,0},
			y_axis = {0,1,0}, z_axis={0,0,1};
		public const int X = 0, Y = 1, Z = 2;
		public static double[] XAxis { get { return x_axis; } }
		public static double[] ZAxis { get { return z_axis; } }
		public const int TILT_ANGLE = 0, ROT_ANGLE= 1, SCALE = 2,
			DISPLACEMENT = 3;
		protected double[] lcs;	// {tilt_angle, rot_angle, scale, displace}
		protected Vertex position;
		public string description;
		protected int type;
		public int positionID;
		private static VectorTransforms transforms = new VectorTransforms();
		#endregion

		#region Constructors
		/// <summary>
		/// The constructor initialises the LCS to give a 
		/// 0 degree tilt and rotation.
		/// </summary>
		public VectorSpace()
		{
			lcs = new double[VectorSpace.DISPLACEMENT+1];
			// Sets the SCALE slot to 1 so that a new space is not collapsed; angles and
			// displacement start at 0.
			lcs[2] = 1;
		}

		protected VectorSpace(SerializationInfo info, StreamingContext context)
		{
			int ver = info.GetInt32("vsVersion");
			switch(ver) 
			{
				case 1:
					lcs = (double[])info.GetValue("lcs", typeof(double[]));
					positionID = info.GetInt32("positionID");
					// A value of -2 means the vertex was stored inline; IDs of 0 and up are
					// resolved later by SetReferences.
					if(positionID == -2)
						position = (Vertex)info.GetValue(
							"vsPosition", typeof(Vertex));
					description = info.GetString("vsDesc");
					type = info.GetInt32("vsType");
					break;
				default:
					throw new Exception("Not supported version for VectorSpace class!");
			}
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			info.AddValue("vsVersion", 1);
			info.AddValue("lcs", lcs);

			// Serialize position only if the ID is 
			// set (-1 indicates that it is default uninitialised). 
			// Position is serialized separately when it is not a section:
				if(position == null) info.AddValue("positionID", -1);
				else if(position.section == null) {
					// A vertex with no section has no shared ID to look up, so it is stored whole.
					info.AddValue("positionID", -2);
					info.AddValue("vsPosition", position);
				}
				else info.AddValue("positionID", position.Number);
			info.AddValue("vsDesc", description);
			info.AddValue("vsType", type);
		}

		/// <summary>
		/// Must run after the whole list has been loaded; if no vertex has a matching ID, position
		/// stays null.
		/// </summary>
		public void SetReferences(ArrayList list) 
		{
			// Restore dependency:
			if(positionID >= 0) {
				Vertex old_pos = null;
				for(int k=0; k<list.Count; k++) 
					if(list[k] is Vertex) {
						old_pos = (Vertex)list[k];
						if(old_pos.Number == positionID) {
							position = old_pos;
							break;
						}
					}
			}
		}
		#endregion

		#region Queries
		public Vertex GetPosition() {
			return position;
		}
		public void SetPosition(Vertex base_pos) {
			position = base_pos;	
		}
		//* {distance} on the lcs.
		public void SetPosition(double distance) {
			lcs[DISPLACEMENT] = distance;
		}
		//* get the transformation on the lcs.
		public double[] GetTransform() {
			return lcs;
		}
		/// <summary>
		/// Keeps the caller's array without copying, so later changes through either reference are
		/// shared.
		/// </summary>
		public void SetTransform(double[] transform) {
			lcs = transform;
		}
		//* set the {zoom} on the lcs.
		public void SetScale(double zoom) {
			lcs[SCALE] = zoom;
		}
		#endregion

		#region Linear algebra
		/// Returns the linear algebra object used.
		public static VectorTransforms LinearAlgebra() {
			return transforms;
		}
		#endregion
	}
}
