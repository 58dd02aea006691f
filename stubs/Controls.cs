// Stand-in for the host program's N5101A pages and dialogs: the I/O connections test, test
// instructions, self-test results, card selection, memory detection and flash update.
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
    public class N5101A_HwSystem_TestIOConnections : UserControl
    {
        protected N5101A_HwSystem m_hwSystem;
        protected Label testN5101AConnectionLabel = new Label { Bounds = new Rectangle(8, 8, 420, 48) };
        protected Label testN5101AForDramLabel = new Label { Bounds = new Rectangle(8, 60, 420, 48) };
        protected Label testOtherConnectionLabel = new Label { Bounds = new Rectangle(8, 112, 420, 48) };

        public N5101A_HwSystem_TestIOConnections()
        {
            Controls.Add(testN5101AConnectionLabel);
            Controls.Add(testN5101AForDramLabel);
            Controls.Add(testOtherConnectionLabel);
        }

        public N5101A_HwSystem HwSystem
        {
            get { return m_hwSystem; }
            set { m_hwSystem = value; }
        }

        protected virtual string GetOtherConnectionLabelText()
        {
            return "";
        }

        protected virtual bool TestOtherConnection()
        {
            return false;
        }

        /// <summary>Tests the N5101A connection and, once, the other connection.</summary>
        public virtual bool TestIOConnections()
        {
            if (m_hwSystem == null)
            {
                return false;
            }
            bool n5101AResult = m_hwSystem.TestN5101AConnection();
            testN5101AConnectionLabel.Text = "Testing I/O connection for N5101A PCI card " + m_hwSystem.N5101AName + " ... " + (n5101AResult ? "PASS" : "FAIL");
            bool otherResult = TestOtherConnection();
            testOtherConnectionLabel.Text = "Testing I/O connection for " + GetOtherConnectionLabelText() + " ... " + (otherResult ? "PASS" : "FAIL");
            return n5101AResult && otherResult;
        }
    }

    public class N5101A_HwSystem_TestInstructions : UserControl
    {
        public N5101A_HwSystem_TestInstructions(string[] instructions, Image diagram)
        {
            Size = new Size(436, 236);
            Controls.Add(new Label { Text = string.Join("\n", instructions), Bounds = new Rectangle(0, 0, 436, 80) });
            Controls.Add(new PictureBox { Image = diagram, Bounds = new Rectangle(0, 84, 436, 150), SizeMode = PictureBoxSizeMode.Zoom });
        }
    }

    public class SelfTestResultsForm : Form
    {
        private readonly ListBox m_details = new ListBox { Dock = DockStyle.Fill };

        public SelfTestResultsForm()
        {
            Text = "Self-Test Results";
            Controls.Add(m_details);
        }

        public N5101A_HwSystem_SelfTestsEngine SelfTestsEngine
        {
            set { m_details.Items.AddRange(value.GetSelfTestDetails()); }
        }
    }

    public class N5101AResourceSelection : UserControl
    {
        private readonly ListBox m_cards = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name" };

        public N5101AResourceSelection()
        {
            m_cards.Items.AddRange(N5101AResource.FindResources());
            if (m_cards.Items.Count > 0)
            {
                m_cards.SelectedIndex = 0;
            }
            Controls.Add(m_cards);
        }

        public N5101AResource GetN5101AResource()
        {
            return m_cards.SelectedItem as N5101AResource;
        }

        public bool IsN5101ASelected()
        {
            return GetN5101AResource() != null;
        }
    }

    public class N5101AMemoryDetection : UserControl
    {
        private readonly Label m_label = new Label { Dock = DockStyle.Fill };
        private DramSize m_dramSize;
        private bool m_u1UpgradeNeeded;

        public N5101AMemoryDetection()
        {
            Controls.Add(m_label);
        }

        /// <summary>Reads the card's DRAM fitting and whether its flash needs an update.</summary>
        public void TestForMemory(N5101AResource n5101A)
        {
            m_dramSize = N5101A_HwSystem_SelfTestsEngine.TestForDram(n5101A);
            m_u1UpgradeNeeded = n5101A.FlashUpdateNeeded;
            m_label.Text = "DRAM found: " + m_dramSize
                + (m_u1UpgradeNeeded ? "\nThe flash of the N5101A PCI card needs an update: press Next to update it." : "");
        }

        public DramSize GetDramSize()
        {
            return m_dramSize;
        }

        public bool GetU1UpgradeNeeded()
        {
            return m_u1UpgradeNeeded;
        }
    }

    public class N5101A_HwSystem_UpdateFlashForm : Form
    {
        public N5101A_HwSystem_UpdateFlashForm(N5101AResource n5101A)
        {
            Text = "Update Flash";
            ClientSize = new Size(320, 100);
            Controls.Add(new Label { Text = "Update the flash of the N5101A PCI card " + n5101A.Name + ".", Bounds = new Rectangle(8, 8, 304, 40) });
            Button updateButton = new Button { Text = "Update", Bounds = new Rectangle(124, 60, 72, 25) };
            updateButton.Click += (sender, e) =>
            {
                n5101A.FlashUpdateNeeded = false;
                DialogResult = DialogResult.OK;
            };
            Controls.Add(updateButton);
        }
    }
}
