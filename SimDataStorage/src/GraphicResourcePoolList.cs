/*
 * An ArrayList of GraphicResourcePool objects with lookup by GUID. A SaveOutputData flag is copied
 * onto the pools, operator cost references missing from a given list are cleared, and each pool's
 * verification errors are gathered into one string labelled by pool name.
 */
using System;
using System.Collections;
using SyvoLia.Baseclasses;
using SimCore;

namespace SimDataStorage
{
	///<summary>
	///资源池的集合。
	///</summary>
	[Serializable]
	public class GraphicResourcePoolList:ArrayList
	{
		///<summary>
		///按序访问资源池
		///</summary>
		public GraphicResourcePool this[int index]
		{
			get{return (GraphicResourcePool)base[index];}
		}

		///<summary>
		///是否要保存输出
		///</summary>
		private Boolean saveOutputData=false;
		public Boolean SaveOutputData
		{
			get{return saveOutputData;}
			set 
			{
				saveOutputData=value;
				// Only the pools present at the time of the set are updated by this loop.
				for(int i=0;i<Count;i++)
					this[i].SaveOutputData=value;
			}
		}

		///<summary>
		///找资源池，找不到为null
		///</summary>
		public GraphicResourcePool FindPool(Guid guid)
		{
			int i=0;
			while(i<Count&&this[i].GUID!=guid)
				i++;
			if (i<Count)
				return this[i];
			return null;
		}

		public void OperatorCostListChanged(OperatorCostList list)
		{
			for(int i=0;i<Count;i++)
			{
				// A non-empty reference that the new list cannot find is cleared through the
				// pool's OperatorCostGuid setter.
				if (!this[i].OperatorCostGuid.Equals(Guid.Empty)&&list.FindOperatorCost(this[i].OperatorCostGuid)==null)
					this[i].OperatorCostGuid=Guid.Empty;
			}
		}

		///<summary>
		///以字符串的格式检查模型的合法性
		///</summary>
		public Boolean Verify(out String error)
		{
			String resPoolError="";
			error="";
			for(int i=0;i<Count;i++)
			{
				// Each failing pool's message is prefixed with that pool's Name; the result is
				// true only when every pool passes.
				if (!this[i].Verify(out resPoolError))
					error+=string.Format("Resource pool {0} has error:{1}",this[i].Name,resPoolError);
			}
			if (error!="")
				return false;
			return true;
		}
	}
}
