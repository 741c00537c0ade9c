// Stand-in for the delivery-tracking service that Api.Models.Tawseel.TawseelEndPoints calls:
// lookup lists from seed.json, drivers and orders in memory, and the service's error codes.
using System.Text.Json;
using Api.Models.Tawseel;

namespace PosServer.Tawseel;

public class TawseelService(ServerSettings settings, TawseelSeed seed)
{
    private readonly Dictionary<string, Driver> drivers = new();
    private readonly HashSet<string> inactive = new();
    private readonly Dictionary<string, Order> orders = new();
    private int lastReference = 1000;

    /// <summary>
    /// The envelope of every reply: status, errorCodes and data.
    /// </summary>
    private static object Ok(object data) => new { status = true, errorCodes = Array.Empty<int>(), data };

    private static object Fail(params int[] codes) => new { status = false, errorCodes = codes, data = (object)null };

    private static string Text(JsonElement element, string name)
        => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out JsonElement value) && value.ValueKind != JsonValueKind.Null
            ? value.ToString()
            : null;

    private static bool Blank(string value) => string.IsNullOrWhiteSpace(value);

    private static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

    /// <summary>
    /// Lookup calls send the credentials at the top level, the others under "credntial".
    /// </summary>
    private bool Authorized(JsonElement body)
    {
        JsonElement credential = body.ValueKind == JsonValueKind.Object && body.TryGetProperty("credntial", out JsonElement nested) ? nested : body;
        return Text(credential, "companyName") == settings.TawseelCompanyName && Text(credential, "password") == settings.TawseelPassword;
    }

    public object Handle(string action, JsonElement body)
    {
        if (!Authorized(body)) return Fail(5);
        return action.ToLowerInvariant() switch
        {
            "lookup/authorities-list" => Ok(seed.Authorities),
            "lookup/cancellation-reasons-list" => Ok(seed.CancellationReasons),
            "lookup/regions-list" => Ok(seed.Regions),
            "lookup/categories-list" => Ok(seed.Categories),
            "lookup/identity-types-list" => Ok(seed.IdentityTypes),
            "lookup/payment-methods-list" => Ok(seed.PaymentMethods),
            "lookup/car-types-list" => Ok(seed.CarTypes),
            "lookup/countries-list" => Ok(seed.Countries),
            "lookup/cities-list" => Cities(Text(body, "regionId")),
            "driver/create" => CreateDriver(body.GetProperty("driver").Deserialize<Driver>()),
            "driver/edit" => EditDriver(body.GetProperty("driver").Deserialize<Driver>()),
            "driver/get" => WithDriver(Text(body, "idNumber"), driver => Ok(driver)),
            "driver/deactivate" => WithDriver(Text(body, "idNumber"), driver => { inactive.Add(driver.idNumber); return Ok(driver); }),
            "order/create" => CreateOrder(body.GetProperty("order").Deserialize<Order>()),
            "order/accept" => WithOrder(Text(body, "referenceCode"), order => Move(order, "Created", "Accepted", 52)),
            "order/reject" => WithOrder(Text(body, "referenceCode"), order => Move(order, "Created", "Rejected", 77)),
            "order/assign-driver-to-order" => WithOrder(Text(body, "referenceCode"), order => AssignDriver(order, Text(body, "idNumber"))),
            "order/execute" => WithOrder(Text(body.GetProperty("order"), "referenceCode"), order => Execute(order, body.GetProperty("order"))),
            "order/edit-order-delivery-address" => WithOrder(Text(body.GetProperty("order"), "referenceCode"), order => EditAddress(order, body.GetProperty("order"))),
            "order/cancel" => WithOrder(Text(body, "referenceCode"), order => CancelOrder(order, Text(body, "cancelationReasonId"))),
            "order/get" => WithOrder(Text(body, "referenceCode"), order => Ok(order)),
            _ => null
        };
    }

    private object Cities(string regionId)
        => seed.Regions.Any(r => r.id == regionId) ? Ok(seed.Cities.Where(c => c.regionId == regionId).ToList()) : Fail(18);

    /// <summary>
    /// Every missing required field gives its code, 7 to 15; then unknown identity type, region,
    /// city or car type, and an idNumber already registered.
    /// </summary>
    private object CreateDriver(Driver driver)
    {
        var codes = new List<int>();
        string[] required = [driver.identityTypeId, driver.idNumber, driver.dateOfBirth == 0 ? null : "set", driver.registrationDate, driver.mobile, driver.regionId, driver.cityId, driver.carTypeId, driver.carNumber];
        for (int i = 0; i < required.Length; i++)
            if (Blank(required[i])) codes.Add(7 + i);
        if (codes.Count > 0) return Fail(codes.ToArray());
        if (seed.IdentityTypes.All(t => t.id != driver.identityTypeId)) codes.Add(17);
        if (seed.Regions.All(r => r.id != driver.regionId)) codes.Add(18);
        if (seed.Cities.All(c => c.id != driver.cityId)) codes.Add(19);
        if (seed.CarTypes.All(t => t.id != driver.carTypeId)) codes.Add(45);
        if (drivers.ContainsKey(driver.idNumber)) codes.Add(47);
        if (codes.Count > 0) return Fail(codes.ToArray());
        driver.refrenceCode = $"DR{++lastReference}";
        drivers[driver.idNumber] = driver;
        return Ok(driver);
    }

    private object WithDriver(string idNumber, Func<Driver, object> action)
        => idNumber != null && drivers.TryGetValue(idNumber, out Driver driver) ? action(driver) : Fail(2);

    private object EditDriver(Driver edited) => WithDriver(edited.idNumber, driver =>
    {
        edited.refrenceCode = driver.refrenceCode;
        drivers[driver.idNumber] = edited;
        return Ok(edited);
    });

    /// <summary>
    /// Number, authority, category, delivery time, region, city, coordinates and the store's name
    /// and location are required; a number may be created once a day.
    /// </summary>
    private object CreateOrder(Order order)
    {
        var codes = new List<int>();
        (string Value, int Code)[] required =
        [
            (order.orderNumber, 23), (order.authorityId, 24), (order.categoryId, 25), (order.deliveryTime, 26), (order.regionId, 12),
            (order.cityId, 13), (order.coordinates, 38), (order.storetName, 50), (order.storeLocation, 51)
        ];
        codes.AddRange(required.Where(r => Blank(r.Value)).Select(r => r.Code));
        if (codes.Count > 0) return Fail(codes.ToArray());
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (orders.Values.Any(o => o.orderNumber == order.orderNumber && o.orderDate.StartsWith(today))) return Fail(58);
        order.referenceCode = $"OR{++lastReference}";
        order.orderDate = Now();
        order.status = "Created";
        orders[order.referenceCode] = order;
        return Ok(order);
    }

    private object WithOrder(string referenceCode, Func<Order, object> action)
        => referenceCode != null && orders.TryGetValue(referenceCode, out Order order) ? action(order) : Fail(29);

    private static object Move(Order order, string from, string to, int code)
    {
        if (order.status != from) return Fail(code);
        order.status = to;
        return Ok(order);
    }

    private object AssignDriver(Order order, string idNumber)
    {
        if (order.status != "Accepted") return Fail(72);
        if (idNumber == null || !drivers.TryGetValue(idNumber, out Driver driver) || inactive.Contains(idNumber)) return Fail(21);
        order.driverReferenceCode = driver.refrenceCode;
        order.assignationTime = Now();
        return Ok(order);
    }

    private static object Execute(Order order, JsonElement request)
    {
        if (order.status == "Executed") return Fail(70);
        if (order.status != "Accepted") return Fail(71);
        if (Blank(order.driverReferenceCode)) return Fail(57);
        var codes = new List<int>();
        if (Blank(Text(request, "paymentMethodId"))) codes.Add(39);
        if (!decimal.TryParse(Text(request, "price"), System.Globalization.CultureInfo.InvariantCulture, out decimal price) || price <= 0) codes.Add(40);
        if (codes.Count > 0) return Fail(codes.ToArray());
        order.status = "Executed";
        order.executionTime = Text(request, "executionTime") ?? Now();
        return Ok(order);
    }

    private static object EditAddress(Order order, JsonElement request)
    {
        if (order.status == "Executed") return Fail(55);
        order.regionId = Text(request, "regionId") ?? order.regionId;
        order.cityId = Text(request, "cityId") ?? order.cityId;
        order.coordinates = Text(request, "coordinates") ?? order.coordinates;
        return Ok(order);
    }

    private object CancelOrder(Order order, string reasonId)
    {
        if (order.status == "Executed") return Fail(53);
        if (seed.CancellationReasons.All(r => r.id != reasonId)) return Fail(37);
        order.status = "Canceled";
        return Ok(null);
    }
}
