using System.Collections.Generic;
using System.Windows;
using Xunit;

namespace GalriZa.Tests
{
    public class NeumimicGameTests
    {
        [Fact]
        public void FindNonmatchingJointsReturnsTheUsersJointsBeyondTheThreshold()
        {
            Point[] user = { new Point(130, 140), new Point(110, 100), new Point(300, 300) };
            Point[] goal = { new Point(100, 100), new Point(100, 100), new Point(0, 0) };

            // 50 away is beyond 40, 10 away is within it, and a goal joint at 0,0 is out of view.
            List<Point> nonMatchingJoints = NeumimicGame.FindNonmatchingJoints(user, goal, 40);

            Assert.Equal(new List<Point> { new Point(130, 140) }, nonMatchingJoints);
        }
    }
}
