/*
 * Builds two static lookup tables the first time the class is used: one maps message codes to
 * English user text, the other maps codes to four-digit code strings. Static getters read from
 * these tables, and GetCdMs joins a bracketed code, a blank line and the text. A lazily created
 * single instance is also exposed, but every lookup shown is static.
 */
using System.Collections;

namespace ZENDARO.VIP
{
    /// <summary>
    /// VIP専用のメッセージを処理。
    /// </summary>
    public sealed class VipMessage
    {
        /// <summary>
        /// Created on the first request through Instance or GetInstance and reused after that.
        /// </summary>
        private static VipMessage _Instance;
        /// <summary>
        /// Keyed by MS_CODE; filled once in Initialize and read by GetMs.
        /// </summary>
        private static Hashtable Message;
        private static Hashtable Code;
        /// <summary>
        /// Plain static storage that stays null until a caller assigns it.
        /// </summary>
        private static string _AppName;

        /// <summary>
        /// シングルトンパターン
        /// </summary>
        public static VipMessage Instance
        {
            get
            {
                // The first access creates the object, and every later access returns that same
                // one.
                if( _Instance == null ) _Instance = new VipMessage();
                return _Instance;
            }
        }

        /// <summary>
        /// このプロジェクトを使用しているアプリケーションの名前を取得または設定します。
        /// </summary>
        public static string AppName
        {
            get { return _AppName; }
            set { _AppName = value; }
        }


        /// <summary>
        /// Runs once before any static member is used, so both tables are filled before the first
        /// lookup.
        /// </summary>
        static VipMessage()
        {
            Message = new Hashtable();
            Code = new Hashtable();
            // Must come after both tables are created, because Initialize writes into them.
            Initialize();
        }

        private static void Initialize()
        {
            // Exclusive upper bound for the code-string loop: 19 produces codes 0 to 18, one for
            // each of the nineteen messages below.
            int iMsMaxIndex = 19;

            Message[MS_CODE.CD_0000] = @"Cannot analyze this file. Corrupted data or incorrect format.";
            Message[MS_CODE.CD_0001] = @"Failed to load vipi file.";
            Message[MS_CODE.CD_0002] = @"Failed to create PDF report.";
            Message[MS_CODE.CD_0003] = "VIP is not connected.\r\nConnect VIP and click Connect button to display the image.";
            Message[MS_CODE.CD_0004] = "Cannot detect fiber end face. Check the image file.\r\nConnector could be contaminated or out of focus.\r\nClean the connector or improve the image focus.";
            Message[MS_CODE.CD_0005] = "File is not selected. Select file and click Analyze again.";
            Message[MS_CODE.CD_0006] = @"Failed to create image file.";
            Message[MS_CODE.CD_0007] = @"Failed to device initialization. Remove VIP and connect again.";
            Message[MS_CODE.CD_0008] = @"This application requires DirectX8.2 or Later.";
            Message[MS_CODE.CD_0009] = @"Can read up to 100files.";
            Message[MS_CODE.CD_0010] = @"Failed to analyze.";
            Message[MS_CODE.CD_0011] = @"Failed to capture image.";
            Message[MS_CODE.CD_0012] = @"Failed to analyze.  VIP model is not supported.";
            Message[MS_CODE.CD_0013] = "File is not selected. Select file and click Generate Report again.";
            Message[MS_CODE.CD_0014] = @"Cannot find PDF file.";
            Message[MS_CODE.CD_0015] = @"The specified file name exists already. Change the file name and save again.";
            Message[MS_CODE.CD_0016] = @"Failed to create PDF report. Specified logo file invalid.";
            Message[MS_CODE.CD_0017] = @"PDF Report might be generated improperly due to invalid file name.";
            Message[MS_CODE.CD_0018] = @"Failed to analyze. Image not captured";
            


            // Each integer is cast to MS_CODE and formatted to four digits, so 7 becomes "0007". A
            // code whose underlying value lies outside 0 to 18 gets no entry.
            for(int iMsCd=0; iMsCd<iMsMaxIndex; iMsCd++)
                Code[(MS_CODE)iMsCd] = string.Format("{0:D4}", iMsCd);
        }

        /// <summary>
        /// シングルトンパターンインスタンスを作成する
        /// </summary>
        /// <returns></returns>
        public static VipMessage GetInstance()
        {
            // Uses the same lazy creation as Instance, so both return one shared object.
            if ( _Instance == null ) _Instance = new VipMessage();
            return _Instance;
        }

        /// <summary>
        /// メッセージコードとメッセージを取得する
        /// </summary>
        /// <param name="_Cd">メッセージコード</param>
        /// <returns></returns>
        public static string GetCdMs( MS_CODE _Cd )
        {
            // For a code whose value is 4, this gives "[0004]", two line breaks, then the message
            // text.
            return "[" + GetCd( _Cd ) + "]" + "\r\n\r\n" + GetMs( _Cd );
        }

        /// <summary>
        /// メッセージを取得する
        /// </summary>
        /// <param name="_Cd">メッセージコード</param>
        /// <returns></returns>
        public static string GetMs( MS_CODE _Cd )
        {
            // A key missing from the Hashtable yields null, which the cast passes through as a
            // null string.
            return (string)Message[_Cd];
        }

        /// <summary>
        /// メッセージコードを取得する
        /// </summary>
        /// <param name="_Cd">メッセージコード</param>
        /// <returns></returns>
        public static string GetCd( MS_CODE _Cd )
        {
            return (string)Code[_Cd];
        }
    }
}
