/*
 * Holds one announcement's title and its list of program benefit texts.
 */
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class Announcement
    {
        public string Title { get; set; }
        public List<string> ProgramBenefits { get; set; }
    }
}
