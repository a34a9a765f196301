using System;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Aurora;
using Aurora.Api.Manager;
using AuroraOCT.Views;
using AuroraStubs;
using Xunit;

namespace AuroraOCT.Tests
{
    /// <summary>The manual panel's view model as the panel creates it, its commands run as its buttons do.</summary>
    public class ManualPanelTests : IDisposable
    {
        private readonly LddSensor _sensor = new LddSensor(0);
        private readonly OCT _oct = new OCT("oct", isSimul: false);
        private readonly AuroraEnvironment _env = new AuroraEnvironment();
        private readonly StringWriter _dialogs = new StringWriter();
        private readonly TextWriter _console = Console.Out;
        private readonly UCOCTManualMotionViewModel _vm;

        public ManualPanelTests()
        {
            _oct.Activate(OctSensorTests.SensorConfig(_sensor.Port));
            ((DeviceManager)_env.DeviceManager).Register(_oct);
            _vm = new UCOCTManualMotionViewModel(_env, "oct");
            // Console.Out is redirected last, so only text written by the commands under test
            // lands in _dialogs.
            Console.SetOut(_dialogs);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            _oct.Deactivate();
            _sensor.Dispose();
        }

        private string Dialogs() => _dialogs.ToString();

        /// <summary>
        /// Pushes a nested dispatcher frame that processes queued work until a one-shot timer ends
        /// it after ms milliseconds. Pump(500) thus returns after about half a second of
        /// dispatching.
        /// </summary>
        internal static void Pump(int ms)
        {
            var frame = new DispatcherFrame();
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(ms) };
            timer.Tick += (s, e) => { timer.Stop(); frame.Continue = false; };
            timer.Start();
            Dispatcher.PushFrame(frame);
        }

        [Fact]
        public void SerialNumberIsAddedThenChecked()
        {
            _vm.CMD_AddSerialNumber.Execute(null);
            Assert.Contains("Fail: SerialNumber is empty", Dialogs());

            _vm.strCellSerialNumber = "7";
            _vm.CMD_AddSerialNumber.Execute(null);
            Assert.Contains("7", _sensor.SerialNumbers);
            _vm.CMD_CheckSerialNumber.Execute(null);
            Assert.Contains("Success: 7 SerialNumber is registered", Dialogs());

            _vm.strCellSerialNumber = "8";
            _vm.CMD_CheckSerialNumber.Execute(null);
            Assert.Contains("Fail: 8 SerialNumber is not registered", Dialogs());
        }

        [Fact]
        public void SerialNumbersAreReloadedLookedUpRemovedAndCleared()
        {
            _sensor.SerialNumbers.AddRange(new[] { "5", "6" });

            _vm.CMD_ReloadSerialNumber.Execute(null);
            Assert.Equal(new[] { "6" }, _vm.ListItemSerialNumbers.Select(i => i.Name));
            _vm.CMD_GetSerialNumberFromFile.Execute(null);
            Assert.Equal(new[] { "6" }, _vm.ListItemLDDSerialNumbers.Select(i => i.Name));

            _vm.strCellSerialNumber = "6";
            _vm.CMD_RemoveSerialNumber.Execute(null);
            Assert.Equal(new[] { "5" }, _sensor.SerialNumbers);
            Assert.Empty(_vm.ListItemSerialNumbers);
            Assert.Empty(_vm.ListItemLDDSerialNumbers);

            _vm.strCellSerialNumber = "x6";
            _vm.CMD_RemoveSerialNumber.Execute(null);
            Assert.Contains("Fail: x6 SerialNumber Remove is Failed.", Dialogs());

            _vm.CMD_ReloadSerialNumber.Execute(null);
            _vm.CMD_ClearSerialNumber.Execute(null);
            Assert.Empty(_sensor.SerialNumbers);
            Assert.Empty(_vm.ListItemSerialNumbers);
            _vm.CMD_ReloadSerialNumber.Execute(null);
            Assert.Contains("Fail: SerialNumber Reload is Failed.", Dialogs());
        }

        [Fact]
        public void ConnectDisconnectAndStartSoftware()
        {
            _vm.CMD_DisConnect.Execute(null);
            Assert.False(_oct.GetConnected());
            _vm.CMD_Connent.Execute(null);
            Assert.Contains("Success: OCT is Connected.", Dialogs());

            _vm.CMD_StartSW.Execute(null);
            Assert.True(_sensor.SoftwareRunning);
        }

