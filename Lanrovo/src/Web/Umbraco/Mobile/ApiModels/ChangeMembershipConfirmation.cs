/*
 * Reports a membership change: success flag, benefits and credits text, and for pauses the start
 * date, duration and listed benefits.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class ChangeMembershipConfirmation
    {
        public bool Success { get; set; }
        public string BenefitsText { get; set; }
        public string CreditsText { get; set; }
        public DateTime? PauseDate { get; set; }
        public int PauseDuration { get; set; }
        public List<string> PauseBenefits { get; set; }

    }
}
