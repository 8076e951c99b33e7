using System;
using System.Collections;
using System.Runtime.Serialization;
using SimCore;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for TimeSchedule.
	/// </summary>
	[Serializable]
	public class TimeSchedule : SimCore.CProcess, ISerializable
	{
		#region enumerations
		public enum SignalType: int 
		{
			PeriodStart = 0,
			PeriodEnd = 1,
			PerformTask = 2,
			CancelledTurn = 3
		}
		#endregion

		public delegate void TimeScheduleCallback(TimeSchedule.SignalType type);

		#region variables
		public ArrayList	method2DataPerPeriod;
		public bool			Enabled = false;
		public TimeScheduleCallback			Callback = null;
		public int			ForceAllowSearch = 0;
		internal ArrayList	Periods = new ArrayList(1);
		private bool		allowedToPerformTask = false;
		private double		chansToCancelTurn = 0;
		/// <summary>
		/// Shared by every schedule, so reset() and each draw act on one common random stream; it
		/// is only created once some schedule has a positive cancel chance or uses method 2.
		/// </summary>
		private static		CDistribution Distr = null;
		private short		method = 1;
		private bool		useDataPerPeriod = false;
		#endregion
		#region constructors
		/// <summary>
		/// Constructor for the time schedule process; this is a private process
		/// </summary>
		public TimeSchedule() : base (false)
		{
		}
		#endregion
		// Serialization interface
		#region CProcess serialization
		/// <summary>
		/// Serialization call
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		protected TimeSchedule(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
			// A missing "tsVersion" entry makes GetInt32 throw, and the empty catch leaves version
			// 0, the format with a single list of weekly times.
			int version = 0;
			try {
				version = info.GetInt32("tsVersion");
			} catch {}
			switch(version) {
				case 0: 
					Enabled = info.GetBoolean("tsEnable");
					ArrayList oldTimes = (ArrayList)info.GetValue("tsTimes",typeof(ArrayList));
					TimeSchedulePeriod newEntry = null;
					// Version 0 held one flat list of weekly times, so it becomes a single period
					// with AlwaysRun left at its default of true.
					newEntry = new TimeSchedulePeriod(true);
					newEntry.ClearMethodData();
					for(int index = 0; index<oldTimes.Count; index++) {
						DayOfWeek newDay = ((AllowedTimeStruct)oldTimes[index]).Day;
						double newTime = ((AllowedTimeStruct)oldTimes[index]).TimeInDay;
						newEntry.Add(newDay, newTime);
					}
					this.Periods.Add(newEntry);
					chansToCancelTurn = info.GetDouble("tsChans");
					break;
				case 1:
					Enabled = info.GetBoolean("tsEnable");
					this.Periods = (ArrayList)info.GetValue("tsTimes",typeof(ArrayList));
					chansToCancelTurn = info.GetDouble("tsChans");
					try
					{
						// Version 1 stored the method as a bool: true maps to method 1 and false
						// to method 2.
						bool meth = info.GetBoolean("tsMethod");
						if(meth == true) {
							Method = 1;
						}
						else {
							Method = 2;
						}
						// The lowercase field is checked here because the Method setter ignores
						// out-of-range values and leaves method unchanged.
						if(method == 2) {
							double[][] newMethodData = new double[1][];
							newMethodData[0] = new double[4];
							newMethodData[0][0] = info.GetDouble("tsFirstTime");
							// "tsInterval" was either one double, used as min, mode and max alike,
							// or an array of three. When it is an array, GetDouble throws and the
							// catch reads the array.
							try {
								double i = info.GetDouble("tsInterval");
								newMethodData[0][1] = newMethodData[0][2] = newMethodData[0][3] = i;
							} catch {
								double[] ints = (double[])info.GetValue("tsInterval",typeof(double[]));
								newMethodData[0][1] = ints[0];
								newMethodData[0][2] = ints[1];
								newMethodData[0][3] = ints[2];
							}
							// Every period gets the same row array, so a later edit to one
							// period's row shows up in all of them.
							for(int index = 0; index < Periods.Count; index++) {
								((TimeSchedulePeriod)Periods[index]).SetMethod2Use(false);
								((TimeSchedulePeriod)Periods[index]).Method2IntervalData = newMethodData;
							}
						}
					}
					catch {
					}
					break;
				case 2: 
					Enabled = info.GetBoolean("tsEnable");
					this.Periods = (ArrayList)info.GetValue("tsTimes",typeof(ArrayList));
					chansToCancelTurn = info.GetDouble("tsChans");
					useDataPerPeriod = info.GetBoolean("tsDataPerPeriod");
					try {
						Method = info.GetInt16("tsMethod");
						method2DataPerPeriod = (ArrayList)info.GetValue("tsMeth2Data",typeof(ArrayList));
					}
					catch(Exception e) {
						Console.Write(e.Message);
					}
					break;
				case 3: 
					Enabled = info.GetBoolean("tsEnable");
					this.Periods = (ArrayList)info.GetValue("tsTimes",typeof(ArrayList));
					chansToCancelTurn = info.GetDouble("tsChans");
					useDataPerPeriod = info.GetBoolean("tsDataPerPeriod");
					Method = info.GetInt16("tsMethod");
					// Version 3 keeps the per-period data under "tsMeth2Temp", not the
					// "tsMeth2Data" key that version 2 used.
					this.method2DataPerPeriod = (ArrayList)info.GetValue("tsMeth2Temp",typeof(ArrayList));
					break;
				default:
					throw new Exception("Version not supported for Time Schedule class!");
			}
		}
		/// <summary>
		/// GetObjectData
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) { 
			base.GetObjectData(info, context);
			info.AddValue("tsVersion",3);
			info.AddValue("tsEnable",Enabled);
			info.AddValue("tsTimes",Periods);
			info.AddValue("tsChans",chansToCancelTurn);
			info.AddValue("tsMethod",Method);
			info.AddValue("tsDataPerPeriod",useDataPerPeriod);
			info.AddValue("tsMeth2Temp",this.method2DataPerPeriod);
		}
		#endregion
		#region CProcess update
		/// <summary>
		/// This class is overridden from CProcess.
		/// Body is called every time the simulation clock has reached this process.
		/// Body acts as a lifecycle equivalent for each process.  While update determines
		/// what happens when a process is called, Body determines what the life-pattern for that
		/// object looks like and defines whatever it does from creation to destruction.
		/// </summary>
		override public void Body()
		{
			// do case 1 - periodic times (8 AM monday for precicely 3 hours etc..)
			if(Periods.Count > 0) {
				// Distr is created here on demand because Method1 only draws from it when the
				// cancel chance is above zero, while Method2 always draws its intervals from it.
				if((chansToCancelTurn > 0 || method == 2) && Distr == null) {
					Distr = new CDistribution(CDistribution.MGSeed,CDistribution.LCGSeed);
				}
				// get current date&time
				DateTime now = Simulator.Instance.SimulationStartDate.AddSeconds(
					Simulator.Instance.CurrentSimulationTime);
				TimeSchedulePeriod currentPeriod = null;
				TimeSchedulePeriod firstPeriod = null;
				double firstPeriodStartsIn = 0; 
				int index = 0;
				// This loop never exits, so the Cancel call below runs only for a schedule that
				// has no periods.
				while(true) { // run-forever
					currentPeriod = null;
					index = 0;
					// When periods overlap, the first active one in list order wins.
					while(index < Periods.Count) {
						if(((TimeSchedulePeriod)Periods[index]).IsActive(now)) {
							currentPeriod = (TimeSchedulePeriod)Periods[index];
							break;
						}
						index++;
					}
					if(currentPeriod == null) { // current date and time not on schedule
						firstPeriodStartsIn = 0;
						firstPeriod = null;
						index = 0;
						while(index<Periods.Count) {
							currentPeriod = (TimeSchedulePeriod)Periods[index];
							// This builds this year's occurrence of the period's start date and
							// pushes it to next year once it has passed. Example: with now on 10
							// Nov and a start of 1 Mar, it waits for 1 Mar next year, about 111
							// days.
							DateTime max = new DateTime(now.Year, currentPeriod.StartDate.Month,Math.Min(currentPeriod.StartDate.Day,DateTime.DaysInMonth(now.Year,currentPeriod.StartDate.Month)));
							if(max < now) {
								max = max.AddMonths(12);
							}
							if(firstPeriod != null) {
								// A tie keeps the earlier period in the list.
								if(firstPeriodStartsIn <= (max-now).TotalDays) {
									index++;
									continue;
								}
							}
							firstPeriodStartsIn = (max - now).TotalDays;
							firstPeriod = currentPeriod;
							index++;
						}
						currentPeriod = firstPeriod;
						this.Hold(firstPeriodStartsIn*86400);
						// This rebases now on the simulation clock after the hold.
						now = Simulator.Instance.SimulationStartDate.AddSeconds(
							Simulator.Instance.CurrentSimulationTime);
					}
					// here, currentPeriod != null and current time is within "periodic time records"
					currentPeriod.EndDate = new DateTime(now.Year,currentPeriod.EndDate.Month,Math.Min(currentPeriod.EndDate.Day,DateTime.DaysInMonth(now.Year,currentPeriod.EndDate.Month)));
					if(currentPeriod.EndDate < now) {
						currentPeriod.EndDate = currentPeriod.EndDate.AddMonths(12);
					}
					// Callback is called without a null check, so it must be set before the
					// process runs.
					Callback(TimeSchedule.SignalType.PeriodStart);
					switch(this.method) {
						case 1: Method1(currentPeriod, ref now); break;
						case 2: 
							if(!this.useDataPerPeriod) {
								// With shared data, only the first period's Method2 rows drive
								// every period.
								Method2(currentPeriod, ((TimeSchedulePeriod)Periods[0]).Method2IntervalData, ref now); 
							}
							else {
								Method2(currentPeriod, null, ref now);
							}
							break;
						case 3:
							allowedToPerformTask = true;
							// now is not after EndDate here, so this difference is positive. The
							// end date counts as a whole day, as in Method1 and Method2.
							double timeToHold = (currentPeriod.EndDate.AddDays(1) - now).TotalSeconds;
							this.Hold(timeToHold);
							now = currentPeriod.EndDate.AddDays(1);
							allowedToPerformTask = false;
							break;
					}
					Callback(TimeSchedule.SignalType.PeriodEnd);
				}
			}
			this.Cancel();
		}
		#endregion
		#region Collection interface
		/// <summary>
		/// Removes all periods
		/// </summary>
		public void Clear() {
			Periods.Clear();
		}
		/// <summary>
		/// Returns all periods in this time schedule as an array
		/// </summary>
		/// <returns></returns>
		public TimeSchedulePeriod[] GetAllPeriods() {
			TimeSchedulePeriod[] periodArray = new TimeSchedulePeriod[Periods.Count];
			periodArray = (TimeSchedulePeriod[])Periods.ToArray(typeof(TimeSchedulePeriod));
			return periodArray;
		}
		/// <summary>
		/// Main call when the simulation has reset
		/// </summary>
		public void reset() {
			if(Distr != null) {
				Distr.reset();
			}
			ForceAllowSearch = 0;
		}
		/// <summary>
		/// Adds a period to th time schedile queue
		/// </summary>
		/// <param name="period"></param>
		public void Add(TimeSchedulePeriod period) {
			if(period != null) {
				Periods.Add(period);
			}
		}
		/// <summary>
		/// Removes a specified index from the time schedule queue
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index) {
			Periods.RemoveAt(index);
		}
		/// <summary>
		/// This indexer allows the users to access individual time schedule periods
		/// </summary>
		public TimeSchedulePeriod this[int index] {
			get {
				return (TimeSchedulePeriod)Periods[index];
			}
		}
		#endregion
		#region update methods
		/// <summary>
		/// Update method 1:
		/// The time schedule is taken into account with weeks, hours, and minutes
		/// </summary>
		/// <param name="currentPeriod">current period of the time schedule</param>
		/// <param name="now">Current date & time stamp</param>
		private void Method1(TimeSchedulePeriod currentPeriod, ref DateTime now) {
			int i = 0;
			DateTime max;
			AllowedTimeStruct checkpoint;
			AllowedTimeStruct[] allTimes;

			double holdSeconds = 0;
			bool firstRound = true;
			bool somethingToDo = true;
			allTimes = currentPeriod.GetAllTimes();
			for(i = 0; i < allTimes.Length; i++) {
				// This finds the first weekly slot at or after the present day and time. TimeInDay
				// is in hours, so it is scaled by 3600 as in the hold sums below.
				if(now.DayOfWeek < allTimes[i].Day || (now.DayOfWeek == allTimes[i].Day && now.TimeOfDay.TotalSeconds <= allTimes[i].TimeInDay*3600)) {
					break;
				}
			}
			// If the next slot's weekday never falls within the period's dates, it waits until the
			// end date and returns without signalling.
			if(!currentPeriod.AlwaysRun && i<allTimes.Length && !currentPeriod.ContainsDay(allTimes[i].Day)) {
				max = new DateTime(now.Year, currentPeriod.EndDate.Month,Math.Min(currentPeriod.EndDate.Day,DateTime.DaysInMonth(now.Year,currentPeriod.EndDate.Month)));
				if(max < now) {
					max = max.AddMonths(12);
				}
				holdSeconds = (max - now).TotalSeconds;
				this.Hold(holdSeconds);
				now = now.AddSeconds(holdSeconds);
				return;
			}
			while(somethingToDo && allTimes.Length > 0) { // something left in period's time queue
				if(i>=allTimes.Length) { // have to jump to beginning and add weeks
					i = 0;
					checkpoint = allTimes[i];
					// Once the slots are used up, it wraps to the first slot of the next week,
					// adding 604800 s, one week. Example: now is Friday and the slot is Monday, so
					// (1-5)*86400 + 604800 = 259200 s before the time-of-day term.
					holdSeconds = ((int)checkpoint.Day - (int)now.DayOfWeek)*86400 + 604800 +
						(checkpoint.TimeInDay*3600 - now.TimeOfDay.TotalSeconds);
				}
				else {
					checkpoint = allTimes[i];
					holdSeconds = ((int)checkpoint.Day - (int)now.DayOfWeek)*86400 + 
						(checkpoint.TimeInDay*3600 - now.TimeOfDay.TotalSeconds);
				}
				// The turn may run up to one day past EndDate. Past that point it holds until
				// EndDate+1 day and finishes this period.
				if(!currentPeriod.AlwaysRun && now.AddSeconds(holdSeconds) > currentPeriod.EndDate.AddDays(1)) {
					// is the next running day the last scheduled day?
					// in this cate we will hold from now till next day & checkpoint to end date & time
					holdSeconds = (currentPeriod.EndDate - now).TotalSeconds; // end date & time
					holdSeconds += 86400; // + 24h
					this.Hold(holdSeconds);
					now = currentPeriod.EndDate.AddDays(1);
					somethingToDo = false;
				}
				else if(holdSeconds != 0) { // not until checkpoint
					this.Hold(holdSeconds);
					now = now.AddSeconds(holdSeconds);
				}
				if(!somethingToDo || (!currentPeriod.AlwaysRun && now > currentPeriod.EndDate.AddDays(1))) {
					somethingToDo = false;
				}
				else {
					// A uniform draw at or below the chance cancels the turn. When the chance is
					// 0, firstRound stays true and every turn runs.
					if(chansToCancelTurn > 0) { // do we need to cancel?
						double Cancel = Distr.Uniform(0,1);
						if(Cancel <= chansToCancelTurn) {
							firstRound = false;
						}
						else {
							firstRound = true;
						}
					}
					if(firstRound) {
						allowedToPerformTask = true;
						Callback(TimeSchedule.SignalType.PerformTask);
						// Hold(0) yields while allowedToPerformTask is true, so other processes
						// can act in the same simulated instant.
						this.Hold(0);
						allowedToPerformTask = false;
					}
					else {
						Callback(TimeSchedule.SignalType.CancelledTurn);
					}
					i++;
				}
			}
			// A period with no times just sleeps until one day after its end.
			if(allTimes.Length == 0) {
				holdSeconds = (currentPeriod.EndDate - now).TotalSeconds;
				holdSeconds += 86400;
				this.Hold(holdSeconds);
				now = currentPeriod.EndDate.AddDays(1);
			}
		}
		/// <summary>
		/// Update method 2:
		/// The time schedule is taken into account with intervals and trianglaur dist
		/// </summary>
		/// <param name="currentPeriod">current period of the time schedule</param>
		/// <param name="intervalData">interval data must be given by the user</param>
		/// <param name="now">Current date & time stamp</param>
		private void Method2(TimeSchedulePeriod currentPeriod, double[][] intervalData, ref DateTime now) {
			bool firstRound = true;
			bool somethingToDo = true;
			double[][] thisIntervalData = intervalData;
			if(thisIntervalData == null) {
				thisIntervalData = currentPeriod.Method2IntervalData;
			}
			// distTimes holds each row's next absolute due time, measured from the start of the
			// period. intTimes holds each row's last offset from its mode.
			double[] distTimes = new double[thisIntervalData.Length];
			double[] intTimes = new double[thisIntervalData.Length];
			double holdUntil = System.Double.MaxValue;
			int firstRow = 0;
			double currentTime = 0;
			for(int rowIndex = 0; rowIndex < distTimes.Length; rowIndex++) {
				// The first turn comes from the row with the smallest first-time value, in column
				// 0, measured in seconds.
				if(thisIntervalData[rowIndex][0] < holdUntil) {
					holdUntil = thisIntervalData[rowIndex][0];
					firstRow = rowIndex;
				}
				distTimes[rowIndex] = thisIntervalData[rowIndex][0];
			}
			if(!currentPeriod.AlwaysRun && now.AddSeconds(holdUntil) > currentPeriod.EndDate) {
				holdUntil = (currentPeriod.EndDate - now).TotalSeconds; // end date & time
				holdUntil += 86400 ; // + 24h
				this.Hold(holdUntil);
				now = currentPeriod.EndDate.AddDays(1);
				return;
			}
			if(holdUntil > 0) {
				this.Hold(holdUntil);
				now = now.AddSeconds(holdUntil);
			}
			currentTime += holdUntil;
			while(somethingToDo) { // until the current time is bigger than period's end date & time				
				if(chansToCancelTurn > 0) { // do we need to cancel?
					double Cancel = Distr.Uniform(0,1);
					if(Cancel <= chansToCancelTurn) {
						firstRound = false;
					}
					else {
						firstRound = true;
					}
				}
				if(firstRound) {
					allowedToPerformTask = true;
					Callback(TimeSchedule.SignalType.PerformTask);
					this.Hold(0);
					allowedToPerformTask = false;
				}
				else {
					Callback(TimeSchedule.SignalType.CancelledTurn);
				}
				// Each row is {first time, min, mode, max}. Only the row that just fired is
				// redrawn.
				holdUntil = Distr.Triangular(thisIntervalData[firstRow][1], thisIntervalData[firstRow][2],thisIntervalData[firstRow][3]);
				holdUntil -= thisIntervalData[firstRow][2];
				// The next due time is currentTime + draw, since the offset terms cancel:
				// -intTimes + (draw - mode) + mode + currentTime. Example: currentTime 100 with a
				// draw of 30 gives 130, minus the row's last offset.
				distTimes[firstRow] = -intTimes[firstRow]+ holdUntil + thisIntervalData[firstRow][2]+currentTime;
				intTimes[firstRow] = holdUntil;
				holdUntil = System.Double.MaxValue;
				for(int rowIndex = 0; rowIndex < distTimes.Length; rowIndex++) {
					if(distTimes[rowIndex] < holdUntil) {
						holdUntil = distTimes[rowIndex];
						firstRow = rowIndex;
					}
				}
				if(!currentPeriod.AlwaysRun && now.AddSeconds(holdUntil-currentTime) > currentPeriod.EndDate.AddDays(1)) {
					holdUntil = (currentPeriod.EndDate - now).TotalSeconds; // end date & time
					holdUntil += 86400 ; // + 24h
					this.Hold(holdUntil);
					now = currentPeriod.EndDate.AddDays(1);
					somethingToDo = false;
				}
				else if(holdUntil != 0) {
					// holdUntil is absolute, so it is turned into a relative wait before holding.
					holdUntil -= currentTime;
					this.Hold(holdUntil);
					now = now.AddSeconds(holdUntil);
					currentTime += holdUntil;
				}
			}
		}
		#endregion
		#region properties
		/// <summary>
		/// Get property to check if this time schedule process allows performing core tasks
		/// </summary>
		public bool AllowedToPerformTask {
			get 
			{
				// A positive ForceAllowSearch overrides the schedule. IsAccordingToSchedule
				// ignores it.
				if(ForceAllowSearch > 0) {
					return true;
				}
				return allowedToPerformTask;
			}
		}
		/// <summary>
		/// Get property to check if this time schedule process allows PeakSearch without ForceAllowSearch
		/// </summary>
		public bool IsAccordingToSchedule {
			get {
				return allowedToPerformTask;
			}
		}
		/// <summary>
		/// Set & get property dictating probability by which this period does not trigger!
		/// </summary>
		public double ChansToCancelTurn {
			get {
				return chansToCancelTurn;
			}
			set {
				chansToCancelTurn = value;
			}
		}
		/// <summary>
		/// Get or set by which method this time schedule works
		/// </summary>
		public short Method {
			get {
				return method;
			}
			set {
				// Values outside 1..3, or equal to the current method, are ignored without error,
				// and no periods are touched.
				if(value != method && value >= 1 && value <= 3)
				{
					method = value;
					try {
						if(value == 1) {
							for(int index = 0; index < Periods.Count; index++) {
								((TimeSchedulePeriod)Periods[index]).SetMethod2Use(true);
							}
						}
						else {
							for(int index = 0; index < Periods.Count; index++) {
								((TimeSchedulePeriod)Periods[index]).SetMethod2Use(false);
							}
						}
					} 
					catch {
					}
				}
			}
		}
		public bool UseDataPerPeriod {
			get {
				return this.useDataPerPeriod;
			}
			set {
				if(useDataPerPeriod != value)
				{
					useDataPerPeriod = value;
				}
			}
		}
		public int NumberOfPeriods {
			get {
				return this.Periods.Count;
			}
		}
		#endregion
	}
}
