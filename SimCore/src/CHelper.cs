/*
 * Offers string checks and a tokenizer through one lazily created shared instance. GetSubstring
 * reads one word per call and moves a caller-held position forward, so repeated calls walk through
 * the text.
 */
namespace SimCore
{
   #region Using Directives
   using System;
   #endregion

   /// <summary>
   /// This helper gathers several different great code to use when dealing with strings etc.
   /// </summary>
   public class CHelper
   {
      #region Member Variables

      private static CHelper m_Instance;

      #endregion


      #region Constructors
      /// <summary>
      /// Normal private constructor
      /// </summary>
      private CHelper()
      {
      }
      #endregion


      #region Member Functions
      public bool CheckString(string Text)
      {
         if (Text == null || Text.Length == 0)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Reads letters, digits, '-' and '_' (plus spaces when IgnoreSpace is set) and leaves
      /// startpos past trailing spaces. Example: "  ab-1 cd" from 0 skips to 2, stops at 6, returns
      /// "ab-1" and sets startpos to 7.
      /// </summary>
      public string GetSubstring(string source, bool IgnoreSpace, ref int startpos)
      {
         if (source == null || startpos >= source.Length)
         {
            return "";
         }

         while (startpos < source.Length && source[startpos] == ' ')
         {
            ++startpos;
         }

         int end = startpos;

         while (end < source.Length && (Char.IsLetterOrDigit(source, end) ||
            source[end] == '-' || source[end] == '_' || (IgnoreSpace && source[end] == ' ')))
         {
            ++end;
         }

         // If the first non-space character is not a token character, end equals startpos and an
         // empty string is returned.
         String retValue = source.Substring(startpos, end - startpos);
         startpos = end;

         while (startpos < source.Length && source[startpos] == ' ')
         {
            ++startpos;
         }

         return retValue;
      }
      #endregion


      #region Properties
      public static CHelper Instance
      {
         get
         {
            if (m_Instance == null)
            {
               m_Instance = new CHelper();
            }
            return m_Instance;
         }
      }
      #endregion
   }
}
