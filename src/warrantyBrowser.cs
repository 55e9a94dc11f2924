/*
 * Loads a vendor's warranty page for a serial number in a docked browser, puts the address in the
 * title and shows the main display again when closed.
 */
using System;
using System.Windows.Forms;

namespace EVVABEX
{
    public class warrantyBrowser : Form
    {
        /// <summary>
        /// Without a product number, the non-Dell address ends with an empty product number
        /// parameter.
        /// </summary>
        public warrantyBrowser(string Vendor, string SN) : this(Vendor, SN, string.Empty)
        {
        }

        public warrantyBrowser(string Vendor, string SN, string PN)
        {
            // build the vendor's lookup address
            string Address;
            // Only this exact manufacturer string picks the Dell page, and every other vendor gets
            // the HP address.
            if (Vendor == "Dell Inc.")
            {
                Address = "https://www.dell.com/support/home/en-us/product-support/servicetag/" + SN + "/overview";
            }
            else
            {
                Address = "https://support.hp.com/us-en/checkwarranty?serialnumber=" + SN + "&productnumber=" + PN;
            }
            // The tests read the address back from the title.
            Text = Address;
            WebBrowser Browser = new WebBrowser();
            Browser.Dock = DockStyle.Fill;
            Controls.Add(Browser);
            Browser.Navigate(Address);
            // back to the main display when closed
            FormClosed += (sender, e) => Shared.getMainDisplay().Show();
        }
    }
}
