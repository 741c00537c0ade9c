// One short example of the two libraries, run against the server stand-in; start that first with
// dotnet run --project stubs/PosServer
using Api.Models.Linking;
using Api.Models.Tawseel;
using Draveza.ClassLib;

HttpHelper.SetConfigration("http://localhost:5000/api/", "Authentication/Login?Key=pos-standin-key", "pos-app", "pos-app-password");
ResponseModel organizations = await LinkingEndPoints.GetOrganizations("en");
// Takes the first organization of the converted list; an empty list throws
// ArgumentOutOfRangeException here, before anything is printed.
LinkingOrganization organization = Extensions.ConvertModel<List<LinkingOrganization>>(organizations.Data)[0];
Console.WriteLine($"Linking organization: {organization.Name}");
// Sends one journal entry with an empty record list and one deport, both dated today, and the
// deport gets a fresh Guid id on each run.
ResponseModel deported = await LinkingEndPoints.PosDeporting("en", organization.Id, new PosDeporting
{
    JournalEntries = [new JournalEntryLinking { BelongType = "Order", Note = "Sale 101", CustomDate = DateTime.Today, LinkingRecords = [] }],
    PosDeports = [new PosDeport { Id = Guid.NewGuid(), Kind = "Order", Num = "101", Total = 115, TaxPer = 15, CustomDate = DateTime.Today, CreatedDate = DateTime.Now }]
});
Console.WriteLine($"PosDeporting: success {deported.Success}, kept {deported.Data}");

// The Tawseel calls get their own base address and credentials here; nothing from the HttpHelper
// setup above is passed to them.
TawseelEndPoints.SetConfigration("http://localhost:5000/tawseel/", "demo-company", "demo-password");
Console.WriteLine("Regions: " + string.Join(", ", TawseelEndPoints.GetRegionsList().Select(r => r.nameEn)));
// idNumber is "1" followed by Extensions.RandomString(9); this same object is sent again in the
// last CreateDriver call.
var driver = new Driver
{
    identityTypeId = "1", idNumber = "1" + Extensions.RandomString(9), dateOfBirth = 19900131, registrationDate = "2024-01-01",
    mobile = "0551234567", regionId = "1", cityId = "11", carTypeId = "1", carNumber = "ABC 123"
};
object created = TawseelEndPoints.CreateDriver(driver, out bool driverCreated);
// The result is typed object, so the as cast gives null when it is not a Driver, and the reference
// then prints empty.
Console.WriteLine($"Driver created: {driverCreated}, reference {(created as Driver)?.refrenceCode}");
object order = TawseelEndPoints.CreateOrder(new Order
{
    orderNumber = Extensions.RandomString(6), authorityId = "1", categoryId = "1", deliveryTime = "30", regionId = "1", cityId = "11",
    coordinates = "24.7136,46.6753", storetName = "Main Branch", storeLocation = "24.7000,46.6700"
}, out bool orderCreated);
Console.WriteLine($"Order created: {orderCreated}, reference {(order as Order)?.referenceCode}, status {(order as Order)?.status}");
// The interpolation prints the returned object's ToString, with the success flag from this second
// call.
Console.WriteLine($"Refused: {TawseelEndPoints.CreateDriver(driver, out bool again)} (success {again})");

Console.WriteLine("ZATCA QR: " + ZATCA.GetBase64QrCode("Demo Restaurant", "300000000000003", DateTime.UtcNow, 115m, 15m));
// Nothing prints when ValidPhoneNumber returns false.
if (PhoneValidator.ValidPhoneNumber("0551234567", out PhoneNumber phone))
    Console.WriteLine($"Phone: {phone.Country} {phone.International} {phone.National}");
Console.WriteLine($"Yes/No: {true.ToYesNoString("en")} {false.ToYesNoString("en")} / {true.ToYesNoString("ar")} {false.ToYesNoString("ar")}");
