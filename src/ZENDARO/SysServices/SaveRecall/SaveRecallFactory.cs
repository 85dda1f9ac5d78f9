using ZENDARO.Core.View;

namespace ZENDARO.SysServices.SaveRecall
{
    /// <summary>
    /// A factory class for creating instances of SaveRecall objects
    /// </summary>
    public class SaveRecallFactory
    {
        /// <summary>
        /// get an instance the Measurement SaveRecall object
        /// </summary>
        /// <param name="viewController">the view controller associated with the  Measurement SaveRecall</param>
        /// <returns>an instance of this type</returns>
        public static ISaveRecall GetSaveRecallMeasurement(IViewController viewController)
        {
            // Each call returns a new instance, so settings such as the encryption flag are never
            // shared between callers.
            ISaveRecall sr = new SaveRecallMeasurement(viewController);

            return sr;
        }

        /// <summary>
        /// get an instance of the Setup SaveRecall object
        /// </summary>
        /// <param name="viewController">the view controller associated with the  Setup SaveRecall</param>
        /// <returns>an instance of this type</returns>
        public static ISaveRecall GetSaveRecallSetup(IViewController viewController)
        {
            ISaveRecall sr = new SaveRecallSetup(viewController);

            return sr;
        }

        /// <summary>
        /// get an instance of the ActiveSetup SaveRecall object
        /// </summary>
        /// <param name="viewController">the view controller associated with the  ActiveSetup SaveRecall</param>
        /// <returns>an instance of this type</returns>
        public static ISaveRecall GetSaveRecallActiveSetup(IViewController viewController)
        {
            // ActiveSetup is a separate kind from Setup and gets its own class.
            ISaveRecall sr = new SaveRecallActiveSetup(viewController);

            return sr;
        }

        /// <summary>
        /// get an instance of the Image SaveRecall object
        /// </summary>
        /// <returns>an instance of this type</returns>
        public static ISaveRecall GetSaveRecallImage()
        {
            // Image save and recall takes no view controller, unlike the other kinds.
            ISaveRecall sr = new SaveRecallImage();

            return sr;
        }

        /// <summary>
        /// get an instance of the S2P SaveRecall object
        /// </summary>
        /// <param name="viewController">the view controller associated with this SaveRecall</param>
        /// <returns>an instance of this type</returns>
        public static ISaveRecall GetSaveRecallS2P(IViewController viewController)
        {
            // S2P files get their own save/recall object bound to the given view controller.
            ISaveRecall sr = new SaveRecallS2P(viewController);

            return sr;
        }

        /// <summary>
        /// get an instance of the Text SaveRecall object
        /// </summary>
        /// <returns>an instance of this type</returns>
        public static ISaveRecall GetSaveRecallText(IViewController viewController)
        {
            // Text save/recall needs the view controller, even though the summary lists no
            // parameter for it.
            ISaveRecall sr = new SaveRecallText(viewController);

            return sr;
        }
    }
}
