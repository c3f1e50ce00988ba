/*
 * Enumerates four source kinds numbered 1 to 4, each paired with a Description text.
 */
using System.ComponentModel;

namespace Steward.Model
{
    public enum Source
    {
        [Description("Разход")]
        Expense = 1,
        [Description("Наложен платеж")]
        ManualPayment = 2,
        [Description("EasyPay")]
        EasyPay = 3,
        [Description("Месечен наем")]
        Loan = 4
    }
}
