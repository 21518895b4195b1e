/*
 * A borderless launcher window whose constructor registers four embedded fonts; on its first Load
 * it swaps those fonts into the labels and buttons through InitializeForm and then hides itself.
 * Other code drives it through the Set methods, each ending in an ELBEVELUtils.SafeBeginInvoke
 * call for its target control, and ResetAll calls six of them to clear the progress area. With the
 * system caption turned off, the form supplies its own drag, minimize, close and Escape handling.
 * It opens web pages from the side buttons and starts the game client from the play button, and
 * WndProc drops one system command while the window is minimized and the game client runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.UserControls;
using DraroVia;
using DraroVia.ELBEVELCustomControls;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELMisc;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;

namespace IxvaNia
{
    /// <summary>
    /// Holds one window whose state lives only in its child controls, plus the drag anchor below;
    /// the setters can be called in any order after InitializeForm.
    /// </summary>
    public class CTESWFMain : CTESWindowsFormBase
    {
        /// <summary>
        /// Font ids are numbered 0 to 3 in the same order the constructor registers the font files;
        /// Max follows the last and None marks no font.
        /// </summary>
        private enum ETESFontID
        {
            /// <summary>
            /// GetFontFamily rejects negative indexes, so passing None yields a null font.
            /// </summary>
            None = -1,

            Pretendard_Regular = 0,
            Pretendard_Light   = 1,
            Pretendard_SemiBold = 2,
            NotoSansCJKkr_Light = 3,

            /// <summary>
            /// Takes the value 4, the number of fonts the constructor registers.
            /// </summary>
            Max,
        }

        /// <summary>
        /// Cursor position, relative to the pressed control, recorded on a left-button press and
        /// used as the fixed anchor for dragging the window.
        /// </summary>
        private System.Drawing.Point _mousePoint;

        // Designer members
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The designer fields below are created and laid out in InitializeComponent; the
        /// Initialize and Set methods change only their fonts, text, visibility and bar value.
        /// </summary>
        private System.Windows.Forms.Panel PNL_MainBackground;
        private System.Windows.Forms.Panel PNL_ProgressContents;
        private System.Windows.Forms.Panel PNL_PlatformBG;
        private TESUCProgressBar PB_ContentsProgressBar;
        private TESCCButton BTN_Home;
        private TESCCButton BTN_Discord;
        private TESCCButton BTN_Twitter;
        private TESCCButton BTN_Market;
        private TESCCButton BTN_Minimize;
        private TESCCButton BTN_Close;
        private System.Windows.Forms.Panel PNL_WindowTopBar;
        private System.Windows.Forms.PictureBox PIC_GameAppName;
        /// <summary>
        /// AutoSize is on in the designer, so the label's width follows its text, for example
        /// growing from "0%" to "100%".
        /// </summary>
        private TESCCLabel LBL_ProgressPercentage;
        private TESCCLabel LBL_ProgressMainContext;
        private TESCCLabel LBL_ProgressTime;
        private TESCCLabel LBL_ProgressSubContext;
        private TESCCLabel LBL_ProgressCount;
        /// <summary>
        /// Its text comes only from the designer; InitializeCopyRight replaces the font alone.
        /// </summary>
        private TESCCLabel LBL_CopyRight;
        private TESCCFlatButton BTN_ExecuteGame;
        private TESCCFlatButton BTN_PatchInProgress;
        private TESCCLabel LBL_GameLauncherVersion;
        
        /// <summary>
        /// InitializeComponent runs first so the controls exist, and the fonts are registered here,
        /// before Load triggers the GetFont calls in InitializeForm.
        /// </summary>
        public CTESWFMain()
        {
            InitializeComponent();

            // The font manager's list is shared and append-only, so ids 0 to 3 match these four
            // calls only while they are the first families it receives, each yields one family and
            // none fails.
            CTESGenericSingleton<CTESFontManager>.Instance.AddFontFile(Properties.Resources.Pretendard_Regular);
            CTESGenericSingleton<CTESFontManager>.Instance.AddFontFile(Properties.Resources.Pretendard_Light);
            CTESGenericSingleton<CTESFontManager>.Instance.AddFontFile(Properties.Resources.Pretendard_SemiBold);
            CTESGenericSingleton<CTESFontManager>.Instance.AddFontFile(Properties.Resources.NotoSansCJKkr_Light);
        }


        /// <summary>
        /// Runs from OnEvent_Load; the base call comes first, and each Initialize step below hands
        /// its change to SafeBeginInvoke rather than applying it in place.
        /// </summary>
        public override void InitializeForm()
        {
            base.InitializeForm();

            // Each step below reads its control's designer font size and sets a replacement font
            // of that same size, so the designer sizes decide how large the text is.
            InitializeLauncherVersion();
            InitializeProgressPercentage();
            InitializeProgressMainContext();
            InitializeProgressSubContext();
            InitializeProgressTime();
            InitializeProgressCount();
            InitializeCopyRight();
            InitializeExecuteGameButton();
            InitializePatchInProgressButton();
        }

        /// <summary>
        /// Adds nothing to the base cleanup.
        /// </summary>
        public override void FinalizeForm()
        {
            base.FinalizeForm();
        }

        public void InitializeLauncherVersion()
        {
            // The size is read before the update is wrapped, so the lambda captures a plain float
            // rather than reading the old font inside it.
            float fontSize = this.LBL_GameLauncherVersion.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.LBL_GameLauncherVersion, () =>
            {
                // Unlike the later steps, the GetFont result is assigned here with no fallback to
                // the designer font.
                this.LBL_GameLauncherVersion.Font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Light, fontSize);
                // Replaces the designer text; SetLauncherVersion later writes a value of the form
                // "v.1.2.3".
                this.LBL_GameLauncherVersion.Text = "v0.0.0";
                // Update repaints the label at once rather than waiting for the next paint cycle.
                this.LBL_GameLauncherVersion.Update();
            });
        }

        public void InitializeProgressPercentage()
        {
            float fontSize = this.LBL_ProgressPercentage.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressPercentage, () =>
            {
                // The designer font is 30-point bold, while this two-argument GetFont builds a
                // regular-style font, so the percentage keeps 30 points but loses bold.
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Regular, fontSize);

                // When GetFont returns null, the designer font is kept, so the label still
                // renders.
                this.LBL_ProgressPercentage.Font = font == null ? this.LBL_ProgressPercentage.Font : font;
                // Matches what SetProgressPercentage(0) writes, so ResetAll leaves the same text.
                this.LBL_ProgressPercentage.Text = "0%";
                this.LBL_ProgressPercentage.Update();
            });
        }


        public void InitializeProgressMainContext()
        {
            float fontSize = this.LBL_ProgressMainContext.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressMainContext, () =>
            {
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Light, fontSize);
                this.LBL_ProgressMainContext.Font = font == null ? this.LBL_ProgressMainContext.Font : font;
                // Clears the designer's sample text until SetProgressMainContext supplies real
                // text.
                this.LBL_ProgressMainContext.Text = "";
                this.LBL_ProgressMainContext.Update();
            });
        }

        public void InitializeProgressSubContext()
        {
            float fontSize = this.LBL_ProgressSubContext.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressSubContext, () =>
            {
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Light, fontSize);
                this.LBL_ProgressSubContext.Font = font == null ? this.LBL_ProgressSubContext.Font : font;
                this.LBL_ProgressSubContext.Text = "";
                this.LBL_ProgressSubContext.Update();
            });
        }

        public void InitializeProgressTime()
        {
            float fontSize = this.LBL_ProgressTime.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressTime, () =>
            {
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Light, fontSize);

                this.LBL_ProgressTime.Font = font == null ? this.LBL_ProgressTime.Font : font;
                // Differs from SetProgressTime's format: after its first call, for instance from
                // ResetAll, the text reads "00:00:00(0.00MB/s)" with no space and two decimals.
                this.LBL_ProgressTime.Text = "00:00:00 (0 MB/s)";
                this.LBL_ProgressTime.Update();
            });
        }

        public void InitializeProgressCount()
        {
            float fontSize = this.LBL_ProgressCount.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressCount, () =>
            {
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Light, fontSize);

                this.LBL_ProgressCount.Font = font == null ? this.LBL_ProgressCount.Font : font;
                // Shows an empty count until the first SetProgressCount call.
                this.LBL_ProgressCount.Text = "(0/0)";
                this.LBL_ProgressCount.Update();
            });
        }

        public void InitializeCopyRight()
        {
            float fontSize = this.LBL_CopyRight.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.LBL_CopyRight, () =>
            {
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_Regular, fontSize);

                this.LBL_CopyRight.Font = font == null ? this.LBL_CopyRight.Font : font;
                this.LBL_CopyRight.Update();
            });
        }

        public void InitializeExecuteGameButton()
        {
            float fontSize = this.BTN_ExecuteGame.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.BTN_ExecuteGame, () =>
            {
                // As with the percentage label, the 16-point bold designer font becomes a 16-point
                // regular-style font from the SemiBold family.
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_SemiBold, fontSize);

                this.BTN_ExecuteGame.Font = font == null ? this.BTN_ExecuteGame.Font : font;
                // Both action buttons start hidden; the callers of SetExecuteGameButton and
                // SetPatchInProgressButton decide which one appears.
                this.BTN_ExecuteGame.Visible = false;
                this.BTN_ExecuteGame.Update();
            });
        }

        public void InitializePatchInProgressButton()
        {
            float fontSize = this.BTN_PatchInProgress.Font.Size;

            ELBEVELUtils.SafeBeginInvoke(this.BTN_PatchInProgress, () =>
            {
                Font font = CTESGenericSingleton<CTESFontManager>.Instance.GetFont((int)ETESFontID.Pretendard_SemiBold, fontSize);

                this.BTN_PatchInProgress.Font = font == null ? this.BTN_PatchInProgress.Font : font;
                this.BTN_PatchInProgress.Visible = false;
                this.BTN_PatchInProgress.Update();
            });
        }


        // Public member methods
        public void ResetAll()
        {
            // Returns every progress display to zero or empty; the time label ends up as
            // "00:00:00(0.00MB/s)", as traced in SetProgressTime.
            SetProgressPercentage(0);
            SetProgressTime(0, 0);
            SetProgressCount(0, 0);
            SetProgressMainContext(String.Empty);
            SetProgressSubContext(String.Empty);
            SetProgressBar(0);
        }

        /// <summary>
        /// Both overloads end in the string overload, so only one method writes the label.
        /// </summary>
        public void SetLauncherVersion(int releaseVersion, int majorVersion, int minorVersion)
        {
            // Example: (1, 2, 3) produces "v.1.2.3".
            this.SetLauncherVersion(string.Format("v.{0}.{1}.{2}", 
                releaseVersion,
                majorVersion,
                minorVersion));
        }

        /// <summary>
        /// Replaces the text only; the font set by InitializeLauncherVersion stays.
        /// </summary>
        public void SetLauncherVersion(string versionString)
        {
            ELBEVELUtils.SafeBeginInvoke(this.LBL_GameLauncherVersion, () =>
            {
                this.LBL_GameLauncherVersion.Text = versionString;
            });
        }

        /// <summary>
        /// No range check: a value of 150 shows "150%".
        /// </summary>
        public void SetProgressPercentage(int progressPercentage)
        {
            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressPercentage, () =>
            {
                this.LBL_ProgressPercentage.Text = string.Format("{0}%", progressPercentage);
            });
        }

        /// <summary>
        /// Formats elapsed time as hh:mm:ss and the average speed as megabytes per second, where
        /// one megabyte is 1024 × 1024 bytes.
        /// </summary>
        public void SetProgressTime(double bytesReceived, double totalSeconds)
        {
            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressTime, () =>
            {
                // Hours ignores whole days, so 90000 seconds (1 day 1 hour) is shown as 01:00:00.
                TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds);

                // Example: 10485760 bytes over 5 seconds gives 10 MB / 5 = 2.00, shown as
                // "00:00:05(2.00MB/s)".
                double viewDownloadSpeed = bytesReceived / 1024d / 1024d / totalSeconds;
                // With zero bytes over zero seconds the division gives NaN, and Double.Equals
                // treats NaN as equal to NaN, so ResetAll's call shows 0.00 here.
                viewDownloadSpeed = viewDownloadSpeed.Equals(Double.NaN) ? 0 : viewDownloadSpeed;

                // Positive bytes over zero seconds divide to infinity rather than NaN, so the NaN
                // replacement does not apply to that case.
                this.LBL_ProgressTime.Text = string.Format("{0:D2}:{1:D2}:{2:D2}({3:0.00}MB/s)",
                    timeSpan.Hours,
                    timeSpan.Minutes,
                    timeSpan.Seconds,
                    viewDownloadSpeed);
            });
        }

        public void SetProgressCount(int currentCount, int maximumCount)
        {
            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressCount, () =>
            {
                // Example: (3, 10) shows "(3/10)", with no spaces, unlike the designer's sample.
                this.LBL_ProgressCount.Text = string.Format("({0}/{1})", currentCount, maximumCount);
            });
        }

        /// <summary>
        /// Looks the id up in the localization manager and passes the resulting text to the string
        /// overload.
        /// </summary>
        public void SetProgressMainContext(int globalStringId)
        {
            this.SetProgressMainContext(CTESGenericSingleton<CTESLocalizationManager>.Instance.GetGlobalString(globalStringId));
        }

        public void SetProgressMainContext(string progressContext)
        {
            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressMainContext, () =>
            {
                this.LBL_ProgressMainContext.Text = progressContext;
            });
        }

        /// <summary>
        /// With isPath set, text wider than the label is shortened through
        /// ELBEVELUtilPath.MakeShortPathByLongPath; without it, text is shown as given even if it is
        /// clipped.
        /// </summary>
        public void SetProgressSubContext(string progressContext, bool isPath = false)
        {
            ELBEVELUtils.SafeBeginInvoke(this.LBL_ProgressSubContext, () =>
            {
                // Check if the string is too long
                if(isPath == true)
                {
                    // The width is measured with the label's current font, so the result depends
                    // on the font InitializeProgressSubContext applied.
                    if (TextRenderer.MeasureText(progressContext, this.LBL_ProgressSubContext.Font).Width > this.LBL_ProgressSubContext.Width)
                    {
                        // Reassigns the captured parameter, so the label gets the shortened text
                        // while the caller's own string is unaffected.
                        progressContext = ELBEVELUtilPath.MakeShortPathByLongPath(progressContext);
                    }
                }

                this.LBL_ProgressSubContext.Text = progressContext;
            });
        }

        /// <summary>
        /// The designer sets the bar's range to 0 through 100, so callers pass a percentage;
        /// UpdateProgressValue is called after the assignment so the bar picks up the new value.
        /// </summary>
        public void SetProgressBar(int percentageValue)
        {
            ELBEVELUtils.SafeBeginInvoke(this.PB_ContentsProgressBar, () =>
            {
                // No clamping happens here; values outside 0 to 100 reach the bar as given.
                this.PB_ContentsProgressBar.CurrentValue = percentageValue;
                this.PB_ContentsProgressBar.UpdateProgressValue();
            });
        }

        /// <summary>
        /// Both buttons share the same location and size, so their visibility flags decide which
        /// one the user sees; keep at most one visible.
        /// </summary>
        public void SetExecuteGameButton(string buttonText, bool isVisible)
        {
            ELBEVELUtils.SafeBeginInvoke(this.BTN_ExecuteGame, () =>
            {
                this.BTN_ExecuteGame.Text = buttonText;
                this.BTN_ExecuteGame.Visible = isVisible;
            });
        }

        public void SetPatchInProgressButton(string buttonText, bool isVisible)
        {
            ELBEVELUtils.SafeBeginInvoke(this.BTN_PatchInProgress, () =>
            {
                this.BTN_PatchInProgress.Text = buttonText;
                this.BTN_PatchInProgress.Visible = isVisible;
            });
        }

        // Event callbacks
        void OnEvent_Load(object sender, EventArgs e)
        {
            // Setup runs on the first Load, after the designer has built and laid out every control,
            // and HideForm is called right after it. Mono raises Load again whenever the handle is
            // recreated, so the handler detaches itself.
            this.Load -= this.OnEvent_Load;
            InitializeForm();
            HideForm();
        }

        void OnEvent_ExecuteGame(object sender, EventArgs e)
        {
            // Only the play button is wired to this handler; the patch button has no Click
            // handler.
            CTESGenericSingleton<CTESGameClientManager>.Instance.StartGameClientWithFileVerification();
        }

        /// <summary>
        /// Shared by the form, the top bar and the main background panel, so a press on any of them
        /// can start a drag.
        /// </summary>
        void OnEvent_MouseDown(object sender, MouseEventArgs e)
        {
            // Other buttons leave the previous anchor untouched.
            if (MouseButtons.Left == e.Button)
            {
                _mousePoint.X = e.X;
                _mousePoint.Y = e.Y;
            }
        }

        /// <summary>
        /// While the left button is held, the pressed control keeps the mouse capture, so these
        /// coordinates come from the same control as the anchor.
        /// </summary>
        void OnEvent_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                // Moves the window by the cursor's offset from the anchor. Example: press at (100,
                // 10) and move to (130, 15), and the window shifts by (30, 5). Because the window
                // follows the cursor, the offset returns to near zero after each move.
                this.Location = new Point
                {
                    X = this.Location.X + (e.X - _mousePoint.X),
                    Y = this.Location.Y + (e.Y - _mousePoint.Y)
                };
            }
        }

        void OnEvent_Minimize(object sender, EventArgs e)
        {
            // The form has no system minimize box, so this custom top-bar button is the only
            // on-screen way to minimize it.
            this.WindowState = FormWindowState.Minimized;
        }

        void OnEvent_Close(object sender, EventArgs e)
        {
            // Application.Exit ends the whole application rather than just this form; Escape does
            // the same below.
            Application.Exit();
        }

        void OnEvent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // KeyPreview is set on the form, so Escape reaches this handler even when a child
                // control has focus.
                Application.Exit();
            }
        }

        /// <summary>
        /// Each of the four link buttons passes a fixed address to OpenPage, which uses xdg-open on
        /// Unix and Process.Start elsewhere.
        /// </summary>
        void OnEvent_Home(object sender, EventArgs e)
        {
            CTESUtilProcess.OpenPage(@"https://www.game-portal.example/");
        }

        void OnEvent_Market(object sender, EventArgs e)
        {
            CTESUtilProcess.OpenPage(@"https://marketplace.game-portal.example/");
        }

        void OnEvent_Twitter(object sender, EventArgs e)
        {
            CTESUtilProcess.OpenPage(@"https://twitter.com/ExampleGamePortal");
        }

        void OnEvent_Discord(object sender, EventArgs e)
        {
            CTESUtilProcess.OpenPage(@"http://discord.gg/examplegameportal");
        }

        protected override void WndProc( ref Message m ) 
        {
            // Only system commands are inspected; all other messages go straight to the base
            // handler.
            if( m.Msg == 0x0112 ) // WM_SYSCOMMAND
            {
                // Check your window state here
                if (((int)m.WParam & 0xFFF0) == 0xF060)
                {
                    // The command value is masked with 0xFFF0, so its low four bits are ignored in
                    // the comparison. Example: a wParam of 0xF063 still matches 0xF060.
                    if(FormWindowState.Minimized == this.WindowState
                        && true == CTESGenericSingleton<CTESGameClientManager>.Instance.IsRunningGameClient)
                    {
                        // Returning without calling base drops the command, so it has no effect
                        // while the window is minimized and IsRunningGameClient is true.
                        return;
                    }
                }
            }

            // Every message that was not dropped above gets the default form handling.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Base disposal of the form also releases its child controls, including the designer
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control with layout suspended and resumes it at the end, then wires the
        /// click, mouse, key and Load handlers. The form has no border or control box, so the top
        /// bar, drag handlers and custom buttons stand in for the system caption. AutoScaleMode
        /// None keeps the fixed 1136 by 669 client size unscaled, and the play and patch buttons
        /// share location (874, 25) and size 232 by 95 inside the progress panel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CTESWFMain));
            this.PNL_MainBackground = new System.Windows.Forms.Panel();
            this.PNL_PlatformBG = new System.Windows.Forms.Panel();
            this.BTN_Discord = new TESCCButton();
            this.BTN_Twitter = new TESCCButton();
            this.BTN_Market = new TESCCButton();
            this.BTN_Home = new TESCCButton();
            this.PNL_ProgressContents = new System.Windows.Forms.Panel();
            this.LBL_ProgressSubContext = new TESCCLabel();
            this.LBL_CopyRight = new TESCCLabel();
            this.LBL_ProgressCount = new TESCCLabel();
            this.LBL_ProgressTime = new TESCCLabel();
            this.LBL_ProgressMainContext = new TESCCLabel();
            this.LBL_ProgressPercentage = new TESCCLabel();
            this.PB_ContentsProgressBar = new TESUCProgressBar();
            this.BTN_ExecuteGame = new TESCCFlatButton();
            this.BTN_PatchInProgress = new TESCCFlatButton();
            this.BTN_Minimize = new TESCCButton();
            this.BTN_Close = new TESCCButton();
            this.PNL_WindowTopBar = new System.Windows.Forms.Panel();
            this.LBL_GameLauncherVersion = new TESCCLabel();
            this.PIC_GameAppName = new System.Windows.Forms.PictureBox();
            this.PNL_MainBackground.SuspendLayout();
            this.PNL_PlatformBG.SuspendLayout();
            this.PNL_ProgressContents.SuspendLayout();
            this.PNL_WindowTopBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PIC_GameAppName)).BeginInit();
            this.SuspendLayout();
            // 
            // PNL_MainBackground
            // 
            this.PNL_MainBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PNL_MainBackground.BackColor = System.Drawing.Color.Transparent;
            this.PNL_MainBackground.BackgroundImage = Properties.Resources.img_launcher_background;
            this.PNL_MainBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.PNL_MainBackground.CausesValidation = false;
            this.PNL_MainBackground.Controls.Add(this.PNL_PlatformBG);
            this.PNL_MainBackground.Controls.Add(this.PNL_ProgressContents);
            this.PNL_MainBackground.ForeColor = System.Drawing.Color.Transparent;
            this.PNL_MainBackground.Location = new System.Drawing.Point(0, 30);
            this.PNL_MainBackground.Name = "PNL_MainBackground";
            this.PNL_MainBackground.Size = new System.Drawing.Size(1136, 639);
            this.PNL_MainBackground.TabIndex = 4;
            this.PNL_MainBackground.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnEvent_MouseDown);
            this.PNL_MainBackground.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnEvent_MouseMove);
            // 
            // PNL_PlatformBG
            // 
            this.PNL_PlatformBG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PNL_PlatformBG.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PNL_PlatformBG.BackgroundImage")));
            this.PNL_PlatformBG.Controls.Add(this.BTN_Discord);
            this.PNL_PlatformBG.Controls.Add(this.BTN_Twitter);
            this.PNL_PlatformBG.Controls.Add(this.BTN_Market);
            this.PNL_PlatformBG.Controls.Add(this.BTN_Home);
            this.PNL_PlatformBG.Location = new System.Drawing.Point(1061, 200);
            this.PNL_PlatformBG.Name = "PNL_PlatformBG";
            this.PNL_PlatformBG.Size = new System.Drawing.Size(75, 260);
            this.PNL_PlatformBG.TabIndex = 9;
            // 
            // BTN_Discord
            // 
            this.BTN_Discord.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_Discord.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Discord.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTN_Discord.FlatAppearance.BorderSize = 0;
            this.BTN_Discord.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTN_Discord.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTN_Discord.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_Discord.Image = Properties.Resources.img_platform_discord_icon;
            this.BTN_Discord.IsSelectable = false;
            this.BTN_Discord.Location = new System.Drawing.Point(20, 200);
            this.BTN_Discord.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Discord.Name = "BTN_Discord";
            this.BTN_Discord.Size = new System.Drawing.Size(41, 41);
            this.BTN_Discord.TabIndex = 14;
            this.BTN_Discord.TabStop = false;
            this.BTN_Discord.UseVisualStyleBackColor = true;
            this.BTN_Discord.Click += new System.EventHandler(this.OnEvent_Discord);
            // 
            // BTN_Twitter
            // 
            this.BTN_Twitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_Twitter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Twitter.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTN_Twitter.FlatAppearance.BorderSize = 0;
            this.BTN_Twitter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTN_Twitter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTN_Twitter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_Twitter.Image = Properties.Resources.img_platform_twitter_icon;
            this.BTN_Twitter.IsSelectable = false;
            this.BTN_Twitter.Location = new System.Drawing.Point(20, 140);
            this.BTN_Twitter.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Twitter.Name = "BTN_Twitter";
            this.BTN_Twitter.Size = new System.Drawing.Size(41, 41);
            this.BTN_Twitter.TabIndex = 13;
            this.BTN_Twitter.TabStop = false;
            this.BTN_Twitter.UseVisualStyleBackColor = true;
            this.BTN_Twitter.Click += new System.EventHandler(this.OnEvent_Twitter);
            // 
            // BTN_Market
            // 
            this.BTN_Market.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_Market.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Market.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTN_Market.FlatAppearance.BorderSize = 0;
            this.BTN_Market.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTN_Market.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTN_Market.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_Market.Image = Properties.Resources.img_platform_market_icon;
            this.BTN_Market.IsSelectable = false;
            this.BTN_Market.Location = new System.Drawing.Point(20, 80);
            this.BTN_Market.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Market.Name = "BTN_Market";
            this.BTN_Market.Size = new System.Drawing.Size(41, 41);
            this.BTN_Market.TabIndex = 12;
            this.BTN_Market.TabStop = false;
            this.BTN_Market.UseVisualStyleBackColor = true;
            this.BTN_Market.Click += new System.EventHandler(this.OnEvent_Market);
            // 
            // BTN_Home
            // 
            this.BTN_Home.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_Home.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Home.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTN_Home.FlatAppearance.BorderSize = 0;
            this.BTN_Home.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTN_Home.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTN_Home.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_Home.Image = Properties.Resources.img_platform_home_icon;
            this.BTN_Home.IsSelectable = false;
            this.BTN_Home.Location = new System.Drawing.Point(20, 20);
            this.BTN_Home.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Home.Name = "BTN_Home";
            this.BTN_Home.Size = new System.Drawing.Size(41, 41);
            this.BTN_Home.TabIndex = 10;
            this.BTN_Home.TabStop = false;
            this.BTN_Home.UseVisualStyleBackColor = true;
            this.BTN_Home.Click += new System.EventHandler(this.OnEvent_Home);
            // 
            // PNL_ProgressContents
            // 
            this.PNL_ProgressContents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PNL_ProgressContents.BackColor = System.Drawing.Color.Transparent;
            this.PNL_ProgressContents.BackgroundImage = Properties.Resources.img_window_bottom_contentsBG;
            this.PNL_ProgressContents.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PNL_ProgressContents.Controls.Add(this.LBL_ProgressSubContext);
            this.PNL_ProgressContents.Controls.Add(this.LBL_CopyRight);
            this.PNL_ProgressContents.Controls.Add(this.LBL_ProgressCount);
            this.PNL_ProgressContents.Controls.Add(this.LBL_ProgressTime);
            this.PNL_ProgressContents.Controls.Add(this.LBL_ProgressMainContext);
            this.PNL_ProgressContents.Controls.Add(this.LBL_ProgressPercentage);
            this.PNL_ProgressContents.Controls.Add(this.PB_ContentsProgressBar);
            this.PNL_ProgressContents.Controls.Add(this.BTN_ExecuteGame);
            this.PNL_ProgressContents.Controls.Add(this.BTN_PatchInProgress);
            this.PNL_ProgressContents.Location = new System.Drawing.Point(0, 491);
            this.PNL_ProgressContents.Name = "PNL_ProgressContents";
            this.PNL_ProgressContents.Size = new System.Drawing.Size(1136, 148);
            this.PNL_ProgressContents.TabIndex = 6;
            // 
            // LBL_ProgressSubContext
            // 
            this.LBL_ProgressSubContext.EnableHitTest = true;
            this.LBL_ProgressSubContext.Font = new System.Drawing.Font("굴림", 12F);
            this.LBL_ProgressSubContext.ForeColor = System.Drawing.Color.FromArgb(168, 168, 168);
            this.LBL_ProgressSubContext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_ProgressSubContext.Location = new System.Drawing.Point(141, 50);
            this.LBL_ProgressSubContext.Margin = new System.Windows.Forms.Padding(0);
            this.LBL_ProgressSubContext.Name = "LBL_ProgressSubContext";
            this.LBL_ProgressSubContext.Size = new System.Drawing.Size(530, 30);
            this.LBL_ProgressSubContext.TabIndex = 19;
            this.LBL_ProgressSubContext.Text = "ELBEVEL-WindowsNoEditor.sig";
            this.LBL_ProgressSubContext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_ProgressSubContext.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // 
            // LBL_CopyRight
            // 
            this.LBL_CopyRight.AutoSize = true;
            this.LBL_CopyRight.EnableHitTest = true;
            this.LBL_CopyRight.Font = new System.Drawing.Font("굴림", 10F);
            this.LBL_CopyRight.ForeColor = System.Drawing.Color.Gray;
            this.LBL_CopyRight.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_CopyRight.Location = new System.Drawing.Point(30, 105);
            this.LBL_CopyRight.Margin = new System.Windows.Forms.Padding(0);
            this.LBL_CopyRight.Name = "LBL_CopyRight";
            this.LBL_CopyRight.Size = new System.Drawing.Size(352, 14);
            this.LBL_CopyRight.TabIndex = 21;
            this.LBL_CopyRight.Text = "Copyright ⓒ Northwind Studio Ltd. All Rights Reserved.";
            this.LBL_CopyRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_CopyRight.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // 
            // LBL_ProgressCount
            // 
            this.LBL_ProgressCount.EnableHitTest = true;
            this.LBL_ProgressCount.Font = new System.Drawing.Font("굴림", 12F);
            this.LBL_ProgressCount.ForeColor = System.Drawing.Color.FromArgb(168, 168, 168);
            this.LBL_ProgressCount.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LBL_ProgressCount.Location = new System.Drawing.Point(650, 50);
            this.LBL_ProgressCount.Margin = new System.Windows.Forms.Padding(0);
            this.LBL_ProgressCount.Name = "LBL_ProgressCount";
            this.LBL_ProgressCount.Size = new System.Drawing.Size(200, 30);
            this.LBL_ProgressCount.TabIndex = 20;
            this.LBL_ProgressCount.Text = "(200000 / 200000)";
            this.LBL_ProgressCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LBL_ProgressCount.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // 
            // LBL_ProgressTime
            // 
            this.LBL_ProgressTime.EnableHitTest = true;
            this.LBL_ProgressTime.Font = new System.Drawing.Font("굴림", 12F);
            this.LBL_ProgressTime.ForeColor = System.Drawing.Color.FromArgb(209, 209, 209);
            this.LBL_ProgressTime.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LBL_ProgressTime.Location = new System.Drawing.Point(650, 28);
            this.LBL_ProgressTime.Margin = new System.Windows.Forms.Padding(0);
            this.LBL_ProgressTime.Name = "LBL_ProgressTime";
            this.LBL_ProgressTime.Size = new System.Drawing.Size(200, 25);
            this.LBL_ProgressTime.TabIndex = 18;
            this.LBL_ProgressTime.Text = "00:00:00 (1094.9 MB/s)";
            this.LBL_ProgressTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LBL_ProgressTime.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // 
            // LBL_ProgressMainContext
            // 
            this.LBL_ProgressMainContext.EnableHitTest = true;
            this.LBL_ProgressMainContext.Font = new System.Drawing.Font("굴림", 12F);
            this.LBL_ProgressMainContext.ForeColor = System.Drawing.Color.FromArgb(209, 209, 209);
            this.LBL_ProgressMainContext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_ProgressMainContext.Location = new System.Drawing.Point(140, 28);
            this.LBL_ProgressMainContext.Margin = new System.Windows.Forms.Padding(0);
            this.LBL_ProgressMainContext.Name = "LBL_ProgressMainContext";
            this.LBL_ProgressMainContext.Size = new System.Drawing.Size(530, 25);
            this.LBL_ProgressMainContext.TabIndex = 17;
            this.LBL_ProgressMainContext.Text = "무결성 검사를 진행하는 중입니다.";
            this.LBL_ProgressMainContext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_ProgressMainContext.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // 
            // LBL_ProgressPercentage
            // 
            this.LBL_ProgressPercentage.AutoSize = true;
            this.LBL_ProgressPercentage.EnableHitTest = true;
            this.LBL_ProgressPercentage.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold);
            this.LBL_ProgressPercentage.ForeColor = System.Drawing.Color.FromArgb(255, 161, 0);
            this.LBL_ProgressPercentage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_ProgressPercentage.Location = new System.Drawing.Point(21, 26);
            this.LBL_ProgressPercentage.Margin = new System.Windows.Forms.Padding(0);
            this.LBL_ProgressPercentage.Name = "LBL_ProgressPercentage";
            this.LBL_ProgressPercentage.Size = new System.Drawing.Size(102, 46);
            this.LBL_ProgressPercentage.TabIndex = 10;
            this.LBL_ProgressPercentage.Text = "70%";
            this.LBL_ProgressPercentage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_ProgressPercentage.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // 
            // PB_ContentsProgressBar
            // 
            this.PB_ContentsProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PB_ContentsProgressBar.CurrentValue = 10;
            this.PB_ContentsProgressBar.InnerProgressColor = System.Drawing.Color.FromArgb(255, 161, 0);
            this.PB_ContentsProgressBar.Location = new System.Drawing.Point(30, 87);
            this.PB_ContentsProgressBar.Margin = new System.Windows.Forms.Padding(0);
            this.PB_ContentsProgressBar.MaximumValue = 100;
            this.PB_ContentsProgressBar.MinimumValue = 0;
            this.PB_ContentsProgressBar.Name = "PB_ContentsProgressBar";
            this.PB_ContentsProgressBar.OuterProgressColor = System.Drawing.Color.FromArgb(83, 83, 83);
            this.PB_ContentsProgressBar.Size = new System.Drawing.Size(815, 8);
            this.PB_ContentsProgressBar.TabIndex = 10;
            // 
            // BTN_ExecuteGame
            // 
            this.BTN_ExecuteGame._customTextLocation = new System.Drawing.Point(-1, -1);
            this.BTN_ExecuteGame._hoverImage = Properties.Resources.img_start_btn;
            this.BTN_ExecuteGame._normalImage = Properties.Resources.img_start_btn;
            this.BTN_ExecuteGame._pressedImage = Properties.Resources.img_start_btn;
            this.BTN_ExecuteGame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_ExecuteGame.BackColor = System.Drawing.Color.Transparent;
            this.BTN_ExecuteGame.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_ExecuteGame.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold);
            this.BTN_ExecuteGame.ForeColor = System.Drawing.Color.FromArgb(88, 33, 3);
            this.BTN_ExecuteGame.Location = new System.Drawing.Point(874, 25);
            this.BTN_ExecuteGame.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_ExecuteGame.Name = "BTN_ExecuteGame";
            this.BTN_ExecuteGame.Size = new System.Drawing.Size(232, 95);
            this.BTN_ExecuteGame.TabIndex = 23;
            this.BTN_ExecuteGame.TabStop = false;
            this.BTN_ExecuteGame.Text = "게임 실행";
            this.BTN_ExecuteGame.TextPosBias = new System.Drawing.Point(0, 2);
            this.BTN_ExecuteGame.Click += new System.EventHandler(this.OnEvent_ExecuteGame);
            // 
            // BTN_PatchInProgress
            // 
            this.BTN_PatchInProgress._customTextLocation = new System.Drawing.Point(-1, -1);
            this.BTN_PatchInProgress._hoverImage = Properties.Resources.img_patch_btn;
            this.BTN_PatchInProgress._normalImage = Properties.Resources.img_patch_btn;
            this.BTN_PatchInProgress._pressedImage = Properties.Resources.img_patch_btn;
            this.BTN_PatchInProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_PatchInProgress.BackColor = System.Drawing.Color.Transparent;
            this.BTN_PatchInProgress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_PatchInProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold);
            this.BTN_PatchInProgress.ForeColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this.BTN_PatchInProgress.Location = new System.Drawing.Point(874, 25);
            this.BTN_PatchInProgress.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_PatchInProgress.Name = "BTN_PatchInProgress";
            this.BTN_PatchInProgress.Size = new System.Drawing.Size(232, 95);
            this.BTN_PatchInProgress.TabIndex = 24;
            this.BTN_PatchInProgress.TabStop = false;
            this.BTN_PatchInProgress.Text = "패치 진행중";
            this.BTN_PatchInProgress.TextPosBias = new System.Drawing.Point(0, 2);
            // 
            // BTN_Minimize
            // 
            this.BTN_Minimize.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_Minimize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Minimize.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTN_Minimize.FlatAppearance.BorderSize = 0;
            this.BTN_Minimize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTN_Minimize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTN_Minimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_Minimize.Image = Properties.Resources.img_minimizationButton;
            this.BTN_Minimize.IsSelectable = false;
            this.BTN_Minimize.Location = new System.Drawing.Point(1074, 6);
            this.BTN_Minimize.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Minimize.Name = "BTN_Minimize";
            this.BTN_Minimize.Size = new System.Drawing.Size(16, 16);
            this.BTN_Minimize.TabIndex = 15;
            this.BTN_Minimize.TabStop = false;
            this.BTN_Minimize.UseVisualStyleBackColor = true;
            this.BTN_Minimize.Click += new System.EventHandler(this.OnEvent_Minimize);
            // 
            // BTN_Close
            // 
            this.BTN_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_Close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BTN_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTN_Close.FlatAppearance.BorderSize = 0;
            this.BTN_Close.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTN_Close.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTN_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTN_Close.Image = Properties.Resources.img_closeButton;
            this.BTN_Close.IsSelectable = false;
            this.BTN_Close.Location = new System.Drawing.Point(1105, 5);
            this.BTN_Close.Margin = new System.Windows.Forms.Padding(0);
            this.BTN_Close.Name = "BTN_Close";
            this.BTN_Close.Size = new System.Drawing.Size(16, 16);
            this.BTN_Close.TabIndex = 16;
            this.BTN_Close.TabStop = false;
            this.BTN_Close.UseVisualStyleBackColor = true;
            this.BTN_Close.Click += new System.EventHandler(this.OnEvent_Close);
            // 
            // PNL_WindowTopBar
            // 
            this.PNL_WindowTopBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PNL_WindowTopBar.Controls.Add(this.LBL_GameLauncherVersion);
            this.PNL_WindowTopBar.Controls.Add(this.PIC_GameAppName);
            this.PNL_WindowTopBar.Controls.Add(this.BTN_Close);
            this.PNL_WindowTopBar.Controls.Add(this.BTN_Minimize);
            this.PNL_WindowTopBar.Location = new System.Drawing.Point(0, 0);
            this.PNL_WindowTopBar.Name = "PNL_WindowTopBar";
            this.PNL_WindowTopBar.Size = new System.Drawing.Size(1136, 30);
            this.PNL_WindowTopBar.TabIndex = 10;
            this.PNL_WindowTopBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnEvent_MouseDown);
            this.PNL_WindowTopBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnEvent_MouseMove);
            // 
            // LBL_GameLauncherVersion
            // 
            this.LBL_GameLauncherVersion.AutoSize = true;
            this.LBL_GameLauncherVersion.BackColor = System.Drawing.Color.Transparent;
            this.LBL_GameLauncherVersion.EnableHitTest = false;
            this.LBL_GameLauncherVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LBL_GameLauncherVersion.Font = new System.Drawing.Font("굴림", 12F);
            this.LBL_GameLauncherVersion.ForeColor = System.Drawing.Color.FromArgb(209, 209, 209);
            this.LBL_GameLauncherVersion.Location = new System.Drawing.Point(170, 3);
            this.LBL_GameLauncherVersion.Margin = new System.Windows.Forms.Padding(0);
            this.LBL_GameLauncherVersion.Name = "LBL_GameLauncherVersion";
            this.LBL_GameLauncherVersion.Size = new System.Drawing.Size(50, 16);
            this.LBL_GameLauncherVersion.TabIndex = 17;
            this.LBL_GameLauncherVersion.Text = "v0.0.1";
            this.LBL_GameLauncherVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_GameLauncherVersion.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            // 
            // PIC_GameAppName
            // 
            this.PIC_GameAppName.BackColor = System.Drawing.Color.Transparent;
            this.PIC_GameAppName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.PIC_GameAppName.ErrorImage = Properties.Resources.img_window_topbar_title_logo;
            this.PIC_GameAppName.Image = Properties.Resources.img_window_topbar_title_logo;
            this.PIC_GameAppName.InitialImage = Properties.Resources.img_window_topbar_title_logo;
            this.PIC_GameAppName.Location = new System.Drawing.Point(15, 8);
            this.PIC_GameAppName.Name = "PIC_GameAppName";
            this.PIC_GameAppName.Size = new System.Drawing.Size(144, 13);
            this.PIC_GameAppName.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PIC_GameAppName.TabIndex = 10;
            this.PIC_GameAppName.TabStop = false;
            // 
            // CTESWFMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(1136, 669);
            this.ControlBox = false;
            this.Controls.Add(this.PNL_WindowTopBar);
            this.Controls.Add(this.PNL_MainBackground);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CTESWFMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Stella Fantasy";
            this.Load += new System.EventHandler(this.OnEvent_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEvent_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnEvent_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnEvent_MouseMove);
            this.PNL_MainBackground.ResumeLayout(false);
            this.PNL_PlatformBG.ResumeLayout(false);
            this.PNL_ProgressContents.ResumeLayout(false);
            this.PNL_ProgressContents.PerformLayout();
            this.PNL_WindowTopBar.ResumeLayout(false);
            this.PNL_WindowTopBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PIC_GameAppName)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
