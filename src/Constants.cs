/// <summary>
/// Holds fixed app settings as compile-time string constants: name, version, title, store and
/// contact details, developer and social page IDs.
/// </summary>
public class Constants
{
    //App Details
    public const string App_Name = "Roll The Ball";
    /// <summary>
    /// Const values are baked into callers when compiled, so changing one needs them rebuilt.
    /// </summary>
    public const string APP_VER = "1.1.10";
    public const string APP_Title = "Roll the Ball : Best Ever Roll the Ball Game";

    //Links
    public const string Play_Store_Link = "https://play.google.com/store/apps/details?id=com.soldera.rolltheball";
    public const string GoogleDeveloperID = "YOUR_GOOGLE_DEVELOPER_ID";
    public const string AppleDeveloperID = "";
    public const string ContactEmaiID = "contact@example.com";



    //Facebook page ids
    public const string SolderaFBPageID = "YOUR_FB_PAGE_ID_1";
    public const string SynorioDesignFBPageID = "YOUR_FB_PAGE_ID_2";
    public const string JalrozoGamesFBPageID = "YOUR_FB_PAGE_ID_3";
}
