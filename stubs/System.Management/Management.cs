// Stand-in for System.Management (WMI) and the Briveria laptop's WMI device, used off Windows only:
// Mono's System.Management throws NotImplementedException. The device is one instance of the vendor's
// class BriveriaAtkWmi_WMNB in root\wmi; each method called on it is written to standard output, one line,
// e.g. "BriveriaAtkWmi_WMNB.SetFanlessMode(Fanless=1)". Only the members that QuietFan calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private const string deviceScope = "root\\wmi";
        private const string deviceClass = "BriveriaAtkWmi_WMNB";

        private readonly string scope;
        private readonly string className;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            this.scope = scope.Trim('\\');
            // WQL "SELECT * FROM <class>"
            className = queryString.Split(' ').Last();
        }

        /// <summary>
        /// Unlike the real Get, which runs the query through WMI, this one only compares scope and
        /// class name, giving one device instance or none.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            List<ManagementObject> instances = new List<ManagementObject>();
            if (string.Equals(scope, deviceScope, StringComparison.OrdinalIgnoreCase) && className == deviceClass)
            {
                instances.Add(new ManagementObject(className));
            }
            return new ManagementObjectCollection(instances);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> instances;

        internal ManagementObjectCollection(List<ManagementObject> instances)
        {
            this.instances = instances;
        }

        public IEnumerator GetEnumerator()
        {
            return instances.GetEnumerator();
        }
    }

    public class ManagementBaseObject
    {
        internal readonly List<KeyValuePair<string, object>> properties = new List<KeyValuePair<string, object>>();

        public object this[string propertyName]
        {
            get
            {
                return properties.FirstOrDefault(p => p.Key == propertyName).Value;
            }
            set
            {
                properties.RemoveAll(p => p.Key == propertyName);
                properties.Add(new KeyValuePair<string, object>(propertyName, value));
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private readonly string className;

        internal ManagementObject(string className)
        {
            this.className = className;
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject();
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            // Writes one line instead of calling WMI, and returns an empty object rather than the
            // method's out-parameters.
            Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", inParameters.properties.Select(p => p.Key + "=" + p.Value)) + ")");
            return new ManagementBaseObject();
        }
    }

    public class InvokeMethodOptions
    {
    }
}
