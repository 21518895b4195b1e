using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;
using IxvaNia.Classes.ELBEVELWindowsForm;
using Xunit;

namespace IxvaNia.Tests
{
    /// <summary>The launcher's jobs (L1 to L12), each run from the launcher's own Main.</summary>
    [Collection("Programs")]
    public class LauncherJobTests : IDisposable
    {
        /// <summary>
        /// Runs given this switch go on to the install question and the main window (L5 to L11).
        /// Runs without it, as in L3, L4 and L12, end by themselves after the updater step.
        /// </summary>
        private const string Updated = "-AlreadyGameLauncherUpdated";
        private readonly CTESTestBench _bench;

        /// <summary>
        /// xUnit makes one instance per test while the bench stays shared, so NewInstall here is
        /// what keeps one test's install folder and request log out of the next.
        /// </summary>
        public LauncherJobTests(CTESTestBench bench)
        {
            _bench = bench;
            _bench.NewInstall();
        }

        /// <summary>
        /// EndRuns kills every process named as the launcher, updater or game client other than
        /// this one. It also restores content that ChangeContentOnRequest or SetMaintenance
        /// changed, so a failed test does not leave the server in maintenance.
        /// </summary>
        public void Dispose()
        {
            _bench.EndRuns();
        }

        /// <summary>
        /// The value comes back across the run's domain boundary as an object, so T must be the
        /// property's exact type or the unboxing cast throws.
        /// </summary>
        private static T Read<T>(CTESProgramRun run, string control, string property)
        {
            return (T)run.Read(control, property);
        }

        /// <summary>Waits for the Play button, shown from the window's own thread.</summary>
        private static void WaitForPlay(CTESProgramRun run)
        {
            // HasWindow is checked first because Read reaches the window through OnWindow, which
            // would fail on a run whose form does not exist yet.
            CTESTestBench.WaitFor(() => run.HasWindow && Read<bool>(run, "BTN_ExecuteGame", "Visible"), "the Play button");
            Assert.False(Read<bool>(run, "BTN_ExecuteGame", "InvokeRequired"));
        }

        /// <summary>Ends a run that waits for the user, as the Escape key does.</summary>
        private void Escape(CTESProgramRun run)
        {
            // An empty control name targets the window itself, which receives the Escape key as a
            // KeyEventArgs.
            run.Raise("", "OnKeyDown", key: Keys.Escape);
            _bench.WaitForExit(run);
        }

        private string UpdaterArgs => Path.Combine(_bench.InstallPath, "LauncherUpdater", CTESTestBench.UpdaterName + ".args");

        [Fact]
        public void L1_StartGuard_GameRunning_ExitsAtOnceAskingNothing()
        {
            _bench.StartStandInAs(CTESTestBench.GameClientName);

            // No message box is answered, so any question the launcher asked would keep it open
            // past the 20-second bound; an empty request log shows it did not even check the
            // notification.
            _bench.WaitForExit(_bench.Run(typeof(CTESApplication)), 20);

            Assert.Empty(_bench.RequestsSoFar());
        }

        [Fact]
        public void L1_StartGuard_ClosesARunningUpdater()
        {
            var updater = _bench.StartStandInAs(CTESTestBench.UpdaterName);
            // The router's JSON has no IsMaintenance field (see L2), so the launcher shows one
            // message box and exits after its start guard has run.
            _bench.SetRegistry("RemoteNotificationAddress", _bench.Address + "/router");

            var launcher = _bench.Run(typeof(CTESApplication));
            _bench.Answer(launcher);
            _bench.WaitForExit(launcher);

            // The updater can only have ended because the launcher closed it; nothing in the test
            // stops it.
            Assert.True(updater.HasExited);
        }

