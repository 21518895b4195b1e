/*
 * Checks the library's rules in-process against the bench's install: hashing, URL and path
 * building, registry-backed server addresses, language lookup, manifest parsing by the game client
 * and launcher managers, router-info parsing, path shortening, group downloads and the flat
 * button's repaints. xUnit makes a new class instance per test, so the constructor's NewInstall
 * runs before every test. The "Programs" collection keeps these tests from running in parallel
 * with the updater tests, which share the bench and the same singletons. Tests that reuse the
 * localization singleton call FinalizeManager before InitializeManager, because the instance
 * persists between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELComponents.ELBEVELDownloadModes;
using DraroVia.ELBEVELCustomControls;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm.ELBEVELWindow;
using IxvaNia.Classes.ELBEVELApplicationTasks;
using IxvaNia.Classes.ELBEVELGameClientManager;
using IxvaNia.Classes.ELBEVELNetwork;
using IxvaNia.Classes.ELBEVELWindowsForm;
using IxvaNiaUpdater.Classes.IxvaNia;
using Microsoft.Win32;
using Xunit;

namespace IxvaNia.Tests
{
    /// <summary>The rules of the library and the managers that the jobs rest on.</summary>
    [Collection("Programs")]
    public class LibraryRuleTests
    {
        /// <summary>
        /// Handed in by xUnit and shared across the collection; it gives the root, install path,
        /// server address, registry key and English texts the tests check against.
        /// </summary>
        private readonly CTESTestBench _bench;

        public LibraryRuleTests(CTESTestBench bench)
        {
            _bench = bench;
            // Runs once per test, so each test begins from the state NewInstall sets up, including
            // the registry values that one test deletes.
            _bench.NewInstall();
        }

        private string TempFile(string text)
        {
            // A GUID in "N" form (32 hex digits, no dashes) gives each temp file a unique name
            // under the bench root, so tests never overwrite each other's files.
            var path = Path.Combine(_bench.Root, Guid.NewGuid().ToString("N"));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Hashes_AreUppercaseHexOfTheFile_EmptyForAMissingFile()
        {
            var file = TempFile("abc");

            // Digests are uppercase hex: the default algorithm gives 64 digits and MD5 gives 32. A
            // missing file yields an empty string rather than an exception, with either algorithm.
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", ELBEVELUtilCryptography.ComputeHashByFilename(file));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", ELBEVELUtilCryptography.ComputeHashByFilename(file, ETESCryptographyType.MD5));
            Assert.Equal("", ELBEVELUtilCryptography.ComputeHashByFilename(file + ".missing"));
            Assert.Equal("", ELBEVELUtilCryptography.ComputeHashByFilename(file + ".missing", ETESCryptographyType.MD5));
        }

        [Fact]
        public void Configuration_CdnUrlsAndInstallPaths()
        {
            var configuration = new CTESConfigurationComponent();
            // CDN URLs join the address, "/StellaFantasy/" and a per-kind folder. Install paths
            // are built under the bench's install path with the OS separator, so manifest-style
            // input such as "Content/a.pak" ends up as separate path parts.
            configuration.SetCDNAddress("http://cdn.test/root");

            Assert.Equal("http://cdn.test/root/StellaFantasy/GameClientFiles/ELBEVELGameClientManifest.xml", configuration.GetLatestGameClientManifestDownloadURL());
            Assert.Equal("http://cdn.test/root/StellaFantasy/GameLauncherFiles/IxvaNiaManifest.xml", configuration.GetLatestGameLauncherManifestDownloadURL());
            Assert.Equal("http://cdn.test/root/StellaFantasy/GameLauncherUpdaterFiles/Data/a.dll", configuration.CombineGameLauncherUpdaterFileNameFromCDNAddress("Data/a.dll"));
            Assert.Equal(Path.Combine(_bench.InstallPath, "ELBEVELGame", "Content", "a.pak"), configuration.CombineGameClientFileNameFromGameAppInstallPath("Content/a.pak"));
            Assert.Equal(Path.Combine(_bench.InstallPath, "ELBEVELGame", "ELBEVEL.exe"), configuration.GetStartGameClientFileName());
            Assert.Equal(Path.Combine(_bench.InstallPath, "LauncherUpdater", "StellaFantasyLauncherUpdater.exe"), configuration.GetGameLauncherUpdaterInstalledFileName());
            Assert.Equal(Path.Combine(_bench.InstallPath, "StellaFantasyLauncher.exe"), configuration.GetGameLauncherFullFileName());
            // Unlike the others, the launcher manifest's install location sits in a Downloads
            // folder under the current working directory, not under the install path.
            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "Downloads", "IxvaNiaManifest.xml"), configuration.GetLatestGameLauncherManifestInstallURL());
        }

        [Fact]
        public void Configuration_ServerAddressesComeFromTheRegistryElseTheCodedOnes()
        {
            var configuration = new CTESConfigurationComponent();
            // With the bench's registry values present, the addresses are the bench server plus
            // "/notification" and "/router". Once those values are deleted, the same component
            // instance returns its coded addresses, so the registry is read on each call rather
            // than once at construction.
            Assert.Equal(_bench.Address + "/notification", configuration.GetRemoteNotificationAddress());
            Assert.Equal(_bench.Address + "/router", configuration.GetRemoteRouterAddress());

            // Opened writable (second argument true) so DeleteValue is allowed; the using block
            // closes the key.
            using (var key = Registry.CurrentUser.OpenSubKey(_bench.RegistryKey, true))
            {
                key.DeleteValue("RemoteNotificationAddress");
                key.DeleteValue("RemoteRouterAddress");
            }

            Assert.Equal("https://notification.launcher.example/", configuration.GetRemoteNotificationAddress());
            Assert.Equal("https://auth.launcher.example/router", configuration.GetRemoteRouterAddress());
        }

        [Fact]
        public void Localization_PicksTheLanguageColumn_KoreanJapaneseAndNoneFallBackToEnglish()
        {
            // One-row JSON language table: the row with id 7 has a distinct text in each language
            // column.
            var file = TempFile("[{\"Id\": 7, \"Korean\": \"K\", \"English\": \"E\", \"Japanese\": \"J\"}]");
            var localization = CTESLocalizationManager.Instance;
            localization.FinalizeManager();
            localization.InitializeManager(file);

            // For every language, including Korean and Japanese, which have their own column here,
            // the lookup returns the English "E", matching the fallback in the test name. An id
            // with no row returns an empty string.
            foreach (var language in new[] { ETESLanguageType.English, ETESLanguageType.Korean, ETESLanguageType.Japanese, ETESLanguageType.None })
            {
                localization.SetLanguage(language);
                Assert.Equal("E", localization.GetGlobalString(7));
                Assert.Equal("", localization.GetGlobalString(8));
            }

            localization.FinalizeManager();
            // After finalizing, initializing with a missing file leaves no texts, so even id 7
            // gives an empty string.
            localization.InitializeManager(file + ".missing");
            Assert.Equal("", localization.GetGlobalString(7));
        }

        [Fact]
        public void LanguageData_HasEnglishForEveryIdTheCodeAsks()
        {
            // Ids listed by hand beside the enum values; 2000 to 6000 are the progress lines that
            // U5 expects the updater to show.
            var ids = new List<int> { 10000, 10001, 10002, 10003, 99998, 2000, 3000, 4000, 5000, 6000 };
            ids.Add((int)ETESApplicationTaskType.CheckingGameClient);
            ids.Add((int)ETESApplicationTaskType.CheckingGameClientDone);
            ids.Add(ELBEVELLocaleString.ETESWindowString.ETESWindowString_Panic_CDNIsEmpty);
            ids.Add(ELBEVELLocaleString.ETESWindowString.ETESWindowString_Information_PleaseRestartAfterDownloadComplete);
            foreach (var type in new[] { typeof(EIxvaNiaGlobalStringIndex), typeof(ETESLocalizationGlobalTextKey), typeof(ETESLocalization_GlobalIndex) })
                ids.AddRange(Enum.GetValues(type).Cast<int>());

            // Equal counts prove that no two sources share an id, which would otherwise let one
            // text stand for two meanings.
            Assert.Equal(ids.Count, ids.Distinct().Count());
            // Each id must have non-blank English text, and the assertion message names any id
            // that fails.
            foreach (var id in ids)
                Assert.False(string.IsNullOrWhiteSpace(_bench.English(id)), "no English text for " + id);
        }

        /// <summary>
        /// Manifest root element; {0} is filled with ManifestData entries.
        /// </summary>
        private const string Manifest = "<ManifestDatas>{0}</ManifestDatas>";

        private static string Entry(string fileName)
        {
            // Every entry carries the same hash and a 2048-byte size, so a single assertion can
            // check both parsed fields on all rows.
            return $"<ManifestData FileName=\"{fileName}\" FileHash=\"AB12\" FileBytes=\"2048\" />";
        }

        [Fact]
        public void GameClientManifest_ParsesEveryFileAndDeletesTheManifest()
        {
            var file = TempFile(string.Format(Manifest, Entry("ELBEVEL.exe") + Entry("Content/Data.pak")));

            // Parsing fills the manager's latest file list. _filePath keeps the manifest's
            // relative path, _fileName is its last segment, and FileBytes is read as a double.
            Assert.True(CTESGameClientManager.Instance.ParseGameClientManifest(file));

            var infos = CTESGameClientManager.Instance.GetLatestGameClientFileInfos();
            Assert.Equal(new[] { "ELBEVEL.exe", "Content/Data.pak" }, infos.Select(info => info._filePath));
            Assert.Equal(new[] { "ELBEVEL.exe", "Data.pak" }, infos.Select(info => info._fileName));
            Assert.All(infos, info => Assert.Equal(("AB12", 2048d), (info._fileHash, info._fileBytes)));
            // A successful parse deletes the manifest, so parsing the same path again returns
            // false. A document whose root is not ManifestDatas also returns false.
            Assert.False(File.Exists(file));
            Assert.False(CTESGameClientManager.Instance.ParseGameClientManifest(file));
            Assert.False(CTESGameClientManager.Instance.ParseGameClientManifest(TempFile("<Other>" + Entry("a") + "</Other>")));
        }

        [Fact]
        public void LauncherManifest_SkipsPathsOutsideTheInstallFolder()
        {
            var manager = CIxvaNiaManager.Instance;
            // The manager is a singleton whose list can still hold entries from earlier tests, so
            // only the entries added after this count are compared.
            var before = manager.GetLatestGameLauncherFileInfos().Count;
            var file = TempFile(string.Format(Manifest, Entry("StellaFantasyLauncher.exe") + Entry("../Evil.dll") + Entry("/etc/Evil.dll")
                                                        + Entry("Languages/../../Evil.dll") + Entry("Languages/./Language.data") + Entry("Languages/../Readme.txt")));

            // Entries that escape the install folder are dropped while the parse still returns
            // true: a leading "..", an absolute path, or ".." that climbs two levels from
            // "Languages". Entries with "." segments, or a ".." that stays inside the folder, are
            // kept with the path as written.
            Assert.True(manager.ParseGameLauncherManifest(file));

            Assert.Equal(new[] { "StellaFantasyLauncher.exe", "Languages/./Language.data", "Languages/../Readme.txt" },
                manager.GetLatestGameLauncherFileInfos().Skip(before).Select(info => info._filePath));
            Assert.False(File.Exists(file));
            Assert.False(manager.ParseGameLauncherManifest(file));
            Assert.False(manager.ParseGameLauncherManifest(TempFile("<Other>" + Entry("a") + "</Other>")));
        }

        [Fact]
        public void RouterInfo_TrailingSlashesGo_EmptyAnswerIsRejected()
        {
            var network = CTESNetworkManager.Instance;

            // The JSON includes CR, LF and tab whitespace, and each of the three addresses loses
            // its trailing slash. An empty answer returns false.
            Assert.True(network.ParseRemoteRouterInfo("{\"cdn\": \"http://r.test/cdn/\",\r\n\t\"auth\": \"http://r.test/auth/\", \"login\": \"http://r.test/login/\"}"));
            Assert.Equal(("http://r.test/cdn", "http://r.test/auth", "http://r.test/login"), (network.GetRemoteCDNAddress(), network.GetRemoteAuthAddress(), network.GetRemoteLoginAddress()));
            Assert.False(network.ParseRemoteRouterInfo(""));
        }

        [Fact]
        public void ShortPath_KeepsTheRootAndTheFileName()
        {
            // By default this path collapses to root, "...", file name. With a limit of 50, the
            // short path comes back unchanged. With a limit of 20, the long path collapses the
            // same way.
            Assert.Equal(Path.Combine("/", "...", "GameData.pak"), ELBEVELUtilPath.MakeShortPathByLongPath("/tmp/install/ELBEVELGame/Content/GameData.pak"));
            Assert.Equal("/tmp/a.pak", ELBEVELUtilPath.MakeShortPathByLongPath("/tmp/a.pak", 50));
            Assert.Equal(Path.Combine("/", "...", "a.pak"), ELBEVELUtilPath.MakeShortPathByLongPath("/tmp/a/very/long/folder/name/a.pak", 20));
        }

        /// <summary>
        /// Builds a WebClient-mode component whose count callback records (current, maximum) pairs
        /// and whose completion callback records each data object.
        /// </summary>
        private static (CTESDownloadComponent, List<(int, int)>, List<FTESDownloadCompleteData>) NewDownloadComponent()
        {
            var component = new CTESDownloadComponent();
            var counts = new List<(int, int)>();
            var completions = new List<FTESDownloadCompleteData>();
            component.InitComponent(ETESDownloadMode.WebClient);
            component.SetNotifyAction_DownloadCompleteCountChanged((current, maximum) => counts.Add((current, maximum)));
            component.SetNotifyAction_DownloadComplete(data => completions.Add(data));
            return (component, counts, completions);
        }

        [Fact]
        public void Download_AGroupReportsEachCountAndCompletesOnce_AlsoAfterAClearAndANewInit()
        {
            var (component, counts, completions) = NewDownloadComponent();
            // Clearing and re-initializing comes before the download, so the checks below also
            // prove that the notify actions set earlier survive ClearComponent and a new
            // InitComponent.
            component.ClearComponent();
            component.InitComponent(ETESDownloadMode.WebClient);
            var target = Path.Combine(_bench.Root, Guid.NewGuid().ToString("N"));
            var files = new[] { "GameClientFiles/ELBEVEL.exe", "GameClientFiles/Content/GameData.pak", "GameLauncherUpdaterFiles/Data/Updater.dat" };

            // On a thread of its own: a component left without its mode shows a message box and waits.
            System.Threading.Tasks.Task.Run(() => component.StartDownloadFile(files.Select(file => new FTESDownloadAttribute
            {
                _downloadURL = $"{_bench.Address}/cdn/StellaFantasy/{file}",
                _installURL = Path.Combine(target, file),
            }).ToList()));
            // After one completion and three count reports arrive, the 300 ms sleep gives any late
            // extra callback time to land and fail the exact checks below.
            CTESTestBench.WaitFor(() => completions.Count == 1 && counts.Count == 3, "the group download");
            System.Threading.Thread.Sleep(300);

            // The count rises by one per file against a maximum of 3. The group completes once
            // with an empty error message, and each file matches the bench content byte for byte.
            Assert.Equal(new[] { (1, 3), (2, 3), (3, 3) }, counts);
            Assert.Single(completions);
            Assert.Equal("", completions[0]._errorMessage);
            Assert.All(files, file => Assert.Equal(File.ReadAllBytes(Path.Combine(_bench.Content, file)), File.ReadAllBytes(Path.Combine(target, file))));
        }

        [Fact]
        public void FlatButton_RepaintsWhenHoveredPressedReleasedAndLeft()
        {
            using (var button = new TESCCFlatButton { Size = new System.Drawing.Size(40, 20) })
            {
                button.CreateControl();
                var repaints = 0;
                button.Invalidated += (sender, e) => ++repaints;
                var mouse = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 5, 5, 0);

                // The four protected mouse handlers are raised by name, and each must invalidate
                // the button once, for a total of 4.
                CTESTestBench.Raise(button, "OnMouseEnter", EventArgs.Empty);
                CTESTestBench.Raise(button, "OnMouseDown", mouse);
                CTESTestBench.Raise(button, "OnMouseUp", mouse);
                CTESTestBench.Raise(button, "OnMouseLeave", EventArgs.Empty);

                Assert.Equal(4, repaints);
            }
        }

        [Fact]
        public void Download_AnHttpErrorReachesTheCompletionWithItsMessage()
        {
            // Loads the shipped language data in English, so the failure prefix below is the
            // English text.
            CTESLocalizationManager.Instance.FinalizeManager();
            CTESLocalizationManager.Instance.InitializeManager(Path.Combine(_bench.TestDirectory, "Languages", "Language.data"));
            CTESLocalizationManager.Instance.SetLanguage(ETESLanguageType.English);
            var (component, counts, completions) = NewDownloadComponent();

            component.StartDownloadFile(new List<FTESDownloadAttribute>
            {
                new FTESDownloadAttribute { _downloadURL = $"{_bench.Address}/cdn/missing.dat", _installURL = Path.Combine(_bench.Root, "missing.dat") },
            });
            CTESTestBench.WaitFor(() => completions.Count == 1, "the download to fail");

            // The message is a localized prefix followed by the HTTP failure, which carries the
            // 404. No count is reported, because no file finished.
            Assert.StartsWith("The download failed: ", completions[0]._errorMessage);
            Assert.Contains("404", completions[0]._errorMessage);
            Assert.Empty(counts);
        }
    }
}
