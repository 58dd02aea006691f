using System.Linq;
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5103.HardwareSystem;
using Xunit;

// The self-tests share one static session and the forms one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A system on the one installed simulated card, in the states that --fault sets.</summary>
static class Simulated
{
    public static N5101A_N5103A_HwSystem System(params string[] faults)
    {
        N5101AResource card = new N5101AResource("N5101A-0");
        foreach (string fault in faults)
        {
            card.SetFault(fault);
        }
        N5101AResource.Installed.Clear();
        N5101AResource.Installed.Add(card);
        return new N5101A_N5103A_HwSystem("Test system", card);
    }

    /// <summary>The text of every label in the control, one a line.</summary>
    public static string Text(Control control)
    {
        return string.Concat(control.Controls.Cast<Control>().Select(child => (child is Label ? child.Text + "\n" : "") + Text(child)));
    }

    public static T Find<T>(Control control) where T : Control
    {
        return control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(found => found != null);
    }
}
