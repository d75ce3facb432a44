using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace IXDELOR.Tests
{
    // The catalogue update and the send, through DAL as LoadDataIfNeeded and the properties palette call it,
    // against the download-server stand-in (stubs/DownloadServer) that .ci/run starts and the plug-in reaches
    // through http_proxy; its folders come in DOWNLOAD_SERVER_FILES and DOWNLOAD_SERVER_POSTS.
    [Collection("DAL.myDataSet")]
    public class DownloadServerTests : IDisposable
    {
        static readonly string zip = Path.Combine(DAL.resourcesFolder, "database.zip");
        static readonly string backup = zip + ".backup";
        static readonly string posts = Environment.GetEnvironmentVariable("DOWNLOAD_SERVER_POSTS");
        readonly string published = Path.Combine(Environment.GetEnvironmentVariable("DOWNLOAD_SERVER_FILES"), DAL.preferences.ServerFileName);
        readonly byte[] shipped = File.ReadAllBytes(zip);
        readonly DataSet oldData = DAL.myDataSet;

        public DownloadServerTests()
        {
            // The published catalogue: the shipped one and a unit it lacks, written as the server mode writes it.
            DAL.myDataSet = CatalogueTests.Read();
            DAL.myDataSet.Tables["units"].Rows.Add("кг", "кг", "kg");
            DAL.CreateZIP();
            File.Copy(zip, published, true);
            File.WriteAllBytes(zip, shipped);
        }

        public void Dispose()
        {
            File.WriteAllBytes(zip, shipped);
            File.Delete(backup);
            File.Delete(published);
            DAL.myDataSet = oldData;
        }

        [Fact]
        public void ANewerPublishedCatalogue_IsDownloadedKeepingTheBackup_AndLoaded_AnOlderOneIsNot()
        {
            File.SetLastWriteTimeUtc(published, DateTime.UtcNow.AddHours(-1));
            Assert.False(DAL.UpdateIsRequired());

            File.SetLastWriteTimeUtc(published, DateTime.UtcNow.AddHours(1));
            Assert.True(DAL.UpdateIsRequired());
            Assert.True(DAL.DownloadFileFromWeb());
            Assert.Equal(File.ReadAllBytes(published), File.ReadAllBytes(zip));
            Assert.Equal(shipped, File.ReadAllBytes(backup));

            Assert.NotNull(ServerModeTests.LoadDataOnMono(DAL.DatabaseServerType.XML).Tables["units"].Rows.Find("кг"));
        }

        [Fact]
        public void Post_SendsTheAssemblysXml_AndAnswersWithTheServersHeader()
        {
            string xml = XDocument.Load(Path.Combine(DAL.resourcesFolder, "userdb.xml")).Descendants("Element").First().ToString();
            string[] before = Directory.GetFiles(posts);

            string answer = DAL.Post(xml);

            string stored = Directory.GetFiles(posts).Except(before).Single();
            Assert.Equal(xml, File.ReadAllText(stored));
            Assert.Equal($"stored {Path.GetFileName(stored)}, {new FileInfo(stored).Length} bytes", answer);
        }
    }
}
