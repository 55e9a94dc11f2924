// stand-in for windows' wmi (System.Management), which mono lacks: it answers
// "SELECT Property FROM Class" from a text file of Class.Property=Value lines,
// named by WMI_DATA, else stubs/wmi.txt
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private string Query;

        public ManagementObjectSearcher(string query)
        {
            Query = query;
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(Instances());
        }

        // the file holds nothing to release
        public void Dispose()
        {
        }

        private IEnumerable<ManagementObject> Instances()
        {
            // "SELECT Property FROM Class": the class is the fourth word
            string Class = Query.Split(' ')[3] + ".";
            Dictionary<string, string> Properties = new Dictionary<string, string>();
            bool Found = false;
            foreach (string Line in File.ReadAllLines(Environment.GetEnvironmentVariable("WMI_DATA") ?? "stubs/wmi.txt"))
            {
                int Separator = Line.IndexOf('=');
                if (Line.StartsWith(Class) && Separator > 0)
                {
                    Found = true;
                    Properties[Line.Substring(Class.Length, Separator - Class.Length)] = Line.Substring(Separator + 1);
                }
            }
            // a class with no line has no instance
            if (Found)
            {
                yield return new ManagementObject(Properties);
            }
        }
    }

    public class ManagementObjectCollection : IDisposable
    {
        private IEnumerable<ManagementObject> Objects;

        public ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            Objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return Objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject : IDisposable
    {
        private Dictionary<string, string> Properties;

        public ManagementObject(Dictionary<string, string> properties)
        {
            Properties = properties;
        }

        public object this[string name]
        {
            get
            {
                string Value;
                return Properties.TryGetValue(name, out Value) ? Value : null;
            }
        }

        public void Dispose()
        {
        }
    }

    public static class ManagementDateTimeConverter
    {
        // dmtf time: yyyyMMddHHmmss.ffffff+UUU, UUU being minutes east of utc
        public static DateTime ToDateTime(string dmtfDate)
        {
            DateTime Time = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
            int Offset = int.Parse(dmtfDate.Substring(21), CultureInfo.InvariantCulture);
            return DateTime.SpecifyKind(Time.AddMinutes(-Offset), DateTimeKind.Utc).ToLocalTime();
        }
    }
}
