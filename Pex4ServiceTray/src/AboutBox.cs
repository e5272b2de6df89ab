/*
 * Builds a fixed-size About dialog in code: two auto-sized labels with the package name and the
 * version of the executing assembly, and an OK button that closes the dialog and also answers
 * Enter.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Pex4ServiceTray
{
    /// <summary>
    /// About dialog: the product name, the version of this program and an OK button.
    /// </summary>
    public class AboutBox : Form
    {
        private Label mProductLbl_O;
        private Label mVersionLbl_O;
        private Button mOkButton_O;

        public AboutBox()
        {
            this.mProductLbl_O = new Label();
            this.mVersionLbl_O = new Label();
            this.mOkButton_O = new Button();
            // Layout is suspended while the controls are placed and added, then resumed once at
            // the end, so the form is laid out a single time.
            this.SuspendLayout();

            this.mProductLbl_O.AutoSize = true;
            this.mProductLbl_O.Location = new System.Drawing.Point(12, 15);
            this.mProductLbl_O.Text = Pex4Lib.Const.PACKAGE_NAME;

            this.mVersionLbl_O.AutoSize = true;
            this.mVersionLbl_O.Location = new System.Drawing.Point(12, 40);
            this.mVersionLbl_O.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;

            // With DialogResult set, clicking the button closes a dialog shown with ShowDialog and
            // returns OK, with no Click handler.
            this.mOkButton_O.DialogResult = DialogResult.OK;
            this.mOkButton_O.Location = new System.Drawing.Point(197, 70);
            this.mOkButton_O.Size = new System.Drawing.Size(75, 23);
            this.mOkButton_O.Text = "OK";

            this.AcceptButton = this.mOkButton_O;
            // The 284 by 105 client area leaves a 12-pixel margin right of and below the button:
            // 197 + 75 = 272, 70 + 23 = 93.
            this.ClientSize = new System.Drawing.Size(284, 105);
            this.Controls.Add(this.mProductLbl_O);
            this.Controls.Add(this.mVersionLbl_O);
            this.Controls.Add(this.mOkButton_O);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About " + Pex4Lib.Const.PACKAGE_NAME;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
