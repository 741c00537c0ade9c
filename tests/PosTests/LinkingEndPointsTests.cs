/*
 * Checks that LinkingEndPoints.PosDeporting sends its record through HttpHelper as a POST to
 * Linking/PosDeporting, with the language and organization id in the query. It also checks that
 * the call returns the server's reply.
 */
using Api.Models.Linking;
using Draveza.ClassLib;

namespace PosTests;

[Collection("HttpHelper")]
public class LinkingEndPointsTests
{
    private readonly FakeServer server;

    public LinkingEndPointsTests(HttpHelperFixture fixture)
    {
        server = fixture.Server;
        server.Requests.Clear();
    }

    [Fact]
    public async Task PosDeporting_PostsTheRecordToItsRouteWithOrganizationAndLanguage()
    {
        var organization = Guid.NewGuid();
        server.Respond = _ => (200, """{"Success":1,"Data":{"PosDeports":1}}""");

        ResponseModel result = await LinkingEndPoints.PosDeporting("ar", organization, new PosDeporting
        {
            PosDeports = [new PosDeport { Num = "101", Total = 115, TaxPer = 15 }]
        });

        Assert.Equal(1, result.Success);
        FakeServer.Request request = server.Requests.Last();
        // The organization Guid appears in the query in its default hyphenated form.
        Assert.Equal($"POST /api/Linking/PosDeporting?Lang=ar&OrganizationId={organization}", request.Method + " " + request.PathAndQuery);
        // The body is read back with Newtonsoft.Json to show the posted record kept its number and
        // total.
        PosDeporting posted = Newtonsoft.Json.JsonConvert.DeserializeObject<PosDeporting>(request.Body);
        Assert.Equal("101", Assert.Single(posted.PosDeports).Num);
        Assert.Equal(115, posted.PosDeports[0].Total);
    }
}
