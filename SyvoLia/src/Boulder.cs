/*
 * Simulates boulders that interrupt the extraction of rock at one location. Each fetched amount
 * counts down a randomly drawn number of kilos, either per rock type or in one shared counter.
 * When the count runs out, a boulder blocks further fetching, a lognormal fix time is drawn and
 * the callback reports false. The fix then runs on its own timer or by holding the calling
 * simulation process. When it completes, the exhausted counters are redrawn and the callback
 * reports true.
 */
namespace SyvoLia.Baseclasses
{
	using System;
	using SimCore;
	public class Boulder
	{
		#region private vars
		/// <summary>
		/// Index 0 holds the ore setting and index 1 the waste setting; zero disables boulders for
		/// that slot.
		/// </summary>
		private long[] KilosBetweenBoulder = new long[2]; // how often will a boulder appear
		/// <summary>
		/// Int32.MinValue marks a slot whose draw came back zero, so that slot never counts down
		/// again.
		/// </summary>
		private long[] KilosUntilNextBoulder = new long[2]; // counter that counts down
		bool HandleRocktypesDifferent = true;

		/// <summary>
		/// Holds the mu and sigma of the underlying normal distribution, not the mean and deviation
		/// passed in.
		/// </summary>
		private double[] OreHandlingTime = new double[2]; // lognormal in seconds
		private double[] WasteHandlingTime = new double[2];

		private bool m_HasBoulder = false; // after boulderevent this var is set to true
		public bool FixedAutomatically = true;
		private CProcess FixProcess;
		private double m_Time2Fix = 0;
		private WaitTime FixBoulderProcess = null;
		private BoulderEventDelegate BoulderEventCallback = null;
		#endregion

		public delegate void BoulderEventDelegate(bool boulderFixed);

		public bool ShallFixBoulderNow;

		public Boulder(int[] oreData, int[] wasteData, bool DifferRockTypes, bool fixAutomatically, BoulderEventDelegate fixedCallback)
		{
			// data is :
			// 0 --> frequency
			// 1 --> log normal mean value
			// 2 --> log normal deviation

			// ore
			double z = (double)oreData[1];
			double s = (double)oreData[2];

			// Converts the requested mean z and deviation s into lognormal mu and sigma; for
			// example, z = 100 and s = 0 give mu = ln 100 ≈ 4.61 and sigma = 0, so every draw is
			// 100.
			OreHandlingTime[0] = Math.Log((z * z)/Math.Sqrt(z * z + s * s));
			OreHandlingTime[1] = Math.Sqrt(Math.Log((z * z + s * s)/(z * z)));

			// waste
			z = (double)wasteData[1];
			s = (double)wasteData[2];

			WasteHandlingTime[0] = Math.Log((z * z)/Math.Sqrt(z * z + s * s));
			WasteHandlingTime[1] = Math.Sqrt(Math.Log((z * z + s * s)/(z * z)));

			HandleRocktypesDifferent = DifferRockTypes;

			this.KilosBetweenBoulder[0] = oreData[0];
			this.KilosBetweenBoulder[1] = wasteData[0];

			KilosUntilNextBoulder[0] = GetFrequency(RockTypeEnum.Ore);
			KilosUntilNextBoulder[1] = GetFrequency(RockTypeEnum.Waste);

			// A zero draw, from a zero frequency or ten failed draws, disables that slot.
			if (KilosUntilNextBoulder[0] == 0)
				KilosUntilNextBoulder[0] = Int32.MinValue;
			if (KilosUntilNextBoulder[1] == 0)
				KilosUntilNextBoulder[1] = Int32.MinValue;

			this.FixedAutomatically = fixAutomatically;
			this.BoulderEventCallback = fixedCallback;
		}

		#region public
		public void Stop2Fix()
		{
			// Wakes a process still held in Start2Fix so it leaves its hold before the fix is
			// done, then forgets it.
			if (m_Time2Fix != 0 && FixProcess != null)
				FixProcess.ReActivate();
			FixProcess = null;
		}

		/// <summary>
		/// Clears any pending boulder and redraws both counters exactly as the constructor does.
		/// </summary>
		public void reset()
		{
			m_HasBoulder = false;
			m_Time2Fix = 0;

			KilosUntilNextBoulder[0] = GetFrequency(RockTypeEnum.Ore);
			KilosUntilNextBoulder[1] = GetFrequency(RockTypeEnum.Waste);

			if (KilosUntilNextBoulder[0] == 0)
				KilosUntilNextBoulder[0] = Int32.MinValue;
			if (KilosUntilNextBoulder[1] == 0)
				KilosUntilNextBoulder[1] = Int32.MinValue;

			ShallFixBoulderNow = false;
		}

