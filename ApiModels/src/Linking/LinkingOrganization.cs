/*
 * Groups the data shapes for linking records across systems. Organizations and chart entries are
 * id/name lookups, and tax types are id/title lookups. PosDeporting bundles a list of journal
 * entries with a list of point-of-sale records into one batch. Each PosDeport refers to its tax
 * type only by Guid, and each journal entry can carry an optional owner reference plus its own
 * list of linking records.
 */
using System;
using System.Collections.Generic;

namespace Api.Models.Linking
{
    public class LinkingOrganization
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
    public class ChartOfAccount
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
    public class TaxType
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
    }
    public class PosDeporting
    {
        public List<JournalEntryLinking> JournalEntries { get; set; }
        public List<PosDeport> PosDeports { get; set; }
    }
    /// <summary>
    /// CustomDate and CreatedDate are separate fields, so a record can carry a chosen business date
    /// that differs from its creation time.
    /// </summary>
    public class PosDeport
    {
        public Guid Id { get; set; }
        public Guid TaxTypeId { get; set; }
        public string Kind { get; set; }
        public string Num { get; set; }
        public decimal Total { get; set; }
        public decimal TaxPer { get; set; }
        public string Note { get; set; }
        public DateTime CustomDate { get; set; }
        public DateTime CreatedDate { get; set; }
    }
    public class JournalEntryLinking
    {
        public string BelongType { get; set; }
        /// <summary>
        /// BelongId is nullable, so an entry may have no owner id. BelongType is a free string that
        /// nothing here validates against it.
        /// </summary>
        public Guid? BelongId { get; set; }
        public string Note { get; set; }
        public DateTime CustomDate { get; set; }
        public List<JournalEntryLinkingRecord> LinkingRecords { get; set; }
    }
}
