/*
 * Turns loosely typed input values into a pass/fail result with user-facing messages. A caller
 * builds ValidationRequest objects, each pairing a ValidationType with a boxed value, and hands
 * them to Validate. The list overload calls the single-request overload once per item and merges
 * the failures into one ValidationResponse. The single-request overload converts the value to the
 * type its rule needs, by parsing text, unboxing, casting to string or calling ConvertToDateTime,
 * and then calls an extension method such as IsValidZipCode on it. No state is shared between
 * calls, so the methods need no call order and each call builds fresh response objects.
 */
using System;
using System.Collections.Generic;

namespace Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators
{
    /// <summary>
    /// Pass/fail result of one or more checks; Messages starts empty and holds the user-facing text
    /// for each failure.
    /// </summary>
    public class ValidationResponse
    {
        /// <summary>
        /// Creating the list here lets Validate call Messages.Add and AddRange without a null
        /// check; because the property setter is public, replacing Messages with null afterwards
        /// would make those calls throw on the next failure.
        /// </summary>
        public ValidationResponse()
        {
            Messages = new List<string>();
        }

        /// <summary>
        /// Defaults to false, so every branch below sets it explicitly.
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// Entries appear in the order the failures were found. Every failing path in the
        /// single-request overload adds exactly one entry, so after the list overload the count of
        /// messages equals the count of failing requests, for example three entries when three of
        /// five requests fail.
        /// </summary>
        public List<string> Messages { get; set; }
    }

    /// <summary>
    /// One check to run: Type selects the rule, and Object holds the value to test.
    /// </summary>
    public class ValidationRequest
    {
        /// <summary>
        /// Any value with no matching case in the switch, including an integer cast to the enum
        /// that names no member, falls to the default branch and fails with the generic message.
        /// </summary>
        public ValidationType Type { get; set; }
        /// <summary>
        /// Kept as object so one request type can carry ints, longs, floats, strings or DateTimes.
        /// Each case decides how strict the conversion is, so the same value can pass one case and
        /// fail another: a boxed int 5 reaches the TheaterId rule but fails the ConfirmationCode
        /// unboxing.
        /// </summary>
        public object Object { get; set; }
    }

    /// <summary>
    /// Maps each ValidationType to a rule and its user-facing message; every failure, including a
    /// thrown exception, becomes IsValid false with a message.
    /// </summary>
    public static class Validation
    {

        /// <summary>
        /// Runs every request rather than stopping at the first failure, so all messages are
        /// gathered; an empty list gives IsValid true with no messages.
        /// </summary>
        public static ValidationResponse Validate(List<ValidationRequest> requests)
        {
            // Starts valid and is only ever switched to false, so one failure anywhere makes the
            // combined result invalid and nothing later sets it back to true.
            ValidationResponse overallRepsonse = new ValidationResponse
            {
                IsValid = true
            };

            // A null list makes the foreach throw. A null element throws when the single-request
            // overload reads its Type, because that read sits outside every try block. Neither
            // case is turned into a message.
            foreach (ValidationRequest request in requests)
            {
                // Duplicate requests are each validated, so the same failing value listed twice
                // adds its message twice; nothing here removes repeats.
                ValidationResponse response = Validate(request);

                // Only failures contribute messages; for example, requests for a good email and a
                // bad ZIP give IsValid false and the single ZIP message.
                if (!response.IsValid)
                {
                    overallRepsonse.IsValid = false;
                    // Copies in order after any earlier failures, so messages keep the order of
                    // the requests. For example, a bad ZIP followed by a bad email gives the ZIP
                    // message first and the email message second.
                    overallRepsonse.Messages.AddRange(response.Messages);
                }                
            }

            // A new object on every call; the per-request responses are dropped once their
            // messages have been copied.
            return overallRepsonse;
        }        

