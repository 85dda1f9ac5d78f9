/*
 * Wraps the native camera calls in instance methods and keeps a running flag, so Start and Stop
 * are not sent to the native layer twice in a row. Start returns false without calling native code
 * when already running. Stop returns false when not running, and it clears the flag only after
 * native Stop reports success. The remaining methods pass straight through to CameraCaptureNative.
 */
using System;

namespace ZENDARO.VIP.Wrappers
{
    public class CameraGrabber
    {
        public delegate void FrameProcessedDelegate(IntPtr pBuffer, int len, int height, int width, int stride);
        public delegate void MediaTypeSetDelegate(int height, int width, int size, int stride);
        public delegate void delegateProcessData();

        private bool isRunning_;     // if video is on or off

        public void SetEventsWindow(IntPtr hWnd)
        {
            CameraCaptureNative.SetEventsWindow(hWnd);
        }

        public bool Start()
        {
            if (isRunning_)
            {
                return false;
            }
            // The flag takes the native result, so a failed start leaves it false and a later
            // Start tries again.
            isRunning_ = CameraCaptureNative.Start();
            return isRunning_;
        }

        public bool Stop()
        {
            if (!isRunning_)
            {
                return false;
            }
            bool stopped = CameraCaptureNative.Stop();
            // If native Stop fails, the flag stays true, so Stop can be called again.
            if (stopped)
            {
                isRunning_ = false;
            }
            return stopped;
        }
 
        public void CopyBitmap(IntPtr dst, IntPtr src, int dstStride, int srcStride, int videoHeight)
        {
            CameraCaptureNative.CopyBitmap(dst, src, dstStride, srcStride, videoHeight);
        }
        /// <summary>
        /// This overload routes to CopyBitmapDirect and takes one size instead of strides and a
        /// height.
        /// </summary>
        public void CopyBitmap(IntPtr dst, IntPtr src, int  size)
        {
            CameraCaptureNative.CopyBitmapDirect(dst, src, size);
        }
       public bool ShutDown()
        {
            return CameraCaptureNative.ShutDown();
        }
        public void TriggerStillImage() {
            CameraCaptureNative.TriggerStillImage();
        }
        public void RefreshLiveImage() {
            CameraCaptureNative.RefreshLiveImage();
        }
    }
}
