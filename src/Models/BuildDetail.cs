using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    /// <summary>
    /// The build of a problem occurrence: its build type and status.
    /// </summary>
    public class BuildDetail
    {
        public string BuildTypeId {get;set;}
        public string Status {get;set;}
    }
}
