/*
 * Represents a hardware system made of an N5101A PCI card and an N5103A interface card, extending
 * the N5101A system with wizards, forms, property bags and a self-test engine for the pair. When
 * TestIOConnections runs, and before the self-test, troubleshooting and I/O-test forms are built,
 * it raises N5101A_N5103A_HwSystemEvent with IsActive true. Connection checks delegate to static
 * methods of N5101A_N5103A_HwSystem_SelfTestsEngine using the inherited N5101A resource. The two
 * property bags are created on first access and reused, while wizards, forms and engines are built
 * anew on every access. An HgController can be attached and read back.
 */
using System;
using System.Windows.Forms;

using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	/// <summary>
	/// Summary description for N5101A_N5103A_HwSystem.
	/// </summary>
    public class N5101A_N5103A_HwSystem : N5101A_HwSystem
	{
        /// <summary>
        /// Stays null until SetHgController is called; GetHgController returns whatever was last
        /// set, including null.
        /// </summary>
        private HgController _hgController = null;

        

        public N5101A_N5103A_HwSystem()
            : base()
        {
        }

        public N5101A_N5103A_HwSystem(string name, string n5101AName)
            : base(name, n5101AName)
        {
        }

        public N5101A_N5103A_HwSystem(string name, N5101AResource n5101A)
            : base(name, n5101A)
        {
        }
        public void SetHgController(HgController c)
        {
            _hgController = c;
        }

        public HgController GetHgController()
        {
            return _hgController;
        }

        public event N5101A_N5103A_HwSystemEventHandler N5101A_N5103A_HwSystemEvent;

        /// <summary>
        /// Raises the event only when a handler is attached, wrapping the flag in
        /// N5101A_N5103A_HwSystemEventArgs.
        /// </summary>
        public void OnN5101A_N5103A_HwSystemEvent(bool isHwSysActive)
        {
            if (N5101A_N5103A_HwSystemEvent != null)
            {
                N5101A_N5103A_HwSystemEvent(this, new N5101A_N5103A_HwSystemEventArgs(isHwSysActive));
            }
        }

        

        #region WinForm

        #region Wizard

        /// <summary>
        /// Return an AddWizard object for a N5101A/N5103A IsxSystem
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Base_AddWizard AddWizard
        {
            get
            {
                // Each read builds a new wizard bound to this system, so callers that read the
                // property twice get two instances.
                return new N5101A_N5103A_HwSystem_AddWizard(this);
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override Base_Wizard VerifyWizard
        {
            get
            {
                return new N5101A_N5103A_HwSystem_VerifyWizard(this);
            }
        }
        #endregion


        #endregion

        #region HwSystem Class Members

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public override string SystemDescription
        {
            get
            {
                // Combines the fixed PCI card text with N5103ADescription.
                return "N5101A PCI card + " + N5103ADescription;
            }
        }
        /// <summary>
        /// Hardware description of the IsxSystem
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal string N5103ADescription
        {
            get
            {
                return "N5103A High-Speed Serial Interface Card";
            }
        }

        /// <summary>
        /// return a PropertyBag object the connection properties of the hardware system
        /// </summary>
        N5101A_N5103A_HwSystem_PropertyBag _connectionDetailsPropertyBag = null;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
        {
            get
            {
                // Built once on first read and cached; the connection-details bag passes true to
                // the property bag constructor, and the system-details bag below passes false.
                if (_connectionDetailsPropertyBag == null)
                {
                    _connectionDetailsPropertyBag = new N5101A_N5103A_HwSystem_PropertyBag(this, true);
                }
                return _connectionDetailsPropertyBag;
            }
        }

        /// <summary>
        /// return a PropertyBag object the system details . 
        /// </summary>
        N5101A_N5103A_HwSystem_PropertyBag _systemDetailsPropertyBag = null;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public override HwSystemPropertyBag SystemDetailsAsPropertyBag
        {
            get
            {
                if (_systemDetailsPropertyBag == null)
                {
                    _systemDetailsPropertyBag = new N5101A_N5103A_HwSystem_PropertyBag(this, false);
                }
                return _systemDetailsPropertyBag;
            }
        }

        /// <summary>
        /// Return name of the Hardware system image for a N5103A/N5101A IsxSystem
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public override string SystemDiagram
        {
            get
            {
                return "Agilent.BasebandStudio.N5103.HardwareSystem.N5101A_N5103A_HwSystem.jpg";
            }
        }

        /// <summary>
        /// Return the selftest engine for a N5101A/N5103A IsxSystem
        /// </summary>
        public override Base_SelfTestsEngine GetSelfTestsEngine()
        {
            // Returns a new engine on every call.
            return new N5101A_N5103A_HwSystem_SelfTestsEngine(this);
        }

        /// <summary>
        /// Test the IO connections for a N5101A/N5103a IsxSystem
        /// </summary>
        public override bool TestIOConnections()
        {
            // The event is raised before the checks run; && stops after a failed N5101A check, so
            // the N5103A check runs only when the first one passes.
            OnN5101A_N5103A_HwSystemEvent(true);
            return (base.TestN5101AConnection() && TestN5103AConnection());
        }

        /// <summary>
        /// Test the Ib connection
        /// </summary>
        public static bool TestN5103AConnection(N5101AResource n5101A)
        {
            return N5101A_N5103A_HwSystem_SelfTestsEngine.TestN5103AConnection(n5101A);
        }

        /// <summary>
        /// Test the Ib connection of this N5101A/N5103A IsxSystem
        /// </summary>
        public bool TestN5103AConnection()
        {
            // Uses the N5101A resource inherited from the base class.
            return TestN5103AConnection(N5101A);
        }

        public bool TestN5103AConnectionNoDramTest()
        {
            return N5101A_N5103A_HwSystem_SelfTestsEngine.TestN5103AConnectionNoDramTest(N5101A);
        }

        public bool TestN5103Serdes()
        {
            return N5101A_N5103A_HwSystem_SelfTestsEngine.RunN5103ASerdesTest(N5101A);
        }




        /// <summary>
        /// return a wizard form running the self tests for a N5101A_N5103A_HwSystem
        /// </summary>

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        protected override System.Windows.Forms.Form SelfTestsForm
        {
            get
            {
                // Raises the event before building the form.
                OnN5101A_N5103A_HwSystemEvent(true);
                return new WizardMainForm(new N5101A_N5103A_HwSystem_SelfTestsWizard(this));
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public override Base_Wizard TroubleshootingWizard
        {
            get
            {
                OnN5101A_N5103A_HwSystemEvent(true);
                // as yields null instead of throwing when the engine returned by
                // GetSelfTestsEngine is not an N5101A_HwSystem_SelfTestsEngine.
                return new N5101A_HwSystem_TroubleshootingWizard(this.GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine);
            }
        }

        /// <summary>
        /// return a N5101A_N5103A_HwSystem_SelfTestsForm object for a HwSystem
        /// </summary>

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        protected override System.Windows.Forms.Form TestIOConnectionsForm
        {
            get
            {
                OnN5101A_N5103A_HwSystemEvent(true);
                return new N5101A_N5103A_HwSystem_SelfTestsForm(this, false);
            }
        }

        #endregion
	}

    /// <summary>
    /// Carries the active flag passed to OnN5101A_N5103A_HwSystemEvent; it is set only in the
    /// constructor and read-only afterwards.
    /// </summary>
    public class N5101A_N5103A_HwSystemEventArgs : EventArgs
    {
        public N5101A_N5103A_HwSystemEventArgs(bool b)
        {
            _isActive = b;
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
        }
    }
}
