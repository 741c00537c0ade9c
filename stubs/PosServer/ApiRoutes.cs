// Stand-in for the POS back-end: the /api routes, with the query names and bodies exactly as
// EndPoints, HttpHelper and LinkingEndPoints send them.
using System.Text.Json;
using Api.Models;
using Api.Models.Linking;
using Draveza.ClassLib;
using Microsoft.AspNetCore.SignalR;

namespace PosServer;

/// <summary>
/// Maps each /api route onto one PosData call, run under a lock on that shared PosData, and writes
/// the ResponseModel as JSON with its property names left as they are. Middleware runs ahead of the
/// routes and checks the Bearer token against PosData's token table; an unknown token gets 401. For
/// a known token, the middleware stores the token's user in HttpContext.Items, which is null for
/// the app's token. Product/GetMenu falls back on that user when the query has no UserId. AddOnline
/// holds the lock only while it changes the data, then sends the new order's id to the store's
/// SignalR group.
/// </summary>
public static class ApiRoutes
{
    private static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = null };

    public static void Map(WebApplication app)
    {
        PosData data = app.Services.GetRequiredService<PosData>();
        RouteGroupBuilder api = app.MapGroup("/api");

        // The reply is written while the lock is held, so no other call changes it meanwhile.
        IResult Run(Func<ResponseModel> action)
        {
            lock (data)
            {
                return Results.Text(JsonSerializer.Serialize(action(), Json), "application/json");
            }
        }

        // Every /api route but Authentication/Login needs the app's or a user's bearer token.
        app.Use(async (context, next) =>
        {
            PathString path = context.Request.Path;
            if (path.StartsWithSegments("/api") && !path.StartsWithSegments("/api/Authentication/Login"))
            {
                string header = context.Request.Headers.Authorization.ToString();
                Guid? user = null;
                bool known;
                lock (data) known = header.StartsWith("Bearer ") && data.TryToken(header["Bearer ".Length..], out user);
                if (!known)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                context.Items["TokenUser"] = user;
            }
            await next();
        });

        api.MapPost("Authentication/Login", (string Key, AppLogin body) => Run(() => data.AppLogin(Key, body)));
        api.MapPost("Authentication/CheckAppVersion", (string Key, VersionCheck body) => Run(() => data.CheckAppVersion(Key, body)));

        api.MapPost("User/Login", (UserCredentials body, HttpRequest request) => Run(() => data.UserLogin(body, request.Headers["DeviceID"].ToString())));
        api.MapPost("User/AuthenticateToken", (UserCredentials body) => Run(() => data.UserToken(body)));
        api.MapPost("User/LogOut", (Guid Id) => Run(() => data.UserLogOut(Id)));
        api.MapPost("User/ForgetPassword", (UidBody body) => Run(() => data.ForgetPassword(body)));
        api.MapPost("User/ForgetUid", (PhoneBody body) => Run(() => data.ForgetUid(body)));
        api.MapGet("UserPrivilege/GetByUserId", (Guid UserId) => Run(() => data.Privileges(UserId)));

        api.MapGet("Board/GetByUserId", (Guid UserId) => Run(() => data.Boards(UserId)));
        api.MapGet("Board/GetById", (Guid Id) => Run(() => data.Board(Id)));

        api.MapGet("Period/GetLastOpened", (Guid UserId) => Run(() => data.LastOpenedPeriod(UserId)));
        api.MapPost("Period/Open", (Guid UserId) => Run(() => data.OpenPeriod(UserId)));
        api.MapPost("Period/Close", (Guid UserId) => Run(() => data.ClosePeriod(UserId)));

        api.MapGet("Product/GetMenu", (Guid? UserId, HttpContext context) => Run(() => data.Menu(UserId ?? context.Items["TokenUser"] as Guid?)));
        api.MapGet("Product/GetBulkInfo", (Guid Id) => Run(() => data.BulkInfo(Id)));

        api.MapGet("Order/GetById", (Guid Id) => Run(() => data.OrderById(Id)));
        api.MapPost("Order/Add", (Guid UserId, Guid BoardId) => Run(() => data.AddOrder(UserId, BoardId)));
        api.MapPost("OrderProducts/Add", (Guid OrderId, Guid ProductId) => Run(() => data.AddLine(OrderId, ProductId)));
        api.MapPost("OrderProducts/Update", (OrderProductModel body) => Run(() => data.UpdateLine(body)));
        api.MapPost("OrderProducts/Delete", (Guid Id) => Run(() => data.DeleteLine(Id)));
        api.MapPost("OrderProducts/DeleteAll", (Guid OrderId) => Run(() => data.DeleteLines(OrderId)));
        api.MapPost("Order/AddNote", (Guid Id, NoteBody body) => Run(() => data.AddNote(Id, body)));
        // The POS sends an empty AddressId, DriverId or Kitchen for "none", so these are read as text.
        api.MapPost("Order/AddAddress", (Guid Id, string AddressId) => Run(() => data.AddAddress(Id, Guid.TryParse(AddressId, out Guid id) ? id : null)));
        api.MapPost("Order/AddDriver", (Guid Id, string DriverId) => Run(() => data.AddDriver(Id, Guid.TryParse(DriverId, out Guid id) ? id : null)));
        api.MapPost("Order/ChangeBoard", (Guid Id, Guid BoardId) => Run(() => data.ChangeBoard(Id, BoardId)));
        api.MapPost("Order/MergeBoard", (Guid Id, Guid BoardId) => Run(() => data.MergeBoard(Id, BoardId)));
        api.MapPost("Order/SplitBoard", (Guid Id) => Run(() => data.SplitBoard(Id)));
        api.MapPost("Order/Settle", (Guid Id, bool Cash) => Run(() => data.Settle(Id, Cash)));
        api.MapPost("Order/AddPayment", (Guid Id, decimal Cash, decimal Visa) => Run(() => data.AddPayment(Id, Cash, Visa)));
        api.MapPost("JournalEntry/Add", (Guid OrderId, Guid JournalId, decimal Amount) => Run(() => data.AddJournalEntry(OrderId, JournalId, Amount)));
        api.MapPost("Order/AddCoupon", (Guid Id, string Code) => Run(() => data.AddCoupon(Id, Code)));
        api.MapPost("Order/AddDiscountPer", (Guid Id, decimal DiscountPer) => Run(() => data.AddDiscount(Id, DiscountPer)));
        api.MapPost("Order/CustomerSettle", (Guid Id) => Run(() => data.CustomerSettle(Id)));
        api.MapPost("Order/CustomerPoint", (Guid Id) => Run(() => data.CustomerPoint(Id)));
        api.MapPost("Order/Void", (Guid Id) => Run(() => data.Void(Id)));
        api.MapPost("Order/Print", (Guid Id, string Kitchen) => Run(() => data.Print(Id, bool.TryParse(Kitchen, out bool kitchen) && kitchen)));
        api.MapGet("Order/GetByUserId", (Guid UserId) => Run(() => data.OrdersOf(UserId)));

        api.MapGet("Order/GetCurrentOnline", (Guid UserId) => Run(() => data.CurrentOnline(UserId)));
        api.MapPost("Order/Submit", (Guid UserId, Guid Id) => Run(() => data.Submit(UserId, Id)));
        api.MapPost("Order/Close", (Guid Id) => Run(() => data.Close(Id)));
        api.MapPost("Order/Cancel", (Guid Id) => Run(() => data.Cancel(Id)));
        api.MapPost("Order/AddOnline", async (OnlineOrderBody body, IHubContext<PosHub> hub) =>
        {
            ResponseModel result;
            lock (data) result = data.AddOnline(body);
            if (result.Success == 1)
                await hub.Clients.Group(body.StoreId.ToString()).SendAsync("ReceiveMessage", ((OrderModel)result.Data).Id.ToString());
            return Run(() => result);
        });

        api.MapGet("Account/GetAll", (Guid UserId) => Run(() => data.Accounts(UserId)));
        api.MapPost("Account/Add", (Guid UserId, AccountModel body) => Run(() => data.AddAccount(UserId, body)));
        api.MapPost("Address/Add", (AddressModel body) => Run(() => data.AddAddress(body)));
        api.MapGet("Driver/GetAll", () => Run(data.Drivers));
        api.MapGet("Journal/GetAll", () => Run(data.Journals));

        api.MapGet("Home/GetHomeSummery", (Guid UserId, bool Print) => Run(() => data.HomeSummary(UserId, Print)));

        api.MapGet("Linking/GetOrganizations", () => Run(data.LinkingOrganizations));
        api.MapGet("Linking/GetTaxTypes", (Guid OrganizationId) => Run(() => data.TaxTypes(OrganizationId)));
        api.MapGet("Linking/GetChartOfAccounts", (Guid OrganizationId) => Run(() => data.ChartOfAccounts(OrganizationId)));
        api.MapPost("Linking/PosDeporting", (Guid OrganizationId, PosDeporting body) => Run(() => data.Deport(OrganizationId, body)));
    }
}
