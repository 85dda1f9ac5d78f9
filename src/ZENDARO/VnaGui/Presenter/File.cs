/*
 * Connects a file dialog view to a save/recall handler. The constructor subscribes to the view's
 * save, image-save, recall, preview, try-recall and data-valid events, and Dispose removes them. A
 * save or recall first blocks user input and holds all channels, then copies the view's choices
 * into the handler's setup objects and runs the handler. A finally block then resumes the channels
 * and allows input again. A recall also disables system services and, on success, replaces the
 * current system view with the one the handler returns. Every handler call receives the view's
 * directory joined with its file name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using ZENDARO.Common.Events;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.View;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.VnaGui.Presenter.Factory;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.MessageCenters;

using FileType = ZENDARO.SysServices.SSEnum.FileType;
using AreaSelection = ZENDARO.VnaGui.View.GuiEnum.AreaSelection;
using LabelLocation = ZENDARO.VnaGui.View.GuiEnum.LabelLocation;

namespace ZENDARO.VnaGui.Presenter
{
public class File : IDisposable
{
    readonly IFile _view;
    readonly ISaveRecallHandler _app;
    /// <summary>
    /// Runs before a save or recall. It is paired with _restorationDelegate in each finally block,
    /// so channels resume even when the handler throws.
    /// </summary>
    readonly Action _preservationDelegate;
    readonly Action _restorationDelegate;
    readonly ISystemServices _systemServices;

    public File(IFile view, ISaveRecallHandler app, Action holdAllChannelsDelegate, Action resumeAllChannelsDelegate, ISystemServices systemServices)
    {
        _app = app;
        _view = view;
        _systemServices = systemServices;
        view.SaveEvent += ViewSaveEvent;
        view.SaveImageEvent += ViewSaveImageEvent;
        view.RecallEvent += ViewRecallEvent;
        view.PreviewEvent += ViewPreviewEvent;
        view.TryRecallEvent += ViewTryRecallEvent;
        view.GetDataValidStatusEvent += ViewGetDataValidStatusEvent;
        _preservationDelegate = holdAllChannelsDelegate;
        _restorationDelegate = resumeAllChannelsDelegate;
    }
    internal ISystemControl SystemControlView { get; set; }

    /// <summary>
    /// Removes the same six handlers the constructor attached, so later view events no longer reach
    /// this presenter.
    /// </summary>
    public void Dispose()
    {
        _view.SaveEvent -= ViewSaveEvent;
        _view.RecallEvent -= ViewRecallEvent;
        _view.PreviewEvent -= ViewPreviewEvent;
        _view.SaveImageEvent -= ViewSaveImageEvent;
        _view.TryRecallEvent -= ViewTryRecallEvent;
        _view.GetDataValidStatusEvent -= ViewGetDataValidStatusEvent;
    }

    void ViewGetDataValidStatusEvent(object sender, EventArgs e)
    {
        // Data is valid when there is no USB VNA service or the device reports connected; only a
        // present but disconnected device gives false.
        _view.SetDataValidStatus(_systemServices.USBVna == null || _systemServices.USBVna.IsConnected());
    }

    void ViewTryRecallEvent(object sender, EventArgs e)
    {
       // Probes the file without the input blocking, service shutdown or channel hold that a full
       // recall uses. The result is left on the view for it to read.
       _view.TryRecallReturn=_app.TryRecall(GetPathWithName(), _view.FileType);
    }


    void ViewRecallEvent(object sender, EventArgs e)//recall
    {
        // Input is blocked and services disabled before the channels are held; the finally block
        // in PerformRecallOperation undoes these in reverse order.
        _systemServices.HidController.BlockUserInput();
        _systemServices.DisableAllServices();
        _preservationDelegate();
        PerformRecallOperation();
    }
    void PerformRecallOperation()
    {
        MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Recalling);
        SaveRecallMessage saveRecallMessage = default(SaveRecallMessage);
        try
        {
            // A non-null result is the new system view. Null means no view switch, and
            // saveRecallMessage then decides between completed and failed.
            var app = _app.Recall(GetPathWithName(), _view.FileType, out saveRecallMessage);
            if (app != null)
            {
                var systemView = (ISystemView)app;
                PresenterFactory.Instance.Dispose();
                ((ViewController)ViewController.GetController()).CurrentView = systemView;
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.RecallCompleted);
                // LastView is read after CurrentView has been reassigned, and the message and
                // completed events are fired on that view's File.
                var prevSv = ViewController.GetController().LastView;
                ((ISystemControl)prevSv.SystemControl).File.FireRecallMessageEvent(saveRecallMessage);
                ((ISystemControl)prevSv.SystemControl).File.FireRecallCompletedEvent();
            }
            else
            {
                var v = ViewController.GetController().CurrentView;
                // With no new view, a None message still counts as success; any other message
                // fires the failed event on the current view.
                if (saveRecallMessage== SaveRecallMessage.None)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.RecallCompleted);
                    ((ISystemControl)v.SystemControl).File.FireRecallCompletedEvent();
                }
                else
                {
                    ((ISystemControl)v.SystemControl).File.FireRecallFailedEvent();
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.RecallFailed);
                }
            }
        }
        finally
        {
            // Runs even if Recall or the view switch throws, so channels, services and input come
            // back after an exception too.
            _restorationDelegate();
            _systemServices.EnableAllServices();
            _systemServices.HidController.AllowUserInput();
        }
    }

    void ViewSaveEvent(object sender, EventArgs e)//save
    {
        _systemServices.HidController.BlockUserInput();
        _preservationDelegate();
        var ss = _view.ScreenCaptureSetup;
        switch (_view.FileType)
        {
            case FileType.Image:
                // Overrides the ImageType that SetupAppImage copied from the capture setup with
                // the view's own choice.
                SetupAppImage(ss);
                _app.ImageSetup.ImageType = _view.ImageType;
                break;
            case FileType.Measurement:
                // A measurement save always gets a normal-color PNG with no note. Its image
                // ignores the selected area and is either a copy of an earlier capture or a new
                // full-screen capture.
                _app.MeasurementSetup.ColorScheme = ImageColorSchemeEnum.Normal;
                _app.MeasurementSetup.ImageType = ImageFormat.Png;
                _app.MeasurementSetup.ImageNoteType = ImageNoteTypeEnum.None;
                if (_app.MeasurementSetup.Image!= null)
                {
                    // The previous bitmap is disposed before it is replaced. If CaptureImage is
                    // null, Image stays null.
                    _app.MeasurementSetup.Image.Dispose();
                    _app.MeasurementSetup.Image = null;
                }
                if (ss.CaptureImage != null)
                {
                    _app.MeasurementSetup.Image = ss.ImageCaptured? new System.Drawing.Bitmap(ss.Image) : ss.CaptureImage(AreaSelection.FullScreen);
                }
               
                break;
            case FileType.S2P:
                _app.S2PSetup.S2PType = _view.S2PType;
                break;
            case FileType.Text:
                _app.TextSetup.TextType = _view.TextType;
                break;
        }
        // File types with no case here are saved with their setup unchanged.
        PerformSaveOperation();
    }
    void PerformSaveOperation()
    {
        MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Saving);
        try
        {
            if (_app.Save(GetPathWithName(), _view.FileType))
            {
                _view.FireSaveCompletedEvent();
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.SaveCompleted);
            }
            else
            {
                _view.FireSaveFailedEvent();
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.SaveFailed);
            }
        }
        finally
        {
            // Services were not disabled for a save, so only the channels and input are restored.
            _restorationDelegate();
            _systemServices.HidController.AllowUserInput();
        }
    }

    void ViewSaveImageEvent(object sender, TwoParamEventArgs<IScreenCapture, String> e)
    {
        SetupAppImage(e.Arg1);

        // The status text comes from e.Arg2, but the save itself uses the view's path. Replace
        // turns a "\User\" segment into a space, so "D:\User\Shots" shows as "D: Shots".
        string message = System.IO.Path.GetFileName(e.Arg2) + " saved to" + System.IO.Path.GetDirectoryName(e.Arg2).Replace("\\User\\", " ");
        // There is no input block or channel hold here, and a failed save shows no message.
        if (_app.Save(GetPathWithName(), _view.FileType))
        {
            MessageCenter.Instance.ShowMessage(string.Empty, message, MessageTypeEnum.Info, DisplayLocationEnum.StatusBar);
        }
    }

    void ViewPreviewEvent(object sender, EventArgs e)
    {
        var imageBytes= _app.Preview(GetPathWithName(), _view.FileType, _view.ScreenCaptureSetup.ImageType);
        // The sender doubles as the output queue; nothing is added if it is not a Queue<byte[]> or
        // Preview returned null.
        var queue = sender as Queue<Byte[]>;
        if(queue!= null && imageBytes!= null)
        {
            queue.Enqueue(imageBytes as Byte[]);
        }
    }

    string GetPathWithName()
    {
        // Path.Combine returns FileName on its own if FileName is rooted.
        return Path.Combine(_view.DirectoryPath, _view.FileName);
    }

    void SetupAppImage(IScreenCapture imageSetup)
    {
        // ColorMode is converted by its numeric value, so the two enums must stay aligned.
        _app.ImageSetup.ColorScheme= (ImageColorSchemeEnum)imageSetup.ColorMode;
        _app.ImageSetup.ImageNote = imageSetup.Label;
        // Any location other than Header becomes Footer.
        _app.ImageSetup.ImageNoteType = imageSetup.LabelLocation == LabelLocation.Header ? ImageNoteTypeEnum.Header : ImageNoteTypeEnum.Footer;
        if(_app.ImageSetup.Image!= null)
        {
            _app.ImageSetup.Image.Dispose();
            _app.ImageSetup.Image = null;
        }
        if(imageSetup.CaptureImage!= null)
        {
            // An image that was already captured is copied into a new bitmap; otherwise the user's
            // selected area is captured now.
            _app.ImageSetup.Image = imageSetup.ImageCaptured ? new System.Drawing.Bitmap(imageSetup.Image) : imageSetup.CaptureImage(imageSetup.AreaSelection);  
        }
        _app.ImageSetup.ImageType = imageSetup.ImageType;
    }
}
}
