/*
 * Loan cash movement: a debit or credit against a loan on a date, with a source ID.
 */
using System;

namespace Steward.Model
{
    public class LoanCash : BaseEntity
    {
        public int Loan_ID { get; set; }
        public double Debit { get; set; }
        public double Credit { get; set; }
        public DateTime Date { get; set; }
        public int Source_ID { get; set; }
    }
}
