/*
 * Expense row with paid amount, optional payment date and CustomDuties that REST_DB links through
 * Expense_ID.
 */
using System;
using System.Collections.Generic;

namespace Steward.Model
{
    public class Expense : BaseEntity
    {
        public List<CustomDuties> CustomDuties { get; set; }
        public double PaidAmount { get; set; }
        public DateTime? PaymentDate { get; set; }
    }
}
