/*
 * Wraps one native image object from libVIPImage.dll, together with a set of static overlay
 * colours that are not tied to any image. The constructor asks the native library for an image
 * handle and stores it in vipImagePtr_, and every instance method passes that handle, plus its own
 * arguments, to the native export with the same name. The expected order is: construct, call
 * methods, then Dispose. After Dispose or DisposeImage, the handle field holds IntPtr.Zero, and
 * the instance methods still pass it on without a check. Text comes back through StringBuilder
 * buffers that all use one shared capacity. Numbers come back through a local that starts at zero
 * and that the native call fills in through ref or out.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;

namespace ZENDARO.VIP.Wrappers
{
    /// <summary>
    /// Wrapper for accessing VIP components
    /// </summary>
    public class VipImageWrapper : IDisposable
    {
        #region VIP DLL WRAPPER DECLARATIONS

        #region Color Management Structures

        /// <summary>
        /// Wrapper class for the Vip::Color structure
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct VipColor
        {
            /// <summary>
            /// With sequential layout, the fields red_, green_ and blue_ sit as three consecutive
            /// bytes in that order, and the native colour calls read and write that layout.
            /// Reordering or adding fields changes what the native side sees.
            /// </summary>
            private byte red_;
            public byte RED
            {
                get { return red_; }
                set { red_ = value; }
            }
            private byte green_;
            public byte GREEN
            {
                get { return green_; }
                set { green_ = value; }
            }

            private byte blue_;
            public byte BLUE
            {
                get { return blue_; }
                set { blue_ = value; }
            }

            /// <summary>
            /// Overwrite operator ==
            /// </summary>
            public bool Equal(VipColor color)
            {
                // Calls operator ==, which negates operator !=. This method, Equals and both
                // operators therefore all end in the same byte-by-byte comparison in operator !=.
                return (this == color);
            }

            public static bool operator == (VipColor color1, VipColor color2)
            {
                // Defined as the negation of != so the comparison lives in one place. For example,
                // (10,20,30) against (10,20,31) makes != true on blue, so this returns false.
                return !(color1 != color2);
            }

            public override bool Equals(object color)
            {
                // Unboxes the argument directly instead of testing its type. A null argument
                // throws NullReferenceException, and a boxed value of any other type throws
                // InvalidCastException; neither returns false.
                return (this == (VipColor)color);
            }

            public static bool operator != (VipColor color1, VipColor color2)
            {
                // Any one of the three channels differing is enough to make the colours unequal.
                // The comparison short-circuits at the first differing channel.
                return color1.red_ != color2.red_ || color1.green_ != color2.green_ || color1.blue_ != color2.blue_;
            }

            public override int GetHashCode()
            {
                // A constant hash is consistent with the equality above, because equal colours
                // always share it. Every colour falls into the same bucket, so hashed collections
                // compare each entry with Equals.
                return 0;
            }
        }

        #endregion

        #region Color Management Imports

        /// <summary>
        /// Colour setters pass the three-byte struct by value. The matching getters take it by ref,
        /// so the native side writes into the caller's struct.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        public static extern void SetPassOverlayColor(VipColor color);
        /// <summary>
        /// This ref form is public, so callers can fill an existing struct directly. The overload
        /// below does the same but returns a new struct.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        public static extern void GetPassOverlayColor(ref VipColor color);
        /// <summary>
        /// Starts from a new struct, which is (0,0,0), and returns what the export wrote into it.
        /// Any channel the export leaves untouched stays 0.
        /// </summary>
        public static VipColor GetPassOverlayColor()
        {
            VipColor color = new VipColor();
            GetPassOverlayColor(ref color);
            return color;
        }

        [DllImport("libVIPImage.dll")]
        public static extern void SetFailOverlayColor(VipColor color);
        /// <summary>
        /// Unlike the pass-colour getter, this ref export is private, so outside code only reaches
        /// it through the returning overload below.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void GetFailOverlayColor(ref VipColor color);
        public static VipColor GetFailOverlayColor()
        {
            VipColor color = new VipColor();
            GetFailOverlayColor(ref color);
            return color;
        }
        [DllImport("libVIPImage.dll")]
        public static extern void SetCoreOverlayColor(VipColor color);
        [DllImport("libVIPImage.dll")]
        static extern void GetCoreOverlayColor(ref VipColor color);
        public static VipColor GetCoreOverlayColor()
        {
            VipColor color = new VipColor();
            GetCoreOverlayColor(ref color);
            return color;
        }

        [DllImport("libVIPImage.dll")]
        public static extern void SetCladOverlayColor(VipColor color);
        [DllImport("libVIPImage.dll")]
        static extern void GetCladOverlayColor(ref VipColor color);
        public static VipColor GetCladOverlayColor()
        {
            VipColor color = new VipColor();
            GetCladOverlayColor(ref color);
            return color;
        }

        /// <summary>
        /// Zone colours are keyed by an int zone index that goes to native without any range check
        /// here. Elsewhere zone indices are typed as ushort or UInt32, so callers convert between
        /// them.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        public static extern void SetZoneOverlayColor(int zone, VipColor color);
        [DllImport("libVIPImage.dll")]
        static extern void GetZoneOverlayColor(int zone, ref VipColor color);
        /// <summary>
        /// Same pattern as the other colour getters, with the zone index passed before the ref
        /// struct.
        /// </summary>
        public static VipColor GetZoneOverlayColor(int zone)
        {
            VipColor color = new VipColor();
            GetZoneOverlayColor(zone, ref color);
            return color;
        }

        [DllImport("libVIPImage.dll")]
        static extern void SetScratchOverlayColor(VipColor color);
        [DllImport("libVIPImage.dll")]
        static extern void GetScratchOverlayColor(ref VipColor color);
        public static VipColor GetScratchOverlayColor()
        {
            VipColor color = new VipColor();
            GetScratchOverlayColor(ref color);
            return color;
        }
        #endregion


        #region Context Management

        /// <summary>
        /// Returns the handle that the constructor stores and that every instance export takes as
        /// its first argument.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern IntPtr CreateVIPImage();
        /// <summary>
        /// Guards Dispose(bool) so that its body, including the native release on the disposing
        /// path, runs at most once per instance.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// The handle is shared by all instance methods. Dispose(true) and DisposeImage reset it to
        /// IntPtr.Zero after releasing it.
        /// </summary>
        private IntPtr vipImagePtr_;

        [DllImport("libVIPImage.dll")]
        static extern void DisposeVIPImage(IntPtr image);

        [DllImport("libVIPImage.dll")]
        static extern void InitAll(IntPtr image);

        /// <summary>
        /// The file and PNG exports return an int status that the wrappers pass back unchanged. The
        /// path is marshaled as a null-terminated UTF-16 string because of LPWStr.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern int FileSave(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string wsFilespec);
        [DllImport("libVIPImage.dll")]
        static extern int FileLoad(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string wsFilespec);
        [DllImport("libVIPImage.dll")]
        static extern int FileSaveProfile(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string wsFilespec);
        [DllImport("libVIPImage.dll")]
        static extern int FileLoadProfile(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string wsFilespec);

        [DllImport("libVIPImage.dll")]
        static extern int ExportToPNG(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string wsFilespec);
        [DllImport("libVIPImage.dll")]
        static extern int ImportFromPNG(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string wsFilespec);
        /// <summary>
        /// The six trailing ints are forwarded in the order ow, oh, wx, wy, ww, wh with no range or
        /// consistency check here.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern int RenderToPNG(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string wsFilespec, int ow, int oh, int wx, int wy, int ww, int wh);

        /// <summary>
        /// The show flags are marshaled as one byte (I1) instead of the default four-byte Win32
        /// BOOL. The Is...Overlay queries below return their result the same way.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void ShowCoreOverlay(IntPtr image, [MarshalAs(UnmanagedType.I1)] bool show);
        [DllImport("libVIPImage.dll")]
        static extern void ShowCladOverlay(IntPtr image, [MarshalAs(UnmanagedType.I1)] bool show);
        [DllImport("libVIPImage.dll")]
        static extern void ShowDefectOverlay(IntPtr image, [MarshalAs(UnmanagedType.I1)] bool show);
        [DllImport("libVIPImage.dll")]
        static extern void ShowScratchOverlay(IntPtr image, [MarshalAs(UnmanagedType.I1)] bool show);
        /// <summary>
        /// Zone overlays are toggled per zone index, so each zone is shown or hidden on its own.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void ShowZoneOverlay(IntPtr image, int zone, [MarshalAs(UnmanagedType.I1)] bool show);
        [DllImport("libVIPImage.dll")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool IsZoneOverlay(IntPtr image, int zone);
        [DllImport("libVIPImage.dll")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool IsCoreOverlay(IntPtr image);
        [DllImport("libVIPImage.dll")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool IsCladOverlay(IntPtr image);
        [DllImport("libVIPImage.dll")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool IsDefectOverlay(IntPtr image);
        [DllImport("libVIPImage.dll")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool IsScratchOverlay(IntPtr image);

        #endregion

        #region Initialization

        /// <summary>
        /// pImage is a byte array, blittable and pinned for the call, so the native side reads the
        /// pixel bytes as they are, zero bytes included. No length is passed, so the caller must
        /// size it for the given width, height and depth.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetImage(IntPtr image, ushort nWidth, ushort nHeight, ushort nDepth, [In] byte[] pImage);

        /// <summary>
        /// Width and height come back as unsigned 32-bit values, even though SetImage accepts them
        /// as ushort.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetImageWidth(IntPtr image);
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetImageHeight(IntPtr image);

        /// <summary>
        /// Density travels by reference in both directions: the setter passes the address of its
        /// argument, and the getter reads the value written through it.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetPixelDensity(IntPtr image, ref double dDensity);
        [DllImport("libVIPImage.dll")]
        static extern void GetPixelDensity(IntPtr image, ref double density);

        [DllImport("libVIPImage.dll")]
        static extern void RefreshOverlay(IntPtr image);
        /// <summary>
        /// The surface array is blittable and pinned for the call, so bytes the native side writes
        /// land directly in the caller's array. No length is passed, so the caller must size it for
        /// what the export writes.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void RenderToSurface(IntPtr image, byte[] surface, int ow, int oh, int wx, int wy, int ww, int wh);

        #region Module

        [DllImport("libVIPImage.dll")]
        static extern void SetVipModuleID(IntPtr image, UInt32 nModule);
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetVipModuleID(IntPtr image);
        /// <summary>
        /// With no CharSet on the import, the StringBuilder is marshaled as an ANSI character
        /// buffer. The capacity argument tells the native side how many characters it may write.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void GetVipModuleName(IntPtr image, UInt32 nModule, StringBuilder moduleName, int capacity);

        [DllImport("libVIPImage.dll")]
        static extern void SetVipModuleTipID(IntPtr image, UInt32 nTip);
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetVipModuleTipID(IntPtr image);
        /// <summary>
        /// This export also returns a pointer, which its wrapper discards; the name is read only
        /// from the buffer.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern IntPtr GetVipModuleTipName(IntPtr image, UInt32 nTip, StringBuilder tipName, int capacity);

        [DllImport("libVIPImage.dll")]
        static extern void SetVipModuleUnitID(IntPtr image, UInt32 nUnit);
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetVipModuleUnitID(IntPtr image);
        #endregion

        /// <summary>
        /// The UInt32 array is blittable and pinned for the call, so values the native side writes
        /// appear in the caller's array. No element count is passed, so the caller must supply an
        /// array large enough.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void GetTimeYMDHMS(IntPtr image, UInt32[] time);
        /// <summary>
        /// Passes the address of a single UInt32 owned by the caller, not an array.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern  void SetTimeYMDHMS(IntPtr image, ref UInt32 time);
        /// <summary>
        /// Takes the six parts as separate values, which suits callers that hold them in separate
        /// variables. The public wrapper reuses the name SetTimeYMDHMS for it.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetTimeYMDHMS2(IntPtr image, UInt32 YY, UInt32 MM, UInt32 DD, UInt32 H, UInt32 M, UInt32 S);

        /// <summary>
        /// Without MarshalAs or CharSet, this string goes out as ANSI (LPStr), unlike the file,
        /// profile and zone names, which use LPWStr. Characters outside the system code page may
        /// not arrive unchanged.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetHeaderCustomer(IntPtr image, string str);

        /// <summary>
        /// The buffer size for every native string getter here: header fields and module, tip,
        /// profile and zone names. A native string longer than this cannot come back in full
        /// through these wrappers.
        /// </summary>
        private const int headerStringBufferCapacity = 256;

        [DllImport("libVIPImage.dll")]
        static extern void GetHeaderCustomer(IntPtr image, StringBuilder str, int Capacity);

        [DllImport("libVIPImage.dll")]
        static extern void SetHeaderOperator(IntPtr image, string str);
        [DllImport("libVIPImage.dll")]
        static extern void GetHeaderOperator(IntPtr image, StringBuilder builder, int capacity);

        [DllImport("libVIPImage.dll")]
        static extern void SetHeaderLocation(IntPtr image, string str);
        [DllImport("libVIPImage.dll")]
        static extern void GetHeaderLocation(IntPtr image, StringBuilder builder, int capacity);

        [DllImport("libVIPImage.dll")]
        static extern void SetHeaderNotes(IntPtr image, string str);
        [DllImport("libVIPImage.dll")]
        static extern void GetHeaderNotes(IntPtr image, StringBuilder builder, int capacity);

        #region Analysis

        /// <summary>
        /// Returns an int status that the public RunAnalysis passes through, or replaces when the
        /// call throws.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern int RunAnalysis(IntPtr image);
        [DllImport("libVIPImage.dll")]
        static extern void ClearAnalysis(IntPtr image);
        [DllImport("libVIPImage.dll")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool IsAnalyzed(IntPtr image);
        [DllImport("libVIPImage.dll")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool IsImage(IntPtr image);
        /// <summary>
        /// Pass/fail results come back as raw unsigned values, and the wrappers pass them through
        /// without interpreting them.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetGlobalPassFail(IntPtr image);
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetZonePassFail(IntPtr image, UInt32 zone);
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetZoneDefectCount(IntPtr image, UInt32 zone);
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetZoneScratchCount(IntPtr image, UInt32 zone);
        /// <summary>
        /// The native return value is ignored by the wrapper; only the double written through the
        /// ref parameter is returned.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern UInt32 GetZoneDefectArea(IntPtr image, UInt32 zone, ref double diameter);

        #endregion

        #region Profile

        [DllImport("libVIPImage.dll")]
        static extern void InitProfile(IntPtr image);

        /// <summary>
        /// The profile name is sent as UTF-16 via LPWStr. Its getter below has no MarshalAs, so its
        /// StringBuilder uses the default ANSI marshaling.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetProfileName(IntPtr image, [MarshalAs(UnmanagedType.LPWStr), In] string name);
        [DllImport("libVIPImage.dll")]
        static extern void GetProfileName(IntPtr image, StringBuilder name, int capacity);

        /// <summary>
        /// Core and clad diameters and the sensitivity values all follow the density pattern: a
        /// setter with a ref to its argument, and a getter with a ref to a zeroed local.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetCoreDiameterUM(IntPtr image, ref double um);
        [DllImport("libVIPImage.dll")]
        static extern void GetCoreDiameterUM(IntPtr image, ref double coreDiameter);

        [DllImport("libVIPImage.dll")]
        static extern void SetCladDiameterUM(IntPtr image, ref double um);
        [DllImport("libVIPImage.dll")]
        static extern void GetCladDiameterUM(IntPtr image, ref double cladDiameter);

        [DllImport("libVIPImage.dll")]
        static extern void SetCladContaminationSensitivity(IntPtr image, ref double sensitivity);
        [DllImport("libVIPImage.dll")]
        static extern void GetCladContaminationSensitivity(IntPtr image, ref double sensitivity);

        [DllImport("libVIPImage.dll")]
        static extern void SetFerrContaminationSensitivity(IntPtr image, ref double sensitivity);
        [DllImport("libVIPImage.dll")]
        static extern void GetFerrContaminationSensitivity(IntPtr image, ref double sensitivity);

        [DllImport("libVIPImage.dll")]
        static extern void SetScratchSensitivity(IntPtr image, ref double sensitivity);
        [DllImport("libVIPImage.dll")]
        static extern void GetScratchSensitivity(IntPtr image, ref double sensitivity);
        #endregion

        #region Zones

        /// <summary>
        /// These three calls take no zone index. Every other zone call here addresses a zone by a
        /// ushort index, with no range check on the managed side.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void ClearZones(IntPtr image);
        [DllImport("libVIPImage.dll")]
        static extern void AddZone(IntPtr image);
        [DllImport("libVIPImage.dll")]
        static extern ushort GetZoneCount(IntPtr image);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneName(IntPtr image, ushort zone, [MarshalAs(UnmanagedType.LPWStr), In] string name);
        [DllImport("libVIPImage.dll")]
        static extern void GetZoneName(IntPtr image, ushort zone, StringBuilder name, int capacity);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneInnerDiameter(IntPtr image, ushort zone, ref double diameter);
        [DllImport("libVIPImage.dll")]
        static extern void GetZoneInnerDiameter(IntPtr image, ushort zone, ref double diameter);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneOuterDiameter(IntPtr image, ushort zone, ref double diameter);
        [DllImport("libVIPImage.dll")]
        static extern void GetZoneOuterDiameter(IntPtr image, ushort zone, ref double diameter);

        /// <summary>
        /// Enable flags cross as a plain int in both directions, not as a marshaled bool, so
        /// whatever int the caller passes reaches the native side unchanged.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailAnyParticleAreaGreaterThanEnabled(IntPtr image, ushort zone, int enabled);
        [DllImport("libVIPImage.dll")]
        static extern int GetZoneFailAnyParticleAreaGreaterThanEnabled(IntPtr image, ushort zone);
        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailAnyParticleAreaGreaterThanValue(IntPtr image, ushort zone, ref double value);
        /// <summary>
        /// Threshold getters in this group use out instead of ref. For a blittable double both pass
        /// a pointer, and the managed wrappers still initialize the local first.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void GetZoneFailAnyParticleAreaGreaterThanValue(IntPtr image, ushort zone, out double value);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneIgnoreAnyParticleAreaLessThanEnabled(IntPtr image, ushort zone, int enabled);
        [DllImport("libVIPImage.dll")]
        static extern int GetZoneIgnoreAnyParticleAreaLessThanEnabled(IntPtr image, ushort zone);
        [DllImport("libVIPImage.dll")]
        static extern void SetZoneIgnoreAnyParticleAreaLessThanValue(IntPtr image, ushort zone, ref double value);
        [DllImport("libVIPImage.dll")]
        static extern void GetZoneIgnoreAnyParticleAreaLessThanValue(IntPtr image, ushort zone, out double value);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailParticleCountGreaterThanEnabled(IntPtr image, ushort zone, int enabled);
        [DllImport("libVIPImage.dll")]
        static extern int GetZoneFailParticleCountGreaterThanEnabled(IntPtr image, ushort zone);
        /// <summary>
        /// Count thresholds are plain ints passed and returned by value, with no pointer involved,
        /// unlike the double-valued area and width thresholds.
        /// </summary>
        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailParticleCountGreaterThanValue(IntPtr image, ushort zone, int param2);
        [DllImport("libVIPImage.dll")]
        static extern int GetZoneFailParticleCountGreaterThanValue(IntPtr image, ushort zone);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailAnyScratchWidthGreaterThanEnabled(IntPtr image, ushort zone, int enabled);
        [DllImport("libVIPImage.dll")]
        static extern int GetZoneFailAnyScratchWidthGreaterThanEnabled(IntPtr image, ushort zone);
        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailAnyScratchWidthGreaterThanValue(IntPtr image, ushort zone, ref double value);
        [DllImport("libVIPImage.dll")]
        static extern void GetZoneFailAnyScratchWidthGreaterThanValue(IntPtr image, ushort zone, out double value);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneIgnoreAnyScratchWidthLessThanEnabled(IntPtr image, ushort zone, int enabled);
        [DllImport("libVIPImage.dll")]
        static extern int GetZoneIgnoreAnyScratchWidthLessThanEnabled(IntPtr image, ushort zone);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneIgnoreAnyScratchWidthLessThanValue(IntPtr image, ushort zone, ref double value);

        [DllImport("libVIPImage.dll")]
        static extern void GetZoneIgnoreAnyScratchWidthLessThanValue(IntPtr image, ushort zone, out double value);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailScratchCountGreaterThanEnabled(IntPtr image, ushort zone, int enabled);

        [DllImport("libVIPImage.dll")]
        static extern int GetZoneFailScratchCountGreaterThanEnabled(IntPtr image, ushort zone);

        [DllImport("libVIPImage.dll")]
        static extern void SetZoneFailScratchCountGreaterThanValue(IntPtr image, ushort zone, int value);

        [DllImport("libVIPImage.dll")]
        static extern int GetZoneFailScratchCountGreaterThanValue(IntPtr image, ushort zone);

        #endregion
        #endregion
        #endregion

        #region VIP WRAPPER METHODS

        /// <summary>
        /// Creates the native image right away. The returned handle is stored without being
        /// checked, so a zero handle would be passed on to every later call.
        /// </summary>
        public VipImageWrapper()
        {
            vipImagePtr_ = CreateVIPImage();
        }

        /// <summary>
        /// Only the disposing path calls DisposeVIPImage. When reached from the finalizer with
        /// disposing false, this method sets the flag and makes no native call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    DisposeVIPImage(vipImagePtr_);
                    // Resetting the handle after release means any later wrapper call passes
                    // IntPtr.Zero rather than the address of a freed native object.
                    vipImagePtr_ = IntPtr.Zero;
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer's Dispose(false) would have nothing left to do once Dispose(true) has
            // run, so the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }

        ~VipImageWrapper()
        {
            // Runs Dispose(false), which only marks the instance disposed and makes no native
            // call.
            Dispose(false);
        }

        /// <summary>
        /// Releases the native image without setting disposed, so a later Dispose() still calls
        /// DisposeVIPImage, this time with IntPtr.Zero.
        /// </summary>
        public void DisposeImage()
        {
            DisposeVIPImage(vipImagePtr_);
            vipImagePtr_ = IntPtr.Zero;
        }


        public void InitAll()
        {
            InitAll(vipImagePtr_);
        }

        public int FileSave(string filespec)
        {
            return FileSave(vipImagePtr_, filespec);
        }

        public int FileLoad(string filespec)
        {
            return FileLoad(vipImagePtr_, filespec);
        }

        public int FileSaveProfile(string filespec)
        {
            return FileSaveProfile(vipImagePtr_, filespec);
        }

        public int FileLoadProfile(string filespec)
        {
            return FileLoadProfile(vipImagePtr_, filespec);
        }

        public int ExportToPNG(string filespec)
        {
            return ExportToPNG(vipImagePtr_, filespec);
        }

        public int ImportFromPNG(string filespec)
        {
            return ImportFromPNG(vipImagePtr_, filespec);

        }

        /// <summary>
        /// The file path and the six ints are forwarded unchanged, and the native int status is
        /// returned.
        /// </summary>
        public int RenderToPNG(string filespec, int ow, int oh, int wx, int wy, int ww, int wh)
        {
            return RenderToPNG(vipImagePtr_, filespec, ow, oh, wx, wy, ww, wh);

        }

        public void ShowCoreOverlay(bool show)
        {
            ShowCoreOverlay(vipImagePtr_, show);
        }

        public void ShowCladOverlay(bool show)
        {
            ShowCladOverlay(vipImagePtr_, show); 
        }

        public void ShowDefectOverlay(bool show)
        {
            ShowDefectOverlay(vipImagePtr_, show);
        }

        public void ShowScratchOverlay(bool show)
        {
            ShowScratchOverlay(vipImagePtr_, show);
        }

        public void ShowZoneOverlay(int zone, bool show)
        {
            ShowZoneOverlay(vipImagePtr_, zone, show);
        }

        public bool IsZoneOverlay(int zone)
        {
            return IsZoneOverlay(vipImagePtr_, zone);
        }

        public bool IsCoreOverlay()
        {
            return IsCoreOverlay(vipImagePtr_);
        }

        public bool IsCladOverlay()
        {
            return IsCladOverlay(vipImagePtr_); 
        }

        public bool IsDefectOverlay()
        {
            return IsDefectOverlay(vipImagePtr_); 
        }

        public bool IsScratchOverlay()
        {
            return IsScratchOverlay(vipImagePtr_);
        }

        /// <summary>
        /// The ushort parameters limit width, height and depth to 65535 each before anything
        /// reaches the native side.
        /// </summary>
        public void SetImage(ushort nWidth, ushort nHeight, ushort nDepth, byte[] pImage)
        {
            SetImage(vipImagePtr_, nWidth, nHeight, nDepth, pImage);
        }

        public UInt32 GetImageWidth()
        {
            return GetImageWidth(vipImagePtr_);
        }

        public UInt32 GetImageHeight()
        {
            return GetImageHeight(vipImagePtr_);
        }

        public void SetPixelDensity(double dDensity)
        {
            // Passing ref to the parameter copy means the native call sees an address, but the
            // caller's own variable is never changed.
            SetPixelDensity(vipImagePtr_, ref dDensity);
        }

        public double GetPixelDensity()
        {
            // Starts at 0.0, so 0.0 is returned if the export writes nothing.
            double density = 0.0;
            GetPixelDensity(vipImagePtr_, ref density);
            return density;
        }

        public void RefreshOverlay()
        {
            RefreshOverlay(vipImagePtr_); 
        }

        /// <summary>
        /// Forwards the caller's array as-is, so the rendered bytes end up in that array when the
        /// call returns.
        /// </summary>
        public void RenderToSurface(byte[] surface, int ow, int oh, int wx, int wy, int ww, int wh)
        {
            RenderToSurface(vipImagePtr_, surface, ow, oh, wx, wy, ww, wh);
        }

        public void SetVipModuleID(UInt32 nModule)
        {
            SetVipModuleID(vipImagePtr_, nModule);
        }

        public UInt32 GetVipModuleID()
        {
            return GetVipModuleID(vipImagePtr_);
        }

        public string GetVipModuleName(UInt32 nModule)
        {
            // The builder's capacity and the count passed to native are the same value, so the
            // native write is bounded by the buffer actually allocated.
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            GetVipModuleName(vipImagePtr_, nModule, sb, sb.Capacity);
            return sb.ToString();
        }

        public void SetVipModuleTipID(UInt32 nTip)
        {
            SetVipModuleTipID(vipImagePtr_, nTip);
        }

        public UInt32 GetVipModuleTipID()
        {
            return GetVipModuleTipID(vipImagePtr_);
        }

        public string GetVipModuleTipName(UInt32 nTip)
        {
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            // The pointer returned by the export is dropped here; only the buffer's contents
            // become the result.
            GetVipModuleTipName(vipImagePtr_, nTip, sb, sb.Capacity);
            return sb.ToString();
        }

        public void SetVipModuleUnitID(UInt32 nUnit)
        {
            SetVipModuleUnitID(vipImagePtr_, nUnit);
        }

        public UInt32 GetVipModuleUnitID()
        {
            return GetVipModuleUnitID(vipImagePtr_);
        }

        /// <summary>
        /// Fills the caller's array in place instead of returning a new one, so the caller owns and
        /// sizes the array.
        /// </summary>
        public void GetTimeYMDHMS(UInt32[] time)
        {
            GetTimeYMDHMS(vipImagePtr_, time);
        }

        public void SetTimeYMDHMS(ref UInt32 time)
        {
            // Passes the caller's variable by address, so a native write through it would be
            // visible to the caller after the call.
            SetTimeYMDHMS(vipImagePtr_, ref time);
        }

        /// <summary>
        /// Overloads the ref version's name but forwards to the separately named export, with the
        /// six values passed by value.
        /// </summary>
        public void SetTimeYMDHMS(UInt32 YY, UInt32 MM, UInt32 DD, UInt32 H, UInt32 M, UInt32 S)
        {
            SetTimeYMDHMS2(vipImagePtr_, YY, MM, DD, H, M, S);
        }

        public void SetHeaderCustomer(string str)
        {
            SetHeaderCustomer(vipImagePtr_, str);
        }

        public string GetHeaderCustomer()
        {
            // Each header getter builds a fresh buffer per call, so the returned string shares
            // nothing with earlier results.
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            GetHeaderCustomer(vipImagePtr_, sb, sb.Capacity);
            return sb.ToString();
        }

        public void SetHeaderOperator(string operatorName)
        {
            SetHeaderOperator(vipImagePtr_, operatorName);
        }

        public string GetHeaderOperator()
        {
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            GetHeaderOperator(vipImagePtr_, sb, sb.Capacity);
            return sb.ToString();
        }

        public void SetHeaderLocation(string str)
        {
            SetHeaderLocation(vipImagePtr_, str);
        }

        public string GetHeaderLocation()
        {
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            GetHeaderLocation(vipImagePtr_, sb, sb.Capacity);
            return sb.ToString();
        }

        public void SetHeaderNotes(string str)
        {
            SetHeaderNotes(vipImagePtr_, str);
        }

        public string GetHeaderNotes()
        {
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            GetHeaderNotes(vipImagePtr_, sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// A managed exception from the call, such as DllNotFoundException or
        /// EntryPointNotFoundException, is caught and turned into status 9 instead of propagating.
        /// Otherwise the native status is returned unchanged.
        /// </summary>
        public int RunAnalysis()
        {
            int result = 0;
            try
            {
                result = RunAnalysis(vipImagePtr_);
            }
            catch (Exception)
            {
                result = 9; // FAULT 
            }
            return result;
        }

        public void ClearAnalysis()
        {
            ClearAnalysis(vipImagePtr_);
        }

        public bool IsAnalyzed()
        {
            return IsAnalyzed(vipImagePtr_);
        }

        public UInt32 GetGlobalPassFail()
        {
            // Returns the native value as it comes; this wrapper does not check IsAnalyzed first.
            return GetGlobalPassFail(vipImagePtr_);
        }

        public UInt32 GetZonePassFail(UInt32 zone)
        {
            return GetZonePassFail(vipImagePtr_, zone);
        }

        public UInt32 GetZoneDefectCount(UInt32 zone)
        {
            return GetZoneDefectCount(vipImagePtr_, zone);
        }

        public UInt32 GetZoneScratchCount(UInt32 zone)
        {
            return GetZoneScratchCount(vipImagePtr_, zone);
        }

        public double GetZoneDefectArea(UInt32 zone)
        {
            // Starts at 0.0 and returns whatever the export writes through the ref.
            double area = 0.0;
            GetZoneDefectArea(vipImagePtr_, zone, ref area);
            return area;
        }


        public void InitProfile()
        {
            InitProfile(vipImagePtr_);
        }

        public void SetProfileName(string name)
        {
            SetProfileName(vipImagePtr_, name);
        }

        public string GetProfileName()
        {
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            GetProfileName(vipImagePtr_, sb, sb.Capacity);
            return sb.ToString();
        }

        public void SetCoreDiameterUM(double um)
        {
            SetCoreDiameterUM(vipImagePtr_, ref um);
        }

        public double GetCoreDiameterUM()
        {
            double um = 0.0;
            GetCoreDiameterUM(vipImagePtr_, ref um);
            return um;
        }

        public void SetCladDiameterUM(double um)
        {
            SetCladDiameterUM(vipImagePtr_, ref um);
        }

        public double GetCladDiameterUM()
        {
            double um = 0.0;
            GetCladDiameterUM(vipImagePtr_, ref um);
            return um;
        }

        public void SetCladContaminationSensitivity(double sensitivity)
        {
            SetCladContaminationSensitivity(vipImagePtr_, ref sensitivity);
        }

        public double GetCladContaminationSensitivity()
        {
            double sensitivity = 0.0;
            GetCladContaminationSensitivity(vipImagePtr_, ref sensitivity);
            return sensitivity;
        }

        public void SetFerrContaminationSensitivity(double sensitivity)
        {
            SetFerrContaminationSensitivity(vipImagePtr_, ref sensitivity);
        }

        public double GetFerrContaminationSensitivity()
        {
            double sensitivity = 0.0;
            GetFerrContaminationSensitivity(vipImagePtr_, ref sensitivity);
            return sensitivity;
        }

        public void SetScratchSensitivity(double sensitivity)
        {
            SetScratchSensitivity(vipImagePtr_, ref sensitivity);
        }

        public double GetScratchSensitivity()
        {
            double sensitivity = 0.0;
            GetScratchSensitivity(vipImagePtr_, ref sensitivity);
            return sensitivity;
        }

        /// <summary>
        /// Clearing and adding zones changes the count that GetZoneCount reports. Zone indices the
        /// caller already holds are not adjusted here.
        /// </summary>
        public void ClearZones()
        {
            ClearZones(vipImagePtr_);
        }

        public void AddZone()
        {
            AddZone(vipImagePtr_);
        }

        public ushort GetZoneCount()
        {
            // The count is a ushort, matching the ushort index type that the per-zone profile
            // calls take.
            return GetZoneCount(vipImagePtr_);
        }

        public void SetZoneName(ushort zone, string name)
        {
            SetZoneName(vipImagePtr_, zone, name);
        }

        public string GetZoneName(ushort zone)
        {
            // Zone names come back through the default ANSI StringBuilder marshaling, while
            // SetZoneName sends them as UTF-16.
            StringBuilder sb = new StringBuilder(headerStringBufferCapacity);
            GetZoneName(vipImagePtr_, zone, sb, sb.Capacity);
            return sb.ToString();
        }

        public void SetZoneInnerDiameter(ushort zone, double diameter)
        {
            SetZoneInnerDiameter(vipImagePtr_, zone, ref diameter);
        }

        public double GetZoneInnerDiameter(ushort zone)
        {
            double result = 0.0;
            // Starts from 0.0 and returns the diameter written through the ref. The same holds for
            // the outer diameter below.
            GetZoneInnerDiameter(vipImagePtr_, zone, ref result);
            return result;
        }

        public void SetZoneOuterDiameter(ushort zone, double diameter)
        {
            SetZoneOuterDiameter(vipImagePtr_, zone, ref diameter);
        }

        public double GetZoneOuterDiameter(ushort zone)
        {
            double result = 0.0;
            GetZoneOuterDiameter(vipImagePtr_, zone, ref result);
            return result;
        }

        public void SetZoneFailAnyParticleAreaGreaterThanEnabled(ushort zone, int enabled)
        {
            // The enabled value is forwarded unchanged as an int; this class does not restrict it
            // to particular values.
            SetZoneFailAnyParticleAreaGreaterThanEnabled(vipImagePtr_, zone, enabled);
        }

        public int GetZoneFailAnyParticleAreaGreaterThanEnabled(ushort zone)
        {
            return GetZoneFailAnyParticleAreaGreaterThanEnabled(vipImagePtr_, zone);
        }

        public void SetZoneFailAnyParticleAreaGreaterThanValue(ushort zone, double value)
        {
            SetZoneFailAnyParticleAreaGreaterThanValue(vipImagePtr_, zone, ref value);
        }

        public double GetZoneFailAnyParticleAreaGreaterThanValue(ushort zone)
        {
            // The out parameter is already assigned 0.0 before the call; the returned value is
            // whatever the export writes.
            double result = 0.0;
            GetZoneFailAnyParticleAreaGreaterThanValue(vipImagePtr_, zone, out result);
            return result;
        }

        public void SetZoneIgnoreAnyParticleAreaLessThanEnabled(ushort zone, int enabled)
        {
            SetZoneIgnoreAnyParticleAreaLessThanEnabled(vipImagePtr_, zone, enabled);
        }

        public int GetZoneIgnoreAnyParticleAreaLessThanEnabled(ushort zone)
        {
            return GetZoneIgnoreAnyParticleAreaLessThanEnabled(vipImagePtr_, zone);
        }

        public void SetZoneIgnoreAnyParticleAreaLessThanValue(ushort zone, double value)
        {
            SetZoneIgnoreAnyParticleAreaLessThanValue(vipImagePtr_, zone, ref value);
        }

        public double GetZoneIgnoreAnyParticleAreaLessThanValue(ushort zone)
        {
            double result = 0.0;
            GetZoneIgnoreAnyParticleAreaLessThanValue(vipImagePtr_, zone, out result);
            return result;
        }

        public void SetZoneFailParticleCountGreaterThanEnabled(ushort zone, int enabled)
        {
            SetZoneFailParticleCountGreaterThanEnabled(vipImagePtr_, zone, enabled);
        }

        public int GetZoneFailParticleCountGreaterThanEnabled(ushort zone)
        {
            return GetZoneFailParticleCountGreaterThanEnabled(vipImagePtr_, zone);
        }

        public void SetZoneFailParticleCountGreaterThanValue(ushort zone, int param2)
        {
            // The threshold parameter is named param2 and is passed through as a plain int.
            SetZoneFailParticleCountGreaterThanValue(vipImagePtr_, zone, param2);
        }

        public int GetZoneFailParticleCountGreaterThanValue(ushort zone)
        {
            return GetZoneFailParticleCountGreaterThanValue(vipImagePtr_, zone);
        }

        public void SetZoneFailAnyScratchWidthGreaterThanEnabled(ushort zone, int enabled)
        {
            SetZoneFailAnyScratchWidthGreaterThanEnabled(vipImagePtr_, zone, enabled);
        }

        public int GetZoneFailAnyScratchWidthGreaterThanEnabled(ushort zone)
        {
            return GetZoneFailAnyScratchWidthGreaterThanEnabled(vipImagePtr_, zone);
        }

        public void SetZoneFailAnyScratchWidthGreaterThanValue(ushort zone, double value)
        {
            // A ref to the parameter copy is passed, the same as the other double thresholds, so
            // the caller's variable stays unchanged.
            SetZoneFailAnyScratchWidthGreaterThanValue(vipImagePtr_, zone, ref value);
        }

        public double GetZoneFailAnyScratchWidthGreaterThanValue(ushort zone)
        {
            double result = 0.0;
            GetZoneFailAnyScratchWidthGreaterThanValue(vipImagePtr_, zone, out result);
            return result;
        }

        public void SetZoneIgnoreAnyScratchWidthLessThanEnabled(ushort zone, int enabled)
        {
            SetZoneIgnoreAnyScratchWidthLessThanEnabled(vipImagePtr_, zone, enabled);
        }

        public int GetZoneIgnoreAnyScratchWidthLessThanEnabled(ushort zone)
        {
            return GetZoneIgnoreAnyScratchWidthLessThanEnabled(vipImagePtr_, zone);
        }

        public void SetZoneIgnoreAnyScratchWidthLessThanValue(ushort zone, double value)
        {
            SetZoneIgnoreAnyScratchWidthLessThanValue(vipImagePtr_, zone, ref value);
        }

        public double GetZoneIgnoreAnyScratchWidthLessThanValue(ushort zone)
        {
            double result = 0.0;
            // Uses out like the other width and area threshold getters; the local starts at 0.0.
            GetZoneIgnoreAnyScratchWidthLessThanValue(vipImagePtr_, zone, out result);
            return result;
        }

        public void SetZoneFailScratchCountGreaterThanEnabled(ushort zone, int enabled)
        {
            SetZoneFailScratchCountGreaterThanEnabled(vipImagePtr_, zone, enabled);
        }

        public int GetZoneFailScratchCountGreaterThanEnabled(ushort zone)
        {
            return GetZoneFailScratchCountGreaterThanEnabled(vipImagePtr_, zone);
        }

        public void SetZoneFailScratchCountGreaterThanValue(ushort zone, int value)
        {
            // The scratch count threshold goes by value as an int, like the particle count
            // threshold.
            SetZoneFailScratchCountGreaterThanValue(vipImagePtr_, zone, value);
        }

        public int GetZoneFailScratchCountGreaterThanValue(ushort zone)
        {
            // Returns the native int directly, with no local buffer or pointer involved.
            return GetZoneFailScratchCountGreaterThanValue(vipImagePtr_, zone);
        }

        #endregion

        public string fileSpec { get; set; }
    }
}
