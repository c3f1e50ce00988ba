/*
 * Reads the "connectionConfigs" section of the application configuration once, when Connections is
 * first used, and exposes its list of connection entries. ConnectionConfigsSection maps the
 * section's "connections" child to ConnectionElementCollection, which builds one ConnectionElement
 * per entry and keys each by its name attribute. Each element carries the name, merchantID,
 * username, password and database attributes that DB reads to build a connection string.
 */
using System.Configuration;

namespace Steward.Repository
{
    public class Connections
    {
        /// <summary>
        /// The "as" cast leaves this null when the section is absent or of another type, and
        /// GetConnections then throws NullReferenceException, which DB.GetConnectionString turns
        /// into its no-database message.
        /// </summary>
        public static ConnectionConfigsSection _Config = ConfigurationManager.GetSection("connectionConfigs") as ConnectionConfigsSection;

        public static ConnectionElementCollection GetConnections()
        {
            return _Config.Connections;
        }
    }
    // The section for database connections
    public class ConnectionConfigsSection : ConfigurationSection
    {
        [ConfigurationProperty("connections")]
        public ConnectionElementCollection Connections
        {
            get { return (ConnectionElementCollection)base["connections"]; }
        }
    }

    //The collection class that will store the list of each
    //ConnectionElement that is parsed.
    [ConfigurationCollection(typeof(ConnectionElement))]
    public class ConnectionElementCollection : ConfigurationElementCollection
    {
        public ConnectionElement this[int index]
        {
            get { return (ConnectionElement)BaseGet(index); }
            set
            {
                // Replacing an entry removes the element at that index before adding the new one
                // there, so the count stays the same.
                if (BaseGet(index) != null) BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }
        protected override ConfigurationElement CreateNewElement()
        {
            return new ConnectionElement();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Only the name is the collection key, so lookups by key match on name and never on
            // merchantID.
            return ((ConnectionElement)element).Name;
        }
    }

    //One database connection: the host name (the key) or merchant ID that chooses it.
    public class ConnectionElement : ConfigurationElement
    {
        /// <summary>
        /// Every entry must have a name, because it is both required and the key.
        /// </summary>
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)base["name"]; }
        }
        [ConfigurationProperty("merchantID")]
        public string MerchantID
        {
            get { return (string)base["merchantID"]; }
        }
        [ConfigurationProperty("username")]
        public string Username
        {
            get { return (string)base["username"]; }
        }
        [ConfigurationProperty("password")]
        public string Password
        {
            get { return (string)base["password"]; }
        }
        [ConfigurationProperty("database")]
        public string Database
        {
            get { return (string)base["database"]; }
        }
    }
}
