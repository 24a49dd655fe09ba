/*
 * Tests InstallLocaleResources against the plug-in's bundled language file and against in-memory
 * localization, language and log services, which it reaches through EngineContext the way the
 * host's code does. xUnit creates a new instance of the class for each test, so every test gets
 * its own LocalizationService and Logger, and the constructor points EngineContext at them with
 * language 2 as English. EngineContext.Current and the plug-in's log file are static and shared,
 * so the assembly-level attribute makes the tests run one at a time.
 */
using MelveVo.Plugin.Misc.LandingPage.Logger;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Domain.Localization;
using Nop.Core.Infrastructure;
using Nop.Services.Localization;
using Nop.Services.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

// The plug-in's log file and EngineContext are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelveVo.Plugin.Misc.LandingPage.Tests
{
    public class LocaleResourcesTests
    {
        /// <summary>
        /// Uses the same id 2 that SetUpHost gives the language, and Names reads only that
        /// language.
        /// </summary>
        private readonly LocalizationService _localizationService = new LocalizationService(2);
        private readonly Nop.Services.Logging.Logger _logger = new Nop.Services.Logging.Logger();

        public LocaleResourcesTests()
        {
            SetUpHost("en");
        }

        /// <summary>
        /// Sets up the stand-in services as the host does, with language 2 under the given SEO code.
        /// </summary>
        private void SetUpHost(string seoCode)
        {
            // Create replaces EngineContext.Current, so a second SetUpHost call within a test
            // changes the language that later calls see while the same resource store and log stay
            // in place.
            EngineContext.Create(new ServiceCollection()
                .AddSingleton<ILocalizationService>(this._localizationService)
                .AddSingleton<ILanguageService>(new LanguageService(new Language { Id = 2, UniqueSeoCode = seoCode }))
                .AddSingleton<ILogger>(this._logger)
                .BuildServiceProvider());
        }

        /// <summary>
        /// Language 2 is the default; passing 1 puts a resource where the language-2 checks don't
        /// see it.
        /// </summary>
        private void Add(string name, string value, int languageId = 2)
        {
            this._localizationService.InsertLocaleStringResource(new LocaleStringResource { LanguageId = languageId, ResourceName = name, ResourceValue = value });
        }

        private IList<string> Names()
        {
            return this._localizationService.GetAllResources(2).Select(r => r.ResourceName).ToList();
        }

        [Fact]
        public void InstallWritesTheFileToLanguageTwoOnlyWhenItIsEnglish()
        {
            // When language 2 has the SEO code "de", Install is expected to write nothing.
            SetUpHost("de");
            new InstallLocaleResources(PluginLog.LanguageFile).Install();
            Assert.Empty(Names());

            SetUpHost("en");
            // Because of the dictionary comparison below, this preset entry can survive only if
            // the file has the same name, and then only with the file's value.
            Add("FNSLP.Common.ResourcesPresent", "0");
            new InstallLocaleResources(PluginLog.LanguageFile).Install();

            // Maps each Name attribute to the text of its Value element; ToDictionary would throw
            // if the file repeated a name.
            var file = XDocument.Load(PluginLog.LanguageFile).Root.Elements("LocaleResource")
                .ToDictionary(r => (string)r.Attribute("Name"), r => (string)r.Element("Value"));
            Assert.Equal(file, this._localizationService.GetAllResources(2).ToDictionary(r => r.ResourceName, r => r.ResourceValue));
        }

        [Fact]
        public void UpdateReplacesTheSettingsKeysAndKeepsOthers()
        {
            // One stale key sits under the settings prefix and one outside it, so the test shows
            // which one Update drops and which one it keeps.
            Add("Admin.ZENDATRA.LandingPage.Settings.Stale", "old");
            Add("Admin.Other", "kept");

            new InstallLocaleResources(PluginLog.LanguageFile).Update();

            var names = Names();
            Assert.DoesNotContain("Admin.ZENDATRA.LandingPage.Settings.Stale", names);
            Assert.Contains("Admin.ZENDATRA.LandingPage.Settings.Title", names);
            Assert.Contains("Admin.Other", names);
        }

        [Fact]
        public void UnInstallDeletesOnlyNamesThatStartWithTheMaskInLanguageTwo()
        {
            // One entry falls under the mask in language 2, one contains FNSLP without starting
            // with it, and one falls under the mask in language 1.
            Add("FNSLP.Common.ResourcesPresent", "1");
            Add("Admin.FNSLP", "kept");
            Add("FNSLP.Other", "kept", 1);

            new InstallLocaleResources(PluginLog.LanguageFile).UnInstall("FNSLP");

            Assert.Equal(new[] { "Admin.FNSLP" }, Names());
            // Language 1 keeps its entry, which shows that UnInstall deletes only in language 2.
            Assert.Single(this._localizationService.GetAllResources(1));
        }

        [Fact]
        public void InstallLogsTheErrorOfAFileWithoutResourcesAndStopsAtAResourceWithoutValue()
        {
            var path = Path.GetTempFileName();
            // The root element is present but has no LocaleResource children.
            File.WriteAllText(path, "<Language></Language>");
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                new InstallLocaleResources(path).Install();
            }
            finally
            {
                Console.SetOut(console);
            }
            // Logger.Error writes the exception's message in parentheses on the console, so this
            // is the text of the exception that Install logged.
            Assert.Contains("(xml root node \"Language/LocaleResource\" does not exist)", output.ToString());

            // A and C have values, but B has no Value element between them.
            File.WriteAllText(path, "<Language><LocaleResource Name=\"A\"><Value>1</Value></LocaleResource>"
                + "<LocaleResource Name=\"B\"></LocaleResource><LocaleResource Name=\"C\"><Value>3</Value></LocaleResource></Language>");

            new InstallLocaleResources(path).Install();

            // Only A is expected, so the import stops at B instead of skipping it and going on to
            // C.
            Assert.Equal(new[] { "A" }, Names());
            Assert.Contains($"Error when install locale resources {path}", this._logger.Messages);
            File.Delete(path);
        }

        [Fact]
        public void InstallLogsItsStepsOnlyWithDebugInfo()
        {
            var log = new ZENDATRALogger();
            // Clearing first means any content found afterwards comes from this test's Install
            // calls.
            log.ClearLogFile();
            new InstallLocaleResources(PluginLog.LanguageFile).Install();
            Assert.Equal("", log.GetLogFileContent());

            // The second argument turns on debug logging, so Install's steps are expected to
            // appear in the plug-in's log file at debug level.
            new InstallLocaleResources(PluginLog.LanguageFile, true).Install();
            Assert.Contains("debug ZENDATRALanding:Function Install start.", log.GetLogFileContent());
        }
    }
}
