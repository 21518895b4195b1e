/*
 * Runs the updater's jobs end to end against the bench server. Single-instance and command-line
 * checks start real processes; the other tests use the bench's Run helpers, which run the
 * updater's Main and record its message answers and exit. Assertions rest on the requests the
 * server received, the files in the install folder and the arguments the started launcher leaves
 * in a .args file. NewInstall runs before each test and Dispose calls EndRuns after each one, so
 * runs from one test do not reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using Updater = IxvaNiaUpdater.CTESApplication;
using UpdaterWindow = IxvaNiaUpdater.CTESWFMain;
using Xunit;

namespace IxvaNia.Tests
{
    /// <summary>The updater's jobs (U1 to U5), each run from the updater's own Main.</summary>
    [Collection("Programs")]
    public class UpdaterJobTests : IDisposable
    {
        private readonly CTESTestBench _bench;

        public UpdaterJobTests(CTESTestBench bench)
        {
            _bench = bench;
            _bench.NewInstall();
        }

        public void Dispose()
        {
            _bench.EndRuns();
        }

        /// <summary>
        /// Points the updater at the bench server's /cdn folder.
        /// </summary>
        private string Cdn => $"-CDN={_bench.Address}/cdn";

        private string LauncherArgs => Path.Combine(_bench.InstallPath, CTESTestBench.LauncherName + ".args");

        private string UpdaterExe => Path.Combine(_bench.TestDirectory, CTESTestBench.UpdaterName + ".exe");

        [Fact]
        public void U1_SingleInstance_SecondUpdaterExitsAtOnceAskingNothing()
        {
            // The first updater is left running. Once the server has seen its one request, the
            // second must exit within 20 seconds without asking the server anything, so the
            // request count stays at one.
            var first = _bench.StartProcess(UpdaterExe, $"\"-CDN={_bench.Address}/first\"");
            CTESTestBench.WaitFor(() => _bench.RequestsSoFar().Length == 1, "the first updater's manifest request");

            var second = _bench.StartProcess(UpdaterExe, $"\"{Cdn}\"");

            Assert.True(second.WaitForExit(20000), "the second updater did not exit");
            Assert.False(first.HasExited);
            Assert.Single(_bench.RequestsSoFar());
        }

        [Fact]
        public void U2_Cdn_EmptyShowsCDNIsEmptyAndExits()
        {
            var updater = _bench.Run(typeof(Updater));

            // With no argument, the updater answers with the CDN-is-empty text and exits before
            // making any request.
            Assert.Equal(_bench.English(ELBEVELLocaleString.ETESWindowString.ETESWindowString_Panic_CDNIsEmpty), _bench.Answer(updater).text);
            _bench.WaitForExit(updater);
            Assert.Empty(_bench.RequestsSoFar());
        }

        [Fact]
        public void U2_Cdn_TakenFromTheCommandLineWithQuotesStrippedAnyCaseKeyAndEqualsSignsKept()
        {
            // The key is in lower case and the value sits in single quotes inside a double-quoted
            // argument, with an '=' inside it. The requested path shows the quotes stripped and
            // the whole value kept after the first '='.
            _bench.StartProcess(UpdaterExe, $"\"-cdn='{_bench.Address}/cdn/build=2'\"");

            CTESTestBench.WaitFor(() => _bench.RequestsSoFar().Contains("/cdn/build=2/StellaFantasy/GameLauncherFiles/IxvaNiaManifest.xml"), "the launcher manifest request");
        }

        [Fact]
        public void U3_LauncherUpdate_DownloadsTheLauncherFilesIntoTheInstallFolder()
        {
            // Changing the installed launcher exe makes it differ from the manifest. After the
            // run, every manifest file in the install path must match, and the updater's protocol
            // flags must not include SSL 3.0.
            File.WriteAllText(Path.Combine(_bench.InstallPath, CTESTestBench.LauncherName + ".exe"), "changed");

            var updater = _bench.Run(typeof(Updater), Cdn);
            _bench.WaitForExit(updater);

            _bench.AssertMatchesManifest("GameLauncherFiles", "IxvaNiaManifest.xml", _bench.InstallPath);
            Assert.False(updater.SecurityProtocol.HasFlag(System.Net.SecurityProtocolType.Ssl3), "the updater allows SSL 3.0");
        }

        [Fact]
        public void U3_LauncherUpdate_StillWrongAfterTheUpdateShowsAMessageAndExits()
        {
            // The bench changes Language.data when it is requested, so the file still fails its
            // check after the download. The updater shows the restart message and exits without
            // starting the launcher, so no .args file appears.
            _bench.ChangeContentOnRequest("/Language.data", "GameLauncherFiles/Languages/Language.data", 3000);
            var updater = _bench.Run(typeof(Updater), Cdn);

            Assert.Equal(_bench.English(ELBEVELLocaleString.ETESWindowString.ETESWindowString_Information_PleaseRestartAfterDownloadComplete), _bench.Answer(updater).text);
            _bench.WaitForExit(updater);
            Assert.False(File.Exists(LauncherArgs));
        }

        [Fact]
        public void U4_HandBack_StartsTheInstalledLauncherAsUpdated()
        {
            _bench.WaitForExit(_bench.Run(typeof(Updater), Cdn));

            // After a normal update, the launcher is started with -AlreadyGameLauncherUpdated as
            // its whole argument string.
            Assert.Equal("-AlreadyGameLauncherUpdated", CTESTestBench.WaitForArgs(LauncherArgs, "the launcher to start"));
        }

        [Fact]
        public void U5_StatusWindow_FollowsTheWorkAndDrags()
        {
            // The window is watched and dragged before the updater starts: a mouse-down at (30,10)
            // followed by a move to (35,12) shifts its location by (5,2).
            var updater = _bench.NewRun();
            updater.Watch(typeof(UpdaterWindow).AssemblyQualifiedName, "LBL_ProgressMainContext", "LBL_ProgressSubContext", "PB_ContentsProgressBar");
            var before = (System.Drawing.Point)updater.Read("", "Location");
            updater.Raise("", "OnMouseDown", 30, 10);
            updater.Raise("", "OnMouseMove", 35, 12);
            Assert.Equal(new System.Drawing.Point(before.X + 5, before.Y + 2), updater.Read("", "Location"));

            updater.Start(typeof(Updater).AssemblyQualifiedName, new[] { Cdn }, _bench.LanguageFile);
            _bench.WaitForExit(updater);

            var shownLines = new List<string>();
            // Empty text and consecutive repeats are dropped, so each status change counts once;
            // 4000 appears twice because it is shown again after 5000.
            foreach (var line in updater.Watched("LBL_ProgressMainContext").Where(line => line != ""))
                if (shownLines.Count == 0 || shownLines[shownLines.Count - 1] != line)
                    shownLines.Add(line);
            // The last line (6000) is set just before the updater exits, so it may not show.
            Assert.Equal(new[] { 2000, 3000, 4000, 5000, 4000 }.Select(_bench.English), shownLines.Take(5));
            // At some point the sub line must end with the launcher exe's name and the progress
            // bar must go above zero.
            Assert.Contains(updater.Watched("LBL_ProgressSubContext"), line => line.EndsWith(CTESTestBench.LauncherName + ".exe"));
            Assert.Contains(updater.Watched("PB_ContentsProgressBar"), value => int.Parse(value) > 0);
        }
    }
}
