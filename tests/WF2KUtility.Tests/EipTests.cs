using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using WFModuleStandIn;
using Xunit;

namespace WF2KUtility.Tests
{
    public class EipTests
    {
        static readonly byte[] SET = { 0x33, 0x03, 0x20, 0x64, 0x24, 0x01, 0x30, 0x64 };

        // A 0xB2 reply carrying the configure data (with its CRC) that the pack itself sent with 0x33
        static byte[] GetReply(EipEncapsulationPack pack, Action<byte[]> damage = null)
        {
            // The reply echoes the pack's own request, so the CRC it checks is the one it computed
            // when sending.
            byte[] sent = pack.SendEncapsulation(EipEncapsulationPack.EncapsulationCommands.SendRRData, SET);
            // The CIP body is 0xB2, three zero bytes, then everything the pack sent after its
            // first 48 bytes.
            byte[] cip = new byte[] { 0xB2, 0, 0, 0 }.Concat(sent.Skip(48)).ToArray();
            // The damage comes after the body is built and before its length is written, so the
            // lengths still match and only the CRC can catch it.
            if (damage != null) damage(cip);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // 16 is the part between the 24-byte header and the body: interface handle 4, timeout
            // 2, item count 2, null address item 4, data item type and length 4.
            w.Write((ushort)0x6F); w.Write((ushort)(16 + cip.Length)); w.Write(pack.mSessionHandle); w.Write(0u);
            // The session handle and sender context are copied from the pack, so the reply matches
            // its request.
            w.Write(pack.mSenderContext); w.Write(0u);
            w.Write(0u); w.Write((ushort)0); w.Write((ushort)2); w.Write(0u);
            w.Write((ushort)0xB2); w.Write((ushort)cip.Length); w.Write(cip);
            w.Write(new byte[64]);
            return ms.ToArray();
        }

        /// <summary>
        /// Both structs get the same network fields and input length; the 2042 test passes 2 and
        /// the other test passes 4.
        /// </summary>
        static EipEncapsulationPack Pack(ushort inputLength)
        {
            EipEncapsulationPack pack = new EipEncapsulationPack();
            EipEncapsulationPack.ConfigureData cd = new EipEncapsulationPack.ConfigureData
            {
                Year = 2021, Mac = new byte[] { 1, 2, 3, 4, 5, 6 }, IPAddress = new byte[] { 127, 0, 0, 9 },
                IPNetMask = new byte[] { 255, 255, 255, 0 }, IPGWAddr = new byte[] { 127, 0, 0, 254 }, EIPInputLength = inputLength, Safe_Delay = 5
            };
            pack.mConfigureData = cd;
            pack.mConfigureData_2042 = new EipEncapsulationPack.ConfigureData_2042
            {
                Year = 2021, Mac = cd.Mac, IPAddress = cd.IPAddress, IPNetMask = cd.IPNetMask, IPGWAddr = cd.IPGWAddr,
                EIPInputLength = inputLength, Safe_Value = 0x1234
            };
            return pack;
        }

        [Fact]
        public void ConfigureDataCrcHoldsThroughSendAndReceiveAndCatchesDamage()
        {
            EipEncapsulationPack pack = Pack(4);
            Assert.True(pack.ReceiveEncapsulation(GetReply(pack)));
            Assert.Equal(new byte[] { 127, 0, 0, 9 }, pack.mConfigureData.IPAddress);
            byte[] followed = GetReply(pack);
            followed[followed.Length - 64] = 0x55;       // what follows the reply is not the 2042's longer data
            Assert.True(pack.ReceiveEncapsulation(followed));
            // A single flipped bit inside the echoed data must make the CRC check fail.
            Assert.False(pack.ReceiveEncapsulation(GetReply(pack, cip => cip[20] ^= 0x01)));
        }

        [Fact]
        public void The2042ConfigureDataWithItsSixteenBitValuesPassesTheCrcCheck()
        {
            EipEncapsulationPack pack = Pack(2);
            Assert.True(pack.ReceiveEncapsulation(GetReply(pack)));
            Assert.Equal(0x1234, pack.mConfigureData_2042.Safe_Value);
        }

        /// <summary>
        /// The form is built from an address alone, so its main form is set by hand before it is
        /// shown.
        /// </summary>
        static void Diagnostic(Func<MainForm, formDiagnostic_EIP> open, Action<formDiagnostic_EIP> script)
        {
            Ui.Run(() =>
            {
                MainForm main = Ui.Main();
                formDiagnostic_EIP form = open(main);
                form.mMainForm = main;
                Ui.Modal<formDiagnostic_EIP>(() => form.ShowDialog(), script);
                main.Close();
            });
        }

