using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WFModuleStandIn;
using Xunit;

namespace WF2KUtility.Tests
{
    public class DiagnosticTests
    {
        static void With(string[] modules, Action<MainForm, StandIn> job)
        {
            using (StandIn standIn = Ui.Modules(modules))
                Ui.Run(() =>
                {
                    MainForm main = Ui.Main();
                    job(main, standIn);
                    main.Close();
                });
        }

        static void WF2019(Action<formDiagnostic_2019, Module> script)
        {
            With(new[] { "WF-2019@127.0.0.1" }, (main, s) => Ui.Diagnostic<formDiagnostic_2019>(main, "127.0.0.1", f => script(f, s.Modules[0])));
        }

        static void WF2017(Action<formDiagnostic_2017, Module> script, params string[] options)
        {
            With(new[] { "WF-2019@127.0.0.1", "WF-2017@127.0.0.2" }.Concat(options).ToArray(),
                 (main, s) => Ui.Diagnostic<formDiagnostic_2017>(main, "127.0.0.2", f => script(f, s.Modules[1])));
        }

        /// <summary>
        /// The combo index is the code's position in the form's support table. A code the form does
        /// not list gives -1, which clears the selection.
        /// </summary>
        static void Select(Form form, byte typeCode)
        {
            byte[] codes = Ui.Get<byte[]>(form, "m_bySupportTypeCode");
            Ui.Get<ComboBox>(form, "cbxTypeCode").SelectedIndex = Array.IndexOf(codes, typeCode);
        }

        [Fact]
        public void WF2019ShowsItsValuesInEngineeringUnitsAndHexAndPollsAtTheChosenInterval()
        {
            WF2019((form, module) =>
            {
                Assert.Equal(Enumerable.Repeat("-10 ~ +10 V", 10), Ui.Column(form, 1));
                Assert.Equal("0.3052", Ui.Column(form, 2)[0]);
                Assert.Equal("3.0519", Ui.Column(form, 2)[9]);
                // Input register 10 holds the CJC temperature × 10: 253 shows as 25.30, and -52
                // shows as -5.20.
                Assert.True(Ui.WaitFor(() => Ui.Get<TextBox>(form, "txtCJCTemp").Text == "25.30"));
                lock (module) module.Input[10] = unchecked((ushort)-52);
                Assert.True(Ui.WaitFor(() => Ui.Get<TextBox>(form, "txtCJCTemp").Text == "-5.20"));
                Ui.Get<CheckBox>(form, "chbxShowHex").Checked = true;
                // 1000 is 0x3E8 in hex.
                Assert.True(Ui.WaitFor(() => Ui.Column(form, 2)[0] == "0x3E8"));
                Ui.Get<NumericUpDown>(form, "numPollInterval").Value = 500;
                Assert.Equal(500, Ui.Get<System.Windows.Forms.Timer>(form, "timerReqCmd").Interval);
                lock (module) module.Input[9] = 0xBEEF;
                Assert.True(Ui.WaitFor(() => Ui.Column(form, 2)[9] == "0xBEEF"));
            });
        }

        [Fact]
        public void WF2019SetsOneChannelsTypeAndAllTypesAndTheModuleKeepsThem()
        {
            WF2019((form, module) =>
            {
                Ui.SelectChannel(form, 3);
                Select(form, 0x0E);
                Ui.Click(form, "btnSetType_Click");
                // Type registers start at 51, so channel 3 is register 54. Only that one changes
                // while Set All is off.
                Assert.Equal(new ushort[] { 8, 8, 8, 0x0E, 8 }, Ui.Registers(module, 51, 5));
                Assert.True(Ui.WaitFor(() => Ui.Column(form, 1)[3] == "J-Type -210 ~ +1200 °C"));
                Ui.Get<CheckBox>(form, "chbxSetAll").Checked = true;
                Select(form, 0x05);
                Ui.Click(form, "btnSetType_Click");
                Assert.Equal(Enumerable.Repeat((ushort)5, 10), Ui.Registers(module, 51, 10));
                Assert.Equal(2, module.Saves);
                Assert.Equal("", Ui.Log(form));
            });
        }

