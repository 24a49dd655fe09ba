// Stand-in for the host's Nop.Web.Framework. Admin sign-in is not rebuilt: AuthorizeAdmin lets every request through.
using System;
using Microsoft.AspNetCore.Mvc;

namespace Nop.Web.Framework
{
    public static class AreaNames
    {
        public const string Admin = "Admin";
    }
}

namespace Nop.Web.Framework.Controllers
{
    public abstract class BasePluginController : Controller
    {
    }
}

namespace Nop.Web.Framework.Mvc.Filters
{
    public class AuthorizeAdminAttribute : Attribute
    {
    }
}
