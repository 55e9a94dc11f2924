/*
 * Keeps static references to three forms so they can reach one another, and collects details about
 * the local machine from WMI, the environment, DNS, the registry and a text file. Each getter
 * catches every exception and returns an empty string, or whatever it had built before the
 * failure, instead of throwing. checkWarranty reads the vendor and picks which warranty browser
 * constructor to call, so setMainDisplay and setMoreComputerInformation must be called first. It
 * hides both forms, and if either reference is still null the exception is swallowed and nothing
 * else happens.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;

namespace EVVABEX
{
    public class Shared
    {
        // variables/objects
        private static moreComputerInformation moreComputerInformation;
        /// <summary>
        /// Stays null until the matching setter is called; checkWarranty dereferences it directly.
        /// </summary>
        private static mainDisplay mainDisplay;
        /// <summary>
        /// Overwritten with a new instance by every supported warranty lookup.
        /// </summary>
        private static warrantyBrowser warrantyBrowser;
        
        // setters and getters, i didn't know a better way to pass this data through forms other than this method or making a wrapper
        // main display
        public static void setMainDisplay(mainDisplay form)
        {
            mainDisplay = form;
        }
        /// <summary>
        /// Returns null if setMainDisplay has not been called yet.
        /// </summary>
        public static mainDisplay getMainDisplay()
        {
            return mainDisplay;
        }

        // more computer information
        public static void setMoreComputerInformation(moreComputerInformation form)
        {
            moreComputerInformation = form;
        }
        public static moreComputerInformation getMoreComputerInformation()
        {
            return moreComputerInformation;
        }

        // warranty browser
        public static void setWarrantyBrowser(warrantyBrowser form)
        {
            warrantyBrowser = form;
        }
        public static warrantyBrowser getwarrantyBrowser()
        {
            return warrantyBrowser;
        }
        
        // function to check current computers warranty
        public static void checkWarranty()
        {
            try
            {
                // get computer vendor
                string Vendor = getVendor();

                // hide forms
                mainDisplay.Hide();
                moreComputerInformation.Hide();

                // get data/open warranty browser, depending on vendor
                if (Vendor == "Dell Inc.")
                {
                    string SN = getSerialNumber();
                    // A Dell lookup needs only the serial number, so the two-argument constructor
                    // is used.
                    warrantyBrowser = new warrantyBrowser(Vendor, SN);
                    warrantyBrowser.Show();
                }
                else if (Vendor == "Hewlett-Packard")
                {
                    // An HP lookup also passes the product number, which is the SKU read from the
                    // registry.
                    string PN = getProductNumber();
                    string SN = getSerialNumber();
                    warrantyBrowser = new warrantyBrowser(Vendor, SN, PN);
                    warrantyBrowser.Show();
                }
                else
                {
                    // show error message
                    MessageBox.Show("Unable to lookup warranty.\nReason: " + Vendor + " not yet supported.", "Unsupported vendor error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Only the main display is shown again; the more-information form stays
                    // hidden.
                    mainDisplay.Show();
                }
            }
            catch { }
        }

        // functions to get asset tag
        // models
        public static string getModel()
        {
            string Model = string.Empty;
            try
            {
                // getDetail returns the value from the first Win32_ComputerSystem instance only.
                Model = getDetail("Model", "Win32_ComputerSystem");
            }
            catch { }
            return Model;
        }
        // computer name
        public static string getName()
        {
            string Name = string.Empty;
            try
            {
                Name = System.Environment.MachineName;
            }
            catch { }
            return Name;
        }
        // serial number
        public static string getSerialNumber()
        {
            string SN = string.Empty;
            try
            {
                SN = getDetail("SerialNumber", "Win32_BIOS");
            }
            catch { }
            return SN;
        }
        // current user
        public static string getCurrentUser()
        {
            string User = string.Empty;
            try
            {
                User = System.Environment.UserName;
            }
            catch { }
            return User;
        }
        // ip address
        public static string getIP()
        {
            string IP = string.Empty;
            try
            {
                // query ip address
                IPHostEntry Host = Dns.GetHostEntry(Dns.GetHostName());
                // The first IPv4 address in the host's list wins. If the host has only IPv6
                // addresses, the result is empty.
                foreach (IPAddress ip in Host.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        IP = ip.ToString();
                        break;
                    }
                }
            }
            catch { }
            return IP;
        }
        // operating system
        public static string getOperatingSystem()
        {
            string OS = string.Empty;
            try
            {
                // query operating system version
                OS = getDetail("Caption", "Win32_OperatingSystem");
                // append bitness
                if (System.Environment.Is64BitOperatingSystem) { OS += " (64-bit)"; } else { OS += " (32-bit)"; }
                // remove 'Microsoft ' from string
                OS = OS.Remove(0, 10);
            }
            catch { }
            return OS;
        }
        // product number (motherboard skew)
        public static string getProductNumber()
        {
            string SKU = string.Empty;
            try
            {
                // query registry for hardware SKU
                SKU = Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "SystemSKU", "").ToString();
            }
            catch { }
            return SKU;
        }
        // agent version/SCM code
        public static string getSCMCode()
        {
            string SCM = string.Empty;
            try
            {
                // read scmcode.txt from C:\scm\scmcode.txt
                SCM = File.ReadAllText("C:\\scm\\scmcode.txt");
            }
            catch { }
            return SCM;
        }
        // Uptime
        public static string getUptime()
        {
            string Uptime = string.Empty;
            try
            {
                // query raw time and convert with ManagementDateTimeConverter
                Uptime = getDetail("LastBootUpTime", "Win32_OperatingSystem");
                // Converts WMI's DMTF date-time text into a DateTime so it can be subtracted from
                // the current time.
                DateTime Boot = ManagementDateTimeConverter.ToDateTime(Uptime);

                // get uptime
                Uptime = (DateTime.Now.ToUniversalTime() - Boot.ToUniversalTime()).ToString();
                Uptime = Uptime.Remove(Uptime.Length - 8, 8);
                // Longer than hh:mm:ss means a day count is present. "3.04:05:06" splits into Time
                // "04:05:06" and Days "3", giving "3 Days, 04:05:06". Under one day, the result
                // stays "04:05:06".
                if (Uptime.Length > 8)
                {
                    string Time = Uptime.Substring(Uptime.Length - 8, 8);
                    string Days = Uptime.Remove(Uptime.Length - 9, 9) + " Days, ";
                    Uptime = Days + Time;
                }
            }
            catch { }
            return Uptime;
        }
        // vendor
        public static string getVendor()
        {
            string Vendor = string.Empty;
            try
            {
                // This is the manufacturer string that checkWarranty compares against its
                // supported vendors.
                Vendor = getDetail("Manufacturer", "Win32_BIOS");
            }
            catch { }
            return Vendor;
        }

        // get computer information
        public static string getDetail(string requestedDetail, string detailLocation)
        {
            // variables/objects
            string Record = string.Empty;
            // Record stays empty when the query fails, returns no instances, or the property is
            // null, because ToString on null throws into the empty catch.
            try
            {
                // The names are joined straight into the WQL text, so they must be valid class and
                // property names.
                // the searcher, its results and the object are released when done
                using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher("SELECT " + requestedDetail + " FROM " + detailLocation))
                using (ManagementObjectCollection Results = Searcher.Get())
                {
                    foreach (ManagementObject Object in Results)
                    {
                        // Each returned object is disposed after its value has been read.
                        using (Object)
                        {
                            Record = Object[requestedDetail].ToString();
                        }
                        // Only the first instance is used, even when the class has several.
                        break;
                    }
                }
            }
            catch { }
            return Record;
        }
    }
}
