using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DraroVia;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELComponents.ELBEVELDownloadModes;
using DraroVia.ELBEVELLocalization;
using DraroVia.ELBEVELUtilities;
using DraroVia.ELBEVELWindowsForm;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxvaNia.Tests
{
    [CollectionDefinition("Programs")]
    public class CTESProgramsCollection : ICollectionFixture<CTESTestBench>
    {
    }

    /// <summary>
    /// The game server stand-in on a free loopback port with its content folder, a fresh install
    /// folder per test written to the registry values the programs read, and runs of the two
    /// programs (CTESProgramRun).
    /// </summary>
    public sealed class CTESTestBench : IDisposable
    {
        public const string LauncherName = "StellaFantasyLauncher";
        public const string UpdaterName = "StellaFantasyLauncherUpdater";
        public const string GameClientName = "ELBEVEL";

        private readonly CTESConfigurationComponent _configuration = new CTESConfigurationComponent();
        private readonly Dictionary<int, string> _english;
        private readonly List<Action> _restores = new List<Action>();

        public string TestDirectory { get; } = Path.GetDirectoryName(typeof(CTESTestBench).Assembly.Location);
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "IxvaNiaTests-" + Guid.NewGuid().ToString("N"));
        public string Content => Path.Combine(Root, "content");
        public string InstallPath { get; private set; }
        public int Port { get; }
        public CTESGameServer Server { get; }
        public string Address => $"http://127.0.0.1:{Port}";
        public string RegistryKey => _configuration.GetGameAppRegistryKeyPath();

        public CTESTestBench()
        {
            Directory.SetCurrentDirectory(TestDirectory);
            CopyStandIn("GameClientFiles", GameClientName);
            WriteContent("GameClientFiles/Content/GameData.pak", 70000);
            CopyStandIn("GameLauncherFiles", LauncherName);
            WriteContent("GameLauncherFiles/Languages/Language.data", 3000);
            CopyStandIn("GameLauncherUpdaterFiles", UpdaterName);
            WriteContent("GameLauncherUpdaterFiles/Data/Updater.dat", 5000);
            WriteContent("GameLauncherUpdaterFiles/Empty.txt", 0);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new CTESGameServer(Port, Content);
            Server.Start();

            _english = JArray.Parse(File.ReadAllText(LanguageFile))
                .ToDictionary(entry => (int)entry["Id"], entry => (string)entry["English"]);
            NewInstall();
        }

        public void Dispose()
        {
            EndRuns();
            Server.Stop();
            ELBEVELUtils.DeleteDirectory(Root);
        }

        /// <summary>The English text of a string id in the shipped Languages/Language.data.</summary>
        public string English(int id)
        {
            return _english[id];
        }

        /// <summary>
        /// What the game's installer does: a new empty install folder and the registry values the
        /// programs read. Also forgets the requests so far.
        /// </summary>
        public void NewInstall(string language = "English")
        {
            InstallPath = Path.Combine(Root, "install-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(InstallPath);
            SetRegistry("InstallPath", InstallPath);
            SetRegistry("Language", language);
            SetRegistry("RemoteNotificationAddress", Address + "/notification");
            SetRegistry("RemoteRouterAddress", Address + "/router");
            while (Server.Requests.TryDequeue(out _))
            {
            }
        }

        public void SetRegistry(string name, string value)
        {
            ELBEVELUtilRegistry.SetRegistryValue(RegistryKey, name, value);
        }

        /// <summary>Copies the game files of the content folder into the install folder.</summary>
        public void InstallGame()
        {
            var source = Path.Combine(Content, "GameClientFiles");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(InstallPath, "ELBEVELGame", file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        public string[] RequestsSoFar()
        {
            return Server.Requests.ToArray();
        }

        /// <summary>
        /// Starts a program's own Main (IxvaNia.CTESApplication or IxvaNiaUpdater.CTESApplication)
        /// with the given command-line switches, in an application domain of its own: its
        /// singletons and its Windows Forms state are as new as in a new process.
        /// </summary>
        public CTESProgramRun Run(Type application, params string[] commands)
        {
            var run = NewRun();
            run.Start(application.AssemblyQualifiedName, commands, LanguageFile);
            return run;
        }

        /// <summary>A run in a new application domain whose program is not started yet.</summary>
        public CTESProgramRun NewRun()
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = TestDirectory,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            };
            // The domain stays until the tests end: unloading one whose program a failed test left
            // waiting can bring the test host down.
            var domain = AppDomain.CreateDomain("program run", null, setup);
            return (CTESProgramRun)domain.CreateInstanceAndUnwrap(typeof(CTESProgramRun).Assembly.FullName, typeof(CTESProgramRun).FullName);
        }

        public string LanguageFile => Path.Combine(TestDirectory, "Languages", "Language.data");

        /// <summary>Waits for a program run to end by itself.</summary>
        public void WaitForExit(CTESProgramRun program, int seconds = 30)
        {
            WaitFor(() => program.HasExited, "the program to exit", seconds);
        }

        /// <summary>Waits for the program's message box, answers it and returns its caption and text.</summary>
        public (string caption, string text) Answer(CTESProgramRun program, DialogResult answer = DialogResult.OK)
        {
            string[] box = null;
            WaitFor(() => (box = program.Answer(answer)) != null, "a message box");
            // The answer is given again while the same box stays open: Mono now and then drops it.
            WaitFor(() => program.IsAnswered || program.Answer(answer) == null, "the message box to close");
            return (box[0], box[1]);
        }

        /// <summary>
        /// Until the test ends, rewrites a content file whenever a request ends with requestEnd:
        /// the CDN changes under the program between its manifest and its download.
        /// </summary>
        public void ChangeContentOnRequest(string requestEnd, string relativePath, int size)
        {
            var seed = 1;
            Server.OnRequest = path =>
            {
                if (path.EndsWith(requestEnd))
                    WriteContent(relativePath, size, ++seed);
            };
            _restores.Add(() =>
            {
                Server.OnRequest = null;
                WriteContent(relativePath, size);
            });
        }

        /// <summary>The server's maintenance flag, set until the test ends.</summary>
        public void SetMaintenance()
        {
            var flag = Path.Combine(Content, "maintenance");
            File.WriteAllText(flag, "");
            _restores.Add(() => File.Delete(flag));
        }

        /// <summary>Ends the program runs of a test and the stand-ins they started, and restores the content.</summary>
        public void EndRuns()
        {
            KillStandIns();
            _restores.ForEach(restore => restore());
            _restores.Clear();

        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 30)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(seconds), "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        /// <summary>A designer control of a form.</summary>
        public static Control Field(Form form, string name)
        {
            return (Control)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Raises an event of a control the way the user's input does.</summary>
        public static void Raise(Control control, string onEvent, EventArgs args)
        {
            typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        /// <summary>Asserts that every file of a CDN manifest stands in the folder with its SHA-256.</summary>
        public void AssertMatchesManifest(string cdnFolder, string manifestName, string folder)
        {
            string manifest;
            using (var webClient = new WebClient())
                manifest = webClient.DownloadString($"{Address}/cdn/{_configuration.GetGameAppName()}/{cdnFolder}/{manifestName}");
            var entries = XElement.Parse(manifest).Elements().ToList();
            Assert.NotEmpty(entries);
            foreach (var entry in entries)
                Assert.Equal((string)entry.Attribute("FileHash"), ELBEVELUtilCryptography.ComputeHashSHA256ByFilename(Path.Combine(folder, (string)entry.Attribute("FileName"))));
        }

        /// <summary>Starts a program of the test folder, or a stand-in, as its own process.</summary>
        public Process StartProcess(string exe, string arguments = "")
        {
            var startInfo = new ProcessStartInfo("mono", $"\"{exe}\" {arguments}") { UseShellExecute = false, WorkingDirectory = TestDirectory };
            return Process.Start(startInfo);
        }

        /// <summary>The command line a started stand-in recorded beside itself.</summary>
        public static string WaitForArgs(string file, string what)
        {
            WaitFor(() => File.Exists(file) && new FileInfo(file).Length > 0, what);
            return File.ReadAllText(file);
        }

        /// <summary>Starts the game client stand-in under another program's name.</summary>
        public Process StartStandInAs(string name)
        {
            var exe = Path.Combine(Root, "running", name + ".exe");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            File.Copy(Path.Combine(TestDirectory, GameClientName + ".exe"), exe, true);
            var process = StartProcess(exe);
            WaitFor(() => File.Exists(Path.ChangeExtension(exe, ".args")), "the stand-in to start");
            return process;
        }

        public void KillStandIns()
        {
            foreach (var name in new[] { LauncherName, UpdaterName, GameClientName })
            foreach (var process in CTESUtilProcess.GetProcessesByName(name))
                if (process.Id != Process.GetCurrentProcess().Id)
                {
                    // A stand-in that a child program started is not this process's child: Mono
                    // may not see it end, so the wait is bounded.
                    process.Kill();
                    process.WaitForExit(5000);
                }
        }

        private void CopyStandIn(string folder, string name)
        {
            Directory.CreateDirectory(Path.Combine(Content, folder));
            File.Copy(Path.Combine(TestDirectory, GameClientName + ".exe"), Path.Combine(Content, folder, name + ".exe"));
        }

        public void WriteContent(string relativePath, int size, int seed = 1)
        {
            var path = Path.Combine(Content, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var bytes = new byte[size];
            new Random(seed).NextBytes(bytes);
            File.WriteAllBytes(path, bytes);
        }
    }
}
