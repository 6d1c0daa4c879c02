using System;
using System.Linq;
using System.Windows.Forms;
using WFModuleStandIn;
using Xunit;

namespace WF2KUtility.Tests
{
    public class NetworkConfigTests
    {
        static void DeviceConfig(MainForm main, Action<NetworkConfig> script)
        {
            // The dialog is modal, so the script runs from a timer inside its message loop.
            Ui.Modal<NetworkConfig>(() => Ui.Click(main, "btnDeviceConfig_Click"), script);
        }

        [Fact]
        public void DeviceConfigShowsTheModulesNetworkAndSetsANewSsidAndIpThatTheNextScanShows()
        {
            using (StandIn modules = Ui.Modules("WF-2019@127.0.0.1", "WF-2017@127.0.0.2"))
            {
                TCPSocket socket = null;
                Ui.Run(() =>
                {
                    MainForm main = Ui.Main();
                    socket = Ui.Get<TCPSocket>(main, "TCPSoc");
                    DeviceConfig(main, form =>
                    {
                        Assert.Equal("127.0.0.1", Ui.Get<TextBox>(form, "txtIP").Text);
                        Assert.Equal("255.255.255.0", Ui.Get<TextBox>(form, "txtMask").Text);
                        Assert.Equal("1C:95:5D:00:00:01", Ui.Get<TextBox>(form, "txtMAC").Text);
                        Assert.Equal("WF-2019", Ui.Get<TextBox>(form, "txtSSID").Text);
                        Assert.Equal("12345678", Ui.Get<TextBox>(form, "txtWLK").Text);
                        Assert.Equal(6, Ui.Get<NumericUpDown>(form, "numWLCH").Value);
                        Ui.Get<TextBox>(form, "txtSSID").Text = "Plant-7";
                        Ui.Get<TextBox>(form, "txtIP").Text = "127.0.0.9";
                        Ui.Click(form, "btnSet_Click");
                        Assert.Contains("Network Configuration Done !", Ui.Log(form));
                    });
                    // Setting the network drops the main form's TCP connection.
                    Assert.False(socket.bConnected);
                    // A fresh scan shows the first module at its new address, while the second
                    // module stays unchanged.
                    Ui.Scan(main);
                    DataGridView grid = Ui.Get<DataGridView>(main, "dgvDeviceList");
                    Assert.Equal(new[] { "127.0.0.9", "127.0.0.2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
                    main.Close();
                });
                // The SSID sits in 20 blocks from 87 on, one character per block, padded with
                // NULs.
                Assert.Equal("Plant-7", new string(Enumerable.Range(87, 20).Select(i => (char)modules.Modules[0].Block(i)).ToArray()).TrimEnd('\0'));
                Assert.Equal(1, modules.Modules[0].Saves);
            }
        }

        [Fact]
        public void DiagnosticsNetworkConfigurationUsesItsConnectionAndThePollingGoesOn()
        {
            using (StandIn modules = Ui.Modules("WF-2019@127.0.0.1", "WF-2017@127.0.0.2"))
                Ui.Run(() =>
                {
                    MainForm main = Ui.Main();
                    Ui.Diagnostic<formDiagnostic_2017>(main, "127.0.0.2", diagnostic =>
                    {
                        NetworkConfig shown = null;
                        Ui.Modal<NetworkConfig>(() => { Ui.Click(diagnostic, "btnConfig_Click"); Assert.True(shown.IsDisposed); }, form =>
                        {
                            shown = form;
                            Assert.Equal("WF-2017 NetworkConfig (127.0.0.2)", form.Text);
                            Assert.Equal("127.0.0.2", Ui.Get<TextBox>(form, "txtIP").Text);
                            Ui.Get<NumericUpDown>(form, "numWLCH").Value = 11;
                            Ui.Click(form, "btnSet_Click");
                            Assert.Contains("Network Configuration Done !", Ui.Log(form));
                        });
                        // The channel set in the dialog lands in block 22 of the second module.
                        Assert.Equal(11, modules.Modules[1].Block(22));
                        lock (modules.Modules[1]) modules.Modules[1].Input[0] = 0x0100;
                        // An input of 0x0100 (256) shows as 0.0781, which proves polling resumed
                        // after the dialog closed.
                        Assert.True(Ui.WaitFor(() => Ui.Column(diagnostic, 2)[0] == "0.0781"));
                        Assert.EndsWith("- Connect", diagnostic.Text);
                    });
                    main.Close();
                });
        }

        [Fact]
        public void AMistypedIpIsRefusedAndNothingIsSent()
        {
            using (StandIn modules = Ui.Modules("WF-2019@127.0.0.1"))
            {
                // All 256 holding registers and the save count are compared, so even a partial
                // write would show.
                ushort[] before = Ui.Registers(modules.Modules[0], 0, 256);
                Ui.Run(() =>
                {
                    MainForm main = Ui.Main();
                    DeviceConfig(main, form =>
                    {
                        Ui.Get<TextBox>(form, "txtSSID").Text = "Other";
                        // The last octet of 256 is out of range.
                        Ui.Get<TextBox>(form, "txtIP").Text = "127.0.0.256";
                        Ui.Click(form, "btnSet_Click");
                        Assert.Contains("Invalid IP Address !", Ui.Log(form));
                        Ui.Get<TextBox>(form, "txtIP").Text = "127.0.0.1";
                        // Only three octets are given here.
                        Ui.Get<TextBox>(form, "txtGateway").Text = "127.0.0";
                        Ui.Click(form, "btnSet_Click");
                        Assert.Contains("Invalid Gateway !", Ui.Log(form));
                    });
                    main.Close();
                });
                Assert.Equal(before, Ui.Registers(modules.Modules[0], 0, 256));
                Assert.Equal(0, modules.Modules[0].Saves);
            }
        }
    }
}
