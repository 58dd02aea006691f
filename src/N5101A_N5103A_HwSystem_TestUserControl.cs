/*
 * Shows a hardware-system check as a growing text log in a label. CheckHardwareSystem runs three
 * tests in a fixed chain: the N5101A connection, the N5103A connection, then the internal
 * loopback. Each test runs only if the previous one passed. PASSED is appended after each success,
 * and a single FAILED plus advice is appended when the chain stops. It runs on the UI thread and
 * calls Application.DoEvents so the label repaints between blocking steps.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5103.HardwareSystem;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	public class N5101A_N5103A_HwSystem_TestUserControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label _text;
		private System.Windows.Forms.Label _footerLabel;

		private System.ComponentModel.Container components = null;

		public N5101A_N5103A_HwSystem_TestUserControl()
		{
			InitializeComponent();
		}
	
		/// <summary>
		/// system must be non-null, since it is used without a check. For example, if the N5103A
		/// test fails, the log ends with "Testing N5103A Connection... FAILED" and the loopback
		/// test never runs.
		/// </summary>
		public void CheckHardwareSystem(N5101A_N5103A_HwSystem system)
		{
            this._text.Text = "Checking hardware system... ";
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            // Blocks the UI thread for one second; the DoEvents call before it lets the first line
            // paint first.
            Thread.Sleep(1000);
            this._text.Text += "\nTesting N5101A Connection... ";
            bool success = system.TestN5101AConnection();
            if (success == true) 
            {
                this._text.Text += "PASSED";
                this._text.Text += "\nTesting N5103A Connection... ";
                Application.DoEvents();
                success = system.TestN5103AConnection();
                if (success == true) 
                {
                    this._text.Text += "PASSED";
                    this._text.Text += "\nRunning N5103 internal loopback... ";
                    Application.DoEvents();
                    success = system.TestN5103Serdes();   
                    if (success == true) 
                        this._text.Text += "PASSED";
                }
            }
            // success holds the result of whichever test ran last, so FAILED lands right after the
            // step that stopped the chain.
            if (success == false)
            {
                this._text.Text += "FAILED";
                this._text.Text += "\nRun self test to trouble shoot the problem.";
            }
            this._text.Text += "\n\nDone";
            // The footer is set on both the pass and fail paths, once the log is complete.
            this._footerLabel.Text = "Press the Next button to continue.";
            Cursor.Current = Cursors.Default;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._text = new System.Windows.Forms.Label();
            this._footerLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _text
            // 
            this._text.Location = new System.Drawing.Point(56, 56);
            this._text.Name = "_text";
            this._text.Size = new System.Drawing.Size(328, 104);
            this._text.TabIndex = 0;
            // 
            // _footerLabel
            // 
            this._footerLabel.Location = new System.Drawing.Point(56, 176);
            this._footerLabel.Name = "_footerLabel";
            this._footerLabel.Size = new System.Drawing.Size(328, 68);
            this._footerLabel.TabIndex = 1;
            // 
            // N5101A_N5103A_HwSystem_TestUserControl
            // 
            this.Controls.Add(this._footerLabel);
            this.Controls.Add(this._text);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "N5101A_N5103A_HwSystem_TestUserControl";
            this.Size = new System.Drawing.Size(436, 296);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
