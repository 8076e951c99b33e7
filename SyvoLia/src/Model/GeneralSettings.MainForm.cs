using System.Globalization;

namespace SyvoLia.Baseclasses
{
    public partial class GeneralSettings
    {
        /// <summary>
        /// Culture dates and day names are shown in.
        /// </summary>
        public CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }
    }
}
