/*
 * Checks two duty views against a fixture with known charges, payments and a loan: vActualDuties
 * per client and fund, vMonthlyDuties per apartment line. Each test builds its own fixture in the
 * constructor, with last month struck so this month is the active period.
 */
using System;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using Steward.Model;
using Steward.Repository;
using Xunit;

namespace Steward.Tests
{
    public class DutiesTests
    {
        private readonly DBProc fDB = DBProc.Instance();
        private readonly DateTime fPeriod = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        private readonly Apartment fApartment;

        // a client's apartment and loan in a building whose active period began this month, with charges and payments
        public DutiesTests()
        {
            Building b = RepositoryTests.NewBuilding();
            fApartment = new Apartment { Building_ID = b.ID, ClientNumber = "K" + b.ID, Family = "Иванови", ApartNumber = "5" };
            fDB.IU_Apartments(new[] { fApartment });
            // The loan shares the apartment's client number, so it appears in that client's
            // duties; on fund 1, its 20 debit less the later 8 payment leaves 12.
            Loan loan = new Loan { ClientNumber = fApartment.ClientNumber, Name = "Гараж", Fund = 1, Active = true };
            fDB.IU_Building(b, new BuildingFeeCharacteristics[0], new[] { loan }, new BuildingDeliverer[0]);
            fDB.IU_LoanCash(new LoanCash { Loan_ID = loan.ID, Debit = 20, Date = fPeriod.AddMonths(-1).AddDays(2), Source_ID = (int)Source.Loan });
            // Striking last month makes this month's first day the active period, which every
            // monthly row reports.
            fDB.StrikeBalance(b.ID, fPeriod.AddMonths(-1));
            // Water and repair are dated last month; the 10 is three months old and stays as older
            // debt.
            Charge(0, "Вода", 30, fPeriod.AddMonths(-1).AddDays(4));
            Charge(0, "Ток", 10, fPeriod.AddMonths(-3));
            Charge(1, "Ремонт", 40, fPeriod.AddMonths(-1).AddDays(4));
            fDB.PayApartment(new Pay_Apartment { Apartment_ID = fApartment.ID, Amount0 = 5 });
            fDB.PayLoan(loan.ID, 8, DateTime.Now);
        }

        private void Charge(int fund, string name, double amount, DateTime date)
        {
            // Writes a debit row straight into ApartmentCash with source 1, bypassing the
            // repository; only the date's day part is kept.
            RepositoryTests.Scalar(string.Format("INSERT INTO ApartmentCash (Apartment_ID, Name, Fund, Debit, Credit, Date, Source_ID) VALUES ({0}, '{1}', {2}, {3}, 0, '{4:yyyy-MM-dd}', 1)",
                fApartment.ID, name, fund, amount, date));
        }

        private DataTable Run(string query, string parameter, object value)
        {
            DataTable dt = new DataTable();
            // Runs a view query with its single parameter on the local database and returns all
            // rows.
            using (MySqlConnection conn = DB.Instance().GetConnection("localhost"))
            {
                MySqlCommand cmd = new MySqlCommand(query, conn);
                cmd.Parameters.AddWithValue(parameter, value);
                new MySqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }

        [Fact]
        public void ActualDutiesGiveTheClientsDebtsPerFund()
        {
            DataTable dt = Run(DB_Views.vActualDuties, "@pClientNumber", fApartment.ClientNumber);
            // Rows are sorted because the view's order isn't asserted. Fund0 is 30 + 10 − 5 = 35
            // and the loan's Fund1 is 20 − 8 = 12; the NFund columns hold only last month's debits
            // (30, 40, 20), without the older 10 or either payment; the loan row shows its name in
            // Family.
            Assert.Equal(new[] { "Гараж:0:0:12:20", "Иванови:35:30:40:40" },
                dt.Rows.Cast<DataRow>().Select(r => string.Join(":", r["Family"], r["Fund0"], r["NFund0"], r["Fund1"], r["NFund1"])).OrderBy(s => s));
        }

        [Fact]
        public void MonthlyDutiesGiveTheApartmentsChargesAndTotals()
        {
            DataTable dt = Run(DB_Views.vMonthlyDuties, "@pID", fApartment.ID);
            // Fund 0 opens with 5, matching the older 10 less the 5 paid, then water 30 and a
            // total of 5 + 30 = 35; fund 1 has only the 40 repair. Row order is asserted as
            // returned.
            Assert.Equal(new[] { "Режийни:Предишни задължения:5", "Режийни:Вода:30", "Режийни:Общо:35", "Ремонти:Ремонт:40", "Ремонти:Общо:40" },
                dt.Rows.Cast<DataRow>().Select(r => string.Join(":", r["Fund"], r["Name"], r["Amount"])));
            Assert.All(dt.Rows.Cast<DataRow>(), r => Assert.Equal(fPeriod, r["Period"]));
        }
    }
}
