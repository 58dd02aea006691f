/*
 * A user control that shows a self-test run or an I/O connection test for the N5101A/N5103A
 * hardware system. The HwSystem setter must be called first: it takes the self-tests engine from
 * the system and passes the system to the embedded connections control. RunSelfTests begins with
 * the connection check, combines it with the engine's SERDES loopback result and updates the
 * labels and the details button. The Troubleshooting property reads the stored result, so it is
 * meaningful only after RunSelfTests has run.
 */
namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Agilent.BasebandStudio.HwSystem;

	public class N5101A_N5103A_HwSystem_SelfTests : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button viewDetailsButton;
		private Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem_TestIOConnections testIOConnections;
        private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.Label selfTestsLabel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem m_hwSystem = null;
		private Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem_SelfTestsEngine m_selfTestsEngine = null;
        /// <summary>
        /// Combined verdict of the last RunSelfTests call; it is false until that call, and
        /// TestIOConnections never changes it.
        /// </summary>
        private bool m_selfTestsPassed = false;

		public N5101A_N5103A_HwSystem_SelfTests()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            this.viewDetailsButton = new System.Windows.Forms.Button();
            this.testIOConnections = new Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem_TestIOConnections();
            this.footerLabel = new System.Windows.Forms.Label();
            this.selfTestsLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // viewDetailsButton
            // 
            this.viewDetailsButton.Font = new System.Drawing.Font("Verdana", 8F);
            this.viewDetailsButton.Location = new System.Drawing.Point(320, 224);
            this.viewDetailsButton.Name = "viewDetailsButton";
            this.viewDetailsButton.Size = new System.Drawing.Size(88, 25);
            this.viewDetailsButton.TabIndex = 114;
            this.viewDetailsButton.Text = "View Details";
            this.viewDetailsButton.Visible = false;
            this.viewDetailsButton.Click += new System.EventHandler(this.viewDetailsButton_Click);
            // 
            // testIOConnections
            // 
            this.testIOConnections.HwSystem = null;
            this.testIOConnections.Location = new System.Drawing.Point(0, 5);
            this.testIOConnections.Name = "testIOConnections";
            this.testIOConnections.Size = new System.Drawing.Size(436, 171);
            this.testIOConnections.TabIndex = 113;
            // 
            // footerLabel
            // 
            this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.footerLabel.Location = new System.Drawing.Point(50, 255);
            this.footerLabel.Name = "footerLabel";
            this.footerLabel.Size = new System.Drawing.Size(352, 32);
            this.footerLabel.TabIndex = 112;
            this.footerLabel.Text = "Click the Finish button to continue using the hardware system.";
            // 
            // selfTestsLabel
            // 
            this.selfTestsLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.selfTestsLabel.Location = new System.Drawing.Point(48, 184);
            this.selfTestsLabel.Name = "selfTestsLabel";
            this.selfTestsLabel.Size = new System.Drawing.Size(344, 64);
            this.selfTestsLabel.TabIndex = 111;
            this.selfTestsLabel.Text = "Running self-tests ...";
            // 
            // N5101A_N5103A_HwSystem_SelfTests
            // 
            this.Controls.Add(this.viewDetailsButton);
            this.Controls.Add(this.testIOConnections);
            this.Controls.Add(this.footerLabel);
            this.Controls.Add(this.selfTestsLabel);
            this.Name = "N5101A_N5103A_HwSystem_SelfTests";
            this.Size = new System.Drawing.Size(436, 296);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Write-only. Setting null clears m_hwSystem but leaves the previous engine and the child
		/// control's system as they were.
		/// </summary>
		public N5101A_N5103A_HwSystem HwSystem
		{
			set
			{
				m_hwSystem = value;
				
				if( m_hwSystem != null )
				{
                    // The cast gives null when the system's engine is of another type; then
                    // Troubleshooting is false and View Details does nothing.
                    m_selfTestsEngine = m_hwSystem.GetSelfTestsEngine() as N5101A_N5103A_HwSystem_SelfTestsEngine;
					testIOConnections.HwSystem = m_hwSystem;
				}
			}
		}

		/// <summary>
		/// Offers troubleshooting only when a system and an engine are present, the combined result
		/// is not a pass, and the system provides a troubleshooting wizard.
		/// </summary>
		public bool Troubleshooting
		{
			get
			{
				return m_hwSystem != null && m_selfTestsEngine != null && !m_selfTestsPassed && m_hwSystem.TroubleshootingWizard != null;
			}
		}

        public void RunSelfTests()
		{
			selfTestsLabel.Text = "";
			footerLabel.Text = "";
			viewDetailsButton.Visible = false;
			// The connection result starts the verdict and the SERDES result is ANDed in below, so
			// either failure gives false (true & false → false).
			m_selfTestsPassed = testIOConnections.BaseTestIoConnections();
			selfTestsLabel.Text = "Running internal loopback on N5103A SERDES ... ";
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Lets the cleared and updated labels repaint before the engine call, which blocks the
			// UI thread.
			Application.DoEvents();
			bool testResult = m_selfTestsEngine.RunSelfTests();
			m_selfTestsPassed &= testResult;
			selfTestsLabel.Text = selfTestsLabel.Text + " " + (testResult ? "PASS" : "FAIL");

			string[] selfTestDetails = m_selfTestsEngine.GetSelfTestDetails();
			// The button appears only when the engine returned at least one detail line.
			viewDetailsButton.Visible = selfTestDetails != null && selfTestDetails.Length > 0;
			Cursor.Current = System.Windows.Forms.Cursors.Default;

			// Troubleshooting is read here, after m_selfTestsPassed holds the final verdict, so
			// the footer matches the state that the form's Next button uses.
			footerLabel.Text = Troubleshooting ? "Click the Next button to run the troubleshooting tests." : "Click the Finish button to continue using the hardware system.";
		}

		public void TestIOConnections()
		{
			selfTestsLabel.Text = "";
			footerLabel.Text = "";
			testIOConnections.TestIOConnections();
			footerLabel.Text = "Click the Finish button to continue using the hardware system.";
		}

		private void viewDetailsButton_Click(object sender, System.EventArgs e)
		{
			if( m_selfTestsEngine != null )
			{
				SelfTestResultsForm selfTestResultsForm = new SelfTestResultsForm();
				selfTestResultsForm.SelfTestsEngine = m_selfTestsEngine;
				selfTestResultsForm.ShowDialog();
				// ShowDialog does not dispose the form, so it is disposed here once the dialog
				// closes.
				selfTestResultsForm.Dispose();
			}
		}
	}
}
