// Stand-in for the host program's wizard frame: the wizard base classes, the form that steps
// through a wizard's tab pages, and the N5101A troubleshooting wizard. Plain behaviour only.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
    public class Base_Wizard : UserControl
    {
        protected TabControl tabControl;

        public Base_Wizard()
        {
            tabControl = new TabControl();
            tabControl.Dock = DockStyle.Fill;
            Controls.Add(tabControl);
            Size = new Size(462, 328);
        }

        public event Action<bool> NextButtonEnable;
        public event Action NextButtonSelect;
        public event Action<bool> FinishButtonVisible;
        public event Action<DialogResult> DialogResultSet;

        public TabControl.TabPageCollection Pages
        {
            get { return tabControl.TabPages; }
        }

        public virtual string Description
        {
            get { return ""; }
        }

        public virtual void DoPageChanged(TabPage page)
        {
        }

        public virtual bool DoPageChangingNextButtonPressed(TabPage page)
        {
            return true;
        }

        internal void SelectPage(TabPage page)
        {
            tabControl.SelectedTab = page;
        }

        protected void OnNextButtonEnable(bool enable)
        {
            if (NextButtonEnable != null) NextButtonEnable(enable);
        }

        protected void OnNextButtonSelect()
        {
            if (NextButtonSelect != null) NextButtonSelect();
        }

        protected void OnFinishButtonVisible(bool visible)
        {
            if (FinishButtonVisible != null) FinishButtonVisible(visible);
        }

        protected void OnSetDialogResult(DialogResult result)
        {
            if (DialogResultSet != null) DialogResultSet(result);
        }
    }

    public abstract class Base_AddWizard : Base_Wizard
    {
        protected TabPage systemNameTabPage;
        private readonly TextBox m_systemNameTextBox;

        protected Base_AddWizard()
        {
            m_systemNameTextBox = new TextBox();
            m_systemNameTextBox.Text = "N5101A_N5103A System";
            m_systemNameTextBox.Bounds = new Rectangle(16, 40, 300, 20);
            systemNameTabPage = new TabPage("Name the hardware system");
            systemNameTabPage.Controls.Add(new Label { Text = "Hardware system name:", Bounds = new Rectangle(16, 16, 300, 20) });
            systemNameTabPage.Controls.Add(m_systemNameTextBox);
            tabControl.TabPages.Add(systemNameTabPage);
        }

        protected string GetSystemName()
        {
            return m_systemNameTextBox.Text;
        }

        protected void MoveBaseTabPagesToLast()
        {
            tabControl.TabPages.Remove(systemNameTabPage);
            tabControl.TabPages.Add(systemNameTabPage);
        }

        public abstract Base_HwSystem GetNewHwSystem();
    }

    public class Base_VerifyWizard : Base_Wizard
    {
        protected TabPage verifyTabPage;
        protected Label footerLabel;

        public Base_VerifyWizard(Base_HwSystem hwSystem)
        {
            footerLabel = new Label();
            footerLabel.Bounds = new Rectangle(8, 250, 436, 32);
            verifyTabPage = new TabPage("Verify hardware system");
            verifyTabPage.Controls.Add(footerLabel);
            tabControl.TabPages.Add(verifyTabPage);
        }

        protected void StartVerify()
        {
            footerLabel.Text = "Verifying the hardware system ...";
        }

        protected void FinishVerify()
        {
            footerLabel.Text = "Verification done. Click the Finish button.";
        }
    }

    /// <summary>Steps through a wizard's tab pages with Back, Next, Finish and Cancel.</summary>
    public class WizardMainForm : Form
    {
        private readonly Base_Wizard m_wizard;
        private readonly Button m_backButton;
        private readonly Button m_nextButton;
        private readonly Button m_finishButton;
        private int m_pageIndex;

        public WizardMainForm(Base_Wizard wizard)
        {
            m_wizard = wizard;
            Text = wizard.Description;
            ClientSize = new Size(462, 372);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(wizard);
            m_backButton = AddButton("< Back", 140, DialogResult.None);
            m_nextButton = AddButton("Next >", 220, DialogResult.None);
            m_finishButton = AddButton("Finish", 300, DialogResult.OK);
            AddButton("Cancel", 380, DialogResult.Cancel);
            m_backButton.Click += (sender, e) => ShowPage(m_pageIndex - 1);
            m_nextButton.Click += (sender, e) => NextPage();
            wizard.NextButtonEnable += enable => m_nextButton.Enabled = enable;
            wizard.NextButtonSelect += () => m_nextButton.Select();
            wizard.FinishButtonVisible += visible =>
            {
                m_finishButton.Visible = visible;
                m_nextButton.Enabled = !visible || !IsLastPage;
            };
            wizard.DialogResultSet += result => DialogResult = result;
        }

        private bool IsLastPage
        {
            get { return m_pageIndex == m_wizard.Pages.Count - 1; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ShowPage(0);
        }

        private Button AddButton(string text, int left, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.Bounds = new Rectangle(left, 338, 72, 25);
            button.DialogResult = result;
            Controls.Add(button);
            return button;
        }

        private void NextPage()
        {
            if (m_wizard.DoPageChangingNextButtonPressed(m_wizard.Pages[m_pageIndex]) && !IsLastPage)
            {
                ShowPage(m_pageIndex + 1);
            }
        }

        private void ShowPage(int index)
        {
            m_pageIndex = index;
            TabPage page = m_wizard.Pages[index];
            m_wizard.SelectPage(page);
            m_backButton.Enabled = index > 0;
            m_nextButton.Enabled = !IsLastPage;
            m_finishButton.Visible = IsLastPage;
            m_wizard.DoPageChanged(page);
        }
    }

    /// <summary>
    /// A page for the entry test and for each troubleshooting test after it, each run on Next,
    /// then a page with the probable cause of failure.
    /// </summary>
    public class N5101A_HwSystem_TroubleshootingWizard : Base_Wizard
    {
        private readonly N5101A_HwSystem_SelfTestsEngine m_engine;
        private readonly bool[] m_results;
        private readonly Label[] m_resultLabels;
        private readonly TabPage m_causePage;
        private readonly Label m_causeLabel;

        public N5101A_HwSystem_TroubleshootingWizard(N5101A_HwSystem_SelfTestsEngine engine)
        {
            m_engine = engine;
            m_results = new bool[engine.GetNumberOfTroubleshootingTests() + 1];
            m_resultLabels = new Label[m_results.Length];
            for (int i = 0; i < m_results.Length; i++)
            {
                TabPage page = new TabPage("Test " + i);
                page.Controls.Add(new Label { Text = engine.GetTestDescription(i), Bounds = new Rectangle(8, 4, 436, 32) });
                N5101A_HwSystem_TestInstructions instructions = new N5101A_HwSystem_TestInstructions(engine.GetTestInstructions(i), LoadDiagram(engine.GetTestDiagram(i)));
                instructions.Location = new Point(8, 36);
                page.Controls.Add(instructions);
                m_resultLabels[i] = new Label { Bounds = new Rectangle(8, 276, 436, 20) };
                page.Controls.Add(m_resultLabels[i]);
                tabControl.TabPages.Add(page);
            }
            m_causeLabel = new Label { Bounds = new Rectangle(8, 8, 436, 280) };
            m_causePage = new TabPage("Probable cause of failure");
            m_causePage.Controls.Add(m_causeLabel);
            tabControl.TabPages.Add(m_causePage);
        }

        public override string Description
        {
            get { return "Troubleshooting Wizard"; }
        }

        public override void DoPageChanged(TabPage page)
        {
            if (tabControl.TabPages.IndexOf(page) == 0)
            {
                m_engine.StartTroubleshootingTests();
            }
            else if (page == m_causePage)
            {
                string text = "";
                for (int i = 0; i < m_results.Length; i++)
                {
                    text += m_resultLabels[i].Text + "\n";
                }
                m_causeLabel.Text = text + "\nProbable cause of failure: " + m_engine.GetProbableCauseOfFailure(m_results);
                m_engine.EndTroubleshootingTests();
            }
        }

        public override bool DoPageChangingNextButtonPressed(TabPage page)
        {
            int i = tabControl.TabPages.IndexOf(page);
            if (i < m_results.Length)
            {
                m_results[i] = m_engine.RunTest(i);
                m_resultLabels[i].Text = "Test " + i + ": " + (m_results[i] ? "PASS" : "FAIL");
            }
            return true;
        }

        private Image LoadDiagram(string resourceName)
        {
            Stream stream = m_engine.GetType().Assembly.GetManifestResourceStream(resourceName);
            return stream == null ? null : Image.FromStream(stream);
        }
    }
}
