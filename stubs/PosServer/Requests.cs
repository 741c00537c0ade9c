// Stand-in for the POS back-end: the request bodies the POS and the example send.
namespace PosServer;

public record AppLogin(string UserName, string Password);
public record VersionCheck(string DeviceType, string AppName, string AppVersion);
public record UserCredentials(string Uid, string Password);
public record UidBody(string Uid);
public record PhoneBody(string Phone);
public record NoteBody(string Note);
public record OnlineOrderBody(Guid StoreId, Guid AddressId, List<OnlineOrderLine> Products);
public record OnlineOrderLine(Guid ProductId, decimal Qty);
