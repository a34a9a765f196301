/*
 * Holds the OCT device's settings: the connection settings, whether monitoring starts on
 * activation, its period, and the laser-core word numbers the device reads and writes. Each
 * multi-word field gives only its first word, and the device also uses the words that follow it.
 * The defaults 18, 20, 22 and 26 leave room for two or four words each.
 */
using Aurora.Api;
using AuroraLaser;
using AuroraLaser.Trumpf;
using System.ComponentModel;

namespace AuroraOCT.Valdano
{
    public class OCTConfig : IDeviceConfig
    {
        public IConnConfig ConnConfig
        {
            get;
            set;
        }

        public bool IsMonitoringStart { set; get; } = true;
        public bool IsAutoActivation { set; get; } = true;

        /// <summary>
        /// DoActivate passes this value as the monitoring period to SetMonitoringService.
        /// </summary>
        [DisplayName("OCT Update Interval(msec)")]
        public int UpdateInterval { set; get; } = 200;

        [ReadOnly(true)]
        [DisplayName("pre, in-trigger, pos_gen (17 >> IW06)")]
        public int VLCKcontrolIW { set; get; } = 17;

        [ReadOnly(true)]
        [DisplayName("PosX [2word] > start : IW07(18)")]
        public int XPosIW_2W { set; get; } = 18;

        [ReadOnly(true)]
        [DisplayName("PosX [2word] > start : IW09(20)")]
        public int YPosIW_2W { set; get; } = 20;

        /// <summary>
        /// Unlike the other numbers, this one indexes ReadNode, the read side of the laser core.
        /// </summary>
        [ReadOnly(true)]
        [DisplayName("PosX word (67 >> OW07)")]
        public int OutputWord { set; get; } = csReadNodeNo.OW07;

        [ReadOnly(true)]
        [DisplayName("WorkPieceSerialNumber [4word] > start : IW11(22)")]
        public int WpSerialNoIW_4W { set; get; } = 22;

        [ReadOnly(true)]
        [DisplayName("WorkPieceID [4word] > start : IW15(26)")]
        public int WpIdIW_4W { set; get; } = 26;
    }




}
