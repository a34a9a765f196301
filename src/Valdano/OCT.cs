/*
 * Feeds an OCT sensor's motion data into a laser core's I/O words and reads the sensor's result
 * bits back from that core. DoActivate stores the config and the laser core. When the laser is
 * activated and monitoring is enabled, it also registers UpdatePosition as the periodic monitoring
 * callback at the configured interval. Each tick samples velocity and position through
 * caller-assigned delegates, chosen by LightPath, and writes the speed magnitude and the heading
 * from AngleTracker into two word pairs scaled by 1000. Other members pack workpiece strings into
 * four words, set or test trigger bits in the control word, and decode seam and part results from
 * the read-side output word.
 */
using AuroraLaser;
using AuroraLaser.Trumpf;
using System;
using Aurora.Api;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using System.Windows;
using System.Linq;

namespace AuroraOCT.Valdano
{
    public class OCT : Device
    {
        /// <summary>
        /// Parameterless sampler the owner assigns so UpdatePosition can pull one axis reading per
        /// tick.
        /// </summary>
        public delegate double getDouble();


        private Laser _laser;
        /// <summary>
        /// Target of every read and write in this class; it is assigned only in DoActivate, so the
        /// word accessors need activation first.
        /// </summary>
        private LaserTruFiber _core;
        /// <summary>
        /// Filled by an as-cast in DoActivate, so it is null when the supplied config is not an
        /// OCTConfig.
        /// </summary>
        private OCTConfig _config;

        /// <summary>
        /// Values are bit positions inside the control word at VLCKcontrolIW; 15 selects the top
        /// bit of a 16-bit word.
        /// </summary>
        public enum eOctControlInputBit
        {
            PreTrigger = 0,
            InTrigger = 1,
            PosGen = 15

        }

        /// <summary>
        /// Values are bit positions inside the read-side word ReadNode[OutputWord]; the getters
        /// test them with a mask of 1 &lt;&lt; value.
        /// </summary>
        public enum eOctControlOutputBit
        {
            SensoricReady = 0,
            MeasureActive = 1,
            SeamOk = 2,
            SeamNok = 3,

            PartOk = 4,
            PartNok = 5,

            ProcedureFaultSeam = 8,
            ProcedureFaultPart = 9,
        }

        /// <summary>
        /// A-set samplers, used when LightPath is 0; UpdatePosition invokes them directly, so they
        /// must be assigned before monitoring starts.
        /// </summary>
        public OCT.getDouble GetAXVelocity;
        public OCT.getDouble GetAXPosition;
        public OCT.getDouble GetAYVelocity;
        public OCT.getDouble GetAYPosition;
        /// <summary>
        /// B-set samplers, used for any nonzero LightPath; their position readings are negated
        /// before tracking.
        /// </summary>
        public OCT.getDouble GetBXVelocity;
        public OCT.getDouble GetBXPosition;
        public OCT.getDouble GetBYVelocity;
        public OCT.getDouble GetBYPosition;

        /// <summary>
        /// Only chooses the sampler set in UpdatePosition; SetLightPath writes a core word and does
        /// not change this property.
        /// </summary>
        public int LightPath { get; set; }

        private Logger _log = new Logger("OCT");

        /// <summary>
        /// Keeps the previous position across ticks, so the first tick after construction yields no
        /// heading.
        /// </summary>
        private AngleTracker _tracker = new AngleTracker();

        public OCT(Laser laser)
        {

            _laser = laser;
        }

        /// <summary>
        /// Returns OK when the laser is activated and -2000 otherwise. Config and core are stored
        /// in both cases, but the monitoring callback is registered and started only when the laser
        /// is activated and IsMonitoringStart is true.
        /// </summary>
        protected override int DoActivate(IDeviceConfig config)
        {
            _config = config as OCTConfig;
            _core = _laser.getCore() as LaserTruFiber;

            if (_laser.IsActivated && _config.IsMonitoringStart)
            {
                SetMonitoringService(UpdatePosition, _config.UpdateInterval, true);
                StartMonitoringService();
            }

            return _laser.IsActivated ? (int)ErrCode.OK : -2000;
        }

        protected override int DoDeactivate()
        {
            StopMonitoringService();
            return (int)ErrCode.OK;
        }