		public void GetAmount(long Amount, RockTypeEnum rocktype)
		{
			// Callers must wait for the fix before fetching again.
			if (HasBoulder)
				throw new Exception("Cannot fetch more from location! There is already a boulder!");

			if (HandleRocktypesDifferent)
			{
				if (KilosUntilNextBoulder[(int)rocktype] != Int32.MinValue)
				{
					KilosUntilNextBoulder[(int)rocktype] -= Amount;
					if (KilosUntilNextBoulder[(int)rocktype] <= 0)
						m_HasBoulder = true;
				}
			}
			else
			{
				// With shared handling, ore and waste both drain the single counter in slot 0.
				if (KilosUntilNextBoulder[(int)0] != Int32.MinValue)
				{
					KilosUntilNextBoulder[0] -= Amount;
					if (KilosUntilNextBoulder[0] <= 0)
						m_HasBoulder = true;
				}
			}

			if (HasBoulder)
			{
				// The fix time follows the rock type of the amount that triggered the boulder.
				m_Time2Fix = GetHandlingTime(rocktype);
				BoulderEventCallback.Invoke(false);
			}
		}

		public int GetHandlingTime(RockTypeEnum rockType)
		{
			double z = 0;
			double s = 0;
			if (HandleRocktypesDifferent && (rockType != RockTypeEnum.Ore))
			{
				z = WasteHandlingTime[0];
				s = WasteHandlingTime[1];
			}
			else
			{
				z = OreHandlingTime[0];
				s = OreHandlingTime[1];
			}

			// A mu of zero, such as from mean 1 with deviation 0, yields no handling time.
			if (z != 0)
			{
				int retVal = 0;

				int tries = 0;
				// Redraws until the truncated sample is positive, giving up after ten tries and
				// returning 0.
				while (tries < 10 && (retVal = (int)Simulator.GlobalDistribution.Lognormal(z, s)) <= 0)
				{
					tries++;
				}
				if (tries < 10) return retVal;
				else Console.WriteLine("Boulder frequency cannot return valid value, despite of 10 tries!");
			}
			return 0;
		}
		#endregion

		#region properties
		public bool HasBoulder
		{
			get
			{
				return m_HasBoulder;
			}
		}

		public double Time2Fix
		{
			get
			{
				return m_Time2Fix;
			}
		}
		#endregion

		#region private
		public void Start2Fix(CProcess p)
		{
			if (FixedAutomatically)
			{
				// The timer is created once and then reused with the new duration; when it fires
				// it calls BoulderFixed(object).
				if (FixBoulderProcess == null)
				{
					FixBoulderProcess = new WaitTime(BoulderFixed, m_Time2Fix, null);
					FixBoulderProcess.Activate();
				}
				else
				{
					FixBoulderProcess.Time = m_Time2Fix;
					FixBoulderProcess.DoAgain();
				}
			}
			else
			{
				double t = Simulator.Instance.CurrentSimulationTime;
				FixProcess = p;
				// The hold may end early when Stop2Fix reactivates the process, so only the
				// elapsed time is subtracted; for example, 120 s held and woken after 45.5 s
				// leaves 74.5 s for the next call.
				FixProcess.Hold(m_Time2Fix);
				m_Time2Fix -= Simulator.Instance.CurrentSimulationTime - t;
				// Rounding to two decimals lets small floating-point leftovers reach exactly zero.
				m_Time2Fix = Math.Round(m_Time2Fix, 2);
				if (m_Time2Fix == 0)
				{
					BoulderFixed();
					BoulderEventCallback.Invoke(true);
					// process is not stopped because of the hold(0)
					Stop2Fix();
					p.Hold(0);
				}
			}
		}

		private int GetFrequency(RockTypeEnum rocktype)
		{
			long Frequency = 0;
			if (!HandleRocktypesDifferent)
				Frequency = KilosBetweenBoulder[0];
			else
				Frequency = KilosBetweenBoulder[(int)rocktype];


			if (Frequency != 0)
			{
				int retVal = 0;

				int tries = 0;
				// Draws the kilos until the next boulder from an exponential distribution
				// parameterised by the configured frequency, with the same ten-try limit.
				while (tries < 10 && (retVal = (int)Simulator.GlobalDistribution.Exponential((double)Frequency)) <= 0)
				{
					tries++;
				}
				if (tries < 10) return retVal;
				else Console.WriteLine("Boulder frequency cannot return valid value, despite of 10 tries!");
			}
			return 0;
		}

		private void BoulderFixed(object status)
		{
			BoulderFixed();
			BoulderEventCallback.Invoke(true);
		}

		private void BoulderFixed()
		{
			m_HasBoulder = false;
			m_Time2Fix = 0;

			ShallFixBoulderNow = false;

			// Only slots that are exhausted and not disabled get a new draw, so a partly used
			// counter keeps its remaining kilos.
			if (KilosUntilNextBoulder[0] != Int32.MinValue && KilosUntilNextBoulder[0] <= 0)
				KilosUntilNextBoulder[0] = GetFrequency(RockTypeEnum.Ore);

			if (KilosUntilNextBoulder[1] != Int32.MinValue && KilosUntilNextBoulder[1] <= 0)
				KilosUntilNextBoulder[1] = GetFrequency(RockTypeEnum.Waste);
		}
		#endregion private
	}
}
