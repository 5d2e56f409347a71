using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Portal.Tests
{
    /// <summary>
    /// A program run as a person runs it: lines typed in, the screen read back.
    /// </summary>
    sealed class Run : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        int read;

        public Run(IDictionary<string, string> environment, params string[] command)
        {
            var start = new ProcessStartInfo(command[0])
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            foreach (var word in command.Skip(1))
                start.ArgumentList.Add(word);
            foreach (var setting in environment)
                start.Environment[setting.Key] = setting.Value;
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => { lock (output) output.Append(e.Data + "\n"); };
            process.BeginOutputReadLine();
        }

        public int Id
        {
            get { return process.Id; }
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public void Type(string line)
        {
            process.StandardInput.WriteLine(line);
        }

        /// <summary>
        /// Waits for text in what came out since the last wait; returns the screen it shows on,
        /// up to the text.
        /// </summary>
        public string WaitFor(string text)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < deadline)
            {
                var all = Output;
                var at = all.IndexOf(text, read, StringComparison.Ordinal);
                if (at >= 0)
                {
                    var screen = Math.Max(0, all.LastIndexOf("----", at, StringComparison.Ordinal));
                    read = at + text.Length;
                    return all.Substring(screen, read - screen);
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("\"" + text + "\" did not show in:\n" + Output);
        }

        public void Dispose()
        {
            process.Kill(true);
            process.WaitForExit();
            process.Dispose();
        }
    }

    /// <summary>
    /// The rss2json stand-in on a free loopback port, over a copy of its sample feeds, and the
    /// app's start pointed at it with a data folder of its own.
    /// </summary>
    sealed class Feeds : IDisposable
    {
        public static readonly string[] Online = new string[0];
        public static readonly string[] Offline = { "unshare", "-n" };
        public readonly string Folder = Directory.CreateTempSubdirectory().FullName;
        public readonly string Data = Directory.CreateTempSubdirectory().FullName;
        public readonly Run Server;
        readonly string url;

        public Feeds()
        {
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "sample")))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
            free.Stop();
            Server = new Run(new Dictionary<string, string>(), "dotnet", Path.Combine(AppContext.BaseDirectory, "Rss2Json.dll"), port, Folder);
            Server.WaitFor("rss2json stand-in on");
            url = "http://127.0.0.1:" + port + "/v1/api.json";
        }

        /// <summary>
        /// Starts Portal.Linux behind the words of wrapper (such as unshare's), with arguments.
        /// </summary>
        public Run App(string[] wrapper, params string[] arguments)
        {
            var environment = new Dictionary<string, string> { ["XDG_DATA_HOME"] = Data, ["RSS2JSON_URL"] = url };
            var program = new[] { "dotnet", Path.Combine(AppContext.BaseDirectory, "Portal.Linux.dll") };
            return new Run(environment, wrapper.Concat(program).Concat(arguments).ToArray());
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
