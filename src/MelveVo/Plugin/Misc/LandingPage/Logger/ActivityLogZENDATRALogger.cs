using Nop.Core.Infrastructure;
using Nop.Services.Logging;
using System;

namespace MelveVo.Plugin.Misc.LandingPage.Logger
{
    /// <summary>
    /// Writes the plug-in's errors to the store's log.
    /// </summary>
    public class ActivityLogZENDATRALogger
    {
        public void Error(Exception exception, string message)
        {
            EngineContext.Current.Resolve<ILogger>().Error(message, exception);
        }
    }
}
