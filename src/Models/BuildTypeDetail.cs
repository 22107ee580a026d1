using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    /// <summary>
    /// One build type in a build-type list.
    /// </summary>
    public class BuildTypeDetail
    {
        public string Id {get;set;}
    }
}
