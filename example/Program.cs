// The host's part, with the stand-in services of stubs/Nop: it starts the plug-in and serves its admin pages.
using MelveVo.Plugin.Misc.LandingPage;
using MelveVo.Plugin.Misc.LandingPage.Infrastructure;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Nop.Core;
using Nop.Core.Domain.Localization;
using Nop.Core.Infrastructure;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Logging;
using Nop.Services.Plugins;
using Nop.Services.Security;
using System;
using System.Linq;

// The build puts the plug-in's files (Plugins/...) in the output folder, so that is the content root.
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Services.AddControllersWithViews().AddRazorRuntimeCompilation().AddApplicationPart(typeof(LandingPagePlugin).Assembly);

// The store's working language is English, "en", with id 2.
var english = new Language { Id = 2, UniqueSeoCode = "en" };
builder.Services.AddSingleton<ILanguageService>(new LanguageService(english));
builder.Services.AddSingleton<ILocalizationService>(new LocalizationService(english.Id));
builder.Services.AddSingleton<ILogger, Logger>();
builder.Services.AddSingleton<IStoreContext, StoreContext>();
builder.Services.AddSingleton<ISettingService, SettingService>();
builder.Services.AddSingleton<IPermissionService, PermissionService>();
new NopStartup().ConfigureServices(builder.Services);

var app = builder.Build();
EngineContext.Create(app.Services);
var plugin = app.Services.GetRequiredService<IPlugin>();
plugin.Install();

app.MapControllerRoute("areas", "{area:exists}/{controller}/{action}");
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"Configure page: {app.Urls.FirstOrDefault()}{plugin.GetConfigurationPageUrl()}"));
app.Run();
