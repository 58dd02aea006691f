/*
 * Adds an N5101A/N5103A hardware system through a tabbed wizard whose own pages select an N5101A
 * card, check its memory and test the assembled system. Page handlers read the card chosen on the
 * selection page, which is added first: the memory page tests memory on that card, and the check
 * page builds a temporary system from it. When the memory page reports that a flash upgrade is
 * needed, pressing Next opens the flash update dialog, sets the dialog result to Retry and keeps
 * the page. GetNewHwSystem builds the final system from the chosen name, card and detected DRAM
 * size.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Agilent.BasebandStudio.N5103.Hardware;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	/// <summary>
	/// Summary description for N5101A_N5103A_HwSystem_AddWizard.
	/// </summary>
    public class N5101A_N5103A_HwSystem_AddWizard : Base_AddWizard
	{
        private N5101A_N5103A_HwSystem _hwSystem = null;
        private TabPage _n5101ASelectionTabPage;
        private N5101AResourceSelection _n5101AResourceSelection;
        private TabPage _checkHwSystemTabPage;
        private N5101A_N5103A_HwSystem_TestUserControl _hwSystemChecker;
        private TabPage _n5101AMemoryTabPage;
        private N5101AMemoryDetection _n5101AMemoryDetection;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public N5101A_N5103A_HwSystem_AddWizard(N5101A_N5103A_HwSystem hwSystem)
        {
            InitializeComponent();
            _hwSystem = hwSystem;

            // Runs after InitializeComponent, once this wizard's pages are in tabControl.
            this.MoveBaseTabPagesToLast();
        }

        /// <summary>
        /// Build an HwSystem using wizard
        /// </summary>
        /// <returns></returns>
        public override Base_HwSystem GetNewHwSystem()
        {
            string systemName = GetSystemName();
            Base_HwSystem hwSystem = null;

            N5101AResource n5101A = _n5101AResourceSelection.GetN5101AResource();
            hwSystem = new N5101A_N5103A_HwSystem(systemName, n5101A);

            // True for the object just created, since N5101A_N5103A_HwSystem derives from
            // N5101A_HwSystem; the DRAM size comes from the memory detection page.
            if (hwSystem is N5101A_HwSystem)
            {
                (hwSystem as N5101A_HwSystem).DRAM = _n5101AMemoryDetection.GetDramSize();
            }

            return hwSystem;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        #region Page changing code

        /// <summary>
        /// Perform any actions required during page change
        /// </summary>
        public override void DoPageChanged(TabPage page)
        {
            base.DoPageChanged(page);

            // Next is enabled by default on every page; the selection page then disables it until
            // a card is selected.
            OnNextButtonEnable(true);

            if (page == _n5101ASelectionTabPage)
            {
                OnNextButtonEnable(_n5101AResourceSelection.IsN5101ASelected());
                OnNextButtonSelect();

            }
            else if (page == _n5101AMemoryTabPage)
            {
                _n5101AMemoryDetection.TestForMemory(_n5101AResourceSelection.GetN5101AResource());
            }
            else if (page == _checkHwSystemTabPage)
            {
                // A throwaway system is built each time the page is shown, from the current name
                // and card, only for checking; GetNewHwSystem creates the one returned.
                N5101A_N5103A_HwSystem hwSystem = new N5101A_N5103A_HwSystem(GetSystemName(), _n5101AResourceSelection.GetN5101AResource());

                _hwSystemChecker.CheckHardwareSystem(hwSystem);
            }

        }

        /// <summary>
        /// Perform any actions required before moving to the next page
        /// Specifically manages the case where we need to upgrade the flash when adding an N5101A or N5201A
        /// </summary>
        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            bool retVal = true;

            // Flash update errors are shown in a message box rather than rethrown; either way
            // Retry is set and false keeps the wizard on this page.
            if ((page == _n5101AMemoryTabPage) && (_n5101AMemoryDetection.GetU1UpgradeNeeded()))
            {
                try
                {
                    N5101A_HwSystem_UpdateFlashForm updateFlashForm = new N5101A_HwSystem_UpdateFlashForm(_n5101AResourceSelection.GetN5101AResource());
                    updateFlashForm.ShowDialog();


                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Update Flash Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                //this next call is used to kick the system out of 'Add Wizard' mode since this was used so update the Hw
                OnSetDialogResult(DialogResult.Retry);

                retVal = false;
            }
            else if (page != _checkHwSystemTabPage)
            {
                // The check page returns true directly, skipping the base class handling; every
                // other page defers to it.
                retVal = base.DoPageChangingNextButtonPressed(page);
            }


            return retVal;
        }


        #endregion


        #region WinForm Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._n5101ASelectionTabPage = new System.Windows.Forms.TabPage();
            this._n5101AResourceSelection = new Agilent.BasebandStudio.HwSystem.N5101AResourceSelection();
            this._checkHwSystemTabPage = new System.Windows.Forms.TabPage();
            this._hwSystemChecker = new N5101A_N5103A_HwSystem_TestUserControl();
            this._n5101AMemoryTabPage = new System.Windows.Forms.TabPage();
            this._n5101AMemoryDetection = new Agilent.BasebandStudio.HwSystem.N5101AMemoryDetection();
            this.tabControl.SuspendLayout();
            this._n5101ASelectionTabPage.SuspendLayout();
            this._checkHwSystemTabPage.SuspendLayout();
            // 
            // systemNameTabPage
            // 
            this.systemNameTabPage.Name = "systemNameTabPage";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this._n5101ASelectionTabPage);
            this.tabControl.Controls.Add(this._n5101AMemoryTabPage);
            this.tabControl.Controls.Add(this._checkHwSystemTabPage);
            this.tabControl.Name = "tabControl";
            // 
            // _n5101ASelectionTabPage
            // 
            this._n5101ASelectionTabPage.Controls.Add(this._n5101AResourceSelection);
            this._n5101ASelectionTabPage.Location = new System.Drawing.Point(4, 22);
            this._n5101ASelectionTabPage.Name = "_n5101ASelectionTabPage";
            this._n5101ASelectionTabPage.Size = new System.Drawing.Size(454, 302);
            this._n5101ASelectionTabPage.TabIndex = 1;
            this._n5101ASelectionTabPage.Text = "Select an N5101A PCI card";
            // 
            // _n5101AResourceSelection
            // 
            this._n5101AResourceSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._n5101AResourceSelection.Location = new System.Drawing.Point(0, 0);
            this._n5101AResourceSelection.Name = "_n5101AResourceSelection";
            this._n5101AResourceSelection.Size = new System.Drawing.Size(454, 302);
            this._n5101AResourceSelection.TabIndex = 0;
            // 
            // _checkHwSystemTabPage
            // 
            this._checkHwSystemTabPage.Controls.Add(this._hwSystemChecker);
            this._checkHwSystemTabPage.Location = new System.Drawing.Point(4, 22);
            this._checkHwSystemTabPage.Name = "_checkHwSystemTabPage";
            this._checkHwSystemTabPage.Size = new System.Drawing.Size(454, 302);
            this._checkHwSystemTabPage.TabIndex = 2;
            this._checkHwSystemTabPage.Text = "Check Hardware System";
            // 
            // _hwSystemChecker
            // 
            this._hwSystemChecker.Dock = System.Windows.Forms.DockStyle.Fill;
            this._hwSystemChecker.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._hwSystemChecker.Location = new System.Drawing.Point(0, 0);
            this._hwSystemChecker.Name = "_hwSystemChecker";
            this._hwSystemChecker.Size = new System.Drawing.Size(454, 302);
            this._hwSystemChecker.TabIndex = 0;
            // 
            // _n5101AMemoryTabPage
            // 
            this._n5101AMemoryTabPage.Controls.Add(this._n5101AMemoryDetection);
            this._n5101AMemoryTabPage.Location = new System.Drawing.Point(4, 22);
            this._n5101AMemoryTabPage.Name = "_n5101AMemoryTabPage";
            this._n5101AMemoryTabPage.Size = new System.Drawing.Size(454, 302);
            this._n5101AMemoryTabPage.TabIndex = 3;
            this._n5101AMemoryTabPage.Text = "Checking memory configuration on N5101A PCI card";
            // 
            // _n5101AMemoryDetection
            // 
            this._n5101AMemoryDetection.Location = new System.Drawing.Point(14, 8);
            this._n5101AMemoryDetection.Name = "n5101AMemoryDetection";
            this._n5101AMemoryDetection.Size = new System.Drawing.Size(436, 296);
            this._n5101AMemoryDetection.TabIndex = 0;
            // 
            // N5101A_N5103A_HwSystem_AddWizard
            // 
            this.Name = "N5101A_N5103A_HwSystem_AddWizard";
            this.tabControl.ResumeLayout(false);
            this._n5101ASelectionTabPage.ResumeLayout(false);
            this._checkHwSystemTabPage.ResumeLayout(false);

        }
		#endregion
	}
}
