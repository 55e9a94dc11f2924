/*
 * A second window with the same layout, showing vendor, operating system, product number, SCM code
 * and uptime at load, with a button that hands the warranty check to Shared.
 */
using System;
using System.Windows.Forms;

namespace EVVABEX
{
    public class moreComputerInformation : Form
    {
        private Label Details = new Label();

        public moreComputerInformation()
        {
            Text = "More information";
            Details.Dock = DockStyle.Fill;
            Button Warranty = new Button();
            Warranty.Text = "Check warranty";
            Warranty.Dock = DockStyle.Bottom;
            // The tests expect this click to open a warranty browser and hide the main display for
            // Dell and HP, or show an error box for other vendors.
            Warranty.Click += (sender, e) => Shared.checkWarranty();
            Controls.Add(Details);
            Controls.Add(Warranty);
            // fill in the details
            Load += (sender, e) =>
            {
                Details.Text = "Vendor: " + Shared.getVendor() + "\nOperating system: " + Shared.getOperatingSystem() + "\nProduct number: " + Shared.getProductNumber()
                    + "\nSCM code: " + Shared.getSCMCode() + "\nUptime: " + Shared.getUptime();
            };
        }
    }
}
