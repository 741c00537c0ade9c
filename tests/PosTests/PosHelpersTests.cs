/*
 * Tests three POS helpers: MadaResponseHelper.Success on raw terminal replies, and the ToObject
 * extension on an object holding a parsed JObject. The third is ConfigrationHelper writing and
 * then reading appsettings.json in the base directory.
 */
using Api.Models;
using Newtonsoft.Json.Linq;
using POS.Helpers;
using POS.Models;

namespace PosTests;

public class PosHelpersTests
{
    /// <summary>
    /// Success is expected only when a madaTransactionResult element holds a Result whose English
    /// attribute is APPROVED. The XML may sit inside other text, but a declined result, plain JSON,
    /// an unclosed element or another root name all give false.
    /// </summary>
    [Theory]
    [InlineData("""<?xml version="1.0"?><madaTransactionResult><Result English="APPROVED" /></madaTransactionResult>""", true)]
    [InlineData("""{"Data": <?xml version="1.0"?><madaTransactionResult><Result English="APPROVED" /></madaTransactionResult> }""", true)]
    [InlineData("""<?xml version="1.0"?><madaTransactionResult><Result English="DECLINED" /></madaTransactionResult>""", false)]
    [InlineData("""{"status":"APPROVED"}""", false)]
    [InlineData("""<?xml version="1.0"?><madaTransactionResult><Result English="APPROVED" >""", false)]
    [InlineData("""<?xml version="1.0"?><otherResult><Result English="APPROVED" /></otherResult>""", false)]
    public void MadaResponse_IsASuccessOnlyForAnApprovedResult(string raw, bool approved)
    {
        Assert.Equal(approved, MadaResponseHelper.Success(raw));
    }

    [Fact]
    public void ToObject_AsTheLoginCallsIt_ReadsTheResponseData()
    {
        // The data is typed as object, and the nested Store, Organization and Subscription objects
        // must map along with the top-level fields.
        object data = JObject.Parse("""{"Id":"30000000-0000-0000-0000-000000000001","Name":"Manager","Store":{"Title":"Main","Organization":{"Subscription":{"MaxDeviceCount":2}}}}""");

        UserModel user = data.ToObject<UserModel>();

        Assert.Equal("Manager", user.Name);
        Assert.Equal(2, user.Store.Organization.Subscription.MaxDeviceCount);
    }

    [Fact]
    public void ConfigurationWrite_ThenRead_KeepsTheChosenLanguage()
    {
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json");
        try
        {
            ConfigrationHelper.Write(new AppConfig { Langauge = "ar", ApiUrl = "http://localhost:5000/api/", ApiKey = "key" });

            AppConfig config = ConfigrationHelper.Read();

            Assert.Equal("ar", config.Langauge);
            Assert.Equal("http://localhost:5000/api/", config.ApiUrl);
            Assert.Equal("key", config.ApiKey);
        }
        finally
        {
            // The settings file written by the test is deleted afterwards, so later tests do not
            // read it.
            File.Delete(path);
        }
    }
}
