/*
 * Declares the JSON-facing models for the service calls. The property names are lowercase camel
 * case, so Newtonsoft writes and reads them as the wire names without attributes. Every lookup
 * type is an empty subclass of IdName that differs only by type, so each lookup list parses into
 * the same three string fields.
 */
namespace Api.Models.Tawseel
{
    public class IdName
    {
        public string id { get; set; }
        public string nameAr { get; set; }
        public string nameEn { get; set; }
    }
    public class Authoritie:IdName
    {

    }
    public class CancellationReason : IdName
    {

    }
    public class Region : IdName
    {

    }
    public class Category : IdName
    {

    }
    public class IdentityType : IdName
    {

    }
    public class PaymentMethod : IdName
    {

    }
    public class CarType: IdName
    {

    }
    public class Country: IdName
    {

    }
    public class City: IdName
    {

    }
    public class Driver
    {
        public string refrenceCode { get; set; }
        public string identityTypeId { get; set; }
        public string idNumber { get; set; }
        /// <summary>
        /// dateOfBirth and vehicleSequenceNumber are ints, so when unset they hold 0 and are
        /// serialized as 0 rather than left out.
        /// </summary>
        public int dateOfBirth { get; set; }
        public string registrationDate { get; set; }
        public string mobile { get; set; }
        public string regionId { get; set; }
        public string cityId { get; set; }
        public string carTypeId { get; set; }
        public string carNumber { get; set; }
        public int vehicleSequenceNumber { get; set; }
    }
    public class Order
    {
        public string referenceCode { get; set; }
        public string orderNumber { get; set; }
        /// <summary>
        /// The order's dates and times are plain strings. AcceptOrder and ExecuteOrder format their
        /// own UTC stamps instead of reading these fields.
        /// </summary>
        public string orderDate { get; set; }
        public string authorityId { get; set; }
        public string driverReferenceCode { get; set; }
        public string executionTime { get; set; }
        public string assignationTime { get; set; }
        public string categoryId { get; set; }
        public string deliveryTime { get; set; }
        public string regionId { get; set; }
        public string cityId { get; set; }
        public string coordinates { get; set; }
        public string storetName { get; set; }
        public string storeLocation { get; set; }
        public string status { get; set; }
    }
}
