using System;
using System.Linq;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// This class helps showing the RockProfiles in a drop-down list
    /// </summary>
    public class RockProfileInformation
    {
        /// <summary>
        /// Null when built from a name only; GUID then returns Guid.Empty.
        /// </summary>
        public RockProfile Rock;
        private string RockName = "";

        /// <summary>
        /// Create the RockProfileInformation from an existing RockProfile
        /// </summary>
        /// <param name="rp"></param>
        public RockProfileInformation(RockProfile rp)
        {
            Rock = rp;
            RockName = rp.Name;
        }


        /// <summary>
        /// Create the RockProfileInformation using only the name.
        /// </summary>
        /// <param name="name"></param>
        public RockProfileInformation(string name)
        {
            RockName = name;
        }


        /// <summary>
        /// Return the name of the RockProfile instead of just calling ToString (which is default)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return RockName;
        }

        /// <summary>
        /// The name of the Rock Profile
        /// </summary> 
        public string Name
        {
            get 
            {
                return RockName;
            }
            set 
            {
                // Writes through to the wrapped profile too, when one is present; an instance built
                // from a name only just keeps the name.
                if (Rock != null)
                    Rock.Name = value;
                RockName = value;
            }
        }

        /// <summary>
        /// The unique GUID for the Rock Profile
        /// </summary> 
        public Guid GUID { get { if (Rock != null) return Rock.GUID; return Guid.Empty; } }
    }
}
