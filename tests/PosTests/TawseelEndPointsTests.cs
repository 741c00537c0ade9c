using System.Text.Json;
using Api.Models.Tawseel;

namespace PosTests;

public class TawseelEndPointsTests : IDisposable
{
    private readonly FakeServer server = new();

    public TawseelEndPointsTests()
    {
        TawseelEndPoints.SetConfigration(server.BaseUrl + "tawseel/", "company", "secret");
    }

    public void Dispose() => server.Dispose();

    [Fact]
    public void Lookups_PostTheCredentialsAsTheServiceReadsThemAndParseTheList()
    {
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
        Assert.Equal("company", citiesBody.GetProperty("credntial").GetProperty("companyName").GetString());
        Assert.Equal("1", citiesBody.GetProperty("regionId").GetString());
    }

    [Fact]
    public void RefusedCall_GivesTheJoinedErrorNames()
    {
        server.Respond = _ => (200, """{"status":false,"errorCodes":[5,47,1],"data":null}""");

        object result = TawseelEndPoints.CreateDriver(new Driver { idNumber = "1000000001" }, out bool success);

        Assert.False(success);
        Assert.Equal("InvalidCredential" + Environment.NewLine + "DriverAlreadyExist", result);
        Assert.Equal("NotFound" + Environment.NewLine + Environment.NewLine + "MobileRequired", TawseelEndPoints.GetErrors([2, 1, 11]));
    }
}
