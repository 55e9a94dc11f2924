/*
 * Shows the machine's name, user, IP address, model and serial number in a label filling the
 * window, with a bottom button that opens and registers a new more information form on each click.
 */
using System;
using System.Windows.Forms;

namespace EVVABEX
{
    public class mainDisplay : Form
    {
        private Label Details = new Label();

        public mainDisplay()
        {
            Text = "EVVABEX";
            Details.Dock = DockStyle.Fill;
            Button More = new Button();
            More.Text = "More information";
            More.Dock = DockStyle.Bottom;
            // open a new more information form and register it
            More.Click += (sender, e) =>
            {
                moreComputerInformation Form = new moreComputerInformation();
                Shared.setMoreComputerInformation(Form);
                Form.Show();
            };
            // Details, docked to fill, goes in before the bottom-docked button because docking
            // lays out the later-added control first, so the fill only takes the space left over.
            Controls.Add(Details);
            Controls.Add(More);
            // fill in the asset tag
            Load += (sender, e) =>
            {
                Details.Text = "Computer name: " + Shared.getName() + "\nCurrent user: " + Shared.getCurrentUser() + "\nIP address: " + Shared.getIP()
                    + "\nModel: " + Shared.getModel() + "\nSerial number: " + Shared.getSerialNumber();
            };
        }
    }
}