        [Fact]
        public void L1_StartGuard_SecondLauncherExitsAtOnceAskingNothing()
        {
            // In maintenance the first launcher stops at a message box nobody answers, so it keeps
            // running. It is started as a real process because the runs in application domains
            // live inside the test host's process and carry no launcher name.
            _bench.SetMaintenance();
            var first = _bench.StartProcess(Path.Combine(_bench.TestDirectory, CTESTestBench.LauncherName + ".exe"));
            // Waiting for exactly one request means the first launcher is past its start guard
            // before the second starts.
            CTESTestBench.WaitFor(() => _bench.RequestsSoFar().Length == 1, "the first launcher's notification check");

            var second = _bench.StartProcess(Path.Combine(_bench.TestDirectory, CTESTestBench.LauncherName + ".exe"));

            Assert.True(second.WaitForExit(20000), "the second launcher did not exit");
            Assert.False(first.HasExited);
            // Still one request: the second launcher exited before asking the notification server
            // anything.
            Assert.Single(_bench.RequestsSoFar());
        }

        [Fact]
        public void L2_ServiceCheck_MaintenanceShowsItsMessageAndAsksNothingMore()
        {
            _bench.SetMaintenance();
            var launcher = _bench.Run(typeof(CTESApplication));

            Assert.Equal(_bench.English((int)EIxvaNiaGlobalStringIndex.RemoteIsInMaintenance), _bench.Answer(launcher).text);
            _bench.WaitForExit(launcher);
            Assert.Equal(new[] { "/notification" }, _bench.RequestsSoFar());
        }

        [Fact]
        public void L2_ServiceCheck_BadAnswersShowAMessageAndExit()
        {
            // The router answer lacks the field, a binary pak is not JSON (its message start is
            // not fixed, so null means only that it is not empty), and nothing is expected to
            // listen on loopback port 1.
            var cases = new[]
            {
                (_bench.Address + "/router", "Not Exist Field : IsMaintenance"),
                (_bench.Address + "/cdn/StellaFantasy/GameClientFiles/Content/GameData.pak", null),
                ("http://127.0.0.1:1/notification", "The download failed: "),
            };
            foreach (var (address, message) in cases)
            {
                // NewInstall per case clears the request log, so each case counts its own
                // requests; the port-1 case reaches no server and logs none, hence at most one
                // rather than exactly one.
                _bench.NewInstall();
                _bench.SetRegistry("RemoteNotificationAddress", address);

                var launcher = _bench.Run(typeof(CTESApplication));
                var text = _bench.Answer(launcher).text;
                _bench.WaitForExit(launcher);

                Assert.StartsWith(message ?? "", text);
                Assert.NotEmpty(text);
                Assert.True(_bench.RequestsSoFar().Length <= 1, "asked past the notification");
            }
        }

        [Fact]
        public void L3_Router_GivesTheAddressesAndTheCdnReachesTheConfiguration()
        {
            var launcher = _bench.Run(typeof(CTESApplication));
            _bench.WaitForExit(launcher);

            Assert.Equal(new[] { _bench.Address + "/cdn", _bench.Address + "/auth", _bench.Address + "/login" }, launcher.RouterAddresses());
            Assert.Contains("/cdn/StellaFantasy/GameLauncherUpdaterFiles/IxvaNiaUpdaterManifest.xml", _bench.RequestsSoFar());
        }

        [Fact]
        public void L3_Router_EmptyAnswerShowsInvalidRouterInfo()
        {
            // Empty.txt is the bench's zero-byte CDN file, so the router address answers with an
            // empty body.
            _bench.SetRegistry("RemoteRouterAddress", _bench.Address + "/cdn/StellaFantasy/GameLauncherUpdaterFiles/Empty.txt");

            var launcher = _bench.Run(typeof(CTESApplication));

            Assert.Equal(_bench.English((int)EIxvaNiaGlobalStringIndex.InvalidGameLauncherRouterInfo), _bench.Answer(launcher).text);
            _bench.WaitForExit(launcher);
        }

