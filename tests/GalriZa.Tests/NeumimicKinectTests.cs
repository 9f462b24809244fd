/*
 * Tests that GetClosestSkeleton picks the Tracked skeleton with the smallest Position.Z, passing
 * over PositionOnly and NotTracked ones even when they are nearer, and gives null when none is
 * Tracked.
 */
using Microsoft.Kinect;
using Xunit;

namespace GalriZa.Tests
{
    public class NeumimicKinectTests
    {
        /// <summary>
        /// Only the tracking state and depth are set; X and Y stay 0.
        /// </summary>
        private static Skeleton skeleton(SkeletonTrackingState trackingState, float z)
        {
            Skeleton skeleton = new Skeleton();
            skeleton.TrackingState = trackingState;
            skeleton.Position = new SkeletonPoint { Z = z };
            return skeleton;
        }

        [Fact]
        public void GetClosestSkeletonTakesTheNearestTrackedSkeleton()
        {
            Skeleton far = skeleton(SkeletonTrackingState.Tracked, 3.0f);
            Skeleton near = skeleton(SkeletonTrackingState.Tracked, 2.0f);
            Skeleton[] frames =
            {
                far,
                skeleton(SkeletonTrackingState.PositionOnly, 1.0f),
                near,
                skeleton(SkeletonTrackingState.NotTracked, 0.0f)
            };

            // Near at Z 2.0 beats far at 3.0, although the untracked entries at 1.0 and 0.0 are
            // closer.
            Assert.Same(near, NeumimicKinect.GetClosestSkeleton(frames));
        }

        [Fact]
        public void GetClosestSkeletonIsNullWhenNoneIsTracked()
        {
            Skeleton[] frames =
            {
                skeleton(SkeletonTrackingState.PositionOnly, 1.0f),
                skeleton(SkeletonTrackingState.NotTracked, 0.0f)
            };

            Assert.Null(NeumimicKinect.GetClosestSkeleton(frames));
        }
    }
}
