using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    /// <summary>
    /// One problem occurrence with its details and the build it belongs to.
    /// </summary>
    public class ProblemDetailWrapper
    {
        public string Details {get;set;}
        public BuildDetail Build {get;set;}
    }
}
