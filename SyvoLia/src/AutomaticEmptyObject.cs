/*
 * Holds validated settings for periodic automatic emptying: the interval, the amount in kilos and
 * a 0–100 chance. Emptying can be limited to a yearly window. GetAmontInKilos returns the amount
 * only when IsActive accepts the date.
 */
using System;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class AutomaticEmptyObject {
		public bool AlwaysWork = true;
		public DateTime StartDuringYear = DateTime.Now;
		public DateTime EndDuringYear = DateTime.Now;
		private double timeBetweenAutomaticEmpty;
		private double automaticEmptyAmountInKilos;
		/// <summary>
		/// The setter keeps this between 0 and 100 inclusive.
		/// </summary>
		private int chansToAutomaticEmpty;

		public AutomaticEmptyObject(double timeBetweenEmpty, double automaticEmptyAmount) {
			this.TimeBetweenAutomaticEmpty = timeBetweenEmpty;
			this.AutomaticEmptyAmountInKilos = automaticEmptyAmount;
		}

		public double GetAmontInKilos(DateTime date) {
			if (this.IsActive(date)) {
				return automaticEmptyAmountInKilos;
			}
			return 0;
		}

		/// <summary>
		/// Places the start month and day in the date's year, moving it back a year if it falls
		/// after the date. The end is then placed in the start's year, moving it forward a year if
		/// it falls before the start, so windows can wrap over the new year. Example: Nov 1 to Feb
		/// 28 checked on Jan 15 2021 gives Nov 1 2020 to Feb 28 2021, so true. The end is midnight,
		/// so later times on the end day fall outside.
		/// </summary>
		public bool IsActive(DateTime date) {
			if (this.AlwaysWork) {
				return true;
			}

			//start date should be the same year as date we check
			DateTime start = new DateTime(date.Year, this.StartDuringYear.Month, this.StartDuringYear.Day);

			if (start > date) {
				start = start.AddMonths(-12);
			}

			DateTime end = new DateTime(start.Year, this.EndDuringYear.Month, this.EndDuringYear.Day);
			
			if (end < start) {
				end = end.AddMonths(12);
			}

			if (date >= start && date <= end) {	//If date is inside the period
				return true;
			}

			return false;
		}

		public double TimeBetweenAutomaticEmpty {
			get {
				return timeBetweenAutomaticEmpty;
			}
			set {
				if (value < 0) {
					throw new Exception("The time between automatic emptying must be 0 or above!");
				}
				timeBetweenAutomaticEmpty = value;
			}
		}

		public double AutomaticEmptyAmountInKilos {
			get {
				return automaticEmptyAmountInKilos;
			}
			set {
				if (value < 0) {
					throw new Exception("Automatic empty amount must be 0 or above.");
				}
				automaticEmptyAmountInKilos = value;
			}
		}

		public int ChansToAutomaticEmpty {
			get {
				return chansToAutomaticEmpty;
			}
			set {
				if (value < 0 || value > 100) {
					throw new Exception("Chans to empty must be between 0 and 100!");
				}
				chansToAutomaticEmpty = value;
			}
		}
	}
}
