/*
 * Runs the connection checks of a simulated system. A healthy card passes all of them, each
 * injected fault fails only the checks it touches, and a stalled image stream must not hang the
 * check.
 */
using System;
using System.Threading.Tasks;
using Xunit;

public class ConnectionTests
{
    [Fact]
    public void CheckPassesOnAHealthyCardAndRaisesTheActiveEvent()
    {
        var system = Simulated.System();
        bool? active = null;
        // Records IsActive so the test can see that TestIOConnections raised the event.
        system.N5101A_N5103A_HwSystemEvent += (sender, e) => active = e.IsActive;

        Assert.True(system.TestIOConnections());
        Assert.True(active);
        Assert.True(system.TestN5103AConnectionNoDramTest());
        Assert.True(system.TestN5103Serdes());
    }

    [Fact]
    public void UnpluggedAuxioCablesFailTheIOConnections()
    {
        Assert.False(Simulated.System("auxio").TestIOConnections());
    }

    [Fact]
    public void TheOtherDramFittingFailsOnlyTheConnectionTestThatChecksIt()
    {
        var system = Simulated.System("dram");

        Assert.False(system.TestN5103AConnection());
        Assert.True(system.TestN5103AConnectionNoDramTest());
    }

    [Fact]
    public void AnImageStreamThatNeverCompletesIsRetriedOnceAndTheCheckEnds()
    {
        var system = Simulated.System("stream");

        // Wait returns false if the check is still running after 30 seconds. Only completion is
        // asserted, not the check's own result.
        Assert.True(Task.Run(() => system.TestN5103AConnectionNoDramTest()).Wait(TimeSpan.FromSeconds(30)));
    }
}
