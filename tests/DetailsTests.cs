/*
 * Builds the system details property bag from a simulated card plus a controller with given
 * serial, FPGA version and SFP EEPROM images, then reads single rows by category and name. The
 * tests check how each EEPROM byte is decoded into text, how a missing module or a simulation-only
 * system shows "N/A", and what the connection view shows.
 */
using System.Linq;
using System.Text;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.HardwareSystem;
using Xunit;

public class DetailsTests
{
    /// <summary>An SFF-8472 EEPROM image with the given bytes set.</summary>
    static byte[] Eeprom(params int[] addressValuePairs)
    {
        // The image is 256 bytes, and the vendor name fills the 16 bytes from address 20. Every
        // other byte is zero unless a pair sets it.
        byte[] image = new byte[256];
        Encoding.ASCII.GetBytes("TEST VENDOR     ").CopyTo(image, 20);
        // Arguments are read as address, value pairs. An odd count throws on the missing value,
        // and values above 255 are truncated by the byte cast.
        for (int i = 0; i < addressValuePairs.Length; i += 2)
        {
            image[addressValuePairs[i]] = (byte)addressValuePairs[i + 1];
        }
        return image;
    }

    static HwSystemPropertyBag Details(N5101A_N5103A_HwSystem system, byte[] sfp1, byte[] sfp2)
    {
        // A null image stands for an absent SFP module.
        system.SetHgController(new HgRealHw("N5103A", "SN123", "2.1", sfp1, sfp2));
        var bag = (N5101A_N5103A_HwSystem_PropertyBag)system.SystemDetailsAsPropertyBag;
        // The SFP rows are only filled by this call, so it must run before any SFP value is read.
        bag.UpdateSfpDetails();
        return bag;
    }

    static string Value(HwSystemPropertyBag bag, string category, string name)
    {
        // Single throws unless exactly one row matches, so category and name must match exactly,
        // including the trailing space that SFP2 row names carry.
        return bag.GetPropertyValue(bag.Properties.Single(row => row.Category == category && row.Name == name));
    }

    [Fact]
    public void DetailsShowTheCardAndTheSfpModuleDecodedFromItsEeprom()
    {
        // Each pair traces to one asserted row, e.g. address 0 = 3 gives "SFP transceiver", and
        // address 12 = 25 gives 25 × 100 = "2500 MBits/sec". Address 8 = 0x40 and address 10 =
        // 0x05 each set two bits, so two texts are joined with "; ".
        var bag = Details(Simulated.System(), Eeprom(0, 3, 1, 4, 2, 7, 5, 0x10, 7, 0x42, 8, 0x40, 9, 0x04, 10, 0x05, 11, 1, 12, 25), null);

        Assert.Equal("N5101A-0", Value(bag, "1. Connection", "N5101A PCI Card"));
        Assert.Equal("SN123", Value(bag, "3. N5103A Details", "Serial Number"));
        Assert.Equal("2.1", Value(bag, "3. N5103A Details", "FPGA Version Number"));
        const string sfp1 = "4. SFP1 Details";
        Assert.Equal("SFP transceiver", Value(bag, sfp1, "Identifier"));
        Assert.Equal("4", Value(bag, sfp1, "Extended Identifier"));
        Assert.Equal("LC", Value(bag, sfp1, "Connector"));
        Assert.Equal("OC12, single mode short reach. ", Value(bag, sfp1, "Transceiver, SONET Compliance Codes"));
        Assert.Equal("short distance", Value(bag, sfp1, "Transceiver, Fibre Channel link length"));
        Assert.Equal("Longwave laser; Shortwave laser w/o OFC", Value(bag, sfp1, "Transceiver, Fibre Channel transmitter technology"));
        Assert.Equal("Multi-mode, 50m", Value(bag, sfp1, "Transceiver, Fibre Channel transmission media"));
        Assert.Equal("200 MBytes/Sec; 100 MBytes/Sec", Value(bag, sfp1, "Transceiver, Fibre Channel speed"));
        Assert.Equal("8B10B", Value(bag, sfp1, "Encoding"));
        Assert.Equal("2500 MBits/sec", Value(bag, sfp1, "Nominal Bit Rate"));
        Assert.Equal("TEST VENDOR     ", Value(bag, sfp1, "Vendor Name"));
        // With no SFP2 image, every SFP2 row reads "N/A".
        Assert.All(bag.Properties.Where(row => row.Category == "5. SFP2 Details"), row => Assert.Equal("N/A", bag.GetPropertyValue(row)));
    }

    [Fact]
    public void DecodeTablesNameReservedAndVendorSpecificCodesAndJoinSeveralBits()
    {
        // Unassigned codes decode to "Reserved", and a SONET byte with no bits set gives "N/A". In
        // SFP2, address 7 = 0x30 sets two link-length bits, joined with " ; " (a space before the
        // semicolon).
        var bag = Details(Simulated.System(), Eeprom(0, 4, 2, 12, 11, 5), Eeprom(0, 128, 2, 34, 4, 0x05, 5, 0x40, 7, 0x30));

        Assert.Equal("Reserved", Value(bag, "4. SFP1 Details", "Identifier"));
        Assert.Equal("Reserved", Value(bag, "4. SFP1 Details", "Connector"));
        Assert.Equal("Reserved", Value(bag, "4. SFP1 Details", "Encoding"));
        Assert.Equal("N/A", Value(bag, "4. SFP1 Details", "Transceiver, SONET Compliance Codes"));
        Assert.Equal("Vendor specific", Value(bag, "5. SFP2 Details", "Identifier "));
        Assert.Equal("Reserved", Value(bag, "5. SFP2 Details", "Connector "));
        Assert.Equal("OC 48, long reach; OC 48, short reach; OC12, single mode long reach", Value(bag, "5. SFP2 Details", "Transceiver, SONET Compliance Codes "));
        Assert.Equal("intermediate distance ; long distance", Value(bag, "5. SFP2 Details", "Transceiver, Fibre Channel link length "));
    }

    [Fact]
    public void ASimulatedSystemShowsOnlyItsN5101ARows()
    {
        var system = Simulated.System();
        system.IsSimulation = true;

        var bag = Details(system, Eeprom(0, 3), null);

        Assert.Equal("N5101A-0", Value(bag, "1. Connection", "N5101A PCI Card"));
        Assert.Equal("Dimm_1GB_Bank0_2GB_Bank1_1GB_Bank2_2GB_Bank3", Value(bag, "2. N5101A Details", "DRAM"));
        // With IsSimulation set, every row after the first two is "N/A", even though an SFP1 image
        // was supplied.
        Assert.All(bag.Properties.Skip(2), row => Assert.Equal("N/A", bag.GetPropertyValue(row)));
    }

    [Fact]
    public void TheConnectionViewShowsTheN5101AConnectionOnly()
    {
        var bag = Simulated.System().ConnectionDetailsAsPropertyBag;

        // The connection bag holds exactly one row.
        Assert.Equal("N5101A PCI Card", bag.Properties.Single().Name);
        Assert.Equal("N5101A-0", bag.GetPropertyValue(bag.Properties.Single()));
    }
}
