/*
 * Links a rock type value to a rock profile ID with production settings, and looks the profile up
 * only when it is first read.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for RockTypeInfo.
	/// </summary>
	[Serializable]
	public class RockTypeInfo
	{
		public RockTypeInfo(RockProfile rock)
		{
			this.RockTypeID = rock.ID;
			this.RockType = rock.Rocktype;
		}

		public RockTypeInfo(RockTypeEnum rockType)
		{
			this.RockType = rockType;
		}

		public int RockTypeID;
		
		private RockProfile rock;
		public RockProfile Rock
		{
			get 
			{
				// Looks up by RockTypeID through the simulator's profiles and caches the result; a
				// null result is looked up again on the next read.
				if(rock == null)
				{
					rock = Simulator.Instance.RockProfiles.FindProfile(RockTypeID);
				}
				return rock;
			}
		}

		public bool HasProduction = false;
		public bool Unlimited = false;
		public RockTypeEnum RockType = RockTypeEnum.Waste;
		public Guid RockTypeGUID;
		/// <summary>
		/// Amount to produce per production plan period.
		/// </summary>
		public List<long> ProductionData;
	}
}
