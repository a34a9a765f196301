/*
 * Runs the non-simulated OCT against an LddSensor listening on a local port. Each test checks that
 * an OCT call shows up in the sensor's state, or that state set on the sensor comes back through
 * the OCT's return codes and out values. The constructor gives each test a fresh sensor and an OCT
 * already activated against it. Dispose deactivates the OCT before disposing the sensor, so tests
 * that tear down early see those steps repeated on objects already torn down.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using AuroraStubs;
using Xunit;

namespace AuroraOCT.Tests
{
    /// <summary>An OCT activated as the host does, with the LDD700 driver talking to the sensor stand-in.</summary>
    public class OctSensorTests : IDisposable
    {
        /// <summary>
        /// The sensor is built with 0, and its listening port is read back from Port, so activation
        /// connects to whatever port the sensor reports.
        /// </summary>
        private readonly LddSensor _sensor = new LddSensor(0);
        /// <summary>
        /// With isSimul false, Activate goes through the driver and opens a socket, unlike the
        /// simulated path in SimulationTests.
        /// </summary>
        private readonly OCT _oct = new OCT("oct", isSimul: false);

        public OctSensorTests()
        {
            // Activating here means every test starts connected, and a failed connect fails every
            // test in the class.
            Assert.Equal(0, _oct.Activate(SensorConfig(_sensor.Port)));
        }

        /// <summary>
        /// Only the loopback address and the port are set; every other field keeps its OCTConfig
        /// default.
        /// </summary>
        internal static OCTConfig SensorConfig(int port)
        {
            var config = new OCTConfig();
            config.SocketConfig.IpAddress = "127.0.0.1";
            config.SocketConfig.Port = port;
            return config;
        }

        /// <summary>
        /// The OCT goes first so that its disconnect happens while the sensor is still listening.
        /// </summary>
        public void Dispose()
        {
            _oct.Deactivate();
            _sensor.Dispose();
        }

        [Fact]
        public void ActivationConnectsAndDeactivationDisconnects()
        {
            Assert.True(_oct.IsActivated);
            Assert.True(_oct.GetConnected());

            _oct.Deactivate();

            Assert.False(_oct.GetConnected());
            // Once deactivated, calls that need the connection answer -1.
            Assert.Equal(-1, _oct.AddWorkPieceID("A1"));
        }

        [Fact]
        public void ActivationWithNoSensorListeningFails()
        {
            // The port is captured before disposal, because nothing listens on it afterwards, and
            // activating a second OCT there must return -1.
            int port = _sensor.Port;
            _oct.Deactivate();
            _sensor.Dispose();

            Assert.Equal(-1, new OCT("other", isSimul: false).Activate(SensorConfig(port)));
        }

        [Fact]
        public void WorkPieceSerialNumbersAreAddedCheckedAndLookedUp()
        {
            Assert.Equal(0, _oct.AddWorkPieceID("A1"));
            Assert.Contains("A1", _sensor.SerialNumbers);

            Assert.Equal(0, _oct.CheckWorkPieceID("A1"));
            // An unknown serial gives -1 from CheckWorkPieceID, but get_serial_number reports the
            // same case as 3 with an empty string.
            Assert.Equal(-1, _oct.CheckWorkPieceID("B2"));

            Assert.Equal(0, _oct.get_serial_number("A1", out string serial));
            Assert.Equal("A1", serial);
            Assert.Equal(3, _oct.get_serial_number("B2", out serial));
            Assert.Equal("", serial);
        }

        [Fact]
        public void ConnectionOpensAgainAfterDisconnect()
        {
            _oct.DisConnect();
            Assert.False(_oct.GetConnected());
            Assert.Equal(-1, _oct.start_software());

            // Open with the OCT's own Config reconnects without a new Activate.
            Assert.Equal(0, _oct.Open(_oct.Config));
            Assert.True(_oct.GetConnected());
        }

        [Fact]
        public void StartSoftwareStartsTheOperatorSoftware()
        {
            Assert.Equal(0, _oct.start_software());
            Assert.True(_sensor.SoftwareRunning);
        }

        [Fact]
        public void SequenceRunsOnlyInRemoteModeAndReportsItsResult()
        {
            Assert.Equal(0, _oct.set_sequence_file("seq1"));
            Assert.Equal("seq1", _sensor.SequenceFile);

            // Start is refused with 5 until EnterRemoteMode succeeds, and the same call then
            // returns 0.
            Assert.Equal(5, _oct.start("seq1"));
            Assert.Equal(0, _oct.EnterRemoteMode(30000));
            Assert.Equal(0, _oct.start("seq1"));
            Assert.Equal(2, _oct.GetStatus());
            Assert.Equal(0, _oct.stop());
            Assert.Equal(1, _oct.GetStatus());

            // With no result on the sensor the call gives 3 and an empty string, and once
            // SequenceResult is set it gives 0 and that text.
            Assert.Equal(3, _oct.get_last_seqeunce_result(out string result));
            Assert.Equal("", result);
            _sensor.SequenceResult = "NOK";
            Assert.Equal(0, _oct.get_last_seqeunce_result(out result));
            Assert.Equal("NOK", result);

            // When the sensor's remote mode type is "Job", the sequence result is refused with 2.
            _sensor.RemoteModeType = "Job";
            Assert.Equal(2, _oct.get_last_seqeunce_result(out result));
        }

        [Fact]
        public void JobResultsAndFailCodesComeBackAsLists()
        {
            // Empty lists on the sensor give 3 and an empty list, not the null that the simulated
            // OCT returns.
            Assert.Equal(3, _oct.get_last_job_result(out List<string> results));
            Assert.Empty(results);

            _sensor.JobResults.AddRange(new[] { "OK", "NOK" });
            _sensor.JobFailCodes.Add("E12");

            Assert.Equal("OK", _oct.GetResult());
            Assert.Equal(0, _oct.get_last_job_result(out results));
            // Each list arrives with a trailing empty entry: two job results become three entries,
            // and one fail code becomes two.
            Assert.Equal(new[] { "OK", "NOK", "" }, results);
            Assert.Equal(0, _oct.get_last_job_fail_codes(out List<string> codes));
            Assert.Equal(new[] { "E12", "" }, codes);
        }

        [Fact]
        public void RemoteModeIsEnteredTypedReadAndStartsAProgram()
        {
            // Remote control reads 0 even after SetRemoteControl(1) returns 0, and reads 1 only
            // once EnterRemoteMode has run.
            Assert.Equal(0, _oct.GetRemoteControl());
            Assert.Equal(0, _oct.SetRemoteControl(1));
            Assert.Equal(0, _oct.EnterRemoteMode(30000));
            Assert.Equal(1, _oct.GetRemoteControl());
            Assert.Equal(0, _oct.SetRemoteControl(2));
            Assert.Equal(2, _oct.GetRemoteControl());

            Assert.Equal(0, _oct.SetProgram(1));
            Assert.Equal("Waiting for Trigger", _sensor.SystemState);
        }

        [Fact]
        public void StatusCodeFollowsTheSystemStateText()
        {
            // GetStatus maps "Busy" to 0 and "Ready for Command" to 1, while get_system_state
            // passes the text through unchanged.
            _sensor.SystemState = "Busy";
            Assert.Equal(0, _oct.GetStatus());
            Assert.Equal(0, _oct.get_system_state(out string state));
            Assert.Equal("Busy", state);

            _sensor.SystemState = "Ready for Command";
            Assert.Equal(1, _oct.GetStatus());
        }

        [Fact]
        public void KhdMetricsLeaveOutXEntries()
        {
            _sensor.Metrics["KHD-FTAVG"] = new List<string> { "40", "X", "51" };
            _sensor.Metrics["KHD-FTMIN"] = new List<string> { "30", "X", "12" };
            _sensor.Metrics["KHD-FTMAX"] = new List<string> { "30", "X", "12" };
            _sensor.Metrics["KHD-QATDB"] = new List<string> { "3", "X", "4" };
            _sensor.Metrics["KHD-QATDA"] = new List<string> { "X" };

            // X entries are skipped: the average is (40 + 51) / 2 = 45.5, the minimum of 30 and 12
            // is 12, and the maximum is 30.
            Assert.Equal("45.5", _oct.GetKHD_AVG());
            Assert.Equal("12", _oct.GetKHD_MIN());
            Assert.Equal("30", _oct.GetKHD_MAX());
            // LowSum adds the QATDB values, 3 + 4 = 7, and HighSum is "0" because QATDA holds only
            // X.
            Assert.Equal("7", _oct.GetKHD_LowSum());
            Assert.Equal("0", _oct.GetKHD_HighSum());
            // Total joins the five lists in the order FTAVG, FTMIN, FTMAX, QATDB, QATDA, keeping
            // the X entries.
            Assert.Equal(new[] { "40", "X", "51", "30", "X", "12", "30", "X", "12", "3", "X", "4", "X" }, _oct.GetKHD_Total());
        }

        [Fact]
        public void KhdMetricsReadZeroWhenTheSensorHasNone()
        {
            _sensor.Metrics["KHD-FTAVG"] = new List<string> { "X", "X" };

            Assert.Equal("0", _oct.GetKHD_AVG());
            Assert.Equal("0", _oct.GetKHD_MIN());
            // When no list has a usable value, Total is empty and does not list the X entries.
            Assert.Empty(_oct.GetKHD_Total());
        }

        [Fact]
        public void SaveMetaDataWritesTheWeldsUnderDataPath()
        {
            string folder = Path.Combine(ConfigurationManager.AppSettings.Get("DATA_PATH"), "_device", "_scanner", "Record", "Metadata");
            // The folder is emptied and recreated so that Single() finds exactly the one
            // Metadata_*.xml this call writes.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);

            _oct.SaveMetaData(new List<string> { "a", "b", "c" }, new List<string> { "Line", "Dot", "Arc" }, new List<int> { 1, 2, 3 });

            var dom = new XmlDocument();
            dom.Load(Directory.GetFiles(folder, "Metadata_*.xml").Single());
            // The ".." step only reaches MetaData from an existing ScannerProperties node, so the
            // query also requires that element.
            var welds = dom.SelectNodes("/MetaData/ScannerProperties/../Sequences/Sequence/Welds/Weld").Cast<XmlNode>().ToList();
            // The Dot weld is left out, and the kept welds are named Line1 and Arc2.
            Assert.Equal(new[] { "Line1", "Arc2" }, welds.Select(w => w["WeldName"].InnerText));
            // The compared GUID tails, 0000 and 0002, match the input positions 0 and 2 of the
            // kept welds.
            Assert.Equal(new[] { "0000", "0002" }, welds.Select(w => w["WeldGUID"].InnerText.Substring(28)));
        }
    }
}
