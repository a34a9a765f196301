/*
 * Connects an OCT device to the WPF view. The PreTrigger, InTrigger, PosGen, LightPath and
 * PositionX/Y setters store the value for binding, then write it straight to the device. A
 * DispatcherTimer calls Update every 100 ms to copy the device's trigger flags, positions and
 * light path into their own properties. The constructor creates the timer stopped. Only
 * CMD_VisibleChanged starts or stops it, so nothing is polled until that command receives true.
 */
using System;
using System.Windows.Input;
using Aurora.View;
using Aurora;
using System.Windows.Threading;

namespace AuroraOCT.Valdano.Views
{
    /// <summary>
    /// UCValdanoOCTView 전용 뷰모델
    /// </summary>
    public class UCValdanoOCTViewModel : NotifyPropertyChangedBase
    {
        private IAuroraEnvironment _env;
        private OCT _dev;
        /// <summary>
        /// Last values sent to the device. They stay at false and 0 until a binding sets them.
        /// </summary>
        private bool _PreTrigger;
        private bool _InTrigger;
        private bool _PosGen;

        private int _LightPath;
        private int _PositionX;
        private int _PositionY;
        /// <summary>
        /// Values read back from the device by Update. They are kept apart from the requested
        /// values above, so a request and the device's report can differ.
        /// </summary>
        private bool _IsPreTrigger;
        private bool _IsInTrigger;
        private bool _IsPosGen;

        private double _getPositionX;
        private double _getPositionY;

        private int _LightPathFromLaser;

        private DispatcherTimer _timer;

        //-------------------------------------------------------------------------------
        // binding properties
        //-------------------------------------------------------------------------------
        public bool PreTrigger
        {
            get => _PreTrigger;
            set
            {
                // The device write follows SetProperty on every set, even when the value is
                // unchanged, because SetProperty's result is not checked.
                SetProperty(ref _PreTrigger, value, nameof(PreTrigger));
                _dev.SetPreTrigger(_PreTrigger);
            }
        }
        public bool InTrigger
        {
            get => _InTrigger;
            set
            {
                SetProperty(ref _InTrigger, value, nameof(InTrigger));
                _dev.SetInTrigger(_InTrigger);
            }
        }
        public bool PosGen
        {
            get => _PosGen;
            set
            {
                SetProperty(ref _PosGen, value, nameof(PosGen));
                _dev.SetPosGen(_PosGen);
            }
        }


        public int LightPath
        {
            get => _LightPath;
            set
            {
                SetProperty(ref _LightPath, value, nameof(LightPath));
                _dev.SetLightPath(_LightPath);
            }
        }

        public int PositionX
        {
            get => _PositionX;
            set
            {
                SetProperty(ref _PositionX, value, nameof(PositionX));
                _dev.SetPositionX(_PositionX);
            }
        }

        public int PositionY
        {
            get => _PositionY;
            set
            {
                SetProperty(ref _PositionY, value, nameof(PositionY));
                _dev.SetPositionY(_PositionY);
            }
        }

        public bool IsPreTrigger
        {
            get => _IsPreTrigger;
            set => SetProperty(ref _IsPreTrigger, value, nameof(IsPreTrigger));
        }

        public bool IsInTrigger
        {
            get => _IsInTrigger;
            set => SetProperty(ref _IsInTrigger, value, nameof(IsInTrigger));
        }

        public bool IsPosGen
        {
            get => _IsPosGen;
            set => SetProperty(ref _IsPosGen, value, nameof(IsPosGen));
        }

        public double getPositionX
        {
            get => _getPositionX;
            set => SetProperty(ref _getPositionX, value, nameof(getPositionX));
        }
        public double getPositionY
        {
            get => _getPositionY;
            set => SetProperty(ref _getPositionY, value, nameof(getPositionY));
        }
       
        /// <summary>
        /// The light path the device uses (0 picks the A axes), refreshed by Update.
        /// </summary>
        public int LightPathFromLaser
        {
            get => _LightPathFromLaser;
            set => SetProperty(ref _LightPathFromLaser, value, nameof(LightPathFromLaser));
        }
        //-------------------------------------------------------------------------------
        // command
        //-------------------------------------------------------------------------------
        public ICommand CMD_VisibleChanged { get; }
       

        //-------------------------------------------------------------------------------
        // constructor
        //-------------------------------------------------------------------------------
        public UCValdanoOCTViewModel(IAuroraEnvironment auroraEnv, string deviceId)
        {
            _env = auroraEnv;
            // The as-cast leaves _dev null when the entry is not an OCT. Every setter and Update
            // call the device through it.
            _dev = _env.DeviceManager[deviceId] as OCT;
            CMD_VisibleChanged = new DelegateCommand(VisibleChanged);

            // 100 ms gives about ten refreshes per second. A DispatcherTimer ticks on the
            // dispatcher thread, so Update can set bound properties directly.
            _timer = new DispatcherTimer(); // UI용 타이머
            _timer.Tick += Update;
            _timer.Interval = TimeSpan.FromMilliseconds(100);
        }

        private void VisibleChanged(object obj)
        {
            // The parameter must be a boxed bool, as the view's IsVisibleChanged handler passes
            // e.NewValue. Any other type throws InvalidCastException here.
            bool visible = (bool)obj;
            if (visible)
            {
                _timer.Start();
            }
            else
            {
                // Stopping halts polling but leaves the last values read on screen.
                _timer.Stop();
            }
        }

        /// <summary>
        /// Refreshes only the Is* flags, getPosition* values and LightPathFromLaser; the writable
        /// properties are never read back, so they show the operator's last choice.
        /// </summary>
        private void Update(object sender, EventArgs e)
        {
            // Each of the six reads goes through a property setter and SetProperty, so bindings
            // receive the new reading on this tick.
            IsPreTrigger = _dev.IsPreTrigger();
            IsInTrigger = _dev.IsInTrigger();
            IsPosGen = _dev.IsPosGen();
            getPositionX = _dev.GetPositionX();
            getPositionY = _dev.GetPositionY();
            LightPathFromLaser = _dev.LightPath;
        }
    }

}
