using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using SyvoLia.Baseclasses;

namespace PelviNor 
{
	/// <summary>
	/// This SceneElement represents a landed object that can be loaded or emptied.
	/// The original display graphics should not be changed.
	/// </summary>
	[Serializable]
	public class LoadingObject : MovingObject , ISerializable 
	{
		/// <summary>The current load for this Loading Object.</summary>
		int load;
		/// <summary>The maximum load for this Loading Object.</summary>
		int capacity;

		/// <summary>
		/// Initialise a new Loading Object with default capacity and current load.
		/// </summary>
		protected LoadingObject() {
			// The default capacity is 100 and the load starts at zero; getFillLevel divides by the
			// capacity.
			this.load = 0;
			this.capacity = 100;
		}

		/// <summary>
		/// Initialise a new Loading Object with default capacity and current load.
		/// </summary>
		public LoadingObject(Graphics graphics, String desc) : base(graphics, desc)
		{
			this.load = 0;
			this.capacity = 100;
		}


		/// <summary>
		/// Loads a previously constructed object, given the serialisation information.
		/// </summary>
		/// <param name="info">The serialization information for the object.</param>
		/// <param name="context">A description of the source of the serialised object.</param>
		/// <remarks>This method is used internally to deserialise an object.</remarks>
		protected LoadingObject(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The base constructor reads its own fields first; "loVersion" keeps this class's
			// version separate from the base class's version.
			int version = info.GetInt32("loVersion");
			switch (version) {
				case 1:
					this.load = info.GetInt32("load");
					this.capacity = info.GetInt32("capacity");
					break;
				default:
					// An unknown version stops the load instead of leaving load and capacity at
					// zero.
					throw new System.Exception("Not supported version for LoadingObject class!");
			}
		}

		/// <summary>
		/// Get the serialization information for this LoadingObject.
		/// </summary>
		/// <param name="info">The serialization information for storing the object.</param>
		/// <param name="context">A description of the source for storing the serialised object.</param>
		/// <remarks>This method is used internally to serialise an object.</remarks>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			// The base data is written first, then this class adds its own version key and fields,
			// matching the order in the deserialising constructor.
			base.GetObjectData(info, context);
			info.AddValue("loVersion", 1);
			info.AddValue("load", this.load);
			info.AddValue("capacity", this.capacity);
		}


		/// <summary>Add a tonnage to this objects current load.</summary>
		/// <param name="tonnage">The amount to add to the element.</param>
		public void Add(int tonnage) {
			// The tonnage is not checked against the capacity or for sign, so the load can go
			// above the capacity or below zero.
			this.load += tonnage;
		}

		/// <summary>
		/// Empties the load from this Loading Object.
		/// </summary>
		/// <returns>The amount of load that has been removed.</returns>
		public int Empty() {
			int result = this.load;
			this.load = 0;
			return result;
		}

		/// <summary>Find the maximum load that this Loading Object can hold.</summary>
		/// <returns>The amount of load that this Loading Object can hold.</returns>
		public int GetCapacity()
		{
			return this.capacity;
		}

		/// <summary>
		/// Get the fill level between 0.0 and 1.0 which represents how full this element is.
		/// </summary>
		/// <returns>A value between 0.0 and 1.0 representing how full this element is.</returns>
		public double GetFillLevel() {
			// The result is only between 0.0 and 1.0 while the load stays within 0 and the
			// capacity. Example: a load of 150 with capacity 100 gives 1.5.
			return (double) this.GetLoad() / this.GetCapacity();
		}

		/// <summary>Find the current load that this Loading Object holds.</summary>
		/// <returns>The current amount of load this Loading Object holds.</returns>
		public int GetLoad()
		{
			return this.load;
		}

		/// <summary>
		/// Remove a tonnage to this objects current load.
		/// </summary>
		/// <param name="tonnage">The amount to remove from the element.</param>
		/// <returns>The tonnes successfully removed from the load.</returns>
		public int Remove(int tonnage) {
			int result;
			// If the request is equal to or larger than the load, everything is removed. Example:
			// a load of 30 and Remove(50) returns 30 and leaves 0.
			if (tonnage < this.load) {
				result = tonnage;
				this.load -= tonnage;
			} else {
				result = this.Empty();
			}
			return result;
		}


        /// <summary>
        /// Make a copy of this loading object for a new environment.
        /// </summary>
        /// <param name="element">The element to fill with a copy of this element.</param>
        /// <returns>The element after copying is completed.</returns>
        public override SceneElement CopyTo(SceneElement element) {
            base.CopyTo(element);
            LoadingObject copy = (LoadingObject)element;
            copy.load = this.load;
            copy.capacity = this.capacity;
            return element;
        }

        /// <summary>
        /// Generate a copy of this loading object.
        /// If it is in reuse mode, then make an effort to use the reuse and copyFrom.
        /// </summary>
        /// <returns>A new object configured the same as this loading object.</returns>
        public override SceneElement InstanceOf() {
            // Which path runs depends on CopySaveLoad(); otherwise a fresh instance is made
            // through the protected constructor and given this load and capacity by CopyTo.
            if (this.CopySaveLoad()) {
                return base.InstanceOf();
            } else {
                return this.CopyTo(new LoadingObject());
            }
        }
	}
} 