        [Fact]
        public void WF2019SetsChannelAndModuleCJCOffsetsAndTheCJCEnable()
        {
            WF2019((form, module) =>
            {
                Ui.SelectChannel(form, 2);
                Ui.Get<NumericUpDown>(form, "numChCJCOffset").Value = 1.5m;
                Ui.Click(form, "btnSetChCJCOffset_Click");
                // Channel CJC offsets start at register 64 and hold tenths: channel 2 is register
                // 66, and 1.5 is stored as 15.
                Assert.Equal(15, Ui.Registers(module, 66, 1)[0]);
                Ui.Get<CheckBox>(form, "chbxCJCOffsetEnable").Checked = false;
                Ui.Get<NumericUpDown>(form, "numCJCOffset").Value = -2m;
                Ui.Click(form, "btnSetCJCOffset_Click");
                // Register 62 is the CJC enable, cleared by the unchecked box. Register 63 is the
                // module offset in tenths: -2 is stored as -20 in two's complement.
                Assert.Equal(new ushort[] { 0, unchecked((ushort)-20) }, Ui.Registers(module, 62, 2));
                NetworkConfig config = null;
                Ui.Modal<NetworkConfig>(() => { Ui.Click(form, "btnConfig_Click"); Assert.True(config.IsDisposed); }, c => config = c);
            });
        }

        [Fact]
        public void WF2019ReportsEverySettingALockedModuleRefusesAndKeepsTheModulesType()
        {
            With(new[] { "WF-2019@127.0.0.1", "--locked" }, (main, s) => Ui.Diagnostic<formDiagnostic_2019>(main, "127.0.0.1", form =>
            {
                Ui.SelectChannel(form, 3);
                Select(form, 0x0E);
                Ui.Click(form, "btnSetType_Click");
                Ui.Click(form, "btnSetChCJCOffset_Click");
                Ui.Click(form, "btnSetCJCOffset_Click");
                Ui.Click(form, "btnSetDeviceSetting_Click");
                string log = Ui.Log(form);
                foreach (string error in new[] { "Configuration Error !", "Set CJC CH 3 Offset Error !", "Set CJC enable failure !", "Set CJC offset failure !", "Device Setting Error !" })
                    Assert.Contains(error, log);
                // For 1.5 s the column must keep the module's own type, not the refused 0x0E.
                Assert.False(Ui.WaitFor(() => Ui.Column(form, 1)[3] != "-10 ~ +10 V", 1500));
            }));
        }

        [Fact]
        public void WF2019DeviceSettingIsHeldByTheModuleAndShownAgainOnReopen()
        {
            With(new[] { "WF-2019@127.0.0.1" }, (main, s) =>
            {
                lock (s.Modules[0]) s.Modules[0].Holding[76] = 2;       // a filter rejection the form does not offer
                Ui.Diagnostic<formDiagnostic_2019>(main, "127.0.0.1", form =>
                {
                    // Register 76 holds 2, which the combo does not list, so the combo shows no
                    // text.
                    Assert.Equal("", Ui.Get<ComboBox>(form, "cbxFilterRejection").Text);
                    Ui.Click(form, "btnSetDeviceSetting_Click");
                    // Pressing Set with nothing chosen leaves the module's value 2 in place.
                    Assert.Equal(new ushort[] { 0, 2, 0 }, Ui.Registers(s.Modules[0], 75, 3));
                    Ui.Get<ComboBox>(form, "cbxFilterRejection").SelectedIndex = 1;
                    Ui.Get<ComboBox>(form, "cbxWireDetection").SelectedIndex = 1;
                    Ui.Click(form, "btnSetDeviceSetting_Click");
                    Assert.Equal(new ushort[] { 0, 1, 1 }, Ui.Registers(s.Modules[0], 75, 3));
                });
                // Input register 11 is read as one bit per channel: 0x0004 marks channel 2 as
                // broken.
                lock (s.Modules[0]) s.Modules[0].Input[11] = 0x0004;
                Ui.Diagnostic<formDiagnostic_2019>(main, "127.0.0.1", form =>
                {
                    Assert.Equal("50Hz", Ui.Get<ComboBox>(form, "cbxFilterRejection").Text);
                    Assert.Equal("Enable", Ui.Get<ComboBox>(form, "cbxWireDetection").Text);
                    // The first poll must arrive before the break shows.
                    Assert.True(Ui.WaitFor(() => Ui.Column(form, 3)[2] == "Break"));
                    Assert.Equal("Good", Ui.Column(form, 3)[1]);
                });
            });
        }

