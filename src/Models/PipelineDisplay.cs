using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    /// <summary>
    /// One row of the pipeline status page: a sub-project of the root with the build statuses of
    /// its own build types, of its sub-projects and of theirs.
    /// </summary>
    public class PipelineDisplay
    {
        public string Id {get;set;}
        public string Name {get;set;}
        public Dictionary<string, Dictionary<string, string>> BldTypeDict {get;set;}
        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> PrjDict {get;set;}
        public Dictionary<string, Dictionary<string, Dictionary<string, string>>> InnerPrjDict {get;set;}
    }
}
