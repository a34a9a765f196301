/*
 * Holds the OCT device settings: a simulation flag, the device type, and both socket and serial
 * connection settings, with ConnConfig pointing at whichever one the driver is meant to use.
 */
using System;
using Aurora.Api;
using Aurora.Api.Devices;
using PropertyTools.DataAnnotations;



namespace AuroraOCT
{
    public class OCTConfig : IDeviceConfig
    {
        protected Logger Log = new Logger("OCT");
        
        /// <summary>
        /// Both connection configs are always created. The switch reads Type before any caller can
        /// set it, so it sees the enum's default value. Only the EVRARIA_LDD700 case sets
        /// ConnConfig, pointing it at the socket config switched to TCP. Changing Type later does
        /// not rerun this switch.
        /// </summary>
        public OCTConfig()
        {
            SocketConfig = new SocketConnConfig();
            SerialConfig = new SerialConnConfig();

            switch (Type)
            {
                case eOCTType.EVRARIA_LDD700:
                    SocketConfig.Protocol = SocketProtocol.TCP;
                    ConnConfig = SocketConfig;
                    break;
                case eOCTType.ETC:
                    break;
            }
        }

        [DisplayName("Simulation Mode (this device)")]
        public bool IsSimul
        {
            get;
            set;
        }

        public IConnConfig ConnConfig { get; set; }

        [VisibleBy("SocketConfig", false)]
        public SocketConnConfig SocketConfig
        {
            get;
            set;
        }

        [VisibleBy("SerialConfig", false)]
        public SerialConnConfig SerialConfig
        {
            get;
            set;
        }
        public eOCTType Type { get; set; }
    }
}