        [Fact]
        public void WF2019ReadsRssiLightsItsLedsClearsTheLogAndEndsItsConnectionOnClose()
        {
            TCPSocket socket = null;
            With(new[] { "WF-2019@127.0.0.1" }, (main, s) =>
            {
                socket = Ui.Get<TCPSocket>(main, "TCPSoc");
                Ui.Diagnostic<formDiagnostic_2019>(main, "127.0.0.1", form =>
                {
                    Ui.Click(form, "btnGetRSSI_Click");
                    Assert.Equal("35", Ui.Get<TextBox>(form, "txtRSSI").Text);
                    PictureBox[] leds = form.RSSI;
                    // At RSSI 35 all three LEDs are lit. At 70 only the red one is (see the
                    // WF-2017 test).
                    Assert.Equal(new[] { Color.Lime.ToArgb(), Color.Yellow.ToArgb(), Color.Red.ToArgb() },
                                 leds.Take(3).Select(p => ((Bitmap)p.Image).GetPixel(12, 12).ToArgb()));
                    s.Dispose();
                    Thread.Sleep(300);
                    Ui.Click(form, "btnGetRSSI_Click");
                    Assert.Contains("Get RSSI Error !", Ui.Log(form));
                    Ui.Click(form, "LogClr_Click");
                    Assert.Equal("", Ui.Log(form));
                });
                // Closing the diagnostic form must end the main form's connection.
                Assert.False(socket.bConnected);
            });
        }

        [Fact]
        public void WF2017OffersItsEightTypesNamedAndAscending()
        {
            WF2017((form, module) =>
            {
                Assert.Equal(new[] { "+4 ~ +20 mA", "-10 ~ +10 V", "-5 ~ +5 V", "-1 ~ +1 V", "-500 ~ +500 mV", "-150 ~ +150 mV", "-20 ~ +20 mA", "0 ~ +20 mA" },
                             Ui.Get<ComboBox>(form, "cbxTypeCode").Items.Cast<string>());
                byte[] codes = Ui.Get<byte[]>(form, "m_bySupportTypeCode");
                Assert.Equal(codes.OrderBy(c => c), codes);
                Assert.Equal(Enumerable.Repeat("SE", 16), Ui.Column(form, 3));
                Assert.Equal("0.3052", Ui.Column(form, 2)[0]);
                Ui.Get<CheckBox>(form, "chbxShowHex").Checked = true;
                // Channel 15 defaults to 16000, which is 0x3E80 in hex.
                Assert.True(Ui.WaitFor(() => Ui.Column(form, 2)[15] == "0x3E80"));
            });
        }

        [Fact]
        public void WF2017SetsTypesButRefusesCurrentInSingleEndedMode()
        {
            WF2017((form, module) =>
            {
                Ui.SelectChannel(form, 12);
                Select(form, 0x07);
                Ui.Click(form, "btnSetType_Click");
                Assert.Contains("In Single-Ended mode, it doesn't support the current measurement!", Ui.Log(form));
                Assert.Equal(8, Ui.Registers(module, 63, 1)[0]);
                Select(form, 0x0B);
                Ui.Click(form, "btnSetType_Click");
                Assert.Equal(0x0B, Ui.Registers(module, 63, 1)[0]);
                Ui.Get<CheckBox>(form, "chbxSetAll").Checked = true;
                Select(form, 0x09);
                Ui.Click(form, "btnSetType_Click");
                Assert.Equal(Enumerable.Repeat((ushort)9, 16), Ui.Registers(module, 51, 16));
                Assert.True(Ui.WaitFor(() => Ui.Column(form, 1).All(t => t == "-5 ~ +5 V")));
                Assert.DoesNotContain("Error", Ui.Log(form));
            });
        }

