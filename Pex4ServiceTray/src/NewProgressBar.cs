/*
 * Replaces the system drawing of a progress bar with a flat fill: the client area in BackColor,
 * then a left-aligned bar in ForeColor as wide as Value's share of the range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pex4ServiceTray
{
    /// <summary>
    /// Progress bar that paints its value in ForeColor over BackColor.
    /// </summary>
    public class NewProgressBar : ProgressBar
    {
        public NewProgressBar()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs _Args_O)
        {
            int lRange_i = this.Maximum - this.Minimum;
            // The product is taken as long so it cannot overflow; Width 200, range 0 to 100 and
            // Value 25 give 200 * 25 / 100 = 50 pixels, and an empty range gives 0 instead of
            // dividing by zero.
            int lWidth_i = (lRange_i > 0) ? (int)((long)this.ClientRectangle.Width * (this.Value - this.Minimum) / lRange_i) : 0;

            using (SolidBrush lBack_O = new SolidBrush(this.BackColor))
            {
                _Args_O.Graphics.FillRectangle(lBack_O, this.ClientRectangle);
            }
            using (SolidBrush lFore_O = new SolidBrush(this.ForeColor))
            {
                _Args_O.Graphics.FillRectangle(lFore_O, 0, 0, lWidth_i, this.ClientRectangle.Height);
            }
        }
    }
}
