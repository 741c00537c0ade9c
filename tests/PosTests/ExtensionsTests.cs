/*
 * Exercises the static helpers in Extensions, one group per test. The groups cover arithmetic that
 * gives 0 instead of dividing by zero, range clamping, trimming and parsing of optional text, and
 * pattern checks per MatchKind. They also cover random codes that skip taken values, paging with
 * the XORID id change, barcode and SQL date formatting, and export to an .xlsx package.
 */
using System.IO.Compression;
using Draveza.ClassLib;

namespace PosTests;

public class ExtensionsTests
{
    [Fact]
    public void Arithmetic_AvoidsDivisionByZeroAndRoundsAwayFromZero()
    {
        Assert.Equal(0, Extensions.SafeDivision(5, 0));
        Assert.Equal(2.5m, Extensions.SafeDivision(5, 2));
        Assert.Equal(0, Extensions.GetPerentage(1, 0));
        // 1 / 3 as a percentage is 33.333…, kept to two places.
        Assert.Equal(33.33m, Extensions.GetPerentage(1, 3));
        // Midpoints go away from zero: 2.345 gives 2.35 and −2.345 gives −2.35.
        Assert.Equal(2.35m, Extensions.Round(2.345m, 2));
        Assert.Equal(-2.35m, Extensions.Round(-2.345m, 2));
    }

    [Fact]
    public void MinMaxNumber_AsTheOrderScreenCallsIt_KeepsAQuantityAboveZero()
    {
        // A quantity decremented from 1 to 0 is lifted to the 0.001 floor, so it never reaches
        // zero.
        Assert.Equal(0.001m, (1m - 1).MinMaxNumber(0.001M, decimal.MaxValue));
        Assert.Equal(3m, 7m.MinMaxNumber(0, 3m));
        Assert.Equal(2.5m, 2.5m.MinMaxNumber(0.001M, decimal.MaxValue));
    }

    [Fact]
    public void TextChecks_TrimParseAndValidate()
    {
        Assert.Null("   ".CheckNullable());
        Assert.Equal("a b", "  a b ".CheckNullable());
        Assert.Null("".GuidTryParse());
        Guid id = Guid.NewGuid();
        Assert.Equal(id, id.ToString().GuidTryParse());
        Assert.Null(((string)null).GuidTryParse());
        Assert.Null("not a guid".GuidTryParse());
        Assert.Null(((string)null).CheckNullableDateTime());
        // Surrounding spaces are trimmed before the date is parsed.
        Assert.Equal(new DateTime(2024, 1, 31), " 2024-01-31 ".CheckNullableDateTime());
        // A space in the path is escaped to %20, while an ftp scheme and a missing scheme both
        // give null.
        Assert.Equal("https://example.com/a%20b", "https://example.com/a b".CheckUrl());
        Assert.Null("ftp://example.com".CheckUrl());
        Assert.Null("example.com".CheckUrl());
        // The extension check ignores case, and null is refused rather than throwing.
        Assert.True(Extensions.ValidFileType("scan.PDF"));
        Assert.False(Extensions.ValidFileType("setup.exe"));
        Assert.False(Extensions.ValidFileType(null));
    }

    [Fact]
    public void CountryList_NamesEachRegionOnce()
    {
        List<string> countries = Extensions.CountryList();

        Assert.Contains("Saudi Arabia", countries);
        // Comparing the count with the distinct count proves no name is listed twice.
        Assert.Equal(countries.Distinct().Count(), countries.Count);
    }

    /// <summary>
    /// Each kind has one passing and one failing sample. The refused samples are a ten-digit number
    /// starting with 3, a digit in a name, a domain without a dot, a '#' in a subject and HTML tags
    /// in a message.
    /// </summary>
    [Theory]
    [InlineData("1234567890", MatchKind.NATIONAL, true)]
    [InlineData("3234567890", MatchKind.NATIONAL, false)]
    [InlineData("Ahmed علي", MatchKind.NAME, true)]
    [InlineData("Ahmed 2", MatchKind.NAME, false)]
    [InlineData("a.b-c@mail.com", MatchKind.EMAIL, true)]
    [InlineData("a@mail", MatchKind.EMAIL, false)]
    [InlineData("Order 12", MatchKind.SUBJECT, true)]
    [InlineData("Order #12", MatchKind.SUBJECT, false)]
    [InlineData("شكرا 100", MatchKind.MESSAGE, true)]
    [InlineData("<b>hi</b>", MatchKind.MESSAGE, false)]
    public void IsMatch_ChecksEachKindsPattern(string text, MatchKind kind, bool expected)
    {
        Assert.Equal(expected, Extensions.IsMatch(text, kind));
    }

    [Fact]
    public void RandomString_AvoidsTheNumbersInItsCheckList()
    {
        // Range(0, 9) gives "0" to "8", plus an empty string, so "9" is the only one-digit code
        // left to return.
        var used = Enumerable.Range(0, 9).Select(i => i.ToString()).Append("").ToList();

        Assert.Equal("9", Extensions.RandomString(1, used));
        Assert.Matches("^[0-9]{8}$", Extensions.RandomString(8));
    }

    public class Row
    {
        public Guid Id { get; set; }
    }

    [Fact]
    public void XorId_AppliedTwice_RestoresTheIds()
    {
        Guid first = Guid.NewGuid(), second = Guid.NewGuid(), one = Guid.NewGuid(), two = Guid.NewGuid();
        // GetPaged(1, 10) puts both rows on one page, so XORID sees both ids.
        PagedResult<Row> page = new List<Row> { new() { Id = first }, new() { Id = second } }.GetPaged(1, 10);

        // One pass must change the ids, and a second pass with the same two Guids must restore
        // them in their order.
        page.XORID(one, two);
        Assert.NotEqual(first, page.Results[0].Id);
        page.XORID(one, two);

        Assert.Equal([first, second], page.Results.Select(r => r.Id));
    }

    [Fact]
    public void BarcodeSplitAndSqlFormat_GiveTheirParts()
    {
        // The asterisks are stripped and the empty piece between "||" is dropped.
        Assert.Equal(["12", "34", "56"], "*12|34||56*".BarcodeSplit());
        Assert.Empty(((string)null).BarcodeSplit());
        var date = new DateTime(2024, 3, 5, 14, 7, 9, 45);
        // With no argument the date and the time with milliseconds are written; true gives only
        // the date and false only the time.
        Assert.Equal("2024-03-05 14:07:09.045", date.ToSqlFormat());
        Assert.Equal("2024-03-05", date.ToSqlFormat(true));
        Assert.Equal("14:07:09.045", date.ToSqlFormat(false));
    }

    [Fact]
    public void ConvertToXlsx_GivesAWorkbook()
    {
        byte[] file = Extensions.ConvertToXlsx(new[] { new { Name = "Cash", Amount = 10m } });

        // An .xlsx file is a zip package, so finding the workbook and first-sheet entries shows a
        // workbook was produced.
        using var zip = new ZipArchive(new MemoryStream(file));
        Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
        Assert.NotNull(zip.GetEntry("xl/worksheets/sheet1.xml"));
    }
}
