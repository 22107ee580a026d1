/*
 * JSON shape holding a build type count and its list of build type details.
 */
using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    public class PipelineBuildTypes
    {
        public int Count {get;set;}
        public List<BuildTypeDetail> BuildType {get;set;}
    }
}
