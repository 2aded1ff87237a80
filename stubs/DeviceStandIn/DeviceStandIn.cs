// Stand-in for a video unit (a host the program talks to, not part of the program): a TCP server
// on a loopback address that answers, as a unit of the chosen model would, the version query and
// the EDID get and send commands, one line per command, keeping its EDID banks in memory.
//
//   mono DeviceStandIn.exe [--model SHG1U] [--fw 1.00] [--host 127.0.0.1] [--port 1100] [--njr-legacy]
//
// --njr-legacy makes the unit refuse "@VER" with "@ERR,1", so that only "@GVER" gets the version.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    public class Unit
    {
        private readonly Dictionary<string, byte[]> banks = new Dictionary<string, byte[]>();
        private TcpListener listener;

        public string Model { get; }
        public string Firmware { get; }
        public bool NJRLegacy { get; }

        public Unit(string model, string firmware, bool njrLegacy)
        {
            Model = model;
            Firmware = firmware;
            NJRLegacy = njrLegacy;
        }

        /// <summary>
        /// The bank's EDID, a copy; a bank never written holds the initial EDID.
        /// </summary>
        public byte[] GetBank(string key)
        {
            lock (banks) return (byte[])(banks.TryGetValue(key, out var edid) ? edid : InitialEdid).Clone();
        }

        private void SetBank(string key, byte[] edid)
        {
            lock (banks) banks[key] = edid;
        }

        /// <summary>
        /// Starts listening; port 0 takes a free port. Returns the port.
        /// </summary>
        public int Start(string host, int port)
        {
            listener = new TcpListener(IPAddress.Parse(host), port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim().Length == 0) continue;
                        writer.WriteLine(Answer(line.Trim()));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private string Series =>
            Model.StartsWith("NJR-CTB") ? "CTB" :
            Model.StartsWith("NJR") ? "NJR" :
            Model.StartsWith("DFS") ? "DFS" :
            Model.StartsWith("HDC") ? "HDC" : "MSD";

        /// <summary>
        /// The reply to one command line: "@ERR,1" for a command the unit does not know, "@ERR,2"
        /// for wrong parameters.
        /// </summary>
        public string Answer(string command)
        {
            var f = command.Split(',');
            try
            {
                switch (f[0])
                {
                    case "@VER":
                        return NJRLegacy ? "@ERR,1" : $"@VER,{Model},{Firmware}";
                    case "@GVER":
                        return $"@GVER,{Model},{Firmware}";
                    case "@EDE" when Series == "MSD":
                        return Ede(f);
                    case "@GDG" when (Series == "DFS" || Series == "HDC") && f[1] == "GED":
                        return f.Length == 3 && Series == "DFS" ? $"{command},{Hex(GetBank("DFS"))}"
                            : f.Length == 4 && Series == "HDC" ? $"{command},{Hex(GetBank("HDC:" + int.Parse(f[3])))}" : "@ERR,2";
                    case "@SDG" when (Series == "DFS" || Series == "HDC") && f[1] == "SED":
                        if (f.Length == 3 && Series == "DFS") SetBank("DFS", FromHex(f[2]));
                        else if (f.Length == 4 && Series == "HDC") SetBank("HDC:" + int.Parse(f[2]), FromHex(f[3]));
                        else return "@ERR,2";
                        return "@SDG,SED";
                    case "@GEDI" when Series == "CTB" && f.Length == 5:
                        return $"{command},{Hex(GetBank($"CTB:{f[1]}:{f[2]}"))}";
                    case "@SEDI" when Series == "CTB" && f.Length == 6:
                        SetBank($"CTB:{f[1]}:{f[2]}", FromHex(f[5]));
                        return string.Join(",", f.Take(5));
                    case "@GME" when Series == "NJR" && f.Length == 3:
                        return $"{command},{Hex(GetBank("NJR").Skip(128 * Half(f[2])).Take(128).ToArray())}";
                    case "@SME" when Series == "NJR" && f.Length == 4:
                        var edid = GetBank("NJR");
                        var half = f[3].Length == 0 ? new byte[128] : FromHex(f[3]);
                        if (half.Length != 128) return "@ERR,2";
                        Array.Copy(half, 0, edid, 128 * Half(f[2]), 128);
                        SetBank("NJR", edid);
                        return string.Join(",", f.Take(3));
                    default:
                        return "@ERR,1";
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
                return "@ERR,2";
            }
        }

        /// <summary>
        /// "@EDE,n[,1]" reads bank n; "@EDE,n,type,&lt;bytes&gt;" writes it.
        /// </summary>
        private string Ede(string[] f)
        {
            var key = "EDE:" + int.Parse(f[1]);
            if (f.Length <= 3)
            {
                var edid = GetBank(key);
                var type = (edid[20] & 0x80) != 0 ? 1 : 2;
                return $"@EDE,{f[1]},{type},{BitConverter.ToString(edid).Replace("-", ",")}";
            }
            SetBank(key, f.Skip(3).Select(s => Convert.ToByte(s, 16)).ToArray() is var bytes && (bytes.Length == 128 || bytes.Length == 256) ? bytes : throw new ArgumentException());
            return $"@EDE,{f[1]},{f[2]}";
        }

        private static int Half(string field) => int.Parse(field) == 0 ? 0 : 1;

        private static string Hex(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "");

        private static byte[] FromHex(string hex)
        {
            if (hex.Length != 256 && hex.Length != 512) throw new ArgumentException();
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        /// <summary>
        /// A 256-byte HDMI EDID (1080p, 2-channel L-PCM) that every bank holds at the start.
        /// </summary>
        private static readonly byte[] InitialEdid = FromHex(
            "00FFFFFFFFFFFF0010AC341201000000011E0103803C22780AEE91A3544C99260F5054210800D1C081C0010101010101010101010101023A801871382D40582C" +
            "450058542100001E011D007251D01E206E28550058542100001E000000FC005354414E442D494E0A20202020000000FD00184B0F873C000A2020202020200121" +
            "02031CF245900403101F26097F071507508301000066030C00100000023A801871382D40582C450058542100001E000000000000000000000000000000000000" +
            "0000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000001A");

        public static void Main(string[] args)
        {
            string Option(string name, string value)
            {
                var i = Array.IndexOf(args, name);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : value;
            }
            var unit = new Unit(Option("--model", "SHG1U"), Option("--fw", "1.00"), args.Contains("--njr-legacy"));
            var port = unit.Start(Option("--host", "127.0.0.1"), int.Parse(Option("--port", "1100")));
            Console.WriteLine($"{unit.Model} firmware {unit.Firmware} listening on {Option("--host", "127.0.0.1")}:{port}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
