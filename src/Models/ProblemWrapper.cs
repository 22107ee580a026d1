/*
 * Problem occurrence list response; a Count of zero makes PopulateBuildStatusAsync skip the list.
 */
using System.Collections.Generic;
using System.Web;

namespace MIDashboard.Models
{
    public class ProblemWrapper
    {
        public int Count {get;set;}
        public string Href {get;set;}
        public List<ProblemOccurrence> ProblemOccurrence {get;set;}
    }
}
