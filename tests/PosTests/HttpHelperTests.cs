/*
 * Drives HttpHelper's static Get and Post against the shared FakeServer. A 401 must trigger a
 * login with the configured credentials and a retry with the new bearer token. A 429 is retried
 * once, a non-JSON answer yields the default value plus a log line, and a URL-only Post sends an
 * empty body.
 */
using Draveza.ClassLib;

namespace PosTests;

[Collection("HttpHelper")]
public class HttpHelperTests
{
    private readonly FakeServer server;

    public HttpHelperTests(HttpHelperFixture fixture)
    {
        server = fixture.Server;
        // One server serves every test in the collection, so earlier calls are cleared before each
        // test.
        server.Requests.Clear();
    }

    [Fact]
    public async Task Unauthorized_LogsInWithTheConfiguredUserAndRepeatsWithItsToken()
    {
        // A fresh token per run means no token HttpHelper kept from another test is accepted, so
        // the first call gets 401.
        string token = Guid.NewGuid().ToString("N");
        server.Respond = request =>
            request.PathAndQuery.StartsWith("/api/Authentication/Login") ? (200, $$$"""{"Success":1,"Data":{"token":"{{{token}}}"}}""")
            : request.Authorization == "Bearer " + token ? (200, """{"Success":1,"Message":"boards"}""")
            : (401, "");

        ResponseModel result = await HttpHelper.Get<ResponseModel>("Board/GetByUserId?UserId=1");

        Assert.Equal("boards", result.Message);
        // There are three calls in order: the refused original, the login POST, and the repeated
        // GET carrying the token.
        Assert.Equal(3, server.Requests.Count);
        Assert.NotEqual("Bearer " + token, server.Requests[0].Authorization);
        Assert.Equal("POST /api/Authentication/Login?Key=app-key", server.Requests[1].Method + " " + server.Requests[1].PathAndQuery);
        Assert.Equal("""{"userName":"app-user","password":"app-password"}""", server.Requests[1].Body);
        Assert.Equal("GET /api/Board/GetByUserId?UserId=1", server.Requests[2].Method + " " + server.Requests[2].PathAndQuery);
        Assert.Equal("Bearer " + token, server.Requests[2].Authorization);
        // The device id and user agent from the fixture's configuration go on every call, the
        // login included.
        Assert.All(server.Requests, r => Assert.Equal("DEVICE-7", r.DeviceId));
        Assert.All(server.Requests, r => Assert.Equal("POS/1.0 (tests)", r.UserAgent));
    }

    [Fact]
    public async Task TooManyRequests_IsRepeatedOnce()
    {
        // Requests already counts the current call, so the first "/api/once" sees 1 and gets 429,
        // and the second sees 2 and gets 200. "/api/always" never passes.
        server.Respond = request => request.PathAndQuery == "/api/once" && server.Requests.Count(r => r.PathAndQuery == "/api/once") > 1
            ? (200, """{"Success":1}""")
            : (429, "");

        Assert.Equal(1, (await HttpHelper.Get<ResponseModel>("once")).Success);
        Assert.Null(await HttpHelper.Get<ResponseModel>("always"));
        Assert.Equal(2, server.Requests.Count(r => r.PathAndQuery == "/api/once"));
        // Each path gets two calls, the first try and one repeat, and no more.
        Assert.Equal(2, server.Requests.Count(r => r.PathAndQuery == "/api/always"));
    }

    [Fact]
    public async Task NonJsonBody_GivesDefaultAndALogLine()
    {
        // A unique path lets Single find this call's line in the day's log file, which may hold
        // lines from other calls.
        string path = "html-" + Guid.NewGuid().ToString("N");
        server.Respond = _ => (200, "<html>Server error</html>");

        Assert.Null(await HttpHelper.Get<ResponseModel>(path));

        string log = Path.Combine(AppContext.BaseDirectory, "logs", $"draveza-httphelper-{DateTime.UtcNow:yyyyMMdd}.log");
        string line = File.ReadLines(log).Single(l => l.Contains(path));
        Assert.Contains("Status=200", line);
        Assert.Contains("<html>Server error</html>", line);
    }

    [Fact]
    public async Task PostWithUrlOnly_SendsNoBody()
    {
        server.Respond = _ => (200, """{"Success":1}""");

        // Respond answers 200 to everything, so no login round trip occurs and exactly one request
        // is expected.
        ResponseModel result = await HttpHelper.Post<ResponseModel>("Period/Open?UserId=5");

        Assert.Equal(1, result.Success);
        FakeServer.Request request = Assert.Single(server.Requests);
        Assert.Equal("POST /api/Period/Open?UserId=5", request.Method + " " + request.PathAndQuery);
        Assert.Equal("", request.Body);
    }
}
