/*
 * Serves the remote's parent folder over HTTP behind basic authentication and sets
 * Program.cSetting to login and password. A clone with the wrong stored password fails and leaves
 * the instance unusable. After the right one is stored, a clone to a new folder succeeds, showing
 * ClassGit reads the stored password at clone time.
 */
using System.IO;
using Xunit;

namespace IxteVex.Tests
{
    public class SignInTests
    {
        [Fact]
        public void CloneOverHttpSignsInWithStoredPassword()
        {
            TestFolder.UseNewSettings();
            string remote = TestFolder.MakeRemote();
            using (var server = new GitHttpServer(Path.GetDirectoryName(remote), "user", "secret"))
            {
                // The repository path under the server is the remote folder's name.
                string url = server.Url + Path.GetFileName(remote);
                ClassSetting setting = Program.cSetting;
                setting.SetBoolean("IsAuthDefault", false);
                setting.SetBoolean("IsAuthLoginPassword", true);
                setting.SetString64("Login1", "user");

                setting.Crypt("Password1", "wrong");
                using (var git = new ClassGit(""))
                {
                    Assert.True(git.CloneRepo(url, TestFolder.Make()).YesError);
                    Assert.False(git.IsCorrect);
                }

                setting.Crypt("Password1", "secret");
                string folder = TestFolder.Make();
                using (var git = new ClassGit(""))
                {
                    Error result = git.CloneRepo(url, folder);
                    Assert.False(result.YesError, result.Value);
                    Assert.True(git.IsCorrect);
                }
                Assert.True(File.Exists(Path.Combine(folder, "first.txt")));
            }
        }
    }
}
