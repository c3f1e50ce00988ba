/*
 * Row of the ApInitCash table: an apartment's ID and a date.
 */
using System;

namespace Steward.Model
{
    public class ApInitCash : BaseEntity
    {
        public int Apartment_ID { get; set; }
        public DateTime Date { get; set; }
    }
}