        [Fact]
        public void EipDiagnosticReadsSetsAndRebootsTheModule()
        {
            using (StandIn modules = Ui.Modules())
            {
                Module module = modules.Modules.Single(m => m.Model == "EIP_2051");
                Diagnostic(main => new formDiagnostic_2051("127.0.0.4"), form =>
                {
                    Assert.Contains("Read Configure Data OK", Ui.Log(form));
                    Assert.Equal("1C:95:5D:01:00:04", Ui.Get<TextBox>(form, "txtMAC").Text);
                    Assert.Equal("127.0.0.4", Ui.Get<TextBox>(form, "txtIP").Text);
                    Ui.Get<TextBox>(form, "txtGateway").Text = "127.0.0.1";
                    Ui.Get<NumericUpDown>(form, "numSafeValue").Value = 0xA5;
                    Ui.Click(form, "btnSet_Click");
                    Assert.Contains("Set Configure Data OK", Ui.Log(form));
                    Ui.Click(form, "btnReboot_Click");
                    Assert.Contains("Reboot OK", Ui.Log(form));
                    // After a reboot, the main form's socket is disposed, so reading from it
                    // throws.
                    Assert.Throws<ObjectDisposedException>(() => Ui.Get<Socket>(form.mMainForm.mTcpSocketHoster, "tcpSocket").Available);
                });
                Assert.Equal(new byte[] { 127, 0, 0, 1 }, module.ConfigureData.Skip(22).Take(4));
                Assert.Equal(0xA5, module.ConfigureData[35]);
                Assert.Equal(1, module.Reboots);
            }
        }

        [Fact]
        public void EipDiagnosticRefusesAMalformedAddress()
        {
            using (StandIn modules = Ui.Modules())
            {
                byte[] before = modules.Modules.Single(m => m.Model == "EIP_2051").ConfigureData;
                Diagnostic(main => new formDiagnostic_2051("127.0.0.4"), form =>
                {
                    Ui.Get<TextBox>(form, "txtMask").Text = "255.255.0";
                    Ui.Click(form, "btnSet_Click");
                    Assert.Contains("Invalid IP Address !", Ui.Log(form));
                });
                Assert.Same(before, modules.Modules.Single(m => m.Model == "EIP_2051").ConfigureData);
            }
        }

        [Fact]
        public void EipDiagnosticOf2042SetsItsSixteenBitDOValues()
        {
            using (StandIn modules = Ui.Modules())
            {
                Diagnostic(main => new formDiagnostic_2042("127.0.0.3"), form =>
                {
                    Assert.Contains("Read Configure Data OK", Ui.Log(form));
                    Ui.Get<NumericUpDown>(form, "numPwrOnValue").Value = 0xBEEF;
                    Ui.Click(form, "btnSet_Click");
                    Assert.Contains("Set Configure Data OK", Ui.Log(form));
                });
                byte[] data = modules.Modules.Single(m => m.Model == "EIP_2042").ConfigureData;
                // The 2042 data is 42 bytes long, and the power-on value is read back as 16 bits
                // at offset 35.
                Assert.Equal(42, data.Length);
                Assert.Equal(0xBEEF, BitConverter.ToUInt16(data, 35));
            }
        }

        [Fact]
        public void FirmwareDownloadRunsEflashWithTheModulesMacAndTheChosenFile()
        {
            string log = Path.Combine(Application.StartupPath, "eflash.log");
            string firmware = Path.GetTempFileName() + ".dat";
            File.WriteAllBytes(firmware, new byte[300]);
            // The old log is deleted first, so the wait below only sees a log from this run.
            File.Delete(log);
            Update shown = null;
            using (Ui.Modules())
                Diagnostic(main => new formDiagnostic_2051("127.0.0.4"), form =>
                    Ui.Modal<Update>(() => { Ui.Click(form, "btnDownload_Click"); Assert.True(shown.IsDisposed); }, update =>
                    {
                        shown = update;
                        // Program with no file chosen only shows a message.
                        Assert.Equal("Please select the firmware file location.", Ui.Message(() => Ui.Click(update, "btProgram_Click")));
                        // The last MAC box takes the last byte of the module's MAC,
                        // 1C:95:5D:01:00:04.
                        Assert.Equal("04", Ui.Get<TextBox>(update, "tbMAC5").Text);
                        Ui.Get<TextBox>(update, "tbFileDialog").Text = firmware;
                        Ui.Click(update, "btProgram_Click");
                        Assert.True(Ui.WaitFor(() => File.Exists(log), 15000));
                    }));
            // The log can exist before its text has been written out.
            Thread.Sleep(200);
            Assert.Equal("would download 300 bytes of " + firmware + " to 192.168.255.1 (MAC 1C.95.5D.01.00.04)", File.ReadAllText(log).Trim());
            Ui.Run(() =>
            {
                using (Update update = new Update())    // text pasted into a box, which the key filter does not see
                {
                    Ui.Get<TextBox>(update, "tbIP3").Text = "1x";
                    Ui.Click(update, "tbIP3_Validated");
                    // Text that is not a number is reset to "0" when the box is validated.
                    Assert.Equal("0", Ui.Get<TextBox>(update, "tbIP3").Text);
                    Ui.Get<TextBox>(update, "tbMAC5").Text = "zz";
                    Ui.Click(update, "tbMAC5_Validated");
                    // Text that is not hex is reset to "00" when the box is validated.
                    Assert.Equal("00", Ui.Get<TextBox>(update, "tbMAC5").Text);
                }
            });
        }
    }
}
