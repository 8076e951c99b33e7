/*
 * An ArrayList of materials with a typed indexer and a lookup by ID.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class MaterialInfoList : ArrayList
	{
		public MaterialInfoList()
		{
		}

		/// <summary>
		/// Linear scan that returns the first material with the ID, or null.
		/// </summary>
		public MaterialInfo FindMaterial(int id)
		{
			int index=0;
			while(index<this.Count && this[index].ID != id) index++;

			if(index < this.Count)
			{
				return this[index];
			}
			return null;
		}

		public new MaterialInfo this[int index]
		{
			get
			{
				return (MaterialInfo) base[index];
			}
		}
	}
}
