/*
 * Integration tests against the local MySQL database for DBProc and REST_DB: each saves rows
 * through the repository, then reads them back by ID, by building or with raw SQL through Scalar.
 * NewBuilding gives a test a new building to hang its rows on. Further checks cover expense
 * payments, period striking, apartment and loan payments, cached reference lists and how a
 * connection is chosen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using MySql.Data.MySqlClient;
using Steward.Model;
using Steward.Repository;
using Xunit;

namespace Steward.Tests
{
    public class RepositoryTests
    {
        private readonly DBProc fDB = DBProc.Instance();

        /// <summary>
        /// Returns the first column of the first row, DBNull when an aggregate such as group_concat
        /// matches no rows.
        /// </summary>
        internal static object Scalar(string sql)
        {
            using (MySqlConnection conn = DB.Instance().GetConnection("localhost"))
            {
                return new MySqlCommand(sql, conn).ExecuteScalar();
            }
        }

        internal static Building NewBuilding(int areaID = 0)
        {
            Building b = new Building { Area_ID = areaID, Address = "ул. Липа 3", Active = true };
            // Callers rely on this call setting b.ID.
            DBProc.Instance().InsertUpdateBuilding(b);
            return b;
        }

        [Fact]
        public void ExpenseComesWithItsDutiesSavesOnlyChangedOnesAndIsPaid()
        {
            Expense e = new Expense { CustomDuties = new List<CustomDuties> { new CustomDuties { BuildingFeeCharacteristics_ID = 7 }, new CustomDuties { BuildingFeeCharacteristics_ID = 8 } } };
            int id = fDB.IU_Expense(e);
            // Two separate reads of the same expense let each copy change a different duty.
            Expense first = fDB.GetExpense(id), second = fDB.GetExpense(id);
            Assert.Equal(new int?[] { 7, 8 }, first.CustomDuties.Select(c => c.BuildingFeeCharacteristics_ID));
            second.CustomDuties[1].BuildingFeeCharacteristics_ID = 10;
            fDB.IU_Expense(second);
            first.CustomDuties[0].BuildingFeeCharacteristics_ID = 9;
            // Saving the first copy must not put the second duty back to 8, so only duties whose
            // hash changed are written; the end state is 9 and 10.
            fDB.IU_Expense(first);
            Assert.Equal(new int?[] { 9, 10 }, fDB.GetExpense(id).CustomDuties.Select(c => c.BuildingFeeCharacteristics_ID));

            // Payments add up, 10 + 2.5 + 0 = 12.5, and the zero payment leaves the payment date
            // at the second payment's date.
            Assert.True(fDB.PayExpense(id, 10, new DateTime(2026, 11, 5)));
            Assert.True(fDB.PayExpense(id, 2.5, new DateTime(2026, 11, 6)));
            Assert.True(fDB.PayExpense(id, 0, new DateTime(2026, 11, 7)));
            Expense paid = fDB.GetExpense(id);
            Assert.Equal(12.5, paid.PaidAmount);
            Assert.Equal(new DateTime(2026, 11, 6), paid.PaymentDate);
        }

        [Fact]
        public void BuildingIsSavedWithItsFeesLoansAndDeliverers()
        {
            Building b = new Building { Address = "ул. Роза 1", Active = true };
            BuildingFeeCharacteristics fee = new BuildingFeeCharacteristics { Fee_ID = 3, CustomDuties = new List<CustomDuties> { new CustomDuties { Expense_ID = 5 } } };
            // One call saves the building and, with its new ID, the fee, its custom duty, the loan
            // and the deliverer.
            Assert.True(fDB.IU_Building(b, new[] { fee }, new[] { new Loan { Name = "Гараж", Active = true } }, new[] { new BuildingDeliverer { Deliverer_ID = 4 } }));

            BuildingFeeCharacteristics read = Assert.Single(fDB.GetAllBuildingFeeCharacteristics(b.ID));
            Assert.Equal(3, read.Fee_ID);
            Assert.Equal(5, Assert.Single(read.CustomDuties).Expense_ID);
            // A freshly read child counts as unchanged, so its hash snapshot is taken on load.
            Assert.False(read.CustomDuties[0].IsObjectChanged());
            Assert.Equal("Гараж", Assert.Single(fDB.GetAllBuildingLoans(b.ID)).Name);
            Assert.Equal(4, Assert.Single(fDB.GetAllBuildingDeliverers(b.ID)).Deliverer_ID);
            // Building 0 matches none of the saved rows.
            Assert.Empty(fDB.GetAllBuildingFeeCharacteristics(0));
            Assert.Empty(fDB.GetAllBuildingLoans(0));
            Assert.Empty(fDB.GetAllBuildingDeliverers(0));

            // Unchanged since the snapshot, the save returns 0; after the address changes it
            // returns the ID and the row is updated.
            b.InitMD5();
            Assert.Equal(0, fDB.InsertUpdateBuilding(b));
            b.Address = "ул. Роза 2";
            Assert.Equal(b.ID, fDB.InsertUpdateBuilding(b));
            Assert.Equal("ул. Роза 2", REST_DB.Instance().GetItemByID<Building>(b.ID).Address);
        }

        [Fact]
        public void BuildingsListShowsAreaAndAddress()
        {
            Area area = new Area { Name = "Център" };
            REST_DB.Instance().IUD_Entity(area);
            Building b = NewBuilding(area.ID);

            // The Area column carries the area's name, and the list entry's Name joins area and
            // address with ", ".
            DataRow row = fDB.GetAllBuildings(0).Select("ID = " + b.ID).Single();
            Assert.Equal("Център", row["Area"]);
            Assert.Equal("Център, " + b.Address, fDB.GetListBuildings().Single(c => c.ID == b.ID).Name);
            // A second building in the same area makes the report's ID filter matter: only one row
            // may remain.
            NewBuilding(area.ID);
            DataTable report = REST_DB.Instance().GetReport(Report.BuildingsVM, new Dictionary<string, object> { { "ID", b.ID } }).Tables[0];
            Assert.Equal(b.ID, Convert.ToInt32(report.Rows.Cast<DataRow>().Single()["ID"]));
        }

        [Fact]
        public void ApartmentsOfABuildingAreSaved()
        {
            int buildingID = NewBuilding().ID;
            // A null list is accepted and returns true.
            Assert.True(fDB.IU_Apartments(null));
            Assert.True(fDB.IU_Apartments(new[] { new Apartment { Building_ID = buildingID, Family = "Иванови" }, new Apartment { Building_ID = buildingID, Family = "Петрови" } }));
            // The families come back in the order they were saved.
            Assert.Equal(new[] { "Иванови", "Петрови" }, fDB.GetAllAppartments(buildingID).Select(a => a.Family));
        }

        [Fact]
        public void ReferenceListsAreSavedAndAreasAndFeesAreKept()
        {
            Deliverer d = new Deliverer();
            int id = fDB.IUD_Deliverer(d);
            Assert.Contains(fDB.GetAllDeliverers(), x => x.ID == id);
            // Setting Deleted and saving again removes the row.
            d.Deleted = true;
            fDB.IUD_Deliverer(d);
            Assert.DoesNotContain(fDB.GetAllDeliverers(), x => x.ID == id);

            int userID = fDB.IU_User(new User());
            Assert.Contains(fDB.GetAllUsers(), x => x.ID == userID);

            // Areas and fees come back as the same list object on repeated calls.
            Assert.Same(fDB.GetAllAreas(), fDB.GetAllAreas());
            Assert.Same(fDB.GetAllFees(), fDB.GetAllFees());
        }

        [Fact]
        public void UserBuildingLinksAreAddedAndRemoved()
        {
            int buildingID = NewBuilding().ID;
            UserBuilding link = new UserBuilding { User_ID = 1, Building_ID = buildingID };
            Assert.True(fDB.ID_UserBuilding(null));
            Assert.True(fDB.ID_UserBuilding(new[] { link }));
            // "building=" resolves to the Building_ID column through REST_DB's name fallback.
            Assert.Single(REST_DB.Instance().GetAll<UserBuilding>("building=" + buildingID, ""));
            link.Deleted = true;
            Assert.True(fDB.ID_UserBuilding(new[] { link }));
            Assert.Empty(REST_DB.Instance().GetAll<UserBuilding>("building=" + buildingID, ""));
        }

        [Fact]
        public void ApartmentInitialCashIsSavedWithTheDate()
        {
            ApInitCash cash = new ApInitCash { Apartment_ID = 1 };
            // The date passed with the list is what gets stored on each row.
            Assert.True(fDB.I_ApInitCash(new[] { cash }, new DateTime(2026, 10, 1)));
            Assert.Equal(new DateTime(2026, 10, 1), REST_DB.Instance().GetItemByID<ApInitCash>(cash.ID).Date);
        }

        [Fact]
        public void StrikeBalanceOpensTheNextPeriodAndRestorePeriodDropsIt()
        {
            int buildingID = NewBuilding().ID;
            // Lists the building's active periods, so a single value also shows only one is
            // active.
            string active = "SELECT group_concat(Period) FROM Periods WHERE Active AND Building_ID = " + buildingID;
            fDB.StrikeBalance(buildingID, new DateTime(2026, 10, 1));
            // Striking a period makes the next month's first day active; RestorePeriod steps back
            // one period.
            Assert.True(fDB.StrikeBalance(buildingID, new DateTime(2026, 11, 1)));
            Assert.Equal("2026-12-01", Scalar(active));
            Assert.True(fDB.RestorePeriod(buildingID));
            Assert.Equal("2026-11-01", Scalar(active));
        }

        [Fact]
        public void LoanCashIsSavedAndALoanIsPaid()
        {
            Loan loan = new Loan { Name = "Гараж", Active = true };
            REST_DB.Instance().IUD_Entity(loan);
            int id = fDB.IU_LoanCash(new LoanCash { Loan_ID = loan.ID, Debit = 50, Date = new DateTime(2026, 11, 1), Source_ID = (int)Source.Loan });
            Assert.Equal(50, fDB.GetLoanCashByID(id).Debit);

            Assert.True(fDB.PayLoan(loan.ID, 20, new DateTime(2026, 11, 20)));
            // The payment is written as a credit row with source 2.
            Assert.Equal(20.0, Scalar("SELECT Credit FROM LoanCash WHERE Source_ID = 2 AND Loan_ID = " + loan.ID));
        }

        [Fact]
        public void ApartmentPaymentWritesACreditPerFund()
        {
            Apartment a = new Apartment { Family = "Иванови" };
            REST_DB.Instance().IUD_Entity(a);
            string written = "SELECT group_concat(Fund, ':', Credit, ':', Source_ID ORDER BY Fund) FROM ApartmentCash WHERE Apartment_ID = " + a.ID;
            // With both amounts zero no row is written, so group_concat yields NULL.
            Assert.True(fDB.PayApartment(new Pay_Apartment { Apartment_ID = a.ID }));
            Assert.Equal(DBNull.Value, Scalar(written));
            Assert.True(fDB.PayApartment(new Pay_Apartment { Apartment_ID = a.ID, Amount0 = 30, Amount1 = 15 }));
            // 30 and 15 become one credit row per fund, both with source 2.
            Assert.Equal("0:30:2,1:15:2", Scalar(written));
        }

        [Fact]
        public void ConnectionIsChosenByHostOrMerchant()
        {
            // A request is resolved by its host; localhost maps to db_steward.
            using (MySqlConnection conn = DB.Instance().GetConnection(new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/tasks")))
            {
                Assert.Equal("db_steward", conn.Database);
            }
            // The string "1" resolves to the same database.
            using (MySqlConnection conn = DB.Instance().GetConnection("1"))
            {
                Assert.Equal("db_steward", conn.Database);
            }
            // A host with no configured database throws ApplicationException whose message ends
            // with a fixed text.
            ApplicationException e = Assert.Throws<ApplicationException>(() => DB.Instance().GetConnection("steward.example"));
            Assert.EndsWith("Няма конфигурирана база данни.", e.Message);
        }
    }
}
