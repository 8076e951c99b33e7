using System;
using System.Collections;

public class OutDataList : ArrayList
{
	public new OutDataItem this[int index]
	{
		get{return((OutDataItem)base[index]);}
	}
	/// <summary>
	/// Zero-weight items are skipped. Example: A(+,1), B(-,2.5), C(+,0) gives "A - 2.5*B". A
	/// leading negative gives "-A". Reverse gives "1/A", or "3/A" for weight 3.
	/// </summary>
	public string GetResultFormula()
	{
		string s = "";
		for(int i=0;i<Count;i++)
		{
			OutDataItem o = this[i];
			if(o.weight != 0)
			{
				if(o.sign)
				{
					if(s != "")
						s += " + ";
				}
				else
				{
					if(s != "")
						s += " - ";
					else
						s = "-";
				}
				if(o.weight != 1)
				{
					s += String.Format("{0}",o.weight);
					if(o.rev)
						s += "/";
					else
						s += "*";
				}
				else if(o.rev)
					s += "1/";
				s += o.name;
			}
		}
		return s;
	}

	/* 
	 * 기본점수 : 결과값 = + (x1,x2,x3) || - (x1,x2,x3)
	 * 결과값이 +일 경우 : 가장 작은 결과값에 가중치, 나머지 결과값은 비교대상보다 적게했을 때 항목에 가중치 적용
	 *		즉 큰값이 좋은 것
	 * 결과값이 -일 경우 : 가장 큰 결과값에 가중치, 나머지 결과값은 비교대상보다 크게했을 때 항목에 가중치 적용
	 *		즉 작은값이 좋은 것
	 */
	public double CalcWeight(int index, int step)
	{
		// The score starts at 1 and gains 1 for each other run this run ties or beats. Example:
		// positive, values 3,5,5, step 1 gives 3*weight. An index out of range gives 0.
		double d = 0;
		if(index < Count)
		{
			OutDataItem o = this[index];
			double t, v;
			int cnt = 1;
			v = o.GetValue(step);
			for(int i=0;i<o.steps.Count;i++)
			{
				if(i!=step)
				{
					t = o.GetValue(i);
					if(o.sign)
					{
						if(v>=t)
							cnt++;
					}
					else
					{
						if(v<=t)
							cnt++;
					}
				}
			}
			d = cnt * o.weight;
		}
		return d;
	}

	public double CalcFormula(int index)
	{
		double d = 0;
		for(int i=0;i<Count;i++)
		{
			OutDataItem o = this[i];
			// Stops at the first output with too few steps and returns only the sum so far.
			if(index >= o.steps.Count)
				return d;
			if(o.weight != 0)
			{
				double x = CalcWeight(i, index);
				d += x;
			}
		}
		return d;
	}
	public OutDataList() : base()
	{
	}
}
