/*
 * End-to-end tests for the console program. Each test writes a configs.csv into a fresh temp
 * folder and launches the built program there through the dotnet host. It collects standard output
 * up to the Enter prompt, then checks the per-switch .txt files the program leaves in that folder.
 * Row and Header build the CSV lines, Run drives the process, and the three tests cover full
 * output, row filtering, and interface numbering.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace ConsoleConfiguratorFromCSV.Tests {
    public class ProgramTests {
        /// <summary>
        /// Fourteen fixed columns, then five VLAN id/name pairs, for 24 columns in all.
        /// </summary>
        const string Header = "SwitchName,IPAddress,SubnetMask,DefaultGateway,Username,Password,SuperUserPassword,Location,Contact,DNSDomain,DNSServer,Model,AccessPorts,DefaultVLAN,VLAN1,VLANName1,VLAN2,VLANName2,VLAN3,VLANName3,VLAN4,VLANName4,VLAN5,VLANName5";

        /// <summary>
        /// The vlans argument fills the columns after DefaultVLAN (999). Passing fewer fields
        /// produces a shorter row, which SW-23 relies on.
        /// </summary>
        static string Row(string name, string model, string ports, string vlans) {
            return $"{name},10.1.1.2,/24,10.1.1.1,admin,pw,su,Hall,IT,corp.local,10.1.1.53,{model},{ports},999,{vlans}";
        }

        // Runs the built program in a new folder holding configs.csv, as a user does; once it
        // waits for Enter, configs.csv must be free to open alone, then standard input is closed
        // so the final ReadLine returns.
        static (string Folder, string Output) Run(params string[] lines) {
            // The "N" format gives a GUID with no hyphens, so each run gets its own empty folder
            // and only this run's .txt files are counted.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "configs.csv"), lines);
            // The program reads configs.csv and writes its .txt files in the working directory, so
            // it is set to the test folder.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "ConsoleConfiguratorFromCSV.dll")) {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (var process = Process.Start(start)) {
                string output = "", line;
                // The prompt line itself is not added to output. A null line means the program
                // exited before prompting.
                while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Press Enter")) {
                    output += line + "\n";
                }
                // FileShare.None makes this open throw if the program still holds configs.csv.
                File.Open(Path.Combine(folder, "configs.csv"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                process.StandardInput.Close();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return (folder, output);
            }
        }

        [Fact]
        public void WritesOneConfigurationPerSwitchRow() {
            var (folder, output) = Run(Header,
                Row("SW-A", "6610", "2", "10,Data,20,Voice,30,Printers,40,Cameras,50,Guests"),
                Row("SW-B", "6450", "1", "10,Data,,,,,,,,"));
            Assert.Contains("File: SW-A has been written.", output);
            Assert.Contains("File: SW-B has been written.", output);
            // Exactly one .txt file per data row is expected, and none for the header.
            Assert.Equal(new[] { "SW-A.txt", "SW-B.txt" },
                Directory.GetFiles(folder, "*.txt").Select(Path.GetFileName).OrderBy(n => n));
            // Each VLAN id/name pair becomes its own three-line block, and all VLAN blocks come
            // before the hostname line.
            string vlans = string.Concat(new[] { "10 name Data", "20 name Voice", "30 name Printers", "40 name Cameras", "50 name Guests" }
                .Select(v => $"vlan {v} by port\nspanning-tree 802-1w\n!\n"));
            string port = "loop-detection\nspanning-tree 802-1w admin-edge-port\ninline power\ntrust dscp\n!\n";
            string expected = vlans
                + "hostname SW-A\n!\n"
                + "aaa authentication web-server default local\naaa authentication enable default enable\n"
                + "aaa authentication login default local\naaa authentication login privilege-mode\n"
                + "default-vlan-id 999\nusername admin password pw\nenable password-display\n"
                + "enable super-user-password su\nenable acl-per-port-per-vlan\n!\n"
                + "ip address 10.1.1.2/24\nno ip dhcp-client enable\nip default-gateway 10.1.1.1\n"
                + "ip dns domain-list corp.local\nip dns server-address 10.1.1.53\n!\nfdp run\n!\n"
                + "interface ethernet 1/1/1\n" + port + "interface ethernet 1/1/2\n" + port
                + "interface ethernet 1/3/1\nspanning-tree 802-1w admin-pt2pt-mac\nspeed-duplex 1000-full-master\ntrust dscp\n!\n"
                + "lldp run\n!\nend\n";
            Assert.Equal(expected, File.ReadAllText(Path.Combine(folder, "SW-A.txt")));
        }

        [Fact]
        public void SkipsHeaderBlankAndShortRowsAndEmptyVlans() {
            // The first line has 24 fields but is still skipped, along with the blank and the
            // three-field rows.
            var (folder, _) = Run("Header,Row," + string.Join(",", Enumerable.Range(0, 22)),
                "",
                "Short,10.1.1.2,/24",
                Row("SW-23", "6450", "", ",,20,Voice,,Printers,40,,50"),
                Row("SW-24", "6450", "0", "10,Data,20,Voice,30,Printers,40,Cameras,50,Guests"));
            Assert.Equal(new[] { "SW-23.txt", "SW-24.txt" },
                Directory.GetFiles(folder, "*.txt").Select(Path.GetFileName).OrderBy(n => n));
            string[] sw23 = File.ReadAllLines(Path.Combine(folder, "SW-23.txt"));
            // Only the first VLAN slot is written when both its cells are empty. Slots missing
            // only an id or only a name are left out.
            Assert.Equal(new[] { "vlan  name  by port", "vlan 20 name Voice by port" }, sw23.Where(l => l.StartsWith("vlan")));
            // An empty port count counts as zero: the file is still finished.
            Assert.Equal("end", sw23.Last());
            // A port count of 0 still produces every VLAN block.
            Assert.Contains("vlan 50 name Guests by port", File.ReadAllLines(Path.Combine(folder, "SW-24.txt")));
        }

        [Theory]
        [InlineData("6450", "interface ethernet 1/2/2")]
        [InlineData("7250", "interface ethernet 1/2/2")]
        [InlineData("6610", "interface ethernet 1/3/1")]
        [InlineData("7450", "interface ethernet 1/2/1")]
        [InlineData("9999", null)]
        public void WritesAccessPortsByCountAndUplinkByModel(string model, string uplink) {
            var (folder, _) = Run(Header, Row("SW", model, "3", "10,Data,,,,,,,,"));
            string[] interfaces = File.ReadAllLines(Path.Combine(folder, "SW.txt")).Where(l => l.StartsWith("interface")).ToArray();
            var expected = new[] { "interface ethernet 1/1/1", "interface ethernet 1/1/2", "interface ethernet 1/1/3" };
            // The uplink, when the model has one, follows the three access ports. Model 9999 adds
            // no uplink.
            Assert.Equal(uplink == null ? expected : expected.Append(uplink), interfaces);
        }
    }
}
