// Stand-in for the host's Nop.Core (nopCommerce is served by no registry here): only the members that the plug-in and the example host use.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Nop.Core
{
    public interface IStoreContext
    {
    }

    public class StoreContext : IStoreContext
    {
    }
}

namespace Nop.Core.Domain.Localization
{
    public class Language
    {
        public int Id { get; set; }
        public string UniqueSeoCode { get; set; }
    }

    public class LocaleStringResource
    {
        public int LanguageId { get; set; }
        public string ResourceName { get; set; }
        public string ResourceValue { get; set; }
    }
}

namespace Nop.Core.Infrastructure
{
    /// <summary>
    /// Resolves the host's services; the host sets it once with Create after it builds its IServiceProvider.
    /// </summary>
    public class EngineContext
    {
        private readonly IServiceProvider _serviceProvider;

        private EngineContext(IServiceProvider serviceProvider)
        {
            this._serviceProvider = serviceProvider;
        }

        public static EngineContext Current { get; private set; }

        public static void Create(IServiceProvider serviceProvider)
        {
            Current = new EngineContext(serviceProvider);
        }

        public T Resolve<T>()
        {
            return this._serviceProvider.GetRequiredService<T>();
        }
    }

    /// <summary>
    /// A plug-in's startup: the host calls it with its services before it builds them.
    /// </summary>
    public interface INopStartup
    {
        void ConfigureServices(IServiceCollection services);
    }
}
