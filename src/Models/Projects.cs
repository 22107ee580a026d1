using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    /// <summary>
    /// Project list response with count, link and entries, filled by
    /// HomeController.TcRestProjectsNew.
    /// </summary>
    public class Projects
    {
        public int Count {get;set;}
        public string Href {get;set;}
        public List<ProjectDetail> Project {get;set;}
    }
}
