/*
 * xUnit tests for the update client. They cover PackDeployer extracting a zip pack into an install
 * folder on a worker, stopping it on cancel and refusing entry paths that leave the folder. They
 * also run updateclient.exe under mono and exercise ProxyVerifier's fallback between proxy and
 * direct connection. Each test instance gets its own temporary root with an inst folder, and
 * Dispose deletes it. The proxy tests write to the shared Settings.Default and answer the
 * verifier's events without any user.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using UpdateClient;
using UpdateClient.Properties;
using Xunit;

namespace Tests.Part002
{
    public class UpdateClientTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so the GUID gives each test a fresh folder
        /// that cannot collide with another run.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "p002-" + Guid.NewGuid().ToString("N"));
        private readonly string inst;

        public UpdateClientTests()
        {
            inst = Path.Combine(root, "inst");
            Directory.CreateDirectory(inst);
        }

        public void Dispose()
        {
            // The recursive delete removes pack.zip together with everything deployed into inst.
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Takes alternating name and content pairs, e.g. ("a.txt", "A", "b.txt", "B") makes two
        /// entries, and always writes root/pack.zip, so one pack per test. A name with "/" becomes
        /// a nested path.
        /// </summary>
        private string MakeZip(params string[] namesAndTexts)
        {
            string zip = Path.Combine(root, "pack.zip");
            using (ZipOutputStream zs = new ZipOutputStream(File.Create(zip)))
            {
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                {
                    zs.PutNextEntry(new ZipEntry(namesAndTexts[i]));
                    byte[] data = Encoding.UTF8.GetBytes(namesAndTexts[i + 1]);
                    zs.Write(data, 0, data.Length);
                }
            }
            return zip;
        }

        private string Read(string relative)
        {
            return File.ReadAllText(Path.Combine(inst, relative));
        }

        [Fact]
        public void DeployInstallsFilesAndFoldersKeepingTheIgnoreList()
        {
            // updateclient.exe is not in the ignore list passed below, yet the test expects its
            // old content to survive, so the deployer keeps that file on its own; local.ini
            // survives through the ignore list.
            File.WriteAllText(Path.Combine(inst, "updateclient.exe"), "old exe");
            File.WriteAllText(Path.Combine(inst, "local.ini"), "old ini");
            // The nested entry checks that several folder levels are created, and its 5000
            // characters that a longer body arrives whole.
            string zip = MakeZip("a.txt", "A", "sub/deep/b.txt", new string('b', 5000),
                "updateclient.exe", "new exe", "local.ini", "new ini");
            PackDeployer deployer = new PackDeployer(new SoftwarePack(zip), inst, new[] { "local.ini" });
            List<string> trace = new List<string>();
            bool finished = false;
            deployer.OnTrace += line => trace.Add(line);
            deployer.DeployFinished += (s, e) => finished = true;

            deployer.StartDeploy();
            // WaitOne returns true only if the worker finished within 30 seconds.
            Assert.True(deployer.WaitOne(30000));

            Assert.Null(deployer.InnerException);
            Assert.True(finished);
            Assert.Equal("A", Read("a.txt"));
            Assert.Equal(new string('b', 5000), Read(Path.Combine("sub", Path.Combine("deep", "b.txt"))));
            Assert.Equal("old exe", Read("updateclient.exe"));
            Assert.Equal("old ini", Read("local.ini"));
            Assert.Contains("Extraindo arquivo sub/deep/b.txt...", trace);
            Assert.Equal("Finalizando atualização...", trace[trace.Count - 1]);
            // Names lists only the top level, so "sub" stands for the whole nested tree and the
            // list proves no extra entries are left in inst.
            Assert.Equal(new[] { "a.txt", "local.ini", "sub", "updateclient.exe" }, Names(inst));
        }

        /// <summary>
        /// Ordinal sorting makes the comparison independent of the file system's order and of
        /// culture.
        /// </summary>
        private static string[] Names(string dir)
        {
            List<string> names = new List<string>();
            foreach (string entry in Directory.GetFileSystemEntries(dir))
                names.Add(Path.GetFileName(entry));
            names.Sort(StringComparer.Ordinal);
            return names.ToArray();
        }

        [Fact]
        public void CancelStopsTheDeployBeforeTheInstallFolderIsTouched()
        {
            string zip = MakeZip("a.txt", "A", "b.txt", "B", "c.txt", "C");
            PackDeployer deployer = new PackDeployer(new SoftwarePack(zip), inst, new string[0]);
            // extracting tells the test the worker has reached its first trace; release holds the
            // worker inside that trace handler so Cancel is called while it is blocked.
            ManualResetEvent extracting = new ManualResetEvent(false);
            ManualResetEvent release = new ManualResetEvent(false);
            List<string> trace = new List<string>();
            deployer.OnTrace += line =>
            {
                trace.Add(line);
                extracting.Set();
                // Once release is set it stays set, so later trace calls pass straight through.
                release.WaitOne(10000);
            };

            deployer.StartDeploy();
            Assert.True(extracting.WaitOne(10000));
            // The worker stays in its first trace until Cancel has raised the flag.
            using (new Timer(_ => release.Set(), null, 500, Timeout.Infinite))
                deployer.Cancel();

            // The test expects exactly the first extraction line and the cancel line, no exception
            // and an empty inst, even though extracting a.txt had begun.
            Assert.True(deployer.WaitOne(10000));
            Assert.Null(deployer.InnerException);
            Assert.Equal(new[] { "Extraindo arquivo a.txt...", "Atualização cancelada pelo usuário" }, trace.ToArray());
            Assert.Empty(Names(inst));
        }

        [Fact]
        public void APackagePathLeavingTheFolderFailsWithoutWriting()
        {
            // "../evil.txt" resolves to the root folder beside inst, which is the file checked
            // afterwards.
            string zip = MakeZip("../evil.txt", "X");
            PackDeployer deployer = new PackDeployer(new SoftwarePack(zip), inst, new string[0]);
            bool failed = false;
            deployer.ExceptionHappened += (s, e) => failed = true;

            deployer.StartDeploy();
            Assert.True(deployer.WaitOne(30000));

            Assert.True(failed);
            // The refusal arrives as an InvalidOperationException through ExceptionHappened and
            // InnerException, with nothing written either inside or outside inst.
            Assert.IsType<InvalidOperationException>(deployer.InnerException);
            Assert.False(File.Exists(Path.Combine(root, "evil.txt")));
            Assert.Empty(Names(inst));
        }

        [Fact]
        public void TheStartInstallsAPackageIntoAFolder()
        {
            string zip = MakeZip("a.txt", "A", "sub/b.txt", "B");
            // Runs the built updateclient.exe under mono with the pack path and the install folder
            // as arguments, each quoted in case a path has spaces.
            ProcessStartInfo info = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updateclient.exe") + "\" \"" + zip + "\" \"" + inst + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process p = Process.Start(info))
            {
                // Standard output is read to the end before waiting, so the child cannot stall on
                // a full output pipe.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                Assert.Equal(0, p.ExitCode);
                Assert.Contains("Atualização concluída.", output);
            }
            Assert.Equal("A", Read("a.txt"));
            Assert.Equal("B", Read(Path.Combine("sub", "b.txt")));
        }

        // The server is reached by this machine's name: .NET never sends a loopback address
        // such as localhost through a proxy.
        private static HttpListener StartServer(out string url)
        {
            // Binding port 0 lets the system choose a free port, which is read back and released
            // for the HTTP listener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = new HttpListener();
            // The "+" host matches any host name, so requests addressed by the machine's name
            // reach this listener.
            server.Prefixes.Add("http://+:" + port + "/");
            server.Start();
            // The background thread answers every request with an empty response; closing the
            // listener makes GetContext throw, which ends the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                        server.GetContext().Response.Close();
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            url = "http://" + Dns.GetHostName() + ":" + port + "/";
            return server;
        }

        /// <summary>
        /// Returns the address of a port that was just free and is left closed, so connections
        /// there are refused; it serves as both an unreachable proxy and an unreachable check
        /// address.
        /// </summary>
        private static string ClosedPortUrl()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        [Fact]
        public void AnUnreachableProxyFallsBackToADirectConnection()
        {
            string url;
            using (StartServer(out url))
            {
                Settings.Default.VerifyConnectionUrl = url;
                Settings.Default.ProxyAddress = ClosedPortUrl();
                Settings.Default.UsingProxy = true;
                ProxyVerifier verifier = new ProxyVerifier();
                bool success = false;
                verifier.VerificationSuccess += (s, e) => success = true;
                // Cancelling any request for proxy settings keeps the verifier from waiting for a
                // user.
                verifier.ProxyConfigNeeded += (s, e) => e.Cancelled = true;

                verifier.Start();
                verifier.WaitOne(60000);

                Assert.True(success);
                // After falling back, the proxy setting is switched off and the default web proxy
                // is cleared.
                Assert.False(Settings.Default.UsingProxy);
                Assert.Null(WebRequest.DefaultWebProxy);
            }
        }

        [Fact]
        public void WhenNeitherWayConnectsTheUserIsAskedWithTheSettingRestored()
        {
            // With no proxy configured and the check address refused, neither the direct nor any
            // proxied attempt can succeed.
            Settings.Default.VerifyConnectionUrl = ClosedPortUrl();
            Settings.Default.UsingProxy = false;
            ProxyVerifier verifier = new ProxyVerifier();
            string error = null;
            bool cancelled = false, success = false;
            verifier.ProxyErrorMessage += (s, e) => error = e.ErrorMessage;
            verifier.ProxyConfigNeeded += (s, e) => e.Cancelled = true;
            verifier.ProxyConfigCancelled += (s, e) => cancelled = true;
            verifier.VerificationSuccess += (s, e) => success = true;

            verifier.Start();
            verifier.WaitOne(60000);

            // The user is shown an error, the configuration request is cancelled, success is never
            // raised and the proxy setting stays off.
            Assert.False(string.IsNullOrEmpty(error));
            Assert.True(cancelled);
            Assert.False(success);
            Assert.False(Settings.Default.UsingProxy);
        }
    }
}
