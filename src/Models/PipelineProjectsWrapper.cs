using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    /// <summary>
    /// One project from the build server, with its sub-projects and build types.
    /// </summary>
    public class PipelineProjectsWrapper
    {
        public string Name {get;set;}
        public PipelineProjects Projects {get;set;}
        public PipelineBuildTypes BuildTypes {get;set;}
    }
}
