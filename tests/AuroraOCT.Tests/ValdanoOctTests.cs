/*
 * Tests the Valdano OCT, which writes control bits, positions and workpiece data as input words of
 * a TruFiber laser core and reads verdicts from the core's read nodes. The constructor replaces
 * the eight axis delegates with closures over shared fields. Each X position read bumps _ticks, so
 * the monitor thread's polling shows up as a count. Streaming tests activate the laser first, then
 * the OCT, and wait until the heading is written. Word(n) reads back input word n from the core.
 */
using System;
using System.Threading;
using Aurora;
using Aurora.Api.Manager;
using AuroraLaser;
using AuroraLaser.Trumpf;
using AuroraOCT.Valdano;
using AuroraOCT.Valdano.Views;
using Xunit;
using Bit = AuroraOCT.Valdano.OCT.eOctControlOutputBit;

namespace AuroraOCT.Tests
{
    /// <summary>The laser-mapped OCT as the host joins it: over a laser, with its eight axis delegates.</summary>
    public class ValdanoOctTests : IDisposable
    {
        private readonly Laser _laser = new Laser("laser");
        private readonly LaserTruFiber _core;
        private readonly Valdano.OCT _oct;
        private int _ticks;
        /// <summary>
        /// A velocity of (3, 4) gives a speed of 5.
        /// </summary>
        private double _velocityX = 3, _velocityY = 4;

        public ValdanoOctTests()
        {
            _core = (LaserTruFiber)_laser.getCore();
            _oct = new Valdano.OCT(_laser) { DeviceId = "valdano" };
            // Every position read moves the A axes by (1, 1) and the B axes by (1, 0).
            _oct.GetAXVelocity = () => _velocityX;
            _oct.GetAYVelocity = () => _velocityY;
            // Interlocked is used because the monitor thread calls this while the test thread
            // reads _ticks.
            _oct.GetAXPosition = () => Interlocked.Increment(ref _ticks);
            _oct.GetAYPosition = () => _ticks;
            _oct.GetBXVelocity = () => _velocityX;
            _oct.GetBYVelocity = () => _velocityY;
            _oct.GetBXPosition = () => Interlocked.Increment(ref _ticks);
            _oct.GetBYPosition = () => 0;
        }

        public void Dispose() => _oct.Deactivate();

        private int Word(int no) => _core.GetWriteInputWord(no);

        private void StreamUntilHeadingIsWritten()
        {
            _laser.Activate(null);
            Assert.Equal(0, _oct.Activate(new Valdano.OCTConfig { UpdateInterval = 10 }));
            // The loop polls at most 200 times, 10 ms apart, and returns even if nothing was
            // written, leaving the assertions to fail.
            for (int i = 0; i < 200 && _oct.GetPositionY() == 0; i++) Thread.Sleep(10);
        }

        [Fact]
        public void PositionStreamWritesSpeedAndHeadingOnLightPathA()
        {
            StreamUntilHeadingIsWritten();

            Assert.Equal(5.0, _oct.GetPositionX());
            // The A axes move (1, 1) per read, which gives a heading of 45 degrees.
            Assert.Equal(45.0, _oct.GetPositionY());
        }

        [Fact]
        public void LightPathBNegatesThePositions()
        {
            // LightPath is set before activation so that the stream reads the B delegates.
            _oct.LightPath = 1;
            StreamUntilHeadingIsWritten();

            // B moves (1, 0), and negating that to (-1, 0) gives 180 degrees.
            Assert.Equal(180.0, _oct.GetPositionY());
        }

        [Fact]
        public void StandstillWritesTheFloor()
        {
            // With zero velocity and a fixed position nothing moves, yet both values read 0.001,
            // which is also nonzero, so the wait loop ends.
            _velocityX = _velocityY = 0;
            _oct.GetAXPosition = () => { Interlocked.Increment(ref _ticks); return 2; };
            _oct.GetAYPosition = () => 2;
            StreamUntilHeadingIsWritten();

            Assert.Equal(0.001, _oct.GetPositionX());
            Assert.Equal(0.001, _oct.GetPositionY());
        }

        [Fact]
        public void InactiveLaserRefusesActivationAndNothingIsMonitored()
        {
            // Without laser activation the OCT returns -2000, and after 100 ms no position
            // delegate has run.
            Assert.Equal(-2000, _oct.Activate(new Valdano.OCTConfig { UpdateInterval = 10 }));
            Thread.Sleep(100);

            Assert.False(_oct.IsActivated);
            Assert.Equal(0, _ticks);
        }

        [Fact]
        public void DeactivationStopsMonitoring()
        {
            StreamUntilHeadingIsWritten();
            _oct.Deactivate();
            // _ticks is snapshotted after Deactivate, so an unchanged count 100 ms later shows
            // polling has stopped.
            int ticks = _ticks;
            Thread.Sleep(100);

            Assert.Equal(ticks, _ticks);
        }

