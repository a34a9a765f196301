// Stand-in for the seam-inspection sensor: a small TCP server on 127.0.0.1 that answers the LDD700
// text protocol and keeps its state. It measures nothing: the last job's results, fail codes and
// metric values are set by whoever creates it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AuroraStubs
{
    public class LddSensor : IDisposable
    {
        private const string ACK = "ACK", INV = "INV", NAV = "NAV", NRM = "Not in Remote Mode";
        private readonly TcpListener _listener;
        private readonly object _state = new object();

        public List<string> SerialNumbers { get; } = new List<string>();
        public string SequenceFile { get; set; } = "";
        public string RemoteModeType { get; set; } = "Sequence";
        public bool InRemoteMode { get; set; }
        public string SystemState { get; set; } = "Ready for Command";
        public bool SoftwareRunning { get; set; }
        public int RefPlanePos { get; set; }
        public int Error { get; set; }
        public Dictionary<string, string> JobParameters { get; } = new Dictionary<string, string>();
        public string SequenceResult { get; set; } = "";
        public List<string> JobResults { get; } = new List<string>();
        public List<string> JobFailCodes { get; } = new List<string>();
        /// <summary>Values of the last job by metric, keyed like "KHD-FTAVG".</summary>
        public Dictionary<string, List<string>> Metrics { get; } = new Dictionary<string, List<string>>();

        /// <summary>Listens on 127.0.0.1 at port (0 picks a free one, read back from Port).</summary>
        public LddSensor(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public void Dispose() => _listener.Stop();

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new System.IO.StreamReader(stream, Encoding.UTF8);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string reply;
                        lock (_state) reply = Answer(line);
                        byte[] data = Encoding.UTF8.GetBytes(reply);
                        stream.Write(data, 0, data.Length);
                    }
                }
                catch (System.IO.IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        private static string Reply(string status, string payload = null, IEnumerable<string> lines = null)
        {
            var text = new StringBuilder(status + "\r\n");
            if (payload != null) text.Append(payload + "\r\n");
            foreach (string item in lines ?? Enumerable.Empty<string>()) text.Append(item + "\r\n");
            return text.ToString();
        }

        private static string Ok(string payload, IEnumerable<string> lines = null) => Reply(ACK, payload, lines);

        /// <summary>Header item (the item count) first, then the items, separated by LF.</summary>
        private static string Items(IList<string> items) => string.Join("\n", new[] { items.Count.ToString() }.Concat(items));

        private string RemoteModeText() =>
            !InRemoteMode ? "OFF" : RemoteModeType == "Job" ? "Remote Job Mode" : "Remote Sequence Mode";

        private string Answer(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            string[] args = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int number;

            switch (command)
            {
                case "add_serial_number":
                    if (arg == "") return Reply(NAV);
                    if (!SerialNumbers.Contains(arg)) SerialNumbers.Add(arg);
                    return Ok(arg);
                case "get_serial_number":
                    if (arg == "")
                        return SerialNumbers.Count == 0 ? Reply(NAV) : Ok(SerialNumbers.Last());
                    return SerialNumbers.Contains(arg) ? Ok(arg) : Reply(NAV);
                case "clear_serial_number":
                    if (arg == "")
                    {
                        SerialNumbers.Clear();
                        return Ok("Serial Numbers Cleared");
                    }
                    if (args.Length != 2 || args[0] != "-e" || !SerialNumbers.Remove(args[1])) return Reply(NAV);
                    return Ok(args[1]);
                case "get_lv_ref_plane_pos":
                    return Ok(RefPlanePos.ToString());
                case "set_lv_ref_plane_pos":
                    if (!int.TryParse(arg, out number) || number < 0 || number > 8191) return Reply(NAV);
                    RefPlanePos = number;
                    return Ok(arg);
                case "get_error":
                    return Error == 0 ? Reply(NAV) : Ok(Error.ToString());
                case "clear_error":
                    if (Error == 0) return Reply(NAV);
                    Error = 0;
                    return Ok("Error Cleared");
                case "start_software":
                    SoftwareRunning = true;
                    return Ok("Starting Software");
                case "exit_software":
                    SoftwareRunning = false;
                    return Ok("Exiting Software");
                case "Restart_software":
                    SoftwareRunning = true;
                    return Ok("Restarting Software");
                case "get_software_running":
                    return Ok(SoftwareRunning ? "1" : "0");
                case "shutdown_computer":
                    SoftwareRunning = false;
                    return Ok("Shutting Down Computer");
                case "restart_computer":
                    SoftwareRunning = false;
                    return Ok("Restarting Computer");
                case "set_sequence_file":
                    if (arg == "") return Reply(NAV);
                    SequenceFile = arg;
                    return Ok(arg);
                case "get_remote_mode":
                    return Ok(RemoteModeText());
                case "set_remote_mode_type":
                    if (arg != "Job" && arg != "Sequence") return Reply(NAV);
                    RemoteModeType = arg;
                    return Ok(arg);
                case "enter_remote_mode":
                    InRemoteMode = true;
                    SystemState = "Ready for Command";
                    return Ok(RemoteModeText());
                case "exit_remote_mode":
                    if (!InRemoteMode) return Reply(NRM);
                    InRemoteMode = false;
                    return Ok("OFF");
                case "Start":
                    if (!InRemoteMode) return Reply(NRM);
                    if (arg == "") return Reply(NAV);
                    SystemState = "Waiting for Trigger";
                    return Ok(arg);
                case "Stop":
                    if (!InRemoteMode) return Reply(NRM);
                    SystemState = "Ready for Command";
                    return Ok("Stopped");
                case "get_last_job_result":
                    if (JobResults.Count == 0) return Reply(NAV);
                    return Ok(Items(JobResults), JobResults);
                case "get_last_job_fail_codes":
                    if (JobResults.Count == 0) return Reply(NAV);
                    return Ok(Items(JobFailCodes), JobFailCodes);
                case "get_last_sequence_result":
                    // There is no sequence to report on in remote job mode.
                    if (RemoteModeType == "Job") return Reply(INV);
                    return SequenceResult == "" ? Reply(NAV) : Ok(Items(new[] { SequenceResult }));
                case "get_last_job_metric":
                    return JobMetric(args);
                case "get_system_state":
                    return Ok(SystemState);
                case "get_waiting_for_trigger":
                    return Ok(SystemState == "Waiting for Trigger" ? "TRUE" : "FALSE");
                case "get_ready_for_command":
                    return Ok(SystemState == "Ready for Command" ? "TRUE" : "FALSE");
                case "get_location_in_sequence":
                case "get_current_remote_acquisition":
                case "get_current_number_of_elements":
                case "get_last_number_of_elements":
                    return Ok(JobResults.Count.ToString());
                case "get_job_parameter":
                    if (args.Length != 2) return Reply(NAV);
                    if (args[1] == "FileName") return Ok(args[0]);
                    return JobParameters.TryGetValue(args[0] + " " + args[1], out string value) ? Ok(value) : Reply(NAV);
                case "set_job_parameter":
                    if (args.Length != 3 || args[1] == "FileName") return Reply(NAV);
                    JobParameters[args[0] + " " + args[1]] = args[2];
                    return Ok(args[2]);
                default:
                    return Reply(INV);
            }
        }

        /// <summary>
        /// "CODE-METRIC" gives one item a value, "-e n" only the n-th (from 1); "-m A,B,..." gives one
        /// item a metric with its values joined by commas.
        /// </summary>
        private string JobMetric(string[] args)
        {
            if (args.Length == 2 && args[0] == "-m")
            {
                var lines = new List<string>();
                foreach (string key in args[1].Split(','))
                {
                    if (!Metrics.TryGetValue(key, out List<string> values)) return Reply(NAV);
                    lines.Add(string.Join(",", values));
                }
                return Ok(Items(lines));
            }
            if (args.Length == 0 || !Metrics.TryGetValue(args[0], out List<string> metric)) return Reply(NAV);
            if (args.Length == 1) return Ok(Items(metric));
            if (args.Length == 3 && args[1] == "-e" && int.TryParse(args[2], out int element) && element >= 1 && element <= metric.Count)
                return Ok(Items(new[] { metric[element - 1] }));
            return Reply(NAV);
        }
    }
}
