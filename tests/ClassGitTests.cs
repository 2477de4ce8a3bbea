/*
 * Exercises ClassGit against real repositories in temp folders. TestFolder builds bare remotes
 * with one commit, and the git command line makes other clones and reads results back. The Clone
 * helper fails the test with ClassGit's error text when cloning does not succeed.
 */
using System.IO;
using Xunit;

namespace IxteVex.Tests
{
    public class ClassGitTests
    {
        public ClassGitTests()
        {
            // xUnit builds a new instance per test, so every test starts with its own empty
            // settings file.
            TestFolder.UseNewSettings();
        }

        private static ClassGit Clone(string remote, out string folder)
        {
            folder = TestFolder.Make();
            var git = new ClassGit("");
            Error result = git.CloneRepo(remote, folder);
            Assert.False(result.YesError, result.Value);
            return git;
        }

        [Fact]
        public void OpenWritesGitIgnoreOnce()
        {
            string folder = TestFolder.Make();
            TestFolder.Git(folder, "init");
            using (var git = new ClassGit(folder))
            {
                Assert.True(git.IsCorrect);
                // Opening a repository with no .gitignore writes these three lines; the second
                // open shows that an existing file is left as it is.
                Assert.Equal(new[] { "_git2*", "*.robot", ".backup\\" }, File.ReadAllLines(git.FileGitIgnore));
            }
            File.WriteAllText(Path.Combine(folder, ".gitignore"), "mine");
            using (var git = new ClassGit(folder))
                Assert.Equal("mine", File.ReadAllText(git.FileGitIgnore));

            // A new temp folder without init is not a repository.
            using (var git = new ClassGit(TestFolder.Make()))
                Assert.False(git.IsCorrect);
        }

        [Fact]
        public void CloneOpensTheCopy()
        {
            string folder;
            using (ClassGit git = Clone(TestFolder.MakeRemote(), out folder))
            {
                Assert.True(git.IsCorrect);
                Assert.True(File.Exists(Path.Combine(folder, "first.txt")));
            }
        }

        [Fact]
        public void CommitOfStagedChangeIsPushed()
        {
            string remote = TestFolder.MakeRemote(), folder;
            using (ClassGit git = Clone(remote, out folder))
            {
                // The failed commit has read the index, so staging below happens after it.
                Assert.True(git.CommitRepo("nothing").YesError);
                TestFolder.AddFile(folder, "second.txt");
                Error result = git.CommitRepo("second");
                Assert.False(result.YesError, result.Value);
                result = git.PushRepo();
                Assert.False(result.YesError, result.Value);
            }
            // The subject of the remote's latest commit shows the push reached the bare
            // repository.
            Assert.Equal("second", TestFolder.Git(remote, "log -1 --format=%s"));
        }

        [Fact]
        public void PullBringsCommitFromAnotherClone()
        {
            string remote = TestFolder.MakeRemote(), folder;
            using (ClassGit git = Clone(remote, out folder))
            {
                string other = TestFolder.Make();
                // A second, independent clone pushes a commit that the clone under test has not
                // seen, so the pull has something to bring.
                TestFolder.Git(other, "clone \"" + remote + "\" .");
                TestFolder.AddFile(other, "other.txt");
                TestFolder.Git(other, "commit -m other");
                TestFolder.Git(other, "push origin HEAD");

                Error result = git.PullRepo();
                Assert.False(result.YesError, result.Value);
                Assert.True(File.Exists(Path.Combine(folder, "other.txt")));
            }
        }
    }
}
