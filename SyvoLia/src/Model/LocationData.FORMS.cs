using System.Text.RegularExpressions;

namespace SyvoLia.Baseclasses
{
    public partial class LocationData
    {
        /// <summary>
        /// The type's name in words, e.g. "Loading bay" for LoadingBay; abbreviations (TTP) stay as they are.
        /// </summary>
        public static string GetTypeName(BaseLocation.LocationTypeEnum type)
        {
            string name = Regex.Replace(type.ToString(), "(?<=[a-z])([A-Z])", " $1");
            return name.Length > 1 && char.IsLower(name[1]) ? name.Substring(0, 1) + name.Substring(1).ToLower() : name;
        }
    }
}
