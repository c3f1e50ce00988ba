/*
 * Holds two MySQL query texts as static strings. Each takes one named parameter, @pID or
 * @pClientNumber, that the caller must bind when running it. Neither query is run here.
 */
namespace Steward.Repository
{
    public static class DB_Views
    {
        /// <summary>
        /// Monthly duties for one ID: the inner level sums rows of vMonthlyDuties_AC_v2 and folds
        /// every row with NewExpFlag false into one shared label. The middle level sums by Fund and
        /// Name WITH ROLLUP, adding a subtotal per fund with a null Name, shown as a total label,
        /// and a grand total with a null Fund, which the outer WHERE drops. Sorting on isnull(name)
        /// puts each fund's total after its items.
        /// </summary>
        public static string vMonthlyDuties = "SELECT" +
        "   if (Fund, 'Ремонти', 'Режийни') Fund," +
        "   if (isnull(Name), 'Общо', Name) Name," +
        "   Amount," +
        "   Period" +
        " FROM (" +
        "  select" +
        "    Fund, Name, Max(NewExpFlag)NewExpFlag, Sum(Amount)Amount, Max(Period) Period" +
        "   from" +
        "   (" +
        "     select" +
        "       ID, ClientNumber, Fund, if (NewExpFlag, Name, 'Предишни задължения') Name," +
        "       NewExpFlag, sum(Amount)Amount, Max(Period) Period" +
        "     from" +
        "       vMonthlyDuties_AC_v2" +
        "     where ID = @pID" +
        "    group by ID, ClientNumber, Fund, if (NewExpFlag, Name, 'Предишни задължения'), NewExpFlag, Name" +
        "   ) AC" +
        "   group by Fund, Name with ROLLUP" +
        " ) A where Fund is not null order by Fund, isnull(name), NewExpFlag, Name";

        /// <summary>
        /// Current balance per client number: Debit minus Credit summed per fund from apartment
        /// cash and active loan cash, e.g. a debit of 30 and a credit of 10 add 20. NFund0 and
        /// NFund1 count only sources 1 and 4 dated in the month before the active period, and the
        /// Period column is shown one month back. Rows from those sources dated on or after
        /// GetSysdate are left out, sd is that date as yyyymmdd, and a missing apartment cash
        /// source counts as 2.
        /// </summary>
        public static string vActualDuties = "select" +
        "   A.ClientNumber,"+
        "   concat(B.Address, IF(A.ApartNumber is null, concat(', ', A.Family), concat(', ап.', A.ApartNumber))) Address,"+
        "   A.Family,"+
        "   sum(if(Fund = 0, Amount, 0)) Fund0," +
        "   sum(if (Fund = 0 and A.Source_ID in (1, 4)" +
        "        and A.Date >= Period - interval 1 month" +
        "        and A.Date<Period, Amount, 0)) NFund0," +
        "   sum(if(Fund = 1, Amount, 0)) Fund1," +
        "   sum(if (Fund = 1 and A.Source_ID in (1, 4)" +
        "        and A.Date >= Period - interval 1 month" +
        "        and A.Date<Period, Amount, 0)) NFund1," +
        "   Period - interval 1 month Period,"+
        "   DATE_FORMAT(GetSysdate(), '%Y%m%d')sd from" +
        "   (select A.Building_ID, A.ClientNumber, Debit - Credit as Amount, A.Family, A.ApartNumber, AC.Fund, AC.Date," +
        "       ifnull(AC.Source_ID, 2) as Source_ID" +
        "     from ApartmentCash AC right" +
        "     join Apartment A ON A.ID = AC.Apartment_ID" +
        "     join Building B on B.ID = A.Building_ID" +
        "     where debit -credit<>"+
        " 0" +
        "        and B.Active" +
        "       and A.ClientNumber = @pClientNumber" +
        "     UNION ALL" +
        "     select L.Building_ID, L.ClientNumber, Debit - Credit, L.Name, null, L.Fund, LC.Date, LC.Source_ID" +
        "     from LoanCash LC right" +
        "     join Loan L on L.ID = LC.Loan_ID and L.Active = 1" +
        "     where L.ClientNumber = @pClientNumber" +
        "   )A" +
        "   join Building B on B.ID = A.Building_ID" +
        "   join Periods P on P.Building_ID = B.ID and P.Active = 1 where ClientNumber is not null and B.Active = 1" +
        "   and (A.Date<GetSysdate() or A.Source_ID not in (1, 4))"+
        "  group by A.ClientNumber, B.Address, A.ApartNumber, A.Family, Period ";
    }
}
