/*
 * A fixed dialog that hosts the self-tests control as one wizard step, in either self-test mode or
 * I/O-connection mode. The two-argument constructor chooses the mode, gives the hardware system to
 * the control and sets the titles. The first Activated event then runs the chosen test and labels
 * the Next button. The button's text carries the outcome: a click opens the system's
 * troubleshooting wizard only when the text reads "Next >". The button's OK result then closes
 * this form after the handler returns.
 */
namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	using System;
	using System.Drawing;
    using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Agilent.BasebandStudio.HwSystem;

	public class N5101A_N5103A_HwSystem_SelfTestsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox footerGroupBox;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label pageDescriptionLabel;
		private System.Windows.Forms.Label pageTitleLabel;
		private System.Windows.Forms.GroupBox headerBox;
		private Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem_SelfTests n5101A_n5103A_HwSystem_SelfTests;
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Activated fires each time the form regains focus; this flag limits the test run to the
		/// first activation.
		/// </summary>
		private bool m_firstActivated = true;

		private bool m_runSelfTests = false;

		private Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem m_hwSystem = null;

		public N5101A_N5103A_HwSystem_SelfTestsForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // add the ICO file to let us see the correct icon on the windows main taskbar
            System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetEntryAssembly();
            // The names come from the entry assembly, so the icon is the App.ico that the running
            // executable embeds. If none matches, the default icon stays.
            string[] resources = thisExe.GetManifestResourceNames();

            System.IO.Stream file;
            foreach (string resourceName in resources)
            {
                // Takes the last resource whose name ends in App.ico; the icon reads its stream
                // whole, so each stream is closed at once.
                if (resourceName.EndsWith("App.ico"))
                {
                    file = thisExe.GetManifestResourceStream(resourceName);
                    if (file != null)
                    {
                        this.Icon = new System.Drawing.Icon(file);
                        file.Close();
                    }//end if file not null
                }//end if found the correct item
            }// end foreach resource...
		}

		/// <summary>
		/// Chaining to this() builds the controls first. The control must receive the system here,
		/// before the form is shown, because activation runs the tests against it.
		/// </summary>
		public N5101A_N5103A_HwSystem_SelfTestsForm(N5101A_N5103A_HwSystem hwSystem, bool runSelfTests) : this()
		{
			this.m_runSelfTests = runSelfTests;
			this.m_hwSystem = hwSystem;

			n5101A_n5103A_HwSystem_SelfTests.HwSystem = hwSystem;

			// With a null system, the designer's default texts stay in place.
			if (hwSystem != null)
			{
				// For example, runSelfTests true gives "Self-Tests Wizard" and the page title
				// "Step 1 of Self-Tests Wizard".
				this.Text = (this.m_runSelfTests ? "Self-Tests" : "Test I/O Connections") + " Wizard";
				pageTitleLabel.Text = "Step 1 of " + this.Text;
				pageDescriptionLabel.Text = (this.m_runSelfTests ? "Run Self-Tests" : "Test I/O connections") + " for " + hwSystem.SystemDescription;
			}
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
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.footerGroupBox = new System.Windows.Forms.GroupBox();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.pageDescriptionLabel = new System.Windows.Forms.Label();
			this.pageTitleLabel = new System.Windows.Forms.Label();
			this.headerBox = new System.Windows.Forms.GroupBox();
			this.n5101A_n5103A_HwSystem_SelfTests = new Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem_SelfTests();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// nextButton
			// 
			this.nextButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.nextButton.Font = new System.Drawing.Font("Verdana", 8F);
			this.nextButton.Location = new System.Drawing.Point(270, 402);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(72, 25);
			this.nextButton.TabIndex = 85;
			this.nextButton.Text = "Next >";
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Verdana", 8F);
			this.cancelButton.Location = new System.Drawing.Point(368, 402);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72, 25);
			this.cancelButton.TabIndex = 86;
			this.cancelButton.Text = "Cancel";
			// 
			// footerGroupBox
			// 
			this.footerGroupBox.Location = new System.Drawing.Point(-8, 386);
			this.footerGroupBox.Name = "footerGroupBox";
			this.footerGroupBox.Size = new System.Drawing.Size(496, 8);
			this.footerGroupBox.TabIndex = 88;
			this.footerGroupBox.TabStop = false;
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.headerPanel.Controls.Add(this.pageDescriptionLabel);
			this.headerPanel.Controls.Add(this.pageTitleLabel);
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(496, 82);
			this.headerPanel.TabIndex = 104;
			// 
			// pageDescriptionLabel
			// 
			this.pageDescriptionLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageDescriptionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.pageDescriptionLabel.Location = new System.Drawing.Point(56, 40);
			this.pageDescriptionLabel.Name = "pageDescriptionLabel";
			this.pageDescriptionLabel.Size = new System.Drawing.Size(360, 32);
			this.pageDescriptionLabel.TabIndex = 1;
			this.pageDescriptionLabel.Text = "Run Self-Tests";
			// 
			// pageTitleLabel
			// 
			this.pageTitleLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageTitleLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.pageTitleLabel.Location = new System.Drawing.Point(16, 16);
			this.pageTitleLabel.Name = "pageTitleLabel";
			this.pageTitleLabel.Size = new System.Drawing.Size(400, 16);
			this.pageTitleLabel.TabIndex = 0;
			this.pageTitleLabel.Text = "Step 1 of Self-Tests Wizard:";
			// 
			// headerBox
			// 
			this.headerBox.Location = new System.Drawing.Point(-8, 82);
			this.headerBox.Name = "headerBox";
			this.headerBox.Size = new System.Drawing.Size(510, 3);
			this.headerBox.TabIndex = 105;
			this.headerBox.TabStop = false;
			// 
			// n5101A_n5103A_HwSystem_SelfTests
			// 
			this.n5101A_n5103A_HwSystem_SelfTests.Location = new System.Drawing.Point(8, 85);
			this.n5101A_n5103A_HwSystem_SelfTests.Name = "n5101A_n5103A_HwSystem_SelfTests";
			this.n5101A_n5103A_HwSystem_SelfTests.Size = new System.Drawing.Size(436, 296);
			this.n5101A_n5103A_HwSystem_SelfTests.TabIndex = 106;
			// 
			// N5101A_N5103A_HwSystem_SelfTestsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(458, 433);
			this.Controls.Add(this.n5101A_n5103A_HwSystem_SelfTests);
			this.Controls.Add(this.headerBox);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.footerGroupBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.nextButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "n5101A_n5103A_HwSystem_SelfTestsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Self-Tests Wizard";
			this.Activated += new System.EventHandler(this.n5101A_n5103A_HwSystem_SelfTestsForm_Activated);
			this.headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void n5101A_n5103A_HwSystem_SelfTestsForm_Activated(object sender, System.EventArgs e)
		{
			if (m_firstActivated)
			{
				m_firstActivated = false;
				if (m_runSelfTests)
				{
					n5101A_n5103A_HwSystem_SelfTests.RunSelfTests();
					// Troubleshooting is read only after the run, so the button offers "Next >"
					// only when a failure can be troubleshot.
					nextButton.Text = n5101A_n5103A_HwSystem_SelfTests.Troubleshooting ? "Next >" : "Finish";
				}
				else
				{
					// I/O-connection mode never offers troubleshooting, so the button always
					// finishes.
					nextButton.Text = "Finish";
					n5101A_n5103A_HwSystem_SelfTests.TestIOConnections();
				}
			}
		}

		private void nextButton_Click(object sender, System.EventArgs e)
		{
			// The text compared here is the one set in the Activated handler, so the wizard opens
			// only when Troubleshooting was true. That check already confirmed that
			// TroubleshootingWizard is not null.
			if (nextButton.Text == "Next >")
			{
				Form wizard = new WizardMainForm(m_hwSystem.TroubleshootingWizard);
				// The wizard runs modally inside the click, so this form closes only after the
				// wizard is dismissed.
				wizard.ShowDialog();
				wizard.Dispose();
			}
		}
	}
}
