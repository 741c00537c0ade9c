/*
 * Runs TawseelEndPoints against a private FakeServer, created for each test and disposed after it.
 * The tests check the JSON bodies the lookups send and the joined error names on a refused call.
 * They also check that acceptance and execution times go out as UTC in Gregorian ISO form,
 * whatever the local zone and culture.
 */
using System.Globalization;
using System.Text.Json;
using Api.Models.Tawseel;

namespace PosTests;

public class TawseelEndPointsTests : IDisposable
{
    private readonly FakeServer server = new();

    public TawseelEndPointsTests()
    {
        // The service's base URL and credentials are set per instance, pointing at this test's own
        // server.
        TawseelEndPoints.SetConfigration(server.BaseUrl + "tawseel/", "company", "secret");
    }

    public void Dispose() => server.Dispose();

    [Fact]
    public void Lookups_PostTheCredentialsAsTheServiceReadsThemAndParseTheList()
    {
        // The same reply serves both lookups, so each list holds the one entry.
        server.Respond = _ => (200, """{"status":true,"errorCodes":[],"data":[{"id":"1","nameAr":"الرياض","nameEn":"Riyadh"}]}""");

        List<Region> regions = TawseelEndPoints.GetRegionsList();
        List<City> cities = TawseelEndPoints.GetCitiesList("1");

        Assert.Equal("Riyadh", Assert.Single(regions).nameEn);
        Assert.Equal("1", Assert.Single(cities).id);
        Assert.Equal("/tawseel/Lookup/regions-list", server.Requests[0].PathAndQuery);
        JsonElement lookup = JsonDocument.Parse(server.Requests[0].Body).RootElement;
        Assert.Equal("company", lookup.GetProperty("companyName").GetString());
        Assert.Equal("secret", lookup.GetProperty("password").GetString());
        JsonElement citiesBody = JsonDocument.Parse(server.Requests[1].Body).RootElement;
        // The cities call nests the credentials under "credntial" with the region id beside them,
        // while the regions call sends them at the top level.
        Assert.Equal("company", citiesBody.GetProperty("credntial").GetProperty("companyName").GetString());
        Assert.Equal("1", citiesBody.GetProperty("regionId").GetString());
    }

    [Fact]
    public void RefusedCall_GivesTheJoinedErrorNames()
    {
        server.Respond = _ => (200, """{"status":false,"errorCodes":[5,47,1],"data":null}""");

        object result = TawseelEndPoints.CreateDriver(new Driver { idNumber = "1000000001" }, out bool success);

        Assert.False(success);
        // The three codes yield two names joined with Environment.NewLine.
        Assert.Equal("InvalidCredential" + Environment.NewLine + "DriverAlreadyExist", result);
        // For these codes the middle entry is empty, which leaves a blank line between the two
        // names.
        Assert.Equal("NotFound" + Environment.NewLine + Environment.NewLine + "MobileRequired", TawseelEndPoints.GetErrors([2, 1, 11]));
    }

    [Fact]
    public void AcceptAndExecute_StampTheUtcTimeInTheIsoCalendar_WhateverTheLocalZoneAndCulture()
    {
        server.Respond = _ => (200, """{"status":true,"errorCodes":[],"data":{}}""");
        string zone = Environment.GetEnvironmentVariable("TZ");
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // Riyadh time is ahead of UTC, and ar-SA formats dates with a non-Gregorian calendar
            // by default. A stamp built from local time or the current culture would therefore
            // fail the checks below.
            Environment.SetEnvironmentVariable("TZ", "Asia/Riyadh");
            // ClearCachedData makes TimeZoneInfo.Local be read again under the new TZ value.
            TimeZoneInfo.ClearCachedData();
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");

            TawseelEndPoints.AcceptOrder("ref-1", out bool accepted);
            TawseelEndPoints.ExecuteOrder("ref-1", "1", 25.5m, out bool executed);

            Assert.True(accepted && executed);
        }
        finally
        {
            // Zone and culture are restored before asserting, so a failed check cannot leave them
            // changed for other tests.
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
            CultureInfo.CurrentCulture = culture;
        }
        string acceptance = JsonDocument.Parse(server.Requests[0].Body).RootElement.GetProperty("acceptanceDate").GetString();
        string execution = JsonDocument.Parse(server.Requests[1].Body).RootElement.GetProperty("order").GetProperty("executionTime").GetString();
        foreach (string stamp in new[] { acceptance, execution })
        {
            // The stamp must match the exact pattern in the invariant culture and, read as UTC,
            // lie within the last minute. A local or Hijri stamp would be hours or years off.
            DateTime sent = DateTime.ParseExact(stamp, "yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            Assert.InRange(DateTime.UtcNow - sent, TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }
    }
}
