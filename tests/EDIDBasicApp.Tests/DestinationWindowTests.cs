using BRIVIRIO;
using BRIVIRIO.EDID.Infrastracture;
using BRIVIRIO.IO;
using BRIVIRIO.MonitorEdid;
using DeviceStandIn;
using Microsoft.Win32;
using System.Collections.Concurrent;
using System.Threading;
using Timer = System.Windows.Forms.Timer;

namespace EDIDBasicApp.Tests;

public class DestinationWindowTests
{
    /// <summary>
    /// Mono's Windows Forms context posts every continuation to the thread that made the first
    /// control, which need not be this test's thread; with this context the window's awaits
    /// continue on the test's thread while WaitFor runs.
    /// </summary>
    private sealed class TestThreadContext : SynchronizationContext
    {
        /// <summary>
        /// Posted continuations wait here until WaitFor runs them; Send is not overridden, so
        /// synchronous sends keep the base behaviour of running inline.
        /// </summary>
        public readonly ConcurrentQueue<(SendOrPostCallback Callback, object State)> Posted = new();

        public override void Post(SendOrPostCallback d, object state) => Posted.Enqueue((d, state));
    }

    private static void WaitFor(Func<bool> condition)
    {
        // Each wait gives the condition up to 30 seconds and polls every 20 ms; the final Assert
        // fails the test if the time ran out.
        var until = DateTime.Now.AddSeconds(30);
        while (!condition() && DateTime.Now < until)
        {
            Application.DoEvents();
            // The queue is drained in a loop because one continuation may post another.
            while (SynchronizationContext.Current is TestThreadContext context && context.Posted.TryDequeue(out var posted))
            {
                posted.Callback(posted.State);
            }
            System.Threading.Thread.Sleep(20);
        }
        Assert.True(condition());
    }

