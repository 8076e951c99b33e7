using System;
using System.Collections;

namespace UtilityLibrary
{
	/// <summary>
	/// Table of the objects SimLayoutGenerator hands on with the simulation layout: the moving objects, development
	/// handlers and anchor vertices, each under the ID of the simulation location or section it belongs to.
	/// </summary>
	public class LookupTable
	{
		private Hashtable entries = new Hashtable();

		/// <summary>
		/// Stores an object under a simulation ID; a later object under the same ID takes its place.
		/// </summary>
		/// <param name="id">ID of the simulation location or section.</param>
		/// <param name="value">The object belonging to it.</param>
		public void add(Guid id, object value)
		{
			entries[id] = value;
		}
	}
}