        [Fact]
        public void WF2017InDifferentialModeRefusesTheUpperChannelsAndSetsOnlyTheLowerOnes()
        {
            WF2017((form, module) =>
            {
                // In differential mode channels 8 to 15 show N/A.
                Assert.True(Ui.WaitFor(() => Ui.Column(form, 3)[8] == "N/A" && Ui.Column(form, 3)[0] == "DF"));
                Ui.SelectChannel(form, 8);
                Ui.Click(form, "btnSetType_Click");
                Assert.Contains("In Differential mode, this channel doesn't support !", Ui.Log(form));
                lock (module) module.Input[0] = 0x0100;
                // 256 in the -10 ~ +10 V range shows as 0.0781.
                Assert.True(Ui.WaitFor(() => Ui.Column(form, 2)[0] == "0.0781"));
                Ui.Get<CheckBox>(form, "chbxSetAll").Checked = true;
                Select(form, 0x0D);
                Ui.Click(form, "btnSetType_Click");
                // Set All writes only channels 0 to 7, and channels 8 to 15 keep the default 8.
                Assert.Equal(Enumerable.Repeat((ushort)0x0D, 8).Concat(Enumerable.Repeat((ushort)8, 8)), Ui.Registers(module, 51, 16));
            }, "--differential");
        }

        [Fact]
        public void WF2017SetsCJCOffsetsAndDeviceSettingAndReadsRssi()
        {
            With(new[] { "WF-2019@127.0.0.1", "WF-2017@127.0.0.2" }, (main, s) =>
            {
                Module module = s.Modules[1];
                lock (module) module.Holding[76] = 2;                   // a filter rejection the form does not offer
                Ui.Diagnostic<formDiagnostic_2017>(main, "127.0.0.2", form =>
                {
                    Ui.SelectChannel(form, 5);
                    Ui.Get<NumericUpDown>(form, "numChCJCOffset").Value = -0.5m;
                    Ui.Click(form, "btnSetChCJCOffset_Click");
                    // Channel 5's offset is register 69 (64 + 5). -0.5 is stored as -5 in two's
                    // complement.
                    Assert.Equal(unchecked((ushort)-5), Ui.Registers(module, 69, 1)[0]);
                    Ui.Get<NumericUpDown>(form, "numCJCOffset").Value = 3m;
                    Ui.Click(form, "btnSetCJCOffset_Click");
                    // The WF-2017 stores a 0 at register 62 even though the enable box was not
                    // touched.
                    Assert.Equal(new ushort[] { 0, 30 }, Ui.Registers(module, 62, 2));
                    Ui.Click(form, "btnSetDeviceSetting_Click");
                    Assert.Equal(new ushort[] { 0, 2, 0 }, Ui.Registers(module, 75, 3));
                    Ui.Get<ComboBox>(form, "cbxFilterRejection").SelectedIndex = 1;
                    Ui.Click(form, "btnSetDeviceSetting_Click");
                    Assert.Equal(new ushort[] { 0, 1, 0 }, Ui.Registers(module, 75, 3));
                    lock (module) module.Holding[246] = 70;
                    Ui.Click(form, "btnGetRSSI_Click");
                    Assert.Equal("70", Ui.Get<TextBox>(form, "txtRSSI").Text);
                    Assert.Equal(Color.Red.ToArgb(), ((Bitmap)form.RSSI[2].Image).GetPixel(12, 12).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), ((Bitmap)form.RSSI[1].Image).GetPixel(12, 12).ToArgb());
                    Ui.Click(form, "LogClr_Click");
                    Assert.Equal("", Ui.Log(form));
                });
            });
        }
    }
}
