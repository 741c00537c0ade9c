/*
 * Organization record for the API: Arabic, English and plain names, tax and point settings,
 * contact details, a nullable ReceiptTemplate string and an optional subscription. No property
 * checks its value.
 */
using Draveza.ClassLib;
using System;

namespace Api.Models
{
    public class OrganizationModel
    {
        public Guid Id { get; set; }

        public Guid? SubscriptionId { get; set; }

        /// <summary>
        /// The null! initializer only silences nullable warnings, so a new instance still holds
        /// null here until a value is assigned.
        /// </summary>
        public string NameAr { get; set; } = null!;

        public string NameEn { get; set; } = null!;

        public string Name { get; set; } = null!;

        public string? TaxNumber { get; set; }

        public string? CommercialNum { get; set; }

        public string Logo { get; set; } = null!;

        public decimal Tax { get; set; }

        public bool PriceIncludeTax { get; set; }

        public bool PointActive { get; set; }

        public decimal PointEquivalent { get; set; }


        public string? Phone { get; set; }

        public string Email { get; set; } = null!;


        public bool ShowImage { get; set; }

        public DateTime CreatedDate { get; set; }


        public bool LinkingToZatca { get; set; }
        public string? ReceiptTemplate { get; set; }

        public SubscriptionModel? Subscription { get; set; }

    }
}