        [Fact]
        public void L4_UpdaterHandOff_DownloadsTheUpdaterAndStartsItWithTheCdn()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(UpdaterArgs));
            // A non-empty Empty.txt differs from the manifest's zero-byte entry, so the later
            // assertion shows changed files are replaced, not only missing ones added.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(UpdaterArgs), "Empty.txt"), "changed");

            _bench.WaitForExit(_bench.Run(typeof(CTESApplication)));

            _bench.AssertMatchesManifest("GameLauncherUpdaterFiles", "IxvaNiaUpdaterManifest.xml", Path.GetDirectoryName(UpdaterArgs));
            Assert.Equal($"-CDN={_bench.Address}/cdn -OnRunningAtGameLauncher", CTESTestBench.WaitForArgs(UpdaterArgs, "the updater to start"));
        }

        [Fact]
        public void L4_UpdaterHandOff_StillWrongAfterTheUpdateShowsAMessageAndExits()
        {
            // Each manifest the launcher asks for lists a newer file than the one it downloaded before.
            _bench.ChangeContentOnRequest("/IxvaNiaUpdaterManifest.xml", "GameLauncherUpdaterFiles/Data/Updater.dat", 5000);
            // Each manifest request rewrites Updater.dat with the next seed, so the file the
            // launcher downloaded never matches the manifest it checks against afterwards.
            var launcher = _bench.Run(typeof(CTESApplication));

            Assert.Equal(_bench.English((int)EIxvaNiaGlobalStringIndex.NeedMoreUpdateAtGameLauncherUpdater), _bench.Answer(launcher).text);
            _bench.WaitForExit(launcher);
            // No .args file means the updater was never started.
            Assert.False(File.Exists(UpdaterArgs));
        }

        [Fact]
        public void L5_MainWindow_ShowsTheVersionAndThePatchButton()
        {
            // The install question stays open while the window is read, and the window is expected
            // to be shown behind it.
            var launcher = _bench.Run(typeof(CTESApplication), Updated);
            CTESTestBench.WaitFor(() => launcher.HasMessageBox, "the install question");

            Assert.True(Read<bool>(launcher, "", "Visible"));
            Assert.True(Read<bool>(launcher, "BTN_PatchInProgress", "Visible"));

            Assert.Equal("v.1.0.2", Read<string>(launcher, "LBL_GameLauncherVersion", "Text"));
            Assert.Equal(_bench.English((int)ETESLocalization_GlobalIndex.PatchInProgress), Read<string>(launcher, "BTN_PatchInProgress", "Text"));
            // While the patch button shows, Play stays hidden; Cancel then ends the run.
            Assert.False(Read<bool>(launcher, "BTN_ExecuteGame", "Visible"));
            _bench.Answer(launcher, DialogResult.Cancel);
            _bench.WaitForExit(launcher);
        }

        [Fact]
        public void L6_Install_AsksWithTheSizeThenDownloadsEveryGameFile()
        {
            var launcher = _bench.Run(typeof(CTESApplication), Updated);

            var (caption, text) = _bench.Answer(launcher);
            Assert.Equal(_bench.English((int)EIxvaNiaGlobalStringIndex.InstallConfirmCaption), caption);
            // The size in the question is given in KB; the exact number depends on the content
            // sizes.
            Assert.Contains(" KB", text);
            WaitForPlay(launcher);
            _bench.AssertMatchesManifest("GameClientFiles", "ELBEVELGameClientManifest.xml", Path.Combine(_bench.InstallPath, "ELBEVELGame"));
            Escape(launcher);
        }

        [Fact]
        public void L6_Install_CancelExitsWithoutDownloading()
        {
            var launcher = _bench.Run(typeof(CTESApplication), Updated);

            _bench.Answer(launcher, DialogResult.Cancel);
            _bench.WaitForExit(launcher);

            // Neither the game folder nor any GameData.pak request may exist after Cancel.
            Assert.False(Directory.Exists(Path.Combine(_bench.InstallPath, "ELBEVELGame")));
            Assert.DoesNotContain(_bench.RequestsSoFar(), request => request.EndsWith("GameData.pak"));
        }

        [Fact]
        public void L7_Update_DownloadsMissingAndChangedFilesAgain()
        {
            _bench.InstallGame();
            var game = Path.Combine(_bench.InstallPath, "ELBEVELGame");
            File.WriteAllText(Path.Combine(game, "Content", "GameData.pak"), "changed");
            // One changed and one missing file, and both must match the manifest once Play shows.
            File.Delete(Path.Combine(game, CTESTestBench.GameClientName + ".exe"));

            var launcher = _bench.Run(typeof(CTESApplication), Updated);
            WaitForPlay(launcher);

            _bench.AssertMatchesManifest("GameClientFiles", "ELBEVELGameClientManifest.xml", game);
            Escape(launcher);
        }

        [Fact]
        public void L7_Update_StillWrongAfterOneUpdateShowsFilesCheckingEssentialUpdateFail()
        {
            _bench.InstallGame();
            File.WriteAllText(Path.Combine(_bench.InstallPath, "ELBEVELGame", "Content", "GameData.pak"), "changed");
            // Every GameData.pak request rewrites the file before it is served, so the download
            // differs from the manifest fetched before it, however often it is fetched.
            _bench.ChangeContentOnRequest("/GameData.pak", "GameClientFiles/Content/GameData.pak", 70000);
            var launcher = _bench.Run(typeof(CTESApplication), Updated);

            Assert.Equal(_bench.English((int)ETESLocalization_GlobalIndex.FilesCheckingEssentialUpdateFail), _bench.Answer(launcher).text);
            _bench.WaitForExit(launcher);
        }

        [Fact]
        public void L8_Play_VerifiesAgainAndStartsTheGameClientWithItsAddresses()
        {
            _bench.InstallGame();
            var launcher = _bench.Run(typeof(CTESApplication), Updated);
            WaitForPlay(launcher);
            Assert.Equal(_bench.English((int)ETESLocalization_GlobalIndex.ExecuteGame), Read<string>(launcher, "BTN_ExecuteGame", "Text"));
            // Manifest requests are counted before the click so that Play is shown to fetch the
            // manifest exactly once more.
            var manifestChecks = _bench.RequestsSoFar().Count(request => request.EndsWith("ELBEVELGameClientManifest.xml"));

            launcher.Raise("BTN_ExecuteGame", "OnClick");
            _bench.WaitForExit(launcher);

            Assert.Equal(manifestChecks + 1, _bench.RequestsSoFar().Count(request => request.EndsWith("ELBEVELGameClientManifest.xml")));
            var args = Path.Combine(_bench.InstallPath, "ELBEVELGame", CTESTestBench.GameClientName + ".args");
            Assert.Equal($"-CDN={_bench.Address}/cdn -Auth={_bench.Address}/auth -Login={_bench.Address}/login -USEALLAVAILABLECORES", CTESTestBench.WaitForArgs(args, "the game client to start"));
        }

        [Fact]
        public void L9_Window_DragsAndEscapeExits()
        {
            _bench.InstallGame();
            var launcher = _bench.Run(typeof(CTESApplication), Updated);
            WaitForPlay(launcher);

            var before = Read<System.Drawing.Point>(launcher, "", "Location");
            launcher.Raise("", "OnMouseDown", 10, 10);
            launcher.Raise("", "OnMouseMove", 30, 25);
            // A press at (10,10) followed by a move at (30,25) moves the window by the difference,
            // 20 right and 15 down.
            Assert.Equal(new System.Drawing.Point(before.X + 20, before.Y + 15), Read<System.Drawing.Point>(launcher, "", "Location"));

            Escape(launcher);
        }

        [Fact]
        public void L9_Window_MinimizeButtonMinimizes()
        {
            // Without a window manager (Xvfb) X cannot iconify a shown window, so this window is not shown.
            CTESWindowsFormManager.Instance.FinalizeManager();
            // The form is built in the test host's own domain, not in a run, and never shown.
            var window = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();

            CTESTestBench.Raise(CTESTestBench.Field(window, "BTN_Minimize"), "OnClick", EventArgs.Empty);

            Assert.Equal(FormWindowState.Minimized, window.WindowState);
        }

        [Fact]
        public void L9_Window_CloseButtonExits()
        {
            _bench.InstallGame();
            var launcher = _bench.Run(typeof(CTESApplication), Updated);
            WaitForPlay(launcher);

            // Close must end the run with no question asked, as nothing answers one.
            launcher.Raise("BTN_Close", "OnClick");

            _bench.WaitForExit(launcher);
        }

        [Fact]
        public void L10_PortalButtons_OpenTheirPages()
        {
            var opened = Path.Combine(_bench.Root, "opened.txt");
            var browser = Path.Combine(_bench.Root, "browser.sh");
            // The script appends its first argument to opened.txt; the test expects each page open
            // to run the program named in BROWSER, so every opened address leaves one line.
            File.WriteAllText(browser, $"#!/bin/sh\necho \"$1\" >> \"{opened}\"\n");
            System.Diagnostics.Process.Start("chmod", $"+x \"{browser}\"").WaitForExit();
            Environment.SetEnvironmentVariable("BROWSER", browser);
            CTESWindowsFormManager.Instance.FinalizeManager();
            var window = CTESWindowsFormManager.Instance.GetForm<CTESWFMain>();

            foreach (var button in new[] { "BTN_Home", "BTN_Market", "BTN_Twitter", "BTN_Discord" })
            {
                // Lines are counted before each click so the wait needs exactly one new line per
                // button, which also keeps the order checked below.
                var lines = File.Exists(opened) ? File.ReadAllLines(opened).Length : 0;
                CTESTestBench.Raise(CTESTestBench.Field(window, button), "OnClick", EventArgs.Empty);
                CTESTestBench.WaitFor(() => File.Exists(opened) && File.ReadAllLines(opened).Length == lines + 1, button + "'s page");
            }

            Assert.Equal(new[]
            {
                "https://www.game-portal.example/",
                "https://marketplace.game-portal.example/",
                "https://twitter.com/ExampleGamePortal",
                "http://discord.gg/examplegameportal",
            }, File.ReadAllLines(opened));
        }

        [Fact]
        public void L11_Language_TheRegistrysLanguageFallsBackToEnglishFromLanguageData()
        {
            // No Japanese text is expected, so the strings shown should be the English ones.
            _bench.NewInstall("Japanese");
            var launcher = _bench.Run(typeof(CTESApplication), Updated);

            var (caption, text) = _bench.Answer(launcher, DialogResult.Cancel);
            _bench.WaitForExit(launcher);

            var format = _bench.English((int)EIxvaNiaGlobalStringIndex.InstallConfirmMessageFormat);
            Assert.Equal(_bench.English((int)EIxvaNiaGlobalStringIndex.InstallConfirmCaption), caption);
            // Only the part before {0} is compared, because the size filled in after it varies.
            Assert.StartsWith(format.Substring(0, format.IndexOf("{0}")), text);
        }

        [Fact]
        public void L12_Exit_DeletesTheDownloadsFolder()
        {
            // The bench sets the current directory to the test folder, so this is the Downloads
            // folder the launcher sees as relative.
            var downloads = Path.Combine(_bench.TestDirectory, "Downloads");
            Directory.CreateDirectory(downloads);
            File.WriteAllText(Path.Combine(downloads, "interrupted.part"), "part");

            _bench.WaitForExit(_bench.Run(typeof(CTESApplication)));

            // The run ends without Updated, and the folder may go shortly after Main returns,
            // hence the extra wait.
            CTESTestBench.WaitFor(() => !Directory.Exists(downloads), "the Downloads folder to go", 10);
        }
    }
}
