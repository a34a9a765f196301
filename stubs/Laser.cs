// Stand-in for the laser controller (AuroraLaser): a device whose core is a plain image of the
// controller's I/O words. Words written by the plug-in read back; the words the controller sends
// (ReadNode) are set by whoever drives the stand-in.
using Aurora.Api;
using AuroraLaser.Trumpf;

namespace AuroraLaser
{
    public class Laser : Device
    {
        private readonly LaserTruFiber _core = new LaserTruFiber();

        public Laser(string deviceId)
        {
            DeviceId = deviceId;
        }

        public object getCore() => _core;

        protected override int DoActivate(IDeviceConfig config) => (int)ErrCode.OK;

        protected override int DoDeactivate() => (int)ErrCode.OK;
    }
}

namespace AuroraLaser.Trumpf
{
    public static class csReadNodeNo
    {
        public const int OW07 = 67;
    }

    public class ReadNodeData
    {
        public short n16Ret;
    }

    public class LaserTruFiber
    {
        private const int WordCount = 128;
        private readonly int[] _writeWords = new int[WordCount];

        public LaserTruFiber()
        {
            ReadNode = new ReadNodeData[WordCount];
            for (int i = 0; i < WordCount; i++) ReadNode[i] = new ReadNodeData();
        }

        /// <summary>Words the controller sends back to the plug-in.</summary>
        public ReadNodeData[] ReadNode { get; }

        public int GetWriteInputWord(int wordNo)
        {
            lock (_writeWords) return _writeWords[wordNo];
        }

        public void SetData(int wordNo, int value)
        {
            lock (_writeWords) _writeWords[wordNo] = (ushort)value;
        }

        /// <summary>Two words, low word first.</summary>
        public void SetDWord(int wordNo, int value) => SetMultiWord(wordNo, 2, (uint)value);

        /// <summary>count words, low word first.</summary>
        public void SetMultiWord(int wordNo, int count, ulong value)
        {
            for (int i = 0; i < count; i++)
                SetData(wordNo + i, (int)((value >> (16 * i)) & 0xFFFF));
        }
    }
}
