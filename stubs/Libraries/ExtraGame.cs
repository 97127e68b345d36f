// Stands in for the game's members the menus need on types of other areas (process IDs, the current language).
public partial class ProcessManager
{
    public partial class ProcessID
    {
        public static readonly ProcessID MainMenu = new ProcessID("MainMenu", true);
    }
}

public partial class InGameTranslator
{
    public LanguageID currentLanguage = LanguageID.English;

    public partial class LanguageID : ExtEnum<LanguageID>
    {
        public LanguageID(string value, bool register = false) : base(value, register) { }
        public static readonly LanguageID English = new LanguageID("English", true);
    }
}
