/*
 * Add places each element by its Number through a binary search for the gap it fits in, while the
 * ordered dictionary keys it by Guid. Lookups by Graph or Guid go through that key;
 * IndexOfCoordinate and GetVertexAtPoint scan by position instead. Saving uses either one entry
 * per element (version 1) or one byte array written by Serialize (version 2). Both loading paths
 * append elements in stored order without re-sorting, so the saved order is kept.
 */
using Framework.Serialization;
using System;
using System.Collections;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.Collections;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Holds Vertex and Edge objects keyed by their Guid, kept in ascending Number order so FindElement
	/// can binary search. Any other type fails the casts in Add and FindElement.
	/// </summary>
	[Serializable()]
	public partial class ElementList : OrderedDictionary<Guid, Graph>, ISerializable, IOwnedDataSerializable
	{
		/// <summary>
		/// When true, Add places each element by Number; when false it appends, which the version 1
		/// loader uses to keep the stored order.
		/// </summary>
		public bool SortAtOnce = true;
		
		public ElementList() 
		{
		}

		public ElementList(IEnumerable graph)
		{
			foreach (Graph g in graph)
				Add(g);
		}

		public void AddRange(IEnumerable graph)
		{
			foreach (Graph g in graph)
				Add(g);
		}

		/// <summary>
		/// The elements in list order.
		/// </summary>
		public ArrayList Clone()
		{
			ArrayList copy = new ArrayList(Count);
			for (int i = 0; i < Count; i++)
				copy.Add(this[i]);
			return copy;
		}

		public bool Contains(object value)
		{
			return value is Graph && ContainsKey(((Graph)value).ID);
		}

		public int IndexOf(object value)
		{
			// Graph values are found by their ID key and Guid values directly; anything else gives
			// -1.
			return value is Graph ? base.IndexOf(((Graph)value).ID) : value is Guid ? base.IndexOf((Guid)value) : -1;
		}

		#region ISerializable members 

		protected ElementList(SerializationInfo info, StreamingContext context)
		{
			int version	= info.GetInt32("elVersion");

			switch(version) 
			{
				case 1: 
				{
					int count = info.GetInt32("elCount");

					SortAtOnce = false; /// prevents sorting at each step when graphs are added 
					for (int c=0;c<count;c++) 
					{
						// Entries are read as el0, el1, ... and cast to Graph inside Add.
						Add(info.GetValue(string.Format("el{0}", c), typeof(object)));
					}
					SortAtOnce = true;
				}
					break; 
				case 2:
				{
					byte[] data = (byte[])info.GetValue("eldata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize(reader, null);
					reader.Close();
				}
					break; 
				default:
				{
					throw new Exception("Not supported version for elementlist class!");
				}
			}
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// OverrideDataInflation picks the per-entry version 1 layout; otherwise all elements
			// go into one byte array under eldata as version 2.
			if (OverrideDataInflation)
			{
				info.AddValue("elVersion", 1);
				info.AddValue("elCount", Count);
				for (int c = 0; c < Count; c++)
					info.AddValue(string.Format("el{0}", c), this[c]);
				return;
			}
			info.AddValue("elVersion", 2);
			
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("eldata", writer.ToArray());
			writer.Close();
		}

		#endregion

		/// <summary>
		/// Linear scan returning the first match. A vertex matches when every coordinate is exactly
		/// equal, compared over the length of the given vertex's coord. An edge matches when its
		/// end points equal the given edge's in the same or reversed order, e.g. (0,0)-(10,10)
		/// matches (10,10)-(0,0). Other types and no match give -1.
		/// </summary>
		public int IndexOfCoordinate(object value)
		{
			if (value is Vertex) 
			{
				Vertex v = (Vertex)value;

				for (int i = 0; i < Count; i++) 
				{
					if (this[i] is Vertex) 
					{
						Vertex a = (Vertex)this[i];
						bool equal = true;
						for (int j = 0; j < v.coord.Length; j++) 
						{
							if (v.coord[j] != a.coord[j]) 
							{
								equal = false;
							}
						}
						if (equal)
							return i;
					}
				}
			} 
			else if (value is Edge) 
			{
				Edge e = (Edge)value;

				for (int i = 0; i < Count; i++) 
				{
					if (this[i] is Edge) 
					{
						Edge ee = (Edge)this[i];
						Vertex v = e.begin;
						Vertex av = ee.begin;
						bool equal = true;
						for (int j = 0; j < v.coord.Length; j++) 
						{
							if (v.coord[j] != av.coord[j]) 
							{
								equal = false;
							}
						}
						if (equal) 
						{
							v = e.end;
							av = ee.end;
							for (int j = 0; j < v.coord.Length; j++) 
							{
								if (v.coord[j] != av.coord[j]) 
								{
									equal = false;
								}
							}
							if (equal)
								return i;
						}
						// Second test: begin against end and end against begin, for an edge stored
						// the other way round.
						v = e.begin;
						av = ee.end;
						equal = true;
						for (int j = 0; j < v.coord.Length; j++) 
						{
							if (v.coord[j] != av.coord[j]) 
							{
								equal = false;
							}
						}
						if (equal) 
						{
							v = e.end;
							av = ee.begin;
							for (int j = 0; j < v.coord.Length; j++) 
							{
								if (v.coord[j] != av.coord[j]) 
								{
									equal = false;
								}
							}
							if (equal)
								return i;
						}
					}
				}
			}

			return -1;
		}

		public void Remove(object obj)
		{
			int i=this.IndexOf(obj);
			if (i < 0) return;

			this.RemoveAt(i);
		}

		/// <summary>
		/// Example: with Numbers [2, 5, 9], adding 7: cur 1 sees 5 with 2 before it, 7 is not below
		/// 5, so lowerBound becomes 2; cur 2 sees 9 with 5 before it, 7 fits, so it is inserted at
		/// 2. Adding 12 never finds a gap and is appended, as is any element added to an empty
		/// list. The return value is always 0.
		/// </summary>
		public int Add(object value)
		{
			if (SortAtOnce) 
			{
				int ID = 0;
				if (value is Vertex) 
				{
					ID = ((Vertex) value).Number;
				} 
				else 
				{
					ID = ((Edge) value).Number;
				}

				int lowerBound = 0;
				int upperBound = Count-1;
				int cur = 0;
				int curValue =  Int32.MaxValue;
				int curValueMinus1 = -1;
				bool searching = true;

				while(lowerBound <= upperBound && searching) 
				{
					cur = (lowerBound + upperBound) / 2;
					if (this[cur] is Vertex) 
					{
						curValue = ((Vertex) this[cur]).Number;
					} 
					else 
					{
						curValue = ((Edge) this[cur]).Number;
					}

					if (cur > 0)  
					{
						if (this[cur-1] is Vertex) 
						{
							curValueMinus1 = ((Vertex) this[cur-1]).Number;
						} 
						else 
						{
							curValueMinus1 = ((Edge) this[cur-1]).Number;
						}
					} 
					else 
					{
						// At position 0 the lower limit is -1, so any non-negative Number can go
						// before the first element.
						curValueMinus1 = -1;
					}

					if (ID > curValueMinus1 && ID < curValue) 
					{
						searching = false;
					} 
					else if (curValue > ID) 
					{
						upperBound = cur-1;
					} 
					else 
					{
						lowerBound = cur+1;
					}
				}
				if (!searching) 
				{
					this.Insert(cur, ((Graph)value).ID, (Graph)value);
				} 
				else 
				{
					base.Add(((Graph)value).ID, (Graph)value);
				}
			} 
			else 
			{
				base.Add(((Graph)value).ID, (Graph)value);
			}
			return 0;
		}

		/// <summary>
		/// find a graph element in this list with the given ID
		/// </summary>
		/// <param name="searchID">ID to search for</param>
		/// <returns>the element, if found; null, if not found</returns>
		public object FindElement(int searchID) 
		{
			int lowerBound = 0;
			int upperBound = Count-1;
			int cur = 0;
			int curValue = 0;
			bool doSearch = true;
				
			while(lowerBound <= upperBound && doSearch) 
			{
				cur = (lowerBound + upperBound) / 2;
				if (this[cur] is Vertex) 
				{
					curValue = ((Vertex) this[cur]).Number;
				} 
				else 
				{
					curValue = ((Edge) this[cur]).Number;
				}

				// A match stops the loop with cur on the found position; an empty list or a miss
				// leaves doSearch true and returns null.
				if (curValue == searchID) 
				{
					doSearch = false;
				} 
				else if (curValue > searchID) 
				{
					upperBound = cur-1;
				} 
				else 
				{
					lowerBound = cur+1;
				}
			}

			if (!doSearch) 
			{
				return this[cur];
			} 
			else 
			{
				return null;
			}
		}


		/// <summary>
		/// Reads by position; setting the position after the last adds the element.
		/// </summary>
		public new Graph this[int index]
		{
			get { return base[index]; }
			set
			{
				// Replacing removes the old element first so its key leaves the dictionary; the
				// new value is placed without regard to Number order.
				if (index < Count) RemoveAt(index);
				Insert(index, value.ID, value);
			}
		}

		public Vertex GetVertexAtPoint(double[] point) 
		{
			for (int i=0; i < Count; ++i) 
			{
				// Returns the first vertex for which IsPositionedAt holds, or null.
				if (this[i] is Vertex && ((Vertex)this[i]).IsPositionedAt(point))
					return (Vertex)this[i];
			}
			return null;
		}

		#region IOwnedDataSerializable members 

		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		#endregion 

		private void Serialize(SerializationWriter writer, object context)
		{
			// The leading short is a format tag that Deserialize reads and ignores.
			writer.WriteOptimized((short)1);
			writer.WriteOptimized(Count);

			for (int j=0; j < Count; j++) 
			{
				writer.WriteObject(this[j]);
			}
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			reader.ReadOptimizedInt16();
			int count = reader.ReadOptimizedInt32();

			Graph g;
			for (int j=0; j < count; j++) 
			{
				g = (Graph) reader.ReadObject();
				// base.Add skips the Number-ordered insertion.
				base.Add(g.ID, g);

			}
		}
	}
}
