/*
 * Extends the base verify wizard with an I/O-connection test control placed on the inherited
 * verify page. Entering that page runs StartVerify, the connection tests and FinishVerify, in that
 * order.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5103.HardwareSystem;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	public class N5101A_N5103A_HwSystem_VerifyWizard : Base_VerifyWizard
	{
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private N5101A_N5103A_HwSystem_TestIOConnections testIOConnections;

		public N5101A_N5103A_HwSystem_VerifyWizard(N5101A_HwSystem hwSystem) : base(hwSystem)
		{			
			InitializeComponent();
			// Must follow InitializeComponent, which creates the control and sets its HwSystem to
			// null; an earlier assignment would be overwritten.
			this.testIOConnections.HwSystem = hwSystem;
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
            this.testIOConnections = new N5101A_N5103A_HwSystem_TestIOConnections();
            this.verifyTabPage.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // verifyTabPage
            // 
            this.verifyTabPage.Controls.Add(this.testIOConnections);
            this.verifyTabPage.Name = "verifyTabPage";
            this.verifyTabPage.Text = "Verify hardware system";
            this.verifyTabPage.Controls.SetChildIndex(this.testIOConnections, 0);
            this.verifyTabPage.Controls.SetChildIndex(this.footerLabel, 0);
            // 
            // footerLabel
            // 
            this.footerLabel.Name = "footerLabel";
            // 
            // tabControl
            // 
            this.tabControl.Name = "tabControl";
            // 
            // testIOConnections
            // 
            this.testIOConnections.HwSystem = null;
            this.testIOConnections.Location = new System.Drawing.Point(8, 20);
            this.testIOConnections.Name = "testIOConnections";
            this.testIOConnections.Size = new System.Drawing.Size(436, 190);
            this.testIOConnections.TabIndex = 155;
            // 
            // N5101A_N5103A_HwSystem_VerifyWizard
            // 
            this.Name = "N5101A_N5103A_HwSystem_VerifyWizard";
            this.verifyTabPage.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Inherited fields
		public override void DoPageChanged(TabPage page)
		{
			base.DoPageChanged(page);
			if (page == this.verifyTabPage)
			{
                this.StartVerify();
                // Runs synchronously, so FinishVerify comes only after every connection test,
                // retries included, has finished.
                this.testIOConnections.TestIOConnections();
                this.FinishVerify();
            }
		}
		#endregion
	}

}
