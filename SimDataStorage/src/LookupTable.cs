using System;
using System.Collections;
using SimCore;

namespace SimDataStorage {
	/// <summary>
	/// This class is essentailly a lookup table, giving IDs of a section in different 3D versions and the simulation 
	/// framework.
	/// </summary>
	[Serializable]
	public partial class LookupTable {
		/// <summary>
		/// This array actually contains a list of SectionEntrys.
		/// </summary>
		private ArrayList Entries = new ArrayList();

		#region Methods etc.
		/// <summary>
		/// Add a section entry to the list.
		/// </summary>
		/// <param name="simID">ID of the section in simulation.</param>
		/// <param name="big3DID">ID of the big cube in 3D.</param>
		/// <param name="small3DID">ID of the small cube in 3D.</param>
		public void Add(int simID, int big3DID, int small3DID) {
			// Duplicates are not checked. Every lookup returns the first match in insertion order,
			// so a later entry with the same ID is shadowed.
			SectionEntry entry = new SectionEntry();
			entry.SimSectionID = simID;
			entry.Big3DID = big3DID;
			entry.Small3DID = small3DID;
			Entries.Add(entry);
		}

		/// <summary>
		/// Gets all small 3D-IDs for a given big 3D-ID.
		/// </summary>
		/// <param name="bigID">The big 3D-ID.</param>
		/// <returns>An ArrayList of all the small 3D-IDs found. Returns null if none is found.</returns>
		public ArrayList GetAllSmallUnderBig(int bigID) {
			// Example: entries (1,5,10) and (2,5,11) give [10, 11] for bigID 5, in insertion
			// order.
			ArrayList list = new ArrayList();
			SectionEntry entry = null;
			for (int i=0; i<Entries.Count; i++) {
				entry = (SectionEntry)Entries[i];
				if (entry.Big3DID == bigID)
					list.Add(entry.Small3DID);
			}

			// Callers get null, not an empty list, when nothing matches.
			if (list.Count == 0) return null;
			return list;
		}

		/// <summary>
		/// Clears all entries.
		/// </summary>
		public void Clear() {
			Entries.Clear();
		}

		/// <summary>
		/// Gets the simulator ID from the small 3D-ID, by scanning the entries.
		/// </summary>
		/// <param name="id">The small 3D-ID.</param>
		/// <returns>The simulator ID of the section. Returns -1 if it wasn't found.</returns>
		public int GetSimIDFromSmall3DID(int id) {
			// Linear scan over all entries. -1 is also the not-found result, so an entry stored
			// with -1 cannot be told apart from a miss.
			SectionEntry entry = null;
			for (int i=0; i<Entries.Count; i++) {
				entry = (SectionEntry)Entries[i];
				if (entry.Small3DID == id)
					return entry.SimSectionID;
			}
			return -1;
		}

		/// <summary>
		/// Gets the Big 3D-ID from the small 3D-ID, by scanning the entries.
		/// </summary>
		/// <param name="id">The small 3D-ID.</param>
		/// <returns>The Big 3D-ID of the section. Returns -1 if it wasn't found.</returns>
		public int GetBigIDFromSmall3DID(int id) {
			SectionEntry entry = null;
			for (int i=0; i<Entries.Count; i++) {
				entry = (SectionEntry)Entries[i];
				if (entry.Small3DID == id)
					return entry.Big3DID;
			}
			return -1;
		}

		/// <summary>
		/// Gets the small 3D-ID from the simulation ID, by scanning the entries.
		/// </summary>
		/// <param name="id">The simulation ID.</param>
		/// <returns>The small 3D-ID of the section. Returns -1 if it wasn't found.</returns>
		public int GetSmall3DIDFromSimID(int id) {
			SectionEntry entry = null;
			for (int i=0; i<Entries.Count; i++) {
				entry = (SectionEntry)Entries[i];
				if (entry.SimSectionID == id)
					return entry.Small3DID;
			}
			return -1;
		}

		/// <summary>
		/// Gets the big 3D-ID from the simulation ID, by scanning the entries.
		/// </summary>
		/// <param name="id">The simulation ID.</param>
		/// <returns>The big 3D-ID of the section. Returns -1 if it wasn't found.</returns>
		public int GetBigIDFromSimID(int id) {
			SectionEntry entry = null;
			for (int i=0; i<Entries.Count; i++) {
				entry = (SectionEntry)Entries[i];
				if (entry.SimSectionID == id)
					return entry.Big3DID;
			}
			return -1;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the count of the section entries found in the lookup table.
		/// </summary>
		public int Count {get {return Entries.Count;}}

		/// <summary>
		/// Gets a specific section entry in the lookup table.
		/// </summary>
		public SectionEntry this[int index] {get {return (SectionEntry)Entries[index];}}
		#endregion
	}
	#region SectionEntry class
	/// <summary>
	/// SectionEntry class holding three ID's that belongs to a specific underground section.
	/// </summary>
	[Serializable]
	public class SectionEntry {
		/// <summary>
		/// One entry per section. The three IDs are related only by sharing an entry.
		/// </summary>
		public int SimSectionID;
		public int Big3DID;
		public int Small3DID;
	}
	#endregion
}
