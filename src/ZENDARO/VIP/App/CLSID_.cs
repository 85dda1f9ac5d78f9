namespace ZENDARO.VIP.App
{
    using System;

    /// <summary>
    /// Device interface class GUIDs that the VIP manager watches for in device notifications.
    /// </summary>
    public static class CLSID_
    {
        /// <summary>
        /// The camera device interface class (DEVCLASS_CAMERA_GUID of the Windows CE camera
        /// driver model), which the inspection probe's capture driver advertises.
        /// </summary>
        public static readonly Guid Camera = new Guid("CB998A05-122C-4166-846A-933E4D7E3C86");
    }
}
