/*
 * Turns Kinect skeleton data into WPF drawings and drives the sensor tilt. GetClosestSkeleton
 * picks the nearest tracked body. GetSkeletonCoordinates passes that body's 20 joints through
 * ConvertJointPoint, which needs the App's CurrentKinect with a depth stream format set, and gets
 * back Grid-scaled points. DrawSkeleton joins fixed indices of that array into polylines, so the
 * index layout in both methods must stay in step. AdjustKinectElevation maps a slider position
 * linearly onto the sensor's elevation range.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Kinect;
using System.Windows.Shapes;

namespace GalriZa
{
    class NeumimicKinect
    {        
        //Method drawing the entire skeleton based on the input grid size.
        public static void DrawSkeleton(Grid grid, Point[] skeletonCoordinates, SkeletonTrackingMode skeletonTrackingMode, Brush skeletonColor, int skeletonThickness)
        {
            // Clearing first means each call leaves only the current frame's figures in the Grid
            // rather than piling up earlier skeletons.
            grid.Children.Clear();

            Point[] points;
            
            //Draw Head-To-Torso
            points = new Point[] { skeletonCoordinates[0], skeletonCoordinates[1] };
            // Indices 0 and 1 are head and shoulder centre, giving a single neck segment.
            grid.Children.Add(createFigure(points, skeletonColor, skeletonThickness));

            //Draw Left Arm
            points = new Point[] { skeletonCoordinates[1], skeletonCoordinates[2], skeletonCoordinates[3], skeletonCoordinates[4], skeletonCoordinates[5] };
            // The path starts at shoulder centre so the arm hangs off the neck line, then runs
            // shoulder, elbow, wrist, hand (indices 2 to 5); the right arm repeats this with 6 to
            // 9.
            grid.Children.Add(createFigure(points, skeletonColor, skeletonThickness));

            //Draw Right Arm
            points = new Point[] { skeletonCoordinates[1], skeletonCoordinates[6], skeletonCoordinates[7], skeletonCoordinates[8], skeletonCoordinates[9] };
            grid.Children.Add(createFigure(points, skeletonColor, skeletonThickness));

            //Draw Under-Trunk Area (only if Standing mode has been selected in the Therapist Record Mode window).
            if (skeletonTrackingMode == SkeletonTrackingMode.Default)
            {
                //Draw Shoulders-To-Spine
                points = new Point[] { skeletonCoordinates[2], skeletonCoordinates[10], skeletonCoordinates[6] };
                // In seated mode this block is skipped, so indices 10 to 19 are never read and
                // only the head and arms appear.
                grid.Children.Add(createFigure(points, skeletonColor, skeletonThickness));

                //Draw Trunk
                points = new Point[] { skeletonCoordinates[10], skeletonCoordinates[11], skeletonCoordinates[12], skeletonCoordinates[16], skeletonCoordinates[11] };
                // The path runs spine, hip centre, left hip, right hip and back to hip centre,
                // closing a triangle across the hips.
                grid.Children.Add(createFigure(points, skeletonColor, skeletonThickness));

                //Draw Left Leg
                points = new Point[] { skeletonCoordinates[12], skeletonCoordinates[13], skeletonCoordinates[14], skeletonCoordinates[15] };
                grid.Children.Add(createFigure(points, skeletonColor, skeletonThickness));

                //Draw Right Leg
                points = new Point[] { skeletonCoordinates[16], skeletonCoordinates[17], skeletonCoordinates[18], skeletonCoordinates[19] };
                grid.Children.Add(createFigure(points, skeletonColor, skeletonThickness));
            }
        }

        //Creates a polyline through the given points, with the given color and thickness.
        private static Polyline createFigure(Point[] points, Brush skeletonColor, int skeletonThickness)
        {
            // Thickness is an int here but StrokeThickness is a double, so only whole-pixel widths
            // can be requested.
            Polyline fig = new Polyline();
            fig.StrokeThickness = skeletonThickness;
            fig.Stroke = skeletonColor;

            // Points are added in array order, and the polyline is left open, so the last point
            // does not link back to the first.
            for (int i = 0; i < points.Length; i++)
            {
                fig.Points.Add(points[i]);
            }
            return fig;
        }

        //This method Maps a point from the skeleton onto the stream
        public static Point ConvertJointPoint(Joint joint, Grid grid)
        {
            App app = (App)Application.Current;

            // The result is in depth-frame pixels, at the resolution given by the stream's current
            // format.
            DepthImagePoint imagePoint = app.CurrentKinect.CoordinateMapper.MapSkeletonPointToDepthPoint(joint.Position, app.CurrentKinect.DepthStream.Format);

            // Scaling from depth-frame pixels to Grid size: with a 640-wide frame and a 320-wide
            // Grid, X = 400 gives 400 * 320 / 640 = 200, truncated by the int cast. If the Grid
            // has not been laid out yet, ActualWidth is 0 and every X becomes 0.
            imagePoint.X = (int)(imagePoint.X * grid.ActualWidth / app.CurrentKinect.DepthStream.FrameWidth);
            imagePoint.Y = (int)(imagePoint.Y * grid.ActualHeight / app.CurrentKinect.DepthStream.FrameHeight);
            return new Point(imagePoint.X, imagePoint.Y);
        }

        //Method which extracts the skeleton closest to the Kinect sensor.
        public static Skeleton GetClosestSkeleton(Skeleton[] skeletonFrames)
        {
            Skeleton closestSkeleton = null;

            // A null array or one with no Tracked entry leaves the result null, which callers must
            // handle.
            if (skeletonFrames != null)
            {
                for (int i = 0; i < skeletonFrames.Length; i++)
                {
                    if (skeletonFrames[i].TrackingState == SkeletonTrackingState.Tracked)
                    {
                        if (closestSkeleton == null)
                        {
                            closestSkeleton = skeletonFrames[i];
                        }
                        else
                        {
                            // A smaller Z is nearer the sensor. On equal Z the earlier skeleton is
                            // kept, because the comparison is strict.
                            if (skeletonFrames[i].Position.Z < closestSkeleton.Position.Z)
                            {
                                closestSkeleton = skeletonFrames[i];
                            }
                        }
                    }
                }
            }
            return closestSkeleton;
        }

        //Method which extracts 3D coordinates of skeleton. Converts all joint points to 2D coordinates and puts them in an array.
        //20 joints are evaluated
        public static Point[] GetSkeletonCoordinates(Skeleton skeleton, Grid grid)
        {
            // For a null skeleton the array still has 20 entries, all at (0,0), so DrawSkeleton
            // collapses every figure onto the Grid's corner.
            Point[] skeletonCoordinates = new Point[20];

            if (skeleton != null)
            {
                //Head
                skeletonCoordinates[0] = ConvertJointPoint(skeleton.Joints[JointType.Head], grid);
                
                //Shoulder Center
                skeletonCoordinates[1] = ConvertJointPoint(skeleton.Joints[JointType.ShoulderCenter], grid);
                
                //Left Arm
                skeletonCoordinates[2] = ConvertJointPoint(skeleton.Joints[JointType.ShoulderLeft], grid);
                skeletonCoordinates[3] = ConvertJointPoint(skeleton.Joints[JointType.ElbowLeft], grid);
                skeletonCoordinates[4] = ConvertJointPoint(skeleton.Joints[JointType.WristLeft], grid);
                skeletonCoordinates[5] = ConvertJointPoint(skeleton.Joints[JointType.HandLeft], grid);
                
                //Right Arm
                skeletonCoordinates[6] = ConvertJointPoint(skeleton.Joints[JointType.ShoulderRight], grid);
                skeletonCoordinates[7] = ConvertJointPoint(skeleton.Joints[JointType.ElbowRight], grid);
                skeletonCoordinates[8] = ConvertJointPoint(skeleton.Joints[JointType.WristRight], grid);
                skeletonCoordinates[9] = ConvertJointPoint(skeleton.Joints[JointType.HandRight], grid);
                
                //Spine
                skeletonCoordinates[10] = ConvertJointPoint(skeleton.Joints[JointType.Spine], grid);

                //Hips Center
                skeletonCoordinates[11] = ConvertJointPoint(skeleton.Joints[JointType.HipCenter], grid);

                //Left Leg
                skeletonCoordinates[12] = ConvertJointPoint(skeleton.Joints[JointType.HipLeft], grid);
                skeletonCoordinates[13] = ConvertJointPoint(skeleton.Joints[JointType.KneeLeft], grid);
                skeletonCoordinates[14] = ConvertJointPoint(skeleton.Joints[JointType.AnkleLeft], grid);
                skeletonCoordinates[15] = ConvertJointPoint(skeleton.Joints[JointType.FootLeft], grid);

                //Right Leg
                skeletonCoordinates[16] = ConvertJointPoint(skeleton.Joints[JointType.HipRight], grid);
                skeletonCoordinates[17] = ConvertJointPoint(skeleton.Joints[JointType.KneeRight], grid);
                skeletonCoordinates[18] = ConvertJointPoint(skeleton.Joints[JointType.AnkleRight], grid);
                skeletonCoordinates[19] = ConvertJointPoint(skeleton.Joints[JointType.FootRight], grid);
            }
            return skeletonCoordinates;
        }

        //Method used to adjust the Kinect elevation using a slider
        public static void AdjustKinectElevation(KinectSensor sensor, Slider slider)
        {
            // Slider Maximum must exceed Minimum by at least 1, or this range truncates to 0 and
            // the division below throws.
            int rangeSlider = (int)(slider.Maximum - slider.Minimum);
            int rangeKinectAngle = sensor.MaxElevationAngle - sensor.MinElevationAngle;
            // The slider offset is truncated to int before scaling, and the division is integer
            // division. For example, a slider running 0 to 10 at 5 on a sensor with range -27 to
            // 27 gives -27 + 5 * 54 / 10 = 0.
            int angle = sensor.MinElevationAngle + ((int)(slider.Value - slider.Minimum) * rangeKinectAngle / rangeSlider);
            sensor.ElevationAngle = angle;
        }
    }
}
