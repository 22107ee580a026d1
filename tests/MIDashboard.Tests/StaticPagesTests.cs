/*
 * Checks that the pages needing no build server return views, and that About and Contact put their
 * fixed messages in the ViewBag.
 */
using System.Web.Mvc;
using MIDashboard.Controllers;
using Xunit;

namespace MIDashboard.Tests
{
    public class StaticPagesTests
    {
        [Fact]
        public void StaticPagesShowTheirViews()
        {
            var home = new HomeController();
            Assert.IsType<ViewResult>(home.Index());
            Assert.Equal("Your application description page.", ((ViewResult)home.About()).ViewBag.Message);
            Assert.Equal("Your contact page.", ((ViewResult)home.Contact()).ViewBag.Message);
            Assert.IsType<ViewResult>(new PipelineDashboardController().Index());
        }
    }
}
