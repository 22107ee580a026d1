/*
 * JSON shape holding a project count and its list of project details.
 */
using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    public class PipelineProjects
    {
        public int Count {get;set;}
        public List<ProjectDetail> Project {get;set;}
    }
}
