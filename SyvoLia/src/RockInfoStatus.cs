namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class is used to pass more complicated structure to SQL providers...
	/// </summary>
	public class RockInfoStatus
	{
		/// <summary>
		/// Is true if there is production at this piece of rock, i.e more rock than development until next
		/// section
		/// </summary>		
		public bool HasProduction;
		/// <summary>
		/// Holds the rocktype info for the segement
		/// </summary>
		public Baseclasses.RockTypeInfo RockType;

		/// <summary>
		/// HasProduction is left false until set by the caller.
		/// </summary>
		public RockInfoStatus(Baseclasses.RockTypeInfo rti)
		{
			RockType = rti;
			
		}
	}
}
