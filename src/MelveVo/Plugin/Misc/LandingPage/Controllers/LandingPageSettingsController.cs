/*
 * Admin-only plugin controller that serves the configuration view and lets an admin read or clear
 * the log file kept by ZENDATRALogger. On construction it checks whether one localized resource
 * reads "1", stores the result in _isDBContext and logs either outcome. Private helpers can look
 * up a resource text straight from the bundled language XML file, start _initialData's data
 * loading, or build a resource list. Both Configure actions render the same view.
 */
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Messages;
using Nop.Services.Security;
using Nop.Web.Framework;
using Nop.Web.Framework.Controllers;
using Nop.Web.Framework.Mvc.Filters;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MelveVo.Plugin.Misc.LandingPage.Logger;
using MelveVo.Plugin.Misc.LandingPage.Models;
using System;

namespace MelveVo.Plugin.Misc.LandingPage.Controllers
{
    [Area(AreaNames.Admin)]
	[AuthorizeAdmin]
    public partial class LandingPageSettingsController : BasePluginController
    {
        #region Fields

        private readonly ISettingService _settingService;
        private readonly IPermissionService _permissionService;
        private readonly ILocalizationService _localizationService;
        private readonly IStoreContext _storeContext;
        private readonly TestDataPlugin _initialData;
        /// <summary>
        /// Defaults to false and is set only in the constructor from the resource check.
        /// </summary>
        private bool _isDBContext = false;
        private readonly ZENDATRALogger _fsnLogger;

        #endregion Fields

        #region Ctor

        public LandingPageSettingsController(
            ISettingService settingService,
            IPermissionService permissionService,
            ILocalizationService localizationService,
            IStoreContext storeContext,
            TestDataPlugin initialData
        )
        {
            this._settingService = settingService;
            this._permissionService = permissionService;
            this._localizationService = localizationService;
            this._storeContext = storeContext;
            this._initialData = initialData;
            // Created here rather than injected, so each controller instance gets its own logger.
            _fsnLogger = new ZENDATRALogger();

            // Only the exact string "1" selects the true branch; any other returned text goes to
            // the else branch. Both branches log at "error" level.
            if (localizationService.GetResource("FNSLP.Common.ResourcesPresent") == "1")
            {
                _fsnLogger.Log("error", "LanguageResources Found For FNSLP");
                _isDBContext = true;
            }
            else
            {
                _fsnLogger.Log("error", "LanguageResources NOT Found For FNSLP");
                _isDBContext = false;
            }
        }

        #endregion Ctor

        #region Utilities

        private void logLocalError(string logString)
        {
            _fsnLogger.Log("error", logString);
        }

        /// <summary>
        /// Reads and parses the whole language file on every call, then walks the LocaleResource
        /// nodes in document order and returns the Text of the first whose Name equals key exactly.
        /// Returns an empty string when nothing matches or when reading or parsing throws; in that
        /// case only the exception message is logged.
        /// </summary>
        private string getFileContext(string key)
        {
            try
            {
                var xmlString = this.getLanguageResourceXMLFile();
                var xmldoc = new XmlDocument();

                xmldoc.Load(new StringReader(xmlString));

                var localeResources = xmldoc.SelectNodes("/Language/LocaleResource");
                foreach (XmlNode xn in localeResources)
                {
                    // A node without a Text or Name child makes the indexer yield null, and the
                    // resulting exception lands in the catch below.
                    var res = xn["Text"].InnerText;
                    var name = xn["Name"].InnerText;
                    if (name == key)
                        return res;
                }
                return "";
            }
            catch (Exception ex)
            {
                logLocalError(ex.Message);
            }
            return "";
        }

        /// <summary>
        /// The text of the bundled language file.
        /// </summary>
        private string getLanguageResourceXMLFile()
        {
            // A missing file throws here, which getFileContext catches.
            return System.IO.File.ReadAllText(PluginLog.LanguageFile);
        }

        private void InstallPluginData()
        {
            _initialData.GetDataFromDBPluginBag();
        }

        private IList<String> getResourceList()
        {
            return new LandingPageSettingsDBResourceList(true).GetResources();
        }

        #endregion Utilities

        #region Methods

        public IActionResult Configure()
        {
            return View("~/Plugins/MelveVo.Plugin.Misc.LandingPage/Areas/Admin/Views/LandingPageSettings/Configure.cshtml");
        }

        [HttpPost]
        public IActionResult Configure(LandingPageSettingsModel model)
        {
            // The posted model is not read; the page renders exactly as the GET action does.
            return View("~/Plugins/MelveVo.Plugin.Misc.LandingPage/Areas/Admin/Views/LandingPageSettings/Configure.cshtml");
        }

        public IActionResult ClearLogFile()
        {
            _fsnLogger.ClearLogFile();
            return Content("Log file has been cleared.");
        }

        public IActionResult GetLogFile()
        {
            var content = _fsnLogger.GetLogFileContent();
            // Returns the raw log content as plain text.
            return Content(content, "text/plain");
        }

        #endregion Methods
    }
}
