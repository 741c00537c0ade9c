/*
 * Checks that PhoneValidator turns a Saudi mobile, written with or without the leading zero or
 * country code, into one international and one national form. It also checks that other numbers
 * are refused and that BuildPhone adds the "+" and code only when they are missing.
 */
using Draveza.ClassLib;

namespace PosTests;

public class PhoneValidatorTests
{
    [Theory]
    [InlineData("0551234567")]
    [InlineData("551234567")]
    [InlineData("+966551234567")]
    [InlineData("00966551234567")]
    [InlineData("966551234567")]
    public void ValidPhoneNumber_AcceptsEachFormOfASaudiMobile(string number)
    {
        Assert.True(PhoneValidator.ValidPhoneNumber(number, out PhoneNumber phone));
        Assert.Equal("SA", phone.Country);
        Assert.Equal(966, phone.Code);
        Assert.Equal("+966551234567", phone.International);
        Assert.Equal("0551234567", phone.National);
    }

    [Fact]
    public void ValidPhoneNumber_RefusesAWrongNumberOrAnotherCountry()
    {
        // A refused number leaves the out value null.
        Assert.False(PhoneValidator.ValidPhoneNumber("0451234567", out PhoneNumber phone));
        Assert.Null(phone);
        // Passing "KW" as the region makes the same number, valid above, fail.
        Assert.False(PhoneValidator.ValidPhoneNumber("0551234567", out _, "KW"));
    }

    [Fact]
    public void BuildPhone_PrefixesTheCountryCodeOnce()
    {
        Assert.Equal("+966551234567", PhoneValidator.BuildPhone(966, "+966551234567"));
        Assert.Equal("+966551234567", PhoneValidator.BuildPhone(966, "966551234567"));
        // The leading zero is kept, not removed, when the code is added.
        Assert.Equal("+9660551234567", PhoneValidator.BuildPhone(966, "0551234567"));
    }
}
