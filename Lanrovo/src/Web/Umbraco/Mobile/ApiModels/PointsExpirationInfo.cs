/*
 * Holds how many points expire and on which date, plus the rule texts shown with them; the rule
 * list starts empty, never null.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PointsExpirationInfo
    {
        public int PointsToExpire { get; set; }
        public DateTime ExpirationDate { get; set; }
        public List<string> PointsExpirationRules { get; set; }
        public PointsExpirationInfo()
        {
            PointsExpirationRules = new List<string>();
        }
    }
}
