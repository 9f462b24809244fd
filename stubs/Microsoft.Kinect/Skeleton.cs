// Stand-in for the Kinect for Windows SDK v1.8: skeletons, joints and the mapping of a point
// in space onto the depth image.
namespace Microsoft.Kinect
{
    public enum SkeletonTrackingMode
    {
        Default,
        Seated
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    public enum JointType
    {
        HipCenter,
        Spine,
        ShoulderCenter,
        Head,
        ShoulderLeft,
        ElbowLeft,
        WristLeft,
        HandLeft,
        ShoulderRight,
        ElbowRight,
        WristRight,
        HandRight,
        HipLeft,
        KneeLeft,
        AnkleLeft,
        FootLeft,
        HipRight,
        KneeRight,
        AnkleRight,
        FootRight
    }

    public enum DepthImageFormat
    {
        Resolution640x480Fps30
    }

    /// <summary>
    /// A point in space in metres: X to the right, Y up and Z away from the sensor.
    /// </summary>
    public struct SkeletonPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    /// <summary>
    /// A pixel of the depth image.
    /// </summary>
    public struct DepthImagePoint
    {
        public int X { get; set; }
        public int Y { get; set; }
    }

    public struct Joint
    {
        public SkeletonPoint Position { get; set; }
    }

    public class JointCollection
    {
        private readonly Joint[] joints = new Joint[20];

        public Joint this[JointType jointType]
        {
            get { return this.joints[(int)jointType]; }
            set { this.joints[(int)jointType] = value; }
        }
    }

    public class Skeleton
    {
        public Skeleton()
        {
            this.Joints = new JointCollection();
        }

        public SkeletonTrackingState TrackingState { get; set; }
        public SkeletonPoint Position { get; set; }
        public JointCollection Joints { get; private set; }
    }

    public class CoordinateMapper
    {
        private const double focalLength = 571.0;

        /// <summary>
        /// Projects a point in space onto the 640x480 depth image, whose centre is at 320,240.
        /// </summary>
        public DepthImagePoint MapSkeletonPointToDepthPoint(SkeletonPoint skeletonPoint, DepthImageFormat depthImageFormat)
        {
            DepthImagePoint depthPoint = new DepthImagePoint();
            depthPoint.X = (int)(320 + focalLength * skeletonPoint.X / skeletonPoint.Z);
            depthPoint.Y = (int)(240 - focalLength * skeletonPoint.Y / skeletonPoint.Z);
            return depthPoint;
        }
    }
}
