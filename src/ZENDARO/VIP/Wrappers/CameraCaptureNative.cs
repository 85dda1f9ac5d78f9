/*
 * Declares static P/Invoke entry points into a native camera capture library. They cover setup
 * against a window handle, callback registration for processed frames and media-type changes,
 * start and stop, bitmap copying, still-image triggering and shutdown. The delegate types fix the
 * callback signatures the native side calls. Any delegate passed to a Register method must stay
 * referenced by the caller, because the garbage collector does not track the function pointer held
 * by native code.
 */
using System;
using System.Runtime.InteropServices;

namespace ZENDARO.VIP.Wrappers
{
    public class CameraCaptureNative
    {
        private const string DLL = "CameraCaptureDLL.DLL";
        [DllImport(DLL)]
        public static extern bool Init(IntPtr hWnd);

        [DllImport(DLL)]
        public static extern void SetEventsWindow(IntPtr hWnd);

        public delegate void FrameProcessedDelegate(IntPtr pBuffer, int len, int height, int width, int stride);
        public delegate void MediaTypeSetDelegate(int height, int width, int size, int stride);

        [DllImport(DLL)]
        public static extern bool RegisterCallback(FrameProcessedDelegate callback);


        [DllImport(DLL)]
        public static extern bool RegisterMediaTypeCallback(MediaTypeSetDelegate callback);


        [DllImport(DLL)]
        public static extern bool Start();

        [DllImport(DLL)]
        public static extern bool Stop();

        /// <summary>
        /// Takes separate destination and source strides plus a height, unlike CopyBitmapDirect,
        /// which takes one size.
        /// </summary>
        [DllImport(DLL)]
        public static extern void CopyBitmap(IntPtr dst, IntPtr src, int dstStride, int srcStride, int m_iVideoHeight);

        [DllImport(DLL)]
        public static extern void CopyBitmapDirect(IntPtr dst, IntPtr src, int size);
        [DllImport(DLL)]
        public static extern bool ShutDown();
        [DllImport(DLL)]
        public static extern void TriggerStillImage();
        [DllImport(DLL)]
        public static extern void RefreshLiveImage();
        [DllImport(DLL)]
        public static extern bool SetWindowPosition(int left,int top, int right,int bottom);

    }
}
