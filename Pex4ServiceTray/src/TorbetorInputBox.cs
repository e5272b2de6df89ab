/*
 * A modal dialog that asks for an IP address and, on Ok, downloads a file over FTP from that
 * address into the program's own folder. Show resets the controls and blocks in ShowDialog. The Ok
 * handler checks the address, runs the download with UpdateProgress as its progress callback, and
 * records the outcome in a field that Show returns once the form closes. Failures are reported
 * through the shared message box and leave the dialog open for another try.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Pex4Lib;


namespace Pex4ServiceTray
{
    public class TorbetorInputBox : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel mMainPanel_O;
        private System.Windows.Forms.Panel mButtonPanel_O;
        private System.Windows.Forms.TextBox mTextBox_O;
        private System.Windows.Forms.Label mLabel_O;
        private System.Windows.Forms.Button mOkButton_O;
        private System.Windows.Forms.Button mCancelButton_O;
        /// <summary>
        /// Result handed back by Show; set to Cancel before each showing, so closing through the
        /// title bar reports Cancel.
        /// </summary>
        private DialogResult mDialogResult_E;
        private Label mStatusLbl_O;
        private NewProgressBar mProgressBar_O;


        public TorbetorInputBox()
        {
            InitializeComponent();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorbetorInputBox));
            this.mMainPanel_O = new System.Windows.Forms.Panel();
            this.mStatusLbl_O = new System.Windows.Forms.Label();
            this.mTextBox_O = new System.Windows.Forms.TextBox();
            this.mLabel_O = new System.Windows.Forms.Label();
            this.mButtonPanel_O = new System.Windows.Forms.Panel();
            this.mOkButton_O = new System.Windows.Forms.Button();
            this.mCancelButton_O = new System.Windows.Forms.Button();
            this.mProgressBar_O = new Pex4ServiceTray.NewProgressBar();
            this.mMainPanel_O.SuspendLayout();
            this.mButtonPanel_O.SuspendLayout();
            this.SuspendLayout();
            // 
            // mMainPanel_O
            // 
            this.mMainPanel_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mMainPanel_O.Controls.Add(this.mProgressBar_O);
            this.mMainPanel_O.Controls.Add(this.mStatusLbl_O);
            this.mMainPanel_O.Controls.Add(this.mTextBox_O);
            this.mMainPanel_O.Controls.Add(this.mLabel_O);
            this.mMainPanel_O.Dock = System.Windows.Forms.DockStyle.Top;
            this.mMainPanel_O.Location = new System.Drawing.Point( 0, 0 );
            this.mMainPanel_O.Name = "mMainPanel_O";
            this.mMainPanel_O.Size = new System.Drawing.Size(312, 79);
            this.mMainPanel_O.TabIndex = 0;
            // 
            // mStatusLbl_O
            // 
            this.mStatusLbl_O.AutoSize = true;
            this.mStatusLbl_O.ForeColor = System.Drawing.Color.White;
            this.mStatusLbl_O.Location = new System.Drawing.Point(13, 49);
            this.mStatusLbl_O.Name = "mStatusLbl_O";
            this.mStatusLbl_O.Size = new System.Drawing.Size(48, 13);
            this.mStatusLbl_O.TabIndex = 2;
            this.mStatusLbl_O.Text = "Progress";
            // 
            // mTextBox_O
            // 
            this.mTextBox_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.mTextBox_O.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mTextBox_O.ForeColor = System.Drawing.Color.White;
            this.mTextBox_O.Location = new System.Drawing.Point(130, 17);
            this.mTextBox_O.Name = "mTextBox_O";
            this.mTextBox_O.Size = new System.Drawing.Size(164, 20);
            this.mTextBox_O.TabIndex = 1;
            this.mTextBox_O.Text = "255.255.255.255";
            // 
            // mLabel_O
            // 
            this.mLabel_O.AutoSize = true;
            this.mLabel_O.ForeColor = System.Drawing.Color.White;
            this.mLabel_O.Location = new System.Drawing.Point(13, 21);
            this.mLabel_O.Name = "mLabel_O";
            this.mLabel_O.Size = new System.Drawing.Size(99, 13);
            this.mLabel_O.TabIndex = 0;
            this.mLabel_O.Text = "PC LAN IP Address";
            // 
            // mButtonPanel_O
            // 
            this.mButtonPanel_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mButtonPanel_O.Controls.Add(this.mOkButton_O);
            this.mButtonPanel_O.Controls.Add(this.mCancelButton_O);
            this.mButtonPanel_O.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mButtonPanel_O.Location = new System.Drawing.Point( 0, 74 );
            this.mButtonPanel_O.Name = "mButtonPanel_O";
            this.mButtonPanel_O.Size = new System.Drawing.Size(312, 46);
            this.mButtonPanel_O.TabIndex = 1;
            // 
            // mOkButton_O
            // 
            this.mOkButton_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mOkButton_O.ForeColor = System.Drawing.Color.White;
            this.mOkButton_O.Location = new System.Drawing.Point(139, 11);
            this.mOkButton_O.Name = "mOkButton_O";
            this.mOkButton_O.Size = new System.Drawing.Size(75, 23);
            this.mOkButton_O.TabIndex = 4;
            this.mOkButton_O.Text = "Ok";
            this.mOkButton_O.UseVisualStyleBackColor = false;
            this.mOkButton_O.Click += new System.EventHandler( this.OnButtonClicked );
            // 
            // mCancelButton_O
            // 
            this.mCancelButton_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mCancelButton_O.ForeColor = System.Drawing.Color.White;
            this.mCancelButton_O.Location = new System.Drawing.Point(220, 11);
            this.mCancelButton_O.Name = "mCancelButton_O";
            this.mCancelButton_O.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton_O.TabIndex = 3;
            this.mCancelButton_O.Text = "Cancel";
            this.mCancelButton_O.UseVisualStyleBackColor = false;
            this.mCancelButton_O.Click += new System.EventHandler( this.OnButtonClicked );
            // 
            // mProgressBar_O
            // 
            this.mProgressBar_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.mProgressBar_O.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(140)))), ((int)(((byte)(185)))));
            this.mProgressBar_O.Location = new System.Drawing.Point(130, 45);
            this.mProgressBar_O.Name = "mProgressBar_O";
            this.mProgressBar_O.Size = new System.Drawing.Size(164, 23);
            this.mProgressBar_O.TabIndex = 3;
            this.mProgressBar_O.Value = 50;
            // 
            // TorbetorInputBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb( 75, 75, 75 );
            this.ClientSize = new System.Drawing.Size(312, 120);
            this.Controls.Add(this.mButtonPanel_O);
            this.Controls.Add(this.mMainPanel_O);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "TorbetorInputBox";
            this.Text = "TorbetorInputBox";
            this.mMainPanel_O.ResumeLayout(false);
            this.mMainPanel_O.PerformLayout();
            this.mButtonPanel_O.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        public DialogResult Show( String _Caption_O )
        {
            DialogResult Ret_E = DialogResult.Cancel;
  
            mDialogResult_E = DialogResult.Cancel;

            this.Text = _Caption_O;
            // The designer text is only a placeholder; each showing starts with an empty box.
            mTextBox_O.Text = "";
            mTextBox_O.Focus();
            mStatusLbl_O.Visible = false;
            mProgressBar_O.Visible = false;
            // The range 0 to 100 bounds what UpdateProgress may set; the designer's value of 50 is
            // replaced by 0 here.
            mProgressBar_O.Minimum = 0;
            mProgressBar_O.Maximum = 100;
            mProgressBar_O.Value = 0;

            // Blocks until a button handler or the title bar closes the form.
            base.ShowDialog();
            Ret_E = mDialogResult_E;

            return Ret_E;
        }


        private void OnButtonClicked( Object _Sender_O, EventArgs _Args_O )
        {
            Button PressedBtn_O = (_Sender_O as Button);
            string strIpAddress_O = "";
            // Remote file to fetch; it is saved as Installer.exe beside the program's executable.
            string strFtpDirectory_O = "/C/LSMCE/CONST/GBE/Gateway.exe";
            string strFtpLocalFile_O = System.AppDomain.CurrentDomain.BaseDirectory + "Installer.exe";

            if( PressedBtn_O == mOkButton_O )
            {
                strIpAddress_O = mTextBox_O.Text;

                // On a rejected address the dialog stays open with the text as typed, so the user
                // can correct it.
                if( Pex4Manager.IsValidIp( strIpAddress_O ) == false )
                {
                    TorbetorMessageBox.Show( String.Format("The input IP address ({0}) is not valid", strIpAddress_O), "TORBETOR Gigabit Gateway", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return;
                }

                mStatusLbl_O.Visible = true;
                mProgressBar_O.Visible = true;
   
                // A nonzero return means the download failed; the dialog then stays open, and the
                // progress controls are hidden again below.
                if( Pex4Manager.DownloadFromFtpServer( strIpAddress_O, strFtpDirectory_O, strFtpLocalFile_O, UpdateProgress ) != 0 )
                {
                    TorbetorMessageBox.Show( "An error occurred downloading the installer file from the given FTP server", "TORBETOR Gigabit Gateway", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
                else
                {
                    mDialogResult_E = DialogResult.OK;
                    this.Close();
                }

                mStatusLbl_O.Visible = false;
                mProgressBar_O.Visible = false;
            }
            else if( PressedBtn_O == mCancelButton_O )
            {
                mDialogResult_E = DialogResult.Cancel;
                this.Close();
            }
        }




        /// <summary>
        /// Receives download progress. A value outside 0 to 100, such as 150, makes
        /// ProgressBar.Value throw, and the catch drops that one update.
        /// </summary>
        private void UpdateProgress( Byte _Progress_U8 )
        {
            try
            {
                mProgressBar_O.Value = _Progress_U8;
                mStatusLbl_O.Visible = true;
            }
            catch( Exception )
            {
            }
               
        }
    }
}
