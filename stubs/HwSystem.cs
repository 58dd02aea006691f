// Stand-in for the host program's hardware-system types: the base every hardware-system plug-in
// derives from, and the N5101A system that this plug-in extends. Plain behaviour only.
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>The two DRAM fittings of the N5101A card.</summary>
    public enum DramSize
    {
        Dimm_1GB_Bank0_2GB_Bank1_1GB_Bank2_2GB_Bank3,
        Dimm_1GB_Bank0_1GB_Bank1_1GB_Bank2_1GB_Bank3
    }

    public abstract class Base_HwSystem
    {
        public string Name { get; set; }

        public virtual Base_AddWizard AddWizard { get { return null; } }
        public virtual Base_Wizard VerifyWizard { get { return null; } }
        public virtual Base_Wizard TroubleshootingWizard { get { return null; } }
        public virtual string SystemDescription { get { return ""; } }
        public virtual string SystemDiagram { get { return null; } }
        public virtual HwSystemPropertyBag ConnectionDetailsAsPropertyBag { get { return null; } }
        public virtual HwSystemPropertyBag SystemDetailsAsPropertyBag { get { return null; } }
        protected virtual Form SelfTestsForm { get { return null; } }
        protected virtual Form TestIOConnectionsForm { get { return null; } }

        public virtual Base_SelfTestsEngine GetSelfTestsEngine()
        {
            return null;
        }

        public virtual bool TestIOConnections()
        {
            return false;
        }

        /// <summary>How the host shows the system's self-tests dialog.</summary>
        public DialogResult ShowSelfTestsForm()
        {
            using (Form form = SelfTestsForm)
            {
                return form.ShowDialog();
            }
        }

        /// <summary>How the host shows the system's I/O connections test dialog.</summary>
        public DialogResult ShowTestIOConnectionsForm()
        {
            using (Form form = TestIOConnectionsForm)
            {
                return form.ShowDialog();
            }
        }
    }

    public class N5101A_HwSystem : Base_HwSystem
    {
        public N5101A_HwSystem()
        {
        }

        public N5101A_HwSystem(string name, string n5101AName)
        {
            Name = name;
            N5101AName = n5101AName;
        }

        public N5101A_HwSystem(string name, N5101AResource n5101A)
            : this(name, n5101A.Name)
        {
        }

        public string N5101AName { get; set; }
        public DramSize DRAM { get; set; }
        public bool IsSimulation { get; set; }

        /// <summary>The installed card named N5101AName, or null when there is none.</summary>
        public N5101AResource N5101A
        {
            get { return N5101AResource.Find(N5101AName); }
        }

        /// <summary>True when a session on the card opens.</summary>
        public bool TestN5101AConnection()
        {
            N5101AResource n5101A = N5101A;
            if (n5101A == null)
            {
                return false;
            }
            N5101ASession session = n5101A.CreateSession();
            try
            {
                session.Open();
                session.Close();
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
    }

    public abstract class Base_SelfTestsEngine
    {
    }

    public abstract class N5101A_HwSystem_SelfTestsEngine : Base_SelfTestsEngine
    {
        protected N5101A_HwSystem m_hwSystem;

        public N5101A_HwSystem_SelfTestsEngine(N5101A_HwSystem hwSystem)
        {
            m_hwSystem = hwSystem;
        }

        public N5101AResource N5101A
        {
            get { return m_hwSystem.N5101A; }
        }

        public void SetN5101ALed(bool on)
        {
            if (N5101A != null)
            {
                N5101A.Led = on;
            }
        }

        public static DramSize TestForDram(N5101AResource n5101A)
        {
            return n5101A.Dram;
        }

        /// <summary>Detail lines of the last self-tests; this engine keeps none.</summary>
        public string[] GetSelfTestDetails()
        {
            return new string[0];
        }

        public abstract string[] GetSelfTestsSetupInstructions();
        public abstract string GetSelfTestsSetupDiagram();
        public abstract void StartTroubleshootingTests();
        public abstract void EndTroubleshootingTests();
        public abstract bool RunSelfTests();
        public abstract int GetNumberOfTroubleshootingTests();
        public abstract string GetTestDescription(int testNumber);
        public abstract string GetTestDiagram(int testNumber);
        public abstract string[] GetTestInstructions(int testNumber);
        public abstract string GetTestRepeatInstruction(int testNumber);
        public abstract bool RunTest(int testNumber);
        public abstract string GetProbableCauseOfFailure(bool[] testResults);
    }
}
