/*
 * Registers HandleErrorAttribute globally so unhandled action exceptions pass through MVC error
 * handling.
 */
using System.Web;
using System.Web.Mvc;

namespace MIDashboard
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
