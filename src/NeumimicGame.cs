using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GalriZa
{
    /// <summary>
    /// Joint matching and highlighting for the exercise view; both methods work on 2D screen
    /// points.
    /// </summary>
    class NeumimicGame
    {
        // Finds the user's joints that are farther than the threshold from the goal joints
        public static List<Point> FindNonmatchingJoints(Point[] userSkeleton, Point[] goalSkeleton, int errorThreshold)
        {
            List<Point> nonMatchingJoints = new List<Point>();

            // goalSkeleton must be at least as long as userSkeleton; index i pairs the same joint
            // in both arrays.
            for (int i = 0; i < userSkeleton.Length; i++)
            {
                // Calculate euclidean distance for this joint in the goal and the skeleton
                double deltaX = userSkeleton[i].X - goalSkeleton[i].X;
                double deltaY = userSkeleton[i].Y - goalSkeleton[i].Y;
                double euclideanDistanceSquared = deltaX * deltaX + deltaY * deltaY;

                // Example: deltas of 30 and 40 give a distance of 50, which exceeds a threshold of
                // 40.
                double euclideanDistance = Math.Sqrt(euclideanDistanceSquared);

                // If the distance is greater than some threshold and the goal joint isn't 
                // at 0, 0 (meaning it doesn't know where the joint is because it's out of view, 
                // highlight the bone
                if (euclideanDistance > errorThreshold && (goalSkeleton[i].X != 0.0 || goalSkeleton[i].Y != 0.0))
                {
                    // The user's point is returned, not the goal's, so the circle is drawn where
                    // the user's joint is.
                    nonMatchingJoints.Add(userSkeleton[i]);
                }
            }

            return nonMatchingJoints;
        }

        // Highlights the joints that the user is not close enough to the target on.
        public static void HighlightNonMatchingJoints(List<Point> nonMatchingJoints, Canvas canvas)
        {
            int diameter = 40;

            foreach (Point p in nonMatchingJoints)
            {
                // Points at the origin and circles that would cross the canvas edge are skipped;
                // with a diameter of 40, a point needs X between 20 and ActualWidth minus 20.
                if ((p.X != 0 || p.Y != 0) &&
                    p.X >= diameter / 2 && p.X <= canvas.ActualWidth - diameter / 2 &&
                    p.Y >= diameter / 2 && p.Y <= canvas.ActualHeight - diameter / 2)
                {
                    Ellipse ellipse = new Ellipse();
                    ellipse.Height = diameter;
                    ellipse.Width = diameter;
                    ellipse.Stroke = Brushes.Red;
                    ellipse.StrokeThickness = 2;
                    canvas.Children.Add(ellipse);
                    // Offsetting by half the size centres the circle on the joint rather than
                    // placing its top-left corner there.
                    Canvas.SetLeft(ellipse, p.X - ellipse.Width / 2);
                    Canvas.SetTop(ellipse, p.Y - ellipse.Height / 2);
                }
            }

        }
    }
}
