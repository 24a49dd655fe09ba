using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Infrastructure;
using Nop.Services.Plugins;

namespace MelveVo.Plugin.Misc.LandingPage.Infrastructure
{
    /// <summary>
    /// Registers the plug-in's services with the host.
    /// </summary>
    public class NopStartup : INopStartup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            // Made anew for each request's controller, so its registration check runs with it.
            services.AddScoped<TestDataPlugin>();
            services.AddSingleton<IPlugin, LandingPagePlugin>();
        }
    }
}
