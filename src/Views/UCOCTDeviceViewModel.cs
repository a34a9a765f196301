/*
 * View model for the OCT device panel. It looks up the OCT device by id in the environment's
 * device manager and exposes a bRunningSoftware flag whose changes are announced through
 * SetProperty.
 */
using Aurora;
using Aurora.Api;
using Aurora.Api.Devices;
using Aurora.Api.Manager;
using Aurora.View;

namespace AuroraOCT.Views
{
    public class UCOCTDeviceViewModel : NotifyPropertyChangedBase
    {
        private Logger Log = new Logger("OCT");


        private readonly IDeviceManager _deviceManger;
        private readonly OCT _OCT;
        private readonly OCTConfig _config;

        private bool _bRunningSoftware;

        public bool bRunningSoftware
        {
            get { return _bRunningSoftware; }
            set { SetProperty(ref _bRunningSoftware, value); }
        }

        /// <summary>
        /// User control view model of the OCT device
        /// </summary>
        /// <param name="aurora">Parent</param>
        /// <param name="deviceId">Device id</param>
        public UCOCTDeviceViewModel(IAuroraEnvironment aurora, string deviceId)
        {
            _deviceManger = aurora.DeviceManager;
            // The as-cast yields null when the id maps to a device that is not an OCT.
            _OCT = _deviceManger[deviceId] as OCT;
            bRunningSoftware = false;
        }
    }
}
