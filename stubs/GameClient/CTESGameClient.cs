/*
 * Stand-in for the game client, which is outside this project. The launcher starts it as
 * ELBEVEL.exe; it writes its command line to ELBEVEL.args beside itself and keeps running until
 * it is closed, so the launcher's "game already running" path can be tried.
 */
using System;
using System.IO;
using System.Threading;

static class CTESGameClient
{
    static void Main(string[] args)
    {
        var exePath = typeof(CTESGameClient).Assembly.Location;
        File.WriteAllText(Path.ChangeExtension(exePath, ".args"), string.Join(" ", args));
        Thread.Sleep(Timeout.Infinite);
    }
}
