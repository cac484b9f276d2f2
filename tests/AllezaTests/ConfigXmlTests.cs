using System;
using System.IO;
using Alleza.Nup;
using Xunit;

namespace Alleza.Tests
{
    // The databases' readers in ConfigXml, each on a file written for the case.
    public class ConfigXmlTests
    {
        static ConfigXml Config(string file, string xml)
        {
            string dir = Path.Combine(Path.GetTempPath(), "alleza-configxml") + "/";
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + file, xml);
            ConfigXml config = new ConfigXml();
            config.DefaultXmlPath = dir;
            return config;
        }

        // A package's NOTE gives the note's name and version, not the context node's or a FILE's.
        [Fact]
        public void PackageNoteIsReadFromTheNoteNode()
        {
            ConfigXml config = Config("packages.xml",
                "<DOC date=\"2024-06-01\"><PACKAGES><PACKAGE target=\"SX-310\" release=\"RTM\" name=\"p.zip\">" +
                "<FILE devid=\"str911fam46_cpu\" order=\"1\" name=\"fw.bin\" version=\"2.1.0.6\"/>" +
                "<NOTE name=\"release note\" version=\"5.6.7.8\"/></PACKAGE></PACKAGES></DOC>");
            Assert.Null(config.GetPackageInfo());
            PackagesInfo package = (PackagesInfo)config.mPackageList["SX-310"];
            Assert.Equal("release note", package.Note.name);
            Assert.Equal("5.6.7.8", package.Note.version.ToString());
        }

        // The database check fails while one of the three databases is missing.
        [Fact]
        public void DatabaseCheckFailsWhileADatabaseIsMissing()
        {
            ConfigXml config = new ConfigXml();
            config.DefaultXmlPath = Path.Combine(Path.GetTempPath(), "alleza-db-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(config.DefaultXmlPath);
            File.WriteAllText(config.DefaultXmlPath + config.PackageXmlName, "<DOC/>");
            File.WriteAllText(config.DefaultXmlPath + config.DeviceXmlName, "<DOC/>");
            Assert.False(config.IsExistXmlDB());
            File.WriteAllText(config.DefaultXmlPath + config.ModelXmlName, "<DOC/>");
            Assert.True(config.IsExistXmlDB());
            Directory.Delete(config.DefaultXmlPath, true);
        }

        // A scanned id whose version nibble differs from the database's finds the tap through
        // the fallback, which tries the hex digits A to F too.
        [Fact]
        public void TapIdFallbackTriesHexVersionNibbles()
        {
            ConfigXml config = Config("device.1.8.8.xml",
                "<DOC date=\"2024-06-01\"><TAP_DB><TAP id=\"0xA5966041\" name=\"str911fam46\" tap=\"cpu\" ir=\"8\" driver=\"\"/></TAP_DB></DOC>");
            JTAGInfo tap = config.GetDeviceInfo("0x25966041");
            Assert.NotNull(tap);
            Assert.Equal("str911fam46", tap.ChipName);
        }
    }
}
