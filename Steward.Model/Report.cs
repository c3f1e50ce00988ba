/*
 * Lists the report kinds as an enum numbered explicitly from 1 to 28, with most members carrying a
 * Bulgarian text in a Description attribute that code can read back through reflection. Several
 * texts hold composite-format placeholders from {0} to {2}, so whoever formats them must supply
 * that many arguments in that order.
 */
using System.ComponentModel;

namespace Steward.Model
{
    public enum Report
    {
        [Description("Списък обекти")]
        BuildingsVM = 1,
        [Description("Неплатени разходи след приключен период")]
        MounthDayStat = 2,
        [Description("Събрани плащания")]
        Payments = 3,
        [Description("Отчет на плащанията за месец")]
        MonthlyPayments = 4,
        [Description("Плащания за сграда и за период")]
        ApartmentCashPayments = 5,
        [Description("Наематели за сграда и за период")]
        ApartmentCashLoans = 6,
        [Description("Разходи за сграда и за период")]
        ApartmentCashExpenses = 7,
        /// <summary>
        /// Two placeholders here, so formatting needs exactly two arguments, {0} first and {1}
        /// second.
        /// </summary>
        [Description("Парични средсва за наемател {0}, сграда {1}")]
        LoanDetails = 8,
        [Description("Годишен отчет")]
        YearBudget = 9,
        [Description("Разходите през периода")]
        GetUniqueFee = 10,
        [Description("Текущи разходи")]
        CurrentDuties = 11,
        [Description("Списък задачи")]
        TaskView = 12,
        /// <summary>
        /// This and the other empty descriptions give no display text to show for the member.
        /// </summary>
        [Description("")]
        ApartmentCashGetPayedAmount = 13,
        [Description("")]
        ApartmentCashGetTotalAmount = 14,
        [Description("Разпределение на разход {0} от {1}, сграда {2}")]
        ApartmentCashExpenseDetails = 15,
        [Description("Ап. {0} - Касови операции")]
        ApartmentCashDetails = 16,
        [Description(" Плащания по разход {0} от {1}, сграда {2}")]
        ApartmentCashExpensePayments = 17,
        [Description("Длъжници на суми над 40лв.")]
        Debtors = 18,
        [Description("Промени по апартаменти в {0}")]
        ApartmentChanges = 19,
        [Description("")]
        GetActivePeriod = 20,
        [Description("")]
        GetCompanyInfo = 21,
        [Description("")]
        GetUserBuilding = 22,
        /// <summary>
        /// Members 23 to 27 have no Description attribute at all, so reading one must handle its
        /// absence.
        /// </summary>
        GetLoanCash = 23,
        GetExpenses = 24,
        GetBuildingCash = 25,
        GetDetailedIncome = 26,
        GetDetailedExpense = 27,
        [Description("Текущи задължения на клиент")]
        GetActualDuties = 28

    }
}
