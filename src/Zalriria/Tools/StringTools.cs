/*
 * Provides static helpers for cleaning strings and testing them against simple wildcard patterns.
 * `GetStringTest` reads a pattern whose asterisks may sit at the start, the end or both, and
 * returns a `StringTest` together with the pattern stripped of asterisks. `TestString` applies
 * that test to a trimmed value. `HasPattern` chains the two and falls back to a regular expression
 * when an asterisk sits only inside the pattern. `RemoveAccents` and `RemoveSpaces` return new
 * strings and leave their input untouched.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Zalriria.Tools
{
    public class StringTools
    {
        //*Contain tools to interrogate and convert strings
        #region Public methods

        /// <summary>
        /// Replace French "Accentuated" letters by standard ones
        /// </summary>
        /// <param name="baseString"></param>
        /// <returns></returns>
        public static string RemoveAccents(string baseString)
        {
            // Covers only the listed characters and lowers them as well: "Élève" becomes "eleve",
            // while an unlisted character such as 'Ê' is kept.
            baseString = baseString.Replace('É', 'e');
            baseString = baseString.Replace('È', 'e');
            baseString = baseString.Replace('é', 'e');
            baseString = baseString.Replace('è', 'e');
            baseString = baseString.Replace('ê', 'e');
            baseString = baseString.Replace('ë', 'e');
            baseString = baseString.Replace('À', 'a');
            baseString = baseString.Replace('à', 'a');
            baseString = baseString.Replace('â', 'a');
            baseString = baseString.Replace('î', 'i');
            baseString = baseString.Replace('ï', 'i');
            baseString = baseString.Replace('Ç', 'c');
            baseString = baseString.Replace('ç', 'c');
            baseString = baseString.Replace('ô', 'o');
            // Uses the string overload because one character becomes two.
            baseString = baseString.Replace("œ", "oe");
            baseString = baseString.Replace('Ù', 'u');
            baseString = baseString.Replace('ù', 'u');
            baseString = baseString.Replace('û', 'u');

            return baseString;
        }

        public static string RemoveSpaces(string baseString)
        {
            // Only the plain space character is removed; tabs and other whitespace stay.
            baseString = baseString.Replace(" ", String.Empty);

            return baseString;
        }

        public static bool HasPattern(string valueToCheck, string searchPattern)
        {
            string stringValue = string.Empty;
            // For example, "*room" gives `EndsWith` with the value "room".
            StringTest test = GetStringTest(searchPattern, out stringValue);

            // A wildcard only in the middle has no test of its own: the whole value must match, the
            // wildcard standing for any text.
            if (test == StringTest.None && searchPattern.Contains("*"))
                return Regex.IsMatch(valueToCheck == null ? String.Empty : valueToCheck.Trim(), "^" + Regex.Escape(searchPattern.Trim()).Replace("\\*", ".*") + "$");

            return TestString(valueToCheck, test, stringValue);
        }

        public static StringTest GetStringTest(string searchPattern, out string stringValue)
        {
            StringTest test = StringTest.None;
            stringValue = searchPattern;

            // A lone asterisk matches anything, and `stringValue` stays "*".
            if (searchPattern == "*")
                return StringTest.All;

            // Without an asterisk, a non-empty pattern needs an exact match; an empty pattern
            // stays `None`, which `TestString` treats as a match.
            if (!searchPattern.Contains("*"))
            {
                if (searchPattern.Length > 0)
                    test = StringTest.Exactly;
            }
            else
            {

                // "*abc" gives `EndsWith`, "abc*" gives `StartsWith` and "*abc*" gives `Contains`;
                // "a*c" stays `None`.
                if (searchPattern.StartsWith("*"))
                    test = StringTest.EndsWith;

                if (searchPattern.EndsWith("*"))
                {
                    if (test == StringTest.EndsWith)
                        test = StringTest.Contains;
                    else
                        test = StringTest.StartsWith;
                }
            }

            // Every asterisk is removed, including any inside the pattern.
            stringValue = searchPattern.Replace("*", String.Empty);

            return test;
        }

        //Compare a given string with a predefined pattern
        public static bool TestString(string baseString, StringTest searchTest, string searchValue)
        {
            // Null becomes empty; `searchValue` must not be null, because it is trimmed.
            baseString = String.IsNullOrEmpty(baseString) ? String.Empty : baseString.Trim();
            searchValue = searchValue.Trim();

            switch (searchTest)
            {
                case StringTest.Exactly:
                    return (baseString.Trim() == searchValue.Trim());
                case StringTest.StartsWith:
                    return (baseString.StartsWith(searchValue));
                case StringTest.EndsWith:
                    return (baseString.EndsWith(searchValue));
                case StringTest.Contains:
                    return (baseString.Contains(searchValue));
                // The value was trimmed first, so a string of only spaces counts as empty.
                case StringTest.Empty:
                    return (String.IsNullOrEmpty(baseString));
                case StringTest.NotEmpty:
                    return (!String.IsNullOrEmpty(baseString));
                // `None`, `All` and any other value match everything.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Decode a string that contain a code according to a given Pattern template
        /// </summary>
        /// <param name="codingFormat">A value used as template</param>
        /// <param name="codedString">The decoded string</param>
        public static void DecodeString(string codingFormat, string codedString)
        {
            codingFormat = "{id}@{value}|";

            char splitChar = codingFormat[codingFormat.Length - 1];
            List<string> separators = new List<string>();

            string separator = String.Empty;
            for (int i = 0; i < codingFormat.Length; i++)
            {
                if (codingFormat[i] == Convert.ToChar("{") || codingFormat[i] == Convert.ToChar("}"))
                {
                    if (!String.IsNullOrEmpty(separator))
                    {
                        separators.Add(separator);
                        separator = String.Empty;
                    }
                }
                else
                {
                    separator += codingFormat[i];
                }
            }
        }

        #endregion

        #region Enums
        /// <summary>
        /// `GetStringTest` never returns `Empty` or `NotEmpty`; those tests are reached only by
        /// passing them to `TestString` directly.
        /// </summary>
        public enum StringTest {None, StartsWith, EndsWith, Contains, All, Exactly, Empty, NotEmpty}
        #endregion
    }

}
