// Stand-in for the host's Nop.Services.Localization: in-memory services in place of the store's database.
using System;
using System.Collections.Generic;
using System.Linq;
using Nop.Core.Domain.Localization;

namespace Nop.Services.Localization
{
    public interface ILocalizationService
    {
        string GetResource(string resourceKey);
        LocaleStringResource GetLocaleStringResourceByName(string resourceName, int languageId, bool logIfNotFound = true);
        void InsertLocaleStringResource(LocaleStringResource resource);
        void UpdateLocaleStringResource(LocaleStringResource resource);
        void DeleteLocaleStringResource(LocaleStringResource resource);
        IList<LocaleStringResource> GetAllResources(int languageId);
    }

    public interface ILanguageService
    {
        Language GetLanguageById(int languageId);
    }

    /// <summary>
    /// Keeps the resources in a list; names are matched without regard to case. logIfNotFound logs nothing.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        private readonly List<LocaleStringResource> _resources = new List<LocaleStringResource>();
        private readonly int _workingLanguageId;

        public LocalizationService(int workingLanguageId)
        {
            this._workingLanguageId = workingLanguageId;
        }

        /// <summary>
        /// The value for the working language, or the key itself when there is none.
        /// </summary>
        public string GetResource(string resourceKey)
        {
            return GetLocaleStringResourceByName(resourceKey, this._workingLanguageId)?.ResourceValue ?? resourceKey;
        }

        public LocaleStringResource GetLocaleStringResourceByName(string resourceName, int languageId, bool logIfNotFound = true)
        {
            return this._resources.FirstOrDefault(r => IsNamed(r, resourceName, languageId));
        }

        private static bool IsNamed(LocaleStringResource resource, string resourceName, int languageId)
        {
            return resource.LanguageId == languageId && string.Equals(resource.ResourceName, resourceName, StringComparison.OrdinalIgnoreCase);
        }

        public void InsertLocaleStringResource(LocaleStringResource resource)
        {
            this._resources.Add(resource);
        }

        /// <summary>
        /// Replaces every entry with this resource's name and language (case ignored) by the given
        /// object, unlike nopCommerce, which updates the stored row with the same Id. So if a
        /// resource's name has changed, its entry under the old name stays.
        /// </summary>
        public void UpdateLocaleStringResource(LocaleStringResource resource)
        {
            DeleteLocaleStringResource(resource);
            InsertLocaleStringResource(resource);
        }

        public void DeleteLocaleStringResource(LocaleStringResource resource)
        {
            this._resources.RemoveAll(r => IsNamed(r, resource.ResourceName, resource.LanguageId));
        }

        /// <summary>
        /// A copy, so that the caller may delete while it walks it.
        /// </summary>
        public IList<LocaleStringResource> GetAllResources(int languageId)
        {
            return this._resources.Where(r => r.LanguageId == languageId).ToList();
        }
    }

    public class LanguageService : ILanguageService
    {
        private readonly Language[] _languages;

        public LanguageService(params Language[] languages)
        {
            this._languages = languages;
        }

        public Language GetLanguageById(int languageId)
        {
            return this._languages.FirstOrDefault(l => l.Id == languageId);
        }
    }
}
