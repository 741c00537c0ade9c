/*
 * Links a staffer to an allowance. Both navigations are typed non-null but are null until set.
 */
using System;

namespace Api.Models
{
    public class StafferAllowanceModel
    {
        public Guid Id { get; set; }

        public Guid StafferId { get; set; }

        public Guid AllowanceId { get; set; }

        public AllowanceModel Allowance { get; set; } = null!;

        public StafferModel Staffer { get; set; } = null!;
    }
}
