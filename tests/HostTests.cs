/*
 * Drives the example host over HTTP through WebApplicationFactory, checking the admin Configure,
 * GetLogFile and ClearLogFile pages and the plug-in's uninstall. Each test builds its own factory,
 * so Program runs again and installs the plug-in's resources before the first request, and the
 * factory is disposed when the test ends. Some tests read the shared log file or redirect Console
 * output, and they rely on the assembly-wide setting that runs tests one at a time.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Nop.Services.Localization;
using Nop.Services.Plugins;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace MelveVo.Plugin.Misc.LandingPage.Tests
{
    /// <summary>
    /// The admin pages as the example host serves them; each test starts its own host, which installs the plug-in.
    /// </summary>
    public class HostTests
    {
        /// <summary>
        /// Matches the plug-in's configuration page URL under the host's area route; each test
        /// appends an action name.
        /// </summary>
        private const string Pages = "/Admin/LandingPageSettings/";

        [Fact]
        public async Task ConfigureShowsItsLabelsOnGetAndPost()
        {
            using var host = new WebApplicationFactory<Program>();
            var client = host.CreateClient();

            var page = await client.GetStringAsync(Pages + "Configure");
            Assert.Contains("<h1>Landing page settings</h1>", page);
            Assert.Contains("Show the log file</a>", page);
            Assert.Contains("Clear the log file</a>", page);

            var posted = await client.PostAsync(Pages + "Configure", new FormUrlEncodedContent(Array.Empty<System.Collections.Generic.KeyValuePair<string, string>>()));
            Assert.Equal(HttpStatusCode.OK, posted.StatusCode);
            // An empty form post is expected to render exactly the same page as the GET.
            Assert.Equal(page, await posted.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task GetLogFileShowsThatTheResourcesAreFound()
        {
            using var host = new WebApplicationFactory<Program>();

            var response = await host.CreateClient().GetAsync(Pages + "GetLogFile");

            Assert.Equal("text/plain", response.Content.Headers.ContentType.MediaType);
            // Install ran when the host started, so the check finds the FNSLP resources; after
            // Uninstall the same page reports NOT Found, as a later test shows.
            Assert.Contains("LanguageResources Found For FNSLP", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ClearLogFileLeavesOnlyWhatTheNextRequestLogs()
        {
            using var host = new WebApplicationFactory<Program>();
            var client = host.CreateClient();
            // This request comes before the clear, so whatever has been logged so far is what
            // ClearLogFile must remove.
            await client.GetAsync(Pages + "GetLogFile");

            Assert.Equal("Log file has been cleared.", await client.GetStringAsync(Pages + "ClearLogFile"));

            var lines = (await client.GetStringAsync(Pages + "GetLogFile")).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // Each log line starts with the time and then the level, so only the line's end is
            // compared; the single line left must come from the GetLogFile request itself.
            Assert.EndsWith("error LanguageResources Found For FNSLP", Assert.Single(lines));
        }

        [Fact]
        public async Task UninstallRemovesTheResources()
        {
            using var host = new WebApplicationFactory<Program>();
            var client = host.CreateClient();

            // Called directly on the singleton plug-in, outside any request. Language 2 ends up
            // empty only if every name that Install wrote starts with one of the two masks that
            // Uninstall passes.
            host.Services.GetRequiredService<IPlugin>().Uninstall();

            Assert.Empty(host.Services.GetRequiredService<ILocalizationService>().GetAllResources(2));
            Assert.Contains("LanguageResources NOT Found For FNSLP", await client.GetStringAsync(Pages + "GetLogFile"));
        }

        [Fact]
        public async Task EachControllerRunsTheRegistrationCheckIntoTheConsoleLog()
        {
            using var host = new WebApplicationFactory<Program>();
            var client = host.CreateClient();
            // Console output goes to a StringWriter only around the request, and the finally block
            // restores it so later output reaches the real console again.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                await client.GetAsync(Pages + "GetLogFile");
            }
            finally
            {
                Console.SetOut(console);
            }

            // TestDataPlugin is scoped, so a new scope gives a fresh instance; its IsRegisted and
            // ErrorMessage are expected to match those of the instance that the request's
            // controller received.
            using var scope = host.Services.CreateScope();
            var registration = scope.ServiceProvider.GetRequiredService<TestDataPlugin>();
            Assert.False(registration.IsRegisted);
            Assert.Contains(registration.ErrorMessage, output.ToString());
        }
    }
}
