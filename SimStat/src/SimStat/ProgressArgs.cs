using System;

namespace SimStat
{
	/// <summary>
	/// Progress of the study runs. Status 1 means running, 2 stopped; Step of Total runs done.
	/// </summary>
	public class ProgressArgs : EventArgs
	{
		public int Status;
		public int Step;
		public int Total;

		public ProgressArgs(int status, int step, int total)
		{
			Status = status;
			Step = step;
			Total = total;
		}
	}
}
