/*
 * Drives a manual serial-port test. On load, the port names are written to the report box and
 * bound to the combo box. The Port menu can open the selected port at 115200 baud, 8 data bits, no
 * parity and one stop bit, send a fixed line, or close the port. Start enables a one-second timer
 * whose ticks reuse the send handler, so writes repeat until Stop is pressed or a write fails.
 * Exceptions are appended to the report box with a timestamp.
 */
#region Using Directives

using System;
using System.IO.Ports;
using System.Windows.Forms;

#endregion

namespace SerialPortTest
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until the first Open, then replaced on each later Open, so only one port object is
        /// held at a time.
        /// </summary>
        private SerialPort portUnderTest = null;

        public MainForm()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.theSerialPortNames = SerialPort.GetPortNames();

            this.reportBox.Text = "Ports: ";
            foreach (String portName in theSerialPortNames)
            {
                this.reportBox.Text += " ";
                this.reportBox.Text += portName;
            }

            this.serialPortComboBox.DataSource = theSerialPortNames;

            this.testTimer.Enabled = false;
            // The Tick handler is attached once here, not in the designer code, and the timer
            // stays off until Start.
            this.testTimer.Tick += new EventHandler(testTimer_Tick);
        }

        private void testTimer_Tick(Object sender, EventArgs e)
        {
            try
            {
                // Each tick calls the menu handler directly, so while the port is null or closed a
                // tick writes nothing.
                this.SendDataMenuItem_Click(sender, e);
            }
            catch (System.Exception theException)
            {
                this.reportBox.Text = String.Format("{0} \n {1}", this.reportBox.Text, theException.ToString());
                this.testTimer.Enabled = false;

                this.reportBox.Text = String.Format("{0} \n T:{1}", this.reportBox.Text, System.DateTime.Now.ToString());

            }
        }

        private void OpenPortMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The previous port is disposed before a new one is built, so Open can be chosen
                // again, even for another port.
                if (null != this.portUnderTest)
                    this.portUnderTest.Dispose();

                // With no ports found, SelectedValue is null and ToString throws, which the catch
                // below reports.
                this.portUnderTest = new SerialPort(
                    serialPortComboBox.SelectedValue.ToString(),
                    115200,
                    Parity.None,
                    8,
                    StopBits.One
                    );


                portUnderTest.ErrorReceived += new SerialErrorReceivedEventHandler(
                    serialErrorHandler);

                this.portUnderTest.Open();
            }
            catch (System.Exception theException)
            {
                this.reportBox.Text = String.Format("{0} \n {1}", this.reportBox.Text, theException.ToString());

                this.reportBox.Text = String.Format("{0} \n T:{1}", this.reportBox.Text, System.DateTime.Now.ToString());
            }
        }

        private void serialErrorHandler(object sender, SerialErrorReceivedEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(e.ToString());
        }

        private void SendDataMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.portUnderTest != null && this.portUnderTest.IsOpen)
                    this.portUnderTest.WriteLine("SERIAL TEST!\n");
            }
            catch(System.Exception theException)

            {
                this.reportBox.Text = String.Format("{0} \n {1}", this.reportBox.Text, theException.ToString());
                // A failed write stops the timer, so later ticks do not repeat the same failure.
                this.testTimer.Enabled = false;

                this.reportBox.Text = String.Format("{0} \n T:{1}", this.reportBox.Text, System.DateTime.Now.ToString());

            }
        }

        private void ClosePortMenuItem_Click(object sender, EventArgs e)
        {
            // The object is kept after Close, so Send skips it through the IsOpen check and Open
            // disposes it later.
            if(this.portUnderTest != null && this.portUnderTest.IsOpen)
                this.portUnderTest.Close();
        }

        private void startTestButton_Click(object sender, EventArgs e)
        {
            this.testTimer.Enabled = true;
            // Nothing checks that a port is open, so the timer runs either way.
            this.reportBox.Text = String.Format("{0} \n START:{1}", this.reportBox.Text, System.DateTime.Now.ToString());
        }

        private void stopTestButton_Click(object sender, EventArgs e)
        {
            this.testTimer.Enabled = false;
        }
    }
}
