// Example host: plays the host program's part. It installs one simulated card, builds or restores
// the hardware system, and runs one job of the plug-in, clicking through its windows as a user would.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5103.Hardware;
using Agilent.BasebandStudio.N5103.HardwareSystem;

/// <summary>
/// Runs one job of the plug-in from the command line: it checks the arguments, installs the one
/// simulated card, reads the system from the --system file or builds a new one, then runs the
/// chosen job. It returns 2 for a bad command line and 0 otherwise.
/// </summary>
static class Program
{
    /// <summary>
    /// These are the accepted first arguments, and the usage text is built from this list. A job
    /// added here with no case in the switch below only prints the system lines and returns 0.
    /// </summary>
    static readonly string[] Jobs = { "check", "add", "verify", "selftests", "testio", "troubleshoot", "details" };
    /// <summary>
    /// One serializer is used both to read and to write the --system file, so a file written by
    /// "add" is the same type that later jobs read back.
    /// </summary>
    static readonly XmlSerializer SystemSerializer = new XmlSerializer(typeof(N5101A_N5103A_HwSystem));

    /// <summary>
    /// Windows Forms dialogs expect a single-threaded apartment, and every ShowDialog and timer
    /// tick below runs on this thread.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        // Holds the value of each --system, --sfp1 and --sfp2 option. If an option is repeated,
        // the later value overwrites the earlier one.
        var options = new Dictionary<string, string>();
        // The single simulated card. Each --fault is applied to it while the arguments are parsed,
        // before it is installed.
        N5101AResource card = new N5101AResource("N5101A-0");
        // The arguments must be the job name followed by whole name/value pairs, so their count
        // must be odd. For example, "check --fault dram" has 3 and passes, while "check --fault"
        // has 2 and is rejected before args[i + 1] could be read past the end.
        bool valid = args.Length % 2 == 1 && Jobs.Contains(args[0]);
        // The loop stops at the first bad pair. --fault may be repeated, and each value is applied
        // to the card in turn.
        for (int i = 1; valid && i < args.Length; i += 2)
        {
            if (args[i] == "--fault")
                valid = SetFault(card, args[i + 1]);
            else if (args[i] == "--system" || args[i] == "--sfp1" || args[i] == "--sfp2")
                options[args[i]] = args[i + 1];
            else
                valid = false;
        }
        if (!valid)
        {
            Console.Error.WriteLine("usage: Example.exe " + string.Join("|", Jobs) + " [--system FILE]"
                + " [--fault n5101a|n5103a|auxio|serdes|sync|stream|dram|flash]... [--sfp1 FILE] [--sfp2 FILE]");
            // Exit code 2 means a bad command line. A job that runs always ends with 0, even when
            // its tests print FAIL.
            return 2;
        }
        string job = args[0];
        // The card is installed only after parsing succeeds, so every lookup of installed cards
        // from here on sees it with all its faults already set.
        N5101AResource.Installed.Add(card);

        string systemFile = Option(options, "--system");
        N5101A_N5103A_HwSystem system;
        // "add" never reads the file: it builds a fresh system and may write the file afterwards,
        // so the file need not exist yet. For other jobs, a missing or malformed file throws out
        // of Main.
        if (systemFile != null && job != "add")
        {
            using (Stream stream = File.OpenRead(systemFile))
                system = (N5101A_N5103A_HwSystem)SystemSerializer.Deserialize(stream);
        }
        else
        {
            system = new N5101A_N5103A_HwSystem("Example system", card);
        }
        // The controller is set on both paths, whether the system was read or built. A missing
        // --sfp1 or --sfp2 option passes null for that slot.
        system.SetHgController(new HgRealHw("N5103A", "MY00000001", "1.0", ReadImage(options, "--sfp1"), ReadImage(options, "--sfp2")));
        // The handler is attached before any job runs, so events raised during the job are
        // printed.
        system.N5101A_N5103A_HwSystemEvent += (sender, e) => Console.WriteLine("Event: hardware system active = " + e.IsActive);

        Console.WriteLine("System: " + system.Name + " (card " + system.N5101AName + ", DRAM " + system.DRAM + "): " + system.SystemDescription);
        // This checks that the embedded resource named by SystemDiagram decodes as an image.
        Console.WriteLine("System diagram loads: " + DiagramLoads(system.SystemDiagram));
        Console.WriteLine("Plug-in version: " + typeof(N5101A_N5103A_HwSystem).Assembly.GetName().Version);

