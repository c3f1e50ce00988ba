/*
 * A single shared facade over REST_DB for the application's entities: each method forwards to a
 * REST_DB call that fetches by ID, fetches all with a filter string, inserts or updates an entity
 * or list, runs a stored procedure, loads a report or records a payment. Several methods add
 * guards first: a building ID of 0 returns an empty list, and a zero amount or a null list returns
 * true without any call. Areas and fees are cached after their first load for the life of the
 * instance. The building list for combo boxes is filled only as a side effect of GetAllBuildings,
 * so GetListBuildings is empty until that has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MySql.Data.MySqlClient;
using System.Net.Http;
using Steward.Model;
using Steward.ToolKit;
using System.Data;
using System.Collections;
using System.Globalization;

namespace Steward.Repository
{
    public sealed class DBProc
    {
        public static DBProc Instance()
        {
            if (fDBConnect == null)
            {
                fDBConnect = new DBProc();
            }

            return fDBConnect;
        }
        private static DBProc fDBConnect;

        /// <summary>
        /// Filled on first request and never reloaded by this class, so later database changes to
        /// areas or fees are not seen.
        /// </summary>
        IList<Area> fListAreas;
        IList<Fee> fListFees;
        /// <summary>
        /// Rebuilt by GetAllBuildings and handed out by GetListBuildings as the same list object.
        /// </summary>
        IList<ComboData> fListBuildings = null;

        DBProc()
        {
        }
        /// <summary>
        /// Forwards each server message to the status line as "code:message".
        /// </summary>
        private void InfoMessage(object sender, MySqlInfoMessageEventArgs args)
        {
            foreach (MySqlError me in args.errors)
            {
                Messenger.SetStatus(me.Code.ToString() + ":" + me.Message);
            }
        }

        public Expense GetExpense(int expenseID)
        {
            Expense expense = REST_DB.Instance().GetItemByID<Expense>(expenseID);
            // Each loaded CustomDuties gets InitMD5 called before the expense is returned.
            foreach (CustomDuties cd in expense.CustomDuties)
            {
                cd.InitMD5();
            }
            return expense;
        }

        public LoanCash GetLoanCashByID(int loanCashID)
        {
            return REST_DB.Instance().GetItemByID<LoanCash>(loanCashID);
        }

        public Task GetTaskByID(int aID)
        {
            return REST_DB.Instance().GetItemByID<Task>(aID);
        }

        public int IU_Expense(Expense a)
        {
            // The expense's own CustomDuties list is overwritten with what GetChangedObjects
            // returns, so only those duties are sent with the save and the caller's object is
            // changed too.
            a.CustomDuties = REST_DB.Instance().GetChangedObjects(a.CustomDuties).Cast<CustomDuties>().ToList();
            return REST_DB.Instance().IUD_Entity(a);
        }

        public int IU_Task(Task a)
        {
            return REST_DB.Instance().IUD_Entity(a);
        }

        public int IUD_Deliverer(Deliverer a)
        {
            return REST_DB.Instance().IUD_Entity(a);
        }

        public int IU_LoanCash(LoanCash a)
        {
            return REST_DB.Instance().IUD_Entity(a);
        }

        public IList<Apartment> GetAllAppartments(int buildingID)
        {
            // The filter is a plain "name=value" string, e.g. building 12 becomes "building=12".
            return REST_DB.Instance().GetAll<Apartment>(
                "building=" + buildingID.ToString(), "");
        }
        public IList<User> GetAllUsers()
        {
            return REST_DB.Instance().GetAll<User>("", "");
        }

        public bool StrikeBalance(int buildingID, DateTime activePeriod)
        {
            Dictionary<string,object> dict = new Dictionary<string,object>();

            // Keys are the stored procedure's parameter names, with a leading underscore.
            dict.Add("_Building_ID", buildingID);
            dict.Add("_ActivePeriod", activePeriod);

            return REST_DB.Instance().RunProc(Proc.StrikeBalance, dict);
        }

        public bool RestorePeriod(int buildingID)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("_Building_ID", buildingID);

            return REST_DB.Instance().RunProc(Proc.RestorePeriod, dict);
        }
        
        public IList<Area> GetAllAreas()
        {
            // The first call loads from REST_DB; every later call returns the cached list.
            if (fListAreas == null)
                fListAreas = REST_DB.Instance().GetAll<Area>("", "");
            return fListAreas;
        }

        public IList<Deliverer> GetAllDeliverers()
        {
            return REST_DB.Instance().GetAll<Deliverer>("", "");
        }

        public IList<Fee> GetAllFees()
        {
            if (fListFees == null)
                fListFees = REST_DB.Instance().GetAll<Fee>("", "");
            return fListFees;
        }

        public IList<Loan> GetAllBuildingLoans(int buildingID)
        {
            // An ID of 0 gives a new empty list without any REST_DB call; the same rule holds in
            // the two methods below.
            if (buildingID == 0)
                return new List<Loan>();
            else
                return REST_DB.Instance().GetAll<Loan>(
                "building=" + buildingID.ToString(), "");
        }

        public IList<BuildingDeliverer> GetAllBuildingDeliverers(int buildingID)
        {
            if (buildingID == 0)
                return new List<BuildingDeliverer>();
            else
                return REST_DB.Instance().GetAll<BuildingDeliverer>(
                "building=" + buildingID.ToString(), "");
        }

        public IList<BuildingFeeCharacteristics> GetAllBuildingFeeCharacteristics(int buildingID)
        {
            if (buildingID == 0)
                return new List<BuildingFeeCharacteristics>();
            else
            {
                List<BuildingFeeCharacteristics> l = REST_DB.Instance().GetAll<BuildingFeeCharacteristics>(
                "building=" + buildingID.ToString(), "");
                // Each CustomDuties of each fee characteristic gets InitMD5 called before the list
                // is returned.
                foreach (BuildingFeeCharacteristics bfc in l)
                {
                    foreach (CustomDuties cd in bfc.CustomDuties)
                    {
                        cd.InitMD5();
                    }
                }
                return l;
            }
        }

        /// <summary>
        /// Loads the BuildingsVM report with no parameters, so User_ID does not affect the result.
        /// </summary>
        public DataTable GetAllBuildings(int User_ID)
        {
            DataSet ds = REST_DB.Instance().GetReport(Report.BuildingsVM, null);
            DataTable dtl = ds.Tables[0];
            
            if (fListBuildings == null)
                fListBuildings = new List<ComboData>();

            // Cleared and refilled on each call, so callers already holding the list from
            // GetListBuildings see the new contents.
            fListBuildings.Clear();
            foreach (DataRow dr in dtl.Rows)
                fListBuildings.Add(new ComboData(Convert.ToInt32(dr["ID"]), dr["Area"]?.ToString() + ", " + dr["Address"]?.ToString(), dr["Area"]?.ToString() + ", " + dr["Address"]?.ToString()));

            return dtl;
        }
        public IList<ComboData> GetListBuildings()
        {
            if (fListBuildings == null)
                fListBuildings = new List<ComboData>();

            // Returns the same list object each time; it stays empty until GetAllBuildings has
            // filled it.
            return fListBuildings;
        }

        public int IU_User(User a)
        {
            return REST_DB.Instance().IUD_Entity(a);
        }

        public bool I_ApInitCash(IEnumerable<ApInitCash> fApInitCash, DateTime date)
        {
            // The date is sent in the invariant sortable "s" format, yyyy-MM-ddTHH:mm:ss, as a
            // "date=" filter.
            return REST_DB.Instance().IUD_EntityList(fApInitCash, 
                "date=" + date.ToString("s", CultureInfo.InvariantCulture));
        }

        public bool IU_Building(Building b, IEnumerable<BuildingFeeCharacteristics> bfc, IEnumerable<Loan> l, IEnumerable<BuildingDeliverer> bd) 
        {
            return REST_DB.Instance().IU_Building(b, bfc, l, bd);
        }

        public bool IU_Apartments(IEnumerable<Apartment> al)
        {
            // A null list counts as success and sends nothing.
            if (al == null)
                return true;
            
            return REST_DB.Instance().IUD_EntityList(al, "");
        }

        public int InsertUpdateBuilding(Building b)
        {
            // An unchanged building is not sent, and 0 is returned in place of the REST_DB result.
            if (b.IsObjectChanged())
                return REST_DB.Instance().IUD_Entity(b);
            return 0;
        }

        public bool ID_UserBuilding(IEnumerable<UserBuilding> ubl)
        {
            if (ubl == null) return  true;

            return REST_DB.Instance().IUD_EntityList(ubl, "");
        }
        public bool PayExpense(int expenseID, double addAmount, DateTime date)
        {
            // An exact zero skips the procedure and reports success.
            if (addAmount == 0)
                return true;
            else
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();

                dict.Add("_ID", expenseID); dict.Add("_AddAmount", addAmount); dict.Add("_PaymentDate", date);

                return REST_DB.Instance().RunProc(Proc.PayExpense, dict);
            }
        }

        public bool PayLoan(int BFC_ID, double addAmount, DateTime date)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("_ID", BFC_ID); dict.Add("_AddAmount", addAmount); dict.Add("_PaymentDate", date);
            // Loan payments made here are always tagged with the manual payment source.
            dict.Add("_Source_ID", Source.ManualPayment);

            return REST_DB.Instance().RunProc(Proc.PayLoan, dict);
        }

        public bool PayApartment(Pay_Apartment pay)
        {
            // The check uses the sum, so Amount0 5 and Amount1 -5 give 0 and nothing is paid;
            // otherwise success means Pay returned an object with ID above 0, and a null result
            // gives false.
            if ((pay.Amount0 + pay.Amount1) == 0)
                return true;
            else
                return REST_DB.Instance().Pay(pay)?.ID > 0;
        }
    }
}
