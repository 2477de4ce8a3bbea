/*
 * Builds a fixed-layout window by hand, fills its sign-in controls from Program.cSetting, and
 * sends every button through Run, which saves those controls back to the settings before the git
 * call and reports the outcome. Open and Clone each make a new ClassGit and hand it to Open, which
 * swaps it into the git field only when it is a usable repository and disposes whichever instance
 * is dropped. Commit, Pull and Push act on whatever instance git holds at the time of the click.
 * Closing the window saves the sign-in values once more and disposes the current instance.
 */
using System;
using System.Windows.Forms;

namespace IxteVex
{
    /// <summary>
    /// The main window: open or clone a repository, commit what is staged, pull, push, and choose
    /// how to sign in.
    /// </summary>
    public class FormMain : Form
    {
        internal TextBox textFolder = new TextBox(), textUrl = new TextBox(), textMessage = new TextBox();
        internal TextBox textLogin1 = new TextBox(), textPassword1 = new TextBox { UseSystemPasswordChar = true };
        internal TextBox textLogin2 = new TextBox(), textToken2 = new TextBox();
        internal Button buttonOpen = new Button { Text = "Open" }, buttonClone = new Button { Text = "Clone" };
        internal Button buttonCommit = new Button { Text = "Commit" }, buttonPull = new Button { Text = "Pull" }, buttonPush = new Button { Text = "Push" };
        internal RadioButton radioDefault = new RadioButton { Text = "Default credentials" };
        internal RadioButton radioPassword = new RadioButton { Text = "Login and password" };
        internal RadioButton radioToken = new RadioButton { Text = "Login and token" };
        internal Label labelStatus = new Label();
        /// <summary>
        /// Starts as an instance for an empty path, so commit, pull and push have an object to call
        /// before anything is opened; Open replaces it.
        /// </summary>
        internal ClassGit git = new ClassGit("");

        public FormMain()
        {
            Text = "IxteVex";
            ClientSize = new System.Drawing.Size(500, 250);
            Place(new Label { Text = "Folder" }, 10, 10, 80); Place(textFolder, 90, 10, 300); Place(buttonOpen, 400, 8, 90);
            Place(new Label { Text = "URL" }, 10, 40, 80); Place(textUrl, 90, 40, 300); Place(buttonClone, 400, 38, 90);
            Place(new Label { Text = "Message" }, 10, 70, 80); Place(textMessage, 90, 70, 300); Place(buttonCommit, 400, 68, 90);
            Place(buttonPull, 90, 100, 90); Place(buttonPush, 190, 100, 90);
            Place(radioDefault, 10, 135, 160);
            Place(radioPassword, 10, 165, 160); Place(textLogin1, 180, 165, 150); Place(textPassword1, 340, 165, 150);
            Place(radioToken, 10, 195, 160); Place(textLogin2, 180, 195, 150); Place(textToken2, 340, 195, 150);
            Place(labelStatus, 10, 225, 480);

            ClassSetting s = Program.cSetting;
            // Each flag is read on its own, and setting Checked to true on a radio button clears
            // its siblings. If the file marks more than one as true, the last one set wins; with
            // no file, only Default is checked.
            radioDefault.Checked = s.GetBoolean("IsAuthDefault", true);
            radioPassword.Checked = s.GetBoolean("IsAuthLoginPassword", false);
            radioToken.Checked = s.GetBoolean("IsAuthLoginToken", false);
            textLogin1.Text = s.GetString64("Login1");
            textPassword1.Text = s.Decrypt("Password1");
            textLogin2.Text = s.GetString64("Login2");
            textToken2.Text = s.GetString64("Token2");

            buttonOpen.Click += (sender, e) => Run("Opened", () => Open(new ClassGit(textFolder.Text), new Error()));
            // The clone target is textFolder, which is also the folder named in Open's error
            // message.
            buttonClone.Click += (sender, e) => Run("Cloned", () => { ClassGit g = new ClassGit(""); return Open(g, g.CloneRepo(textUrl.Text, textFolder.Text)); });
            buttonCommit.Click += (sender, e) => Run("Committed", () => git.CommitRepo(textMessage.Text));
            buttonPull.Click += (sender, e) => Run("Pulled", () => git.PullRepo());
            buttonPush.Click += (sender, e) => Run("Pushed", () => git.PushRepo());
            // Saving again here keeps edits made after the last button click.
            FormClosed += (sender, e) => { SaveSignIn(); git.Dispose(); };
        }
        private void Place(Control control, int left, int top, int width)
        {
            // Only position and width are set; each control keeps its own default height.
            control.SetBounds(left, top, width, control.Height);
            Controls.Add(control);
        }
        /// <summary>
        /// Writes the chosen sign-in method and its values where ClassGit reads them.
        /// </summary>
        private void SaveSignIn()
        {
            ClassSetting s = Program.cSetting;
            s.SetBoolean("IsAuthDefault", radioDefault.Checked);
            s.SetBoolean("IsAuthLoginPassword", radioPassword.Checked);
            s.SetBoolean("IsAuthLoginToken", radioToken.Checked);
            s.SetString64("Login1", textLogin1.Text);
            s.Crypt("Password1", textPassword1.Text);
            s.SetString64("Login2", textLogin2.Text);
            s.SetString64("Token2", textToken2.Text);
            s.SaveSetting();
        }
        /// <summary>
        /// Saves the sign-in choice, runs one git operation, then shows its error or a status.
        /// </summary>
        private void Run(string status, Func<Error> operation)
        {
            SaveSignIn();
            Error result = operation();
            result.Show();
            // git is read after the operation, so after Open or Clone the status names the newly
            // swapped-in repository.
            if (!result.YesError) labelStatus.Text = status + ": " + git.WorkingDirectory;
        }
        /// <summary>
        /// Makes the opened or cloned repository the current one, or returns why it is not.
        /// </summary>
        private Error Open(ClassGit opened, Error result)
        {
            // An operation that reports no error still fails when the folder is not a repository,
            // for example Open on an empty folder.
            if (!result.YesError && !opened.IsCorrect) result = new Error("Not a git repository: " + textFolder.Text);
            if (result.YesError)
            {
                opened.Dispose();
                return result;
            }
            // The old instance is disposed before the field is replaced, so the form holds one
            // ClassGit at a time.
            git.Dispose();
            git = opened;
            return result;
        }
    }
}
