// Stand-in for the build server's REST API: every answer is computed from a data file (builds.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MIDashboard.Stubs
{
    public class BuildServer
    {
        const string ProjectsPath = "/app/rest/projects", ProblemsPath = "/app/rest/problemOccurrences";
        private JObject Data;

        /// <summary>Arguments: prefix (default http://localhost:8111/), data file (default builds.json beside the program).</summary>
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://localhost:8111/", args.Length > 1 ? args[1] : null);
            Console.WriteLine("Build server stand-in listening; Ctrl-C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts listening on the prefix before it returns, then answers on a background thread.</summary>
        public static HttpListener Start(string prefix, string dataFile)
        {
            var server = new BuildServer { Data = JObject.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "builds.json"))) };
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => { while (listener.IsListening) server.Serve(listener.GetContext()); }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// This stub checks no credentials and always sends JSON, whatever the request's Accept
        /// header says, unlike the real build server's REST API, which asks for authentication on
        /// these paths and answers in XML unless JSON is requested.
        /// </summary>
        private void Serve(HttpListenerContext context)
        {
            object answer = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString["locator"]);
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "application/json";
            byte[] body = Encoding.UTF8.GetBytes(answer == null ? "{}" : JsonConvert.SerializeObject(answer, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private object Answer(string path, string locator)
        {
            if (path == ProjectsPath)
            {
                var all = Data["projects"].Select(Summary).ToList();
                return new { count = all.Count, href = ProjectsPath, project = all };
            }
            if (path.StartsWith(ProjectsPath + "/"))
            {
                JToken project = Project(path.Substring(ProjectsPath.Length + 1).Replace("id:", ""));
                if (project == null) return null;
                var subs = Children((string)project["id"]).Select(Summary).ToList();
                var types = Data["buildTypes"].Where(b => (string)b["project"] == (string)project["id"]).Select(b => new { id = (string)b["id"] }).ToList();
                return new { id = (string)project["id"], name = (string)project["name"], href = ProjectsPath + "/id:" + project["id"],
                    projects = new { count = subs.Count, project = subs.Count > 0 ? subs : null },
                    buildTypes = new { count = types.Count, buildType = types } };
            }
            if (path == ProblemsPath)
            {
                // A locator such as affectedProject:X,currentlyFailing:true.
                var filter = (locator ?? "").Split(',').Select(l => l.Split(':')).Where(l => l.Length == 2).ToDictionary(l => l[0], l => l[1]);
                var projects = filter.ContainsKey("affectedProject") ? Below(filter["affectedProject"]) : Data["projects"].Select(p => (string)p["id"]).ToList();
                var problems = Data["problems"].Where(p => projects.Contains(ProjectOf((string)p["buildType"]))
                    && (!filter.ContainsKey("currentlyFailing") || (bool)p["currentlyFailing"] == bool.Parse(filter["currentlyFailing"])))
                    .Select(p => new { id = (string)p["id"], type = (string)p["type"], identity = (string)p["identity"], href = ProblemsPath + "/id:" + p["id"] }).ToList();
                return new { count = problems.Count, href = ProblemsPath + "?locator=" + locator, problemOccurrence = problems };
            }
            if (path.StartsWith(ProblemsPath + "/id:"))
            {
                JToken p = Data["problems"].FirstOrDefault(x => (string)x["id"] == path.Substring(ProblemsPath.Length + 4));
                if (p == null) return null;
                return new { id = (string)p["id"], type = (string)p["type"], identity = (string)p["identity"], href = ProblemsPath + "/id:" + p["id"], details = (string)p["details"],
                    build = new { id = (int)p["build"], buildTypeId = (string)p["buildType"], status = (string)p["status"] } };
            }
            return null;
        }

        private JToken Project(string id)
        {
            return Data["projects"].FirstOrDefault(p => (string)p["id"] == id);
        }

        private static object Summary(JToken project)
        {
            return new { id = (string)project["id"], name = (string)project["name"], href = ProjectsPath + "/id:" + project["id"] };
        }

        private IEnumerable<JToken> Children(string id)
        {
            return Data["projects"].Where(p => (string)p["parent"] == id);
        }

        // The project and every project below it.
        private List<string> Below(string id)
        {
            var ids = new List<string> { id };
            foreach (JToken sub in Children(id)) ids.AddRange(Below((string)sub["id"]));
            return ids;
        }

        private string ProjectOf(string buildType)
        {
            return (string)Data["buildTypes"].First(b => (string)b["id"] == buildType)["project"];
        }
    }
}
