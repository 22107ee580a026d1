using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    /// <summary>
    /// One project in a project list; Href is followed to fetch the project itself.
    /// </summary>
    public class ProjectDetail
    {
        public string Id {get;set;}
        public string Name {get;set;}
        public string Href {get;set;}
    }
}
