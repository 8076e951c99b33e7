using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Resources;
using System.Runtime.Serialization;
using SimCore;
using SimBasics;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	#region CLASS AVAILABILITY
	
	/// <summary>
	/// The Mtbf class isn't compatible with the simulator calendar. Therefore
	/// this class uses the mtbf class as an underlying class to keep track
	/// of breakdowns.
	/// </summary>
	[Serializable]
	public partial class Availability : ISerializable
	{
		#region CONSTANTS
		private const int MAX = 4;
		#endregion
		#region CLASS VARIABLES
		public bool Enabled = false;
		/// <summary>
		/// Name of process using this Availability object
		/// </summary>
		public string NameProcess = "";
		/// <summary>
		/// Object instance of the mtbf class that has the main responsibility for
		/// performin availability.
		/// Availability class is mainly a wrapper around this class which contains
		/// information about an up to 4 stepped MTBF values with belonging
		/// availability.
		/// </summary>
		private CMTBF Mtbf = null;
		/// <summary>
		/// Keeps tract of what index we are using to fetch availablitity data.
		/// </summary>
		private int CurrentIndex = 0;
		private bool Initialized = false;
		private CMTBF.MTBFDelegate m_FailureCallback;
		private bool					FailureOccurred = false;
		private bool	m_TestMode = false;
		private double	m_CurrentOpSeconds;
		private bool	FailedReported = false;
		/// <summary>
		/// Easier availability calculation. Expressed in percentage: 75 -> availability = 0.75
		/// Is effectively interpreted as: every fourth hour it fails with a duration of one hour.
		/// Only valid if UseEasyAvailability = true
		/// </summary>
		public int			AvailabilityEasy = 75;
		/// <summary>
		/// Seconds leading up to the new MTBF/MTTR value.
		/// -1 on third pos = same as infinity second
		/// </summary>
		private int[]		LimitSeconds = new int[MAX];
		/// <summary>
		/// MtbfDataSeconds[stepped mtbf index, mtbf/mttr/mttrdev]
		/// Keeps MTBF, MTTR and MTTR deviation for each step n simulator seconds.
		/// </summary>
		private int[,]		MtbfDataSeconds = new int[MAX, 3];
		/// <summary>
		/// If true the easy availability calculation is used instead of the stepped MTBF data
		/// </summary>
		private bool	m_UseEasyAvailability = true;
		/// <summary>
		/// If true a broken object waits for the shift with ShiftGuid to be repaired.
		/// </summary>
		public bool UseShiftForRepair;
		public Guid ShiftGuid = Guid.Empty;
		/// <summary>
		/// Time between failures for the easy availability; -1 for the default.
		/// </summary>
		public int MtbfSecondsForEasyAvailability = -1;
		#endregion
		#region CONSTRUCTORS
		/// <summary>
		/// Create a simple and an empty MTBF object
		/// </summary>
		public 
			Availability ()
		{
		} //constructor
		#endregion
		#region SERIALIZATION
		protected Availability(SerializationInfo info, StreamingContext context)
		{
			LimitSeconds = (int[]) info.GetValue("Limits", typeof(int[]));
			//We have to do like this because binaryserialization in .NET cannot serialize
			//a 2D array 
			int[] temp = new int[12];
			temp = (int[]) info.GetValue("MTBFData", typeof(int[]));
			for(int i = 0; i < MAX; i++)
			{
				for(int x = 0; x < 3; x++)
				{
					// The flat array is column-major by field: element i + x*4 holds field x of
					// step i, so step 2's MTTR (x=1) sits at 6. The stride 4 must equal MAX and
					// match GetObjectData.
					MtbfDataSeconds[i,x] = temp[i + x*4];
				}
			}
			m_UseEasyAvailability = info.GetBoolean("UseEasyAvailability");
			AvailabilityEasy = info.GetInt32("AvailabilityEasy");
			m_TestMode = info.GetBoolean("TestMode");
			// Stored as a double and written by AddValue as a double, but read back with GetInt32,
			// so any fraction is dropped on load.
			m_CurrentOpSeconds = info.GetInt32("CurrentOpSeconds");
			//new property - cannot crash
			try
			{
				// Streams written before this key existed throw on the lookup; the catch leaves
				// Enabled at its default of false.
				Enabled = info.GetBoolean("availEnabled");
			}
			catch{}
			foreach (SerializationEntry e in info)
			{
				if (e.Name == "availShiftRepair") UseShiftForRepair = (bool)e.Value;
				else if (e.Name == "availShift") ShiftGuid = (Guid)e.Value;
				else if (e.Name == "availEasyMtbf") MtbfSecondsForEasyAvailability = (int)e.Value;
			}
		} //deserialization
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Limits",LimitSeconds);
			//We have to do like this because binaryserialization in .NET cannot serialize
			//a 2D array 
			int[] temp = new int[MAX*3];
			for(int i = 0; i < MAX; i++)
			{
				for(int x = 0; x < 3; x++)
				{
					// Same layout as the deserializing constructor: i + x*4, so 12 entries hold
					// MTBF for all steps first, then MTTR, then MTTR deviation.
					temp[i + x*4] = MtbfDataSeconds[i,x];
				}
			}
			info.AddValue("MTBFData",temp);
			info.AddValue("UseEasyAvailability",m_UseEasyAvailability);
			info.AddValue("AvailabilityEasy",AvailabilityEasy);
			info.AddValue("TestMode",m_TestMode);
			info.AddValue("CurrentOpSeconds",m_CurrentOpSeconds);
			info.AddValue("availShiftRepair", UseShiftForRepair);
			info.AddValue("availShift", ShiftGuid);
			info.AddValue("availEasyMtbf", MtbfSecondsForEasyAvailability);
			info.AddValue("availEnabled",Enabled);
		} //serialization
		#endregion

		#region METHODS
		/// <summary>
		/// Starts the Mtbf object
		/// </summary>
		public void Start() 
		{
			// Once every step has been used up (CurrentIndex == MAX), or while Enabled is false,
			// Start leaves the breakdown process untouched.
			if (CurrentIndex < MAX && Enabled) 
			{
				if (!Initialized) 
				{
					if (Mtbf == null) 
					{
						Mtbf = new CMTBF(new CMTBF.MTBFDelegate(MtbfCallback), false);
						Mtbf.TestMode = m_TestMode;
						//if no process name was set=> Create a generic one
						if(Mtbf.ThreadName == "")
						{
							Mtbf.SetName(String.Format("MTBF-{0}:{1}",NameProcess,Simulator.Instance.CurrentSimulationTime));
							Mtbf.ThreadName = String.Format("MTBF-{0}:{1}",NameProcess,Simulator.Instance.CurrentSimulationTime);
						} //else all ok
					}//if
					else 
					{
						Mtbf.SetCallback(new CMTBF.MTBFDelegate(MtbfCallback));
					}//if
					//update seconds until next mtbf data
					if (LimitSeconds[CurrentIndex] > 0) 
						Mtbf.MaximumLimitSeconds = LimitSeconds[CurrentIndex]-m_CurrentOpSeconds;
					if (Mtbf.Terminated)
						Mtbf.UnTerminate();
					Mtbf.Activate();
					Initialized = true;
					// In stepped mode a zero limit marks an unused step, so checking is switched
					// off and Start returns before Continue is called.
					if (UseEasyAvailability || LimitSeconds[CurrentIndex] != 0)
					{
						if(UseEasyAvailability)
							Mtbf.Availability = this.AvailabilityEasy;
						else
						{
							if (LimitSeconds[CurrentIndex] > 0) 
								Mtbf.MaximumLimitSeconds = LimitSeconds[CurrentIndex]-m_CurrentOpSeconds;
							Mtbf.MTTRSeconds = MtbfDataSeconds[CurrentIndex,1];
							Mtbf.MTTRdev = MtbfDataSeconds[CurrentIndex,2];
							Mtbf.MTBFSeconds = MtbfDataSeconds[CurrentIndex,0];
						}//Easy availability if
						Mtbf.Enabled=true;
					} //Enabled
					else 
					{
						Mtbf.Enabled=false; //disable availability checking
						return;
					} //else
				}//Initialized
				//if failure has occurred but no repair has been made yet then
				//keep break going
				if (FailureOccurred && Mtbf.Time2Repair > 0)
					MtbfCallback(true, AvailabilitySourceEnum.Time);
				else if (FailureOccurred)
				{
					Mtbf.NewMTBFPeriod();
					FailureOccurred = false;
				}
				Mtbf.Continue();
			} //if
		} //Start
		/// <summary>
		/// Pause process (to be more correct: Pause time consumption)
		/// No errors will occur during pause and when continuing
		/// the execution will continue even if another mtbf-data segment
		/// was encountered sice last pause.
		/// </summary>
		public void Pause() 
		{
			if ((Mtbf!=null)&&Enabled)
				Mtbf.Halt();
		} //Pause()
		/// <summary>
		/// To see that all LimitSecond properties are of the form: LimSec[i] < LimSec[i+1] and
		/// that all MTBF, MTTR and MTTR dev. has values larger than 0 for given LimitSecond properties
		/// </summary>
		/// <param name="Error">Error in string form</param>
		/// <returns>True if no error. False if error</returns>
		public bool Verify(out string Error) 
		{
			Error = "";
			int LastLimit = 0;
			bool Checked = false;
			//if easy availability calculation then no need for extra tests
			if (UseEasyAvailability) 
			{
				// Zero and values above 100 are rejected; the accepted range is 1 to 100.
				if (AvailabilityEasy <= 0 || AvailabilityEasy > 100)	
					Error += "Easy availability must be between 0 and 100!\n";
			}
			else 
			{
				for (int i=0; i<LimitSeconds.Length; i++) 
				{
					Checked = false;
					// A negative limit means the step never ends, so its data is checked without
					// changing LastLimit; a negative entry in the middle does not stop later steps
					// being compared with the earlier limit.
					if (LimitSeconds[i] < 0) //infinite
					{
						Checked = true;
					}
					else if (LimitSeconds[i] <= 0) 
					{
						break;
					} //if
					else if (LimitSeconds[i] >LastLimit) 
					{
						LastLimit = LimitSeconds[i];
						Checked = true;
					}
					else 
					{
						Error += String.Format("Upper limit for MTBF entry no {0} is less than then previous post!\n",i+1);
					}//if
					//General checks of MTBF MTTR info.
					if (Checked) 
					{
						if (MtbfDataSeconds[i,0] <= 0) 
						{
							Error += String.Format("MTBF data at MTBF entry no {0} is less or equal to 0!\n",i+1);
						}
						if (MtbfDataSeconds[i,1] < 0) 
						{
							Error += String.Format("MTTR data at MTBF entry no {0} is less than 0!\n",i+1);
						}
						if (MtbfDataSeconds[i,2] < 0) 
						{
							Error += String.Format("MTTR deviation data at MTBF entry no {0} is less or equal to 0!\n",i+1);
						} //if
					} //if
				} //for
			} //if
			if (Error!="") 
			{
				return false;
			}
			else 
			{
				return true;
			} //if
		} //Verify()
		/// <summary>
		/// Sets all stepped availability data for given index
		/// index[0..3] valid. All other indexes ignored.
		/// Note: amount of steps are constanst at 4.
		/// </summary>
		public void SetMTBFInfo(int limitIndex, int limitOperatingSeconds, int mtbf, int mttr, int mttrdev) 
		{
			// limitIndex outside 0..3 throws IndexOutOfRangeException from the arrays.
			LimitSeconds[limitIndex] = limitOperatingSeconds;
			MtbfDataSeconds[limitIndex, 0] = mtbf;
			MtbfDataSeconds[limitIndex, 1] = mttr;
			MtbfDataSeconds[limitIndex, 2] = mttrdev;
		} //SetMTBFInfo
		/// <summary>
		/// Gets all stepped availablitity data for given index [0..3]
		/// depending on which step you want to see.
		/// </summary>
		public void GetMTBFInfo(int index, out int limitSeconds, out int mtbf, out int mttr, out int mttrdev) 
		{
			limitSeconds = LimitSeconds[index];
			mtbf = MtbfDataSeconds[index,0];
			mttr = MtbfDataSeconds[index,1];
			mttrdev = MtbfDataSeconds[index,2];
		} //GetMTBFInfo
		/// <summary>
		/// Sets the calculation mode for availablity
		/// </summary>
		/// <param name="useEasyAvailability">If true then UseEasyAvailability = true else UseEasyAvailability = false</param>
		public void SetMode(bool useEasyAvailability) 
		{
			m_UseEasyAvailability  = useEasyAvailability;
		} //SetMode
		/// <summary>
		/// Kills the current process (if not stepped availabilty was used)
		/// Use verify first if not sure about data
		/// </summary>
		public void terminate() 
		{
			
			if (Mtbf != null)
				Mtbf.terminate();
			Initialized = false;
		} //terminate
		/// <summary>
		/// Resets the class to its initial state
		/// </summary>
		public void reset() 
		{
			if (Mtbf != null) 
			{
				Mtbf.Reset();
			}
			CurrentIndex = 0;
			FailedReported = false;
			// terminate is called after Mtbf.reset; it clears Initialized but leaves the Mtbf
			// object in place for the next Start.
			this.terminate();
		}
		/// <summary>
		/// Starts the 2repair procedure of the underlying MTBF object.
		/// 20090112
		/// Fixed bug: Obstacle timer would end as well as failure was forgotten if
		/// repairnow was called while a failure was already set.
		/// </summary>
		/// <param name="p">CProcess which wishes to start repair</param>
		public void Start2Repair(CProcess p)
		{
			if (Mtbf != null) 
			{
				FailedReported = false;
				Mtbf.Start2Repair(p);
			}
		}
		/// <summary>
		/// Stops repair
		/// </summary>
		public void StopRepair() 
		{
			if (Mtbf != null) 
			{
				Mtbf.Stop2Repair();
			}
		}

		/// <summary>
		/// Clones the serialized state of this object
		/// </summary>
		/// <returns>A replica of this object</returns>
		public Availability Clone() 
		{
			Availability av = null;
			try 
			{
				av = new Availability();
				av.LimitSeconds = (int[]) LimitSeconds.Clone();
				av.MtbfDataSeconds = (int[,]) MtbfDataSeconds.Clone();
				av.m_UseEasyAvailability = m_UseEasyAvailability;
				av.AvailabilityEasy = AvailabilityEasy;
				av.m_TestMode = m_TestMode;
				// Operating seconds are rounded to a whole number here; runtime state such as the
				// current index, the MTBF object and the callback is not copied.
				av.m_CurrentOpSeconds = Convert.ToInt32(m_CurrentOpSeconds);
				av.Enabled = Enabled;
			}
			catch (Exception e) 
			{
				av = null;
				Console.WriteLine(e.Message);
			}//try
			return av;
		}

		/// <summary>
		/// Sets time4repair to zero (current repair procedure to finish)
		/// </summary>
		public void RepairInstantly() 
		{
			if (Mtbf != null) 
			{
				FailedReported = false;
				Mtbf.RepairNow();
			}
		}

		/// <summary>
		/// Calculates the index from the second argument and sets the current
		/// mtbf based upon this.
		/// </summary>
		/// <returns>Time of next MTBF (mean time between failure) point</returns>
		private int SetCurrentMTBFData(int operatingSeconds) 
		{
			// Returns 0 and leaves the index unchanged while the process is running.
			if (!Initialized) 
			{
				int i = 0;
				if (UseEasyAvailability) 
				{
					CurrentIndex = 0;
				}
				else 
				{
					//calculate index i (starting index) to check for Mtbf triggering from
					i = 0;
					//found spot
					while(i < LimitSeconds.Length && LimitSeconds[i] > 0 && LimitSeconds[i] <= operatingSeconds)
						i++; 
					// Past the last used step: CurrentIndex is set to MAX, which keeps Start from
					// doing anything further.
					if (i >= LimitSeconds.Length || LimitSeconds[i] == 0) 
					{
						CurrentIndex = LimitSeconds.Length;
						return 0;
					}//if
					else 
					{
						CurrentIndex = i;
					}//if
				}//if
				return LimitSeconds[i];
			} //if
			else 
			{
				return 0;
			} //if
		} //SetCurrentMTBFData
		/// <summary>
		/// CALLBACK
		/// </summary>
		/// <param name="failure"></param>
		private void MtbfCallback(bool failure, AvailabilitySourceEnum source) 
		{
			if (failure) 
			{
				// FailedReported keeps a single failure from being passed to the owning process
				// more than once; Start2Repair, RepairInstantly and reset clear it.
				if (!FailedReported)
				{
					//reopen this or set bool to true for last failure starting below
					FailureOccurred = true;
					//inform process that failure has occured (has to stop all work)
					m_FailureCallback(true, source);
					//stop reporting
					FailedReported = true;
				}
			} //if
			else 
			{ 
				//continue availability checking
				try 
				{
					Initialized = false; //start new availabilty sequence
					// After a repair finishes, the next Start moves to the following stepped
					// segment; once CurrentIndex reaches MAX, Start does nothing.
					if (!UseEasyAvailability)
						CurrentIndex++; //repaired so goto next mtbf segment
					//fixed deadlock!
					CMTBF OldMtbf = Mtbf;
					Mtbf = null;
					OldMtbf.terminate(); //Terminate old without deadlock 20050308
				} 
				catch (Exception e) 
				{
					Console.WriteLine(e.Message);
				}//try
			} //if
		} //MtbfCallback
		#endregion

		#region PROPERTIES
		/// <summary>
		/// Sets the callback of Mtbf to given callback
		/// Can only be set if Mtbf process (object) is uninitialized.
		/// Initialized == Started!
		/// </summary>
		public CMTBF.MTBFDelegate FailureCallback 
		{
			get { return m_FailureCallback; }
			set 
			{
				// Initialized is true from Start until terminate, reset or the end of a repair.
				if (!Initialized) 
				{
					m_FailureCallback = value;
				}
				else 
				{
					throw new Exception("Cannot set failure callback when running the mtbf process!");
				}
			}
		} //FailureCallback
		/// <summary>
		/// Gets and sets test mode which means changing calendars don't affect Mtbf
		/// </summary>
		public bool TestMode 
		{
			get { return m_TestMode; }
			set 
			{
				// Test mode may only change while the simulator is idle; the new value is also
				// passed to the underlying MTBF object if one exists.
				if (Simulator.Instance.State != SimulationStateEnum.ReadyForRestart)
					throw new Exception("Cannot set availability test mode while simulation is started!");
				m_TestMode = value;
				//if already set then set also in underlying process
				if (Mtbf != null) 
				{
					Mtbf.TestMode = value;
				} //if
			} //set
		} //TestMode
		/// <summary>
		/// Gets the amount of seconds until repair of unit is finished (equal to 0 if already repaired)
		/// </summary>
		public double Time4Repair 
		{
			get 
			{
				if (Mtbf != null) 
				{
					return Mtbf.Time2Repair;
				}
				else 
				{
					return 0;
				}//if
			} //get
		} //Time4Repair
		/// <summary>
		/// Current operating seconds for truck the availablity belongs to.
		/// To be used only when calendar hour offset has been moved forwards while
		/// class have been idle so this method is to handle "timeJumps" which are not
		/// registered in the process change calendar function call
		///
		/// WARNING! This property should normally not be used directly (example below):
		/// 
		/// Some process called A initialized this process with objectA and registrered as
		/// change calendar callback. Now A calls changeCalendar which also calls changeCalendar
		/// for this process is everything is alright but:
		/// 
		/// 
		/// If process A has(!) a jump in it's time line during his idle time
		/// (not a change calendar jump but a time step jump using SetHourOffsetInDays(1d)
		/// for an example.
		/// 
		/// The error is that this object doesn't know that a process jump has been made
		/// so mtbf periods triggering isn't possible since we don't know how much time
		/// has passed since last changeCalendar call.
		/// 
		/// Special notice:
		/// There should be an easier way to do this without even involving this class (check the live system code).
		/// </summary>
		public double CurrentOpSeconds 
		{
			set 
			{
				// Once all steps are used up CurrentIndex equals MAX and no limit is applied.
				if (CurrentIndex < MAX && LimitSeconds[CurrentIndex] > 0) 
				{
					if (Mtbf != null) 
					{
						//Since time consumption not enabled during jump set MtbfLimit to Jump value.
						//this will disable the maximum limit until still. But we will have a correct
						//value on the time when we started trying to find what MTBF to use below.
						//However we still need a good value on the max. seconds until next limit.
						//
						//if bigger than set a random number
						if (value > LimitSeconds[CurrentIndex]) 
						{
							Mtbf.MaximumLimitSeconds = 0;
						} //if
						else 
						{
							Mtbf.MaximumLimitSeconds = LimitSeconds[CurrentIndex]-value;
						} //if
					} //if
				} //if
				// The index has to be recomputed before the new value is stored; it only changes
				// while the process is not initialized.
				SetCurrentMTBFData((int)value);
				m_CurrentOpSeconds = value;
			} //set
		} //CurrentOpSeconds
		/// <summary>
		/// Fetches the amount of seconds until next stepped availability
		/// aka when the step (above the current) where the next MTBF=> MTTR
		/// distribution is going to happen.
		/// </summary>
		public double SecondsUntilMaximumLimit 
		{
			get 
			{
				if (Mtbf != null) 
				{
					return Mtbf.MaximumLimitSeconds;
				}
				else 
				{
					return -1;
				} //if
			} //get
		} //SecondsUntilMaximumLimit
		public bool Broken 
		{
			get 
			{
				if (Mtbf != null)
					return Mtbf.Broken;
				else
					return false;
			} //get
		} //Broken
		public int NumberOfMTBF 
		{
			get { return MAX;}
		} //NumberOfMTBF
		public bool UseEasyAvailability 
		{
			get { return m_UseEasyAvailability;}
			set { m_UseEasyAvailability = value; }
		} //UseEasyAvailability
		public int EasyAvailability
		{
			get { return AvailabilityEasy; }
			set { AvailabilityEasy = value; }
		}
		public bool IsActiveWithAvailability
		{
			get { return Enabled; }
		}
		/// <summary>
		/// The stepped MTBF values of step index [0..3] as availability data.
		/// </summary>
		public AvailabilityData this[int index]
		{
			get { return new AvailabilityData(LimitSeconds[index], MtbfDataSeconds[index, 0], MtbfDataSeconds[index, 1], MtbfDataSeconds[index, 2]); }
			set { SetMTBFInfo(index, value.LimitSeconds, (int)value.MtbfData.ValueList[0], value.MttrSeconds, value.MttrDeviation); }
		}
		public List<AvailabilityData> AvailabilityList
		{
			get
			{
				List<AvailabilityData> list = new List<AvailabilityData>();
				for (int i = 0; i < MAX; i++)
					list.Add(this[i]);
				return list;
			}
		}
		public double CurrentMtbfTime
		{
			// Throws NullReferenceException before the first Start and after each repair, since
			// Mtbf is null then.
			get {return Mtbf.CurrentMtbfTime;}
		}
		#endregion
	}//Availability
	#endregion //Availability
	#region class SequenceStatistic
	/// <summary>
	/// Tracks a list of SequenceObjects
	/// 20051003 Using ArrayList instead of a dictionary as list
	/// 20060707 Added serialization and deserialization methods + interface
	/// 20060707 Added last index of to get last index of a specific activity type
	/// </summary>
	///
	[Serializable]
	public class SequenceStatistic : IOwnedDataSerializableAndRecreatable
	{
		#region variables
		/// <summary>
		/// Holds the actual sequence for this sequence statistic object
		/// </summary>
		private ArrayList Sequence = new ArrayList();
		/// <summary>
		/// Last activity being found by FindSequenceAtDate
		/// </summary>
		private int LastFoundIndex = -1;
		/// <summary>
		/// For WP3 -- calculates utilization
		/// </summary>
		private double m_Utilization = 0;
		#endregion variables
		public int Add(SequenceObject obj)
		{
			//New in latest version. Fetch all activities that has been performed
			MineLayout.AddUnqueActivityTypePerformed(obj.Type,obj.TypeID,obj.ActivityName);
			return Sequence.Add(obj);
		}

		public void reset()
		{
			Sequence.Clear();
		}

		/// <summary>
		/// Fetches sequence object at given date
		/// </summary>
		/// <param name="date">Date to search for</param>
		/// <param name="simStartDate">Simulation start date</param>
		/// <param name="beWithin">If set to true then we need to have ActivityStartTime < date</param>
		/// <returns>Sequence object on success at given date. Null otherwise.</returns>
		public SequenceObject FindSequenceAtDate(DateTime date,DateTime simStartDate,bool beWithin)
		{
			if (Sequence != null)
			{
				// Times in sequence objects are seconds since the simulation start, so the date is
				// converted to that scale; the search assumes the list is sorted by time.
				double TimeValue = (date - simStartDate).TotalSeconds;
				SequenceObject so = null;
				for (int i=0;i<Sequence.Count;i++)
				{
					so = (SequenceObject)Sequence[i];
					if (so.EndTime >= TimeValue) 
					{
						if (!beWithin || so.StartTime <= TimeValue)
						{
							LastFoundIndex = i;
							return so;
						} //if
						else
						{
							// With beWithin, the first activity ending after the date but starting
							// after it too means the date falls in a gap, so the search stops and
							// returns null.
							i = Sequence.Count;
						} //if
					} //if
				} //for
			}
			LastFoundIndex = -1;
			return null;
		} //FindSequenceAtDate
		
		/// <summary>
		/// Gets the next sequence object.
		/// </summary>
		/// <returns>Reference to the next SequenceObject on success. Null otherwise.</returns>
		public SequenceObject GetNext()
		{
			if (Sequence != null)
			{
				// At the end of the list, null is returned and the index stays where it is; when
				// LastFoundIndex is -1, GetNext returns the first item.
				if (LastFoundIndex == Sequence.Count-1)
				{
					return null;
				}//if
				return (SequenceObject)Sequence[++LastFoundIndex];
			}//if
			return null;	
		}//GetNext()

		public void CalculateUtilization(DateTime simulationStart, DateTime startDate, DateTime endDate)
		{
			int counter = 0;
			double calculatedOperationTime = 0;
			SequenceObject so = null;
			double startTime;
			double endTime;
			double min,max,operationOverlap;

			startTime = (startDate - simulationStart).TotalSeconds;
			endTime = (endDate - simulationStart).TotalSeconds;
			
			//for sake of speed also stop checking when endTime > so.StartTime
			//meaning that we are outside the calculation range.
			for (counter=0;counter<Sequence.Count;counter++)
			{
				so = (SequenceObject)Sequence[counter];
				// Only the part of each activity inside the window counts; e.g. an activity from
				// 50 to 150 in a window from 100 to 200 adds 50 seconds.
				if (so.EndTime >= startTime) 
				{
					if (so.StartTime > endTime) 
					{
						break; //stop checking => we are outside
					} //if
					//When we have found an object that is within
					//our range calculate the operational time for it
					if (so.StartTime < startTime) 
					{
						min = startTime;
					} //if
					else 
					{
						min = so.StartTime;
					} //if
					if (so.EndTime > endTime) 
					{
						max = endTime;
					} //if
					else 
					{
						max = so.EndTime;
					} //if
					operationOverlap = (max-min);
					calculatedOperationTime += operationOverlap;
				} //if
			} //for
			// A window of zero length gives a utilization of 0 instead of a division by zero.
			if (endTime == startTime) 
			{
				m_Utilization = 0;
				return;
			}
			// The result can exceed 1 if activities in the list overlap.
			m_Utilization = calculatedOperationTime/(endTime-startTime);									
		}

		#region PROPERTIES
		public SequenceObject RemoveAt(int index) 
		{
			if (index >= 0 && index < Sequence.Count) 
			{
				SequenceObject rem = (SequenceObject)this[index];
				Sequence.RemoveAt(index);
				return rem;
			}
			return null;
		}

		public ArrayList GetUniqueTypes() 
		{
			ArrayList retVal = new ArrayList();
			SequenceObject so = null;
			for (int i=0;i<Sequence.Count;i++) 
			{
				so = (SequenceObject)Sequence[i];
				// User activities are grouped by name, while all others are grouped by type name;
				// an empty result gives null, not an empty list.
				if (so.Type == ActivityTypeEnum.User) 
				{
					if (!retVal.Contains(so.ActivityName)) 
					{
						retVal.Add(so.ActivityName);
					}
				} 
				else 
				{
					if (!retVal.Contains(so.Type.ToString())) 
					{
						retVal.Add(so.Type.ToString());
					}
				} //if-else
			} //for
			if (retVal.Count == 0)
				return null;
			else
				return retVal;
		} //GetUniqueTypes()

		public SequenceObject LastIndexOf(ActivityTypeEnum type) 
		{

			int LastIndex;
			if (Count == 0) 
			{
				return null;
			} //if
			LastIndex = Count-1;
			// Searches backwards, so the most recent activity of the given type is found; it also
			// becomes the starting point for GetNext.
			while (LastIndex >= 0 && this[LastIndex].Type != type)
				LastIndex --;
			//found one
			if (LastIndex >= 0) 
			{
				LastFoundIndex = LastIndex;
				return this[LastIndex];
			} //if
			return null;
		} //LastIndexOf()
		
		/// <summary>
		/// Gets the first sequence object in the sequence list.
		/// </summary>
		/// <returns>Reference to the first SequenceObject on success. Null otherwise.</returns>
		public SequenceObject GetFirst()
		{
			// An empty list gives null.
			if (Sequence.Count == 0)
				return null;
			LastFoundIndex = 0;
			return (SequenceObject)Sequence[LastFoundIndex];
		}
		
		/// <summary>
		/// Get the last sequence object in the sequence list
		/// </summary>
		/// <returns>Reference to last sequence object on success, null otherwise</returns>
		public SequenceObject GetLast()
		{
			if (Count > 0)
				return (SequenceObject)Sequence[Count-1];
			else
				return null;
		} //GetLast()

		/// <summary>
		/// Gets the SequenceObject at given index
		/// </summary>
		public SequenceObject this[int index]
		{
			get{return (SequenceObject)Sequence[index];}
		}

		/// <summary>
		/// Gets the number of sequence objects stored in this object.
		/// </summary>
		public int Count
		{
			get{return Sequence.Count;}
		}
		public double Utilization
		{
			get {return m_Utilization;}
		}
		#endregion PROPERTIES
		#region SERIALIZATION
		#region IOwnedDataSerializable version
		public void SerializeOwnedData( SerializationWriter writer, object context )
		{
			Serialize( writer, context );
		}

		public void DeserializeOwnedData( SerializationReader reader, object context )
		{
			Deserialize( reader, context );
		}
		#endregion
		private void Serialize(SerializationWriter writer, object context)
		{
			// Write version
			writer.WriteOptimized((short) 1);
			// Write number of Sequence objects
			writer.WriteOptimized(Sequence == null ? 0 : Sequence.Count);
			writer.Write(m_Utilization);
			// The Sequence's are not serialized seperately since we
			// accept duplicates. Which would have been allowed if we used a BitArray.
			if (Sequence != null)
			{
				for (int i=0; i<Sequence.Count;i++) 
				{
					SequenceObject so = (SequenceObject)Sequence[i];
					so.SerializeOwnedData(writer,context);
				}//for (int i=0; i<Sequence.Count;i++) 
			}//if
		}//Serialize(SerializationWriter writer, object context)
		
		private void Deserialize(SerializationReader reader, object context)
		{
			reader.ReadOptimizedInt16();	// read version - no need to use it
			int sequenceObjectCount = reader.ReadOptimizedInt32();
			m_Utilization = reader.ReadDouble();
			// Objects are rebuilt through Add, so they are registered with MineLayout again while
			// loading.
			if (sequenceObjectCount > 0)
			{
				SequenceObject so = null;
				for (int i=0;i<sequenceObjectCount; i++)
				{
					so = new SequenceObject();
					so.DeserializeOwnedData(reader,context);
					Add(so);
				} //for
			} //if
		}
		#endregion
	} //SequenceStatistic
	#endregion //SequenceStatistic
	#region class SequenceObject
	/// <summary>
	/// SequenceObject is a class for keeping information about when activities is
	/// supposed to happen. This sequence class is aimed at Agent classes with its
	/// many activity statistic objects.
	/// </summary>
	[Serializable]
	public class SequenceObject : IOwnedDataSerializableAndRecreatable
	{
		#region variables
		/// <summary>
		/// Start time of following activity
		/// </summary>
		public double StartTime;
		/// <summary>
		/// End time of following activity
		/// </summary>
		public double EndTime;
		/// <summary>
		/// Type of activity - see separate ENUM
		/// </summary>
		private ActivityTypeEnum m_Type;
		/// <summary>
		/// For user defined a unique activitytype ID.
		/// </summary>
		public Guid TypeID;
		/// <summary>
		/// Name of activity being performed
		/// </summary>
		public string ActivityName;
		/// <summary>
		/// List of performing IDs for this sequence object (actual)
		/// </summary>
		public List<Guid> performedBy;
		/// <summary>
		/// MetaData = what e.g. this particular LHD sending back to haulages or
		/// current truck position.
		/// 
		/// LHD: is used as lhd->sendback string for meta data saving
		///      where the string leaving the user specific meta data
		///		 section is the sent back data.
		///      
		/// TRUCK: meta section leaving the user part is x_pos y_pos z_pos
		/// 
		/// </summary>
		public string	MetaData = null;
		/// <summary>
		/// If true if activity has finished or if false if the activity
		/// is a direction only. Interrupts should either be represented by
		/// some other activity like (we dont' know) or just reg. writings in MetaData
		/// per agent.
		/// </summary>
		public sbyte ActivityCompleted;
		/// <summary>
		/// These two indices are set only by the constructor and are not serialized, so they are 0
		/// after deserialization.
		/// </summary>
		public short ActivityIndex;
		public short ActivityListIndex;
		/// <summary>
		/// Bit mask telling whether meta data is serialized
		/// </summary>
		private static readonly int IsMetaData = BitVector32.CreateMask();
		/// <summary>
		/// TypeID of a break sequence: a meal break, or off shift
		/// </summary>
		public static readonly Guid MealbreakId = new Guid(-1, 0, 0, new byte[8]);
		public static readonly Guid OffShiftId = new Guid(-2, 0, 0, new byte[8]);
		#endregion variables
		#region methods
		/// <summary>
		/// This is just a helper contructor used if long copy code should be avoided.
		/// Category: CpyCtors
		/// Date: 20061006
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <param name="type"></param>
		/// <param name="typeID"></param>
		/// <param name="performedByID"></param>
		public SequenceObject() {}
		public SequenceObject(double start,double end, int activityListIndex,int activityIndex,ActivityTypeEnum type, Guid typeID,List<Guid> performedByID)
		{		
			StartTime = start;
			EndTime = end;		
			m_Type = type;
			TypeID = typeID;
			performedBy = performedByID;
			ActivityIndex = (short) activityIndex;
			ActivityListIndex = (short) activityListIndex;
		}
		
		/// <summary>
		/// Determines if performer id has been registered or not for this sequence object.
		/// </summary>
		/// <param name="performerID">ID to find</param>
		/// <returns>True if the id was found otherwise false</returns>
		public bool DoesPerformerIDExist(Guid performerID)
		{
			if (PerformedBy != null)
			{
				int counter=0;
				for (;counter<PerformedBy.Count;counter++) 
				{
					if (PerformedBy[counter] == performerID) 
					{
						break;
					}//if
				} //for
				// The loop stops early at a match, so a counter below the length means the ID was
				// found.
				if (counter < PerformedBy.Count) 
				{
					return true;
				} //if
			}//else
			return false;
		}//DoesPerformerIDExist
		#endregion methods
		#region properties
		/// <summary>
		/// Type of activity
		/// </summary>
		public ActivityTypeEnum Type
		{
			get {return m_Type;}
		}
		/// <summary>
		/// List of performing IDs for this sequence object
		/// </summary>
		public List<Guid> PerformedBy
		{
			get {return performedBy;}
		}
		/// <summary>
		/// Time from start to end
		/// </summary>
		public double Duration
		{
			get {return EndTime - StartTime;}
		}
		#endregion properties
		#region serializationmethods

		#region IOwnedDataSerializable methods
		public void SerializeOwnedData( SerializationWriter writer, object context )
		{
			Serialize( writer, context );
		}
			
		public void DeserializeOwnedData( SerializationReader reader, object context )
		{
			Deserialize( reader, context );
		}
		#endregion
		private void Serialize(SerializationWriter writer, object context)
		{
			//Version 1: Add separator between read and write conntext
			//Version 2: Add user type id saving  (user activity id)
			//Version 3: Add forwarding meta data string data
			//Version 4: Performers as Guids (older int performers are skipped when read)
			//Version 5: User type id as a Guid
			writer.WriteOptimized((short) 5);
			// Write optional members. Note that we do not need a bitvector as all of these members are required so there is no need to
			// distinguish between optional members.....Or? Hmm we don't need to since MetaData take care of itself thats all => bitvector 
			// concept is probably a waste
			BitVector32 existsOption = new BitVector32();
			// The flag decides whether the MetaData string follows, so a null MetaData is written
			// without it.
			existsOption[IsMetaData] = MetaData !=null;//For the future!

			writer.Write(existsOption);
			writer.Write(StartTime);
			writer.Write(EndTime);
			writer.WriteOptimized((int)m_Type);
			//Version 2
			if(m_Type == ActivityTypeEnum.User)
				writer.Write(TypeID);
			writer.WriteObject(performedBy);
			//Version 3
			if (existsOption[IsMetaData])
				writer.Write(MetaData);
		}//Serialize(SerializationWriter writer, object context)
		private void Deserialize(SerializationReader reader, object context)
		{
			short version =  reader.ReadOptimizedInt16();
			// An unknown version reads nothing further. Version 1 streams carry no TypeID, and
			// versions 1 and 2 carry no option flags.
			switch(version)
			{
				case 5:
				case 4:
				case 3: 
				{
					// Any read failure in version 3 is swallowed, which leaves the object partly
					// filled and the reader at an undefined position.
					try 
					{
						BitVector32 existsOption = reader.ReadBitVector32();
						StartTime = reader.ReadDouble();
						EndTime = reader.ReadDouble();
						m_Type = (ActivityTypeEnum) reader.ReadOptimizedInt32();
						if(m_Type == ActivityTypeEnum.User)
							TypeID = version < 5 ? Activity.OldTypeID(m_Type, reader.ReadOptimizedInt32()) : reader.ReadGuid();
						if (version >= 4) performedBy = (List<Guid>)reader.ReadObject(); else reader.ReadInt32Array();
						if(existsOption[IsMetaData])
							MetaData = reader.ReadString();
					} 
					catch 
					{
					} //try
					break;
				}//version3
				case 2: 
				{
					//Version 2 Skip metadata and version id
					StartTime = reader.ReadDouble();
					EndTime = reader.ReadDouble();
					m_Type = (ActivityTypeEnum) reader.ReadOptimizedInt32();
					if(m_Type == ActivityTypeEnum.User)
						TypeID = Activity.OldTypeID(m_Type, reader.ReadOptimizedInt32());
					reader.ReadInt32Array();
					break;
				}//version2
				case 1: 
				{
					//Version 1 Skip metadata and version id
					StartTime = reader.ReadDouble();
					EndTime = reader.ReadDouble();
					m_Type = (ActivityTypeEnum) reader.ReadOptimizedInt32();
					reader.ReadInt32Array();
					break;
				}//version1
					
			}//switch
		} //Deserialize
		#endregion
	} //SequenceObject
	#endregion SequenceObject
	#region SevenPointBoltResultClasses

	#region BoltTimeDataList
	/// <summary>
	/// Defines a collection of BoltTimeData objects where each bolt id is unique.
	/// </summary>
	[Serializable]
	public class BoltTimeDataList : ArrayList
	{
		/// <summary>
		/// Finds a bolt with the given id in the list
		/// </summary>
		/// <param name="id">Bolt id to find</param>
		/// <returns>BoltTimeData object on success. Null otherwise</returns>
		public BoltTimeData FindBolt(int id)
		{
			int ctr = 0;
			// Linear search returning the first match; the list does not enforce unique IDs.
			while(ctr < Count && this[ctr].BoltID != id)
				ctr++;
			if(ctr < Count)
				return this[ctr];
			//if reached this part we didn't find bolt
			return null;
		} //FindBolt()

		/// <summary>
		/// To make it strongly typed
		/// </summary>
		public new BoltTimeData this[int index] 
		{
			get {return (BoltTimeData) base[index];}
			set {base[index] = value;}
		}
	}//class BoltTimeDataList
	#endregion

	#region BoltTimeData
	/// <summary>
	/// To simply and "memorize" a bolt ids associated time durations of
	/// differnt process types (drilling, rod handling...)
	/// </summary>
	[Serializable]
	public class BoltTimeData : ISerializable
	{
		private int boltID = -1;
		
		//last fields got changed
		private double[] timeData = new double[13];
		
		/// <summary>
		/// Creates a simple BoltTimeData class
		/// </summary>
		/// <param name="boltID">Bolt id</param>
		public BoltTimeData(int boltID)
		{
			this.boltID = boltID; 
		} //Boltresult

		#region IMPLEMENTATION OF SERIALIZATION INTERFACE
		protected BoltTimeData(SerializationInfo info, 
			StreamingContext context)
		{
			//Version of this class
			int ver = 0;
			try { ver = info.GetInt32("btdVer"); } catch {}
			switch(ver)
			{
				case 0:
				{
					this.boltID = info.GetInt32("BoltTimeData+boltID");
					this.timeData = (double[]) info.GetValue(
						"BoltTimeData+timeData",typeof(double[]));
					// A legacy two-element array is replaced by eight zeros, not copied. A version
					// 0 array is otherwise kept at whatever length was stored, while version 1
					// pads to 13.
					if(timeData.Length == 2) //Old fields
						this.timeData = new double[8];
					break;
				}
				case 1:
				{
					boltID = info.GetInt32("boltID");
					timeData = (double[]) info.GetValue("timeData",typeof(double[]));
					// Shorter arrays from before the 13-slot layout are zero-padded, so TimeData
					// can always be indexed from 0 to 12.
					if(timeData.Length < 13)
					{
						double[] temp = new double[13];
						Array.Copy(timeData,0,temp,0,timeData.Length);
						timeData = temp;
					}
					break;
				}
				default : throw new Exception("Version not supported for BoltTimeData class!");
			}//switch
		}//deserialization
		public virtual void GetObjectData(SerializationInfo info, 
			StreamingContext context)
		{
			info.AddValue("btdVer",1);
			info.AddValue("boltID",boltID);
			info.AddValue("timeData",timeData);
		}//serialization
		#endregion

		#region PROPERTIES
		/// <summary>
		/// Bolt ID
		/// </summary>
		public int BoltID {get {return boltID;}}
		/// <summary>
		/// Time data associated with BoltID
		/// </summary>
		/// [0]  8.25 ft (2,5 meters) to tip time (moveover + bolt remove)
		/// [1]  [unused since changed [1] to be 7 point round total]
		/// [2]  moveover travel time (period 1: 2.5->x-->y >< onwards)
		/// [3]  moveover new position reached -> remove done
		/// [4]  positioning+drilling
        /// [5]  [unused since changed [5] to be overall utilization value]
		/// [6]  2nd period drilling time
		/// [7]  overall period 1 drilling
		/// [8]  overall period 2 drilling
		/// [9]  Rod handling | add
		/// [10] butt zero drilling
		/// [11] total full round time
		/// [12] total seconds
		public double[] TimeData {get {return timeData;}}
		#endregion
	}//class BoltTimeData
	#endregion //BoltTimeData
	#region WorkAtSectionInfo
	[Serializable]
	public class WorkAtSectionInfo : ISerializable
	{
		public enum WorkTypeEnum
		{
			/// <summary>
			/// Used as whole work time at a section
			/// </summary>
			Any			= 0,
			Work		= 1,
			RodHandling = 2,
			Positioning = 3,
			Drilling	= 4,
			BoltInstall = 5,
            Percussion  = 6
		}
		
		private Guid sectionID = Guid.Empty;
		/// <summary>
		/// Time doing work at section
		/// </summary>
		public double WorkTime = 0;
		/// <summary>
		/// Type of work being done at the section
		/// </summary>
		public WorkTypeEnum WorkType = WorkTypeEnum.Work;
		public WorkAtSectionInfo(Guid sectionID,WorkTypeEnum workType)
		{
			this.sectionID = sectionID;
			this.WorkType = workType;
		} //ctor

		#region SERIALIZATION
		protected WorkAtSectionInfo(SerializationInfo info, 
			StreamingContext context)
		{
			int ver = 0;
			// Streams without a version key are read as version 0, and WorkType then keeps its
			// default of Work.
			try {ver = info.GetInt32("wsVer");} catch {}
			switch(ver)
			{
				case 0:
				{
					this.WorkTime = info.GetDouble("WorkTime");
					this.sectionID = (Guid)info.GetValue("sectionID", typeof(Guid));
					break;
				}//case0
				case 1:
				{
					this.WorkTime = info.GetDouble("time");
					this.sectionID = (Guid)info.GetValue("SecID", typeof(Guid));
					WorkType = (WorkTypeEnum) info.GetValue("WorkType",typeof(WorkTypeEnum));
					break;
				}//case1
				default:
					throw new Exception(string.Format("Version {0} isn't supported for work at section info class!",ver));
			}//switch
		}
		public void GetObjectData(SerializationInfo info, 
			StreamingContext context)
		{
			info.AddValue("wsVer",1);
			info.AddValue("time",WorkTime);
			info.AddValue("SecID",sectionID);
			info.AddValue("WorkType",WorkType);
		}
		#endregion //serialization methods
		public Guid SectionID {get{return sectionID;}}
	} //WorkAtSectionInfo
	[Serializable]
	public class WorkAtSectionList : ArrayList
	{
		public WorkAtSectionInfo Find(Guid sectionID, 
			WorkAtSectionInfo.WorkTypeEnum workType)
		{
			int i=0;
			while(i < base.Count && (
				(((WorkAtSectionInfo)base[i]).WorkType != workType || ((WorkAtSectionInfo)base[i]).SectionID != sectionID)) )
				i++;
			if(i < base.Count)
				return (WorkAtSectionInfo)base[i];
			//if reached this part things didnt' work out
			return null;
		}
		public void AddTime(Guid sectionID, WorkAtSectionInfo.WorkTypeEnum workType,
			double time)
		{
			// Entries are unique per section and work type, Any included, and repeated calls add
			// up time in the same entry.
			WorkAtSectionInfo wsi = Find(sectionID,workType);
			if(wsi == null)
			{
				wsi = new WorkAtSectionInfo(sectionID,workType);
				base.Add(wsi);
			}
			wsi.WorkTime += time;
		}
	} //WorkAtSectionList
	[Serializable]
	public class WorkAtLocationList : List<WorkAtLocationInfo>
	{
		public WorkAtLocationInfo Find(Guid locID, WorkAtLocationInfo.WorkTypeEnum workType)
		{
			int i=0;
			while(i < Count && (this[i].LocationID != locID || this[i].WorkType != workType))
				i++;
			if(i < Count)
				return this[i];
			//if reached this part things didnt' work out
			return null;
		}
		public void AddTime(Guid locID, int area, WorkAtLocationInfo.WorkTypeEnum workType,
			double time)
		{
			WorkAtLocationInfo wli = Find(locID, workType);
			if (wli == null)
			{
				// A new entry starts with no time; this and later calls add to it.
				wli = new WorkAtLocationInfo(locID, area, workType);
				Add(wli);
			}
			wli.WorkTime += time;
		}
	}
	[Serializable]
	public class WorkAtLocationInfo
	{
		// The engine files a vehicle's work at a location or section as OperationTime; the screens ask for it as Production, LoadingAndHauling, LoadOrCrush and LOADING.
		public enum WorkTypeEnum { OperationTime, Boulder, Production = OperationTime, LoadingAndHauling = OperationTime, LoadOrCrush = OperationTime, LOADING = OperationTime }
		public Guid LocationID;
		public int Area;
		public WorkTypeEnum WorkType;
		public double WorkTime;
		public WorkAtLocationInfo(Guid locID, int area, WorkTypeEnum workType)
		{
			LocationID = locID;
			Area = area;
			WorkType = workType;
		}
	}
	#endregion //WorkAtSectionInfo
	#endregion //SevenPointBoltResultClasses
} //namespace SyvoLia
