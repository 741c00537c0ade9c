// Stand-in for the POS back-end's SignalR hub: a connection's StoreId query puts it in that
// store's group, which hears ReceiveMessage(orderId) for each new online order.
using Microsoft.AspNetCore.SignalR;

namespace PosServer;

public class PosHub : Hub
{
    public override async Task OnConnectedAsync()
    {
        string storeId = Context.GetHttpContext()?.Request.Query["StoreId"].ToString();
        if (!string.IsNullOrEmpty(storeId))
            await Groups.AddToGroupAsync(Context.ConnectionId, storeId);
        await base.OnConnectedAsync();
    }
}
