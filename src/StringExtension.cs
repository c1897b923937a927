/*
 * Matches strings against wildcard patterns in which '*' stands for any run of characters, '?' for
 * exactly one character, and '|' separates alternatives. RecursiveMatch checks one pattern against
 * the whole string, and RecursiveMultiMatch tries each alternative of a pattern in turn.
 * MatchesKey compares a '|'-separated key against a list of keys and lets the wildcard sit on
 * either side.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALBETO.Visual.Components.Util
{
  public static class StringExtension
  {
    /// <summary>
    /// True when any alternative matches: "a*|b?" matches "bx" through its second part. An empty
    /// alternative, as in "a|", matches only the empty string.
    /// </summary>
    public static bool RecursiveMultiMatch(this string str, string strWildcard, bool bCasesensitive)
    {
      string[] strWCList = strWildcard.Split('|');
      foreach (string strWC in strWCList)
      {
        if (RecursiveMatch(str, strWC, bCasesensitive))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// The match is anchored at both ends; each pass of the loop consumes one pattern character and
    /// one string character.
    /// </summary>
    public static bool RecursiveMatch(this string str, string strWildcard, bool bCasesensitive)
    {
      while (true)
      {
        if (strWildcard.Length == 0)     // empty pattern can only match with empty string
        {
          return (str.Length == 0);
        }

        char ch = strWildcard[0];

        switch (ch)
        {
          case '*':         // Match any character sequence
            if (strWildcard.Length == 1)        // Pattern ends with star ==> return true
            {
              return true;
            }

            strWildcard = strWildcard.Substring(1);     // Star is replaced with empty string

            // Since wildcard has at least one character, para1 and parameter2 are different
            while (true)
            {
              // For "*c" against "abc", the rest "c" is tried on "abc", "bc" and "c" and matches
              // on the last; the empty suffix is tried too before giving up.
              if (RecursiveMatch(str, strWildcard, bCasesensitive))      // next Wildcard; caseSensitive
              {
                return true;
              }
              if (str.Length == 0)      // last character in string is reached
              {
                return false;
              }
              str = str.Substring(1);
            }

          case '?':     // Match any single character
            if (str.Length == 0)        // last character in string is reached
            {
              return false;
            }
            break;

          default:
            if (str.Length == 0)
            {
              return false;
            }
            if (bCasesensitive)
            {
              if (ch != str[0])
              {
                return false;
              }
            }
            else
            {
              // Case-insensitive mode lowers both characters with the current culture.
              if (char.ToLower(ch) != char.ToLower(str[0]))
              {
                return false;
              }
            }
            break;
        }
        strWildcard = strWildcard.Substring(1);     // next character of wildcard
        str = str.Substring(1);                     // next character of string
      }
    }

    /// <summary>
    /// Returns true when any part of matchKey matches any part of any list key. With foundStrings
    /// null it stops at the first hit. Otherwise it scans everything and adds the whole list key
    /// for every matching pair, so "a|a" matched by "a" is added twice.
    /// </summary>
    public static bool MatchesKey(this string matchKey, IEnumerable<string> strList, bool bCaseSensitive, List<string> foundStrings)
    {
      bool bFoundMatch = false;
      // An empty list gives false at once; the list is enumerated again below.
      if (strList.Count() == 0)
      {
        return false;
      }
      string[] asMatchKeys = matchKey.Split('|');

      foreach (string key in strList)
      {
        string[] asKeys = key.Split('|');
        foreach (string ast in asKeys)
        {
          foreach (string amk in asMatchKeys)
          {
            // When the list part has a wildcard it acts as the pattern and the matchKey part as
            // the text; only when it has none is the matchKey part tried as a pattern.
            if (ast.Contains("*") || ast.Contains("?"))
            {
              if (amk.RecursiveMatch(ast, bCaseSensitive))
              {
                if (foundStrings == null)
                {
                  return true;
                }
                else
                {
                  bFoundMatch = true;
                  foundStrings.Add(key);
                }
              }
            }
            else if (amk.Contains("*") || amk.Contains("?"))
            {
              if (ast.RecursiveMatch(amk, bCaseSensitive))
              {
                if (foundStrings == null)
                {
                  return true;
                }
                else
                {
                  bFoundMatch = true;
                  foundStrings.Add(key);
                }
              }
            }
            else if (amk.Equals(ast))
            {
              // Parts reaching here were equal by Equals, an ordinal, case-sensitive test whatever
              // bCaseSensitive says.
              if (foundStrings == null)
              {
                return true;
              }
              else
              {
                bFoundMatch = true;
                foundStrings.Add(key);
              }
            }
          }
        }
      }
      if (bFoundMatch) return true;
      return false;
    }


  }

}
