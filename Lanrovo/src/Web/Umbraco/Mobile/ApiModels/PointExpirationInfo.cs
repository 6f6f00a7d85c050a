/*
 * Reports how many points will expire and on what date, with a list of expiration rule texts that
 * starts empty.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    public class PointExpirationInfo 
    {
        public int PointsToBeExpire { get; set; }

        public DateTime ExpirationDate { get; set; }

        public List<string> PointExpirationRules { get; set; }

        public PointExpirationInfo()
        {
            PointExpirationRules = new List<string>();
        }
    }
}
