/*
 * STAND-IN for WMI (System.Management), compiled only off Windows, where Mono's System.Management
 * throws NotImplementedException on every query. It holds only the members System Check calls and
 * answers WQL queries from a WMI repository: the XML file named by the environment variable
 * WMI_REPOSITORY, read at each query. Each element below the root is one instance, named by its
 * class; its child elements are the properties, with a CIM type attribute (string by default,
 * uint16, uint32, uint64 or boolean) that gives the .NET type WMI boxes. See stubs/wmi-repository.xml.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }

        public ManagementException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        internal ManagementObject(XmlElement instance)
        {
            foreach (XmlElement property in instance.SelectNodes("*"))
            {
                _properties[property.Name] = ToCimValue(property.GetAttribute("type"), property.InnerText);
            }
        }

        /// <summary>
        /// Throws ManagementException "Not found" for a property the instance lacks, as WMI does.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!_properties.TryGetValue(propertyName, out value))
                {
                    throw new ManagementException("Not found");
                }

                return value;
            }
        }

        internal bool HasValue(string propertyName, string value)
        {
            object propertyValue;
            return _properties.TryGetValue(propertyName, out propertyValue)
                && string.Equals(Convert.ToString(propertyValue, CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
        }

        private static object ToCimValue(string cimType, string text)
        {
            switch (cimType)
            {
                case "":
                case "string":
                    return text;
                case "uint16":
                    return UInt16.Parse(text, CultureInfo.InvariantCulture);
                case "uint32":
                    return UInt32.Parse(text, CultureInfo.InvariantCulture);
                case "uint64":
                    return UInt64.Parse(text, CultureInfo.InvariantCulture);
                case "boolean":
                    return Boolean.Parse(text);
                default:
                    throw new ManagementException("Type mismatch: " + cimType);
            }
        }
    }

    /// <summary>
    /// Holds no handle, so Dispose has nothing to release.
    /// </summary>
    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private const string RepositoryVariable = "WMI_REPOSITORY";

        private static readonly Regex cQuery = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(?<class>\w+)(\s+WHERE\s+(?<property>\w+)\s*=\s*'(?<value>(\\.|[^'\\])*)')?\s*$",
            RegexOptions.IgnoreCase);

        private readonly string _scope;
        private readonly string _query;

        public ManagementObjectSearcher(string scope, string query)
        {
            _scope = scope;
            _query = query;
        }

        /// <summary>
        /// The instances of the queried class that match the WHERE condition, if there is one.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            if (!string.Equals(_scope, @"root\CIMV2", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid namespace");
            }

            Match query = cQuery.Match(_query ?? string.Empty);
            if (!query.Success)
            {
                throw new ManagementException("Invalid query");
            }

            var result = new ManagementObjectCollection();
            foreach (XmlElement instance in LoadRepository().DocumentElement.SelectNodes("*"))
            {
                if (!string.Equals(instance.Name, query.Groups["class"].Value, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var managementObject = new ManagementObject(instance);
                if (!query.Groups["property"].Success
                    || managementObject.HasValue(query.Groups["property"].Value, Regex.Replace(query.Groups["value"].Value, @"\\(.)", "$1")))
                {
                    result.Add(managementObject);
                }
            }

            return result;
        }

        public void Dispose()
        {
        }

        private static XmlDocument LoadRepository()
        {
            string path = Environment.GetEnvironmentVariable(RepositoryVariable);
            try
            {
                var repository = new XmlDocument();
                repository.Load(path);
                return repository;
            }
            catch (Exception ex)
            {
                throw new ManagementException("The WMI service could not be reached: " + RepositoryVariable + "='" + path + "' can't be read.", ex);
            }
        }
    }
}
