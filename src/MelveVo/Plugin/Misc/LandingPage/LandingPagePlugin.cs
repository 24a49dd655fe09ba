using MelveVo.Plugin.Misc.LandingPage.Logger;
using Nop.Services.Plugins;

namespace MelveVo.Plugin.Misc.LandingPage
{
    /// <summary>
    /// The plug-in class that the host calls to install, uninstall and configure the plug-in.
    /// </summary>
    public class LandingPagePlugin : BasePlugin
    {
        public override string GetConfigurationPageUrl()
        {
            return "/Admin/LandingPageSettings/Configure";
        }

        public override void Install()
        {
            new InstallLocaleResources(PluginLog.LanguageFile).Update();
        }

        public override void Uninstall()
        {
            var localeResources = new InstallLocaleResources(PluginLog.LanguageFile);
            localeResources.UnInstall("Admin.ZENDATRA.LandingPage.Settings");
            localeResources.UnInstall("FNSLP");
        }
    }
}
