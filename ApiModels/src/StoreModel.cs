/*
 * Store record of an organization with bilingual titles and addresses, contact and social
 * accounts, delivery and service costs, order numbering, franchise and advertising percentages,
 * four optional external id strings and invoice options. Currency, language and organization are
 * required keys whose non-null navigations start as null.
 */
using System;

namespace Api.Models
{
    public class StoreModel
    {
        public Guid Id { get; set; }

        public string? TawseelCityId { get; set; }

        public string? TawseelRegoinId { get; set; }

        public string? TawseelAuthorityId { get; set; }

        public string? TawseelCategoryId { get; set; }

        public Guid OrganizationId { get; set; }

        public Guid CurrencyId { get; set; }

        public Guid LanguageId { get; set; }

        public string TitleAr { get; set; } = null!;

        public string TitleEn { get; set; } = null!;

        public string Title { get; set; } = null!;

        public string? Phone { get; set; }

        public string? AddressAr { get; set; }

        public string? AddressEn { get; set; }

        public string? Address { get; set; }

        public string Logo { get; set; } = null!;

        public decimal DeliveryCost { get; set; }

        /// <summary>
        /// ServicePer, FranchisePer and AdvertisePer are decimals with no range check here. This
        /// class does not fix whether they hold fractions or whole percents.
        /// </summary>
        public decimal ServicePer { get; set; }

        /// <summary>
        /// A stored int; this class does not increment it.
        /// </summary>
        public int LastOrderNum { get; set; }

        public decimal Rate { get; set; }

        public decimal MinOrderCost { get; set; }

        public decimal MonthlyExpense { get; set; }

        /// <summary>
        /// Coordinates are nullable strings, so any numeric parsing happens outside this class.
        /// </summary>
        public string? Lat { get; set; }

        public string? Lng { get; set; }

        public string? SmFacebook { get; set; }

        public string? SmTwitter { get; set; }

        public string? SmInstagram { get; set; }

        public string? SmSnapchat { get; set; }

        public string? SmWhatsapp { get; set; }

        public string? Email { get; set; }

        public string? FranchiseType { get; set; }

        public string? MasterBrand { get; set; }

        public string? FranchiseCode { get; set; }

        public decimal FranchisePer { get; set; }

        public decimal AdvertisePer { get; set; }

        public string? InvoiceNote { get; set; }

        public bool BerryPay { get; set; }

        public bool SendingInvoice { get; set; }

        public CurrencyModel Currency { get; set; } = null!;

        public LanguageModel Language { get; set; } = null!;

        public OrganizationModel Organization { get; set; } = null!;
    }
}
