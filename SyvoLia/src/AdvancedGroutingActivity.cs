/*
 * Implements a grouting activity that tracks individual holes. Raising TotalRounds adds one
 * setup's worth of holes to TotalHoles. GetNextHoleNumber and ReserveHole hand out hole numbers,
 * HolesStarted keeps each started hole's phase, lock and drilled length, and HoleDone removes a
 * hole and counts it. Only the settings are serialized, so hole progress and counters start from
 * zero after loading.
 */
using System;
using SimCore;
using Framework.Serialization;

namespace SyvoLia.Baseclasses {
	[Serializable]
	public class AdvancedGroutingActivity : Activity, System.Runtime.Serialization.ISerializable {

		public bool UseEasySettings;
		public int DrillbitID = -1;
		/// <summary>
		/// Null until the first ReserveHole. HoleDone, ReleaseHole, SetHoleLengthDone and
		/// UpdateHole use it without a null check, so they need a reserve first.
		/// </summary>
		DrillHoleList HolesStarted;
		double lengthPerSetup = 3.0;
		double holeLength = 2.0;
		int holesPerSetup = 10;

		int totalRounds = 0;
		internal int TotalHoles = 0;
		internal int HolesDone;

		public AdvancedGroutingActivity() : base(ActivityTypeEnum.Grouting) {}

		#region Serialization
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);

			info.AddValue("AdvGroutingActivityVersion", 1);

			info.AddValue("EasySettings", UseEasySettings);
			info.AddValue("DrillbitID", DrillbitID);

			info.AddValue("grL_Setup", lengthPerSetup);
			info.AddValue("grHLength", holeLength);
			info.AddValue("grH_Setup", holesPerSetup);
		}

		/// <summary>
		/// The version is read but not used. A missing entry ends the try block, so it and every
		/// later field keep their defaults.
		/// </summary>
		protected AdvancedGroutingActivity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
			info.GetInt32("AdvGroutingActivityVersion");
			try {
				UseEasySettings = info.GetBoolean("EasySettings");
				DrillbitID = info.GetInt32("DrillbitID");

				lengthPerSetup = info.GetDouble("grL_Setup");
				holeLength = info.GetDouble("grHLength");
				holesPerSetup = info.GetInt32("grH_Setup");
			}
			catch (Exception) {
			}
		}
		#endregion

		#region Internal functions
		/// <summary>
		/// Throws only when holes are already tracked and none are left. A hole with the same
		/// number is reused; otherwise a new one is made with the current holeLength. Either way
		/// the hole is locked and given the phase.
		/// </summary>
		public void ReserveHole(int holeNumber, int phase) {
			if ((HolesStarted != null) && (this.TotalHolesLeft == 0)) {
				throw new Exception("There doen't exist any holes to reserve for grouting!");
			}

			DrillHole newHole = null;
			if (HolesStarted == null) {
				HolesStarted = new DrillHoleList();
			} else {
				newHole = HolesStarted.FindDrillHole(holeNumber);
			}
			if (newHole == null) {
				newHole = new DrillHole(holeNumber, this.holeLength);
				HolesStarted.Add(newHole);
			}
			newHole.Locked = true;
			newHole.Phase = phase;
		}

		/// <summary>
		/// Counts only when RemoveHole reports a removal, so a repeated call for the same hole is
		/// counted once.
		/// </summary>
		public void HoleDone(int holeNumber) {
			if (HolesStarted.RemoveHole(holeNumber)) {
				HolesDone++;
			}
		}

		/// <summary>
		/// Every hole has the same length, whatever its number.
		/// </summary>
		public double GetHoleLength(int holeNumber) {
			return this.holeLength;
		}

		public void ReleaseHole(int holeNumber) {
			DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
			hole.Locked = false;
		}

		public double GetHoleLengthDone(int holeNumber) {
			if (HolesStarted != null) {
				DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
				if (hole != null) {
					return hole.CurrentDrilledLength;
				}
			}
			return 0;
		}

		/// <summary>
		/// First returns a started hole that FindFirstFreeDrillHole yields, together with its
		/// phase. Otherwise it numbers a new hole as done plus started. For example, TotalHoles 20,
		/// HolesDone 5 and 3 started gives 20 - 15 + 3 = 8. It returns -1 when no holes are left or
		/// every remaining hole is already started.
		/// </summary>
		public int GetNextHoleNumber(out int phase) {
			phase = 0;
			if (HolesStarted != null) {
				DrillHole d = HolesStarted.FindFirstFreeDrillHole(0, null);
				if (d != null) {
					phase = d.Phase;
					return d.HoleNumber;
				}
			}
			if (this.TotalHolesLeft == 0) {
				return -1;
			}
			if (HolesStarted == null) {
				return this.TotalHoles - this.TotalHolesLeft;
			}
			if (this.TotalHolesLeft == HolesStarted.Count) {
				//Did not find holes for starting but there exist some other started holes.
				return -1;
			}
			return this.TotalHoles - this.TotalHolesLeft + HolesStarted.Count;
		}

		public void SetHoleLengthDone(int holeNumber, double length) {
			DrillHole hole = HolesStarted.FindDrillHole(holeNumber);
			hole.CurrentDrilledLength = length;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// The drill bit check runs only when the base check passed. The result is false whenever
		/// Error is non-empty, including text left by the base.
		/// </summary>
		public override bool Verify(out string Error) {
			Error = "";

			bool res = base.Verify(out Error);
			if (res) {
				if (!this.UseEasySettings) {
					if (this.DrillbitID <= 0) {
						Error = Error + "Drill bit for advanced long hole drilling activity not set!\n";
					}
				}
			}

			if (Error != "") {
				return false;
			}

			return true;
		}

		/// <summary>
		/// A lengthDone of zero or below keeps the stored length. The phase is always updated.
		/// </summary>
		public void UpdateHole(int holeNumber, int phase, double lengthDone) {
			DrillHole hole = null;
			hole = HolesStarted.FindDrillHole(holeNumber);
			if (lengthDone > 0) {
				hole.CurrentDrilledLength = lengthDone;
			}
			hole.Phase = phase;
		}

		public override int ActivityLevel { get { return 1; } }


		public override ActivityStatus CreateActivityStatus() {
			return new AdvancedActivityStatus(null, this, LoadingTransportLockModeEnum.Any);
		}
		#endregion

		public int TotalHolesLeft {
			get {
				return this.TotalHoles - this.HolesDone;
			}
		}

		public double LengthPerSetup {
			get {
				return lengthPerSetup;
			}
			// Zero is accepted; only negative values throw.
			set {
				if (value < 0) {
					throw new Exception("The length per setup for grouting activity must be above 0!");
				}
				lengthPerSetup = value;
			}
		}

		public double HoleLength {
			get {
				return holeLength;
			}
			set {
				if (value <= 0) {
					throw new Exception("The hole length for grouting activity must be above 0!");
				}
				holeLength = value;
			}
		}

		public int HolesPerSetup {
			get {
				return holesPerSetup;
			}
			set {
				if (value <= 0) {
					throw new Exception("The holes per setup for grouting activity must be above 0!");
				}
				holesPerSetup = value;
			}
		}

		public int TotalRounds {
			get {
				return this.totalRounds;
			}
			// Any increase adds exactly one setup's holes, however large the step: 0 to 3 with 10
			// holes per setup adds 10. A decrease never removes holes.
			set {
				if (value > totalRounds) {
					this.TotalHoles += holesPerSetup;
				}
				totalRounds = value;
			}
		}
	}
}
