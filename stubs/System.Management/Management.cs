// Stand-in for WMI (System.Management), whose Mono version throws NotImplementedException.
// It answers "SELECT * FROM Win32_SerialPort [WHERE <property> LIKE '<pattern>']" over the serial
// ports listed in the file named by the environment variable STUB_SERIAL_PORTS, one port a line:
// DeviceID<TAB>PNPDeviceID<TAB>Status. No file, another class or no match gives an empty collection.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>Runs one WQL query over the listed serial ports.</summary>
    public class ManagementObjectSearcher
    {
        private readonly string _query;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            _query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> found = new List<ManagementObject>();
            Match query = Regex.Match(_query, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s+LIKE\s+'(.*)')?\s*$", RegexOptions.IgnoreCase);
            string file = Environment.GetEnvironmentVariable("STUB_SERIAL_PORTS");
            if (!query.Success || !query.Groups[1].Value.Equals("Win32_SerialPort", StringComparison.OrdinalIgnoreCase)
                || string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return new ManagementObjectCollection(found);
            }

            // WQL LIKE: % is any run of characters and _ any single character.
            Regex like = null;
            if (query.Groups[2].Success)
            {
                string pattern = Regex.Escape(query.Groups[3].Value).Replace("%", ".*").Replace("_", ".");
                like = new Regex("^" + pattern + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }

            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = line.Split('\t');
                if (fields.Length < 3)
                {
                    continue;
                }
                ManagementObject port = new ManagementObject(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "DeviceID", fields[0] },
                    { "PNPDeviceID", fields[1] },
                    { "Status", fields[2] }
                });
                if (like == null || like.IsMatch(Convert.ToString(port.GetPropertyValue(query.Groups[2].Value))))
                {
                    found.Add(port);
                }
            }
            return new ManagementObjectCollection(found);
        }
    }

    /// <summary>Result of a query.</summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }
    }

    /// <summary>One serial port and its properties.</summary>
    public class ManagementObject
    {
        private readonly Dictionary<string, object> _properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public object GetPropertyValue(string propertyName)
        {
            return _properties[propertyName];
        }
    }
}
