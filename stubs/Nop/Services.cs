// Stand-in for the host's Nop.Services: the store's log in memory and on the console, empty services that the plug-in's controller only takes, and the plug-in's base class.
using System;
using System.Collections.Concurrent;

namespace Nop.Services.Logging
{
    public interface ILogger
    {
        void Error(string message, Exception exception);
    }

    public class Logger : ILogger
    {
        public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

        public void Error(string message, Exception exception)
        {
            this.Messages.Enqueue(message);
            Console.WriteLine($"error: {message} ({exception?.Message})");
        }
    }
}

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
    }

    public class SettingService : ISettingService
    {
    }
}

namespace Nop.Services.Security
{
    public interface IPermissionService
    {
    }

    public class PermissionService : IPermissionService
    {
    }
}

namespace Nop.Services.Messages
{
    public interface INotificationService
    {
    }
}

namespace Nop.Services.Plugins
{
    /// <summary>
    /// What the host calls on a plug-in.
    /// </summary>
    public interface IPlugin
    {
        string GetConfigurationPageUrl();
        void Install();
        void Uninstall();
    }

    public abstract class BasePlugin : IPlugin
    {
        public virtual string GetConfigurationPageUrl()
        {
            return null;
        }

        public virtual void Install()
        {
        }

        public virtual void Uninstall()
        {
        }
    }
}
