/*
 * Stores parallel arrays of language names and their codes, serialized through FullSerializer, and
 * can emit a default one-language list as JSON.
 */
using System.Collections.Generic;
using FullSerializer;
using WelteLor.Serialization;

namespace WelteLor.Localization
{
    public class LanguageList
    {
        public const string DEFAULT_LANGUAGE = "English";
        public const string DEFAULT_CODE = "en-us";
        [fsProperty] private string[] _list;
        [fsProperty] private string[] _codes;

        public string[] List { get { return _list; } }
        public string[] Codes { get { return _codes; } }

        /// <summary>
        /// Any index outside _list falls back to English/en-us instead of throwing; _codes is read
        /// at the same index, so it must be at least as long as _list.
        /// </summary>
        public void LanguageAt(int index, out string lang, out string code)
        {
            if (index < 0 || index >= _list.Length)
            {
                lang = DEFAULT_LANGUAGE;
                code = DEFAULT_CODE;
                return;
            }

            lang = _list[index];
            code = _codes[index];
        }

        /// <summary>
        /// The result is the header followed by each name on its own line, e.g. "Available
        /// Languages:\nEnglish\n".
        /// </summary>
        public override string ToString()
        {
            string outValue = "Available Languages:\n";

            for (int i = 0; i < _list.Length; i++)
            {
                outValue += _list[i] + "\n";
            }

            return outValue;
        }

        public static string BlankJson()
        {
            LanguageList v = new LanguageList();

            v._list = new string[] { DEFAULT_LANGUAGE };
            v._codes = new string[] { DEFAULT_CODE };

            return JsonIO.Serialize<LanguageList>(v, true);
        }
    }
}