        [Fact]
        public void TriggerBitsAreSetAndReadBackAndReadyWordClearsTheRest()
        {
            // Activate's result is not checked and the laser is never activated here, yet the word
            // writes below still reach the core.
            _oct.Activate(new Valdano.OCTConfig());
            _oct.SetPreTrigger(true);
            _oct.SetPosGen(true);
            Assert.True(_oct.IsPreTrigger());
            Assert.False(_oct.IsInTrigger());
            // Setting both bits gives 0x8001 in word 17: one call sets bit 0 and the other sets
            // bit 15.
            Assert.Equal(0x8001, Word(17));

            // Word 17 is preloaded with 0x00F0 to show that SetOctReady overwrites the whole word,
            // leaving only 0x0002.
            _core.SetData(17, 0x00F0);
            _oct.SetOctReady(false, true, false);
            Assert.Equal(0x0002, Word(17));

            _oct.SetInquiry1(true);
            _oct.SetLightPath(2);
            Assert.Equal(1, Word(7));
            Assert.Equal(2, Word(13));
        }

        [Fact]
        public void SerialNumberAndIdFillFourWordsEach()
        {
            _oct.Activate(new Valdano.OCTConfig());
            // Each word holds two ASCII characters with the first in the high byte, so "AB"
            // becomes 0x4142 and the rest is padded with zeros.
            _oct.SetWorkPieceSerialNo("AB");
            _oct.SetWorkPieceID("ABCDEFGH");
            Assert.Equal(new[] { 0x4142, 0, 0, 0 }, new[] { Word(22), Word(23), Word(24), Word(25) });
            Assert.Equal(new[] { 0x4142, 0x4344, 0x4546, 0x4748 }, new[] { Word(26), Word(27), Word(28), Word(29) });

            // Nine characters do not fit in four words, so all four are cleared.
            _oct.SetWorkPieceID("ABCDEFGHI");
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Word(26), Word(27), Word(28), Word(29) });
        }

        [Fact]
        public void SeamAndPartVerdictsFollowTheirPrecedence()
        {
            _oct.Activate(new Valdano.OCTConfig());
            // With no read bits set, the seam verdict is ProcedureFaultSeam with false.
            Assert.Equal((Bit.ProcedureFaultSeam, false), _oct.GetSeamResult());

            // Bits 2, 3, 5 and 9 of OW07 give SeamOk and PartNok, while bit 8 alone gives
            // ProcedureFaultSeam with true.
            _core.ReadNode[csReadNodeNo.OW07].n16Ret = (1 << 2) | (1 << 3) | (1 << 5) | (1 << 9);
            Assert.Equal((Bit.SeamOk, true), _oct.GetSeamResult());
            Assert.Equal((Bit.PartNok, true), _oct.GetPartResult());

            _core.ReadNode[csReadNodeNo.OW07].n16Ret = 1 << 8;
            Assert.Equal((Bit.ProcedureFaultSeam, true), _oct.GetSeamResult());
        }

        [Fact]
        public void PositionReadsBackTruncatedToThreeDecimals()
        {
            _oct.Activate(new Valdano.OCTConfig());
            // 100 is stored in thousandths as 100000 = 0x186A0, with the low word 0x86A0 in word
            // 18 and the high word 1 in word 19.
            _oct.SetPositionX(100);
            Assert.Equal(new[] { 0x86A0, 1 }, new[] { Word(18), Word(19) });
            _oct.SetPositionY(12.3456);
            // 12.3456 is truncated, not rounded, to 12.345.
            Assert.Equal(12.345, _oct.GetPositionY());
        }

        [Fact]
        public void PanelWritesItsTogglesAndRefreshesItsIndicatorsWhileVisible()
        {
            _laser.Activate(null);
            // Monitoring is off so that the stream does not overwrite the position that the panel
            // writes.
            _oct.Activate(new Valdano.OCTConfig { IsMonitoringStart = false });
            var env = new AuroraEnvironment();
            ((DeviceManager)env.DeviceManager).Register(_oct);
            var vm = new UCValdanoOCTViewModel(env, "valdano");

            vm.InTrigger = true;
            vm.LightPath = 1;
            vm.PositionX = 7;
            _oct.LightPath = 1;
            // The toggle writes word 17 right away, but IsInTrigger stays false until the panel
            // refreshes.
            Assert.Equal(0x0002, Word(17));
            Assert.Equal(1, Word(13));
            Assert.False(vm.IsInTrigger);

            // The indicators refresh only while the panel is visible, so pumping for 300 ms
            // between show and hide lets them update.
            vm.CMD_VisibleChanged.Execute(true);
            ManualPanelTests.Pump(300);
            vm.CMD_VisibleChanged.Execute(false);

            Assert.True(vm.IsInTrigger);
            Assert.Equal(7.0, vm.getPositionX);
            Assert.Equal(1, vm.LightPathFromLaser);
        }
    }
}
