/*
 * A label whose text rendering hint can be set and is applied to the graphics before the base
 * paint. It can also let mouse input pass through to whatever lies beneath it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DraroVia.ELBEVELCustomControls
{
    public class TESCCLabel : Label
    {
        private enum ETESVisibility
        {
            None,
            Visible,
            HitTestInvisible,
            Max
        }

        [Category("CustomLabel")] public bool EnableHitTest
        {
            get { return this._isEnableHitTest; }
            set { this._isEnableHitTest = value; }
        }

        [Category("CustomLabel")] public TextRenderingHint TextRenderingHint
        {
            get { return this._hint; }
            set { this._hint = value; }
        }

        private bool _isEnableHitTest;
        private TextRenderingHint _hint;

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = this.TextRenderingHint;
            base.OnPaint(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (!this._isEnableHitTest && m.Msg == 0x0084) //WM_NCHITTEST, 마우스 이벤트 무시처리
            {
                // Returning -1 (HTTRANSPARENT) makes Windows treat the point as belonging to the
                // window underneath, so clicks reach controls behind the label; since the flag
                // defaults to false, this is the default behaviour.
                m.Result = new IntPtr(-1);
                return;
            }

            base.WndProc(ref m);
        }
    }
}
