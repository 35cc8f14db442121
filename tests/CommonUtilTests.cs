/*
 * These tests call CommonUtil and MdtBasicInfo directly, without opening a page. They cover share
 * lookup, finding and reading installers, the time zone list, and the rules for addresses, ports,
 * user names and publishers. xUnit creates a new instance for each test, so the constructor runs
 * before every test and points lookups at the test share.
 */
using System;
using System.IO;
using System.Linq;
using Renvivan.BDD.TaskAction.common;
using Xunit;

namespace Renvivan.BDD.TaskAction.Tests
{
    public class CommonUtilTests
    {
        public CommonUtilTests()
        {
            CommonUtil.DeploymentPath = Share.Root;
        }

        [Fact]
        public void ResolvesThePersistedShareThroughPowerShell()
        {
            // The drive name registered for the tests must resolve back to the same folder that
            // DeploymentPath points at.
            Assert.Equal(Share.Root, MdtBasicInfo.CurrentDeploymentShareLocation(Share.Drive));
        }

        [Fact]
        public void FindsTheAppVolumesMsiAndReadsFeaturesInDisplayOrder()
        {
            // The out parameters carry the product name and version read from the msi that was
            // found.
            string path = CommonUtil.GetValidMsiPath(SupportProduct.AppVolumesAgent, "App Volumes Agent", out string name, out string version);
            Assert.Equal(Share.AppVolumesMsi, path);
            Assert.Equal("App Volumes Agent", name);
            Assert.Equal("4.14.0", version);

            var features = CommonUtil.QueryInstallerFeature(Share.HorizonMsi);
            // The first feature is "Hidden" with order 0, and the rest follow in display order.
            Assert.Equal("Hidden", features[0].Code);
            Assert.Equal(0, features[0].Order);
            Assert.Equal(new[] { "Core", "USB", "ScannerRedirection", "UNCRedirection", "URLRedirection", "HybridLogon", "RDSH3D" },
                features.Skip(1).Select(f => f.Code));
            InstallationFeature scanner = features.Single(f => f.Code == "ScannerRedirection");
            // ScannerRedirection sits under Core at level 200. HorizonAgentTests relies on this
            // level: features above level 100 start unticked.
            Assert.Equal(("Core", "Scanner Redirection", "Scanners", 200), (scanner.Parent, scanner.Text, scanner.Description, scanner.Level));
        }

        [Fact]
        public void ListsTimeZonesWithThisMachinesOwn()
        {
            var zones = CommonUtil.GetTimeZoneComboBoxOption();
            Assert.Contains(zones, z => z.ItemValue == TimeZoneInfo.Local.Id);
        }

        [Fact]
        public void AddressPortAndUserNameRules()
        {
            // An address passes as four dotted numbers, where a first part of 0 or any part above
            // 255 fails. It also passes as a host name with at least one dot whose labels do not
            // start with a hyphen. A single name and an empty string fail.
            Assert.True(CommonUtil.ValidateFQDN("10.0.0.1"));
            Assert.True(CommonUtil.ValidateFQDN("av.example.test"));
            Assert.False(CommonUtil.ValidateFQDN("0.1.2.3"));
            Assert.False(CommonUtil.ValidateFQDN("10.0.0.256"));
            Assert.False(CommonUtil.ValidateFQDN("server"));
            Assert.False(CommonUtil.ValidateFQDN("-bad.example.test"));
            Assert.False(CommonUtil.ValidateFQDN(""));

            // Ports must be digits only, from 1 to 65535 inclusive.
            Assert.True(CommonUtil.ValidatePort("1"));
            Assert.True(CommonUtil.ValidatePort("65535"));
            Assert.False(CommonUtil.ValidatePort("0"));
            Assert.False(CommonUtil.ValidatePort("65536"));
            Assert.False(CommonUtil.ValidatePort("44a"));

            // User names are 1 to 64 characters long, so 65 characters fails. Each listed
            // character is refused anywhere in the name.
            Assert.True(CommonUtil.ValidateOsUserName("administrator"));
            Assert.True(CommonUtil.ValidateOsUserName(new string('a', 64)));
            Assert.False(CommonUtil.ValidateOsUserName(new string('a', 65)));
            Assert.False(CommonUtil.ValidateOsUserName(""));
            Assert.All("\"\\/[]:;|=,+*?<>", c => Assert.False(CommonUtil.ValidateOsUserName("a" + c + "b")));
        }

