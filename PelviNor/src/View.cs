using System;
using System.Runtime.Serialization;

namespace PelviNor
{
	/// <summary>
        /// Defines class that will hold information about the currently selected projection
        /// whether is it perspective or not, their translation and zoom matrics.
	/// </summary>
	[Serializable]
	public class View: ISerializable
	{
		private ProjectionEnum projection;
		private double[] proj_matrix;
		private double[] rot_matrix;
		private double zoom_value;
		private bool perspective;
		/// <summary>
		/// Constructor for creating this view with the projection used,
		/// both matric of rotation and translation and zoom value.
		/// </summary>
		/// <param name="projection">Projection used.</param>
		/// <param name="proj_matrix">Translation matrix of the projection.</param>
		/// <param name="rot_matrix">Rotation matrix of the projection.</param>
		/// <param name="zoom">Value of the zoom in the view.</param>
		/// <param name="perspective">True if we have the 3D perspective.</param>
		public View(ProjectionEnum projection, double[] proj_matrix, double[] rot_matrix, double zoom, bool perspective) {
			this.projection = projection;
			// The arrays are kept by reference, and the getters return those same arrays, so a
			// caller's changes alter this view.
			this.proj_matrix = proj_matrix;
			this.rot_matrix = rot_matrix;
			this.zoom_value = zoom;
			this.perspective = perspective;
		}
		/// <summary>
		/// Deserializes this view.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected View(SerializationInfo info, StreamingContext context) {
			// Streams without "vwVersion" make GetInt32 throw. The catch then leaves version 0,
			// which reads the older keys without the "vw" prefix.
			int version = 0;
			try {
				version = info.GetInt32("vwVersion");
			} catch {
			}
			switch(version) {
				case 0 :
					// Note: command for compatibility with previous versions
					this.projection = (ProjectionEnum)info.GetInt32("projection");
					this.proj_matrix = (double[])info.GetValue("proj_matrix",typeof(double[]));
					this.rot_matrix = (double[])info.GetValue("rot_matrix", typeof(double[]));
					this.zoom_value = info.GetDouble("zoom_value");
					this.perspective = info.GetBoolean("perspective");
					break;
				case 1 :
					// The projection is stored as the enum value and read back through GetInt32,
					// which converts it.
					this.projection = (ProjectionEnum)info.GetInt32("vwProjection");
					this.proj_matrix = (double[])info.GetValue("vwprojMatrix",typeof(double[]));
					this.rot_matrix = (double[])info.GetValue("vwRotMatrix", typeof(double[]));
					this.zoom_value = info.GetDouble("vwZoomValue");
					this.perspective = info.GetBoolean("vwPerspective");
					break;
				default :
					throw new Exception("Not supported version for view class!");
			}
		}

		/// <summary>
		/// Fills a SerializationInfo class so that the serializable object will be able to copy itself.
		/// </summary>
		/// <param name="info">Class that holds all the data needed to serialize or deserialize an object.</param>
		/// <param name="context">Describes the source and destination of the serialized stream and provides
		/// an additional caller-defined context.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Saving always writes the version 1 keys, so a stream read as version 0 is written
			// back in the newer form.
			info.AddValue("vwVersion", 1); // version
			info.AddValue("vwProjection", projection);
			info.AddValue("vwprojMatrix", proj_matrix);
			info.AddValue("vwRotMatrix", rot_matrix);
			info.AddValue("vwZoomValue", zoom_value);
			info.AddValue("vwPerspective", perspective);
		}
		/// <summary>
        /// Gets the type of projection used.
        /// </summary>
        /// <returns></returns>
		public ProjectionEnum GetProjection() {
			return projection;
		}
		/// <summary>
        /// Gets the matrix of projection translation.
        /// </summary>
        /// <returns></returns>
		public double[] GetMatrix() {
			return proj_matrix;
		}
		/// <summary>
        /// Gets the matrix of projection rotation.
        /// </summary>
        /// <returns></returns>
		public double[] GetRotation() {
			return rot_matrix;
		}
		/// <summary>
        /// Gets the value of the projection zoom.
        /// </summary>
        /// <returns></returns>
		public double GetZoom() {
			return zoom_value;
		}
		/// <summary>
        /// Gets the statement if the projection has 3D perspective.
        /// </summary>
        /// <returns></returns>
		public bool GetPerspective() {
			return perspective;
		}
	}
}
