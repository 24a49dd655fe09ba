/*
 * Loads locale string resources from an XML file into the nopCommerce localization store for the
 * language with id 2, and removes resources by name prefix. Install reads the file at the path
 * given to the constructor. It turns each LocaleResource element into a name/value pair and passes
 * it to InstallOrUpdateLocaleResource, which inserts or overwrites the resource only when that
 * language's SEO code is "en". UnInstall deletes each resource of language 2 whose name starts
 * with a given prefix, and Update runs UnInstall with a fixed prefix before Install. Services are
 * resolved from EngineContext inside each public call, and LogMessage writes debug lines only when
 * the flag set at construction is true.
 */
using MelveVo.Plugin.Misc.LandingPage;
using Nop.Core;
using Nop.Core.Domain.Localization;
using Nop.Core.Infrastructure;
using Nop.Services.Localization;
using Nop.Services.Logging;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;

namespace MelveVo.Plugin.Misc.LandingPage.Logger
{
    public class InstallLocaleResources
    {
        //删除,插入, 更新本地化 文件
        readonly bool _showDebugInfo;

        readonly ZENDATRALogger _zendatraLogger;

        /// <summary>
        /// Path of the XML resource file that Install reads; it is not checked here, and Install
        /// skips the file without error if it does not exist.
        /// </summary>
        readonly string _filepath;

        /// <summary>
        /// 实例化 EF 操作 本地化信息数据表
        /// </summary>
        /// <param name="filepath">xml of resx file path </param>
        /// <param name="showDebugInfo">>Log debug message else log error only </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InstallLocaleResources(string filepath, bool showDebugInfo = false)
        {
            _showDebugInfo = showDebugInfo;

            _filepath = filepath;

            _zendatraLogger = new ZENDATRALogger();
        }

        #region Private Method

        /// <summary>
        /// Wrapper method for logging debug message only if showDebugInfo is set to true
        /// </summary>
        /// <param name="message"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogMessage(string message)
        {
            // Messages are prefixed with PluginLog.SystemName3, so "insert" is logged as
            // "ZENDATRALanding:insert".
            if (_showDebugInfo)
                _zendatraLogger.Debug($"{PluginLog.SystemName3}:{message}");
        }

