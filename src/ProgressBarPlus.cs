using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChameleonBAG
{
    /// <summary>
    /// Progress bar that fills the part of its width that Value covers between Min and Max.
    /// </summary>
    public class ProgressBarPlus : UserControl
    {
        public int Min = 0;
        public int Max = 100;
        int val = 0;

        public int Value
        {
            get { return val; }
            set
            {
                val = value;
                Invalidate();
            }
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            base.OnPaint( e );
            if( Max <= Min )
                return;
            int filled = (int)( (long)ClientSize.Width * ( Math.Max( Min, Math.Min( Max, val ) ) - Min ) / ( Max - Min ) );
            e.Graphics.FillRectangle( SystemBrushes.Highlight, 0, 0, filled, ClientSize.Height );
        }
    }
}
