/*
 * Organization printer settings: network address, margins, paper width, waiting interval and an
 * Esc flag.
 */
using System;

namespace Api.Models
{
    public class PrinterModel
    {
        public Guid Id { get; set; }

        public Guid OrganizationId { get; set; }

        public string Name { get; set; } = null!;

        public string Ip { get; set; } = null!;

        /// <summary>
        /// Port is text rather than a number, so any parsing happens outside this class.
        /// </summary>
        public string Port { get; set; } = null!;

        public int HardMarginX { get; set; }

        public int HardMarginY { get; set; }

        public int PaperWidth { get; set; }

        public int WaitingInterval { get; set; }

        public bool Esc { get; set; }

        public OrganizationModel? Organization { get; set; }
    }
}
