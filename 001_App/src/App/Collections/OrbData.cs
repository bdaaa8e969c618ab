/*
 * Declares two enums and a lazily created shared holder for a text table and a language list.
 * GetInstance builds one Localizer on its first call and returns that same object afterwards. The
 * constructor starts the holder with a fresh TextTable that carries the default placeholder texts.
 */
namespace App.Collections
{
    public enum Mode
    {
        Default,
        Alternate,
        Extended
    }

    /// <summary>
    /// Several names share values: FlagTwoAlias equals FlagTwo, three names equal FlagSixteen (16),
    /// and FlagOneAndTwo is 3, so comparisons and bitwise tests cannot tell those names apart.
    /// </summary>
    [System.Flags]
    public enum OptionFlags
    {
        NoFlags = 0,
        FlagOne = 1 << 0,
        FlagTwo = 1 << 1,
        FlagFour = 1 << 2,
        FlagEight = 1 << 3,
        FlagSixteen = 1 << 4,
        FlagThirtyTwo = 1 << 5,
        FlagSixtyFour = 1 << 6,
        FlagTwoAlias = 2,
        FlagOneAndTwo = (1 << 0) | (1 << 1),
        FlagSixteenAlias = 16,
        FlagSixteenAltAlias = (1 << 4),
        FlagSixteenOther = (1 << 4),
    }

    public class Localizer
    {
        private TextTable _table;
        private WelteLor.Localization.LanguageList _languages;

        static Localizer _instance;

        public static Localizer GetInstance()
        {
            if (_instance == null)
            {
                _instance = new Localizer();
            }

            return _instance;
        }

        public Localizer()
        {
            _table = new TextTable();
        }

        public TextTable GetText()
        {
            return _table;
        }

        public WelteLor.Localization.LanguageList GetLanguages()
        {
            return _languages;
        }

        private Localizer Configure(TextTable table, WelteLor.Localization.LanguageList languages)
        {
            _table = table;
            _languages = languages;

            return this;
        }
    }
}
