using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Library.Plugin.Interfaces;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Fixer.Tests
{
    /// <summary>
    /// A stand-in game (stubs/run-game) started on an image, whose memory the test reads back
    /// itself through /proc/PID/mem.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public const int Base = 0x400000;

        private readonly Process process;
        private readonly Process game;

        public StandIn(string name, params string[] image)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, image);
            // The game is started by a shell, not by this process, so that Mono reads its name and
            // modules from /proc as it does for any other process.
            process = Process.Start(new ProcessStartInfo("/bin/sh", $"-c '\"$0\" \"$1\" \"$2\" & wait' \"{Path.Combine(Root, "stubs", "run-game")}\" \"{name}\" \"{file}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string ready = process.StandardOutput.ReadLine();
            if (ready == null || !ready.StartsWith("ready"))
            {
                throw new InvalidOperationException("stand-in game did not start");
            }

            game = Process.GetProcessById(int.Parse(ready.Substring(6)));
        }

        public static string Root => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));

        public int Pid => game.Id;

        public byte[] Read(long address, int size)
        {
            using (FileStream memory = new FileStream($"/proc/{Pid}/mem", FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[size];
                memory.Seek(address, SeekOrigin.Begin);
                memory.Read(bytes, 0, size);
                return bytes;
            }
        }

        /// <summary>
        /// Where the jump or call (E9 or E8 rel32) written at site leads.
        /// </summary>
        public int Cave(int site)
        {
            Xunit.Assert.Contains(Read(site, 1)[0], new byte[] { 0xE9, 0xE8 });
            return site + 5 + Int(site + 1);
        }

        /// <summary>
        /// Checks that the game holds the bytes lines ("+offset bytes ...") of image again.
        /// </summary>
        public void AssertHolds(params string[] image)
        {
            foreach (string[] parts in image.Select(line => line.Split(new[] { ' ' }, 3)).Where(parts => parts[1] == "bytes"))
            {
                Xunit.Assert.Equal(parts[2], Hex(Base + Convert.ToInt32(parts[0].Substring(1), 16), parts[2].Split(' ').Length));
            }
        }

        public void Write(long address, byte[] bytes)
        {
            using (FileStream memory = new FileStream($"/proc/{Pid}/mem", FileMode.Open, FileAccess.Write))
            {
                memory.Seek(address, SeekOrigin.Begin);
                memory.Write(bytes, 0, bytes.Length);
            }
        }

        public float Float(long address) => BitConverter.ToSingle(Read(address, 4), 0);

        public int Int(long address) => BitConverter.ToInt32(Read(address, 4), 0);

        public string Hex(long address, int size) => BitConverter.ToString(Read(address, size)).Replace("-", " ");

        public void Dispose()
        {
            // Ended as run-game's user would, so the game takes back its declaration.
            Process.Start("kill", game.Id.ToString()).WaitForExit();
            process.WaitForExit();
        }

        /// <summary>
        /// Waits up to ten seconds for what a plugin's own threads do.
        /// </summary>
        public static void Eventually(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000)
            {
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The plugin named name, as the main window loads it.
        /// </summary>
        public static IFixer Plugin(string name) => PluginLoader.Load(AppDomain.CurrentDomain.BaseDirectory).Single(plugin => plugin.Name == name);

        /// <summary>
        /// The plugin's saved settings, to set what a user would choose.
        /// </summary>
        public static ApplicationSettingsBase Settings(IFixer plugin)
        {
            Type settings = plugin.GetType().Assembly.GetTypes().Single(type => type.Name == "Settings");
            return (ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null);
        }
    }
}
