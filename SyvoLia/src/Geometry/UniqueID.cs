namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// class to guarantee unique ID's for each instance of the ID class.
	/// this class implements the singleton pattern!
	/// </summary>
	public class UniqueID
	{
		
		private int NextID;
		
		private static UniqueID m_Instance;

		private UniqueID() 
		{
		}

		public static UniqueID Instance
		{
			get 
			{
				if (m_Instance == null)
					m_Instance = new UniqueID();
				return m_Instance;
			}
		}

		/// <summary>
		/// returns the next unique ID and increments the unused 
		/// identifier 
		/// </summary>
		/// <returns>unique ID</returns>
		public int GetID() 
		{
			return NextID++;
		}

		/// <summary>
		/// set the minimum unique identifier to a certain value.
		/// this is used mainly when loading IDs from database!
		/// </summary>
		/// <param name="ID">minimum unique identifier to set</param>
		public void SetMinID(int ID) 
		{
			// Only ever raises NextID, so IDs read from a file are not handed out again. Loading
			// ID 7 makes the next ID 8. Negative or lower IDs change nothing.
			if (ID >= 0 && ID >= NextID)
				NextID = ID+1;
		}

		/// <summary>
		/// Numbering restarts at 0, so any existing element with an ID may get a duplicate.
		/// </summary>
		public void Reset() 
		{
			NextID = 0;
		}
	}
}