        private void UpdatePosition()
        {
            double AXV = 0;
            double AYV = 0;
            double AXP = 0;
            double AYP = 0;

            if (LightPath == 0)
            {
                AXV = GetAXVelocity();
                AYV = GetAYVelocity();
                AXP = GetAXPosition();
                AYP = GetAYPosition();
            }
            else
            {
                AXV = GetBXVelocity();
                AYV = GetBYVelocity();
                // Negating both coordinates reverses every displacement, so the reported heading
                // shifts by 180 degrees: a 45 degree move on path 0 reads as 225 on the B path.
                AXP = -GetBXPosition();
                AYP = -GetBYPosition();
            }

            // Example: AXV = 3 and AYV = 4 give MagV = 5, which SetPositionX stores as 5000.
            double MagV = Math.Sqrt(AXV * AXV + AYV * AYV);
            // Speeds below 0.001 are raised to 0.001, so a stopped axis is written as 1 rather
            // than 0.
            double cutMagV = MagV < 0.001 ? 0.001 : MagV;
            SetPositionX(cutMagV);

            // The tracker returns null on its first call, and the Y word pair then keeps its
            // previous content. With no movement since the last tick, Atan2(0, 0) gives 0, which
            // the floor below turns into 0.001.
            var Disp = _tracker.UpdatePosition(AXP, AYP);
            if (Disp != null)
            {
                cutMagV = Disp.Value.angleDeg < 0.001 ? 0.001 : Disp.Value.angleDeg;
                SetPositionY(cutMagV);
            }

        }

        #region // MC -> OCT OutputWord

        /// <summary>
        /// Rebuilds an unsigned 32-bit number from the low word at XPosIW_2W and the high word
        /// after it, then divides by 1000; low 5000 and high 0 give 5.0. The ushort casts drop any
        /// sign extension of each word, and the values UpdatePosition writes are non-negative.
        /// </summary>
        public double GetPositionX()
        {
            int lowWord = _core.GetWriteInputWord(_config.XPosIW_2W);
            int highWord = _core.GetWriteInputWord(_config.XPosIW_2W + 1);

            uint X1000 = ((uint)(ushort)highWord << 16) | (ushort)lowWord;

            return (double)X1000 / 1000;
        }
        /// <summary>
        /// Same decoding as GetPositionX, for the word pair starting at YPosIW_2W.
        /// </summary>
        public double GetPositionY()
        {
            int lowWord = _core.GetWriteInputWord(_config.YPosIW_2W);
            int highWord = _core.GetWriteInputWord(_config.YPosIW_2W + 1);

            uint Y1000 = ((uint)(ushort)highWord << 16) | (ushort)lowWord;

            return (double)Y1000 / 1000;
        }

        /// <summary>
        /// Writes 1 or 0 as the whole of core word 7, not as a single bit.
        /// </summary>
        public void SetInquiry1(bool on) => _core.SetData(7, on ? 1 : 0);

        /// <summary>
        /// Scales by 1000 and truncates toward zero, so 12.3456 becomes 12345.
        /// </summary>
        public void SetPositionX(double pos) => _core.SetDWord(_config.XPosIW_2W, (int)(pos * 1000));
        public void SetPositionY(double pos) => _core.SetDWord(_config.YPosIW_2W, (int)(pos * 1000));

        /// <summary>
        /// Sends the text as up to eight ASCII bytes, two per word with the high byte first, and
        /// word 0 in the lowest 16 bits of the packed value; "AB" gives 0x4142. Text longer than
        /// eight bytes makes ToWordsLowFirst return null, WordsToUlong_LswFirst then yields 0, and
        /// four zero words are written.
        /// </summary>
        public void SetWorkPieceSerialNo(string SerialNo)
        {
            var words = ToWordsLowFirst(SerialNo, 4);      // sn==null이면 4개의 0 반환
            ulong packed = WordsToUlong_LswFirst(words);
            _core.SetMultiWord(_config.WpSerialNoIW_4W, 4, packed);

        }

        /// <summary>
        /// Same packing as SetWorkPieceSerialNo, written to the four words starting at WpIdIW_4W.
        /// </summary>
        public void SetWorkPieceID(string id)
        {
            var words = ToWordsLowFirst(id, 4);            // sn==null이면 4개의 0 반환
            ulong packed = WordsToUlong_LswFirst(words);
            _core.SetMultiWord(_config.WpIdIW_4W, 4, packed);
        }

        /// <summary>
        /// Builds the control word from zero, so every other bit in it is cleared; all three flags
        /// true give 0x8003. A failed write is logged and not rethrown.
        /// </summary>
        public void SetOctReady(bool preTrigger, bool inTrigger, bool posGen)
        {
            int PLC_OCT = 0;

            PLC_OCT = SetBit(PLC_OCT, (int)eOctControlInputBit.PreTrigger, preTrigger);
            PLC_OCT = SetBit(PLC_OCT, (int)eOctControlInputBit.InTrigger, inTrigger);
            PLC_OCT = SetBit(PLC_OCT, (int)eOctControlInputBit.PosGen, posGen);

            try
            {
                _core.SetData(_config.VLCKcontrolIW, PLC_OCT);
            }
            catch (Exception ex)
            {
                _log.D("SetOctReady Fails; " + ex.Message, "SetOctReady");
            }
        }

