/*
 * Steps the add, verify, self-tests and troubleshooting wizards of simulated systems page by page,
 * asserting the label text each page shows and the button events it raises. It also round-trips a
 * system through XmlSerializer to check that it reattaches to the same card.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5103.HardwareSystem;
using Xunit;

public class WizardTests
{
    [Fact]
    public void AddWizardBuildsTheSystemWithTheDramTheMemoryPageFound()
    {
        var wizard = Simulated.System("dram").AddWizard;
        TabControl.TabPageCollection pages = wizard.Pages;

        // Each page is activated before Next is pressed on it, which mimics the wizard host. Every
        // press must allow the move on.
        foreach (TabPage page in pages)
        {
            wizard.DoPageChanged(page);
            Assert.True(wizard.DoPageChangingNextButtonPressed(page));
        }
        var added = (N5101A_HwSystem)wizard.GetNewHwSystem();

        // The third page reports the failed connection caused by the dram fault, yet the wizard
        // still finishes.
        Assert.Contains("Testing N5103A Connection... FAILED", Simulated.Text(pages[2]));
        Assert.Equal("N5101A-0", added.N5101AName);
        // The built system takes the DRAM layout the wizard found on this card.
        Assert.Equal(DramSize.Dimm_1GB_Bank0_1GB_Bank1_1GB_Bank2_1GB_Bank3, added.DRAM);
    }

    [Fact]
    public void AddWizardKeepsNextDisabledWhenNoCardAnswers()
    {
        var wizard = Simulated.System("n5101a").AddWizard;
        bool? nextEnabled = null;
        // Keeps the last value the wizard sends, so the assertion sees the state after the first
        // page loads.
        wizard.NextButtonEnable += enable => nextEnabled = enable;

        wizard.DoPageChanged(wizard.Pages[0]);

        // With the "n5101a" fault no card answers, so Next must be disabled rather than left
        // untouched.
        Assert.False(nextEnabled);
    }

    [Fact]
    public void VerifyPageShowsEachConnectionWithItsResult()
    {
        var wizard = Simulated.System("auxio").VerifyWizard;

        wizard.DoPageChanged(wizard.Pages[0]);

        string text = Simulated.Text(wizard);
        // The auxio fault fails only the N5103A line and leaves the N5101A line passing.
        Assert.Contains("N5101A PCI card N5101A-0 ...  PASS", text);
        Assert.Contains("N5103A High-Speed Serial Interface Card ...  FAIL", text);
    }

    [Fact]
    public void FailingSelfTestsHideFinishAndOfferTroubleshooting()
    {
        var wizard = new N5101A_N5103A_HwSystem_SelfTestsWizard(Simulated.System("serdes"));
        bool? finishVisible = null;
        wizard.FinishButtonVisible += visible => finishVisible = visible;

        // Jumps straight to the second page, where the self-tests run on activation.
        wizard.DoPageChanged(wizard.Pages[1]);

        Assert.Contains("SERDES ...  FAIL", Simulated.Text(wizard));
        // Finds the self-tests page anywhere in the wizard's control tree.
        Assert.True(Simulated.Find<N5101A_N5103A_HwSystem_SelfTests>(wizard).Troubleshooting);
        Assert.False(finishVisible);
    }

    [Fact]
    public void TestIOConnectionsPageShowsBothConnectionsAndOffersFinish()
    {
        // The page that TestIOConnectionsForm tests with when it is first activated; the form
        // itself needs the host program as the entry assembly.
        var page = new N5101A_N5103A_HwSystem_SelfTests { HwSystem = Simulated.System() };

        page.TestIOConnections();

        string text = Simulated.Text(page);
        Assert.Contains("N5101A PCI card N5101A-0 ...  PASS", text);
        Assert.Contains("N5103A High-Speed Serial Interface Card ...  PASS", text);
        Assert.Contains("Click the Finish button", text);
    }

    [Fact]
    public void TroubleshootingWizardRunsEachTestAndShowsTheProbableCause()
    {
        var system = Simulated.System();
        var wizard = system.TroubleshootingWizard;
        int last = wizard.Pages.Count - 1;

        // Moves through every page but the last. The last page is only activated, because it shows
        // the result and has no Next.
        for (int i = 0; i < last; i++)
        {
            wizard.DoPageChanged(wizard.Pages[i]);
            Assert.True(wizard.DoPageChangingNextButtonPressed(wizard.Pages[i]));
        }
        wizard.DoPageChanged(wizard.Pages[last]);

        Assert.Equal(6, wizard.Pages.Count);
        Assert.Contains("Probable cause of failure: None. All tests passed!", Simulated.Text(wizard));
        // After the run the card's LED must be off.
        Assert.False(system.N5101A.Led);
    }

    [Fact]
    public void StoredSystemIsRestoredOnTheSameCard()
    {
        var stored = Simulated.System("dram");
        stored.DRAM = DramSize.Dimm_1GB_Bank0_1GB_Bank1_1GB_Bank2_1GB_Bank3;
        var serializer = new XmlSerializer(typeof(N5101A_N5103A_HwSystem));
        var file = new StringWriter();

        serializer.Serialize(file, stored);
        // The round trip goes through XML text only, with no file.
        var restored = (N5101A_N5103A_HwSystem)serializer.Deserialize(new StringReader(file.ToString()));

        Assert.Equal("Test system", restored.Name);
        // Same requires the restored system to hold the very resource object that the stored one
        // holds, the card that Simulated.System placed in N5101AResource.Installed, not an equal
        // copy.
        Assert.Same(stored.N5101A, restored.N5101A);
        Assert.Equal(stored.DRAM, restored.DRAM);
    }
}
