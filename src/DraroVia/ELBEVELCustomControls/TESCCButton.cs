using System.ComponentModel;
using System.Windows.Forms;

namespace DraroVia.ELBEVELCustomControls
{
    /// <summary>
    /// 주로 게임 내에서 게임의 색상에 맞추어 네모난 버튼을 색상별로 만들 때 활용하는 커스텀 버튼
    /// </summary>
    internal class TESCCButton : Button
    {
        bool _isSelectable;

        [Category("CustomButton")] public bool IsSelectable
        {
            get { return this._isSelectable; }
            set
            {
                this._isSelectable = value;
                SetStyle(ControlStyles.Selectable, this._isSelectable);
            }
        }

        public TESCCButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
        }
    }
}
