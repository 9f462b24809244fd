// Stand-in for the Kinect for Windows SDK v1.8: the colour, depth and skeleton streams and
// their frames. Enable and Disable only switch a stream on and off; no frame is produced.
using System;

namespace Microsoft.Kinect
{
    public abstract class ImageStream
    {
        protected ImageStream(int frameBytesPerPixel)
        {
            this.FrameBytesPerPixel = frameBytesPerPixel;
        }

        public int FrameWidth
        {
            get { return 640; }
        }

        public int FrameHeight
        {
            get { return 480; }
        }

        public int FrameBytesPerPixel { get; private set; }
        public bool IsEnabled { get; private set; }

        public void Enable()
        {
            this.IsEnabled = true;
        }

        public void Disable()
        {
            this.IsEnabled = false;
        }
    }

    public class ColorImageStream : ImageStream
    {
        internal ColorImageStream() : base(4)
        {
        }
    }

    public class DepthImageStream : ImageStream
    {
        internal DepthImageStream() : base(2)
        {
        }

        public DepthImageFormat Format
        {
            get { return DepthImageFormat.Resolution640x480Fps30; }
        }
    }

    public class SkeletonStream
    {
        internal SkeletonStream()
        {
        }

        public SkeletonTrackingMode TrackingMode { get; set; }
        public bool IsEnabled { get; private set; }

        public int FrameSkeletonArrayLength
        {
            get { return 6; }
        }

        public void Enable()
        {
            this.IsEnabled = true;
        }

        public void Disable()
        {
            this.IsEnabled = false;
        }
    }

    public class ColorImageFrame : IDisposable
    {
        private readonly byte[] pixelData;

        internal ColorImageFrame(byte[] pixelData)
        {
            this.pixelData = pixelData;
        }

        public int PixelDataLength
        {
            get { return this.pixelData.Length; }
        }

        public void CopyPixelDataTo(byte[] pixelData)
        {
            Array.Copy(this.pixelData, pixelData, this.pixelData.Length);
        }

        /// <summary>
        /// Dispose does nothing in this stub; in the SDK, disposing a frame hands its buffer back
        /// to the sensor.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SkeletonFrame : IDisposable
    {
        private readonly Skeleton[] skeletons;

        internal SkeletonFrame(Skeleton[] skeletons)
        {
            this.skeletons = skeletons;
        }

        public void CopySkeletonDataTo(Skeleton[] skeletonData)
        {
            Array.Copy(this.skeletons, skeletonData, this.skeletons.Length);
        }

        public void Dispose()
        {
        }
    }

    public class ColorImageFrameReadyEventArgs : EventArgs
    {
        private readonly ColorImageFrame frame;

        internal ColorImageFrameReadyEventArgs(ColorImageFrame frame)
        {
            this.frame = frame;
        }

        public ColorImageFrame OpenColorImageFrame()
        {
            return this.frame;
        }
    }

    public class SkeletonFrameReadyEventArgs : EventArgs
    {
        private readonly SkeletonFrame frame;

        internal SkeletonFrameReadyEventArgs(SkeletonFrame frame)
        {
            this.frame = frame;
        }

        public SkeletonFrame OpenSkeletonFrame()
        {
            return this.frame;
        }
    }
}