        /// <summary>
        /// Validates a single request. Except for the CustomerId and EmployeeId cases, each case is
        /// wrapped in try/catch, so a null Object or a value of the wrong type yields the case's
        /// message instead of an exception.
        /// </summary>
        public static ValidationResponse Validate(ValidationRequest request)
        {
            // Every path through the switch below assigns IsValid explicitly and, on failure, adds
            // one message, which is what keeps the list overload's message count equal to its
            // failure count.
            ValidationResponse response = new ValidationResponse();
            // Filled in by the cases that reuse one message for both the rule failing and the
            // catch.
            string message = "";

            // The switch is the only dispatch. Each case pairs one conversion with one rule and
            // one message text, so a ValidationType without a case here always ends in the default
            // branch.
            switch (request.Type)
            {
                // Parses ToString() instead of unboxing, so an int, a long in range, or a numeric
                // string are all accepted.
                case ValidationType.CustomerId:
                    // TryParse overwrites this and sets it to 0 when parsing fails, but in that
                    // case the else branch runs and the 0 is never checked.
                    int id = 0;
                    // This case has no try block; a null Object converts to an empty string and
                    // fails the parse.
                    if (Int32.TryParse(Convert.ToString(request.Object), out id))
                    {
                        // Reached only with a parsed int. The default integer style allows
                        // surrounding white space and a leading sign, so the string " 42 " parses
                        // to 42. A boxed double 7.0 becomes the text "7" and parses, while 7.5
                        // fails the parse.
                        if (id.IsValidCustomerId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            // The parse failure and the rule failure share this text, so a caller
                            // cannot tell a malformed value from one the rule rejected.
                            response.Messages.Add("Invalid Customer");
                        }
                    }
                    else
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Customer");
                    }
                    break;

                // Mirrors CustomerId with its own rule and message. A value outside Int32 range,
                // such as a long above Int32.MaxValue, makes TryParse return false rather than
                // overflow, so it fails with the employee message.
                case ValidationType.EmployeeId:
                    int employeeId = 0;
                    // Same parsing as CustomerId; a null Object also fails the parse.
                    if (Int32.TryParse(Convert.ToString(request.Object), out employeeId))
                    {
                        // Because the value goes through text, a boxed long in range such as 1234L
                        // reaches this rule, whereas the int-unboxing cases such as TheaterId
                        // would reject the same value.
                        if (employeeId.IsValidEmployeeId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Employee");
                        }
                    }
                    else
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Employee");
                    }
                    break;

                case ValidationType.Latitude:
                    // Unlike the two ID cases above, the value is unboxed rather than parsed, so
                    // this try block is what turns a wrong type into a message instead of an
                    // exception.
                    try
                    {
                        // Unboxing needs a boxed float exactly, so a double or a string lands in
                        // the catch and is reported as invalid.
                        if (((float)request.Object).IsValidLat())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Latitude");
                        }
                    }
                    catch
                    {
                        // Also reached when Object is null, since unboxing a null reference
                        // throws; the text matches the range failure, so the two are
                        // indistinguishable to the caller.
                        response.IsValid = false;
                        response.Messages.Add("Invalid Latitude");
                    }
                    break;

