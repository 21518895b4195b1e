/*
 * Stand-in for the game's notification server, router and CDN, which are outside this project.
 * One HttpListener on 127.0.0.1 answers:
 *   /notification  {"IsMaintenance": ...}: true while started with "maintenance" or while the
 *                  content folder holds a file named maintenance;
 *   /router        {"cdn", "auth", "login"}: this server's CDN root and its auth and login addresses;
 *   /cdn/<game app>/<GameClientFiles|GameLauncherFiles|GameLauncherUpdaterFiles>/<path>: the file
 *                  from that subfolder of the content folder, or the subfolder's manifest, made on
 *                  request from its files. Anything else answers 404.
 * Usage: mono GameServer.exe <port> <content folder> [maintenance]
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using DraroVia.ELBEVELComponents;
using DraroVia.ELBEVELUtilities;
using Newtonsoft.Json.Linq;

public class CTESGameServer
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _address;
    private readonly string _contentDirectory;
    private readonly bool _isMaintenance;
    private readonly CTESConfigurationComponent _configuration = new CTESConfigurationComponent();

    /// <summary>Every path asked for, in order.</summary>
    public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

    /// <summary>Called with each path before it is answered, e.g. to change the content meanwhile.</summary>
    public Action<string> OnRequest { get; set; }

    public CTESGameServer(int port, string contentDirectory, bool isMaintenance = false)
    {
        _address = $"http://127.0.0.1:{port}/";
        _contentDirectory = Path.GetFullPath(contentDirectory);
        _isMaintenance = isMaintenance;
    }

    public static void Main(string[] args)
    {
        var server = new CTESGameServer(int.Parse(args[0]), args[1], args.Length > 2 && args[2] == "maintenance");
        server.Start();
        Console.WriteLine($"Game server stand-in on {server._address}, content {server._contentDirectory}");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        _listener.Prefixes.Add(_address);
        _listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        _listener.Close();
    }

    private void Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }

            var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            Requests.Enqueue(path);
            Console.WriteLine($"{context.Request.HttpMethod} {path}");
            try
            {
                OnRequest?.Invoke(path);
                Answer(context.Response, path);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                context.Response.Abort();
            }
        }
    }

    private void Answer(HttpListenerResponse response, string path)
    {
        if (path == "/notification")
        {
            var isMaintenance = _isMaintenance || File.Exists(Path.Combine(_contentDirectory, "maintenance"));
            Reply(response, new JObject { ["IsMaintenance"] = isMaintenance }.ToString());
            return;
        }

        if (path == "/router")
        {
            Reply(response, new JObject { ["cdn"] = _address + "cdn/", ["auth"] = _address + "auth/", ["login"] = _address + "login/" }.ToString());
            return;
        }

        var manifestNames = new Dictionary<string, string>
        {
            ["GameClientFiles"] = _configuration.GetGameClientManifestFileName(),
            ["GameLauncherFiles"] = _configuration.GetGameLauncherManifestFileName(),
            ["GameLauncherUpdaterFiles"] = _configuration.GetGameLauncherUpdaterManifestFileName(),
        };
        var parts = path.Split(new[] { '/' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 4 && parts[0] == "cdn" && parts[1] == _configuration.GetGameAppName() && manifestNames.ContainsKey(parts[2]))
        {
            var folder = Path.Combine(_contentDirectory, parts[2]);
            if (parts[3] == manifestNames[parts[2]])
            {
                Reply(response, MakeManifest(folder));
                return;
            }

            var fileName = Path.GetFullPath(Path.Combine(folder, parts[3]));
            if (fileName.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(fileName))
            {
                Reply(response, File.ReadAllBytes(fileName));
                return;
            }
        }

        response.StatusCode = 404;
        response.Close();
    }

    /// <summary>
    /// The manifest that both parsers read: a ManifestDatas root with one child per file.
    /// </summary>
    private static string MakeManifest(string folder)
    {
        var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0];
        var manifest = new XElement("ManifestDatas", files.OrderBy(file => file, StringComparer.Ordinal).Select(file =>
            new XElement("ManifestData",
                new XAttribute("FileName", file.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/')),
                new XAttribute("FileHash", ELBEVELUtilCryptography.ComputeHashSHA256ByFilename(file)),
                new XAttribute("FileBytes", new FileInfo(file).Length))));
        return manifest.ToString();
    }

    private static void Reply(HttpListenerResponse response, string text)
    {
        Reply(response, Encoding.UTF8.GetBytes(text));
    }

    private static void Reply(HttpListenerResponse response, byte[] body)
    {
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
