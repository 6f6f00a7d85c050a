/*
 * Tests Validation.Validate on single requests and on a list. Check wraps one value in a
 * ValidationRequest. A theory pairs passing and failing values for each rule. The facts check that
 * a null value fails with the rule's own message, and that a list gathers one message per failing
 * request.
 */
using Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators;

namespace Lanrovo.Mobile.Tests;

using Validation = Lanrovo.Web.Umbraco.Mobile.ApiModels.Validators.Validation;

/// <summary>
/// The rules behind Validation.Validate that sign-up, email change, texting tickets and gift
/// card renaming rest on.
/// </summary>
public class ValidationTests
{
    /// <summary>
    /// Takes object rather than string so tests can pass null or values of other types.
    /// </summary>
    private static ValidationResponse Check(ValidationType type, object value) =>
        Validation.Validate(new ValidationRequest { Type = type, Object = value });

    /// <summary>
    /// The password cases fail on different counts: "moviesonly" has no digit, and "m0vie" has a
    /// digit and a letter but only five characters.
    /// </summary>
    [Theory]
    [InlineData(ValidationType.Email, "ann@example.com", true)]
    [InlineData(ValidationType.Email, "ann@example", false)]
    [InlineData(ValidationType.CustomerPassword, "movies42", true)]
    [InlineData(ValidationType.CustomerPassword, "moviesonly", false)]
    [InlineData(ValidationType.CustomerPassword, "m0vie", false)]
    [InlineData(ValidationType.PhoneNumber, "(312) 555-0100", true)]
    [InlineData(ValidationType.PhoneNumber, "555-0100", false)]
    [InlineData(ValidationType.ZipCode, "60601", true)]
    [InlineData(ValidationType.ZipCode, "6060", false)]
    [InlineData(ValidationType.GiftCardName, " ", false)]
    [InlineData(ValidationType.CreditCard16Digit, "4111 1111 1111 1111", true)]
    [InlineData(ValidationType.CreditCard16Digit, "4111 1111 1111 1112", false)]
    public void SingleRules(ValidationType type, string value, bool valid)
    {
        Assert.Equal(valid, Check(type, value).IsValid);
    }

    [Fact]
    public void WrongTypeOrNullFailsWithTheRulesMessage()
    {
        var response = Check(ValidationType.CustomerPassword, null);

        Assert.False(response.IsValid);
        // Assert.Single also fails the test if more than one message comes back.
        Assert.Equal("Password must be at least 8 characters and include at least 1 digit and 1 letter.", Assert.Single(response.Messages));
        // A numeric string is still expected to fail for TheaterId.
        Assert.False(Check(ValidationType.TheaterId, "12").IsValid);
    }

    [Fact]
    public void AllFailuresAreGathered()
    {
        var response = Validation.Validate(new List<ValidationRequest>
        {
            new() { Type = ValidationType.Email, Object = "bad" },
            new() { Type = ValidationType.Email, Object = "ann@example.com" },
            new() { Type = ValidationType.CityStateZip, Object = "Chicago, IL" },
            new() { Type = ValidationType.CityStateZip, Object = "Chicago" },
        });

        Assert.False(response.IsValid);
        // The two valid requests add nothing, and the messages keep request order.
        Assert.Equal(new[] { "Invalid Email", "Invalid City/State or Zip" }, response.Messages);
    }
}
