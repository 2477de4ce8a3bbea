using System.Diagnostics;
using System.IO;
using Xunit;

// Tests share Program's one settings object, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxteVex.Tests
{
    static class TestFolder
    {
        public static string Make()
        {
            string path = Path.Combine(Path.GetTempPath(), "ixtevex-" + Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }
        /// <summary>
        /// Points the program's settings at a new file in a temp folder and loads it.
        /// </summary>
        public static void UseNewSettings()
        {
            Program.FileSetting = Path.Combine(Make(), "IxteVex.ini");
            Program.cSetting.LoadSetting();
        }
        /// <summary>
        /// Runs the git command line in a folder and returns what it printed.
        /// </summary>
        public static string Git(string folder, string args)
        {
            var info = new ProcessStartInfo("git", "-c user.name=Test -c user.email=test@example.com " + args)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process git = Process.Start(info))
            {
                string output = git.StandardOutput.ReadToEnd();
                git.WaitForExit();
                Assert.Equal(0, git.ExitCode);
                return output.Trim();
            }
        }
        /// <summary>
        /// A bare repository with one commit on its default branch.
        /// </summary>
        public static string MakeRemote()
        {
            string remote = Make();
            Git(remote, "init --bare");
            string seed = Make();
            Git(seed, "clone \"" + remote + "\" .");
            AddFile(seed, "first.txt");
            Git(seed, "commit -m first");
            Git(seed, "push origin HEAD");
            return remote;
        }
        /// <summary>
        /// Writes a file in a working folder and stages it.
        /// </summary>
        public static void AddFile(string folder, string name)
        {
            File.WriteAllText(Path.Combine(folder, name), name);
            Git(folder, "add " + name);
        }
    }
}
