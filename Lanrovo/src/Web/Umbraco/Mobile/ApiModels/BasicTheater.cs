using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels
{
    /// <summary>
    /// Theater identity, address, contact and location, as the theater calls and the confirmations
    /// carry it.
    /// </summary>
    public class BasicTheater
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string StateAbbreviation { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        /// <summary>
        /// Miles from the searched location; zero when the theater was not found by a search.
        /// </summary>
        public double Distance { get; set; }
        public bool IsConcessionsEnabled { get; set; }
        /// <summary>
        /// Time zone id such as "America/Chicago".
        /// </summary>
        public string TimeZoneId { get; set; }
        public List<TheaterImage> TheaterImages { get; set; }

        /// <summary>
        /// Null when TimeZoneId is empty or unknown to the device.
        /// </summary>
        [JsonIgnore]
        public TimeZoneInfo TimeZoneInfo
        {
            get
            {
                try
                {
                    return string.IsNullOrEmpty(TimeZoneId) ? null : TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);
                }
                catch (TimeZoneNotFoundException)
                {
                    return null;
                }
            }
        }

        public BasicTheater()
        {
            TheaterImages = new List<TheaterImage>();
        }
    }
}
