using System;
using System.IO;

namespace MelveVo.Plugin.Misc.LandingPage.Logger
{
    public static class PluginLog
    {
        /// <summary>
        /// "MelveVo.Plugin.Misc.LandingPage"
        /// </summary>
        public static string SystemName => "MelveVo.Plugin.Misc.LandingPage";

        /// <summary>
        /// "MelveVo.Plugin.Misc.LandingPage.Payments.NetAuthorize"
        /// </summary>
        public static string SystemName2 => "MelveVo.Plugin.Misc.LandingPage.Payments.NetAuthorize";
        public static string SystemName2All => "Plugin.Misc.LandingPage";//All

        /// <summary>
        /// "ZENDATRALanding"
        /// </summary>
        public static string SystemName3 => "ZENDATRALanding";

        /// <summary>
        /// Starting point of the day count used by TestDataPlugin's registration check. Each read
        /// builds a new value.
        /// </summary>
        public static DateTime NopCommerceReleaseDate => new DateTime(2023, 2, 25);

        /// <summary>
        /// The folder where the host keeps the plug-in's files, among them its language file and its log file.
        /// </summary>
        public static string PluginPath => Path.Combine(AppContext.BaseDirectory, "Plugins", SystemName);
        public static string LanguageFile => Path.Combine(PluginPath, "LanguageResources.xml");
        public static string LogFile => Path.Combine(PluginPath, "log.txt");
    }
}
