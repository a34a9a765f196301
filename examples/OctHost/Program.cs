using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Aurora;
using Aurora.Api.Manager;
using AuroraLaser;
using AuroraOCT;
using AuroraOCT.Valdano.Views;
using AuroraOCT.Views;
using AuroraStubs;

namespace OctHost
{
    /// <summary>
    /// Does the host's part: starts the sensor stand-in, creates, activates and registers both OCT
    /// devices, and shows their panels in one window.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF's Application and Window need a single-threaded apartment, which this attribute
        /// gives the main thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            string address = ConfigurationManager.AppSettings.Get("SENSOR_ADDRESS");
            int port = int.Parse(ConfigurationManager.AppSettings.Get("SENSOR_PORT"));
            var env = new AuroraEnvironment();
            var devices = (DeviceManager)env.DeviceManager;

            using (new LddSensor(port))
            {
                var oct = new OCT("oct", isSimul: false);
                var config = new OCTConfig();
                config.SocketConfig.IpAddress = address;
                config.SocketConfig.Port = port;
                oct.Activate(config);
                devices.Register(oct);

                var laser = new Laser("laser");
                laser.Activate(null);
                // The axes go round a circle of radius 10 once every 2π seconds.
                var clock = Stopwatch.StartNew();
                Func<double> t = () => clock.Elapsed.TotalSeconds;
                var valdano = new AuroraOCT.Valdano.OCT(laser) { DeviceId = "valdano" };
                valdano.GetAXPosition = valdano.GetBXPosition = () => 10 * Math.Cos(t());
                valdano.GetAYPosition = valdano.GetBYPosition = () => 10 * Math.Sin(t());
                // Velocities are the time derivatives of the positions: at t = 0 the point sits at
                // (10, 0) and moves at (0, 10).
                valdano.GetAXVelocity = valdano.GetBXVelocity = () => -10 * Math.Sin(t());
                valdano.GetAYVelocity = valdano.GetBYVelocity = () => 10 * Math.Cos(t());
                valdano.Activate(new AuroraOCT.Valdano.OCTConfig());
                devices.Register(valdano);

                var panels = new StackPanel();
                panels.Children.Add(new UCOCTManualMotion(env, "oct"));
                panels.Children.Add(new UCOCTDevice { DataContext = new UCOCTDeviceViewModel(env, "oct") });
                panels.Children.Add(new UCValdanoOCTView { DataContext = new UCValdanoOCTViewModel(env, "valdano") });
                new Application().Run(new Window { Title = "AuroraOCT", Content = new ScrollViewer { Content = panels } });

                valdano.Deactivate();
                oct.Deactivate();
            }
        }
    }
}
