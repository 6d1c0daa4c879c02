using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using WFModuleStandIn;
using Xunit;

namespace WF2KUtility.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void StartShowsTheDeviceGridWithItsEightColumns()
        {
            Ui.Run(() =>
            {
                MainForm main = Ui.Main();
                DataGridView grid = Ui.Get<DataGridView>(main, "dgvDeviceList");
                Assert.Equal(new[] { "Name", "Alias", "IP", "Mask", "Gateway", "MAC", "Net ID", "DHCP" },
                             grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal("Network Scan", Ui.Get<Button>(main, "btnNetworkScan").Text);
                main.Close();
            });
        }

        [Fact]
        public void NetworkScanListsEveryWFModule()
        {
            using (Ui.Modules())
                Ui.Run(() =>
                {
                    MainForm main = Ui.Main();
                    main.btnNetworkScan_Click(main, EventArgs.Empty);
                    DataGridView grid = Ui.Get<DataGridView>(main, "dgvDeviceList");
                    // Of the four default modules, the grid lists only the two WF modules.
                    Assert.True(Ui.WaitFor(() => grid.RowCount == 2));
                    Assert.Equal(new object[] { "WF-2019", "WF7188", "127.0.0.1", "255.255.255.0", "127.0.0.254", "1C:95:5D:00:00:01", "1", "0" },
                                 grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                    Assert.Equal("127.0.0.2", grid.Rows[1].Cells[2].Value);
                    Assert.True(Ui.Get<Button>(main, "btnDiagnostic").Enabled);
                    main.Close();
                });
        }

        [Fact]
        public void NetworkScanWithNoModuleSaysSo()
        {
            Ui.Run(() =>
            {
                MainForm main = Ui.Main();
                main.btnNetworkScan_Click(main, EventArgs.Empty);
                Assert.Equal("Can not find any modules.", Ui.Message(() => Ui.WaitFor(() => Ui.Get<Button>(main, "btnNetworkScan").Enabled)));
                DataGridView grid = Ui.Get<DataGridView>(main, "dgvDeviceList");
                Assert.Equal(0, grid.RowCount);
                Assert.False(Ui.Get<Button>(main, "btnDiagnostic").Enabled);
                // a click on a column header of the empty grid, with no current row, opens nothing
                typeof(MainForm).GetMethod("dgvDeviceList_CellMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(main, new object[] { grid, new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
                // Only the main form is open.
                Assert.Single(Application.OpenForms.Cast<Form>());
                main.Close();
            });
        }

        [Fact]
        public void GetSSIDFillsTheComboWithTheNetworksTheModulesSee()
        {
            // Each network is given as three parts split by "/", and the combo shows them joined
            // with " / ".
            using (StandIn modules = Ui.Modules("WF-2019@127.0.0.1", "--networks", "Plant/WPA2/30,Office/OPEN/61"))
                Ui.Run(() =>
                {
                    MainForm main = Ui.Main();
                    Ui.Click(main, "button1_Click");
                    ComboBox ssid = Ui.Get<ComboBox>(main, "SSIDList");
                    Assert.True(Ui.WaitFor(() => ssid.Items.Count > 0));
                    Assert.Equal(new object[] { "Plant / WPA2 / 30", "Office / OPEN / 61" }, ssid.Items.Cast<object>());
                    Assert.Equal("Office", Ui.Get<DataGridView>(main, "dgvDeviceList").Rows[0].Cells[1].Value);
                    modules.Dispose();
                    Ui.Click(main, "button1_Click");
                    // A reply that lists zero networks, sent to the port the program listens on.
                    byte[] none = Encoding.ASCII.GetBytes("LANNOTRA7188E,60,SSIDNum=0;SSID=;RSSI=;SECU=;");
                    using (UdpClient module = new UdpClient())
                        module.Send(none, none.Length, "127.0.0.1", 54321);
                    // Once the search timer stops, the reply has been handled.
                    Assert.True(Ui.WaitFor(() => !Ui.Get<Timer>(main, "tmSearch").Enabled));
                    Assert.Empty(ssid.Items);
                    // An empty list clears the combo and resets the alias cell to DBNull.
                    Assert.Equal(DBNull.Value, Ui.Get<DataGridView>(main, "dgvDeviceList").Rows[0].Cells[1].Value);
                    main.Close();
                });
        }
    }
}
