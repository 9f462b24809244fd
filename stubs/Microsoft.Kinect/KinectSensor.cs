// Stand-in for the Kinect for Windows SDK v1.8: a sensor that reports Connected but has no
// camera, so it raises no frame events and no status changes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Kinect
{
    public enum KinectStatus
    {
        Connected,
        Initializing,
        NotReady
    }

    public class KinectSensor
    {
        /// <summary>
        /// This one sensor is always listed and reports Connected, whatever is plugged in; the SDK
        /// lists only attached sensors, each with its actual status.
        /// </summary>
        private static readonly KinectSensorCollection sensors = new KinectSensorCollection(new KinectSensor());

        private KinectSensor()
        {
            this.Status = KinectStatus.Connected;
            this.ColorStream = new ColorImageStream();
            this.DepthStream = new DepthImageStream();
            this.SkeletonStream = new SkeletonStream();
            this.CoordinateMapper = new CoordinateMapper();
        }

#pragma warning disable 0067
        // Without a camera no frame is ever ready.
        public event EventHandler<ColorImageFrameReadyEventArgs> ColorFrameReady;
        public event EventHandler<SkeletonFrameReadyEventArgs> SkeletonFrameReady;
#pragma warning restore 0067

        public static KinectSensorCollection KinectSensors
        {
            get { return sensors; }
        }

        public KinectStatus Status { get; private set; }
        public ColorImageStream ColorStream { get; private set; }
        public DepthImageStream DepthStream { get; private set; }
        public SkeletonStream SkeletonStream { get; private set; }
        public CoordinateMapper CoordinateMapper { get; private set; }

        public int MinElevationAngle
        {
            get { return -27; }
        }

        public int MaxElevationAngle
        {
            get { return 27; }
        }

        /// <summary>
        /// Setting it only stores the angle here; in the SDK it tilts the sensor's motor.
        /// </summary>
        public int ElevationAngle { get; set; }

        // There is no device to start or stop.
        public void Start()
        {
        }

        public void Stop()
        {
        }
    }

    public class KinectSensorCollection : IEnumerable<KinectSensor>
    {
        private readonly List<KinectSensor> sensors;

        internal KinectSensorCollection(params KinectSensor[] sensors)
        {
            this.sensors = new List<KinectSensor>(sensors);
        }

#pragma warning disable 0067
        // No sensor is ever plugged in or out.
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
#pragma warning restore 0067

        public IEnumerator<KinectSensor> GetEnumerator()
        {
            return this.sensors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        internal StatusChangedEventArgs(KinectSensor sensor, KinectStatus status)
        {
            this.Sensor = sensor;
            this.Status = status;
        }

        public KinectSensor Sensor { get; private set; }
        public KinectStatus Status { get; private set; }
    }
}
