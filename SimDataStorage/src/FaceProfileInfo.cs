/*
 * Wraps a FaceProfile so that its text form is the profile's name, and passes Name and GUID
 * through to the wrapped profile.
 */
using SyvoLia.Baseclasses;
using System;

namespace SimDataStorage
{
    public class FaceProfileInfo
    {
        public FaceProfile Face;
        public FaceProfileInfo(FaceProfile fp)
        {
            Face = fp;
        }
        public override string ToString()
        {
            return Face.Name;
        }
        /// <summary>
        /// Setting Name changes the wrapped profile itself, so ToString returns the new name as
        /// well.
        /// </summary>
        public string Name { get { return Face.Name; } set { Face.Name = value; } }
        public Guid GUID { get { return Face.GUID; } }
    }
}
