// Settings of this build's region and store, and the language the texts are loaded in.
public class GlobalLocal
{
    public static ELOCAL Locale;
    public static EPAYMENT_STORE StoreType;

    public static bool GameRating = false;
    public static int GameRatingId = -1;
    public static int LoginTitleIdx = 0;
    public static ELOGO_TYPE LogoType = ELOGO_TYPE.CompanyOnly;
    public static string DumpUrl = "";

    /// <summary>
    /// Starts as English; SGameOption.LoadData replaces it through SetSelectLanguage with the saved
    /// or system language.
    /// </summary>
    private static ELANGUAGE_TYPE g_SelectLanguage = ELANGUAGE_TYPE.eng;
    public static ELANGUAGE_TYPE SelectLanguage { get { return g_SelectLanguage; } }

    public static void SetSelectLanguage(ELANGUAGE_TYPE Language)
    {
        g_SelectLanguage = Language;
    }

    /// <summary>
    /// Strips the enum prefix from the store's name: version "1.0" and a member EPAYMENT_STORE_ABC
    /// give "Ver 1.0 (ABC)".
    /// </summary>
    public static string GetBuildVer(EPAYMENT_STORE Store, string Version)
    {
        return string.Format("Ver {0} ({1})", Version, Store.ToString().Replace("EPAYMENT_STORE_", ""));
    }
}
