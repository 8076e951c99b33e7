using System;

using SimBasics;


namespace SimBasics
{
	/// <summary>
	/// Saved-run metadata passed between the application and storage layers; marked Serializable so
	/// it can be copied or persisted as a whole.
	/// </summary>
	[Serializable]
	public class History
	{
		// SaveID (valid ID in db) and saveName (name of the simulation) cannot be set to null or an empty string.
        public History(int id, string name, string mine, string user, DateTime createdDate)
        {
            // The ID is stored without checks, but the name and mine go through their property
            // setters, so a null or empty value for either makes the constructor throw.
            saveID = id;
            Savename = name;
            Mine = mine;
            User = user;
            m_DateCreated = createdDate;
		}

        /// <summary>
        /// -1 is the value before any ID is assigned; NewSave is true only when the ID is exactly
        /// 0, so -1 does not count as a new save.
        /// </summary>
        internal int saveID = -1; // The saveID in SimCore
        private string m_Savename = "";
        private DateTime m_DateCreated = DateTime.MinValue;
        private string m_Mine = "";
        private string m_User = "";


		// The info string is not used in the application layer, however, it is
		// retrieved from the storage layer and attached to the history object
		public string Info = "";

		// When the SimCore is actually storing the data, it needs to remember the
		// databyte that is used for storing the data (based on version number). This
		// is sent from the storage layer connected implementation.
		public int SavedInDBVersion;

		// This will accumulate the date as the save has been performed in the
		// case that some of the objects where sensitive to changes.
		public DateTime LastModified = DateTime.Now;

		// When saving simulation data, this flag can be set to true in order
		// to save the output data as well as the input data.
		public bool Output;

        // This string can be used to add freeform comments to the simulation.
        public string Comments;

		
		// Checks that the string is set to a valid, non-empty string.
		// If the string is null or empty, it returns false.
        private bool CheckString(string Text)
        {
            // Only null and zero length are rejected; a name made only of spaces passes.
            if (Text == null || Text.Length == 0)
                return false;
            return true;
        }

        // Public getters and setters for the application and storage layer
        public int SaveID
        { 
            get { return saveID; }
            set { saveID = value; }
        }

        // see CheckString for info on how these two are handled
        public string Savename
        {
            get { return m_Savename; }
            set 
            {
                // The whole assignment fails, so the old name is kept when the new one is invalid.
                if (!CheckString(value))
                    throw new Exception("The simulation name must contain a valid name!");
                m_Savename = value;
            }
        }

        public DateTime DateCreated
        {
            get { return m_DateCreated; }
            set { m_DateCreated = value; }
        }

        /// <summary>
        /// True only for an ID of 0; negative IDs report false.
        /// </summary>
        public bool NewSave { get { return (saveID == 0 ? true : false); } }

        public string Mine
        {
            get { return m_Mine; }
            set
            {
                // A null or empty mine throws and leaves the previous value in place.
                if (!CheckString(value))
                    throw new Exception("The mine in the save information must contain a valid string!");
                m_Mine = value;
            }
        }
        public string User
        {
            get { return m_User; }
            // User has no check, so null or empty are accepted here, unlike Savename and Mine.
            set { m_User = value; }
        }

        /// <summary>
        /// The user name as the database names it; the same value as User.
        /// </summary>
        public string UserName
        {
            get { return m_User; }
            set { m_User = value; }
        }

        /// <summary>
        /// True when the output data was saved with the input; the same flag as Output.
        /// </summary>
        public bool SavedOutput
        {
            get { return Output; }
            set { Output = value; }
        }

        /// <summary>
        /// The simulation this save holds, named by its SaveID.
        /// </summary>
        public int Simulation
        {
            get { return saveID; }
        }
    }
}
