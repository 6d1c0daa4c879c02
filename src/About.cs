using System;
using System.Drawing;
using System.Windows.Forms;

namespace WF2KUtility
{
    public class About : Form
    {
        private Label labName;
        private Label labVersion;
        private Button btnOK;

        public About()
        {
            InitializeComponent();
            labVersion.Text = "Version " + UtInfo.MajorVersion + "." + UtInfo.MinorVersion + "." + UtInfo.FirstRevision + "." + UtInfo.SecondRevision
                + " (Build " + UtInfo.BuildVersion + ")";
        }

        private void InitializeComponent()
        {
            this.labName = new Label();
            this.labVersion = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // labName
            // 
            this.labName.AutoSize = true;
            this.labName.Location = new Point(20, 20);
            this.labName.Name = "labName";
            this.labName.Text = "WF-20xx Client";
            // 
            // labVersion
            // 
            this.labVersion.AutoSize = true;
            this.labVersion.Location = new Point(20, 45);
            this.labVersion.Name = "labVersion";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(185, 75);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // About
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(280, 110);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labVersion);
            this.Controls.Add(this.labName);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