        [Fact]
        public void SequenceCommandsAndLastResultsAreShown()
        {
            _vm.strSequenceFileName = "seq1";
            _vm.CMD_SetSequenceFile.Execute(null);
            Assert.Equal("seq1", _sensor.SequenceFile);
            _vm.CMD_RunSequence.Execute(null);
            Assert.Contains("Fail: Sequence Starting is Failed.", Dialogs());

            _vm.CMD_ENTER_REMOTE.Execute(null);
            _vm.CMD_RunSequence.Execute(null);
            Assert.Equal("Waiting for Trigger", _sensor.SystemState);
            _vm.CMD_StopSequence.Execute(null);
            Assert.Contains("Success: Sequence Stopped.", Dialogs());

            _sensor.SequenceResult = "OK";
            _vm.CMD_GetLastSequenceResult.Execute(null);
            Assert.Equal("OK", _vm.strSequenceResult);

            _sensor.JobResults.AddRange(new[] { "OK", "NOK" });
            _sensor.JobFailCodes.Add("E12");
            _vm.CMD_GetLastJobResult.Execute(null);
            // Each item is followed by ", ", trailing separator included.
            Assert.Equal("OK, NOK, ", _vm.strJobResult);
            Assert.Equal("E12, ", _vm.strJobLastError);
        }

        [Fact]
        public void RemoteCommandsAndRemoteModeText()
        {
            _vm.CMD_GET_REMOTE_MODE.Execute(null);
            Assert.Equal("OFF", _vm.strSequenceResult);

            _vm.CMD_ENTER_REMOTE.Execute(null);
            _vm.CMD_SET_REMOTE_SEQ.Execute(null);
            _vm.CMD_GET_REMOTE_MODE.Execute(null);
            Assert.Equal("Remote Sequence Mode", _vm.strSequenceResult);

            _sensor.RemoteModeType = "Job";
            _vm.CMD_GET_REMOTE_MODE.Execute(null);
            Assert.Equal("Remote Job Mode", _vm.strSequenceResult);

            _vm.CMD_START_SEQ.Execute(null);
            Assert.Equal("Waiting for Trigger", _sensor.SystemState);
            _vm.CMD_STOP_SEQ.Execute(null);
            Assert.Equal("Ready for Command", _sensor.SystemState);
        }

        [Fact]
        public void KhdAndQaReadOuts()
        {
            // All five metrics get the same three values, one of which is not a number.
            foreach (string metric in new[] { "FTAVG", "FTMIN", "FTMAX", "QATDB", "QATDA" })
                _sensor.Metrics["KHD-" + metric] = new[] { "10", "X", "20" }.ToList();

            _vm.CMD_GETKHD.Execute(null);
            Assert.Equal("15, 10, 20, 30, 30", _vm.strSequenceResult);

            _vm.CMD_GETKHD2.Execute(null);
            // CMD_GETKHD2 lists every value of each metric in order, so the same "10, X, 20, "
            // text appears five times.
            Assert.Equal(string.Concat(Enumerable.Repeat("10, X, 20, ", 5)), _vm.strSequenceResult);
        }

        [Fact]
        public void StateRadiosFollowTheSensorWhileVisible()
        {
            _sensor.SystemState = "Waiting for Trigger";
            Assert.False(_vm.bRadioWaitingTrigger);

            _vm.CMD_VisibleChanged.Execute(true);
            Pump(500);
            Assert.True(_vm.bRadioWaitingTrigger);
            Assert.False(_vm.bRadioInitializing);

            _vm.CMD_VisibleChanged.Execute(false);
            Pump(300);
            _sensor.SystemState = "Busy";
            _vm.CMD_OCTStateChanged.Execute("Busy");
            Pump(500);
            Assert.False(_vm.bRadioBusy);
        }

        [Fact]
        public void SimulatedDeviceShowsNoResponse()
        {
            var simulated = new OCT("sim", isSimul: true);
            simulated.Activate(new OCTConfig());
            ((DeviceManager)_env.DeviceManager).Register(simulated);
            var vm = new UCOCTManualMotionViewModel(_env, "sim");

            vm.CMD_VisibleChanged.Execute(true);
            Pump(500);

            Assert.True(vm.bRadioNoRespone);
            Assert.NotNull(new UCOCTDeviceViewModel(_env, "sim"));
        }
    }
}
