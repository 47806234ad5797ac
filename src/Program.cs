/*
 * Reads configs.csv row by row and turns each usable row into a text file of switch configuration
 * commands, named after the row's first column. Main does all the work in one pass: it skips the
 * header, splits each data row into fields by position, and writes commands in a fixed order:
 * VLANs, hostname and authentication, management address and DNS, access port blocks, a
 * model-specific uplink port, then closing lines. Nothing carries over between rows, because each
 * row opens and closes its own writer. Progress goes to the console, and the program waits for
 * Enter before exiting.
 */
using System;
using System.IO;

namespace ConsoleConfiguratorFromCSV {
    class Program {
        static void Main(string[] args) {
            // The green colour stays in effect for every console message in the run.
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("Configurations are being written.");
            Console.WriteLine();
            // The path is relative to the working directory, so a missing file throws here before
            // any configuration is written.
            var sr = new StreamReader(File.OpenRead("configs.csv"));
            // Discards the first line as a header row.
            sr.ReadLine();
            while (!sr.EndOfStream) {
                string line = sr.ReadLine();
                if (!string.IsNullOrWhiteSpace(line)) {
                    // A plain comma split does no quote handling, so any field holding a comma
                    // shifts every later column by one.
                    string[] values = line.Split(',');
                    // Rows with fewer than 23 fields (indices 0 to 22) are skipped without any
                    // file or console message.
                    if (values.Length >= 23) {
                        string switchName = values[0];
                        // The file is created in the working directory and overwrites any existing
                        // file, so two rows with the same name leave only the later row's output.
                        using (StreamWriter writer = new StreamWriter(switchName + ".txt")) {
                            // VLAN id and name pairs sit at columns 14/15, 16/17, 18/19, 20/21 and
                            // 22/23.
                            string vlan1 = values[14];
                            string vlan2 = values[16];
                            string vlan3 = values[18];
                            string vlan4 = values[20];
                            string vlan5 = values[22];
                            string vlanName1 = values[15];
                            string vlanName2 = values[17];
                            string vlanName3 = values[19];
                            string vlanName4 = values[21];
                            // A row of exactly 23 fields has no column 23, so the fifth name
                            // becomes empty and the fifth VLAN is skipped below.
                            string vlanName5 = values.Length > 23 ? values[23] : "";
                            // The first VLAN is written even when its id or name is blank, while
                            // VLANs two to five need both values to be non-empty.
                            writer.WriteLine("vlan " + vlan1 + " name " + vlanName1 + " by port");
                            writer.WriteLine("spanning-tree 802-1w");
                            writer.WriteLine("!");
                            if (vlan2 != "" && vlanName2 != "") {
                                writer.WriteLine("vlan " + vlan2 + " name " + vlanName2 + " by port");
                                writer.WriteLine("spanning-tree 802-1w");
                                writer.WriteLine("!");
                            }
                            if (vlan3 != "" && vlanName3 != "") {
                                writer.WriteLine("vlan " + vlan3 + " name " + vlanName3 + " by port");
                                writer.WriteLine("spanning-tree 802-1w");
                                writer.WriteLine("!");
                            }
                            if (vlan4 != "" && vlanName4 != "") {
                                writer.WriteLine("vlan " + vlan4 + " name " + vlanName4 + " by port");
                                writer.WriteLine("spanning-tree 802-1w");
                                writer.WriteLine("!");
                            }
                            if (vlan5 != "" && vlanName5 != "") {
                                writer.WriteLine("vlan " + vlan5 + " name " + vlanName5 + " by port");
                                writer.WriteLine("spanning-tree 802-1w");
                                writer.WriteLine("!");
                            }
                            writer.WriteLine($"hostname {switchName}");
                            writer.WriteLine("!");
                            writer.WriteLine("aaa authentication web-server default local");
                            writer.WriteLine("aaa authentication enable default enable");
                            writer.WriteLine("aaa authentication login default local");
                            writer.WriteLine("aaa authentication login privilege-mode");
                            // Column 13 supplies the default VLAN id.
                            string defaultVlan = values[13];
                            writer.WriteLine($"default-vlan-id {defaultVlan}");
                            // Columns 4, 5 and 6 hold the login user, its password and the
                            // super-user password, and they are copied into the output unchanged.
                            string username = values[4];
                            string password = values[5];
                            writer.WriteLine($"username {username} password {password}");
                            string superUserPassword = values[6];
                            writer.WriteLine("enable password-display");
                            writer.WriteLine($"enable super-user-password {superUserPassword}");
                            writer.WriteLine("enable acl-per-port-per-vlan");
                            writer.WriteLine("!");
                            // Columns 1 to 3 hold the management address, mask and gateway.
                            string ipAddress = values[1];
                            string subnetMask = values[2];
                            string defaultGateway = values[3];
                            writer.WriteLine($"ip address {ipAddress + subnetMask}");
                            writer.WriteLine("no ip dhcp-client enable");
                            writer.WriteLine($"ip default-gateway {defaultGateway}");
                            // Column 9 is the DNS domain and column 10 the DNS server.
                            string domainName = values[9];
                            writer.WriteLine($"ip dns domain-list {domainName}");
                            string dns = values[10];
                            writer.WriteLine($"ip dns server-address {dns}");
                            writer.WriteLine("!");
                            writer.WriteLine("fdp run");
                            writer.WriteLine("!");
                            // An empty or non-numeric port count counts as zero, so the file is
                            // finished and later rows are still written.
                            int.TryParse(values[12], out int end);
                            // Each port from 1 to end gets an access block, e.g. end = 3 writes
                            // 1/1/1, 1/1/2 and 1/1/3; zero or a negative count writes none.
                            for (int i = 1; i <= end; i++) {
                                writer.WriteLine("interface ethernet 1/1/" + i);
                                writer.WriteLine("loop-detection");
                                writer.WriteLine("spanning-tree 802-1w admin-edge-port");
                                writer.WriteLine("inline power");
                                writer.WriteLine("trust dscp");
                                writer.WriteLine("!");
                            }
                            // The model in column 11 is compared exactly, so extra spaces or any
                            // unlisted value mean no uplink block is written. Two of the models
                            // share port 1/2/2.
                            string modelNumber = values[11];
                            if (modelNumber == "6450") {
                                writer.WriteLine("interface ethernet 1/2/2");
                                writer.WriteLine("spanning-tree 802-1w admin-pt2pt-mac");
                                writer.WriteLine("speed-duplex 1000-full-master");
                                writer.WriteLine("trust dscp");
                                writer.WriteLine("!");
                            } else if (modelNumber == "6610") {
                                writer.WriteLine("interface ethernet 1/3/1");
                                writer.WriteLine("spanning-tree 802-1w admin-pt2pt-mac");
                                writer.WriteLine("speed-duplex 1000-full-master");
                                writer.WriteLine("trust dscp");
                                writer.WriteLine("!");
                            } else if (modelNumber == "7250") {
                                writer.WriteLine("interface ethernet 1/2/2");
                                writer.WriteLine("spanning-tree 802-1w admin-pt2pt-mac");
                                writer.WriteLine("speed-duplex 1000-full-master");
                                writer.WriteLine("trust dscp");
                                writer.WriteLine("!");
                            } else if (modelNumber == "7450") {
                                writer.WriteLine("interface ethernet 1/2/1");
                                writer.WriteLine("spanning-tree 802-1w admin-pt2pt-mac");
                                writer.WriteLine("speed-duplex 1000-full-master");
                                writer.WriteLine("trust dscp");
                                writer.WriteLine("!");
                            }
                            // These closing lines are written for every row, whatever the model.
                            writer.WriteLine("lldp run");
                            writer.WriteLine("!");
                            writer.WriteLine("end");
                            // The console reports each file as it is finished, which lets skipped
                            // rows be spotted by their missing line.
                            Console.WriteLine("File: " + switchName + " has been written.");
                            writer.Close();
                        }
                    }
                }
            }
            // The reader is closed only after every row has been handled.
            sr.Close();
            Console.WriteLine();
            Console.WriteLine("All Configurations have been written.");
            Console.WriteLine("Press Enter to close the application.");
            // Blocks until Enter is pressed, so a console window opened just for the run stays
            // visible.
            Console.ReadLine();
        }
    }
}
