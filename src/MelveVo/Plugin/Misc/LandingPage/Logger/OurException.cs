/*
 * Exception built either from a message alone, or from another exception whose message it copies
 * while keeping that exception as its inner one.
 */
using System;

namespace MelveVo.Plugin.Misc.LandingPage.Logger
{
    public class OurException : Exception
    {
        public OurException(string message) : base(message)
        {
        }

        public OurException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
