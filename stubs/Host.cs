// Stand-in for the machine-control host framework (Aurora.*): the environment and device manager,
// the device base with its monitoring service, configs, logging and error codes. The real host is
// not part of this project; this file only lets the plug-in run.
using System;
using System.Collections.Generic;
using System.Threading;
using Aurora.Api;
using Aurora.Api.Manager;

namespace Aurora
{
    public interface IAuroraEnvironment
    {
        IDeviceManager DeviceManager { get; }
    }

    /// <summary>The host's environment: owns the device manager the panels look devices up in.</summary>
    public class AuroraEnvironment : IAuroraEnvironment
    {
        public IDeviceManager DeviceManager { get; } = new DeviceManager();
    }
}

namespace Aurora.Api.Manager
{
    public interface IDeviceManager
    {
        Device this[string deviceId] { get; }
    }

    public class DeviceManager : IDeviceManager
    {
        private readonly Dictionary<string, Device> _devices = new Dictionary<string, Device>();

        public Device this[string deviceId] => _devices.TryGetValue(deviceId, out var device) ? device : null;

        public void Register(Device device) => _devices[device.DeviceId] = device;
    }
}

namespace Aurora.Api
{
    public interface IDeviceConfig { }

    public interface IConnConfig { }

    public enum ErrCode
    {
        OK = 0
    }

    public class Logger
    {
        private readonly string _name;

        public Logger(string name)
        {
            _name = name;
        }

        public void E(string message, string where) => Console.Error.WriteLine($"[{_name}] E {where}: {message}");

        public void D(string message, string where) => Console.Error.WriteLine($"[{_name}] D {where}: {message}");
    }

    /// <summary>
    /// Device base. The host activates a device with its config and deactivates it; the monitoring
    /// service calls its action every interval on its own thread until stopped.
    /// </summary>
    public abstract class Device
    {
        private Action _monitor;
        private int _intervalMs;
        private bool _isBackground;
        private Thread _thread;
        private volatile bool _monitoring;

        public string DeviceId { get; set; }
        public bool IsSimul { get; set; }
        public bool IsActivated { get; private set; }

        protected abstract int DoActivate(IDeviceConfig config);
        protected abstract int DoDeactivate();

        public int Activate(IDeviceConfig config)
        {
            int result = DoActivate(config);
            IsActivated = result == (int)ErrCode.OK;
            return result;
        }

        public int Deactivate()
        {
            int result = DoDeactivate();
            IsActivated = false;
            return result;
        }

        protected void SetMonitoringService(Action action, int intervalMs, bool isBackground)
        {
            _monitor = action;
            _intervalMs = intervalMs;
            _isBackground = isBackground;
        }

        protected void StartMonitoringService()
        {
            if (_monitor == null || _monitoring) return;
            _monitoring = true;
            _thread = new Thread(() =>
            {
                while (_monitoring)
                {
                    _monitor();
                    Thread.Sleep(_intervalMs);
                }
            }) { IsBackground = _isBackground };
            _thread.Start();
        }

        protected void StopMonitoringService()
        {
            _monitoring = false;
            if (_thread != null && _thread != Thread.CurrentThread) _thread.Join();
            _thread = null;
        }
    }
}

namespace Aurora.Api.Log
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LoggableAttribute : Attribute
    {
        public LoggableAttribute(string name, Aurora.Core.Log.LogDetail detail) { }
    }
}

namespace Aurora.Core.Log
{
    public enum LogDetail
    {
        Normal
    }
}

namespace Aurora.View
{
    public class NotifyPropertyChangedBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    public class DelegateCommand : System.Windows.Input.ICommand
    {
        private readonly Action<object> _execute;

        public DelegateCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute(parameter);
    }

    /// <summary>The host shows a dialog; this stand-in writes its title and text to the console.</summary>
    public static class MessageUtil
    {
        public static void CreateAndShowMessageDialog(string title, string text) => Console.WriteLine($"{title}: {text}");
    }
}
