/*
 * Wraps a remote JSON-over-HTTP service for lookups, drivers and orders behind static synchronous
 * methods. SetConfigration must run first: it stores the base URL and credentials in static fields
 * that every request reads, and these fields are shared by the whole process. Each public method
 * builds an anonymous payload around the credential object and posts it through Post, which parses
 * the reply into ResponseModel. The method then either re-parses Data into a concrete model or
 * turns ErrorCodes into readable text through GetErrors. Calls block on .Result, so HTTP failures
 * arrive as exceptions rather than through the success flag.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace Api.Models.Tawseel;

public static class TawseelEndPoints
{
    /// <summary>
    /// Set only by SetConfigration and null until then. In that case `new Uri` in Post throws
    /// before any request is sent.
    /// </summary>
    private static string BaseUrl;
    private static string CompanyName;
    private static string Password;
    /// <summary>
    /// Replaces all three values together, and every later request from any caller uses the new
    /// ones.
    /// </summary>
    public static void SetConfigration(string url, string name, string password)
    {
        BaseUrl = url;
        CompanyName = name;
        Password = password;
    }
    /// <summary>
    /// Builds a fresh object that serializes as companyName and password. Lookup calls send it as
    /// the whole body, while the other calls nest it under the property named credntial.
    /// </summary>
    private static object GetCredential()
    {
        return new
        {
            companyName = CompanyName,
            password = Password
        };
    }
    private static async Task<T> Post<T>(string url, object contentValue)
    {
        // Each call creates its own HttpClient and disposes of it when the using block ends.
        using (HttpClient client = new HttpClient())
        {
            client.BaseAddress = new Uri(BaseUrl);
            // Newtonsoft keeps the anonymous-type property names exactly as written, so the casing
            // and spelling in the payloads are the JSON keys sent.
            StringContent content = new StringContent(JsonConvert.SerializeObject(contentValue), System.Text.Encoding.UTF8, "application/json");
            // call api
            HttpResponseMessage response = await client.PostAsync(url, content);
            // A non-2xx status throws HttpRequestException here. A failed HTTP call therefore
            // never sets the caller's success flag and surfaces as an exception instead.
            response.EnsureSuccessStatusCode();
            // The body is parsed as T. For ResponseModel, the object-typed Data ends up as a JSON
            // token that callers turn back into text.
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }
    }
    /// <summary>
    /// Maps one numeric error code to its name. Any code not listed, such as 1, 4 or 6, gives an
    /// empty string.
    /// </summary>
    private static string Errore(int Error)
    {
        if (Error == 2) return "NotFound";
        else if (Error == 3) return "NotAuthorized";
        else if (Error == 5) return "InvalidCredential";
        else if (Error == 7) return "IdentityTypeIdRequired";
        else if (Error == 8) return "IdNumberRequired";
        else if (Error == 9) return "DateOfBirthRequired";
        else if (Error == 10) return "RegistrationDateRequired";
        else if (Error == 11) return "MobileRequired";
        else if (Error == 12) return "RegionIdRequired";
        else if (Error == 13) return "CityIdRequired";
        else if (Error == 14) return "CarTypeRequired";
        else if (Error == 15) return "CarNumberRequired";
        else if (Error == 16) return "InvalidNationalityId";
        else if (Error == 17) return "InvalidIdentityTypeId";
        else if (Error == 18) return "InvalidRegionId";
        else if (Error == 19) return "InvalidCityId";
        else if (Error == 20) return "InvalidIdNumber";
        else if (Error == 21) return "InvalidDriverId";
        else if (Error == 22) return "CityDoesntBelongToRegion";
        else if (Error == 23) return "NumberRequired";
        else if (Error == 24) return "AuthorityIdRequired";
        else if (Error == 25) return "CategoryIdRequired";
        else if (Error == 26) return "DeliveryTimeRequired";
        else if (Error == 27) return "InvalidAuthorityId";
        else if (Error == 28) return "InvalidCategoryId";
        else if (Error == 29) return "InvalidOrderId";
        else if (Error == 36) return "EmptyEntries";
        else if (Error == 37) return "InvalidCancellationReasonId";
        else if (Error == 38) return "CoordinatesRequired";
        else if (Error == 39) return "PaymentMethodIdRequired";
        else if (Error == 40) return "PriceRequired";
        else if (Error == 42) return "InvalidPaymentMethodId";
        else if (Error == 44) return "MoiInvalidIdentity";
        else if (Error == 45) return "InvalidCarTypeId";
        else if (Error == 47) return "DriverAlreadyExist";
        else if (Error == 48) return "ValidateDuplicateError";
        else if (Error == 49) return "NationalityAndIdNumberAndIdentityTypeCannotBeChanged";
        else if (Error == 50) return "StoretNamedRequired";
        else if (Error == 51) return "StoreLocationRequired";
        else if (Error == 52) return "OrderCannotBeAccepted";
        else if (Error == 53) return "OrderCannotBeCanceled";
        else if (Error == 54) return "OrderDidnotAcceptedYet";
        else if (Error == 55) return "UpdateDriveryAddressCannotBeDone";
        else if (Error == 56) return "RefrenceCodeRequired";
        else if (Error == 57) return "DriverMustBeAssignedFirst";
        else if (Error == 58) return "OrderNumberAlreadyCreatedToday";
        else if (Error == 59) return "InvalidOrderNumber";
        else if (Error == 60) return "MobileNumberTakeOnly10Digits";
        else if (Error == 61) return "DateOfBirthDoesntMatchNICRecords";
        else if (Error == 62) return "IdentitySchemaValidationError";
        else if (Error == 65) return "DateOfBirthMustBe8Digits";
        else if (Error == 66) return "OrderDateRequired";
        else if (Error == 67) return "AcceptanceDateWrong";
        else if (Error == 68) return "ExcutionTimeWrong";
        else if (Error == 69) return "OrderCannotBeCreatedExcededTimeLimits";
        else if (Error == 70) return "OderCanNotBeExecutedMoreThanOnce";
        else if (Error == 71) return "OnlyAcceptedOrdersCanBeExecuted";
        else if (Error == 72) return "AssignedDriversCanBeDoneOnlyForAcceptedOrder";
        else if (Error == 73) return "ExecutionTimeCannotBeEarlierThanOrderDate";
        else if (Error == 74) return "DriverAlreadyAssignedToThisOrder";
        else if (Error == 75) return "ExecutionTimeMustBeGreaterThanAssigningTime";
        else if (Error == 76) return "DriverIsPendingApproval";
        else if (Error == 77) return "OrderCannotBeRejected";
        else if (Error == 79) return "AcceptanceDateTimeCannotBeEarlierThanOrderDate";
        else if (Error == 80) return "IdNUmberExpired";
        else if (Error == 81) return "InvalidBirthdateFormat";
        else if (Error == 82) return "Driveryoungerthan18";
        else if (Error == 83) return "Covid19Active";
        else if (Error == 84) return "DriverNotHealthy";
        else if (Error == 85) return "VehicleSequenceNumberRequired";
        else if (Error == 86) return "InvalidVehicleSequenceNumber";
        else if (Error == 87) return "VehicleLicenseIsExpired";
        else if (Error == 88) return "VehicleMVPIIsExpired";
        else if (Error == 89) return "DriverIsNotAuthorizedForVehicle";
        else if (Error == 90) return "DrivingLicenseIsExpired";
        else if (Error == 91) return "DriverIsAccompanying";
        else if (Error == 92) return "ProhibitedOccupation";
        else if (Error == 93) return "OrderHasBeenClosed";
        else if (Error == 94) return "NotVaccinatedAgainstCovid19";
        else if (Error == 95) return "DriverReachedMaximumOrdersPerDay";
        else if (Error == 96) return "DriverCannotDeliverInTwoRegions";
        else if (Error == 97) return "DriverHasActiveOrderAssignedInAnotherApp";
        else return "";
    }
    /// <summary>
    /// Joins code names one per line, so [5, 11] yields InvalidCredential and MobileRequired on two
    /// lines. A null list throws in the foreach.
    /// </summary>
    public static string GetErrors(List<int> codes)
    {
        string Result = "";
        foreach (var item in codes)
        {
            Result += Errore(item) + Environment.NewLine;
        }
        // Trimming strips CR/LF and spaces from both ends, which removes the trailing newline and
        // blank lines from unknown codes at the edges. An unknown code in the middle still leaves
        // an empty line.
        return Result.Trim().Trim(Environment.NewLine.ToCharArray());
    }
    /// <summary>
    /// Lookup calls send only the credential object as the body. They never check Status and parse
    /// Data directly, so a failed lookup gives whatever parsing Data yields instead of error text.
    /// </summary>
    public static List<Authoritie> GetAuthoritiesList()
    {
        string url = "Lookup/authorities-list";
        var input = GetCredential();
        // .Result blocks the calling thread until the POST finishes, and an exception from Post
        // arrives wrapped in an AggregateException.
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        // Data is turned back into JSON text by Convert.ToString and then parsed a second time
        // into the concrete list type.
        return JsonConvert.DeserializeObject<List<Authoritie>>(Convert.ToString(result.Data));
    }
    public static List<CancellationReason> GetCancellationReasonsList()
    {
        string url = "Lookup/cancellation-reasons-list";
        var input = GetCredential();
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<CancellationReason>>(Convert.ToString(result.Data));
    }
    /// <summary>
    /// This follows the same pattern as GetAuthoritiesList and differs only in the path and the
    /// element type.
    /// </summary>
    public static List<Region> GetRegionsList()
    {
        string url = "Lookup/regions-list";
        var input = GetCredential();
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<Region>>(Convert.ToString(result.Data));
    }
    public static List<Category> GetCategoriesList()
    {
        string url = "Lookup/categories-list";
        var input = GetCredential();
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<Category>>(Convert.ToString(result.Data));
    }
    public static List<IdentityType> GetIdentityTypesList()
    {
        string url = "Lookup/identity-types-list";
        var input = GetCredential();
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<IdentityType>>(Convert.ToString(result.Data));
    }
    public static List<PaymentMethod> GetPaymentMethodsList()
    {
        string url = "Lookup/payment-methods-list";
        var input = GetCredential();
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<PaymentMethod>>(Convert.ToString(result.Data));
    }
    public static List<CarType> GetCarTypesList()
    {
        string url = "Lookup/car-types-list";
        var input = GetCredential();
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<CarType>>(Convert.ToString(result.Data));
    }
    public static List<Country> GetCountriesList()
    {
        string url = "Lookup/countries-list";
        var input = GetCredential();
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<Country>>(Convert.ToString(result.Data));
    }
    /// <summary>
    /// Unlike the other lookups, the credential is nested under credntial next to regionId instead
    /// of forming the whole body.
    /// </summary>
    public static List<City> GetCitiesList(string regionId)
    {
        string url = "Lookup/cities-list";
        var input = new { credntial = GetCredential(), regionId = regionId };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        return JsonConvert.DeserializeObject<List<City>>(Convert.ToString(result.Data));
    }
    /// <summary>
    /// On success it returns the Driver parsed from Data, and otherwise it returns the joined error
    /// text. success mirrors Status, so the caller knows which of the two types the object holds.
    /// </summary>
    public static object CreateDriver(Driver driver, out bool success)
    {
        string url = "Driver/create";
        var input = new { credntial = GetCredential(), driver = driver};
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Driver>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// The body has the same shape as CreateDriver, only the path differs, and success again yields
    /// a Driver parsed from Data.
    /// </summary>
    public static object EditDriver(Driver driver, out bool success)
    {
        string url = "Driver/edit";
        var input = new { credntial = GetCredential(), driver = driver };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Driver>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// Looks a driver up by idNumber alone alongside the credential, returning a Driver or error
    /// text as in CreateDriver.
    /// </summary>
    public static object GetDriver(string idNumber, out bool success)
    {
        string url = "Driver/get";
        var input = new { credntial = GetCredential(), idNumber = idNumber };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Driver>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// Even deactivation returns the Driver parsed from Data on success, not a boxed true as the
    /// order actions do.
    /// </summary>
    public static object DeActiveDriver(string idNumber, out bool success)
    {
        string url = "Driver/deActivate";
        var input = new { credntial = GetCredential(), idNumber = idNumber };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Driver>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// This is the order counterpart of CreateDriver: the whole Order goes under order, and the
    /// reply's Data is parsed back into an Order on success.
    /// </summary>
    public static object CreateOrder(Order order, out bool success)
    {
        string url = "Order/create";
        var input = new { credntial = GetCredential(), order = order};
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Order>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// Sends the current UTC time with a "Z" suffix. On success it returns a boxed true, not an
    /// Order.
    /// </summary>
    public static object AcceptOrder(string referenceCode, out bool success)
    {
        string url = "Order/accept";
        // The format string yields, for example, "2024-01-31T14:05:09.123Z", in the Gregorian
        // calendar whatever the local culture.
        var input = new { credntial = GetCredential(), referenceCode = referenceCode, acceptanceDate = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return true;
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// Sends only the reference code with the credential. Success yields a boxed true and failure
    /// yields error text, as in AcceptOrder.
    /// </summary>
    public static object RejectOrder(string referenceCode, out bool success)
    {
        string url = "Order/reject";
        var input = new { credntial = GetCredential(), referenceCode = referenceCode };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return true;
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// Execution time is stamped in UTC at the moment of the call, in the same format as
    /// acceptanceDate. price is serialized as a JSON number.
    /// </summary>
    public static object ExecuteOrder(string referenceCode, string paymentMethodId, decimal price , out bool success)
    {
        string url = "Order/execute";
        // Unlike AcceptOrder, the fields sit inside a nested order object, and a successful
        // reply's Data is parsed back into an Order.
        var input = new { credntial = GetCredential(), order = new { referenceCode = referenceCode, executionTime = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture), paymentMethodId = paymentMethodId, price = price } };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Order>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// The address fields are nested under order, and coordinates is passed through as the string
    /// the caller supplies, without any formatting here.
    /// </summary>
    public static object EditOrderDeliveryAddress(string referenceCode, string regionId, string cityId, string coordinates, out bool success)
    {
        string url = "Order/edit-order-delivery-address";
        var input = new { credntial = GetCredential(), order = new { referenceCode = referenceCode, regionId = regionId, cityId = cityId, coordinates = coordinates } };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Order>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// The credential, reference code and driver idNumber are top-level siblings in the body.
    /// Success yields a boxed true, not the updated order.
    /// </summary>
    public static object AssignDriverToOrder(string referenceCode, string idNumber, out bool success)
    {
        string url = "Order/assign-driver-to-order";
        var input = new { credntial = GetCredential(), referenceCode = referenceCode, idNumber = idNumber };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return true;
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// cancelationReasonId sits at the top level next to referenceCode. Success yields a boxed true
    /// and failure yields the joined error text.
    /// </summary>
    public static object CancelOrder(string referenceCode, string cancelationReasonId, out bool success)
    {
        string url = "Order/cancel";
        var input = new { credntial = GetCredential(), referenceCode = referenceCode , cancelationReasonId= cancelationReasonId };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return true;
        }
        return GetErrors(result.ErrorCodes);
    }
    /// <summary>
    /// A read-only fetch by referenceCode that returns an Order parsed from Data on success, or
    /// error text otherwise.
    /// </summary>
    public static object GetOrder(string referenceCode, out bool success)
    {
        string url = "Order/get";
        var input = new { credntial = GetCredential(), referenceCode = referenceCode };
        ResponseModel result = Post<ResponseModel>(url, input).Result;
        success = result.Status;
        if (result.Status)
        {
            return JsonConvert.DeserializeObject<Order>(Convert.ToString(result.Data));
        }
        return GetErrors(result.ErrorCodes);
    }
}
