/*
 * Builds a nested build-status view of projects on a REST build server whose address comes from
 * the "Baseurl" setting. PipelineStatus reads one root project, walks its child projects and two
 * further levels below them, and at each level seeds every build type id with "Success".
 * PopulateBuildStatusAsync then queries the currently failing problems for that project and
 * replaces matching entries with their status and details. Every request goes through
 * CallRestAPIAsync, which throws on any non-success status, so one failed request ends the whole
 * action with an exception.
 */
using System.Net.Http;
using System.Web.Mvc;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using MIDashboard.Models;
using Newtonsoft.Json;

namespace MIDashboard.Controllers
{
    
    public class PipelineDashboardController : Controller
    {
        /// <summary>
        /// Overwritten by the root project's deserialized response in PipelineStatus before it is
        /// read.
        /// </summary>
        private PipelineProjectsWrapper PrjWrap = new PipelineProjectsWrapper();
        /// <summary>
        /// Read from the application configuration when the controller is created; CallRestAPIAsync
        /// resolves every request path against it.
        /// </summary>
        private string Baseurl = System.Configuration.ConfigurationManager.AppSettings["Baseurl"];
        public ActionResult Index()
        {

            return View();
        }

        /// <summary>
        /// Makes one request per project at every level, one problem query per project that gets
        /// statuses, and one per failing problem, all awaited in sequence. For example, a root with
        /// 2 children, each with 3 subprojects and no failures, costs 1 + 2 + 6 + 6 + 2 = 17 calls.
        /// </summary>
        public async Task<ActionResult> PipelineStatus()
        {
            string JsonResponse = await CallRestAPIAsync("/app/rest/projects/MiMedmGit");
            PrjWrap = JsonConvert.DeserializeObject<PipelineProjectsWrapper>(JsonResponse);
            // Carries the root project's name to the view.
            ViewBag.Message = PrjWrap.Name;
            List<PipelineDisplay> PipelineList = new List<PipelineDisplay>();
            foreach (ProjectDetail item in PrjWrap.Projects.Project)
            {
                PipelineDisplay DisplayObject = new PipelineDisplay();
                // The Href from the previous response is used as the request path exactly as
                // returned.
                JsonResponse = await CallRestAPIAsync(item.Href);
                PipelineProjectsWrapper NewPrjWrap = JsonConvert.DeserializeObject<PipelineProjectsWrapper>(JsonResponse);
                DisplayObject.Id = item.Id;
                DisplayObject.Name = item.Name;
                // Maps the child's id to its own build type id to status map, so it always holds
                // exactly one entry.
                Dictionary<string, Dictionary<string, string>> BldDict = new Dictionary<string, Dictionary<string, string>>();
                // Maps the child's id to a map from subproject id to that subproject's build
                // statuses.
                Dictionary<string, Dictionary<string, Dictionary<string, string>>> PrjDict = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
                // Maps subproject id to a map from sub-subproject id to build statuses; it is
                // shared by all subprojects of this child.
                Dictionary<string, Dictionary<string, Dictionary<string, string>>> InnerPrjDict = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
                // When the child has no subproject list, the deeper levels are skipped and PrjDict
                // and InnerPrjDict are never assigned on this row.
                if (NewPrjWrap.Projects.Project != null)
                {
                    Dictionary<string, Dictionary<string, string>> LvlIn1Dict = new Dictionary<string, Dictionary<string, string>>();
                    foreach (ProjectDetail innerItem in NewPrjWrap.Projects.Project) {
                        JsonResponse = await CallRestAPIAsync(innerItem.Href);
                        PipelineProjectsWrapper InnerPrjWrap = JsonConvert.DeserializeObject<PipelineProjectsWrapper>(JsonResponse);
                        if(InnerPrjWrap.Projects.Project != null)
                        {
                            Dictionary<string, Dictionary<string, string>> LvlIn2Dict = new Dictionary<string, Dictionary<string, string>>();
                            foreach (ProjectDetail innerItem1 in InnerPrjWrap.Projects.Project)
                            {
                                JsonResponse = await CallRestAPIAsync(innerItem1.Href);
                                PipelineProjectsWrapper BuildTypes = JsonConvert.DeserializeObject<PipelineProjectsWrapper>(JsonResponse);
                                Dictionary<string, string> InnerBldDict = new Dictionary<string, string>();
                                foreach (BuildTypeDetail InnerBldItem in BuildTypes.BuildTypes.BuildType)
                                {
                                    // Seeding with "Success" makes every build type appear even
                                    // when no failing problem names it; a repeated build type id
                                    // would make Add throw.
                                    InnerBldDict.Add(InnerBldItem.Id, "Success");
                                }
                                LvlIn2Dict.Add(innerItem1.Id, await PopulateBuildStatusAsync(innerItem1.Id, InnerBldDict));
                            }
                            InnerPrjDict.Add(innerItem.Id, LvlIn2Dict);
                            // Because the same InnerPrjDict is reassigned on every pass, the row
                            // ends up holding every subproject that had children.
                            DisplayObject.InnerPrjDict = InnerPrjDict;
                        }
                        Dictionary<string, string> BldTypeDict = new Dictionary<string, string>();
                        foreach(BuildTypeDetail InnerBldItem in InnerPrjWrap.BuildTypes.BuildType)
                        {
                            BldTypeDict.Add(InnerBldItem.Id, "Success");
                        }
                        // Statuses for the subproject's own build types, kept apart from those of
                        // its children.
                        LvlIn1Dict.Add(innerItem.Id, await PopulateBuildStatusAsync(innerItem.Id, BldTypeDict));
                    }
                    PrjDict.Add(item.Id,LvlIn1Dict);
                    DisplayObject.PrjDict = PrjDict;
                }
                Dictionary<string, string> BTDict = new Dictionary<string, string>();
                foreach (BuildTypeDetail NewPrjBldItem in NewPrjWrap.BuildTypes.BuildType)
                {
                    BTDict.Add(NewPrjBldItem.Id, "Success");
                }
                BldDict.Add(item.Id, await PopulateBuildStatusAsync(item.Id, BTDict));
                DisplayObject.BldTypeDict = BldDict;
                PipelineList.Add(DisplayObject);
            }
            return View(PipelineList);
        }
        private async Task<string> CallRestAPIAsync(string ApiUrl)
        {
            string RestResponse;
            HttpClientHandler clientHandler = new HttpClientHandler();
            clientHandler.Credentials = new NetworkCredential("<username>", "<password>", "<domain>");
            using (var client = new System.Net.Http.HttpClient(clientHandler))
            {
                //Passing service base url 
                client.BaseAddress = new System.Uri(Baseurl);

                // Clearing first leaves JSON as the only Accept type sent.
                client.DefaultRequestHeaders.Clear();
                //Define request data format   
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                //Sending request to the REST service using HttpClient  
                HttpResponseMessage Res = await client.GetAsync(ApiUrl);

                //Checking the response is successful or not which is sent using HttpClient  
                Res.EnsureSuccessStatusCode();

                //Storing the response details recieved from web api   
                RestResponse = Res.Content.ReadAsStringAsync().Result;
            }
            return RestResponse;

        }
        /// <summary>
        /// Changes the passed dictionary in place and returns that same instance.
        /// </summary>
        private async Task<Dictionary<string,string>> PopulateBuildStatusAsync(string Id, Dictionary<string, string> BldDict)
        {
            string JsonResponse = "";
            // An Id of "Proj_A" gives
            // "/app/rest/problemOccurrences?locator=affectedProject:Proj_A,currentlyFailing:true";
            // the id is inserted without escaping.
            string ApiUrl = "/app/rest/problemOccurrences?locator=affectedProject:" + Id + ",currentlyFailing:true";
            JsonResponse = await CallRestAPIAsync(ApiUrl);
            ProblemWrapper ProblemWrapper = JsonConvert.DeserializeObject<ProblemWrapper>(JsonResponse);
            // A count of zero skips the loop, so the occurrence list is not read when nothing is
            // failing.
            if (ProblemWrapper.Count != 0)
            {
                foreach (ProblemOccurrence item in ProblemWrapper.ProblemOccurrence)
                {
                    JsonResponse = await CallRestAPIAsync(item.Href);
                    ProblemDetailWrapper ProblemDetailWrapper = JsonConvert.DeserializeObject<ProblemDetailWrapper>(JsonResponse);
                    // Problems on build types outside this dictionary are ignored, and a later
                    // problem on the same build type replaces an earlier one.
                    if (BldDict.ContainsKey(ProblemDetailWrapper.Build.BuildTypeId))
                    {
                        // Stored as status and details joined by "#", for example
                        // "FAILURE#Compilation error".
                        BldDict[ProblemDetailWrapper.Build.BuildTypeId] = ProblemDetailWrapper.Build.Status + "#" + ProblemDetailWrapper.Details;
                    }

                }
            }
            return BldDict;

        }
    }
}
