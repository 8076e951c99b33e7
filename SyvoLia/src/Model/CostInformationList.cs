using System;
using System.Collections;


namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for CostInformationList.
	/// </summary>
	[Serializable]
	public class CostInformationList : ArrayList, Framework.Serialization.IOwnedDataSerializableAndRecreatable
	{
		
		/// <summary>
		/// Finds a cost based on its currency (name).
		/// </summary>
		/// <param name="currency">The name of the currency (cost) to find.</param>
		/// <param name="matchCurrency">Not used; the currency is always compared in upper case.</param>
		/// <returns>Returns the cost object instance it found or null.</returns>
		public object FindCost(string currency, bool matchCurrency)
		{
			// Currencies are stored upper-cased, so the lookup key is upper-cased too; a null
			// currency stays null and only matches an entry whose currency is null.
			if(currency != null)
				currency = currency.ToUpper();
			
			int p = 0;
			for(p=0; p<this.Count;p++)
			{
				if(this[p].Currency == currency)
					break;
			}
			
			// When the loop ran to the end without a match, p equals Count and no cost is found.
			if(p < this.Count)
				return this[p].CostObject;
			else
				return null;
		}
		
		
		public override int Add(object value)
		{
			if(value is CostInformation)
			{
				CostInformation cost = (CostInformation)value;
				// A stored entry whose cost object is null is not found here, so a second entry
				// with that currency is not rejected.
				if(this.FindCost(cost.Currency, true) != null)
					throw new Exception("A cost with the same currency already exist in the cost list!");
				
				return base.Add(value);
			}
			else
				throw new Exception("Can only add CostInformation instances to the CostInformationList class!");
		}
		
		
		public new CostInformation this[int index]
		{
			get{ return (CostInformation)base[index];}
			set{ base[index] = value;}
		}
		
		
		/// <summary>
		/// Sets the cost for the specific currency given.
		/// </summary>
		/// <param name="currency">The name of the currency as it is seen in Main Disposition.</param>
		/// <param name="cost">The cost object instance.</param>
		public void SetCost(string currency, object cost)
		{
			// Upper-casing here keeps the key in the same form that FindCost compares against.
			if(currency != null)
				currency = currency.ToUpper();
			
			int p = 0;
			for(p=0; p<this.Count;p++)
			{
				if(this[p].Currency == currency)
					break;
			}
			
			// The cost is deep-copied through binary serialization, so later changes to the
			// caller's object do not reach the list.
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			
			object localcost = null;
			
			try
			{
				bf.Serialize(stream, cost);
				stream.Position = 0;
				localcost = bf.Deserialize(stream);
				stream.Close();
			}
			catch(Exception ex)
			{
				// If the copy fails, the message is only written to the console and localcost
				// stays null, so a null cost is stored.
				if(stream != null && stream.CanRead)
					stream.Close();
				
				System.Console.WriteLine(ex.Message);
			}
			
			// An existing entry keeps its place and only has its cost replaced; otherwise a new
			// entry is appended.
			if(p < this.Count)
			{
				this[p].CostObject = localcost;
			}
			else
			{
				this.Add(new CostInformation(currency, localcost));
			}
			
		}
		
		#region IOwnedDataSerializable Members

		/// <summary>
		/// Serializes the data to a binary writer for this class only.
		/// </summary>
		/// <param name="writer">Binary writer.</param>
		/// <param name="context">Serialization context.</param>
		public virtual void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
		{
			this.Serialize(writer, context);
		}

		
		/// <summary>
		/// Deserializes the data from a binary reader for this class only.
		/// </summary>
		/// <param name="reader">Binary reader.</param>
		/// <param name="context">Serialization context.</param>
		public virtual void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
		{
			this.Deserialize(reader, context);
		}

		#endregion
		
		
		private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
		{
			// The leading short is written as 1, and Deserialize reads it back without checking
			// it.
			writer.WriteOptimized((short)1);
			// The count is written before the entries so that Deserialize knows how many to read.
			writer.WriteOptimized(this.Count);
			
			for(int i=0; i<this.Count;i++)
			{
				this[i].SerializeOwnedData(writer, context);
			}
		}
		
		
		private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
		{
			reader.ReadOptimizedInt16();
			int count = reader.ReadOptimizedInt32();
			
			CostInformation costinfo = null;
			
			for(int i=0; i<count;i++)
			{
				costinfo = new CostInformation();
				
				costinfo.DeserializeOwnedData(reader, context);
				
				// Entries go through Add, so a stream holding two costs with the same currency
				// throws during loading.
				this.Add(costinfo);
			}
		}
	}
	
	
}
