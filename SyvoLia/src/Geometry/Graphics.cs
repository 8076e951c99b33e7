using System;
using System.Runtime.Serialization;
using System.Collections;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Base class for objects which can be visualized.
	/// </summary>
	[Serializable]
	public abstract class Graphics : ISerializable, IOwnedDataSerializableAndRecreatable
	{
		#region Variables
		/// <summary>
		/// Storage of the graphics objects created while drawing.
		/// </summary>
		protected ArrayList drawing_cache;
		#endregion

		#region Constructors
		protected Graphics() {}

		/// <summary>
		/// Version 1 stored no data for this class; version 2 holds a byte blob with only a layout
		/// tag.
		/// </summary>
		protected Graphics(SerializationInfo info, StreamingContext context)
		{
			int ver = info.GetInt32("grVersion");
			switch(ver) 
			{
				case 1:
					break;
				case 2:
					byte[] data = (byte[])info.GetValue("gdata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize(reader, null);
					reader.Close();
					break;
				default:
					throw new Exception("Not supported version for Graphics class!");
			}
		}

		public virtual void GetObjectData(SerializationInfo info, 
			StreamingContext context) 
		{
			info.AddValue("grVersion", 2);
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("gdata", writer.ToArray());
			writer.Close();
		}
		#endregion

		/// <summary>
		/// Visualizes the specified scene element.
		/// </summary>
		/// <param name="element">The element to draw.</param>
		public abstract void Display(SceneElement element);

		public void ClearCache() {
			if (drawing_cache != null) drawing_cache.Clear();
		}

		/// <summary>
		/// Turning the cache off discards it, and turning it on always starts an empty list.
		/// </summary>
		public void ActivateCache(bool activate) {
			drawing_cache = (activate ? new ArrayList() : null );
		}

		/// <summary>
		/// This method creates a new object of same type, using 
		/// the internal cache ArrayList. A brand new object of the type
		/// data visualization is created by invoking the objects clone()
		/// method, whereafter it is initialised.
		/// </summary>
		/// <returns>An initialised instance of the current type.</returns>
		public virtual Graphics InstanceOf()
		{
			// The copy is shallow, so drawing_cache and any array fields are shared with the
			// original until a subclass replaces them.
			return (Graphics)this.MemberwiseClone();
		}

		/// <summary>
		/// Invalidates the current grahics (force redraw in next display).
		/// </summary>
		public virtual void Invalidate() { }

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
		/// Writes only a layout tag so that fields can be added later without breaking older
		/// streams.
		/// </summary>
		private void Serialize(SerializationWriter writer, object context) {
			writer.WriteOptimized((short)1);
		}

		private void Deserialize(SerializationReader reader, object context) {
			reader.ReadOptimizedInt16();
		}
		
	}
}
