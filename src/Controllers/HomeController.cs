using System.Net.Http;
using System.Web.Mvc;
using System;
using System.Net;
using System.Threading.Tasks;
using MIDashboard.Models;
using Newtonsoft.Json;

namespace MIDashboard.Controllers
{
	public class HomeController : Controller
	{
        private string Baseurl = System.Configuration.ConfigurationManager.AppSettings["Baseurl"];
		public ActionResult Index()
		{
			return View();
		}

		public ActionResult About()
		{
			ViewBag.Message = "Your application description page.";

			return View();
		}

		public ActionResult Contact()
		{
			ViewBag.Message = "Your contact page.";

			return View();
		}

        /// <summary>
        /// Puts the raw JSON text into ViewBag, so the view shows the response unparsed.
        /// </summary>
        public async Task<ActionResult> TcRestProjectsOld()
        {
            HttpClientHandler clientHandler = new HttpClientHandler();
            clientHandler.Credentials = new NetworkCredential("<username>", "<password>", "<domain>");
            using (var client = new System.Net.Http.HttpClient(clientHandler))
            {
                //Passing service base url 
                client.BaseAddress = new System.Uri(Baseurl);

                client.DefaultRequestHeaders.Clear();
                //Define request data format   
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                //Sending request to the REST service using HttpClient  
                HttpResponseMessage Res = await client.GetAsync("app/rest/projects");

                //Checking the response is successful or not which is sent using HttpClient  
                if (Res.IsSuccessStatusCode)
                {
                    //Storing the response details recieved from web api   
                    var JsonResponse = Res.Content.ReadAsStringAsync().Result;

                    // Left unset when the request fails, so the view must tolerate a missing
                    // message.
                    ViewBag.Message = JsonResponse;
                }
                return View();
            }
        }
        /// <summary>
        /// Starts from an empty Projects so the view always gets a model, even when the request
        /// fails.
        /// </summary>
        public async Task<ActionResult> TcRestProjectsNew()
        {
            Projects ProjectInfo = new Projects();
            HttpClientHandler clientHandler = new HttpClientHandler();
            clientHandler.Credentials = new NetworkCredential("<username>", "<password>", "<domain>");
            using (var client = new System.Net.Http.HttpClient(clientHandler))
            {
                //Passing service base url 
                client.BaseAddress = new System.Uri(Baseurl);

                client.DefaultRequestHeaders.Clear();
                //Define request data format   
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                //Sending request to the REST service using HttpClient  
                HttpResponseMessage Res = await client.GetAsync("app/rest/projects");

                //Checking the response is successful or not which is sent using HttpClient  
                if (Res.IsSuccessStatusCode)
                {
                    //Storing the response details recieved from web api   
                    var JsonResponse = Res.Content.ReadAsStringAsync().Result;

                    //Deserializing the response recieved from web api into the project list  
                    ProjectInfo = JsonConvert.DeserializeObject<Projects>(JsonResponse);
                }
                //returning the project list to view  
                return View(ProjectInfo);
            }
        }
    }
}
