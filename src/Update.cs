/*
 * Shows a small firmware download dialog that collects an IPv4 address, a MAC address and a .dat
 * file path, then launches eflash.exe from the application folder with them as arguments. The
 * constructor fills in default values, and the Load handler then replaces the six MAC boxes with
 * bytes read from mMainForm. For each address box, KeyPress filters the keys, TextChanged moves
 * focus onward once the box is full, and Validated normalises the text when focus leaves. The
 * Download button only checks that a file was chosen and passes the box text unchanged to the
 * external tool.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace WF2KUtility
{
    /// <summary>
    /// Each IP box holds one decimal octet and each MAC box one hex byte, so the launched command
    /// line is built by joining the four or six boxes with dots.
    /// </summary>
    public class Update : Form
    {
        /// <summary>
        /// Stays null unless components are added to it, and Dispose only releases it when it is
        /// not null.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox tbIP0;
        private TextBox tbIP1;
        private TextBox tbIP2;
        private TextBox tbIP3;
        private TextBox tbMAC0;
        private TextBox tbMAC1;
        private TextBox tbMAC2;
        private TextBox tbMAC3;
        private TextBox tbMAC4;
        private TextBox tbMAC5;
        private TextBox tbFileDialog;
        private Button btSelectFile;
        private Label label3;
        private Button btProgram;

        /// <summary>
        /// Update_Load reads the MAC bytes from this object, so any MainForm assigned to this
        /// public field must be in place before the form is first shown.
        /// </summary>
        public MainForm mMainForm = new MainForm();


        public Update()
        {
            InitializeComponent();
            tbIP0.Text = "192";
            tbIP0.MaxLength = 3;    //IP 만 3자로 고정.
            tbIP1.Text = "168";
            tbIP1.MaxLength = 3;    //IP 만 3자로 고정.
            tbIP2.Text = "255";
            tbIP2.MaxLength = 3;    //IP 만 3자로 고정.
            tbIP3.Text = "1";
            tbIP3.MaxLength = 3;    //IP 만 3자로 고정.

            tbMAC0.Text = "00";
            tbMAC0.MaxLength = 2;   //MAC 2자로 고정.
            tbMAC1.Text = "0D";
            tbMAC1.MaxLength = 2;   //MAC 2자로 고정.
            tbMAC2.Text = "E0";
            tbMAC2.MaxLength = 2;   //MAC 2자로 고정.
            tbMAC3.Text = "FF";
            tbMAC3.MaxLength = 2;   //MAC 2자로 고정.
            tbMAC4.Text = "FF";
            tbMAC4.MaxLength = 2;   //MAC 2자로 고정.
            tbMAC5.Text = "FF";
            tbMAC5.MaxLength = 2;   //MAC 2자로 고정.
        }

        private void Update_Load(object sender, EventArgs e)
        {
            // Each byte is formatted as two upper-case hex digits, so 13 becomes "0D", which fits
            // the two-character MaxLength. This overwrites the constructor's MAC defaults.
            tbMAC0.Text = mMainForm.mTcpSocketHoster.tcpEipEncapsulationPack.mConfigureData.Mac[0].ToString("X2");
            tbMAC1.Text = mMainForm.mTcpSocketHoster.tcpEipEncapsulationPack.mConfigureData.Mac[1].ToString("X2");
            tbMAC2.Text = mMainForm.mTcpSocketHoster.tcpEipEncapsulationPack.mConfigureData.Mac[2].ToString("X2");
            tbMAC3.Text = mMainForm.mTcpSocketHoster.tcpEipEncapsulationPack.mConfigureData.Mac[3].ToString("X2");
            tbMAC4.Text = mMainForm.mTcpSocketHoster.tcpEipEncapsulationPack.mConfigureData.Mac[4].ToString("X2");
            tbMAC5.Text = mMainForm.mTcpSocketHoster.tcpEipEncapsulationPack.mConfigureData.Mac[5].ToString("X2");
        }

        private void btProgram_Click(object sender, EventArgs e)
        {
            // Only the file path is required here; the IP and MAC boxes are used as they stand,
            // after their Validated handlers have run.
            if (tbFileDialog.Text != "")
            {
                // The tool is looked for next to the running executable, not on the system path.
                string locactionEflash = Application.StartupPath+"\\eflash.exe";
                ProcessStartInfo psi = new ProcessStartInfo(locactionEflash);
                psi.Arguments = "-i " + tbIP0.Text + "." + tbIP1.Text + "." + tbIP2.Text + "." + tbIP3.Text +
                    " -m " + tbMAC0.Text + "." + tbMAC1.Text + "." + tbMAC2.Text + "." + tbMAC3.Text + "." + tbMAC4.Text + "." + tbMAC5.Text +
                    " \"" + tbFileDialog.Text + "\"";
                using (Process cmd = new Process())
                {
                    cmd.StartInfo = psi;
                    // The handler does not wait for the tool to finish or read its exit code; the
                    // process object is disposed as soon as the using block ends.
                    cmd.Start();
                }
            }
            else
            {
                MessageBox.Show("Please select the firmware file location.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void btSelectFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();

            // Only .dat files are offered, and only one can be picked.
            fileDlg.RestoreDirectory = false;
            fileDlg.Filter = "DAT Files (*.dat)|*.dat";
            fileDlg.FilterIndex = 1;
            fileDlg.Multiselect = false;
            fileDlg.Title = "Select File";

            // On Cancel the previous path is kept. The path box is read-only and has no tab stop,
            // so this dialog is the only way to set it.
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                tbFileDialog.Text = fileDlg.FileName;
            }
        }

        #region Available IP. 에디트 박스 체크.

        /// <summary>
        /// Character 8 is backspace, so it is let through for editing. All other keys except the
        /// digits 0-9 are swallowed.
        /// </summary>
        private void tbIP0_KeyPress(object sender, KeyPressEventArgs e)
        {
            //숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("1234567890".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;

            //키보드 버튼중 '.'의 값을 누르면 다음 에딧박스로 이동.
            if (".".IndexOf(e.KeyChar) != -1)
            {
                // '.' has already been rejected by the digit check above; this branch adds the
                // jump to the next octet box. Typing "10" and then "." moves to tbIP1, but a "."
                // in an empty box does nothing.
                e.Handled = true;
                if (tbIP0.Text.Length > 0) tbIP1.Focus();
            }
        }

        private void tbIP1_KeyPress(object sender, KeyPressEventArgs e)
        {
            //숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("1234567890".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;

            //키보드 버튼중 '.'의 값을 누르면 다음 에딧박스로 이동.
            if (".".IndexOf(e.KeyChar) != -1)
            {
                e.Handled = true;
                if (tbIP1.Text.Length > 0) tbIP2.Focus();
            }
        }

        private void tbIP2_KeyPress(object sender, KeyPressEventArgs e)
        {
            //숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("1234567890".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;

            //키보드 버튼중 '.'의 값을 누르면 다음 에딧박스로 이동.
            if (".".IndexOf(e.KeyChar) != -1)
            {
                e.Handled = true;
                if (tbIP2.Text.Length > 0) tbIP3.Focus();
            }
        }

        /// <summary>
        /// The last octet has no following box, so '.' is only rejected here.
        /// </summary>
        private void tbIP3_KeyPress(object sender, KeyPressEventArgs e)
        {
            //숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("1234567890".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;
        }

        /// <summary>
        /// With MaxLength 3, a third digit moves focus on at once; for example, typing "192" jumps
        /// to tbIP1 without pressing '.'.
        /// </summary>
        private void tbIP0_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 3자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbIP0.Text.Length >= 3) tbIP1.Focus();
        }

        private void tbIP1_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 3자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbIP1.Text.Length >= 3) tbIP2.Focus();
        }

        private void tbIP2_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 3자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbIP2.Text.Length >= 3) tbIP3.Focus();
        }

        /// <summary>
        /// Left empty because there is no box after the last octet.
        /// </summary>
        private void tbIP3_TextChanged(object sender, EventArgs e)
        {
        }

        private void tbIP0_Validated(object sender, EventArgs e)
        {
            // The parse uses the current culture. Numbers above 255 are clamped, so "300" becomes
            // "255". Text that cannot be parsed, including an empty box, becomes "0". Setting
            // "255" raises TextChanged, and its three-character length can move focus to the next
            // box.
            if (Int32.TryParse(tbIP0.Text, System.Globalization.NumberStyles.Number, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbIP0.Text = "255";
            }
            else
                tbIP0.Text = "0";
        }

        private void tbIP1_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbIP1.Text, System.Globalization.NumberStyles.Number, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbIP1.Text = "255";
            }
            else
                tbIP1.Text = "0";
        }

        private void tbIP2_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbIP2.Text, System.Globalization.NumberStyles.Number, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbIP2.Text = "255";
            }
            else
                tbIP2.Text = "0";
        }

        private void tbIP3_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbIP3.Text, System.Globalization.NumberStyles.Number, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbIP3.Text = "255";
            }
            else
                tbIP3.Text = "0";
        }
        #endregion

        #region MAC Address. 에디트 박스 체크.

        /// <summary>
        /// The same automatic advance as the IP boxes, here after two hex characters.
        /// </summary>
        private void tbMAC0_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 2자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbMAC0.Text.Length >= 2) tbMAC1.Focus();
        }

        private void tbMAC1_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 2자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbMAC1.Text.Length >= 2) tbMAC2.Focus();
        }

        private void tbMAC2_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 2자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbMAC2.Text.Length >= 2) tbMAC3.Focus();
        }

        private void tbMAC3_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 2자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbMAC3.Text.Length >= 2) tbMAC4.Focus();
        }

        private void tbMAC4_TextChanged(object sender, EventArgs e)
        {
            //에딧박스의 값이 전체 2자리를 넘어야만 다른 에딧박스로 이동가능.
            if (tbMAC4.Text.Length >= 2) tbMAC5.Focus();
        }

        /// <summary>
        /// Left empty because tbMAC5 is the last MAC box.
        /// </summary>
        private void tbMAC5_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Both upper- and lower-case hex letters are accepted, so a typed byte may reach
        /// eflash.exe as "ab" rather than "AB".
        /// </summary>
        private void tbMAC0_KeyPress(object sender, KeyPressEventArgs e)
        {
            //16진수 숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("0123456789ABCDEFabcdef".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;
        }

        private void tbMAC1_KeyPress(object sender, KeyPressEventArgs e)
        {
            //16진수 숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("0123456789ABCDEFabcdef".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;
        }

        private void tbMAC2_KeyPress(object sender, KeyPressEventArgs e)
        {
            //16진수 숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("0123456789ABCDEFabcdef".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;
        }

        private void tbMAC3_KeyPress(object sender, KeyPressEventArgs e)
        {
            //16진수 숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("0123456789ABCDEFabcdef".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;
        }

        private void tbMAC4_KeyPress(object sender, KeyPressEventArgs e)
        {
            //16진수 숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("0123456789ABCDEFabcdef".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;
        }

        private void tbMAC5_KeyPress(object sender, KeyPressEventArgs e)
        {
            //16진수 숫자만 입력하도록. 백스페이스 문자는 예외.
            if ("0123456789ABCDEFabcdef".IndexOf(e.KeyChar) == -1 && (e.KeyChar != Convert.ToChar(8)))
                e.Handled = true;
        }

        /// <summary>
        /// The text is parsed as hex. An empty box becomes "00". A single digit such as "A" parses
        /// to 10 and is left as "A", not padded to two characters.
        /// </summary>
        private void tbMAC0_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbMAC0.Text, System.Globalization.NumberStyles.HexNumber, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbMAC0.Text = "FF";
            }
            else
                tbMAC0.Text = "00";

        }

        private void tbMAC1_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbMAC1.Text, System.Globalization.NumberStyles.HexNumber, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbMAC1.Text = "FF";
            }
            else
                tbMAC1.Text = "00";

        }

        private void tbMAC2_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbMAC2.Text, System.Globalization.NumberStyles.HexNumber, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbMAC2.Text = "FF";
            }
            else
                tbMAC2.Text = "00";

        }

        private void tbMAC3_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbMAC3.Text, System.Globalization.NumberStyles.HexNumber, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbMAC3.Text = "FF";
            }
            else
                tbMAC3.Text = "00";

        }

        private void tbMAC4_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbMAC4.Text, System.Globalization.NumberStyles.HexNumber, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbMAC4.Text = "FF";
            }
            else
                tbMAC4.Text = "00";

        }

        private void tbMAC5_Validated(object sender, EventArgs e)
        {
            if (Int32.TryParse(tbMAC5.Text, System.Globalization.NumberStyles.HexNumber, null, out int value))
            {
                //입력값이 255를 넘지 못하도록 하기.
                if (value > 255)
                    tbMAC5.Text = "FF";
            }
            else
                tbMAC5.Text = "00";

        }

        #endregion

        /// <summary>
        /// This is the standard designer pattern: container components are released only on an
        /// explicit dispose, and then the base Form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is generated by the designer. It wires each address box's TextChanged,
        /// KeyPress and Validated handlers, gives the boxes tab order 1 to 10, and attaches
        /// Update_Load to the form's Load event.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Update));
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbIP0 = new TextBox();
            this.tbIP1 = new TextBox();
            this.tbIP2 = new TextBox();
            this.tbIP3 = new TextBox();
            this.tbMAC0 = new TextBox();
            this.tbMAC1 = new TextBox();
            this.tbMAC2 = new TextBox();
            this.tbMAC3 = new TextBox();
            this.tbMAC4 = new TextBox();
            this.tbMAC5 = new TextBox();
            this.tbFileDialog = new TextBox();
            this.btSelectFile = new Button();
            this.label3 = new Label();
            this.btProgram = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(15, 23);
            this.label1.Name = "label1";
            this.label1.Size = new Size(62, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Available IP";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 54);
            this.label2.Name = "label2";
            this.label2.Size = new Size(71, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "MAC Address";
            // 
            // tbIP0
            // 
            this.tbIP0.Font = new Font("Courier New", 9F);
            this.tbIP0.Location = new Point(83, 20);
            this.tbIP0.Name = "tbIP0";
            this.tbIP0.Size = new Size(47, 21);
            this.tbIP0.TabIndex = 1;
            this.tbIP0.TextChanged += new EventHandler(this.tbIP0_TextChanged);
            this.tbIP0.KeyPress += new KeyPressEventHandler(this.tbIP0_KeyPress);
            this.tbIP0.Validated += new EventHandler(this.tbIP0_Validated);
            // 
            // tbIP1
            // 
            this.tbIP1.Font = new Font("Courier New", 9F);
            this.tbIP1.Location = new Point(136, 20);
            this.tbIP1.Name = "tbIP1";
            this.tbIP1.Size = new Size(47, 21);
            this.tbIP1.TabIndex = 2;
            this.tbIP1.TextChanged += new EventHandler(this.tbIP1_TextChanged);
            this.tbIP1.KeyPress += new KeyPressEventHandler(this.tbIP1_KeyPress);
            this.tbIP1.Validated += new EventHandler(this.tbIP1_Validated);
            // 
            // tbIP2
            // 
            this.tbIP2.Font = new Font("Courier New", 9F);
            this.tbIP2.Location = new Point(189, 20);
            this.tbIP2.Name = "tbIP2";
            this.tbIP2.Size = new Size(47, 21);
            this.tbIP2.TabIndex = 3;
            this.tbIP2.TextChanged += new EventHandler(this.tbIP2_TextChanged);
            this.tbIP2.KeyPress += new KeyPressEventHandler(this.tbIP2_KeyPress);
            this.tbIP2.Validated += new EventHandler(this.tbIP2_Validated);
            // 
            // tbIP3
            // 
            this.tbIP3.Font = new Font("Courier New", 9F);
            this.tbIP3.Location = new Point(242, 20);
            this.tbIP3.Name = "tbIP3";
            this.tbIP3.Size = new Size(47, 21);
            this.tbIP3.TabIndex = 4;
            this.tbIP3.TextChanged += new EventHandler(this.tbIP3_TextChanged);
            this.tbIP3.KeyPress += new KeyPressEventHandler(this.tbIP3_KeyPress);
            this.tbIP3.Validated += new EventHandler(this.tbIP3_Validated);
            // 
            // tbMAC0
            // 
            this.tbMAC0.Font = new Font("Courier New", 9F);
            this.tbMAC0.Location = new Point(83, 51);
            this.tbMAC0.Name = "tbMAC0";
            this.tbMAC0.Size = new Size(30, 21);
            this.tbMAC0.TabIndex = 5;
            this.tbMAC0.TextChanged += new EventHandler(this.tbMAC0_TextChanged);
            this.tbMAC0.KeyPress += new KeyPressEventHandler(this.tbMAC0_KeyPress);
            this.tbMAC0.Validated += new EventHandler(this.tbMAC0_Validated);
            // 
            // tbMAC1
            // 
            this.tbMAC1.Font = new Font("Courier New", 9F);
            this.tbMAC1.Location = new Point(119, 51);
            this.tbMAC1.Name = "tbMAC1";
            this.tbMAC1.Size = new Size(30, 21);
            this.tbMAC1.TabIndex = 6;
            this.tbMAC1.TextChanged += new EventHandler(this.tbMAC1_TextChanged);
            this.tbMAC1.KeyPress += new KeyPressEventHandler(this.tbMAC1_KeyPress);
            this.tbMAC1.Validated += new EventHandler(this.tbMAC1_Validated);
            // 
            // tbMAC2
            // 
            this.tbMAC2.Font = new Font("Courier New", 9F);
            this.tbMAC2.Location = new Point(153, 51);
            this.tbMAC2.Name = "tbMAC2";
            this.tbMAC2.Size = new Size(30, 21);
            this.tbMAC2.TabIndex = 7;
            this.tbMAC2.TextChanged += new EventHandler(this.tbMAC2_TextChanged);
            this.tbMAC2.KeyPress += new KeyPressEventHandler(this.tbMAC2_KeyPress);
            this.tbMAC2.Validated += new EventHandler(this.tbMAC2_Validated);
            // 
            // tbMAC3
            // 
            this.tbMAC3.Font = new Font("Courier New", 9F);
            this.tbMAC3.Location = new Point(189, 51);
            this.tbMAC3.Name = "tbMAC3";
            this.tbMAC3.Size = new Size(30, 21);
            this.tbMAC3.TabIndex = 8;
            this.tbMAC3.TextChanged += new EventHandler(this.tbMAC3_TextChanged);
            this.tbMAC3.KeyPress += new KeyPressEventHandler(this.tbMAC3_KeyPress);
            this.tbMAC3.Validated += new EventHandler(this.tbMAC3_Validated);
            // 
            // tbMAC4
            // 
            this.tbMAC4.Font = new Font("Courier New", 9F);
            this.tbMAC4.Location = new Point(225, 51);
            this.tbMAC4.Name = "tbMAC4";
            this.tbMAC4.Size = new Size(30, 21);
            this.tbMAC4.TabIndex = 9;
            this.tbMAC4.TextChanged += new EventHandler(this.tbMAC4_TextChanged);
            this.tbMAC4.KeyPress += new KeyPressEventHandler(this.tbMAC4_KeyPress);
            this.tbMAC4.Validated += new EventHandler(this.tbMAC4_Validated);
            // 
            // tbMAC5
            // 
            this.tbMAC5.Font = new Font("Courier New", 9F);
            this.tbMAC5.Location = new Point(259, 51);
            this.tbMAC5.Name = "tbMAC5";
            this.tbMAC5.Size = new Size(30, 21);
            this.tbMAC5.TabIndex = 10;
            this.tbMAC5.TextChanged += new EventHandler(this.tbMAC5_TextChanged);
            this.tbMAC5.KeyPress += new KeyPressEventHandler(this.tbMAC5_KeyPress);
            this.tbMAC5.Validated += new EventHandler(this.tbMAC5_Validated);
            // 
            // tbFileDialog
            // 
            this.tbFileDialog.BackColor = SystemColors.Control;
            this.tbFileDialog.Font = new Font("Courier New", 9F);
            this.tbFileDialog.Location = new Point(83, 79);
            this.tbFileDialog.Name = "tbFileDialog";
            this.tbFileDialog.ReadOnly = true;
            this.tbFileDialog.Size = new Size(125, 21);
            this.tbFileDialog.TabIndex = 12;
            this.tbFileDialog.TabStop = false;
            // 
            // btSelectFile
            // 
            this.btSelectFile.Location = new Point(214, 79);
            this.btSelectFile.Name = "btSelectFile";
            this.btSelectFile.Size = new Size(75, 23);
            this.btSelectFile.TabIndex = 11;
            this.btSelectFile.Text = "Select File";
            this.btSelectFile.UseVisualStyleBackColor = true;
            this.btSelectFile.Click += new EventHandler(this.btSelectFile_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(55, 84);
            this.label3.Name = "label3";
            this.label3.Size = new Size(22, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "File";
            // 
            // btProgram
            // 
            this.btProgram.Location = new Point(214, 108);
            this.btProgram.Name = "btProgram";
            this.btProgram.Size = new Size(75, 23);
            this.btProgram.TabIndex = 13;
            this.btProgram.Text = "Download";
            this.btProgram.UseVisualStyleBackColor = true;
            this.btProgram.Click += new EventHandler(this.btProgram_Click);
            // 
            // Update
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(307, 136);
            this.Controls.Add(this.btProgram);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btSelectFile);
            this.Controls.Add(this.tbFileDialog);
            this.Controls.Add(this.tbIP3);
            this.Controls.Add(this.tbIP2);
            this.Controls.Add(this.tbIP1);
            this.Controls.Add(this.tbMAC5);
            this.Controls.Add(this.tbMAC4);
            this.Controls.Add(this.tbMAC3);
            this.Controls.Add(this.tbMAC2);
            this.Controls.Add(this.tbMAC1);
            this.Controls.Add(this.tbMAC0);
            this.Controls.Add(this.tbIP0);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Update";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Firmware Download";
            this.Load += new EventHandler(this.Update_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
