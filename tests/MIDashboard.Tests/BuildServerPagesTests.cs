using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Mvc;
using MIDashboard.Controllers;
using MIDashboard.Models;
using MIDashboard.Stubs;
using Xunit;

namespace MIDashboard.Tests
{
    // Starts the build-server stand-in with its sample data (stubs/BuildServer/builds.json) on App.config's Baseurl.
    public class BuildServerFixture
    {
        /// <summary>
        /// The listener that Start returns is dropped, but its background thread keeps answering
        /// until the test process ends.
        /// </summary>
        public BuildServerFixture() { BuildServer.Start(ConfigurationManager.AppSettings["Baseurl"], null); }
    }

    public class BuildServerPagesTests : IClassFixture<BuildServerFixture>
    {
        [Fact]
        public async Task TcRestProjectsOldShowsTheJson()
        {
            var result = (ViewResult)await new HomeController().TcRestProjectsOld();
            Assert.Contains("\"id\":\"MiMedmGit\"", (string)result.ViewBag.Message);
        }

        [Fact]
        public async Task TcRestProjectsNewListsTheProjects()
        {
            var projects = (Projects)((ViewResult)await new HomeController().TcRestProjectsNew()).Model;
            Assert.Equal(8, projects.Count);
            Assert.Contains(projects.Project, p => p.Id == "Sandbox" && p.Name == "Sandbox");
        }

        [Fact]
        public async Task PipelineStatusShowsEachSubProjectOfTheRoot()
        {
            var result = (ViewResult)await new PipelineDashboardController().PipelineStatus();
            Assert.Equal("MiMedm Git", result.ViewBag.Message);
            Assert.Equal(new[] { "MiMedmGit_Server", "MiMedmGit_Client" }, ((List<PipelineDisplay>)result.Model).Select(r => r.Id));
        }

        [Fact]
        public async Task PipelineStatusFillsEveryLevelFromTheCurrentProblems()
        {
            var rows = (List<PipelineDisplay>)((ViewResult)await new PipelineDashboardController().PipelineStatus()).Model;
            // Rows come in the order the previous test checks: Server first, then Client.
            PipelineDisplay server = rows[0], client = rows[1];
            // Success unless currently failing (Client_Test's problem no longer is).
            Assert.Equal(new Dictionary<string, string> { { "MiMedmGit_Client_Build", "FAILURE#Compilation error" }, { "MiMedmGit_Client_Test", "Success" } }, client.BldTypeDict["MiMedmGit_Client"]);
            // The problems below Server are not Server's own build types and leave them alone.
            Assert.Equal(new Dictionary<string, string> { { "MiMedmGit_Server_Build", "Success" } }, server.BldTypeDict["MiMedmGit_Server"]);
            Assert.Equal("FAILURE#Tests failed: 3", server.PrjDict["MiMedmGit_Server"]["MiMedmGit_Server_Api"]["MiMedmGit_Server_Api_Test"]);
            Assert.Equal("Success", server.PrjDict["MiMedmGit_Server"]["MiMedmGit_Server_Db"]["MiMedmGit_Server_Db_Migrate"]);
            Assert.Equal("FAILURE#Tests failed: 1", server.InnerPrjDict["MiMedmGit_Server_Api"]["MiMedmGit_Server_Api_Integration"]["MiMedmGit_Server_Api_Integration_Test"]);
            Assert.Null(client.PrjDict);
        }

        [Theory]
        [InlineData("http://localhost:8113/", true)]
        [InlineData("http://localhost:8114/", false)]
        public async Task PipelineStatusThrowsWhenTheServerDoesNotAnswerWithTheRoot(string baseurl, bool serverUp)
        {
            if (serverUp)
            {
                string data = Path.GetTempFileName();
                File.WriteAllText(data, "{\"projects\":[]}");
                BuildServer.Start(baseurl, data);
            }
            var controller = new PipelineDashboardController();
            // Baseurl is a private instance field; setting it through reflection points only this
            // controller at the chosen port.
            typeof(PipelineDashboardController).GetField("Baseurl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, baseurl);
            await Assert.ThrowsAsync<HttpRequestException>(() => controller.PipelineStatus());
        }
    }
}
