using System;
using System.Collections.Generic;
using AuroraOCT.EVRARIA;
using AuroraStubs;
using Xunit;

namespace AuroraOCT.Tests
{
    /// <summary>The LDD700 driver's calls beyond the IOCT contract, against the sensor stand-in.</summary>
    public class LddDriverTests : IDisposable
    {
        private readonly LddSensor _sensor = new LddSensor(0);
        private readonly LDD700 _ldd = new LDD700("oct", false);

        public LddDriverTests()
        {
            Assert.Equal(0, _ldd.Open(OctSensorTests.SensorConfig(_sensor.Port)));
        }

        public void Dispose()
        {
            _ldd.DisConnect();
            _sensor.Dispose();
        }

        [Fact]
        public void SerialNumbersAreClearedOneOrAllAndTheCurrentOneRead()
        {
            _ldd.add_serial_number("3");
            _ldd.add_serial_number("4");

            Assert.Equal(0, _ldd.get_serial_number(out string current));
            Assert.Equal("4", current);
            Assert.Equal(0, _ldd.clear_serial_number(3));
            Assert.Equal(new[] { "4" }, _sensor.SerialNumbers);
            Assert.Equal(3, _ldd.clear_serial_number(3));
            Assert.Equal(0, _ldd.clear_serial_number());
            Assert.Empty(_sensor.SerialNumbers);
            Assert.Equal(3, _ldd.get_serial_number(out current));
        }

        [Fact]
        public void ReferencePlanePositionIsSetWithinItsRange()
        {
            Assert.Equal(0, _ldd.set_lv_ref_plane_pos(100));
            Assert.Equal(100, _sensor.RefPlanePos);
            Assert.Equal(3, _ldd.set_lv_ref_plane_pos(9000));
            Assert.Equal(0, _ldd.get_lv_ref_plane_pos(out int position));
            Assert.Equal(100, position);
        }

        [Fact]
        public void ErrorIsReadAndCleared()
        {
            _sensor.Error = 7;
            Assert.Equal(0, _ldd.get_error(out int code));
            Assert.Equal(7, code);

            Assert.Equal(0, _ldd.clear_error(out bool cleared));
            Assert.True(cleared);
            Assert.Equal(0, _sensor.Error);
            Assert.Equal(0, _ldd.get_error(out code));
            Assert.Equal(0, code);

            _ldd.DisConnect();
            Assert.Equal(2, _ldd.clear_error(out cleared));
            Assert.False(cleared);
        }

        [Fact]
        public void OperatorPointIsExitedRestartedAndQueried()
        {
            Assert.Equal(0, _ldd.exit_software());
            Assert.Equal(0, _ldd.get_software_running(out bool running));
            Assert.False(running);

            Assert.Equal(0, _ldd.Restart_software(out bool restarted));
            Assert.True(restarted);
            Assert.Equal(0, _ldd.get_software_running(out running));
            Assert.True(running);

            Assert.Equal(0, _ldd.shutdown_computer());
            Assert.Equal(0, _ldd.restart_computer());
        }

        [Fact]
        public void RemoteModeStartsBySlotAndExits()
        {
            Assert.Equal(5, _ldd.exit_remote_mode());
            Assert.Equal(0, _ldd.enter_remote_mode());
            Assert.Equal(0, _ldd.start(2));
            Assert.Equal(0, _ldd.exit_remote_mode());
            Assert.Equal(0, _ldd.get_remote_mode(out int mode));
            Assert.Equal(0, mode);
        }

        [Fact]
        public void RemoteModeTypeOutsideJobAndSequenceIsRefusedBeforeSending()
        {
            _ldd.DisConnect();

            Assert.Equal(2, _ldd.set_remote_mode_type(5));
            Assert.Equal(-1, _ldd.set_remote_mode_type(1));
        }

        [Fact]
        public void StatusQueriesAnswerFromTheSensorState()
        {
            _sensor.SystemState = "Waiting for Trigger";
            _sensor.JobResults.AddRange(new[] { "OK", "OK" });

            Assert.Equal(0, _ldd.get_waiting_for_trigger(out bool waiting));
            Assert.True(waiting);
            Assert.Equal(0, _ldd.get_ready_for_command(out bool ready));
            Assert.False(ready);
            Assert.Equal(0, _ldd.get_location_in_sequence(out int location));
            Assert.Equal(2, location);
            Assert.Equal(0, _ldd.get_current_remote_acquisition(out int acquisition));
            Assert.Equal(2, acquisition);
            Assert.Equal(0, _ldd.get_current_number_of_elements(out int current, true));
            Assert.Equal(2, current);
            Assert.Equal(0, _ldd.get_last_number_of_elements(out int last));
            Assert.Equal(2, last);
        }

        [Fact]
        public void JobParametersAreSetAndReadAsTextAndNumber()
        {
            Assert.Equal(0, _ldd.set_job_parameter("job1", "WeldSpeed", "120", out int set));
            Assert.Equal(120, set);
            Assert.Equal(0, _ldd.get_job_parameter("job1", "WeldSpeed", out int speed));
            Assert.Equal(120, speed);
            Assert.Equal(3, _ldd.get_job_parameter("job1", "TiltAngle", out speed));

            Assert.Equal(0, _ldd.get_job_parameter("job1", "FileName", out string name));
            Assert.Equal("job1", name);
            Assert.Equal(2, _ldd.get_job_parameter("job1", "FileName", out int _));
        }

        [Fact]
        public void MetricElementAndSequenceResultGrade()
        {
            _sensor.Metrics["KHD-FTAVG"] = new List<string> { "40", "50" };

            // Elements count from 1, so element 2 of ["40", "50"] gives only "50". Element 3 is
            // past the two values and gets NAV.
            Assert.Equal(0, _ldd.get_last_job_metric("KHD", "FTAVG", out List<string> values, 2));
            Assert.Equal(new[] { "50" }, values);
            Assert.Equal(3, _ldd.get_last_job_metric("KHD", "FTAVG", out values, 3));
            Assert.Empty(values);

            _sensor.SequenceResult = "NOQA";
            Assert.Equal(0, _ldd.get_last_seqeunce_result(out eLDDResult grade));
            Assert.Equal(eLDDResult.NOQA, grade);
        }
    }
}
