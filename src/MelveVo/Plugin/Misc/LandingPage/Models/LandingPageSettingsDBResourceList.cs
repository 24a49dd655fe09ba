/*
 * Reads the LocaleResource names from the plug-in's language file, either all of them or only the
 * settings ones, and loads the file again on every call.
 */
using MelveVo.Plugin.Misc.LandingPage.Logger;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MelveVo.Plugin.Misc.LandingPage.Models
{
    /// <summary>
    /// The names of the plug-in's resources, as the bundled language file lists them.
    /// </summary>
    public class LandingPageSettingsDBResourceList
    {
        private readonly bool _settingsOnly;

        public LandingPageSettingsDBResourceList(bool settingsOnly)
        {
            this._settingsOnly = settingsOnly;
        }

        public IList<string> GetResources()
        {
            // With settingsOnly false the Where lets every name through; with true, a name such as
            // Admin.ZENDATRA.LandingPage.Settings.Title stays while FNSLP.Common.ResourcesPresent
            // is dropped.
            return XDocument.Load(PluginLog.LanguageFile).Root.Elements("LocaleResource")
                .Select(resource => (string)resource.Attribute("Name"))
                .Where(name => !this._settingsOnly || name.StartsWith("Admin.ZENDATRA.LandingPage.Settings"))
                .ToList();
        }
    }
}
