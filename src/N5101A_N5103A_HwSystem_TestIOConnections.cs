using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5103.HardwareSystem;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
    /// <summary>
    /// Adds the N5103A as the second connection to the N5101A I/O connection test.
    /// </summary>
    public class N5101A_N5103A_HwSystem_TestIOConnections : N5101A_HwSystem_TestIOConnections
    {

        public N5101A_N5103A_HwSystem_TestIOConnections()
        {
        }

        /// <summary>
        /// Gets the description of the other (N5103A) connection.
        /// </summary>
        /// <returns>Returns the N5103A description of the hardware system.</returns>
        protected override string GetOtherConnectionLabelText()
        {
            // Throws if m_hwSystem is not an N5101A_N5103A_HwSystem, because the as cast gives
            // null.
            return ((this.m_hwSystem as N5101A_N5103A_HwSystem).N5103ADescription);
        }

        protected override bool TestOtherConnection()
        {
            return ((this.m_hwSystem as N5101A_N5103A_HwSystem).TestN5103AConnection());
        }

        /// <summary>
        /// Exposes the base test, which skips the retry loop and label handling of the override.
        /// </summary>
        public bool BaseTestIoConnections()
        {
            return (base.TestIOConnections());
        }
        
        /// <summary>
        /// Verify that all board to PC software connections are working.
        /// </summary>
        /// <returns>Returns true if all board to PC software connections are working otherwise false.</returns>
        public override bool TestIOConnections()
        {
            bool n5101AResult = false;
            bool n5103AResult = false;

            this.testN5101AConnectionLabel.Text = "";
            this.testN5101AForDramLabel.Text = "";
            this.testOtherConnectionLabel.Text = "";

            if (this.m_hwSystem != null)
            {
                // check the connections of the system.
                this.testN5101AConnectionLabel.Text = 
                    "Testing I/O connection for N5101A PCI card " + this.m_hwSystem.N5101AName + " ... ";
                // Lets the label repaint before the blocking hardware call.
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                n5101AResult = this.m_hwSystem.TestN5101AConnection();
                this.testN5101AConnectionLabel.Text += " " + (n5101AResult ? "PASS" : "FAIL");
                Cursor.Current = Cursors.Default;

                this.testN5101AForDramLabel.Text =
                    "Testing I/O connection for " + this.GetOtherConnectionLabelText() + " ... ";
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
                // Retry test a few times -- sometimes this connection seems to "wake up"
                int retries = 0;
                // Up to 3 attempts; stops at the first pass. Example: fail, fail, pass gives true
                // after 3 calls.
                do
                {
                    retries++;
                    n5103AResult = TestOtherConnection();
                }
                while ((n5103AResult == false) && (retries < 3));
                // The other connection's result is written to the DRAM label, while
                // testOtherConnectionLabel is left empty.
                this.testN5101AForDramLabel.Text += " " + (n5103AResult ? "PASS" : "FAIL");
                Cursor.Current = Cursors.Default;

                this.testOtherConnectionLabel.Text = "";
                Application.DoEvents();
            }

            // Both connections must pass; with a null system both results stay false.
            if (n5101AResult)
                return (n5103AResult);

            return false;
        }
    }
}
