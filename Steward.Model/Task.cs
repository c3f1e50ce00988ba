/*
 * Task row: name, start and end dates, notes, optional resolver with resolve info, and
 * Repeatability and Public held as sbyte.
 */
using System;

namespace Steward.Model
{
    public class Task : BaseEntity
    {
        public string Name { get; set; }
        public sbyte Repeatability { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Notes { get; set; }
        public int? Resolver_ID { get; set; }
        public string ResolveInfo { get; set; }
        public sbyte Public { get; set; }
    }
}
