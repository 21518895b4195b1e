using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using IxvaNia;
using IxvaNiaUpdater.Properties;
using IxvaNia.Classes;
using IxvaNia.Classes.UserControls;

using DraroVia;
using DraroVia.ELBEVELWindowsForm;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELMisc;
using DraroVia.ELBEVELCustomControls;
using ELBEVELUtilities = DraroVia.ELBEVELUtilities;

namespace IxvaNiaUpdater
{
    public class CTESWFMain : CTESWindowsFormBase
    {
        /// <summary>
        /// The value cast to int is the index passed to the font manager; Pretendard_Light is 0
        /// because None is explicitly -1.
        /// </summary>
        private enum ETESFontID : int
        {
            None = -1,
            Pretendard_Light,
            Max
        }

        //.................................................................................................................................................
        private Point _mousePoint = new Point();

        private IContainer components;
        private Panel PNL_ContentsBG;
        private TESUCProgressBar PB_ContentsProgressBar;
        private TESCCLabel LBL_ProgressMainContext;
        private TESCCLabel LBL_ProgressSubContext;
        
        //.................................................................................................................................................
        public CTESWFMain()
        {
            // This must run first, since every later step reads or writes controls that it
            // creates.
            InitializeComponent();

            // The font file is registered here, before InitializeForm, because the label
            // initializers look the font up by ETESFontID index and expect it to be loaded
            // already.
            CTESGenericSingleton<CTESFontManager>.Instance.AddFontFile(Resources.Pretendard_Light);
        }
        //.................................................................................................................................................
        public override void InitializeForm()
        {
            // The base setup runs before the labels and bar are reset.
            base.InitializeForm();

            InitializeProgressMainContext();
            InitializeProgressSubContext();
            InitializeProgressBar();
        }
        //.................................................................................................................................................
        public override void FinalizeForm()
        {
            // Only the base teardown runs; nothing here undoes the font registration.
            base.FinalizeForm();
        }
        //.................................................................................................................................................
        private void InitializeProgressMainContext()
        {
            // The size is read on the calling thread, before the lambda is queued, so the
            // replacement font keeps the designer size. The designer sets 10f, so the font manager
            // is asked for a 10-point font.
            var fontSize = LBL_ProgressMainContext.Font.Size;
            
            ELBEVELUtilities.ELBEVELUtils.SafeBeginInvoke(LBL_ProgressMainContext, () =>
                {
                        var font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Light, fontSize);

                        // If the manager returns null, the label keeps the designer font rather
                        // than being left without one.
                        LBL_ProgressMainContext.Font = font == null ? LBL_ProgressMainContext.Font : font;
                        // This clears the designer preview text so nothing shows until a setter is
                        // called.
                        LBL_ProgressMainContext.Text = "";
                        // Update paints the invalidated area at once instead of waiting for a
                        // later WM_PAINT.
                        LBL_ProgressMainContext.Update();
                });
        }
        //.................................................................................................................................................
        private void InitializeProgressSubContext()
        {
            var fontSize = LBL_ProgressSubContext.Font.Size;

            ELBEVELUtilities.ELBEVELUtils.SafeBeginInvoke(LBL_ProgressSubContext, () =>
               {
                    var font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Light, fontSize);

                    // This uses the same fallback as the main label: a null font leaves the
                    // designer font in place.
                    LBL_ProgressSubContext.Font = font == null ? LBL_ProgressSubContext.Font : font;
                    LBL_ProgressSubContext.Text = "";
                    LBL_ProgressSubContext.Update();
               });
        }
        //.................................................................................................................................................
        private void InitializeProgressBar()
        {
            ELBEVELUtilities.ELBEVELUtils.SafeBeginInvoke(PB_ContentsProgressBar, () =>
              {
                    // This resets the designer preview value of 50 to the bar's minimum of 0.
                    PB_ContentsProgressBar.CurrentValue = 0;
                    PB_ContentsProgressBar.Update();
              });
        }
        //.................................................................................................................................................
        public void ResetAll()
        {
            // ResetAll goes through the public setters, so each of the three changes is queued to
            // the UI thread separately.
            SetProgressMainContext("");
            SetProgressSubContext("");
            SetProgressBar(0);
        }
        //.................................................................................................................................................
        public void SetProgressMainContext(int stringId)
        {
            // The localized text is looked up on the caller's thread, and the string overload then
            // does the marshalled update.
            SetProgressMainContext(CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString(stringId));
        }
        //.................................................................................................................................................
        public void SetProgressMainContext(string message)
        {
            // The lambda captures the message, so whatever the caller passed is what shows when
            // the queued call runs.
            ELBEVELUtilities.ELBEVELUtils.SafeBeginInvoke(LBL_ProgressMainContext, () =>
               {
                    LBL_ProgressMainContext.Text = message;
                    LBL_ProgressMainContext.Update();
               });
        }
        //.................................................................................................................................................
        public void SetProgressSubContext(string message)
        {
            ELBEVELUtilities.ELBEVELUtils.SafeBeginInvoke(LBL_ProgressSubContext, () =>
              {
                  LBL_ProgressSubContext.Text = message;
                  LBL_ProgressSubContext.Update();
              });
        }
        //.................................................................................................................................................
        public void SetProgressBar(int progressPercentage)
        {
            // The value is passed to the bar unchanged; the designer range is 0 to 100.
            ELBEVELUtilities.ELBEVELUtils.SafeBeginInvoke(PB_ContentsProgressBar, () =>
               {
                   PB_ContentsProgressBar.CurrentValue = progressPercentage;
                   PB_ContentsProgressBar.Update();
               });
        }
        //.................................................................................................................................................

        #region MouseEvents
        //.................................................................................................................................................
        private void OnEvent_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button sets the drag anchor, which matches the MouseMove check below.
            if (MouseButtons.Left == e.Button)
            {
                // e.X and e.Y are client coordinates, so this stores the grab point relative to
                // the form.
                _mousePoint.X = e.X;
                _mousePoint.Y = e.Y;
            }
        }
        //.................................................................................................................................................
        private void OnEvent_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                // Example: the grab is at (30,10) and the form is at (100,100). When the cursor
                // moves to client point (35,12), the form moves to (105,102), which puts the
                // cursor back at (30,10) inside the form. These handlers are wired only to the
                // form itself, so a drag starts only over the bare form surface.
                Location = new Point(Location.X + e.X - _mousePoint.X, Location.Y + e.Y - _mousePoint.Y);
            }
        }
        //.................................................................................................................................................
        private void OnEvent_Minimize(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }
        //.................................................................................................................................................
        private void OnEvent_Close(object sender, EventArgs e)
        {
            // Application.Exit closes all of the application's message loops, not just this
            // window.
            Application.Exit();
        }
        //.................................................................................................................................................
        #endregion //MouseEvents

        #region KeyEvents
        //.................................................................................................................................................
        private void OnEvent_KeyDown(object sender, KeyEventArgs e)
        {

        }
        #endregion //KeyEvents

        //.................................................................................................................................................
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, and only if one was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Base disposal always runs, including on finalizer paths where disposing is false.
            base.Dispose(disposing);
        }
        //.................................................................................................................................................
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CTESWFMain));
            PNL_ContentsBG = new Panel();
            LBL_ProgressSubContext = new TESCCLabel();
            LBL_ProgressMainContext = new TESCCLabel();
            PB_ContentsProgressBar = new TESUCProgressBar();
            PNL_ContentsBG.SuspendLayout();
            SuspendLayout();

            PNL_ContentsBG.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            PNL_ContentsBG.BackColor = Color.Transparent;
            PNL_ContentsBG.BackgroundImage = Resources.img_blackBlank_100x100;
            PNL_ContentsBG.Controls.Add(LBL_ProgressSubContext);
            PNL_ContentsBG.Controls.Add(LBL_ProgressMainContext);
            PNL_ContentsBG.Controls.Add(PB_ContentsProgressBar);
            PNL_ContentsBG.Location = new Point(0, 190);
            PNL_ContentsBG.Name = "PNL_ContentsBG";
            PNL_ContentsBG.Size = new Size(400, 60);
            PNL_ContentsBG.TabIndex = 11;

            LBL_ProgressSubContext.AllowDrop = true;
            LBL_ProgressSubContext.BackColor = Color.Transparent;
            LBL_ProgressSubContext.EnableHitTest = true;
            LBL_ProgressSubContext.Font = new Font("굴림", 10f);
            LBL_ProgressSubContext.ForeColor = Color.FromArgb(255, 161, 0);
            LBL_ProgressSubContext.ImageAlign = ContentAlignment.MiddleLeft;
            LBL_ProgressSubContext.Location = new Point(11, 22);
            LBL_ProgressSubContext.Margin = new Padding(0);
            LBL_ProgressSubContext.Name = "LBL_ProgressSubContext";
            LBL_ProgressSubContext.Size = new Size(375, 15);
            LBL_ProgressSubContext.TabIndex = 14;
            LBL_ProgressSubContext.Text = "ELBEVEL-WindowsNoEditor.sig";
            LBL_ProgressSubContext.TextAlign = ContentAlignment.MiddleLeft;
            LBL_ProgressSubContext.TextRenderingHint = TextRenderingHint.AntiAlias;

            LBL_ProgressMainContext.EnableHitTest = true;
            LBL_ProgressMainContext.Font = new Font("굴림", 10f);
            LBL_ProgressMainContext.ForeColor = Color.FromArgb(255, 161, 0);
            LBL_ProgressMainContext.ImageAlign = ContentAlignment.MiddleLeft;
            LBL_ProgressMainContext.Location = new Point(11, 5);
            LBL_ProgressMainContext.Margin = new Padding(0);
            LBL_ProgressMainContext.Name = "LBL_ProgressMainContext";
            LBL_ProgressMainContext.Size = new Size(375, 15);
            LBL_ProgressMainContext.TabIndex = 13;
            LBL_ProgressMainContext.Text = "리소스 다운로드 중 62%...";
            LBL_ProgressMainContext.TextAlign = ContentAlignment.MiddleLeft;
            LBL_ProgressMainContext.TextRenderingHint = TextRenderingHint.AntiAlias;

            PB_ContentsProgressBar.CurrentValue = 50;
            PB_ContentsProgressBar.InnerProgressColor = Color.FromArgb(255, 161, 0);
            PB_ContentsProgressBar.Location = new Point(15, 40);
            PB_ContentsProgressBar.Margin = new Padding(0);
            PB_ContentsProgressBar.MaximumValue = 100;
            PB_ContentsProgressBar.MinimumValue = 0;
            PB_ContentsProgressBar.Name = "PB_ContentsProgressBar";
            PB_ContentsProgressBar.OuterProgressColor = Color.Gray;
            PB_ContentsProgressBar.Size = new Size(370, 5);
            PB_ContentsProgressBar.TabIndex = 12;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            BackgroundImage = Resources.img_launcherUpdater_bg;
            BackgroundImageLayout = ImageLayout.Center;
            ClientSize = new Size(400, 250);
            ControlBox = false;
            Controls.Add(PNL_ContentsBG);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CTESWFMain";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Stella Fantasy";
            KeyDown += new KeyEventHandler(OnEvent_KeyDown);
            MouseDown += new MouseEventHandler(OnEvent_MouseDown);
            MouseMove += new MouseEventHandler(OnEvent_MouseMove);
            PNL_ContentsBG.ResumeLayout(false);
            ResumeLayout(false);
        }
        //.................................................................................................................................................
    }
}
