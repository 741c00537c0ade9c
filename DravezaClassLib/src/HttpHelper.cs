/*
 * Shared JSON client for one backend API that logs in with a user name and password, then sends a
 * bearer token. SetConfigration stores the addresses, the credentials and the optional DeviceID
 * and User-Agent headers, and sets them on one static HttpClient. Every public verb goes through
 * Send, which retries once after a 429 and, on a 401, lets CheckAuthorization fetch a new token
 * before sending once more. ReadResult then turns the body into T, or returns default. All callers
 * share the one token field.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace Draveza.ClassLib;

public static class HttpHelper
{
    private static string apiBasicUri;
    private static string apiAuthenticationUri;
    private static string apiAuthenticationUser;
    private static string apiAuthenticationPass;
    private static string apiAuthenticationBearerToken;
    /// <summary>
    /// This is the number of milliseconds to wait before the single retry after an HTTP 429.
    /// </summary>
    private static readonly int apiMinRequestTime = 75;
    private static string deviceID;
    private static string userAgent;

    // ── Diagnostics: catch the "Invalid JSON" root cause without VS debugger ──
    // Logs method + URL (+ HTTP status, + content-type, + first 1000 chars of
    // the body) ONLY when the server returns a non-JSON body (HTML error page,
    // empty, BOM, etc.). Zero cost on the normal JSON path. Output:
    // <AppContext.BaseDirectory>/logs/draveza-httphelper-YYYYMMDD.log
    private static readonly object _logLock = new();

    /// <summary>
    /// One client serves the whole process. The static constructor creates it, so it already exists
    /// when SetConfigration runs.
    /// </summary>
    private static readonly HttpClient client;

    public static void SetConfigration(string Uri, string Auth, string User, string Pass, string DeviceID = null, string UserAgent = null)
    {
        HttpHelper.apiBasicUri = Uri;
        HttpHelper.apiAuthenticationUri = Auth;
        HttpHelper.apiAuthenticationUser = User;
        HttpHelper.apiAuthenticationPass = Pass;
        HttpHelper.deviceID = DeviceID;
        HttpHelper.userAgent = UserAgent;

        // The base address is set only the first time. HttpClient rejects changes to it once
        // requests have been sent, so later calls keep the first address.
        if (client.BaseAddress == null && !string.IsNullOrEmpty(Uri))
            client.BaseAddress = new Uri(Uri);

        // Removing before adding means that configuring again replaces the header instead of
        // adding a second value.
        client.DefaultRequestHeaders.Remove("DeviceID");
        if (!string.IsNullOrEmpty(deviceID))
            client.DefaultRequestHeaders.Add("DeviceID", deviceID);

        client.DefaultRequestHeaders.Remove("User-Agent");
        if (!string.IsNullOrEmpty(userAgent))
            client.DefaultRequestHeaders.Add("User-Agent", userAgent);
    }

    private static HttpRequestMessage BuildRequest(HttpMethod method, string url, Func<HttpContent> contentFactory)
    {
        // The token is read when the request is built, so a request rebuilt after a new login
        // carries the new token.
        HttpRequestMessage request = new HttpRequestMessage(method, url);
        if (!string.IsNullOrEmpty(apiAuthenticationBearerToken))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", apiAuthenticationBearerToken);
        }
        // The body comes from a factory because a sent request cannot be sent again, so each retry
        // needs a new request with fresh content.
        if (contentFactory != null) request.Content = contentFactory();
        return request;
    }

    private static async Task<HttpResponseMessage> Send(HttpMethod method, string url, Func<HttpContent> contentFactory)
    {
        HttpResponseMessage response = await client.SendAsync(BuildRequest(method, url, contentFactory));
        // Only one extra try is made after a 429. A second 429 goes on to the authorization check
        // and then back to the caller.
        if (response.StatusCode == HttpStatusCode.TooManyRequests)
        {
            await Task.Delay(apiMinRequestTime);
            response = await client.SendAsync(BuildRequest(method, url, contentFactory));
        }
        // This returns false only for a 401, after a login attempt, and the request is then sent
        // once more whether or not a token was obtained.
        if (!await CheckAuthorization(response))
        {
            response = await client.SendAsync(BuildRequest(method, url, contentFactory));
        }
        return response;
    }

    private static async Task<bool> CheckAuthorization(HttpResponseMessage response)
    {
        if (response.StatusCode != HttpStatusCode.Unauthorized)
        {
            return true;
        }
        // Clearing the token first means a failed login leaves no old token behind, so the
        // repeated request goes without an Authorization header.
        apiAuthenticationBearerToken = null;
        StringContent content = new StringContent(JsonConvert.SerializeObject(new
        {
            userName = apiAuthenticationUser,
            password = apiAuthenticationPass
        }), Encoding.UTF8, "application/json");
        // The login request is built here rather than through BuildRequest, so it carries no
        // bearer header and does not call back into Send.
        HttpRequestMessage authRequest = new HttpRequestMessage(HttpMethod.Post, apiAuthenticationUri) { Content = content };
        try
        {
            HttpResponseMessage authResult = await client.SendAsync(authRequest);
            if (authResult.StatusCode == HttpStatusCode.OK)
            {
                ResponseModel responseModel = JsonConvert.DeserializeObject<ResponseModel>(await authResult.Content.ReadAsStringAsync());
                if (responseModel != null && responseModel.Success == 1)
                {
                    var data = JsonConvert.DeserializeObject<dynamic>(Convert.ToString(responseModel.Data));
                    // Data is turned back into text and parsed as dynamic so that its token member
                    // can be read without a typed model.
                    apiAuthenticationBearerToken = Convert.ToString(data.token);
                }
            }
            // This returns false even after a successful login, and that is what makes Send repeat
            // the original request.
            return false;
        }
        finally
        {
            authRequest?.Dispose();
        }
    }

    public static async Task<T> Post<T>(string url, object contentValue)
    {
        // The factory serializes contentValue on every send, so each retry carries the same JSON.
        return await ReadResult<T>(await Send(HttpMethod.Post, url, () => new StringContent(JsonConvert.SerializeObject(contentValue), Encoding.UTF8, "application/json")));
    }

    /// <summary>
    /// A POST with no body, for calls whose values all travel in the query string.
    /// </summary>
    public static async Task<T> Post<T>(string url)
    {
        return await ReadResult<T>(await Send(HttpMethod.Post, url, null));
    }

    public static async Task<T> Post<T>(string url, object contentValue, List<PostFilesModel> postFilesModels)
    {
        return await ReadResult<T>(await Send(HttpMethod.Post, url, () => BuildMultipart(contentValue, postFilesModels)));
    }

    public static async Task<T> Put<T>(string url, T stringValue)
    {
        return await ReadResult<T>(await Send(HttpMethod.Put, url, () => new StringContent(JsonConvert.SerializeObject(stringValue), Encoding.UTF8, "application/json")));
    }

    public static async Task<T> Get<T>(string url)
    {
        return await ReadResult<T>(await Send(HttpMethod.Get, url, null));
    }

    public static async Task<T> Delete<T>(string url)
    {
        return await ReadResult<T>(await Send(HttpMethod.Delete, url, null));
    }

    private static HttpContent BuildMultipart(object contentValue, List<PostFilesModel> postFilesModels)
    {
        // The first part is the JSON model, added without a name. Each file follows as a part
        // named by its Parameter and carrying its file name, in a MemoryStream over its bytes.
        MultipartFormDataContent content = new MultipartFormDataContent
        {
            new StringContent(JsonConvert.SerializeObject(contentValue), Encoding.UTF8, "application/json")
        };
        if (postFilesModels != null)
        {
            foreach (var item in postFilesModels)
            {
                foreach (var file in item.Files)
                {
                    Stream fileStream = new MemoryStream(file.Bytes);
                    content.Add(new StreamContent(fileStream), item.Parameter, file.FileName);
                }
            }
        }
        return content;
    }

    // Logs exactly what is NOT valid JSON (HTML error page / empty / BOM) with
    // its URL and status so the "Invalid JSON" cause is visible in
    // <folder of exe>/logs/ . Only called when parsing fails.
    // Deserialize only when the body is JSON; otherwise log + return default.
    private static async Task<T> ReadResult<T>(HttpResponseMessage result)
    {
        string method = result?.RequestMessage?.Method?.Method ?? "?";
        string url = result?.RequestMessage?.RequestUri?.ToString() ?? "?";
        // The body is read once as a string, and that same text feeds both the JSON check and the
        // log.
        string body = result?.Content == null ? null : await result.Content.ReadAsStringAsync();
        string trimmed = body?.TrimStart();
        // Valid JSON always starts with { or [ . Anything else (HTML error
        // page, plain text, empty, BOM+junk) would throw "Invalid JSON" ->
        // log it and return default instead.
        if (string.IsNullOrEmpty(trimmed) || (trimmed[0] != '{' && trimmed[0] != '['))
        {
            LogBadResponse(method, url, result, body, null);
            return default;
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(body);
        }
        catch (Exception deEx)
        {
            // A body that starts with { or [ can still fail to bind to T. That case is logged
            // together with the exception.
            LogBadResponse(method, url, result, body, deEx);
            return default;
        }
    }

    private static void LogBadResponse(string method, string url,
        HttpResponseMessage result, string body, Exception ex)
    {
        try
        {
            int status = (int)(result?.StatusCode ?? 0);
            string ct = result?.Content?.Headers?.ContentType?.ToString() ?? "";
            // Line breaks become spaces so that each entry stays on one tab-separated line.
            string snip = string.IsNullOrEmpty(body)
                ? "" : body.Substring(0, Math.Min(1000, body.Length))
                    .Replace("\r", " ").Replace("\n", " ");
            string reason = ex == null
                ? "Non-JSON response (likely HTML error page)"
                : ex.GetType().Name + ": " + ex.Message;
            string dir = Path.Combine(AppContext.BaseDirectory, "logs");
            Directory.CreateDirectory(dir);
            // One file is kept per UTC day, named by yyyyMMdd, and each entry is stamped in
            // round-trip ISO format.
            string file = Path.Combine(dir, "draveza-httphelper-" + DateTime.UtcNow.ToString("yyyyMMdd") + ".log");
            string line = DateTime.UtcNow.ToString("O") + "\t" + method + "\t" + url
                          + "\tStatus=" + status + "\tContentType=" + ct
                          + "\t" + reason + "\tBody(1000)=" + snip + Environment.NewLine;
            // The lock stops concurrent requests in this process from appending to the file at the
            // same time.
            lock (_logLock)
            {
                File.AppendAllText(file, line);
            }
        }
        catch
        {
            // logging must never break the app
        }
    }

    static HttpHelper()
    {
        // Pooled connections are recycled every 2 min to pick up DNS changes; gzip/Deflate/Brotli.
        var handler = new SocketsHttpHandler
        {
            PooledConnectionLifetime = TimeSpan.FromMinutes(2),
            PooledConnectionIdleTimeout = TimeSpan.FromSeconds(30),
            AutomaticDecompression = DecompressionMethods.All,
        };
        // The 100-second timeout applies to every request, including the login call.
        client = new HttpClient(handler)
        {
            Timeout = TimeSpan.FromSeconds(100)
        };
    }
}

internal class JsonLocalization
{
    public string Key { get; set; }

    public Dictionary<string, string> Value { get; set; }
}