        /// <summary>
        /// Install/Update a language resource based on name and value given.
        /// </summary>
        /// <param name="localizationService">ILocalizationService</param>
        /// <param name="languageService">ILanguageService</param>
        /// <param name="resName">Resource name</param>
        /// <param name="resValue">Resource value</param>
        /// <param name="updateExisting">Update resources if already exists</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallOrUpdateLocaleResource(ILocalizationService localizationService,
           ILanguageService languageService, string resName, string resValue, bool updateExisting = true)
        {
            LogMessage($"Function InstallOrUpdateLocaleResource start.");
            // The language is looked up by the fixed id 2, not by anything in the file; if no
            // language has that id, nothing is written and no error is raised.
            Language newlanguage = languageService.GetLanguageById(2);
            if (newlanguage != null)
            {
                LogMessage($"newlanguage not null.");
                // Any other SEO code on language 2 makes the call do nothing, so resources are
                // stored only when that language is English.
                if (newlanguage.UniqueSeoCode == "en") {
                    LogMessage($"newlanguage.UniqueSeoCode is en.");
                    var lsr = localizationService.GetLocaleStringResourceByName(resName, newlanguage.Id, true);
                    // A missing resource is always inserted; updateExisting only decides whether
                    // an existing value is overwritten, and Install relies on its default of true.
                    if (lsr == null)
                    {
                        //insert
                        LogMessage($"insert");
                        localizationService.InsertLocaleStringResource(
                            new LocaleStringResource
                            {
                                LanguageId = newlanguage.Id,
                                ResourceName = resName,
                                ResourceValue = resValue
                            });
                    }
                    else if (updateExisting)
                    {
                        //update
                        lsr.ResourceValue = resValue;
                        LogMessage($"update");
                        localizationService.UpdateLocaleStringResource(lsr);
                    }
                }
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Install
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Install()
        {
            LogMessage($"Function Install start.");
            //if install only (also applicable for update)

            try
            {
                LogMessage($"install {_filepath} start.");
                // When the file is absent, Install ends after this check without writing anything
                // or logging an error.
                if (File.Exists(_filepath))
                {
                    LogMessage($"install file :{_filepath} exist.");
                    string languageXml = File.ReadAllText(_filepath);
                    if (!string.IsNullOrEmpty(languageXml))
                    {
                        //merged into the main
                        var resourcesXml = languageXml.Replace("resx", "nopres");
                        LogMessage($"install resource :{resourcesXml}.");
                        var toMergeResourcesdoc = new XmlDocument();
                        toMergeResourcesdoc.LoadXml(resourcesXml);

                        // The leading // searches from the document root, so LocaleResource
                        // children of a Language element at any depth are matched.
                        var toMergeResourcesxml = toMergeResourcesdoc.SelectNodes(@"//Language/LocaleResource");
                        LogMessage($"toMergeResourcesxml.Count: {toMergeResourcesxml.Count}");
                        // SelectNodes gives an empty list, not null, when no node matches.
                        if (toMergeResourcesxml == null || toMergeResourcesxml.Count == 0)
                        {
                            LogMessage($"toMergeResourcesxml resource null");
                            throw new Exception("xml root node \"Language/LocaleResource\" does not exist");
                        }

                        // Because the path starts with //, this searches the whole document, not
                        // just the first LocaleResource, and the result is used only for the
                        // logged count.
                        var resourceNameNodes = toMergeResourcesxml[0].SelectNodes(@"//ResourceName");
                        LogMessage($"ResourceName.Count: {resourceNameNodes.Count}");

                        // This uses the same absolute path as above, so it yields the same
                        // LocaleResource nodes as toMergeResourcesxml.
                        var nodelocaleResources = toMergeResourcesxml[0].SelectNodes(@"//Language/LocaleResource");
                        if (nodelocaleResources == null)
                        {
                            LogMessage($"nodelocaleResources resource null");
                            throw new Exception("can not parse xml");
                        }
                        LogMessage($"install resource count:{nodelocaleResources.Count}");
                        if (nodelocaleResources.Count == 0)
                        {
                            LogMessage($"nodelocaleResources not any element");
                            throw new Exception("not any resource in xml");
                        }

                        // Both services are resolved once here and shared by every call in the
                        // loop below.
                        var localizationService = EngineContext.Current.Resolve<ILocalizationService>();
                        var languageService = EngineContext.Current.Resolve<ILanguageService>();
                    foreach (XmlNode node in nodelocaleResources)
                    {
                        // The name comes from the Name attribute and the value from a Value child
                        // element. For example, <LocaleResource
                        // Name="A.B"><Value>Text</Value></LocaleResource> gives "A.B" and "Text".
                        // A node lacking either one throws, which the catch below logs, and
                        // resources already written stay in place.
                        var resourceName = node.SelectSingleNode("@Name").InnerText;
                        var resourceValue = node.SelectSingleNode("Value").InnerText;

                        InstallOrUpdateLocaleResource(localizationService, languageService, resourceName, resourceValue);
                    }

                    }
                }

            }
            catch (Exception ex)
            {
                // Each exception inside the try, including XML parse errors, is logged here and
                // not rethrown, so callers such as Update carry on after a failed install.
                new ActivityLogZENDATRALogger().Error(new OurException(ex), $"Error when install locale resources {_filepath}");
            }
        }

        /// <summary>
        /// Update
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update()
        {
            LogMessage($"Function Update start.");

            //uninstall language resource value based on name starts with "Admin.ZENDATRA.LandingPage.Settings"
            //only deletes resources that start with _installedLanguageResourceMask
            UnInstall("Admin.ZENDATRA.LandingPage.Settings");

            //install xml file based on language
            Install();
        }

        /// <summary>
        /// Uninstall
        /// </summary>
        /// <param name="languageResourceMask">Prefix value of the language resource to delete</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnInstall(string languageResourceMask)
        {
            LogMessage($"Function UnInstall start.");
            //locale resources
            LogMessage($"{this._filepath} start deleting locale resources with mask {languageResourceMask}");
            var localizationService = EngineContext.Current.Resolve<ILocalizationService>();
            // Unlike InstallOrUpdateLocaleResource, no SEO code check is made here: every resource
            // of language id 2 is scanned.
            var resources = localizationService.GetAllResources(2);
            if (resources != null)
            {
                foreach (var resource in resources)
                {
                    // The prefix match is case-sensitive, so "admin.zendatra.x" is kept when the
                    // mask is "Admin.ZENDATRA".
                    if(resource.ResourceName.StartsWith(languageResourceMask))
                    {
                        localizationService.DeleteLocaleStringResource(resource);
                    }
                }
            }
            LogMessage($"Function UnInstall end.");
        }

        #endregion
    }
}
