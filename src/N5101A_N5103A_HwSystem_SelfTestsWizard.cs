/*
 * Drives a two-page self-test wizard for the combined hardware system: a setup-instructions page,
 * then a page that runs the self-tests. The constructor hands the hardware system to the embedded
 * self-tests control and builds the instructions view from the system's self-tests engine.
 * Entering the self-test page runs the tests and shows Finish only when they did not flag
 * troubleshooting. Pressing Next on that page in the troubleshooting state opens the system's
 * troubleshooting wizard modally and forwards its result to the host form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5103.HardwareSystem;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	/// <summary>
	/// Wizard for the test N5101A_N5103A_HwSystem Self Tests.
	/// </summary>
	public class N5101A_N5103A_HwSystem_SelfTestsWizard : Base_Wizard
	{
		/// <summary>
		/// Used when the Next handler opens the troubleshooting wizard; stays null when the
		/// constructor is given null.
		/// </summary>
		private N5101A_N5103A_HwSystem m_hwSystem =  null;
		private System.Windows.Forms.TabPage selfTestsTabPage;
		private N5101A_N5103A_HwSystem_SelfTests _N5101A_N5103A_HwSystem_SelfTests;
		private System.Windows.Forms.TabPage selfTestsInstructionsTabPage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wizard for self tests of an N5101A_N5103A_HwSystem
        /// </summary>
        /// <param name="hwSystem"></param>
		public N5101A_N5103A_HwSystem_SelfTestsWizard(N5101A_N5103A_HwSystem hwSystem)
		{			
			// Must run first, because it creates the tab pages and the self-tests control that the
			// lines below configure.
			InitializeComponent();

            m_hwSystem = hwSystem;
            // With a null system the pages keep their designer captions and the instructions page
            // stays empty.
            if (hwSystem != null)
            {
                this._N5101A_N5103A_HwSystem_SelfTests.HwSystem = hwSystem;
                this.selfTestsTabPage.Text = "Run Self-Tests for " + hwSystem.SystemDescription;

                // The engine is expected to be an N5101A_N5103A_HwSystem_SelfTestsEngine; with any
                // other type the as-cast gives null and the next line throws.
                N5101A_N5103A_HwSystem_SelfTestsEngine engine = this.m_hwSystem.GetSelfTestsEngine() as N5101A_N5103A_HwSystem_SelfTestsEngine;
                N5101A_HwSystem_TestInstructions instructionsUserControl = new N5101A_HwSystem_TestInstructions(engine.GetSelfTestsSetupInstructions(), engine.GetSelfTestsSetupDiagramImage());
                instructionsUserControl.Location = new Point(8, 8);
                this.selfTestsInstructionsTabPage.Controls.Add(instructionsUserControl);
            }
		}
		/// <summary>
		/// Cleans up any resources being used.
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
            this.selfTestsTabPage = new System.Windows.Forms.TabPage();
            this._N5101A_N5103A_HwSystem_SelfTests = new Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem_SelfTests();
            this.selfTestsInstructionsTabPage = new System.Windows.Forms.TabPage();
            this.tabControl.SuspendLayout();
            this.selfTestsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.selfTestsInstructionsTabPage);
            this.tabControl.Controls.Add(this.selfTestsTabPage);
            this.tabControl.Name = "tabControl";
            // 
            // selfTestsTabPage
            // 
            this.selfTestsTabPage.Controls.Add(this._N5101A_N5103A_HwSystem_SelfTests);
            this.selfTestsTabPage.Location = new System.Drawing.Point(4, 22);
            this.selfTestsTabPage.Name = "selfTestsTabPage";
            this.selfTestsTabPage.Size = new System.Drawing.Size(454, 302);
            this.selfTestsTabPage.TabIndex = 0;
            this.selfTestsTabPage.Text = "Run Self-Tests";
            // 
            // _N5101A_N5103A_HwSystem_SelfTests
            // 
            this._N5101A_N5103A_HwSystem_SelfTests.Location = new System.Drawing.Point(14, 1);
            this._N5101A_N5103A_HwSystem_SelfTests.Name = "n5101A_HwSystem_SelfTests";
            this._N5101A_N5103A_HwSystem_SelfTests.Size = new System.Drawing.Size(436, 296);
            this._N5101A_N5103A_HwSystem_SelfTests.TabIndex = 0;
            // 
            // selfTestsInstructionsTabPage
            // 
            this.selfTestsInstructionsTabPage.Location = new System.Drawing.Point(4, 22);
            this.selfTestsInstructionsTabPage.Name = "selfTestsInstructionsTabPage";
            this.selfTestsInstructionsTabPage.Size = new System.Drawing.Size(454, 302);
            this.selfTestsInstructionsTabPage.TabIndex = 1;
            this.selfTestsInstructionsTabPage.Text = "Self-Tests Setup Instructions";
            // 
            // N5101A_N5103A_HwSystem_SelfTestsWizard
            // 
            this.Name = "N5101A_N5103A_HwSystem_SelfTestsWizard";
            this.tabControl.ResumeLayout(false);
            this.selfTestsTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Inherited fields
		public override string Description
        {
            get { return "Self-Tests Wizard"; }
        }

        /// <summary>
        /// During page changed, set visibility of the finish button.
        /// </summary>
        public override void DoPageChanged(TabPage page)
        {
            base.DoPageChanged(page);
            // This runs on every entry to the page, so going back and then forward again repeats
            // the tests.
            if (page == this.selfTestsTabPage)
            {
                // Run the tests now.
                this._N5101A_N5103A_HwSystem_SelfTests.RunSelfTests();
                // Finish is shown only when the run did not flag troubleshooting, so in that case
                // the user has to go on through Next.
                base.OnFinishButtonVisible(!this._N5101A_N5103A_HwSystem_SelfTests.Troubleshooting);
            }
        }
        #endregion

        /// <summary>
        /// Check if the troubleshooting button is pressed.
        /// </summary>
        /// <param name="page"> The current page the user is on.</param>
        /// <returns> true to allow next button to be pressed otherwise false.</returns>
        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            bool check = true;
            if ((page == this.selfTestsTabPage) 
                && (this._N5101A_N5103A_HwSystem_SelfTests.Troubleshooting))
            {
                // ShowDialog blocks until the troubleshooting wizard closes, and a form shown
                // modally is not disposed on close, so it is disposed explicitly.
                WizardMainForm tw = new WizardMainForm(this.m_hwSystem.TroubleshootingWizard);
                DialogResult drt = tw.ShowDialog();
                tw.Dispose();
                // Pass the troubleshooting result on to the hosting form
                base.OnSetDialogResult(drt);
            }
            // check is never set to false, so Next is always allowed; the troubleshooting result
            // reaches the host only through OnSetDialogResult.
            return (check);
        }
    }
}
