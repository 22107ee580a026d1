using System;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace MIDashboard
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }

        // Mono's System.Web has no synchronization context of its own: without this one, code after an
        // await in an async action runs without HttpContext.Current and its view is not found.
        protected void Application_BeginRequest()
        {
            if (Type.GetType("Mono.Runtime") != null)
                SynchronizationContext.SetSynchronizationContext(new RequestSynchronizationContext(HttpContext.Current));
        }

        private class RequestSynchronizationContext : SynchronizationContext
        {
            private HttpContext Context;
            public RequestSynchronizationContext(HttpContext context) { Context = context; }

            public override void Send(SendOrPostCallback d, object state)
            {
                HttpContext.Current = Context;
                SetSynchronizationContext(this);
                d(state);
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(s => Send(d, state));
            }

            public override SynchronizationContext CreateCopy() { return this; }
        }
    }
}
