/*
 * Wraps the POS client's calls to a remote API and prints the files those calls return. Most
 * endpoint methods send a request through HttpHelper and pass the ResponseModel to Deserialize.
 * Deserialize may show the server's message, hands any Files list to PrintFiles, and converts Data
 * to the requested type. A few lookups go through GetFromCache, which keeps Data per URL in a
 * shared dictionary until ClearCache empties it. PrintFiles groups files by printer and starts one
 * background task per group: loopback printers get the PDF printed by printer name, and other
 * printers get ESC/POS bytes written over TCP.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Draveza.ClassLib;
using Api.Models;
using System;
using Microsoft.AspNetCore.SignalR.Client;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;


namespace POS.Helpers
{
    /// <summary>
    /// All state is static (httpClient, Cache, LastPrintAlert), so every caller and every
    /// background print task shares it.
    /// </summary>
    public static class EndPoints
    {
        // One shared, connection-pooling client.
        private static readonly System.Net.Http.HttpClient httpClient = new(new System.Net.Http.SocketsHttpHandler
        {
            PooledConnectionLifetime = TimeSpan.FromMinutes(2),
            PooledConnectionIdleTimeout = TimeSpan.FromSeconds(30),
            AutomaticDecompression = System.Net.DecompressionMethods.All,
        }) { Timeout = TimeSpan.FromSeconds(100) };

        /// <summary>
        /// Keys are relative request URLs or the menu key, so a different Lang, UserId or Id gives
        /// a separate entry. Entries have no expiry and stay until ClearCache runs.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, object> Cache = new();

        /// <summary>
        /// Empties both URL-keyed and menu-keyed entries, so the next lookup of each goes to the
        /// server. It does not reset the print alert throttle.
        /// </summary>
        public static void ClearCache() => Cache.Clear();
        private static async Task<T> GetFromCache<T>(string url)
        {
            // Only a response with Data is cached. A failed or null response is fetched again on
            // the next call, so a passing fault is not kept until ClearCache runs. Two
            // concurrent misses may both fetch, and the last write wins.
            if (!Cache.TryGetValue(url, out var responseModel))
            {
                // A null response leaves responseModel null, so nothing is cached for this URL.
                var response = await HttpHelper.Get<ResponseModel>(url);
                responseModel = response?.Data;
                if (responseModel != null) Cache[url] = responseModel;
            }
            // Each read deserializes the cached value's string form anew, so every caller gets its
            // own new T rather than a shared instance.
            return JsonConvert.DeserializeObject<T>(Convert.ToString(responseModel));
        }
        // Throttles printer alerts so a jammed printer shows one popup per window, not one per copy queued.
        private static readonly TimeSpan PrintAlertWindow = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Keyed by printer plus failure kind and holding the time of the last alert actually
        /// shown. Suppressed alerts don't move the timestamp.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, DateTime> LastPrintAlert = new();
        /// <summary>
        /// Example: a failure at t=0 shows a popup, one at t=30 s is dropped, and one at t=61 s
        /// shows again and restarts the 60 s window.
        /// </summary>
        private static void ShowPrintAlert(string printerKey, string message)
        {
            var now = DateTime.UtcNow;
            if (LastPrintAlert.TryGetValue(printerKey, out var last) && (now - last) < PrintAlertWindow) return;
            LastPrintAlert[printerKey] = now;
            // Print tasks run on pool threads, so the message is queued onto the UI dispatcher.
            // Without an Application or Dispatcher nothing is shown, but the timestamp is still
            // recorded.
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() => App.ShowMessage(message)));
        }
        // Downloads a print file. Throws if the server can't deliver it, so the caller can warn the user
        // that the file is stale / unreachable instead of silently printing nothing.
        private static async Task<byte[]> DownloadPrintFile(string fileUrl)
        {
            // Uses the shared client directly with the URL exactly as the server gave it, so the
            // 100 s client timeout applies to each download.
            var response = await httpClient.GetAsync(fileUrl);
            if (!response.IsSuccessStatusCode)
                throw new InvalidOperationException($"Print file {fileUrl} returned {(int)response.StatusCode}");
            return await response.Content.ReadAsByteArrayAsync();
        }

        /// <summary>
        /// The whole job goes over one short-lived connection. The socket is disposed when the
        /// method exits, whether it succeeds or throws.
        /// </summary>
        private static async Task WriteToNetworkPrinter(PrinterModel printer, byte[] escBytes)
        {
            using var client = new System.Net.Sockets.TcpClient();
            // Bounded: a busy/off printer shouldn't stall the Print button for the OS's multi-second default.
            var connect = client.ConnectAsync(printer.Ip, int.Parse(printer.Port));
            const int PrintConnectTimeoutMs = 3000;
            // When the delay wins, the connect attempt is abandoned and the client is disposed on
            // the way out.
            if (await Task.WhenAny(connect, Task.Delay(PrintConnectTimeoutMs)) != connect)
                throw new TimeoutException($"Printer {printer.Ip}:{printer.Port} did not accept the connection in {PrintConnectTimeoutMs} ms.");
            await connect; // surface any real connect error
            // The whole buffer goes out in one write, with the drawer pulse, every copy and every
            // cut.
            await client.GetStream().WriteAsync(escBytes, 0, escBytes.Length);
        }

        /// <summary>
        /// Returns right away and does not wait for printing: each printer group runs in its own
        /// fire-and-forget task, and every file's failure is caught inside that task.
        /// </summary>
        private static void PrintFiles(List<PrintResponseModel> files)
        {
            // Entries that are null, have no Printer, or have a blank FileUrl are dropped. A null
            // list becomes empty, so the early return covers both cases.
            files = files?.Where(x => x?.Printer != null && !string.IsNullOrWhiteSpace(x.FileUrl)).ToList() ?? new List<PrintResponseModel>();
            if (!files.Any()) return;

            {
                // A loopback IP marks a locally attached printer addressed by its Windows printer
                // name. Grouping by name gives each such printer one task that prints its files in
                // order.
                foreach (var group in files.Where(x => x.Printer.Ip == "127.0.0.1").GroupBy(g => g.Printer.Name)
                    .Select(x => new { Printer = x.First().Printer, Files = x.Select(a => new { Copies = a.Copies, CashDrawer = a.CashDrawer, FileUrl = a.FileUrl }).ToList() }).ToList())
                {
                    _ = Task.Run(async () =>
                    {
                        var printerKey = "usb:" + group.Printer.Name;
                        // A non-positive PaperWidth falls back to 300.
                        var paperWidth = group.Printer.PaperWidth > 0 ? group.Printer.PaperWidth : 300;
                        foreach (var file in group.Files)
                        {
                            byte[] fileBytes;
                            // A failed download skips only this file, and the group's later files
                            // still print.
                            try { fileBytes = await DownloadPrintFile(file.FileUrl); }
                            catch (Exception ex) { App.LogException("USB print download", ex); ShowPrintAlert(printerKey + ":download", "تعذّر تحميل ملف الطباعة من السيرفر. تحقّق من اتصال الإنترنت."); continue; }

                            try
                            {
                                using var document = PdfiumPrinter.PdfDocument.Load(new MemoryStream(fileBytes));
                                // Only the first page's size is used. Example: a page 600 wide
                                // with paperWidth 300 gives scale 2, so the paper becomes 300 wide
                                // and half the page height, which keeps the aspect ratio.
                                var scale = document.PageSizes[0].Width / paperWidth;
                                var printer = new PdfiumPrinter.PdfPrinter(group.Printer.Name);
                                printer.PageSettings.PaperSize = new System.Drawing.Printing.PaperSize
                                {
                                    Width = (int)(document.PageSizes[0].Width / scale),
                                    Height = (int)(document.PageSizes[0].Height / scale)
                                };
                                // Each copy is a separate Print call, so Copies of zero or less
                                // prints nothing.
                                for (int i = 1; i <= file.Copies; i++)
                                    printer.Print(document, 1);
                            }
                            catch (Exception ex) { App.LogException("USB print", ex); ShowPrintAlert(printerKey, "تعذّرت الطباعة على الطابعة " + group.Printer.Name + " (USB). تحقّق من الطابعة."); }
                        }
                    });
                }
            }

            // One job per printer (ip:port): its files printed in order, so two prints never interleave and Copies is honoured.
            foreach (var group in files.Where(x => x.Printer.Ip != "127.0.0.1" && !string.IsNullOrWhiteSpace(x.Printer.Ip) && !string.IsNullOrWhiteSpace(x.Printer.Port)).GroupBy(g =>
                             new
                             {
                                 Ip = g.Printer.Ip,
                                 Port = g.Printer.Port
                             })
                         .Select(x => new { Printer = x.First().Printer, Files = x.Select(a => new { Copies = a.Copies, CashDrawer = a.CashDrawer, FileUrl = a.FileUrl }).ToList() }).ToList())
            {
                // Network printers are grouped by ip:port. Different printers print in parallel,
                // while files for the same printer go one after another within this task.
                _ = Task.Run(async () =>
                {
                    var printerKey = group.Printer.Ip + ":" + group.Printer.Port;
                    // Same fallback as the USB path. With 300, the image width passed to
                    // PrintImage below is 300 × 1.92 = 576.
                    var paperWidth = group.Printer.PaperWidth > 0 ? group.Printer.PaperWidth : 300;
                    foreach (var file in group.Files)
                    {
                        byte[] fileBytes;
                        try { fileBytes = await DownloadPrintFile(file.FileUrl); }
                        catch (Exception ex) { App.LogException("Network print download", ex); ShowPrintAlert(printerKey + ":download", "تعذّر تحميل ملف الطباعة من السيرفر. تحقّق من اتصال الإنترنت."); continue; }

                        try
                        {
                            var emitter = new ESCPOS_NET.Emitters.EPSON();
                            var imageBytes = ESCPOS_NET.Utilities.ByteSplicer.Combine();
                            // The PDF is rendered to one image, which ImageSplit then cuts up.
                            // Each piece is centred, converted to bytes and appended in order,
                            // then disposed.
                            using var pageStream = Extentions.ConvertPdfToImage(fileBytes, 300);
                            using var page = System.Drawing.Image.FromStream(pageStream);
                            foreach (var strip in Extentions.ImageSplit(page, 512))
                                using (strip)
                                    imageBytes = ESCPOS_NET.Utilities.ByteSplicer.Combine(imageBytes, emitter.CenterAlign(), emitter.PrintImage(Extentions.ImageToByteArray(strip), true, true, (int)(paperWidth * 1.92m), 1));

                            // The drawer pulse is added once, before any copy, and only when the
                            // file asks for it.
                            var byteArray = ESCPOS_NET.Utilities.ByteSplicer.Combine(file.CashDrawer ? emitter.CashDrawerOpenPin2(120, 240) : Array.Empty<byte>());
                            // Example: Copies 2 with CashDrawer gives drawer pulse, image, cut,
                            // image, cut. Copies of zero or less sends only the optional pulse.
                            for (int i = 1; i <= file.Copies; i++)
                                byteArray = ESCPOS_NET.Utilities.ByteSplicer.Combine(byteArray, imageBytes, emitter.FullCutAfterFeed(1));
                            // Any connect, timeout or write error lands in the catch below, which
                            // alerts under the ip:port key rather than the download key.
                            await WriteToNetworkPrinter(group.Printer, byteArray);
                        }
                        catch (Exception ex) { App.LogException("Network print", ex); ShowPrintAlert(printerKey, "تعذّرت الطباعة على الطابعة " + group.Printer.Name + " (شبكة). تحقّق من الطابعة."); }
                    }
                });
            }
        }

        /// <summary>
        /// The server message is shown only when Success is not 1 and showMessage is true. Files
        /// are printed and Data is converted whatever Success is, so callers must not take a
        /// non-null result as success.
        /// </summary>
        private static T Deserialize<T>(ResponseModel response, bool showMessage = true)
        {
            if (showMessage && response.Success != 1)
                App.ShowMessage(response.Message);

            // Files goes through its string form into PrintResponseModel entries, and a null
            // deserialization becomes an empty list.
            var files = JsonConvert.DeserializeObject<List<PrintResponseModel>>(Convert.ToString(response.Files)) ?? new List<PrintResponseModel>();
            if (files.Any())
                PrintFiles(files);
            return JsonConvert.DeserializeObject<T>(Convert.ToString(response.Data));
        }

        public static async Task<ResponseModel> AuthenticationCheckAppVersion()
        {
            // Posts the device type, app name and App.Version. The false below suppresses any
            // failure message, so the caller must read Success from the returned response.
            var response = await HttpHelper.Post<ResponseModel>($"Authentication/CheckAppVersion?Key={App.ApiKey}", new { DeviceType = "Desktop", AppName = "BerryPos", AppVersion = App.Version });
            Deserialize<object>(response, false);
            return response;
        }

        public static async Task<ResponseModel> UserLogin(string Lang, string Uid, string Password)
        {
            // Returns the whole response so the caller can read Success and Data. A failed login
            // has already shown the server's message.
            var response = await HttpHelper.Post<ResponseModel>($"User/Login?Lang={Lang}&FromApp=True", new { Uid, Password });
            Deserialize<object>(response);
            return response;
        }

        /// <summary>
        /// Data is converted to UserPrivilegeModel, and any failure message has already been shown.
        /// </summary>
        public static async Task<UserPrivilegeModel> UserPrivilegeGetByUserId(string Lang, Guid UserId) => Deserialize<UserPrivilegeModel>(await HttpHelper.Get<ResponseModel>($"UserPrivilege/GetByUserId?Lang={Lang}&UserId={UserId}"));

        public static async Task<ResponseModel> UserLogOut(string Lang, Guid Id)
        {
            var response = await HttpHelper.Post<ResponseModel>($"User/LogOut?Lang={Lang}&Id={Id}");
            Deserialize<object>(response);
            return response;
        }

        public static async Task<ResponseModel> UserForgetPassword(string Lang, string Uid)
        {
            var response = await HttpHelper.Post<ResponseModel>($"User/ForgetPassword?Lang={Lang}", new { Uid });
            Deserialize<object>(response);
            return response;
        }

        public static async Task<ResponseModel> UserForgetUid(string Lang, string Phone)
        {
            var response = await HttpHelper.Post<ResponseModel>($"User/ForgetUid?Lang={Lang}", new { Phone });
            Deserialize<object>(response);
            return response;
        }

        public static async Task<List<BoardModel>> BoardGetByUserId(string Lang, Guid UserId) => Deserialize<List<BoardModel>>(await HttpHelper.Get<ResponseModel>($"Board/GetByUserId?Lang={Lang}&UserId={UserId}"));

        public static async Task<BoardModel> BoardGetById(string Lang, Guid Id) => Deserialize<BoardModel>(await HttpHelper.Get<ResponseModel>($"Board/GetById?Lang={Lang}&Id={Id}"));

        /// <summary>
        /// Passing false keeps a non-success reply from showing a message. The caller gets whatever
        /// Data converts to.
        /// </summary>
        public static async Task<PeriodModel> PeriodGetLastOpened(string Lang, Guid UserId) => Deserialize<PeriodModel>(await HttpHelper.Get<ResponseModel>($"Period/GetLastOpened?Lang={Lang}&UserId={UserId}"), false);

        public static async Task<ResponseModel> PeriodOpen(string Lang, Guid UserId)
        {
            var response = await HttpHelper.Post<ResponseModel>($"Period/Open?Lang={Lang}&UserId={UserId}");
            Deserialize<object>(response);
            return response;
        }

        public static async Task<ResponseModel> PeriodClose(string Lang, Guid UserId)
        {
            var response = await HttpHelper.Post<ResponseModel>($"Period/Close?Lang={Lang}&UserId={UserId}");
            Deserialize<object>(response);
            return response;
        }

        /// <summary>
        /// Tries the bearer-token menu call first. Any failure there leaves cached null and falls
        /// through to the cached UserId call, which uses its own cache key.
        /// </summary>
        public static async Task<List<ProductModel>> ProductGetByUserId(string Lang, Guid UserId)
        {
            // Prefer the app's own token for the menu; otherwise fall back to the UserId path.
            if (!string.IsNullOrEmpty(App.UserToken))
            {
                var cacheKey = "GetMenu:" + Lang;
                // A hit here skips the network entirely until ClearCache runs.
                if (!Cache.TryGetValue(cacheKey, out var cached))
                {
                    try
                    {
                        // A base URL ending in '/' is trimmed so joining it with "/Product" does
                        // not give a double slash. A null ApiUrl gives a relative string, which
                        // makes the request throw and fall through to the catch.
                        var url = (App.ApiUrl ?? string.Empty).TrimEnd('/') + "/Product/GetMenu?Lang=" + Lang;
                        using var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url);
                        request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", App.UserToken);
                        var response = await httpClient.SendAsync(request);
                        var json = await response.Content.ReadAsStringAsync();
                        var trimmed = json?.TrimStart();
                        // The body must begin with '{' or '[' after leading whitespace, so a
                        // non-JSON body such as an HTML error page is not parsed and nothing is
                        // cached.
                        if (response.IsSuccessStatusCode && !string.IsNullOrEmpty(trimmed) && (trimmed[0] == '{' || trimmed[0] == '['))
                        {
                            var model = JsonConvert.DeserializeObject<ResponseModel>(json);
                            // Data is re-serialised to a string before caching, so this cache key
                            // holds a string. GetFromCache keys hold the raw object. Both are
                            // read back through Convert.ToString.
                            if (model != null) { cached = JsonConvert.SerializeObject(model.Data); Cache[cacheKey] = cached; }
                        }
                    }
                    catch { }
                }
                // If the server's Data was null, the cached string is "null". That deserializes to
                // null and maps to an empty list, with no fallback to the UserId path.
                if (cached != null) return MapMenu(JsonConvert.DeserializeObject<List<ProductMenuDto>>(Convert.ToString(cached)));
            }
            return MapMenu(await GetFromCache<List<ProductMenuDto>>($"Product/GetMenu?Lang={Lang}&UserId={UserId}"));
        }

        /// <summary>
        /// A null menu gives an empty list. Each product gets its own CategoryModel built from the
        /// flat category fields, so products in the same category do not share an instance.
        /// </summary>
        private static List<ProductModel> MapMenu(List<ProductMenuDto> menu) => (menu ?? []).Select(m => new ProductModel
        {
            Id = m.Id,
            CategoryId = m.CategoryId,
            TitleAr = m.TitleAr,
            TitleEn = m.TitleEn,
            Title = m.Title,
            DescriptionAr = m.DescriptionAr,
            DescriptionEn = m.DescriptionEn,
            Description = m.Description,
            Image = m.Image,
            Combo = m.Combo,
            Active = m.Active,
            UnitCount = m.UnitCount,
            Tobacco = m.Tobacco,
            Category = new CategoryModel { Id = m.CategoryId, Title = m.CategoryTitle, Image = m.CategoryImage }
        }).ToList();

        /// <summary>
        /// Calls HttpHelper directly and never goes through Deserialize, so no message is shown and
        /// no files print. Any failure, a non-1 Success or missing Data returns null.
        /// </summary>
        public static async Task<string> UserAuthenticateToken(string Lang, string Uid, string Password)
        {
            try
            {
                var response = await HttpHelper.Post<ResponseModel>("User/AuthenticateToken?Lang=" + Lang, new { Uid, Password });
                if (response != null && response.Success == 1 && response.Data != null)
                    return JObject.FromObject(response.Data)["token"]?.ToString();
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Cached per Lang and product Id until ClearCache runs.
        /// </summary>
        public static async Task<BulkProductModel> ProductGetBulkInfo(string Lang, Guid Id) => await GetFromCache<BulkProductModel>($"Product/GetBulkInfo?Lang={Lang}&Id={Id}");

        public static async Task<OrderModel> OrderGetById(string Lang, Guid Id) => Deserialize<OrderModel>(await HttpHelper.Get<ResponseModel>($"Order/GetById?Lang={Lang}&Id={Id}"));

        public static async Task<OrderModel> OrderAdd(string Lang, Guid UserId, Guid BoardId) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/Add?Lang={Lang}&UserId={UserId}&BoardId={BoardId}"));

        public static async Task<OrderModel> OrderChangeBoard(string Lang, Guid Id, Guid BoardId) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/ChangeBoard?Lang={Lang}&Id={Id}&BoardId={BoardId}"));

        public static async Task<OrderModel> OrderMergeBoard(string Lang, Guid Id, Guid BoardId) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/MergeBoard?Lang={Lang}&Id={Id}&BoardId={BoardId}"));

        public static async Task<OrderModel> OrderSplitBoard(string Lang, Guid Id) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/SplitBoard?Lang={Lang}&Id={Id}"));

        /// <summary>
        /// The bool is written into the query as True or False.
        /// </summary>
        public static async Task<OrderModel> OrderSettle(string Lang, Guid Id, bool Cash) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/Settle?Lang={Lang}&Id={Id}&Cash={Cash}"));

        /// <summary>
        /// The decimals are formatted with the invariant culture, so the server always receives a
        /// period as the decimal separator.
        /// </summary>
        public static async Task<OrderModel> OrderAddPayment(string Lang, Guid Id, decimal Cash, decimal Visa) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>(FormattableString.Invariant($"Order/AddPayment?Lang={Lang}&Id={Id}&Cash={Cash}&Visa={Visa}")));

        /// <summary>
        /// Formats Amount with the invariant culture, so 12.5 is sent as "12.5" on any machine
        /// culture. The call goes to the JournalEntry endpoint but returns the updated OrderModel.
        /// </summary>
        public static async Task<OrderModel> OrderAddJournalEntry(string Lang, Guid OrderId, Guid JournalId, decimal Amount) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>(FormattableString.Invariant($"JournalEntry/Add?Lang={Lang}&OrderId={OrderId}&JournalId={JournalId}&Amount={Amount}")));

        /// <summary>
        /// Code is placed into the query exactly as given.
        /// </summary>
        public static async Task<OrderModel> OrderAddCoupon(string Lang, Guid Id, string Code) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/AddCoupon?Lang={Lang}&Id={Id}&Code={Code}"));

        /// <summary>
        /// Invariant formatting applies here too, so a percentage of 7.5 is sent as "7.5".
        /// </summary>
        public static async Task<OrderModel> OrderAddDiscountPer(string Lang, Guid Id, decimal DiscountPer) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>(FormattableString.Invariant($"Order/AddDiscountPer?Lang={Lang}&Id={Id}&DiscountPer={DiscountPer}")));

        public static async Task<OrderModel> OrderCustomerSettle(string Lang, Guid Id) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/CustomerSettle?Lang={Lang}&Id={Id}"));

        public static async Task<OrderModel> OrderCustomerPoint(string Lang, Guid Id) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/CustomerPoint?Lang={Lang}&Id={Id}"));

        /// <summary>
        /// A null Kitchen is interpolated as an empty value ("Kitchen="), while true or false is
        /// sent as True or False. Any files the server returns are printed through Deserialize.
        /// </summary>
        public static async Task<OrderModel> OrderPrint(string Lang, Guid Id, bool? Kitchen = null) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/Print?Lang={Lang}&Id={Id}&Kitchen={Kitchen}"));

        /// <summary>
        /// ob is posted as the request body as it stands.
        /// </summary>
        public static async Task<OrderModel> OrderClose(string Lang, Guid Id, dynamic ob) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/Close?Lang={Lang}&Id={Id}", ob));

        public static async Task<ResponseModel> OrderVoid(string Lang, Guid Id)
        {
            // Returns the raw response so the caller can read Success. A failure message has
            // already been shown.
            var response = await HttpHelper.Post<ResponseModel>($"Order/Void?Lang={Lang}&Id={Id}");
            Deserialize<object>(response);
            return response;
        }

        public static async Task<OrderModel> OrderAddNote(string Lang, Guid Id, string Note) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/AddNote?Lang={Lang}&Id={Id}", new { Note }));

        /// <summary>
        /// A null DriverId is sent as an empty value.
        /// </summary>
        public static async Task<OrderModel> OrderAddDriver(string Lang, Guid Id, Guid? DriverId = null) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/AddDriver?Lang={Lang}&Id={Id}&DriverId={DriverId}"));

        /// <summary>
        /// A null AddressId is sent as an empty value, in the same way as OrderAddDriver.
        /// </summary>
        public static async Task<OrderModel> OrderAddAddress(string Lang, Guid Id, Guid? AddressId = null) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/AddAddress?Lang={Lang}&Id={Id}&AddressId={AddressId}"));

        public static async Task<OrderModel> OrderProductAdd(string Lang, Guid OrderId, Guid ProductId) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"OrderProducts/Add?Lang={Lang}&OrderId={OrderId}&ProductId={ProductId}"));

        public static async Task<OrderModel> OrderProductUpdate(string Lang, OrderProductModel orderProduct) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>("OrderProducts/Update?Lang=" + Lang, orderProduct));

        public static async Task<OrderModel> OrderProductDelete(string Lang, Guid Id) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"OrderProducts/Delete?Lang={Lang}&Id={Id}"));

        public static async Task<OrderModel> OrderProductDeleteAll(string Lang, Guid OrderId) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"OrderProducts/DeleteAll?Lang={Lang}&OrderId={OrderId}"));

        public static async Task<List<AccountModel>> AccountGetAll(string Lang, Guid UserId) => Deserialize<List<AccountModel>>(await HttpHelper.Get<ResponseModel>($"Account/GetAll?Lang={Lang}&UserId={UserId}"));

        public static async Task<AddressModel> AddressAdd(string Lang, AddressModel address) => Deserialize<AddressModel>(await HttpHelper.Post<ResponseModel>("Address/Add?Lang=" + Lang, address));

        public static async Task<AccountModel> AccountAdd(string Lang, Guid UserId, AccountModel account) => Deserialize<AccountModel>(await HttpHelper.Post<ResponseModel>($"Account/Add?Lang={Lang}&UserId={UserId}", account));

        /// <summary>
        /// Cached per Lang and UserId, so a driver added on the server is not seen until ClearCache
        /// runs.
        /// </summary>
        public static async Task<List<DriverModel>> DriverGetAll(string Lang, Guid UserId) => await GetFromCache<List<DriverModel>>($"Driver/GetAll?Lang={Lang}&UserId={UserId}");

        public static async Task<List<OrderModel>> OrderGetByUserId(string Lang, Guid UserId) => Deserialize<List<OrderModel>>(await HttpHelper.Get<ResponseModel>($"Order/GetByUserId?Lang={Lang}&UserId={UserId}"));

        public static async Task<List<OrderModel>> OrderGetCurrentOnline(string Lang, Guid UserId) => Deserialize<List<OrderModel>>(await HttpHelper.Get<ResponseModel>($"Order/GetCurrentOnline?Lang={Lang}&UserId={UserId}"));

        public static async Task<OrderModel> OrderSubmit(string Lang, Guid UserId, Guid Id) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/Submit?Lang={Lang}&UserId={UserId}&Id={Id}"));

        public static async Task<OrderModel> OrderCancel(string Lang, Guid Id) => Deserialize<OrderModel>(await HttpHelper.Post<ResponseModel>($"Order/Cancel?Lang={Lang}&Id={Id}"));

        /// <summary>
        /// Print is sent as True or False. As with every Deserialize call, any Files in the
        /// response are sent to the printers.
        /// </summary>
        public static async Task<Api.Models.HomeSummary.HomeSummaryModel> GetHomeSummary(string Lang, Guid UserId, bool Print) => Deserialize<Api.Models.HomeSummary.HomeSummaryModel>(await HttpHelper.Get<ResponseModel>($"Home/GetHomeSummery?Lang={Lang}&UserId={UserId}&Print={Print}"));

        /// <summary>
        /// Cached per Lang and UserId until ClearCache runs, like the driver list.
        /// </summary>
        public static async Task<List<JournalModel>> JournalGetByUserId(string Lang, Guid UserId) => await GetFromCache<List<JournalModel>>($"Journal/GetAll?Lang={Lang}&UserId={UserId}");
    }
}
