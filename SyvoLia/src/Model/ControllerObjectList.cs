using System;
using System.Collections;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class holds a list of IControlObject instances.
	/// </summary>
	[Serializable]
	public class ControllerObjectList : ArrayList
	{
		
		/// <summary>
		/// Finds a control object based on the unique guid given.
		/// </summary>
		/// <param name="guid">The guid of the object to find.</param>
		/// <returns>The IControlObject object found or null.</returns>
		public IControlObject FindObject(Guid guid)
		{
			for( int i=0; i<this.Count; i++)
			{
				// Returns the first object whose GUID matches, or null when none does.
				if(this[i].GUID.Equals(guid))
					return this[i];
			}
			
			return null;
		}
		
		
	
		
		/// <summary>
		/// Gets a IControlObject object.
		/// </summary>
		/// <param name="index">The index of the object to get.</param>
		/// <returns>The object at the index.</returns>
		public new IControlObject this[int index]
		{
			// The getter casts, so any item that is not an IControlObject throws here.
			get{ return (IControlObject)base[index];}
		}
		
		
		public override int Add(object value)
		{
			// Only IControlObject instances are accepted, so the cast in the indexer holds for
			// every item added through Add.
			if(value is IControlObject)
				return base.Add(value);
			else
				throw new Exception("Can only add IControlObject instances to the ControllerObjectList class!");
		}
	}
}
