/*
 * Maps model classes onto MySQL by reflection, and every List property becomes a child table: Load
 * reads the children after each parent row with the filter "<parent type>=<ID>", and IUD_Entity
 * writes them after the parent with that same text as their foreign key. Because the parent is
 * always saved first, a newly inserted parent's ID reaches its children. RunProc, GetReport and
 * Pay go straight to stored procedures, report views and the ApartmentCash table. One shared
 * instance comes from Instance().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MySql.Data.MySqlClient;
using Steward.Model;

namespace Steward.Repository
{
    // The data layer under DBProc: a table per entity class, named as the class, with a column per simple property.
    public sealed class REST_DB
    {
        /// <summary>
        /// Creates the shared instance on the first call and returns that same one afterwards.
        /// </summary>
        public static REST_DB Instance()
        {
            if (fRestDB == null)
            {
                fRestDB = new REST_DB();
            }

            return fRestDB;
        }
        private static REST_DB fRestDB;

        private MySqlConnection Connect()
        {
            // Each call asks DB for a connection to the database chosen by the Host app setting;
            // every caller here disposes it with using.
            return DB.Instance().GetConnection(ConfigurationManager.AppSettings["Host"]);
        }

        private static IEnumerable<PropertyInfo> Columns(Type t)
        {
            // ID counts as a column but Deleted never does: it only makes IUD_Entity pick DELETE
            // and is never read from or written to a table.
            return t.GetProperties().Where(p => p.Name != "Deleted"
                && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)));
        }

        private static IEnumerable<PropertyInfo> Lists(Type t)
        {
            // Only List<T> properties count as child collections; other generic types are ignored.
            return t.GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>));
        }

        // "building" stands for Building_ID when the type has no property of that name
        private static PropertyInfo Property(Type t, string name)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            // Example: "Expense" on CustomDuties finds no Expense property and falls back to
            // Expense_ID; matching ignores case.
            return t.GetProperty(name, flags) ?? t.GetProperty(name + "_ID", flags);
        }

        // "name=value" sets that property of the object
        private static void SetValue(object o, string nameValue)
        {
            // The part before the first '=' names the property and the next part is the value,
            // still a string here and converted by the overload below.
            string[] nv = nameValue.Split('=');
            SetValue(o, Property(o.GetType(), nv[0]), nv[1]);
        }

        private static void SetValue(object o, PropertyInfo p, object value)
        {
            // A nullable property converts to its underlying type, so a value bound for an int?
            // becomes an int; DBNull becomes null.
            Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            p.SetValue(o, value is DBNull ? null : Convert.ChangeType(value, t, CultureInfo.InvariantCulture));
        }

        private IList Load(Type t, string filter)
        {
            // A List of the runtime type is built so GetAll can cast the result straight to
            // List<T>.
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
            using (MySqlConnection conn = Connect())
            {
                MySqlCommand cmd = new MySqlCommand("SELECT * FROM " + t.Name, conn);
                // An empty filter returns every row; otherwise "building=5" becomes WHERE
                // Building_ID = @value with 5 bound as the parameter.
                if (filter != "")
                {
                    string[] nv = filter.Split('=');
                    cmd.CommandText += " WHERE " + Property(t, nv[0]).Name + " = @value";
                    cmd.Parameters.AddWithValue("@value", nv[1]);
                }
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        object o = Activator.CreateInstance(t);
                        // Every column property needs a result column of the same name, or the
                        // reader lookup fails.
                        foreach (PropertyInfo p in Columns(t))
                            SetValue(o, p, dr[p.Name]);
                        list.Add(o);
                    }
                }
            }
            // Children load only after the reader and connection are released, one recursive Load
            // per row and List property: a BuildingFeeCharacteristics with ID 7 gets the
            // CustomDuties whose BuildingFeeCharacteristics_ID is 7.
            foreach (BaseEntity o in list)
                foreach (PropertyInfo p in Lists(t))
                    p.SetValue(o, Load(p.PropertyType.GetGenericArguments()[0], t.Name + "=" + o.ID));
            return list;
        }

        public T GetItemByID<T>(int id) where T : BaseEntity
        {
            // Yields null when no row has that ID.
            return GetAll<T>("ID=" + id, "").FirstOrDefault();
        }

        public List<T> GetAll<T>(string filter, string order) where T : BaseEntity
        {
            return (List<T>)Load(typeof(T), filter);
        }

        public IEnumerable<BaseEntity> GetChangedObjects(IEnumerable<BaseEntity> list)
        {
            // Lazily keeps objects whose hash differs from their InitMD5 snapshot or that never
            // took one.
            return list.Where(o => o.IsObjectChanged());
        }

        public int IUD_Entity(BaseEntity entity)
        {
            Type t = entity.GetType();
            List<PropertyInfo> columns = Columns(t).ToList();
            // ID is left out of the INSERT columns so the database assigns it.
            List<string> names = columns.Select(p => p.Name).Where(n => n != "ID").ToList();
            string sql;
            // ID 0 means a new row and is inserted; otherwise Deleted picks DELETE over UPDATE,
            // and the UPDATE opens with a no-op SET ID = @ID so every real column can follow with
            // a leading comma.
            if (entity.ID == 0)
                sql = "INSERT INTO " + t.Name + " (" + string.Join(", ", names)
                    + ") VALUES (" + string.Join(", ", names.Select(n => "@" + n)) + ")";
            else if (entity.Deleted)
                sql = "DELETE FROM " + t.Name + " WHERE ID = @ID";
            else
                sql = "UPDATE " + t.Name + " SET ID = @ID" + string.Concat(names.Select(n => ", " + n + " = @" + n)) + " WHERE ID = @ID";
            using (MySqlConnection conn = Connect())
            {
                MySqlCommand cmd = new MySqlCommand(sql, conn);
                // Every column is bound, ID included, which UPDATE and DELETE need for their
                // WHERE.
                foreach (PropertyInfo p in columns)
                    cmd.Parameters.AddWithValue("@" + p.Name, p.GetValue(entity));
                cmd.ExecuteNonQuery();
                // ID is still 0 here only after an insert, which then takes the generated key.
                if (entity.ID == 0)
                    entity.ID = (int)cmd.LastInsertedId;
            }
            // Children are saved after the parent, each first given the parent's ID through
            // "<type>=<ID>"; a null list counts as empty.
            foreach (PropertyInfo p in Lists(t))
                IUD_EntityList((IEnumerable<BaseEntity>)p.GetValue(entity) ?? Enumerable.Empty<BaseEntity>(), t.Name + "=" + entity.ID);
            // The new ID after an insert, the unchanged ID otherwise.
            return entity.ID;
        }

        public bool IUD_EntityList(IEnumerable<BaseEntity> list, string values)
        {
            foreach (BaseEntity entity in list)
            {
                // An empty values string saves entities as they are; otherwise "Building=12" sets
                // Building_ID = 12 on each before its save.
                if (values != "")
                    SetValue(entity, values);
                IUD_Entity(entity);
            }
            // Failures surface as exceptions, so the result is always true.
            return true;
        }

        public bool IU_Building(Building building, IEnumerable<BuildingFeeCharacteristics> fees, IEnumerable<Loan> loans, IEnumerable<BuildingDeliverer> deliverers)
        {
            // The building is saved first because its ID is part of the values string; fees, loans
            // and deliverers all receive Building_ID, and each fee then saves its CustomDuties
            // under the fee's own ID.
            return IUD_EntityList(fees.Concat<BaseEntity>(loans).Concat(deliverers), "Building=" + IUD_Entity(building));
        }

        public bool RunProc(Proc proc, Dictionary<string, object> parameters)
        {
            using (MySqlConnection conn = Connect())
            {
                // The procedure name is the enum member's name, so Proc.PayLoan calls PayLoan;
                // parameter keys pass through as given.
                MySqlCommand cmd = new MySqlCommand(proc.ToString(), conn);
                cmd.CommandType = CommandType.StoredProcedure;
                foreach (KeyValuePair<string, object> p in parameters)
                    cmd.Parameters.AddWithValue(p.Key, p.Value);
                cmd.ExecuteNonQuery();
            }
            return true;
        }

        public DataSet GetReport(Report report, Dictionary<string, object> parameters)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection conn = Connect())
            {
                // each parameter keeps the report's rows whose column of that name holds its value
                MySqlDataAdapter da = new MySqlDataAdapter("SELECT * FROM " + report + " WHERE TRUE", conn);
                // A null dictionary leaves just WHERE TRUE and keeps every row; the TRUE lets each
                // filter start with AND, so {ID: 5} reads WHERE TRUE AND ID = @ID.
                foreach (KeyValuePair<string, object> p in parameters ?? new Dictionary<string, object>())
                {
                    da.SelectCommand.CommandText += " AND " + p.Key + " = @" + p.Key;
                    da.SelectCommand.Parameters.AddWithValue("@" + p.Key, p.Value);
                }
                da.Fill(ds);
            }
            return ds;
        }

        public Pay_Apartment Pay(Pay_Apartment pay)
        {
            // The index is the fund number: Amount0 goes to fund 0, Amount1 to fund 1.
            double[] amounts = { pay.Amount0, pay.Amount1 };
            using (MySqlConnection conn = Connect())
            {
                for (int fund = 0; fund < amounts.Length; fund++)
                {
                    // A zero amount writes no row, so a payment of 0 and 0 writes nothing and
                    // leaves pay.ID as it was.
                    if (amounts[fund] == 0)
                        continue;
                    // Each row is a credit with zero debit, dated by the server's now(), with a
                    // fixed name and the ManualPayment source.
                    MySqlCommand cmd = new MySqlCommand("INSERT INTO ApartmentCash (Apartment_ID, Name, Fund, Debit, Credit, Date, Source_ID)"
                        + " VALUES (@Apartment_ID, 'Плащане', @Fund, 0, @Credit, now(), " + (int)Source.ManualPayment + ")", conn);
                    cmd.Parameters.AddWithValue("@Apartment_ID", pay.Apartment_ID);
                    cmd.Parameters.AddWithValue("@Fund", fund);
                    cmd.Parameters.AddWithValue("@Credit", amounts[fund]);
                    cmd.ExecuteNonQuery();
                    // pay.ID ends as the last row written: fund 1's row when both amounts are
                    // non-zero.
                    pay.ID = (int)cmd.LastInsertedId;
                }
            }
            return pay;
        }
    }
}
