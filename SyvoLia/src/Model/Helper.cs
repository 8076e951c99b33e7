using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Conversions between the values the screens store and the ones the scene uses.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Reads a value written with ToString, e.g. "{X=10,Y=20}" or "{Width=300, Height=200}":
        /// the numbers in the text are handed in order to the constructor of T.
        /// </summary>
        public static T Parse<T>(string text)
        {
            object[] numbers = Regex.Matches(text, @"-?\d+").Cast<Match>().Select(m => (object)int.Parse(m.Value)).ToArray();
            return (T)Activator.CreateInstance(typeof(T), numbers);
        }

        /// <summary>
        /// The colour as the scene's red, green, blue and alpha parts from 0 to 1.
        /// </summary>
        public static float[] ConvertColour(Color colour)
        {
            return new float[] { colour.R / 255F, colour.G / 255F, colour.B / 255F, colour.A / 255F };
        }
    }
}
