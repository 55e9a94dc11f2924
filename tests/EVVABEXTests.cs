/*
 * Runs the forms end to end with xunit. Each test writes WMI-style lines to a temp file, sets a
 * BIOS SKU in the registry, starts the main display as Main does and clicks buttons by their text.
 * The checks cover label texts, uptime formats, empty values for missing data and the warranty
 * flow for Dell, HP and other vendors. The tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// the tests share Shared's static forms
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EVVABEX.Tests
{
    public class EVVABEXTests
    {
        /// <summary>
        /// These are the BIOS lines every warranty test builds on, and the HP and other-vendor
        /// tests swap only the manufacturer.
        /// </summary>
        private const string Dell = "Win32_BIOS.Manufacturer=Dell Inc.\nWin32_BIOS.SerialNumber=SN123\n";

        // point the wmi stand-in at these lines, and set the product number
        private static void Wmi(string lines)
        {
            // Each call uses a fresh file, so a test sees only its own lines.
            string Data = Path.GetTempFileName();
            File.WriteAllText(Data, lines);
            Environment.SetEnvironmentVariable("WMI_DATA", Data);
            // Writing HKLM needs rights to the local machine hive, and this is the only place the
            // tests give PN456, which the product number line must show.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", "SystemSKU", "PN456");
        }

        private static string Boot(TimeSpan ago)
        {
            // The +000 offset marks the stamp as UTC to match UtcNow, so an ago of 3 days 4:05:30
            // shows as "3 Days, 04:05:ss".
            return "Win32_OperatingSystem.LastBootUpTime=" + (DateTime.UtcNow - ago).ToString("yyyyMMddHHmmss.ffffff") + "+000\n";
        }

        private static void Click(Form form, string text)
        {
            // Single throws unless exactly one button has this text, which fails the test.
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        private static string Details(Form form)
        {
            return form.Controls.OfType<Label>().Single().Text;
        }

        // the main display as the program starts it, with its more information form open
        private static mainDisplay Start()
        {
            // It is registered before the click so the warranty flow can find it through Shared.
            mainDisplay Main = new mainDisplay();
            Shared.setMainDisplay(Main);
            Main.Show();
            Click(Main, "More information");
            return Main;
        }

        [Fact]
        public void ScreensShowTheDetails()
        {
            Wmi(Dell + "Win32_ComputerSystem.Model=Latitude 7490\nWin32_OperatingSystem.Caption=Microsoft Windows 10 Pro\n" + Boot(new TimeSpan(3, 4, 5, 30)));
            // WriteAllText throws unless C:\scm already exists.
            File.WriteAllText("C:\\scm\\scmcode.txt", "SCM-7");
            mainDisplay Main = Start();
            // The IP line between these two checks is left unchecked.
            Assert.StartsWith("Computer name: " + Environment.MachineName + "\nCurrent user: " + Environment.UserName + "\n", Details(Main));
            Assert.EndsWith("\nModel: Latitude 7490\nSerial number: SN123", Details(Main));
            moreComputerInformation More = Shared.getMoreComputerInformation();
            Assert.True(More.Visible);
            // "Microsoft " cut off, bitness added, uptime with a day part
            Assert.Matches("^Vendor: Dell Inc.\nOperating system: Windows 10 Pro \\(" + (Environment.Is64BitOperatingSystem ? 64 : 32)
                + "-bit\\)\nProduct number: PN456\nSCM code: SCM-7\nUptime: 3 Days, 04:05:\\d\\d$", Details(More));
            Main.Close();
        }

        [Fact]
        public void UptimeUnderADayAndMissingDetailsAreEmpty()
        {
            // no Win32_ComputerSystem class, no SerialNumber property
            Wmi("Win32_BIOS.Manufacturer=LENOVO\n" + Boot(new TimeSpan(4, 5, 30)));
            // Under a day there is no day part, and the seconds are matched loosely because time
            // passes while the test runs.
            Assert.Matches("^04:05:\\d\\d$", Shared.getUptime());
            // A missing class or missing property both come back as an empty string.
            Assert.Equal("", Shared.getModel());
            Assert.Equal("", Shared.getSerialNumber());
        }

        [Fact]
        public void DellWarrantyOpensAndClosingShowsTheMainDisplay()
        {
            Wmi(Dell);
            mainDisplay Main = Start();
            Click(Shared.getMoreComputerInformation(), "Check warranty");
            warrantyBrowser Browser = Shared.getwarrantyBrowser();
            Assert.True(Browser.Visible);
            Assert.Equal("https://www.dell.com/support/home/en-us/product-support/servicetag/SN123/overview", Browser.Text);
            // Opening the browser hides the main display.
            Assert.False(Main.Visible);
            Browser.Close();
            Assert.True(Main.Visible);
            Main.Close();
        }

        [Fact]
        public void HpWarrantyCarriesSerialAndProductNumber()
        {
            Wmi(Dell.Replace("Dell Inc.", "Hewlett-Packard"));
            Start();
            Click(Shared.getMoreComputerInformation(), "Check warranty");
            Assert.Equal("https://support.hp.com/us-en/checkwarranty?serialnumber=SN123&productnumber=PN456", Shared.getwarrantyBrowser().Text);
            Shared.getwarrantyBrowser().Close();
            Shared.getMainDisplay().Close();
        }

        [Fact]
        public void OtherVendorShowsErrorAndTheMainDisplay()
        {
            Wmi(Dell.Replace("Dell Inc.", "LENOVO"));
            mainDisplay Main = Start();
            // It is taken before the click to show that an unsupported vendor registers no new
            // browser.
            warrantyBrowser Before = Shared.getwarrantyBrowser();
            bool Shown = false;
            // close the message box once it appears
            Timer Closer = new Timer();
            Closer.Interval = 100;
            Closer.Tick += (sender, e) =>
            {
                Form Box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Unsupported vendor error");
                if (Box != null)
                {
                    Shown = true;
                    Box.Close();
                }
            };
            Closer.Start();
            Click(Shared.getMoreComputerInformation(), "Check warranty");
            Closer.Stop();
            Assert.True(Shown);
            Assert.Same(Before, Shared.getwarrantyBrowser());
            Assert.True(Main.Visible);
            Main.Close();
        }
    }
}