        /// <summary>
        /// Unlike SetOctReady, these setters read the current word and change one bit, keeping the
        /// others; the Is getters read that same word back.
        /// </summary>
        public void SetPreTrigger(bool on) => SetOctOutputBit(_config.VLCKcontrolIW, (int)eOctControlInputBit.PreTrigger, on);
        public bool IsPreTrigger() => GetOctOutputBit(_config.VLCKcontrolIW, (int)eOctControlInputBit.PreTrigger);

        public void SetInTrigger(bool on) => SetOctOutputBit(_config.VLCKcontrolIW, (int)eOctControlInputBit.InTrigger, on);
        public bool IsInTrigger() => GetOctOutputBit(_config.VLCKcontrolIW, (int)eOctControlInputBit.InTrigger);

        public void SetPosGen(bool on) => SetOctOutputBit(_config.VLCKcontrolIW, (int)eOctControlInputBit.PosGen, on);
        public bool IsPosGen() => GetOctOutputBit(_config.VLCKcontrolIW, (int)eOctControlInputBit.PosGen);

        /// <summary>
        /// Writes the number to fixed core word 13 and leaves the LightPath property as it was.
        /// </summary>
        public void SetLightPath(int no) => _core.SetData(13, no);

        #endregion

        #region // OCT -> MC OutputWord

        /// <summary>
        /// These read the sensor-side word from ReadNode, not the write image that the setters
        /// above modify.
        /// </summary>
        public bool IsSensoricReady() => GetOctOutputBit(eOctControlOutputBit.SensoricReady);
        public bool IsMeasureActive() => GetOctOutputBit(eOctControlOutputBit.MeasureActive);

        public bool IsSeamOk() => GetOctOutputBit(eOctControlOutputBit.SeamOk);
        public bool IsSeamNok() => GetOctOutputBit(eOctControlOutputBit.SeamNok);
        public bool IsProcedureFaultSeam() => GetOctOutputBit(eOctControlOutputBit.ProcedureFaultSeam);

        public bool IsPartOk() => GetOctOutputBit(eOctControlOutputBit.PartOk);
        public bool IsPartNok() => GetOctOutputBit(eOctControlOutputBit.PartNok);
        public bool IsProcedureFaultPart() => GetOctOutputBit(eOctControlOutputBit.ProcedureFaultPart);

        /// <summary>
        /// Chooses by precedence OK, then NOK, then fault, so OK and fault both set give (SeamOk,
        /// true). When no bit is set, Item1 falls through to ProcedureFaultSeam with Item2 false,
        /// so callers have to check Item2 first.
        /// </summary>
        public (eOctControlOutputBit, bool) GetSeamResult()
        {
            (eOctControlOutputBit, bool) result = default;

            var OK_NOK_ERROR = new bool[] { IsSeamOk(), IsSeamNok(), IsProcedureFaultSeam() };
            if (OK_NOK_ERROR[0])
                result.Item1 = eOctControlOutputBit.SeamOk;
            else if (OK_NOK_ERROR[1])
                result.Item1 = eOctControlOutputBit.SeamNok;
            else
                result.Item1 = eOctControlOutputBit.ProcedureFaultSeam;

            result.Item2 = OK_NOK_ERROR.Select(ok => ok ? 1 : 0).Sum() > 0;

            return result;
        }

        /// <summary>
        /// Same precedence and Item2 rule as GetSeamResult, applied to the part bits.
        /// </summary>
        public (eOctControlOutputBit, bool) GetPartResult()
        {
            (eOctControlOutputBit, bool) result = default;

            var OK_NOK_ERROR = new bool[] { IsPartOk(), IsPartNok(), IsProcedureFaultPart() };
            if (OK_NOK_ERROR[0])
                result.Item1 = eOctControlOutputBit.PartOk;
            else if (OK_NOK_ERROR[1])
                result.Item1 = eOctControlOutputBit.PartNok;
            else
                result.Item1 = eOctControlOutputBit.ProcedureFaultPart;

            result.Item2 = OK_NOK_ERROR.Select(ok => ok ? 1 : 0).Sum() > 0;

            return result;
        }

        #region // Helper Method

        /// <summary>
        /// Example: value 0, bit 15, flag true gives 0x8000; value 3, bit 0, flag false gives 2.
        /// </summary>
        private int SetBit(int value, int bit, bool flag)
        {
            if (flag)
                return value | (1 << bit);
            else
                return value & ~(1 << bit);
        }

