/*
 * Checks the self-test engines on simulated cards. It also checks how the troubleshooting engine
 * turns its per-test results into one probable-cause text for each injected fault.
 */
using System.Linq;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5103.HardwareSystem;
using Xunit;

public class SelfTestsEngineTests
{
    [Fact]
    public void SelfTestsPassOnAHealthyCardAndFailWithABrokenSerdesLoopback()
    {
        // Both the "serdes" and the "sync" faults must make RunSelfTests fail.
        Assert.True(((N5101A_HwSystem_SelfTestsEngine)Simulated.System().GetSelfTestsEngine()).RunSelfTests());
        Assert.False(((N5101A_HwSystem_SelfTestsEngine)Simulated.System("serdes").GetSelfTestsEngine()).RunSelfTests());
        Assert.False(((N5101A_HwSystem_SelfTestsEngine)Simulated.System("sync").GetSelfTestsEngine()).RunSelfTests());
    }

    [Theory]
    [InlineData("n5101a", "N5101A card is not functioning properly.")]
    [InlineData("dram", "N5103A card is not functioning properly.")]
    [InlineData("auxio", "Either N5103A card or the cabling")]
    [InlineData("n5103a", "Either N5103A card or the cabling")]
    [InlineData("serdes", "Serdes on the N5103A card is not functioning properly.")]
    public void TroubleshootingTestsOnAFaultyCardGiveItsProbableCause(string fault, string cause)
    {
        var engine = (N5101A_N5103A_HwSystem_SelfTestsEngine)Simulated.System(fault).GetSelfTestsEngine();

        // Runs every test from 0 through the reported count inclusive. The array then has one
        // entry per index that GetProbableCauseOfFailure reads.
        bool[] results = Enumerable.Range(0, engine.GetNumberOfTroubleshootingTests() + 1).Select(engine.RunTest).ToArray();

        Assert.StartsWith(cause, engine.GetProbableCauseOfFailure(results));
    }

    [Fact]
    public void TheProbableCauseIsTheFirstFailureThatExplainsTheOthers()
    {
        // Built directly on a healthy system, because only the mapping from results to a cause is
        // under test here.
        var engine = new N5101A_N5103A_HwSystem_SelfTestsEngine(Simulated.System());
        string Cause(params bool[] results) => engine.GetProbableCauseOfFailure(results);

        // A four-entry array gives "Unknown". In the five-entry cases, entries 1 to 4 decide the
        // cause. For example, 2 alone failing blames the N5103A card, 2 and 3 failing blames the
        // card or cabling, 3 and 4 failing blames the AUXIO cables, and 4 alone failing blames the
        // Serdes.
        Assert.Equal("Unknown", Cause(true, true, true, true));
        Assert.Equal("N5101A card is not functioning properly.", Cause(false, false, false, false, false));
        Assert.Equal("N5103A card is not functioning properly.", Cause(false, true, false, true, true));
        Assert.StartsWith("Either N5103A card or the cabling", Cause(false, true, false, false, true));
        Assert.Equal("AUXIO cables are not connected properly or are faulty.", Cause(false, true, true, false, false));
        Assert.Equal("Serdes on the N5103A card is not functioning properly.", Cause(false, true, true, true, false));
        Assert.Equal("None. All tests passed!", Cause(false, true, true, true, true));
    }
}