                // Same conversion as Latitude, so a latitude and longitude pair sent as doubles
                // fails both requests and the list overload returns two messages.
                case ValidationType.Longitude:
                    try
                    {
                        // Like Latitude, only a boxed float reaches the range check.
                        if (((float)request.Object).IsValidLon())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Longitude");
                        }
                    }
                    catch
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Longitude");
                    }
                    break;

                // Object must be a boxed int. A boxed 12 reaches the rule, while the string "12"
                // throws on the cast and is reported exactly like an ID the rule rejected.
                case ValidationType.TheaterId:
                    try
                    {
                        // Unboxing needs a boxed int exactly; a long or a numeric string is
                        // rejected through the catch.
                        if (((int)request.Object).IsValidTheaterId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Theater");
                        }
                    }
                    catch
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Theater");
                    }
                    break;

                // Same int unboxing as TheaterId; only the rule and the message differ.
                case ValidationType.MovieId:
                    try
                    {
                        if (((int)request.Object).IsValidMovieId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Movie");
                        }
                    }
                    catch
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Movie");
                    }
                    break;

                // The conversion runs inside the try, so a string that DateTime.Parse cannot read,
                // an empty string, or a null Object all end as the show date message.
                case ValidationType.ShowDate:
                    try
                    {
                        // ConvertToDateTime accepts a DateTime or a parseable string; any other
                        // value throws and is reported as an invalid show date.
                        if (ConvertToDateTime(request.Object).IsValidShowDate())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Show Date");
                        }
                    }
                    catch
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Show Date");
                    }
                    break;

                // The cast and the rule share the try block, so an exception thrown inside
                // IsValidSearchTerms is also reported as invalid search terms rather than escaping
                // to the caller.
                case ValidationType.SearchTerms:
                    try
                    {
                        // A non-string Object fails the cast and lands in the catch.
                        if (((string)request.Object).IsValidSearchTerms())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Search Terms");
                        }
                    }
                    catch
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Search Terms");
                    }
                    break;

                case ValidationType.CityStateZip:
                    try
                    {
                        // The cast happens once and feeds both rules; a non-string value throws
                        // here, before either rule runs.
                        string search = (string)request.Object;
                        // The ZIP form is tried first, with city/state as the fallback; either one
                        // passing is enough.
                        if (search.IsValidZipCode())
                        {
                            response.IsValid = true;
                        }
                        else if (search.IsValidCityState())
                        {
                            // Neither branch records which form matched, so the caller learns only
                            // that the text was acceptable, not whether it was read as a ZIP or as
                            // a city and state.
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            // One message covers both forms, so a value that fails the ZIP check
                            // and then the city/state check still adds a single entry.
                            response.Messages.Add("Invalid City/State or Zip");
                        }
                    }
                    catch
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid City/State or Zip");
                    }
                    break;

                // The only case with no extension-method rule; the whole check is the comparison
                // below, so 0 and Int32.MaxValue both pass and -1 fails. A boxed long or a string
                // fails the unboxing first.
                case ValidationType.Platform:
                    try
                    {
                        // Any non-negative int passes; only the sign is checked here.
                        if ((int)request.Object >= 0)
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Platform");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Platform");
                    }
                    break;

                // As with every try-wrapped case, the string cast and the rule share one try
                // block, so an exception thrown inside IsValidEmailAddress is also reported as an
                // invalid email.
                case ValidationType.Email:
                    try
                    {
                        if (((string)request.Object).IsValidEmailAddress())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Email");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Email");
                    }
                    break;

                // Same string cast and single-message pattern as Email.
                case ValidationType.DeviceId:
                    try
                    {
                        if (((string)request.Object).IsValidDeviceId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Device Id");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Device Id");
                    }
                    break;

                // The conversion comes first, so an unreadable date string fails before the rule
                // is called; both paths add the same earned-date message.
                case ValidationType.CouponEarnedDate:
                    try
                    {
                        // Uses the same DateTime or string conversion as ShowDate.
                        if (ConvertToDateTime(request.Object).IsValidCouponEarnedDate())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Earned Date");
                        }
                    }
                    catch(Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Earned Date");
                    }
                    break;

                // Unboxed as int like TheaterId, so a campaign ID sent as a long fails even when
                // its value is small.
                case ValidationType.CouponCampaignId:
                    try
                    {
                        if (((int)request.Object).IsValidCouponCampaignId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Coupon Campaign");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Coupon Campaign");
                    }
                    break;

                // The text is written out on both paths rather than held in message, which stays
                // empty throughout this case.
                case ValidationType.CustomerPassword:
                    try
                    {
                        if (((string)request.Object).IsValidPassword())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            // The same text is used when the rule fails and when the value is null
                            // or not a string.
                            response.Messages.Add("Password must be at least 8 characters and include at least 1 digit and 1 letter.");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Password must be at least 8 characters and include at least 1 digit and 1 letter.");
                    }
                    break;

                // message is assigned only in the cases that reuse it; the earlier cases leave it
                // empty and add literal text instead.
                case ValidationType.FirstName:
                    try
                    {
                        // Set before the cast so the catch can report the same text.
                        message = "Please enter a valid first name";
                        if (((string)request.Object).IsValidFirstName())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // Same shape as FirstName: message is the first statement inside the try, so it is
                // already set whenever the cast or the rule can throw.
                case ValidationType.LastName:
                    try
                    {
                        message = "Please enter a valid last name";
                        if (((string)request.Object).IsValidLastName())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // A string in a format the current culture cannot parse fails here before
                // IsValidBirthDate is ever consulted.
                case ValidationType.BirthDate:
                    try
                    {
                        // Uses the same DateTime or string conversion as ShowDate.
                        if (ConvertToDateTime(request.Object).IsValidBirthDate())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Birth Date");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Birth Date");
                    }
                    break;

                // Same date conversion and shape as BirthDate; only the rule and the message
                // differ.
                case ValidationType.AnniversaryDate:
                    try
                    {
                        // Uses the same DateTime or string conversion as ShowDate.
                        if (ConvertToDateTime(request.Object).IsValidAnniversaryDate())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Anniversary Date");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Anniversary Date");
                    }
                    break;

                // Any text this case accepts is also accepted by CityStateZip, whose first branch
                // calls the same IsValidZipCode rule.
                case ValidationType.ZipCode:
                    try
                    {
                        // Uses the same ZIP rule as the ZIP half of CityStateZip.
                        if (((string)request.Object).IsValidZipCode())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Please enter a valid 5-digit ZIP code.");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Please enter a valid 5-digit ZIP code.");
                    }
                    break;

                // Gift card name and number are separate types, so a form needs one request for
                // each, and both failing gives two messages.
                case ValidationType.GiftCardName:
                    try
                    {
                        if (((string)request.Object).IsValidGiftCardName())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Gift Card Name");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Gift Card Name");
                    }
                    break;

                // Same string cast and single-message pattern as GiftCardName, with its own rule.
                case ValidationType.GiftCardNumber:
                    try
                    {
                        if (((string)request.Object).IsValidGiftCardNumber())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Gift Card");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Gift Card");
                    }
                    break;

                // Object must be a boxed int; a showtime ID carried as a string or a long fails
                // the cast and gets the showtime message.
                case ValidationType.ShowtimeId:
                    try
                    {
                        if (((int)request.Object).IsValidShowtimeId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Showtime");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Showtime");
                    }
                    break;

                // The only case unboxing a 64-bit value: callers must box the code as a long, such
                // as 123L, because the unsuffixed C# literal 123 is an int and fails here.
                case ValidationType.ConfirmationCode:
                    try
                    {
                        // Unboxing needs a boxed Int64 exactly; a boxed int fails the cast and is
                        // reported as invalid.
                        if (((Int64)request.Object).IsValidConfirmationCode())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Confirmation Code");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Confirmation Code");
                    }
                    break;

                // This and the two Connections cases after it all unbox an int and differ only in
                // rule and message.
                case ValidationType.ConnectionsRewardId:
                    try
                    {
                        if (((int)request.Object).IsValidConnectionsRewardId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Connections Reward Id");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Connections Reward Id");
                    }
                    break;

                case ValidationType.ConnectionsAccumulationType:
                    try
                    {
                        if (((int)request.Object).IsValidConnectionsAccumulationType())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Connections Accumulation Type");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Connections Accumulation Type");
                    }
                    break;

                // Any int passes the cast, including zero or negative counts, so which point
                // values are acceptable is decided entirely by
                // IsValidConnectionsAccumulationPoints.
                case ValidationType.ConnectionsAccumulationPoints:
                    try
                    {
                        if (((int)request.Object).IsValidConnectionsAccumulationPoints())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Connections Accumulation Points");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Connections Accumulation Points");
                    }
                    break;

                // Same int unboxing and message pattern as the Connections cases.
                case ValidationType.TransId:
                    try
                    {
                        if (((int)request.Object).IsValidTransId())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Invalid Trans Id");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Invalid Trans Id");
                    }
                    break;

                // The message asks for ten digits, but the check itself is IsValidPhoneNumber, so
                // spaces, dashes or brackets are accepted or rejected there, not here.
                case ValidationType.PhoneNumber:
                    try
                    {
                        if (((string)request.Object).IsValidPhoneNumber())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add("Please enter a valid 10-digit phone number");
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add("Please enter a valid 10-digit phone number");
                    }
                    break;

                case ValidationType.Name:
                    // Assigned outside the try, unlike FirstName and LastName; the catch sees the
                    // same text either way.
                    message = "Please enter a valid name";
                    try
                    {
                        if (((string)request.Object).IsValidName())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // From Name onward message is set before the try; the address, city, state, card
                // and security-code cases all share this pattern.
                case ValidationType.Addressline1:
                    message = "Please enter a valid address";
                    try
                    {
                        if (((string)request.Object).IsValidAddress())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                case ValidationType.City:
                    message = "Please enter a valid city";
                    try
                    {
                        if (((string)request.Object).IsValidCity())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // City and state are validated as separate requests here, unlike CityStateZip,
                // which accepts either a ZIP or a city/state string in one field.
                case ValidationType.State:
                    message = "Please enter a valid state";
                    try
                    {
                        if (((string)request.Object).IsValidState())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // The two card lengths are separate types with slightly different message texts,
                // so the caller chooses the type by card length before validating.
                case ValidationType.CreditCard16Digit:
                    message = "Credit card number invalid";
                    try
                    {
                        if (((string)request.Object).IsValidCreditCardNumber16Digit())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // Same pattern as the 16-digit case, calling the 15-digit rule.
                case ValidationType.CreditCard15Digit:
                    message = "Credit card number is invalid";
                    try
                    {
                        if (((string)request.Object).IsValidCreditCardNumber15Digit())
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                case ValidationType.SecurityCode3Digit:
                    message = "Security code requires 3 digits";
                    try
                    {
                        // The required length is passed as an argument; SecurityCode4Digit uses
                        // the same rule with 4.
                        if (((string)request.Object).IsValidSecurityCode(3))
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // Only the length argument and the message differ from the 3-digit case, so the
                // type the caller picks decides which length is passed to the rule.
                case ValidationType.SecurityCode4Digit:
                    message = "Security code requires 4 digits";
                    try
                    {
                        if (((string)request.Object).IsValidSecurityCode(4))
                        {
                            response.IsValid = true;
                        }
                        else
                        {
                            response.IsValid = false;
                            response.Messages.Add(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        response.IsValid = false;
                        response.Messages.Add(message);
                    }
                    break;

                // A ValidationType with no case here always fails, with a generic message.
                default:
                    // IsValid is already false from construction; setting it again keeps this
                    // branch consistent with every other failure path.
                    response.IsValid = false;
                    response.Messages.Add("Invalid Validation Type");
                    break;
            }

            // Holds at most one message: none when the case passes, one when it fails.
            return response;
        }

        /// <summary>
        /// Accepts only a DateTime or a string. A string goes through DateTime.Parse using the
        /// current culture, which throws FormatException if it cannot be parsed.
        /// </summary>
        public static DateTime ConvertToDateTime(object obj)
        {
            // A boxed DateTime is returned as is, with no text round trip and no culture effects;
            // a DateTime? that has a value boxes as a plain DateTime and also matches here.
            if (obj is DateTime)
                return (DateTime)obj;

            // The is test is false for null, so only non-null strings are parsed. Parsing uses the
            // current culture, so the same day-first text may be read month-first or rejected
            // depending on the server's culture settings.
            if (obj is String)
                return DateTime.Parse((String)obj);

            // A null or any other type ends here; callers catch this and report an invalid date.
            throw new InvalidCastException();
        }
    }
}
