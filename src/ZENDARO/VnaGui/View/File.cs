/*
 * Acts as the file view that turns save, recall, preview and snapshot requests into events for a
 * handler to carry out, and lets that handler report outcomes back through the Fire methods. Calls
 * that need an answer (Preview, TryRecall, IsDataValid) raise their event and then read a value
 * the handler must leave during that same call: a queue entry, the TryRecallReturn property, or
 * the flag stored by SetDataValidStatus. Path, name, type and sort settings are plain properties a
 * handler can read when it acts.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Events;
using GuiEnum = ZENDARO.VnaGui.View.GuiEnum;  
using SSEnum = ZENDARO.SysServices.SSEnum;  

namespace ZENDARO.VnaGui.View
{
    internal class File : IFile
    {
        public event EventHandler RecallEvent;
        public event EventHandler SaveEvent;
        public event EventHandler PreviewEvent;
        public event EventHandler<TwoParamEventArgs<IScreenCapture, string>> SaveImageEvent;
        public event EventHandler TryRecallEvent;
        /// <summary>
        /// Written by the TryRecallEvent handler and read back by TryRecall; it keeps its last
        /// value between calls and starts as false.
        /// </summary>
        public bool TryRecallReturn { get; set; }
        public string DirectoryPath { set; get; }
        public string FileName { set; get; }
        public SSEnum.FileType FileType { set; get; }
        public SSEnum.S2PType S2PType { set; get; }
        public SSEnum.TextType TextType { set; get; }
        public ImageFormat ImageType { get; set; }

        public IScreenCapture ScreenCaptureSetup { set; get; }

        //Save trace data to file
        public void Save()
        {
            SaveEvent.Fire(this);
        }

        public void Save(IScreenCapture imageSetup, string fileName)
        {
            // Unlike Save(), the capture setup and file name travel as the event's two parameters
            // instead of being read from properties.
            SaveImageEvent.Fire(this, imageSetup, fileName);
        }

        //Recall trace data from file
        public void Recall()
        {
            RecallEvent.Fire(this);
        }

        #region Messaging
        
        public event EventHandler RecallCompletedEvent;

        public event EventHandler SaveCompletedEvent;

        public event EventHandler SaveFailedEvent;

        public event EventHandler RecallFailedEvent;

        public event EventHandler<OneParamEventArg<SysServices.SaveRecall.SaveRecallMessage>> RecallMessageEvent;

        public void FireRecallCompletedEvent()
        {
            RecallCompletedEvent.Fire(this);
        }

        public void FireSaveCompletedEvent()
        {
            SaveCompletedEvent.Fire(this);
        }

        public void FireSaveFailedEvent()
        {
            SaveFailedEvent.Fire(this);
        }

        public void FireRecallFailedEvent()
        {
            RecallFailedEvent.Fire(this);
        }

        public void FireRecallMessageEvent(SysServices.SaveRecall.SaveRecallMessage message)
        {
            RecallMessageEvent.Fire(this, message);
        }
        #endregion Messaging
        
        public event EventHandler<OneParamEventArg<string>> QuickSnapShotEvent;
        public void QuickSnapShot(string filename)
        {
            this.QuickSnapShotEvent.Fire(this, filename);
        }

        public byte[] Preview()
        {
            byte[] previewImage = null;
            var args = new Queue<byte[]>();
            // The queue is passed into Fire so a handler can enqueue the image bytes; only the
            // first entry is returned, and null comes back when no handler added one.
            PreviewEvent.Fire(args);
            if (args.Count > 0)
            {
                previewImage = args.Dequeue();
            }
            return previewImage;
        }

        public bool TryRecall()
        {
            TryRecallEvent.Fire(this);
            return TryRecallReturn;
        }

        public GuiEnum.SortOrder SortOrder { get; set; }

        public GuiEnum.SortType SortType { get; set; }

        public bool IsDataValid()
        {
            GetDataValidStatusEvent.Fire(this);
            // Returns whatever SetDataValidStatus last stored, so a handler must call it while
            // this event is raised to give a fresh answer.
            return _isDataValid;
        }

        public void SetDataValidStatus(bool isValid)
        {
            _isDataValid = isValid;
        }

        public event EventHandler GetDataValidStatusEvent;

        private bool _isDataValid;
    }
}
