/*
 * Turns a request host, or a plain host or merchant string, into an open MySQL connection.
 * GetConnectionString takes the first dot-separated label of the input, picks the first configured
 * entry whose name or merchantID equals it, and builds a connection string to the local server
 * from that entry's credentials and database. GetConnection appends a user-variables option and
 * opens the connection. Failures in both steps are rethrown as ApplicationException with Bulgarian
 * messages.
 */
using System;
using MySql.Data.MySqlClient;
using System.Net.Http;

namespace Steward.Repository
{
    public sealed class DB
    {
        public static DB Instance()
        {
            // The object is created on the first call, and later calls return that same object.
            if (fDBConnect == null)
            {
                fDBConnect = new DB();
            }

            return fDBConnect;
        }

        private static DB fDBConnect;

        private string GetConnectionString(string host_or_merchant)
        {
            // For "shop.example.com" the label compared is "shop"; an input with no dot, such as a
            // merchant ID, is compared whole.
            string[] hosts = host_or_merchant.Split('.');
            try
            {
                foreach (ConnectionElement cel in Connections.GetConnections())
                {
                    // Entries are checked in configuration order and the first match wins; a
                    // missing merchantID compares as unequal.
                    if (String.Compare(hosts[0], cel.Name) == 0 || String.Compare(hosts[0], cel.MerchantID) == 0)
                    {
                        // The server is always localhost; only the user, password and database
                        // come from the entry.
                        return string.Format("server=localhost;uid={0};pwd={1};database={2};CharSet=utf8;", cel.Username, cel.Password, cel.Database);
                    }
                }
                // This is thrown inside the try, so the catch below rewraps it, and the caller
                // sees the label, " : " and this text.
                throw new ApplicationException("Няма конфигурирана база данни.");
            }
            catch (Exception e)
            {
                // A NullReferenceException here comes from a missing configuration section and
                // gets the plain message without the label.
                if (e is NullReferenceException)
                    throw new ApplicationException("Няма конфигурирана база данни.");
                else
                    throw new ApplicationException(hosts[0] + " : " + e.Message);
            }
        }

        public MySqlConnection GetConnection(HttpRequestMessage request)
        {
            string host = request.RequestUri.Host;
            return GetConnection(host);
        }

        public MySqlConnection GetConnection(string host)
        {
            MySqlConnection conn;
            string connStr = GetConnectionString(host);

            try
            {
                // "Allow User Variables" lets the SQL use @ session variables without the
                // connector treating them as missing parameters.
                conn = new MySqlConnection(connStr + "Allow User Variables = True;");
                conn.Open();
                return conn;
            }
            catch (MySqlException e)
            {
                // Error number 0 is reported as wrong access data, unable-to-connect as no
                // connection, and anything else keeps the server message; exceptions that are not
                // MySqlException pass through unchanged.
                switch (e.Number)
                {
                    case 0:
                        throw new ApplicationException("Въведените данни за достъп до базата са грешни.");
                    case (int)MySqlErrorCode.UnableToConnectToHost:
                        throw new ApplicationException("Няма връзка с базата данни.");
                    default:
                        throw new ApplicationException(e.Message);
                }
            }
        }
    }
}
