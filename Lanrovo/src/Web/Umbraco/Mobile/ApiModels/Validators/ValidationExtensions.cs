/*
 * Provides extension predicates that each judge one value and return true only when it is
 * acceptable. Numeric ids and codes need only be positive, and coordinates fall in inclusive
 * ranges. Date checks read the local clock at call time, so the same date can pass one day and
 * fail the next. Text checks use precompiled patterns, character tests or, for card numbers, a
 * digit checksum in IsCardNumber.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators
{
    /// <summary>
    /// The single-value rules behind Validation.Validate. Ids must be positive; text rules ignore
    /// leading and trailing spaces; null text never passes.
    /// </summary>
    public static class ValidationExtensions
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]{2,}$");
        /// <summary>
        /// Five digits with an optional hyphen and four more: "60601" and "60601-1234" pass,
        /// "606011234" fails.
        /// </summary>
        private static readonly Regex ZipCodePattern = new Regex(@"^\d{5}(-\d{4})?$");
        /// <summary>
        /// City letters, spaces, periods, apostrophes or hyphens, then a comma, then exactly two
        /// letters: "St. Louis, MO" passes, "Chicago IL" fails.
        /// </summary>
        private static readonly Regex CityStatePattern = new Regex(@"^[A-Za-z .'-]+,\s*[A-Za-z]{2}$");
        /// <summary>
        /// \p{L} admits letters of any script, so accented names pass while digits do not.
        /// </summary>
        private static readonly Regex NamePattern = new Regex(@"^[\p{L} .'-]+$");

        public static bool IsValidCustomerId(this int id) => id > 0;
        public static bool IsValidEmployeeId(this int id) => id > 0;
        public static bool IsValidTheaterId(this int id) => id > 0;
        public static bool IsValidMovieId(this int id) => id > 0;
        public static bool IsValidShowtimeId(this int id) => id > 0;
        public static bool IsValidCouponCampaignId(this int id) => id > 0;
        public static bool IsValidConnectionsRewardId(this int id) => id > 0;
        public static bool IsValidConnectionsAccumulationType(this int type) => type > 0;
        public static bool IsValidConnectionsAccumulationPoints(this int points) => points > 0;
        public static bool IsValidTransId(this int id) => id > 0;
        public static bool IsValidConfirmationCode(this long code) => code > 0;

        /// <summary>
        /// Bounds are inclusive, and NaN fails because every comparison with it is false.
        /// </summary>
        public static bool IsValidLat(this float lat) => lat >= -90 && lat <= 90;
        public static bool IsValidLon(this float lon) => lon >= -180 && lon <= 180;

        /// <summary>
        /// Show dates run from yesterday (late shows) to a year ahead.
        /// </summary>
        public static bool IsValidShowDate(this DateTime date) => date.Date >= DateTime.Today.AddDays(-1) && date.Date <= DateTime.Today.AddYears(1);
        /// <summary>
        /// Compared with the full current time, not the date, so default(DateTime) fails and a time
        /// later today fails until it is reached.
        /// </summary>
        public static bool IsValidCouponEarnedDate(this DateTime date) => date > DateTime.MinValue && date <= DateTime.Now;
        /// <summary>
        /// Birth dates must be strictly before today, while anniversaries on the next line may be
        /// today.
        /// </summary>
        public static bool IsValidBirthDate(this DateTime date) => date.Date < DateTime.Today && date.Year >= 1900;
        public static bool IsValidAnniversaryDate(this DateTime date) => date.Date <= DateTime.Today && date.Year >= 1900;

        /// <summary>
        /// Length is counted after trimming: " a " fails, "ab" passes.
        /// </summary>
        public static bool IsValidSearchTerms(this string terms) => !string.IsNullOrWhiteSpace(terms) && terms.Trim().Length >= 2;
        public static bool IsValidZipCode(this string zip) => zip != null && ZipCodePattern.IsMatch(zip.Trim());
        public static bool IsValidCityState(this string cityState) => cityState != null && CityStatePattern.IsMatch(cityState.Trim());
        public static bool IsValidEmailAddress(this string email) => email != null && EmailPattern.IsMatch(email.Trim());
        public static bool IsValidDeviceId(this string deviceId) => !string.IsNullOrWhiteSpace(deviceId);

        /// <summary>
        /// At least 8 characters with at least one digit and one letter.
        /// </summary>
        public static bool IsValidPassword(this string password) =>
            password != null && password.Length >= 8 && password.Any(char.IsDigit) && password.Any(char.IsLetter);

        public static bool IsValidFirstName(this string name) => name.IsValidName();
        public static bool IsValidLastName(this string name) => name.IsValidName();
        public static bool IsValidName(this string name) => name != null && name.Trim().Length > 0 && NamePattern.IsMatch(name.Trim());
        public static bool IsValidAddress(this string address) => !string.IsNullOrWhiteSpace(address);
        public static bool IsValidCity(this string city) => city.IsValidName();
        public static bool IsValidState(this string state) => state != null && Regex.IsMatch(state.Trim(), "^[A-Za-z]{2}$");

        public static bool IsValidGiftCardName(this string name) => !string.IsNullOrWhiteSpace(name) && name.Trim().Length <= 50;
        /// <summary>
        /// Only spaces are removed before the 16 to 19 digit check, so a number with hyphens fails.
        /// </summary>
        public static bool IsValidGiftCardNumber(this string number) => number != null && Regex.IsMatch(number.Replace(" ", ""), @"^\d{16,19}$");

        /// <summary>
        /// Ten digits once punctuation and spaces are dropped, e.g. "(312) 555-0100".
        /// </summary>
        public static bool IsValidPhoneNumber(this string phone) => phone != null && Regex.Replace(phone, @"[\s().-]", "").All(char.IsDigit) && Regex.Replace(phone, @"[\s().-]", "").Length == 10;

        public static bool IsValidCreditCardNumber16Digit(this string number) => IsCardNumber(number, 16);
        public static bool IsValidCreditCardNumber15Digit(this string number) => IsCardNumber(number, 15);
        /// <summary>
        /// Not trimmed: the text must be exactly length digits, so a leading space fails.
        /// </summary>
        public static bool IsValidSecurityCode(this string code, int length) => code != null && code.Length == length && code.All(char.IsDigit);

        /// <summary>
        /// The given count of digits, spaces allowed, passing the Luhn check.
        /// </summary>
        private static bool IsCardNumber(string number, int length)
        {
            string digits = number?.Replace(" ", "");
            if (digits == null || digits.Length != length || !digits.All(char.IsDigit))
            {
                return false;
            }

            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                // i counts from the rightmost digit, so doubling starts at the second digit from
                // the right whatever the length.
                int digit = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    // Subtracting 9 from a doubled digit over 9 equals adding its two digits: 7
                    // doubles to 14 and counts as 5.
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                }
                sum += digit;
            }

            // Example: "4111 1111 1111 1111" doubles the 4 and seven 1s to 8 + 14 = 22. Adding the
            // other eight 1s gives 30, so it passes.
            return sum % 10 == 0;
        }
    }
}