        /// <summary>
        /// Returns false only when SetData throws; an exception from reading the word happens
        /// before the try and propagates.
        /// </summary>
        private bool SetOctOutputBit(int wordNo, int bitNo, bool on)
        {
            int word = _core.GetWriteInputWord(wordNo);
            word = SetBit(word, bitNo, on);

            try
            {
                _core.SetData(wordNo, word);
                return true;
            }
            catch (Exception ex)
            {
                _log.D("SetOctInputBits Fails; " + ex.Message, "SetOctOutputBit");
                return false;
            }
        }

        private bool GetOctOutputBit(int wordNo, int bitNo)
        {
            int word = _core.GetWriteInputWord(wordNo);
            return (word & (1 << bitNo)) != 0;
        }

        /// <summary>
        /// An undefined enum value returns false without touching the core; otherwise the 16-bit
        /// value of the configured read node is masked.
        /// </summary>
        private bool GetOctOutputBit(eOctControlOutputBit no)
        {
            if (!Enum.IsDefined(typeof(eOctControlOutputBit), no))
                return false;

            int word = _core.ReadNode[_config.OutputWord].n16Ret;
            return (word & (1 << (int)no)) != 0;
        }

        /// <summary>
        /// Words follow the text order, while inside each word the earlier byte goes high, so "ABC"
        /// gives 0x4142, 0x4300, 0, 0. Null becomes empty, text over wordCount * 2 bytes returns
        /// null, and characters outside ASCII are encoded as '?'.
        /// </summary>
        public short[] ToWordsLowFirst(string text, int wordCount = 4)
        {
            int byteCount = wordCount * 2;
            byte[] bytes = Encoding.ASCII.GetBytes(text ?? string.Empty);
            if (bytes.Length > byteCount)
                return null; // 초과

            short[] words = new short[wordCount];
            int byteIdx = 0;

            for (int i = 0; i < wordCount; i++)
            {
                byte hi = (byteIdx < bytes.Length) ? bytes[byteIdx++] : (byte)0;
                byte lo = (byteIdx < bytes.Length) ? bytes[byteIdx++] : (byte)0;
                ushort packed = (ushort)((hi << 8) | lo);
                words[i] = (short)packed;
            }
            return words;
        }

        /// <summary>
        /// Word i lands at bits 16 * i, so [0x4142, 0x4300, 0, 0] packs to 0x43004142; null or any
        /// length other than four gives 0.
        /// </summary>
        public ulong WordsToUlong_LswFirst(short[] words)
        {
            if (words == null) return 0UL;
            if (words.Length != 4) return 0UL;

            ulong result = 0UL;
            for (int i = 0; i < 4; i++)
            {
                // Going through ushort stops a negative short from sign-extending into the higher
                // words.
                result |= (ulong)((ushort)words[i]) << (16 * i);
            }
            return result;
        }


        #endregion

        #endregion

        /// <summary>
        /// Turns successive X/Y positions into the heading of the movement between them and the
        /// signed change of that heading.
        /// </summary>
        public class AngleTracker
        {
            /// <summary>
            /// Example: moving from (0, 0) to (0, -1), Atan2 gives -90 degrees, so angleDeg is 270.
            /// If the previous heading was 170 and the new one is -170, the raw difference -340
            /// wraps to +20.
            /// </summary>
            public (double angleDeg, double dAngleDeg)? UpdatePosition(double currX, double currY)
            {
                if (_prevPosition == null)
                {
                    _prevPosition = (currX, currY);
                    return null;
                }

                (double prevX, double prevY) = _prevPosition.Value;
                double dx = currX - prevX;
                double dy = currY - prevY;

                double theta = Math.Atan2(dy, dx); // -π ~ π
                double thetaDeg = theta * (180.0 / Math.PI); // -180° ~ +180°

                // 0° ~ 360의 각도 표현을 위해 음수를 보정
                double angleDeg = (thetaDeg + 360.0) % 360.0;

                // ΔAngle 계산: 이전 각도와 차이 → wrap-around 보정
                double dAngle = 0;
                // The first computed heading has no earlier one to compare with, so its change
                // stays 0.
                if (_prevAngleDeg != null)
                {
                    dAngle = thetaDeg - _prevAngleDeg.Value;
                    while (dAngle > 180.0) dAngle -= 360.0;
                    while (dAngle < -180.0) dAngle += 360.0;
                }

                // 상태 업데이트
                _prevPosition = (currX, currY);
                // The signed -180..180 value is stored, not the 0..360 one; the wrap loops above
                // bring any difference back into -180..180.
                _prevAngleDeg = thetaDeg;

                return (angleDeg, dAngle);
            }

            double? _prevAngleDeg = null;
            (double x, double y)? _prevPosition = null;
        }


    }



}
