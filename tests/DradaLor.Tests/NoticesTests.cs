/*
 * Tests expiry notices, the ignore list, and the update path from the manifest check to running
 * the unpacked setup. The expiry checks put three certificates on a fresh fixture token and call
 * MainForm.FindExpiringCertificates with an ExpirationManager and a set of certificates already
 * shown. The update checks run Updater against a local HttpListener, which Serve answers from a
 * stubs folder. The install check drives a real MainForm: a WinForms timer finds the notice window
 * and clicks its install button while the download handler runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using DradaLor.CertificateExpiration;
using DradaLor.Properties;
using DradaLor.Updating;
using Net.Sf.Pkcs11.Objects;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace DradaLor.Tests
{
    /// <summary>
    /// Joining the "SoftHSM" collection gives this class the one shared SoftHsmFixture, so every
    /// test here works on tokens of the same SoftHSM library and token folder.
    /// </summary>
    [Collection("SoftHSM")]
    public class NoticesTests
    {
        private readonly SoftHsmFixture fixture;

        public NoticesTests(SoftHsmFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void CertificateEndingTomorrowRaisesNoticeOnceAndNotAfterDontRemind()
        {
            var token = fixture.NewToken("notices");
            token.Login(SoftHsmFixture.Secure(SoftHsmFixture.UserPin));
            // The certificates end tomorrow, sixty days ahead and two days ago. The test expects
            // only the one-day certificate to be reported, so neither the distant one nor the
            // expired one raises a notice.
            foreach (var days in new[] { 1, 60, -2 })
            {
                var certificate = new X509PublicKeyCertificate();
                // The end is set to noon of the target day, and MakeCertificate converts it to
                // UTC. The common name "Expires 1" is what the search reports back as Name.
                var value = MakeCertificate("Expires " + days, DateTime.Today.AddDays(days).AddHours(12));
                // A token object outlives the session, so the certificates are still there after
                // the logout below.
                certificate.Token.Value = true;
                certificate.Label.StringValue = "expires " + days;
                // The Subject attribute is taken from the certificate's own DER, so it matches the
                // stored value.
                certificate.Subject.Value = new X509CertificateParser().ReadCertificate(value).SubjectDN.GetDerEncoded();
                certificate.Value.Value = value;
                token.CreateObject(certificate);
            }
            // The search below runs on a token that is no longer logged in.
            token.Logout();

            var manager = new ExpirationManager();
            var shown = new HashSet<string>();
            // The set records what has been reported. Passing the same set again must return
            // nothing, so each certificate raises its notice once per set.
            var found = MainForm.FindExpiringCertificates(token, manager, shown);
            Assert.Equal("Expires 1", found.Single().Name);
            Assert.Equal(1, found[0].RemainingDays);
            // Issuer is expected as the common name alone, without the "CN=" prefix.
            Assert.Equal("Test CA", found[0].Issuer);
            Assert.Empty(MainForm.FindExpiringCertificates(token, manager, shown));

            // Ignoring by thumbprint suppresses the certificate even with a fresh, empty set,
            // which the shown set alone would not do.
            manager.Add(new IgnoredCert(found[0].Thumbprint, DateTime.Now));
            Assert.Empty(MainForm.FindExpiringCertificates(token, manager, new HashSet<string>()));
        }

        [Fact]
        public void IgnoredCertificatesSurviveExportAndImportUntilAMonthHasPassed()
        {
            var manager = new ExpirationManager();
            // One entry was ignored a day ago and one two months ago. Only the first should
            // survive the round trip, because entries older than a month are dropped.
            manager.Add(new IgnoredCert(new byte[] { 1, 2 }, DateTime.Now.AddDays(-1)));
            manager.Add(new IgnoredCert(new byte[] { 3, 4 }, DateTime.Now.AddMonths(-2)));
            var exported = manager.ExportIgnoredCerts();
            // An unparsable entry is expected to be skipped on import without an exception.
            exported.Add("garbage");

            var imported = new ExpirationManager();
            imported.ImportIgnoredCerts(exported);
            Assert.True(imported.IsIgnoredCert(new byte[] { 1, 2 }));
            // The hex string "0102" names the same thumbprint as the bytes 1, 2.
            Assert.True(imported.IsIgnoredCert("0102"));
            Assert.False(imported.IsIgnoredCert(new byte[] { 3, 4 }));
            Assert.False(imported.IsIgnoredCert(new byte[] { 5, 6 }));
            // Only the recent entry is exported again; the old entry and the garbage line are
            // gone.
            Assert.Single(imported.ExportIgnoredCerts());
        }

        [Fact]
        public async Task NewerVersionFromUpdateServerIsOfferedAndUnpacked()
        {
            using (var server = new HttpListener())
            {
                int port = FreePort();
                server.Prefixes.Add($"http://127.0.0.1:{port}/");
                server.Start();
                // GetContext blocks, so the stub server runs on a pool thread while the test
                // awaits the updater.
                var serving = Task.Run(() => Serve(server));
                var updater = new Updater($"http://127.0.0.1:{port}/manifest.xml");
                UpdateDownloadedEventArgs downloaded = null;
                updater.Downloaded += (sender, e) => downloaded = e;

                var offered = await updater.CheckAsync(new Version(2, 4, 0, 0), "0");
                Assert.Equal(new Version(2, 5, 0, 0), offered.Version);
                Assert.Null(await updater.CheckAsync(new Version(2, 4, 0, 0), "2.5.0.0"));
                Assert.Null(await updater.CheckAsync(new Version(2, 5, 0, 0), "0"));

                // DownloadAsync returns the unpacked directory and raises Downloaded with the same
                // path. The stub package contains setup.sh.
                var directory = await updater.DownloadAsync(offered);
                Assert.Equal(directory, downloaded.InstallDirectoryPath);
                Assert.True(File.Exists(Path.Combine(directory, "setup.sh")));
            }

            // The listener has been closed, so nothing listens on a new free port. CheckAsync is
            // expected to return null and report the failure through CheckingFailed rather than
            // throw.
            var unreachable = new Updater($"http://127.0.0.1:{FreePort()}/manifest.xml");
            UpdateErrorEventArgs failed = null;
            unreachable.CheckingFailed += (sender, e) => failed = e;
            Assert.Null(await unreachable.CheckAsync(new Version(2, 4, 0, 0), "0"));
            Assert.NotNull(failed.Error);
        }

        [Fact]
        public void InstallRunsTheUnpackedSetup()
        {
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dradalor-setup-" + Guid.NewGuid().ToString("N"))).FullName;
            var ran = Path.Combine(directory, "ran");
            // The script only creates the marker file, so the marker's existence proves the setup
            // ran.
            File.WriteAllText(Path.Combine(directory, "setup.sh"), $"#!/bin/sh\ntouch \"{ran}\"\n");
            string caption = null;
            var errorShown = false;
            using (var form = fixture.NewMainForm())
            using (var answer = new Timer { Interval = 300 })
            {
                // A WinForms timer ticks only while this thread pumps messages, so the ticks fall
                // during the handler call below, while the notice is open. Each tick clicks the
                // last button in the notice's only panel and keeps the first caption it sees. Any
                // other open form is closed and counted as an error.
                answer.Tick += (sender, e) =>
                {
                    var notice = Application.OpenForms.OfType<NoticeForm>().SingleOrDefault();
                    var install = notice?.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Last();
                    caption = caption ?? install?.Text;
                    install?.PerformClick();
                    foreach (var other in Application.OpenForms.Cast<Form>().Where(f => f != form && f != notice).ToList())
                    {
                        errorShown = true;
                        other.Close();
                    }
                };
                answer.Start();
                // Calls the private Downloaded handler the way the event would, with the form as
                // sender.
                Reflect.Call(form, "updater_Downloaded", form, new UpdateDownloadedEventArgs(directory));
            }
            // The setup may finish after the handler returns, so the marker is polled up to 50
            // times at 100 ms intervals, about five seconds in all.
            for (int i = 0; i < 50 && !File.Exists(ran); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(Resources.Updating_Update, caption);
            Assert.False(errorShown);
            Assert.True(File.Exists(ran));
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Walks up from the test binary folder until it finds stubs/update-server. It then answers
        /// each request with the file at the request path, so /manifest.xml is served from
        /// stubs/update-server/manifest.xml.
        /// </summary>
        private static void Serve(HttpListener server)
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "update-server")))
                folder = Path.GetDirectoryName(folder);
            while (server.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = server.GetContext();
                }
                catch (Exception)
                {
                    // GetContext throws once the test's using block closes the listener, which
                    // ends the loop and the task.
                    return;
                }
                var file = Path.Combine(folder, "stubs", "update-server", context.Request.Url.AbsolutePath.TrimStart('/'));
                var content = File.ReadAllBytes(file);
                context.Response.OutputStream.Write(content, 0, content.Length);
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            // Binding port 0 makes the system pick an unused loopback port. The listener is
            // stopped at once, and only the number is returned.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Builds a DER certificate with a new 1024-bit RSA key. It is named by commonName and
        /// carries the issuer name "Test CA", but is signed with its own key. It became valid 90
        /// days ago and ends at notAfter, which is read as local time.
        /// </summary>
        private static byte[] MakeCertificate(string commonName, DateTime notAfter)
        {
            var keyGen = new RsaKeyPairGenerator();
            keyGen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            var keys = keyGen.GenerateKeyPair();
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            gen.SetSubjectDN(new X509Name("CN=" + commonName));
            gen.SetIssuerDN(new X509Name("CN=Test CA"));
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-90));
            gen.SetNotAfter(notAfter.ToUniversalTime());
            gen.SetPublicKey(keys.Public);
            return gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private)).GetEncoded();
        }
    }
}