        [Fact]
        public void VendorRulesSwitchAtAppVolumes413()
        {
            // The rule flips at 4.13: 4.12.9 accepts only the "Inc." name, while 4.13 refuses it
            // and accepts the LLC name. Surrounding spaces are ignored, and a two-part version
            // 4.13 already counts as the new range.
            Assert.True(CommonUtil.IsAppVolumesOk("4.12.9", "EvteTo, Inc."));
            Assert.False(CommonUtil.IsAppVolumesOk("4.12.9", "EvteTo LLC"));
            Assert.True(CommonUtil.IsAppVolumesOk("4.13", " EvteTo LLC "));
            Assert.True(CommonUtil.IsAppVolumesOk("4.14.0", "Renvivan Software"));
            Assert.False(CommonUtil.IsAppVolumesOk("4.13", "EvteTo, Inc."));

            // The DEM rule does not depend on version: it accepts any of the three full publisher
            // names, but not the bare name without a suffix.
            Assert.True(CommonUtil.IsDemOk("EvteTo, Inc."));
            Assert.True(CommonUtil.IsDemOk("EvteTo LLC"));
            Assert.True(CommonUtil.IsDemOk("Renvivan Software"));
            Assert.False(CommonUtil.IsDemOk("EvteTo"));
        }

        [Fact]
        public void ExeInstallerMustBeOneAndFromAnAcceptedCompany()
        {
            // An exe without version information is passed over.
            string plain = Path.Combine(Share.OtherTools, "plain.exe");
            File.WriteAllBytes(plain, new byte[] { (byte)'M', (byte)'Z' });
            try
            {
                // Only the real tool's path comes back, so the two-byte file did not count as a
                // second match.
                Assert.Equal(Path.Combine(Share.Osot, "RenvivanOSOT.exe"),
                    CommonUtil.ValidateExeInstaller(SupportProduct.OSOT, "RenvivanOSOptimizationTool", "1.0"));
            }
            finally
            {
                File.Delete(plain);
            }

            string copy = Path.Combine(Share.Root, "Renvivan", "copy.exe");
            // A copy of the tool elsewhere under the share makes two matches. With two matches the
            // method returns null and shows a warning instead of picking one.
            File.Copy(Path.Combine(Share.Osot, "RenvivanOSOT.exe"), copy);
            try
            {
                Assert.Null(CommonUtil.ValidateExeInstaller(SupportProduct.OSOT, "RenvivanOSOptimizationTool", "1.0"));
                Assert.StartsWith("More than 1 RenvivanOSOptimizationTool was found", Host.TakeMessageBox("Warning"));
            }
            finally
            {
                File.Delete(copy);
            }

            string other = Path.Combine(Share.OtherTools, "other.exe");
            // An exe whose publisher is not accepted does not count as a match. Once it is
            // rewritten with an accepted publisher, its path is returned.
            Share.Exe(other, "Other Tool", "Someone Else", "1.0");
            try
            {
                Assert.Null(CommonUtil.ValidateExeInstaller(SupportProduct.EvteToTools, "Other Tool", "1.0"));
                Assert.Equal("Expected product Other Tool was not found", Host.TakeMessageBox("Warning"));
                File.Delete(other);
                Share.Exe(other, "Other Tool", "Renvivan Labs", "1.0");
                Assert.Equal(other, CommonUtil.ValidateExeInstaller(SupportProduct.EvteToTools, "Other Tool", "1.0"));
            }
            finally
            {
                File.Delete(other);
            }
        }
    }
}
