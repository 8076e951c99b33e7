using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage {
	/// <summary>
	/// A graphic face profile made for the framework that has the option to hold a Guid as needed in the simulator.
	/// </summary>
    [Serializable]
    public class GraphicFaceProfile : FaceProfile, ISerializable, IComparable
	{
		/// <summary>
		/// new Guid() equals Guid.Empty. Both constructors overwrite it.
		/// </summary>
		private Guid guid = new Guid();

		public GraphicFaceProfile(Guid guid, int id) : base(id) {
			// Create a new guid, unused for inter3d ids.
			if (guid == Guid.Empty) 
				this.guid = Guid.NewGuid();
			else
				this.guid = guid;
		}

		#region Serializing methods
        /// <summary>
        /// constructor called by the binary serialization system when passivating a guid face profile
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
		protected GraphicFaceProfile(SerializationInfo info, StreamingContext context) : base(info, context) { 
			// Read without a fallback, so a stream missing "gfpVersion" throws here.
			int version = info.GetInt32("gfpVersion");
			guid = (Guid)info.GetValue("gfpGuid", typeof(Guid));
        }

        /// <summary>
        /// This method is used by the binary serialization system when passivating this class.
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("gfpVersion", 1);
			info.AddValue("gfpGuid", guid);
		}
		#endregion

        /// <summary>
        /// guid property, used to get the guid of a graphic face profile.
        /// </summary>
		public Guid GUID {
			get {return guid;}
		}

        /// <summary>
        /// compares the face profile to another boject
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>result</returns>
        public int CompareTo(object obj) {
			// Orders profiles by Name with string.CompareTo, which is culture-sensitive. An
			// argument that is not a GraphicFaceProfile throws on the cast.
			return Name.CompareTo(((GraphicFaceProfile)obj).Name);
		}

        /// <summary>
        /// SetId method used to set the id of the faceprofile
        /// </summary>
        /// <param name="id">the new id</param>
		public void SetID(int id) {
			// Only negative ids draw a new ID. Zero is kept as given, unlike OperatorCost, where
			// zero also draws one.
			if (id < 0)
				m_ID = CUniqueID.Instance.GetID();
			else {
				m_ID = id;
				CUniqueID.Instance.SetMinID(id);
			}
		}
		
	}
}
