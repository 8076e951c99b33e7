/*
 * A typed ArrayList of InDataItem whose GetCount adds up a count from every item.
 */
using System;
using System.Collections;

public class InDataList : ArrayList
{
	public new InDataItem this[int index]
	{
		get{return((InDataItem)base[index]);}
	}
	
	public int GetCount()
	{
		int gs = 0;
		for(int i=0;i<Count;i++)
		{
			// An array item adds list.Count, CombiArray adds the length of the first list inside
			// list[1] (or 0), and any other item adds 1.
			if(this[i].IsArray())
			{
				gs += this[i].list.Count;
			}
			else if(this[i].InfoType == SimBasics.InfoEnum.CombiArray)
			{
				ArrayList l = (ArrayList)this[i].list[1];
				if(l.Count>0)
					gs += ((ArrayList)l[0]).Count;
			}
			else
				gs ++;
		}
		return gs;
	}
	public InDataList() : base()
	{
	
	}
}
