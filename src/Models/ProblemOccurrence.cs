/*
 * One problem occurrence from JSON; PopulateBuildStatusAsync requests its Href to get build
 * details.
 */
using System;
using System.Web;

namespace MIDashboard.Models
{
    public class ProblemOccurrence
    {
        public string Id {get;set;}
        public string Type {get;set;}
        public string Identity {get;set;}
        public string Href {get;set;}
    }
}
