/*
 * Drives FormMain through its internal controls and PerformClick. One test opens a clone, commits
 * a staged file and pushes it; the other checks that sign-in choices are saved by a click and
 * loaded into a new window.
 */
using System.IO;
using Xunit;

namespace IxteVex.Tests
{
    public class FormMainTests
    {
        [Fact]
        public void ButtonsOpenCommitAndPush()
        {
            TestFolder.UseNewSettings();
            string remote = TestFolder.MakeRemote(), folder = TestFolder.Make();
            TestFolder.Git(folder, "clone \"" + remote + "\" .");
            using (var form = new FormMain())
            {
                // The form is shown so that PerformClick on its buttons raises Click.
                form.Show();
                form.textFolder.Text = folder;
                form.buttonOpen.PerformClick();
                Assert.True(form.git.IsCorrect);

                TestFolder.AddFile(folder, "window.txt");
                form.textMessage.Text = "from the window";
                form.buttonCommit.PerformClick();
                // Run writes the status only when the operation reports no error, so this also
                // checks that the commit succeeded.
                Assert.StartsWith("Committed", form.labelStatus.Text);
                form.buttonPush.PerformClick();
                Assert.StartsWith("Pushed", form.labelStatus.Text);
            }
            Assert.Equal("from the window", TestFolder.Git(remote, "log -1 --format=%s"));
        }

        [Fact]
        public void SignInChoiceIsSavedAndShownAgain()
        {
            TestFolder.UseNewSettings();
            string folder = TestFolder.Make();
            TestFolder.Git(folder, "init");
            using (var form = new FormMain())
            {
                form.Show();
                Assert.True(form.radioDefault.Checked);
                form.radioPassword.Checked = true;
                form.textLogin1.Text = "user";
                form.textPassword1.Text = "secret";
                form.textToken2.Text = "token";
                form.textFolder.Text = folder;
                // The click saves the sign-in controls through Run before opening.
                form.buttonOpen.PerformClick();
            }

            var read = new ClassSetting();
            read.LoadSetting();
            // Checking Password cleared Default, so only one saved flag is true.
            Assert.False(read.GetBoolean("IsAuthDefault"));
            Assert.True(read.GetBoolean("IsAuthLoginPassword"));
            Assert.False(read.GetBoolean("IsAuthLoginToken"));
            Assert.Equal("user", read.GetString64("Login1"));
            Assert.Equal("secret", read.Decrypt("Password1"));
            Assert.Equal("token", read.GetString64("Token2"));

            // FormMain reads Program.cSetting, so the new window loads the values just read back.
            Program.cSetting = read;
            using (var form = new FormMain())
            {
                Assert.True(form.radioPassword.Checked);
                Assert.Equal("secret", form.textPassword1.Text);
            }
        }
    }
}
