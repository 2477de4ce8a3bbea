/*
 * Each request is checked against one precomputed Authorization value and, if it matches, handed
 * to git http-backend as a CGI call. Request fields go in as environment variables, the body is
 * piped to standard input, and the output is split into status, content type and body. Serving
 * runs on a background task started by the constructor and stops when Dispose closes the listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace IxteVex.Tests
{
    /// <summary>
    /// Serves the repositories of one folder over HTTP on 127.0.0.1, behind basic authentication,
    /// through git http-backend.
    /// </summary>
    sealed class GitHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root, authorization;
        public readonly string Url;

        public GitHttpServer(string root, string login, string password)
        {
            this.root = root;
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password));
            // Port 0 lets the system pick a free port; it is released at once so HttpListener can
            // bind it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener this throws, which ends the loop.
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                using (HttpListenerResponse response = context.Response)
                {
                    // Mono's listener drops the connection after each response, so the client is
                    // told not to reuse it.
                    response.KeepAlive = false;
                    if (context.Request.Headers["Authorization"] != authorization)
                    {
                        response.StatusCode = 401;
                        response.AddHeader("WWW-Authenticate", "Basic realm=\"git\"");
                        // continue still leaves the using block, so the 401 with its challenge is
                        // sent and git retries with credentials.
                        continue;
                    }
                    RunBackend(context.Request, response);
                }
            }
        }

        private void RunBackend(HttpListenerRequest request, HttpListenerResponse response)
        {
            var info = new ProcessStartInfo("git", "http-backend")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["GIT_PROJECT_ROOT"] = root;
            // Lets the backend serve repositories that lack the git-daemon-export-ok marker file.
            info.EnvironmentVariables["GIT_HTTP_EXPORT_ALL"] = "1";
            info.EnvironmentVariables["REQUEST_METHOD"] = request.HttpMethod;
            info.EnvironmentVariables["PATH_INFO"] = request.Url.AbsolutePath;
            info.EnvironmentVariables["QUERY_STRING"] = request.Url.Query.TrimStart('?');
            info.EnvironmentVariables["CONTENT_TYPE"] = request.ContentType ?? "";
            using (Process backend = Process.Start(info))
            {
                // Standard input is closed so the backend sees the end of the body. Its output is
                // read in full before waiting, so a full pipe cannot stall it.
                request.InputStream.CopyTo(backend.StandardInput.BaseStream);
                backend.StandardInput.Close();
                var output = new MemoryStream();
                backend.StandardOutput.BaseStream.CopyTo(output);
                backend.WaitForExit();

                // The CGI headers end at the first blank line; the rest is the body.
                byte[] bytes = output.ToArray();
                // ASCII decoding maps each byte to one character, so this index is also the byte
                // offset.
                int end = Encoding.ASCII.GetString(bytes).IndexOf("\r\n\r\n");
                foreach (string header in Encoding.ASCII.GetString(bytes, 0, end).Split(new[] { "\r\n" }, StringSplitOptions.None))
                {
                    string[] pair = header.Split(new[] { ": " }, 2, StringSplitOptions.None);
                    // A header such as Status: 404 Not Found gives 404; without one the status
                    // stays 200.
                    if (pair[0] == "Status") response.StatusCode = int.Parse(pair[1].Substring(0, 3));
                    else if (pair[0] == "Content-Type") response.ContentType = pair[1];
                }
                // The body starts after the four bytes of the blank-line separator.
                response.OutputStream.Write(bytes, end + 4, bytes.Length - end - 4);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
