/*
 * List of object states with a linear membership test and a peek at the most recently added entry.
 */
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SimCore
{
	public class StateList: List<ObjectStateEnum>
	{
		public StateList()
		{
		}

		public bool Contains(ObjectStateEnum vs)
		{
			int i=0;

			while( i<Count && this[i] != vs )
				i++;
			if( i >= Count )
				return false;

			return true;
		}

		/// <summary>
		/// Returns the last entry, or None when the list is empty.
		/// </summary>
		public ObjectStateEnum GetNextState()
		{
			if( Count == 0 )
				return ObjectStateEnum.None;
			return this[Count-1];
		}
	}
}
