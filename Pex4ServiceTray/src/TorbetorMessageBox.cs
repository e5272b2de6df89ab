/*
 * A themed replacement for the standard message box that shows one or two text lines, an icon and
 * up to three buttons. Every static Show overload passes its arguments to _Show on one instance
 * created with the class, so all calls share one form, one lock and one result field. _Show loads
 * the icons on first use, labels and selects the buttons for the requested set, shows the form
 * modally and returns the result stored by the click handler. The handler maps a button to a
 * result by its text, so labels and results stay tied through the string constants.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Pex4ServiceTray
{
    public class TorbetorMessageBox : Form
    {
        /// <summary>
        /// Icons shared by all calls; each stays null until its embedded resource loads, and a null
        /// one leaves the picture box empty.
        /// </summary>
        private static Image S_mImageError_O = null;
        private static Image S_mImageInformation_O = null;
        private static Image S_mImageQuestion_O = null;
        private static Image S_mImageWarning_O = null;
        /// <summary>
        /// The single form behind every static Show call; it is built when the class is first used.
        /// </summary>
        private static TorbetorMessageBox S_mMessageBox_O = new TorbetorMessageBox();
        
        /// <summary>
        /// These labels double as keys: OnButtonClicked compares a button's text with them to
        /// choose the result, so changing a label changes both.
        /// </summary>
        const string OK = "OK";
        const string YES = "Yes";
        const string NO = "No";
        const string CANCEL = "Cancel";
        const string RETRY = "Retry";
        const string IGNORE = "Ignore";
        const string ABORT = "Abort";

        

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Held for the whole of _Show, so calls from other threads wait until the open box closes.
        /// </summary>
        private Object mCritSect_O = new Object();
        private System.Windows.Forms.Panel mTxtPanel_O;
        private System.Windows.Forms.Label mText2_O;
        private System.Windows.Forms.Label mText1_O;
        private System.Windows.Forms.PictureBox mPictureBox_O;
        private System.Windows.Forms.Panel mButtonPanel_O;
        /// <summary>
        /// Buttons sit right to left: mButton1 is rightmost at x 415, mButton2 at 334 and mButton3
        /// leftmost at 253, so hiding unused ones keeps the shown ones right-aligned.
        /// </summary>
        private System.Windows.Forms.Button mButton3_O;
        private System.Windows.Forms.Button mButton2_O;
        private System.Windows.Forms.Button mButton1_O;
        /// <summary>
        /// Result returned by _Show; reset to Cancel before each showing, so closing with the title
        /// bar gives Cancel.
        /// </summary>
        private DialogResult mDialogResult_E;

        public TorbetorMessageBox()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorbetorMessageBox));
            this.mTxtPanel_O = new System.Windows.Forms.Panel();
            this.mText2_O = new System.Windows.Forms.Label();
            this.mText1_O = new System.Windows.Forms.Label();
            this.mPictureBox_O = new System.Windows.Forms.PictureBox();
            this.mButtonPanel_O = new System.Windows.Forms.Panel();
            this.mButton3_O = new System.Windows.Forms.Button();
            this.mButton2_O = new System.Windows.Forms.Button();
            this.mButton1_O = new System.Windows.Forms.Button();
            this.mTxtPanel_O.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox_O)).BeginInit();
            this.mButtonPanel_O.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTxtPanel_O
            // 
            this.mTxtPanel_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mTxtPanel_O.Controls.Add(this.mText2_O);
            this.mTxtPanel_O.Controls.Add(this.mText1_O);
            this.mTxtPanel_O.Controls.Add(this.mPictureBox_O);
            this.mTxtPanel_O.Dock = System.Windows.Forms.DockStyle.Top;
            this.mTxtPanel_O.Location = new System.Drawing.Point( 0, 0 );
            this.mTxtPanel_O.Name = "mTxtPanel_O";
            this.mTxtPanel_O.Size = new System.Drawing.Size(502, 87);
            this.mTxtPanel_O.TabIndex = 0;
            // 
            // mText2_O
            // 
            this.mText2_O.AutoSize = true;
            this.mText2_O.ForeColor = System.Drawing.Color.White;
            this.mText2_O.Location = new System.Drawing.Point(86, 45);
            this.mText2_O.Name = "mText2_O";
            this.mText2_O.Size = new System.Drawing.Size(173, 13);
            this.mText2_O.TabIndex = 2;
            this.mText2_O.Text = "This is the line containing the text 2";
            // 
            // mText1_O
            // 
            this.mText1_O.AutoSize = true;
            this.mText1_O.ForeColor = System.Drawing.Color.White;
            this.mText1_O.Location = new System.Drawing.Point(86, 26);
            this.mText1_O.Name = "mText1_O";
            this.mText1_O.Size = new System.Drawing.Size(173, 13);
            this.mText1_O.TabIndex = 1;
            this.mText1_O.Text = "This is the line containing the text 1";
            // 
            // mPictureBox_O
            // 
            this.mPictureBox_O.Location = new System.Drawing.Point( 16, 16 );
            this.mPictureBox_O.Name = "mPictureBox_O";
            this.mPictureBox_O.Size = new System.Drawing.Size( 64, 57 );
            this.mPictureBox_O.TabIndex = 0;
            this.mPictureBox_O.TabStop = false;
            // 
            // mButtonPanel_O
            // 
            this.mButtonPanel_O.BackColor = System.Drawing.Color.DimGray;
            this.mButtonPanel_O.Controls.Add(this.mButton3_O);
            this.mButtonPanel_O.Controls.Add(this.mButton2_O);
            this.mButtonPanel_O.Controls.Add(this.mButton1_O);
            this.mButtonPanel_O.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mButtonPanel_O.Location = new System.Drawing.Point( 0, 86 );
            this.mButtonPanel_O.Name = "mButtonPanel_O";
            this.mButtonPanel_O.Size = new System.Drawing.Size(502, 33);
            this.mButtonPanel_O.TabIndex = 1;
            // 
            // mButton3_O
            // 
            this.mButton3_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mButton3_O.ForeColor = System.Drawing.Color.White;
            this.mButton3_O.Location = new System.Drawing.Point(253, 5);
            this.mButton3_O.Name = "mButton3_O";
            this.mButton3_O.Size = new System.Drawing.Size(75, 23);
            this.mButton3_O.TabIndex = 2;
            this.mButton3_O.Text = "button3";
            this.mButton3_O.UseVisualStyleBackColor = false;
            this.mButton3_O.Click += new System.EventHandler( this.OnButtonClicked );
            // 
            // mButton2_O
            // 
            this.mButton2_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mButton2_O.ForeColor = System.Drawing.Color.White;
            this.mButton2_O.Location = new System.Drawing.Point(334, 5);
            this.mButton2_O.Name = "mButton2_O";
            this.mButton2_O.Size = new System.Drawing.Size(75, 23);
            this.mButton2_O.TabIndex = 1;
            this.mButton2_O.Text = "button2";
            this.mButton2_O.UseVisualStyleBackColor = false;
            this.mButton2_O.Click += new System.EventHandler( this.OnButtonClicked );
            // 
            // mButton1_O
            // 
            this.mButton1_O.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.mButton1_O.ForeColor = System.Drawing.Color.White;
            this.mButton1_O.Location = new System.Drawing.Point(415, 5);
            this.mButton1_O.Name = "mButton1_O";
            this.mButton1_O.Size = new System.Drawing.Size(75, 23);
            this.mButton1_O.TabIndex = 0;
            this.mButton1_O.Text = "button1";
            this.mButton1_O.UseVisualStyleBackColor = false;
            this.mButton1_O.Click += new System.EventHandler( this.OnButtonClicked );
            // 
            // TorbetorMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(502, 119);
            this.Controls.Add(this.mButtonPanel_O);
            this.Controls.Add(this.mTxtPanel_O);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TorbetorMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TorbetorMessageBox";
            this.mTxtPanel_O.ResumeLayout(false);
            this.mTxtPanel_O.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox_O)).EndInit();
            this.mButtonPanel_O.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Reads the four icons from resources embedded in this assembly. Each load has its own
        /// try, so a missing or unreadable resource leaves only that field null while the others
        /// still load. Only a failure on the error icon is reported, in a standard message box with
        /// the exception text.
        /// </summary>
        private static void LoadImages()
        {
            try
            {
                System.Reflection.Assembly Ass_O = System.Reflection.Assembly.GetExecutingAssembly();

                try
                {
                    S_mImageError_O = Image.FromStream( Ass_O.GetManifestResourceStream( "Pex4ServiceTray.48_Error.png" ) );
                }
                catch( Exception e )
                {
                    MessageBox.Show(e.ToString());
                }

                try
                {
                    S_mImageInformation_O = Image.FromStream( Ass_O.GetManifestResourceStream( "Pex4ServiceTray.48_Information.png" ) );
                }
                catch( Exception )
                {
                }

                try
                {
                    S_mImageQuestion_O = Image.FromStream( Ass_O.GetManifestResourceStream( "Pex4ServiceTray.48_Question.png" ) );
                }
                catch( Exception )
                {
                }

                try
                {
                    S_mImageWarning_O = Image.FromStream( Ass_O.GetManifestResourceStream( "Pex4ServiceTray.48_Warning.png" ) );
                }
                catch( Exception )
                {
                }
                
            }
            catch( Exception )
            {
            }
        }
    
    
        /// <summary>
        /// True only when all four icons are present; _Show calls LoadImages again while any is
        /// missing, so one absent resource means a retry on every call.
        /// </summary>
        private static bool IsImageLoaded()
        {
            return (S_mImageError_O != null && S_mImageInformation_O != null && S_mImageQuestion_O != null && S_mImageWarning_O != null);
        }

        
        /// <summary>
        /// Runs the whole dialog under mCritSect_O. Monitor locks are reentrant, so a second call
        /// on the thread already showing the box gets the lock, finds the form visible and returns
        /// Cancel without showing anything.
        /// </summary>
        private System.Windows.Forms.DialogResult _Show( string _Text1_O, string _Text2_O, string _Caption_O, System.Windows.Forms.MessageBoxButtons _Buttons_E, System.Windows.Forms.MessageBoxIcon _Icon_E, System.Windows.Forms.MessageBoxDefaultButton _DefaultButton_E )
        { 
            System.Windows.Forms.DialogResult Ret_E = System.Windows.Forms.DialogResult.OK;
            
            try
            {
                Monitor.Enter( mCritSect_O );
                // The form is never refilled while on screen; that case answers Cancel at once.
                if( this.Visible == false )
                {
                    if( IsImageLoaded() == false )
                    {
                        LoadImages();
                    }

                    this.Text = _Caption_O;
                    mText1_O.Text = _Text1_O;
                    mText2_O.Text = _Text2_O;

                    // Labels are assigned from the right: for YesNoCancel, mButton3, mButton2 and
                    // mButton1 read Yes, No, Cancel from left to right. Unused buttons get empty
                    // text, which the default-button step below relies on. A value with no case
                    // keeps the previous call's labels and visibility.
                    switch( _Buttons_E )
                    {
                        case System.Windows.Forms.MessageBoxButtons.OK:
                            mButton1_O.Text = TorbetorMessageBox.OK;
                            mButton2_O.Text = "";
                            mButton3_O.Text = "";
                            mButton1_O.Visible = true;
                            mButton2_O.Visible = false;
                            mButton3_O.Visible = false;
                        break;
                        case System.Windows.Forms.MessageBoxButtons.OKCancel:
                            mButton1_O.Text = TorbetorMessageBox.CANCEL;
                            mButton2_O.Text = TorbetorMessageBox.OK;
                            mButton3_O.Text = "";
                            mButton1_O.Visible = true;
                            mButton2_O.Visible = true;
                            mButton3_O.Visible = false;
                        break;
                        case System.Windows.Forms.MessageBoxButtons.RetryCancel:
                            mButton1_O.Text = TorbetorMessageBox.CANCEL;
                            mButton2_O.Text = TorbetorMessageBox.RETRY;
                            mButton3_O.Text = "";
                            mButton1_O.Visible = true;
                            mButton2_O.Visible = true;
                            mButton3_O.Visible = false;
                        break;
                        case System.Windows.Forms.MessageBoxButtons.YesNo:
                            mButton1_O.Text = TorbetorMessageBox.NO;
                            mButton2_O.Text = TorbetorMessageBox.YES;
                            mButton3_O.Text = "";
                            mButton1_O.Visible = true;
                            mButton2_O.Visible = true;
                            mButton3_O.Visible = false;
                        break;
                        case System.Windows.Forms.MessageBoxButtons.YesNoCancel:
                            mButton1_O.Text = TorbetorMessageBox.CANCEL;
                            mButton2_O.Text = TorbetorMessageBox.NO;
                            mButton3_O.Text = TorbetorMessageBox.YES;
                            mButton1_O.Visible = true;
                            mButton2_O.Visible = true;
                            mButton3_O.Visible = true;
                        break;
                        case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore:
                            mButton1_O.Text = TorbetorMessageBox.IGNORE;
                            mButton2_O.Text = TorbetorMessageBox.RETRY;
                            mButton3_O.Text = TorbetorMessageBox.ABORT;
                            mButton1_O.Visible = true;
                            mButton2_O.Visible = true;
                            mButton3_O.Visible = true;
                        break;
                    }

                    // While the box is hidden, Visible reads false on every button and Focus does
                    // nothing: the buttons in use are told by their text, and Select makes the
                    // default button the one that has the focus once the box is shown.
                    switch( _DefaultButton_E )
                    {
                        // Default buttons count from the left, as in the standard box: Button1
                        // picks the leftmost labelled button, which is mButton3 when three are
                        // shown, mButton2 when two, and mButton1 when one.
                        case System.Windows.Forms.MessageBoxDefaultButton.Button1:
                            if( mButton3_O.Text != "" )
                            {
                                mButton3_O.Select();
                            }
                            else if( mButton2_O.Text != "" )
                            {
                                mButton2_O.Select();
                            }
                            else
                            {
                                mButton1_O.Select();
                            }
                        break;
                        // Second from the left: mButton2 of three, or mButton1 of two, e.g. No in
                        // YesNo. With a single button, mButton1 is selected as well.
                        case System.Windows.Forms.MessageBoxDefaultButton.Button2:
                            if( mButton3_O.Text != "" )
                            {
                                mButton2_O.Select();
                            }
                            else
                            {
                                mButton1_O.Select();
                            }
                        break;
                        // Only a three-button set has a third button from the left, and that is
                        // mButton1; it is selected for every set.
                        case System.Windows.Forms.MessageBoxDefaultButton.Button3:
                            mButton1_O.Select();
                        break;
                    }

                    // Shown again here because an earlier call with None may have hidden it.
                    mPictureBox_O.Visible = true;

                    // Hand, Asterisk and Exclamation are the same enum values as Error,
                    // Information and Warning, so those names land in these cases too; None hides
                    // the picture and leaves its old image in place.
                    switch( _Icon_E )
                    {
                        case System.Windows.Forms.MessageBoxIcon.Hand:
                            mPictureBox_O.Image = S_mImageError_O;
                        break;
                        case System.Windows.Forms.MessageBoxIcon.Asterisk:
                            mPictureBox_O.Image = S_mImageInformation_O;
                        break;
                        case System.Windows.Forms.MessageBoxIcon.Question:
                            mPictureBox_O.Image = S_mImageQuestion_O;
                        break;
                        case System.Windows.Forms.MessageBoxIcon.Exclamation:
                            mPictureBox_O.Image = S_mImageWarning_O;
                        break;
                        case System.Windows.Forms.MessageBoxIcon.None:
                            mPictureBox_O.Visible = false;
                        break;
                    }

                    // The font made by the previous call is released; the first one is the
                    // panel's own, and stays.
                    Font OldFont_O = mText1_O.Font;
                    // Bold for warnings only; every other icon resets the first line to regular,
                    // so a bold style never carries over from an earlier call.
                    if( _Icon_E == System.Windows.Forms.MessageBoxIcon.Exclamation )
                    {
                        mText1_O.Font = new System.Drawing.Font( mText1_O.Font, System.Drawing.FontStyle.Bold );                    
                    }
                    else
                    {
                        mText1_O.Font = new System.Drawing.Font( mText1_O.Font, System.Drawing.FontStyle.Regular );
                    }
                    if( OldFont_O != mTxtPanel_O.Font )
                    {
                        OldFont_O.Dispose();
                    }

                    mDialogResult_E = System.Windows.Forms.DialogResult.Cancel;
                    // Returns once OnButtonClicked or the title bar closes the form; a modal form
                    // is hidden rather than disposed on close, so the one instance can be shown
                    // again.
                    base.ShowDialog();
                    Ret_E = mDialogResult_E;
                }
                else
                {
                    Ret_E = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            finally
            {
                // Released in finally, so an exception while filling or showing the box does not
                // leave later callers blocked.
                Monitor.Exit( mCritSect_O );
            }
             
            return Ret_E;
        }


        /// <summary>
        /// Maps the clicked button to a result by comparing its text with the label constants; a
        /// text that matches none keeps the Cancel set before the dialog opened. The form is closed
        /// in every case.
        /// </summary>
        private void OnButtonClicked( Object _Sender_O, EventArgs _Args_O )
        {
            Button PressedBtn_O = (_Sender_O as Button);

            if( PressedBtn_O.Text == TorbetorMessageBox.OK )
            {
                mDialogResult_E = System.Windows.Forms.DialogResult.OK;
            }
            else if( PressedBtn_O.Text == TorbetorMessageBox.CANCEL )
            {
                mDialogResult_E = System.Windows.Forms.DialogResult.Cancel;
            }
            else if( PressedBtn_O.Text == TorbetorMessageBox.RETRY )
            {
                mDialogResult_E = System.Windows.Forms.DialogResult.Retry;
            }
            else if( PressedBtn_O.Text == TorbetorMessageBox.YES )
            {
                mDialogResult_E = System.Windows.Forms.DialogResult.Yes;
            }
            else if( PressedBtn_O.Text == TorbetorMessageBox.NO )
            {
                mDialogResult_E = System.Windows.Forms.DialogResult.No;
            }
            else if( PressedBtn_O.Text == TorbetorMessageBox.ABORT )
            {
                mDialogResult_E = System.Windows.Forms.DialogResult.Abort;
            }
            else if( PressedBtn_O.Text == TorbetorMessageBox.IGNORE )
            {
                mDialogResult_E = System.Windows.Forms.DialogResult.Ignore;
            }


            // Closing a modal form ends ShowDialog in _Show, which then reads mDialogResult_E.
            Close();
        }


        /// <summary>
        /// Full form, with two text lines and an explicit default button.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show( string _Text1_O, string _Text2_O, string _Caption_O, System.Windows.Forms.MessageBoxButtons _Buttons_E, System.Windows.Forms.MessageBoxIcon _Icon_E, System.Windows.Forms.MessageBoxDefaultButton _DefaultButton_E )
        {
            return S_mMessageBox_O._Show( _Text1_O, _Text2_O, _Caption_O, _Buttons_E, _Icon_E, _DefaultButton_E );
        }


        /// <summary>
        /// Two text lines, with the leftmost button as the default.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show( string _Text1_O, string _Text2_O, string _Caption_O, System.Windows.Forms.MessageBoxButtons _Buttons_E, System.Windows.Forms.MessageBoxIcon _Icon_E )
        {
            return S_mMessageBox_O._Show( _Text1_O, _Text2_O, _Caption_O, _Buttons_E, _Icon_E, System.Windows.Forms.MessageBoxDefaultButton.Button1 );
        }


        /// <summary>
        /// Single-line form; the second label is left empty.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show( string _Text1_O, string _Caption_O, System.Windows.Forms.MessageBoxButtons _Buttons_E, System.Windows.Forms.MessageBoxIcon _Icon_E )
        {
            return S_mMessageBox_O._Show( _Text1_O, "", _Caption_O, _Buttons_E, _Icon_E, System.Windows.Forms.MessageBoxDefaultButton.Button1 );
        }


        /// <summary>
        /// Single-line form with an explicit default button.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show( string _Text1_O, string _Caption_O, System.Windows.Forms.MessageBoxButtons _Buttons_E, System.Windows.Forms.MessageBoxIcon _Icon_E, System.Windows.Forms.MessageBoxDefaultButton _DefaultButton_E )
        {
            return S_mMessageBox_O._Show( _Text1_O, "", _Caption_O, _Buttons_E, _Icon_E, _DefaultButton_E );
        }
    }
}
