/*
 * Organization staff member record. S1 fields hold personal and identity details, S2 fields hold
 * pay, bank and residence costs, S3 fields hold leave entitlements, and S4 fields hold attachment
 * lists. Allowances link through StafferAllowances.
 */
using Draveza.ClassLib;
using System;
using System.Collections.Generic;

namespace Api.Models
{
    public class StafferModel
    {
        public Guid Id { get; set; }

        public Guid OrganizationId { get; set; }

        public string? S1photo { get; set; }

        public string S1name { get; set; } = null!;
        public bool S1citizen { get; set; }
        /// <summary>
        /// Passport fields are nullable and independent of S1citizen; nothing here requires them
        /// for either flag value.
        /// </summary>
        public string? S1passportNumber { get; set; }
        public DateTime? S1passportExpiryDate { get; set; }
        public string S1nid { get; set; } = null!;
        public DateTime S1nidRenewalDate { get; set; }
        public string S1phone { get; set; } = null!;
        public string? S1email { get; set; }

        public string S1city { get; set; } = null!;
        public string S1neighborhood { get; set; } = null!;
        public string S1address { get; set; } = null!;
        public string S1job { get; set; } = null!;

        // Money1

        public decimal S2basicSalary { get; set; }
        public decimal S2incentive { get; set; }
        /// <summary>
        /// Both totals are stored values; this class does not add them up from salary, incentive or
        /// StafferAllowances.
        /// </summary>
        public decimal S2totalAllowance { get; set; }
        public decimal S2totalSalary { get; set; }

        public string S2bankName { get; set; } = null!;
        public string S2bankAccountNumber { get; set; } = null!;
        public string S2bankIban { get; set; } = null!;
        public string S2bankTransferMethod { get; set; } = null!;


        public decimal? S2residenceAmount { get; set; }
        public decimal? S2residenceRenewal { get; set; }
        public DateTime? S2residenceExpiryDate { get; set; }

        public decimal? S2medicalInsurance { get; set; }
        public decimal? S2socialInsurance { get; set; }

        public decimal? S2healthCertificate { get; set; }
        public DateTime? S2healthCertificateExpiryDate { get; set; }

        /// <summary>
        /// Also stored, not derived from the residence, insurance and certificate amounts above.
        /// </summary>
        public decimal? S2residenceTotalCost { get; set; }

        // Entitlements

        public bool S3annualLeavePaid { get; set; }

        public bool S3annualLeaveIncludeTicket { get; set; }

        /// <summary>
        /// Leave periods are plain ints, with no unit or range enforced here.
        /// </summary>
        public int S3annualLeavePeriod { get; set; }

        public bool S3casualVacationPaid { get; set; }

        public int S3casualVacationPeriod { get; set; }

        public bool S3sickVacationPaid { get; set; }

        public int S3sickVacationPeriod { get; set; }

        // Documents

        public List<AttachmentModel> S4contract { get; set; } = null!;

        /// <summary>
        /// The S4 lists start as null despite their non-null type, so each must be assigned before
        /// items are added.
        /// </summary>
        public List<AttachmentModel> S4healthCertificate { get; set; } = null!;

        public List<AttachmentModel> S4professionsCertificate { get; set; } = null!;

        public List<AttachmentModel> S4identity { get; set; } = null!;

        public DateTime CreatedDate { get; set; }

        public OrganizationModel Organization { get; set; } = null!;

        /// <summary>
        /// Nullable, unlike the S4 lists, so it may be left unset.
        /// </summary>
        public List<StafferAllowanceModel>? StafferAllowances { get; set; }
    }
}
