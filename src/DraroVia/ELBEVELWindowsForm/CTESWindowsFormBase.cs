/*
 * Base form whose ShowForm and HideForm queue their changes on the form's UI thread through
 * SafeBeginInvoke, switching opacity and taskbar presence together with visibility. DestroyForm
 * hands the form to the shared CTESWindowsFormManager instance.
 */
using System.Windows.Forms;
using DraroVia.ELBEVELUtilities;

namespace DraroVia.ELBEVELWindowsForm;

public class CTESWindowsFormBase : Form
{
    protected override CreateParams CreateParams
    {
        get
        {
            var cp = base.CreateParams;
            cp.ExStyle |= 0x02000000;
            return cp;
        }
    }

    public virtual void InitializeForm()
    {
    }

    public virtual void FinalizeForm()
    {
    }

    public void DestroyForm()
    {
        CTESGenericSingleton<CTESWindowsFormManager>.Instance.DestroyForm(this);
    }

    public void ShowForm()
    {
        ELBEVELUtils.SafeBeginInvoke(this, delegate
        {
            Opacity = 100;
            ShowInTaskbar = true;
            base.Show();
        });
    }

    public void HideForm()
    {
        ELBEVELUtils.SafeBeginInvoke(this, delegate
        {
            Opacity = 0;
            ShowInTaskbar = false;
            Hide();
        });
    }
}
