// Stand-in for the N5103A card's controller: it answers from the card's name, serial and FPGA
// version and from the SFP modules' EEPROM images (SFF-8472 layout) that the host hands in.
namespace Agilent.BasebandStudio.N5103.Hardware
{
    public enum SfpModuleOption
    {
        SFP1,
        SFP2
    }

    public abstract class HgController
    {
        public abstract void GetCpriInfo(out string name, out string serial, out string fpga);
        public abstract bool Sfp1Present { get; }
        public abstract uint Sfp1Address { set; }
        public abstract ushort Sfp1Data { get; }
        public abstract bool Sfp2Present { get; }
        public abstract uint Sfp2Address { set; }
        public abstract ushort Sfp2Data { get; }
    }

    public class HgRealHw : HgController
    {
        private readonly string m_name;
        private readonly string m_serial;
        private readonly string m_fpga;
        private readonly byte[] m_sfp1;
        private readonly byte[] m_sfp2;
        private uint m_sfp1Address;
        private uint m_sfp2Address;

        /// <param name="sfp1">The SFP1 module's EEPROM image, or null when no module is fitted.</param>
        /// <param name="sfp2">The SFP2 module's EEPROM image, or null when no module is fitted.</param>
        public HgRealHw(string name, string serial, string fpga, byte[] sfp1, byte[] sfp2)
        {
            m_name = name;
            m_serial = serial;
            m_fpga = fpga;
            m_sfp1 = sfp1;
            m_sfp2 = sfp2;
        }

        public override void GetCpriInfo(out string name, out string serial, out string fpga)
        {
            name = m_name;
            serial = m_serial;
            fpga = m_fpga;
        }

        public override bool Sfp1Present { get { return m_sfp1 != null; } }
        public override uint Sfp1Address { set { m_sfp1Address = value; } }
        public override ushort Sfp1Data { get { return m_sfp1[m_sfp1Address]; } }
        public override bool Sfp2Present { get { return m_sfp2 != null; } }
        public override uint Sfp2Address { set { m_sfp2Address = value; } }
        public override ushort Sfp2Data { get { return m_sfp2[m_sfp2Address]; } }
    }
}
