namespace MelveVo.Plugin.Misc.LandingPage.Models
{
    /// <summary>
    /// What the Configure page posts back; the page has no fields yet.
    /// </summary>
    public class LandingPageSettingsModel
    {
    }
}