        switch (job)
        {
            case "check":
                Console.WriteLine("I/O connections: " + PassFail(system.TestIOConnections()));
                Console.WriteLine("N5103A connection, no DRAM test: " + PassFail(system.TestN5103AConnectionNoDramTest()));
                Console.WriteLine("N5103A SERDES loopback: " + PassFail(system.TestN5103Serdes()));
                break;
            case "add":
                // The wizard is kept in a local so that the new system is taken from the same
                // instance the form stepped through.
                Base_AddWizard wizard = system.AddWizard;
                // Only an OK result (Finish) produces a new system. Cancel leaves the --system
                // file untouched.
                if (Drive(new WizardMainForm(wizard).ShowDialog) == DialogResult.OK)
                {
                    N5101A_N5103A_HwSystem added = (N5101A_N5103A_HwSystem)wizard.GetNewHwSystem();
                    Console.WriteLine("New system: " + added.Name + ", card " + added.N5101AName + ", DRAM " + added.DRAM);
                    // Without --system, the new system is only printed. With it, File.Create
                    // overwrites any existing file.
                    if (systemFile != null)
                    {
                        using (Stream stream = File.Create(systemFile))
                            SystemSerializer.Serialize(stream, added);
                    }
                }
                break;
            case "verify":
                // The dialog results of the verify, selftests, testio and troubleshoot jobs are
                // printed by Drive and not otherwise used.
                Drive(new WizardMainForm(system.VerifyWizard).ShowDialog);
                break;
            case "selftests":
                Drive(system.ShowSelfTestsForm);
                break;
            case "testio":
                Drive(system.ShowTestIOConnectionsForm);
                break;
            case "troubleshoot":
                Drive(new WizardMainForm(system.TroubleshootingWizard).ShowDialog);
                break;
            case "details":
                // The cast gives access to UpdateSfpDetails. It throws InvalidCastException if the
                // property returns a bag of another type.
                N5101A_N5103A_HwSystem_PropertyBag details = (N5101A_N5103A_HwSystem_PropertyBag)system.SystemDetailsAsPropertyBag;
                details.UpdateSfpDetails();
                PrintRows("Connection details", system.ConnectionDetailsAsPropertyBag);
                PrintRows("System details", details);
                break;
        }
        return 0;
    }

    /// <summary>
    /// Turns the card's ArgumentException for an unknown fault name into false, so the usage text
    /// is printed instead of an unhandled exception.
    /// </summary>
    static bool SetFault(N5101AResource card, string fault)
    {
        try
        {
            card.SetFault(fault);
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns null for an option that was not given, which callers take to mean "not set".
    /// </summary>
    static string Option(Dictionary<string, string> options, string name)
    {
        string value;
        return options.TryGetValue(name, out value) ? value : null;
    }

    /// <summary>
    /// Returns null when the option is absent. A named file that does not exist makes
    /// File.ReadAllBytes throw.
    /// </summary>
    static byte[] ReadImage(Dictionary<string, string> options, string name)
    {
        string file = Option(options, name);
        return file == null ? null : File.ReadAllBytes(file);
    }

    /// <summary>
    /// Returns false only when the assembly has no resource of that name. Data that is not an image
    /// makes Image.FromStream throw, and a null name makes GetManifestResourceStream throw. The
    /// usings dispose the image before the stream it was decoded from.
    /// </summary>
    static bool DiagramLoads(string resourceName)
    {
        using (Stream stream = typeof(N5101A_N5103A_HwSystem).Assembly.GetManifestResourceStream(resourceName))
        using (Image image = stream == null ? null : Image.FromStream(stream))
            return image != null;
    }

    static string PassFail(bool passed)
    {
        return passed ? "PASS" : "FAIL";
    }

    /// <summary>
    /// Rows are sorted by category text, so numbered prefixes order them: "1. Connection" comes
    /// before "2. N5101A Details", but "10. X" would sort before "2. X". OrderBy is stable, so rows
    /// within a category keep the bag's order.
    /// </summary>
    static void PrintRows(string title, HwSystemPropertyBag bag)
    {
        Console.WriteLine(title + ":");
        foreach (PropertySpec row in bag.Properties.OrderBy(row => row.Category))
            Console.WriteLine("  " + row.Category + " | " + row.Name + " | " + bag.GetPropertyValue(row));
    }

    /// <summary>
    /// Shows a dialog and clicks through it as a user would: every half second the newest open
    /// window has its text printed, then Update, Finish, Next or, when none can be pressed, Cancel clicked.
    /// </summary>
    static DialogResult Drive(Func<DialogResult> showDialog)
    {
        // The three sets start empty on each call: forms already activated, forms whose tick is
        // still being handled, and texts already printed. The timer is started before ShowDialog,
        // whose modal loop keeps processing messages, so ticks fire while the dialog is open.
        // Disposing the timer afterwards stops it.
        using (StartClicking(new HashSet<Form>(), new HashSet<Form>(), new HashSet<string>()))
        {
            DialogResult result = showDialog();
            Console.WriteLine("Dialog result: " + result);
            return result;
        }
    }

    /// <summary>
    /// The caller owns the returned timer and must dispose it. Each tick starts a nested timer that
    /// shares the same three sets.
    /// </summary>
    static Timer StartClicking(HashSet<Form> seen, HashSet<Form> busy, HashSet<string> printed)
    {
        var timer = new Timer { Interval = 500 };
        timer.Tick += (sender, e) =>
        {
            // Takes the last entry in Application.OpenForms as the newest window, so a dialog
            // opened by a click is handled before the form that opened it.
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault();
            // Add returns false while an outer tick is still inside a click on this form, for
            // example while a modal dialog it opened is showing. This keeps the same form from
            // being handled twice at once.
            if (form == null || !busy.Add(form))
                return;
            // Mono's timer does not tick inside its own handler: a new one clicks through any
            // dialog that this click opens.
            using (StartClicking(seen, busy, printed))
            {
                // The finally block removes the form from busy even if a click throws. Otherwise
                // every later tick would skip that form.
                try
                {
                    // With no window manager under Xvfb no window is ever activated: do it once,
                    // as a window manager would when the window comes up.
                    if (seen.Add(form) && Form.ActiveForm != form)
                        typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
                    // The text is printed before clicking, so each page's labels appear before the
                    // page changes.
                    PrintText(form, printed);
                    // Buttons are tried in order, and Cancel is chosen only when none of the
                    // others is visible and enabled. On a middle wizard page Finish is hidden, so
                    // Next is clicked; on the last page Finish wins. Texts must match exactly,
                    // including "Next >".
                    Button button = new[] { "Update", "Finish", "Next >", "Cancel" }
                        .Select(text => FindButton(form, text)).FirstOrDefault(found => found != null);
                    if (button != null)
                    {
                        Console.WriteLine("[" + button.Text + "]");
                        // PerformClick runs the Click handlers synchronously. If a handler shows a
                        // modal dialog, the call returns only after that dialog closes, which is
                        // why a nested timer is running.
                        button.PerformClick();
                    }
                }
                finally
                {
                    busy.Remove(form);
                }
            }
        };
        timer.Start();
        return timer;
    }

    /// <summary>
    /// Walks the controls depth first. A hidden control is skipped together with all its children,
    /// because the recursion sits after the visibility check.
    /// </summary>
    static void PrintText(Control control, HashSet<string> printed)
    {
        foreach (Control child in control.Controls)
        {
            if (!child.Visible)
                continue;
            // ListBox items go through GetItemText, so the list's DisplayMember is honoured.
            // Controls other than labels and list boxes contribute an empty string.
            string text = child is Label ? child.Text : child is ListBox ? string.Join(", ", ((ListBox)child).Items.Cast<object>().Select(((ListBox)child).GetItemText)) : "";
            // The emptiness test uses the trimmed text, but the printed set is keyed on the
            // untrimmed text. Two texts that differ only in surrounding spaces are therefore
            // printed twice.
            if (text.Trim().Length > 0 && printed.Add(text))
                Console.WriteLine(text.Trim());
            PrintText(child, printed);
        }
    }

    /// <summary>
    /// Depth-first search that returns the first visible, enabled Button whose text matches
    /// exactly, or null if there is none.
    /// </summary>
    static Button FindButton(Control control, string text)
    {
        foreach (Control child in control.Controls)
        {
            // A child Button is checked itself and never searched into. Any other child is
            // searched recursively, and a button found that way already matches, so the check
            // below passes for it.
            Button button = child as Button ?? FindButton(child, text);
            if (button != null && button.Text == text && button.Visible && button.Enabled)
                return button;
        }
        return null;
    }
}
