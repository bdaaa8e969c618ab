/*
 * Holds localized strings keyed by id, plus two placeholder texts used to build a marker for
 * missing keys. The private fields carry fsProperty so FullSerializer reads and writes them, and
 * CreateStubJson uses this to emit a one-entry sample table as JSON.
 */
using System.Collections.Generic;
using FullSerializer;
using WelteLor.Serialization;

namespace App.Collections
{
    public interface ICountable
    {
        bool IsEmpty();

        int Count();
    }

    public class TextTable
    {
        [fsProperty]
        private string fz;
        [fsProperty]
        private string ga;
        [fsProperty]
        private Dictionary<string, string> gb;

        public string GetNotSetText()
        {
            return fz;
        }

        public string GetNullText()
        {
            return ga;
        }

        public TextTable()
        {
            fz = "NOT SET";
            ga = "NULL";

            gb = new Dictionary<string, string>();
        }

        /// <summary>
        /// A missing key yields fz, "#", ga, ":", the key and "_missing!"; with the constructor
        /// defaults, k = "TITLE" gives "NOT SET#NULL:TITLE_missing!".
        /// </summary>
        public string Lookup(string k)
        {
            string value;

            if (!gb.TryGetValue(k, out value))
            {
                return fz + "#" + ga + ":" + k + "_missing!";
            }

            return value;
        }

        public static string CreateStubJson()
        {
            TextTable table = new TextTable();

            table.gb["STUB"] = "THIS IS A STUB";

            return JsonIO.Serialize<TextTable>(table, true);
        }

        /// <summary>
        /// Equal counts plus every key of this table found in v mean the key sets match; a shared
        /// key whose value in v is null or empty also returns false.
        /// </summary>
        public bool HasSameKeys(TextTable v)
        {
            if (v.gb.Count != gb.Count) return false;

            foreach (KeyValuePair<string, string> entry in gb)
            {
                string otherValue;
                v.gb.TryGetValue(entry.Key, out otherValue);

                if (string.IsNullOrEmpty(otherValue)) return false;
            }

            return true;
        }
    }
}
