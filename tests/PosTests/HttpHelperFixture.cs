using Draveza.ClassLib;

namespace PosTests;

/// <summary>
/// HttpHelper's settings are static and its base address is set once, so every test that goes
/// through it shares this one server.
/// </summary>
public sealed class HttpHelperFixture : IDisposable
{
    public HttpHelperFixture()
    {
        HttpHelper.SetConfigration(Server.BaseUrl + "api/", "Authentication/Login?Key=app-key", "app-user", "app-password", "DEVICE-7", "POS/1.0 (tests)");
    }

    public FakeServer Server { get; } = new();

    public void Dispose() => Server.Dispose();
}

[CollectionDefinition("HttpHelper")]
public class HttpHelperCollection : ICollectionFixture<HttpHelperFixture>
{
}