    [Fact]
    public void SearchSendAndVersionFromTheWindowReachTheUnit()
    {
        var unit = new Unit(ProductModel.SHG1U.ToID(), "5.10", false);
        var port = unit.Start("127.0.0.1", 0);
        Directory.CreateDirectory(Path.GetDirectoryName(ProgramFile.ConnectionSettingsFile));
        // StartIp and EndIp are the same loopback address, so the search covers exactly one host;
        // ConnectionType 0 is taken here as LAN.
        File.WriteAllText(ProgramFile.ConnectionSettingsFile,
            $"{{\"BaudRate\":9600,\"ComPort\":1,\"ConnectionType\":0,\"DataBits\":8,\"EndIp\":\"127.0.0.1\",\"Parity\":0,\"PortNumber\":{port},\"StartIp\":\"127.0.0.1\",\"StopBits\":1}}");
        // The current context is kept so the finally block can put it back.
        var context = SynchronizationContext.Current;
        try
        {
            var edidPair = AppEntitiesInitializer.GetEdidStoreDispatcherPair();
            var destinationsPair = AppEntitiesInitializer.GetDestinationsStoreDispatcherPair();
            var service = DestinationGroupServiceInitializer.GetService();
            using var form = new Form();
            var panel = new SendingEdidPanel();
            var strip = new StatusStrip();
            var progress = new ToolStripProgressBar();
            strip.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), progress });
            form.Controls.AddRange(new Control[] { panel, strip });
            form.Show();
            panel.Subscribe(destinationsPair, edidPair.Store, service, new SearchDestinationsProgressNotifyControlsUpdater((ToolStripStatusLabel)strip.Items[0], progress));
            // With AutoInstall off, creating controls no longer swaps in a Windows Forms context
            // over the test context that is set next.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new TestThreadContext());

            ((Button)panel.Controls.Find("btnUpdateDestinations", true).Single()).PerformClick();
            WaitFor(() => destinationsPair.Store.GetValue().Count == 1);
            var destination = destinationsPair.Store.GetValue().Single();
            Assert.Equal(("SHG1U", "5.10"), (destination.version.Model.ToID(), destination.version.FirmwareVersion));
            // Lets the search's progress reporting finish before the grid is edited.
            WaitFor(() => !progress.Visible || progress.Value == 100);

            // The copy number is raised in its editor, then Send is clicked; the message box that
            // reports the write is closed as it opens.
            var grid = (DestinationListGridView)panel.Controls.Find("destinationListGridView1", true).Single();
            WaitFor(() => grid.Rows.Count == 1);
            // Making column 4 current opens its NumericUpDown editing control, which the cast
            // below relies on.
            grid.CurrentCell = grid.Rows[0].Cells[4];
            var editor = (NumericUpDown)grid.EditingControl;
            editor.Value = 3;
            // Moving to column 5 commits the edited value and closes the editor, which the Assert
            // checks.
            grid.CurrentCell = grid.Rows[0].Cells[5];
            Assert.False(editor.Visible);
            using var closer = new Timer { Interval = 200 };
            // The timer ticks on the message loop that the modal message box keeps pumping, so it
            // can close the box that the send opens.
            closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
            closer.Start();
            // OnCellContentClick is protected, so reflection raises the click on the Send cell at
            // column 5, row 0.
            typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(5, 0) });
            // Copy number 3 selects the unit's bank EDE:3, which must now hold the program's
            // current EDID.
            Assert.Equal(edidPair.Store.GetValue(), unit.GetBank("EDE:3"));

            // A null callback is accepted because the form calls it with ?.; the constructor reads
            // the settings file written above.
            using var versionForm = new VersionInformationForm(null);
            versionForm.LoadVersion();
            Assert.Equal(("SHG1U", "5.10"), (versionForm.ModelText, versionForm.FirmwareText));

            // A search where no unit answers leaves the grid without the rows found before.
            panel.Controls.Find("txtStartIp", true).Single().Text = "127.0.0.9";
            panel.Controls.Find("txtLastIp", true).Single().Text = "127.0.0.9";
            ((Button)panel.Controls.Find("btnUpdateDestinations", true).Single()).PerformClick();
            // No unit listens at that address, so the search must end with an empty list.
            WaitFor(() => destinationsPair.Store.GetValue().Count == 0);
            WaitFor(() => grid.Rows.Count == 0);
        }
        finally
        {
            // Both are restored so later tests on this thread get the usual Windows Forms context
            // back.
            WindowsFormsSynchronizationContext.AutoInstall = true;
            SynchronizationContext.SetSynchronizationContext(context);
            unit.Stop();
            File.Delete(ProgramFile.ConnectionSettingsFile);
        }
    }

    [Fact]
    public void MonitorEdidsComeFromTheDisplayRegistry()
    {
        // A made-up display ID keeps the test's entries apart from real monitors, and the whole
        // key is deleted in the finally block.
        const string key = @"SYSTEM\CurrentControlSet\Enum\DISPLAY\TST0001";
        using (var parameters = Registry.LocalMachine.CreateSubKey(key + @"\1&1\Device Parameters"))
        {
            parameters.SetValue("EDID", TestEdid.Bytes, RegistryValueKind.Binary);
        }
        using (var parameters = Registry.LocalMachine.CreateSubKey(key + @"\2&2\Device Parameters"))
        {
            // An all-zero 128-byte EDID under a second instance, which the query must leave out.
            parameters.SetValue("EDID", new byte[128], RegistryValueKind.Binary);
        }
        try
        {
            // Single also fails if the test EDID is returned twice.
            var monitor = MonitorEdidQueryEx.GetEdidInfoGroup().Single(s => s.Edid.SequenceEqual(TestEdid.Bytes));
            Assert.Equal("TEST MONITOR", monitor.MonitorName.Trim());
            Assert.DoesNotContain(MonitorEdidQueryEx.GetEdidInfoGroup(), s => s.Edid.Length == 128 && s.Edid.All(b => b == 0));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(key);
        }
    }
}
