/*
 * Wraps one LibGit2Sharp repository and runs clone, fetch, pull, commit and push on it, each
 * returning an Error value instead of throwing. The constructor or CloneRepo opens the repository
 * through Initialize. The other operations use Repo directly, so with no open repository they
 * return the exception message. Push and pull run FetchRepo first and stop on its error, and every
 * network call takes its credentials from GetCredentials.
 */
using System;
using System.Linq;
using System.Text;
using LibGit2Sharp;
using System.IO;
using LibGit2Sharp.Handlers;

namespace IxteVex
{
    public class ClassGit : IDisposable
    {
        public string ProjectFile { get; set; } = null;
        private Repository _repo = null;
        public Repository Repo
        {
            get { return _repo; }
        }
        public bool IsCorrect
        {
            get
            {
                // True only while a repository is open; an empty path, a failed open or Dispose
                // leaves it false.
                return (Repo != null);
            }
        }
        public string WorkingDirectory
        {
            get
            {
                try
                {
                    if (!IsCorrect) return "";
                    return Repo.Info.WorkingDirectory;
                }
                catch { return ""; }
            }
        }
        public string FileGitIgnore
        {
            get
            {
                try
                {
                    if (!IsCorrect) return "";
                    return Path.Combine(WorkingDirectory, ".gitignore");
                }
                catch { return ""; }
            }
        }
        /// <summary>
        /// Patterns are written one per line, and only when the working tree has no .gitignore; an
        /// existing file is never changed.
        /// </summary>
        string[] gitignore = new string[] { "_git2*", "*.robot", ".backup\\" };
        public ClassGit(string repoPath)
        {
            Initialize(repoPath);
        }
        private void Initialize(string repoPath)
        {
            try
            {
                if (string.IsNullOrEmpty(repoPath)) return;
                // If anything below throws, even writing the ignore file, the repository is
                // released and IsCorrect turns false.
                _repo = new Repository(repoPath);

                if (!File.Exists(FileGitIgnore))
                {
                    File.WriteAllText(FileGitIgnore, string.Join(Environment.NewLine, gitignore), Encoding.Default);
                }
            }
            catch { Dispose(); }
        }
        /// <summary>
        /// Repository.Clone returns the path of the new repository, which Initialize then opens on
        /// this object. Unlike the other operations, a failure here returns the full exception text
        /// rather than only its message.
        /// </summary>
        internal Error CloneRepo(string url, string folder)
        {
            try
            {
                var creds = GetCredentials();
                // The handler ignores the url and the requested credential types and always
                // answers with the same object, which is null when every auth flag is off.
                var credentialsProvider = new CredentialsHandler((_url, _user, _cred) => creds);
                var cloneOptions = new CloneOptions { IsBare = false };
                cloneOptions.FetchOptions.CredentialsProvider = credentialsProvider;
                // Accepts a certificate exactly when LibGit2Sharp's own validation passed.
                cloneOptions.FetchOptions.CertificateCheck = (certificate, valid, host) => valid;
                var result = Repository.Clone(url, folder, cloneOptions);
                Initialize(result);

                return new Error();
            }
            catch (Exception ex) { return new Error(ex); }
        }
        /// <summary>
        /// The flags are checked in order, and a later true flag overwrites an earlier choice, so
        /// with all three on the token pair wins. A missing IsAuthDefault is written into the
        /// settings as true, and the other two as false. With every flag false the result is null.
        /// </summary>
        Credentials GetCredentials()
        {
            Credentials creds = null;
            if(Program.cSetting.GetBoolean("IsAuthDefault", true))
            {
                creds = new DefaultCredentials();
            }
            if (Program.cSetting.GetBoolean("IsAuthLoginPassword", false))
            {
                creds = new UsernamePasswordCredentials()
                {
                    Username = Program.cSetting.GetString64("Login1"),
                    Password = Program.cSetting.Decrypt("Password1"),
                };                
            }
            if (Program.cSetting.GetBoolean("IsAuthLoginToken", false))
            {
                creds = new UsernamePasswordCredentials()
                {
                    Username = Program.cSetting.GetString64("Login2"),
                    Password = Program.cSetting.GetString64("Token2"),
                };
            } 
              
            return creds;
        }
        internal Error PushRepo()
        {
            try
            {
                // The fetch runs first, so a fetch or credential error is returned before any push
                // is attempted.
                Error res = FetchRepo();
                if (res.YesError) return res;
                var creds = GetCredentials();
                var credentialsProvider = new CredentialsHandler((_url, _user, _cred) => creds);
                var options = new PushOptions
                {
                    CredentialsProvider = credentialsProvider
                };
                options.CertificateCheck = (certificate, valid, host) => valid;

                var branch = Repo.Head;
                // Looks the head branch up again by its friendly name; Push then sends it to the
                // branch it tracks on its remote.
                var remote = Repo.Branches[branch.FriendlyName];
                Repo.Network.Push(remote, options);

                return new Error();
            }
            catch (Exception ex) { return new Error(ex.Message); }
        }
        internal Error CommitRepo(string message)
        {
            try
            {
                var cfg = Repo.Config;
                Signature signature = cfg.BuildSignature(DateTimeOffset.Now);
                // BuildSignature returns null when the config lacks a user name and email, and a
                // fixed signature is used instead; the same signature serves as author and
                // committer.
                if (signature == null) signature = new Signature("Repo Assistant", "assistant@mail.example", DateTimeOffset.Now);
                // Commits only what is already staged. With nothing staged, LibGit2Sharp refuses
                // the commit and the error is returned. Reading the status first reloads the index,
                // which is staged outside this program while the repository stays open.
                Repo.RetrieveStatus();
                Repo.Commit(message, signature, signature);

                return new Error();
            }
            catch (Exception ex) { return new Error(ex.Message); }
        }
        internal Error PullRepo()
        {
            try
            {
                // Commands.Pull fetches again on its own; this earlier fetch returns its error
                // before any merge is attempted.
                Error res = FetchRepo();
                if (res.YesError) return res;

                var creds = GetCredentials();
                var credentialsProvider = new CredentialsHandler((_url, _user, _cred) => creds);
                var pullOptions = new PullOptions()
                {
                    FetchOptions = new FetchOptions { CredentialsProvider = credentialsProvider },
                    MergeOptions = new MergeOptions()
                };
                pullOptions.FetchOptions.CertificateCheck = (certificate, valid, host) => valid;

                var cfg = Repo.Config;
                Signature signature = cfg.BuildSignature(DateTimeOffset.Now);
                if (signature == null) signature = new Signature("Repo Assistant", "assistant@mail.example", DateTimeOffset.Now);
                // Fetches and merges the tracked branch into the current head with default merge
                // options; the signature is used if a merge commit is made.
                Commands.Pull(Repo, signature, pullOptions);

                return new Error();
            }
            catch (Exception ex) { return new Error(ex.Message); }
        }
        private Error FetchRepo()
        {
            try
            {
                var creds = GetCredentials();
                var credentialsProvider = new CredentialsHandler((_url, _user, _cred) => creds);
                var options = new FetchOptions { CredentialsProvider = credentialsProvider };
                options.CertificateCheck = (certificate, valid, host) => valid;

                // Fetches from the remote that the head branch tracks, using that remote's
                // configured fetch refspecs. If the head tracks no remote, a call here throws and
                // its message is returned.
                var branch = Repo.Head;
                var remote = Repo.Network.Remotes[branch.RemoteName];
                var refSpec = remote.FetchRefSpecs.Select(rs => rs.Specification);
                LibGit2Sharp.Commands.Fetch(Repo, branch.RemoteName, refSpec, options, null);

                return new Error();
            }
            catch (Exception ex) { return new Error(ex.Message); }
        }
        public void Dispose()
        {
            try
            {
                if (_repo != null)
                {
                    _repo.Dispose();
                    // Clearing the field makes IsCorrect false and makes any later Dispose call do
                    // nothing.
                    _repo = null;
                }
            }
            catch { }
        }
    }
}
