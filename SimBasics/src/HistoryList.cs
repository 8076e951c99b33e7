using System;
using System.Collections.Generic;

using SimBasics;

namespace SimBasics
{
	/// <summary>
	/// A list of saved runs that also works out the next free number for a save name.
	/// </summary>
	public class HistoryList : List<History>
	{
		#region IList Members

		public void Add(History value)
		{
            base.Add(value);
		}

		#endregion

        // Checks the current history in order to figure out what the next save number
        // in a "new" save of the current save name would be
        // Example: the save 'RndAct5' exists in the history list already. 
        //          If the save also 'RndAct5' exists and is saved, a new save will be stored, which will be named 'RndAct6'.
        public int GetNextSequenceNumber(string saveName)
        {
            string tmp = "";
            int i = 0;
            int value = -1, current;

            // Start by locating the last number in the name and strip it from the search pattern
            i = saveName.Length - 1;
            // Strips all trailing digits, e.g. "RndAct15" becomes the prefix "RndAct". A name made
            // only of digits leaves an empty prefix.
            while (i >= 0 && Char.IsNumber(saveName[i]))
                i--;
            saveName = saveName.Substring(0, i + 1);

            // Go through all histories in the list
            foreach (History h in this)
            {
                tmp = h.Savename; // store savename in temp string

                // IndexOf is case-sensitive and culture-aware; only names that start with the
                // prefix are considered.
                i = tmp.IndexOf(saveName); // only check those who begins (the first index of the search string is zero)
                if (i == 0)
                {
                    try
                    {
                        // Chops off the initial text in the string and only leaves the number, which
                        // is then converted to an integer. If this value is larger than the current highest, the
                        // value is replaced.
                        tmp = tmp.Substring(saveName.Length, tmp.Length - saveName.Length);
                        // A suffix that is not a number (e.g. "RndActX") or too large for Int32
                        // throws and is skipped by the empty catch. An exact match leaves an empty
                        // suffix, and Convert.ToInt32 of an empty string also throws, so it is
                        // skipped.
                        current = Convert.ToInt32(tmp);
                        if (current > value)
                            value = current;

                    }
                    catch
                    {
                        // do nothing
                    }
                }

            }
            // return the value plus one, as no value has found the current mark.
            value++;
            // With "RndAct3" and "RndAct5" in the list, the result is 6. With no numbered match,
            // -1 becomes 0.
            return value;

        }
        
        #region IList<History> Members

        /// <summary>
        /// Getter only, so assigning by index through this type goes to the List indexer instead.
        /// </summary>
        public History this[int index]
        {
            get { return base[index]; }
        }

        #endregion
    }

    

}
