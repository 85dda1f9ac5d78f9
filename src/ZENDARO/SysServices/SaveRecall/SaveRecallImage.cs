/*
 * Takes a bitmap (by default a capture of the whole primary screen), can add a caption band above
 * or below it, can invert its colours, and writes it in the chosen format once the destination
 * drive is known to have room. Save uses the held bitmap and then disposes it and sets it to null,
 * so the next read of Image takes a new screen capture. ImageType sets both the encoder and the
 * extension Save puts on the file name, so set it before calling Save. Recall and Preview read an
 * image file back and return its bytes, encoded in the current format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.ImageHelper;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using Image = System.Drawing.Image;

namespace ZENDARO.SysServices.SaveRecall
{
    public class SaveRecallImage : ISaveRecall, IImageFile
    {
        /// <summary>
        /// Starts as the PNG extension to match the PNG default of _format; the ImageType setter
        /// keeps the two in step.
        /// </summary>
        private string _fileExtension = SSConstants.FileExtensionStrings[(int) SSEnum.FileExtensionEnum.Png];
        /// <summary>
        /// Filled on first read of Image with a screen capture, or by the setter; Save disposes it
        /// and resets it to null.
        /// </summary>
        private Bitmap _bitmap;
        private ImageFormat _format = ImageFormat.Png;

        #region IImageFile Members
        public string FileExtension { get { return _fileExtension; } }

        /// <summary>
        /// Returns false without writing when free space cannot be read or the encoded image is
        /// larger than the free space. File.Create overwrites any existing file with the same name.
        /// </summary>
        public bool Save(string path)
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new ArgumentException("Saving file failed because " + path + " has an invalid path.");
            }

            // The caller's extension is dropped and the one chosen by ImageType is appended, so
            // "D:\shots\a.bmp" saved as PNG gets the PNG extension instead of ".bmp".
            var fileName = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + _fileExtension;
            // -1 covers both an empty drive name and an IOException; only the IOException case has
            // already shown a message box.
            var freeSpace = GetAvaliableSpace(path);
            if (freeSpace == -1)
                return false;

            var success = false;
            var img = Image;
            
            // With no caption the captured bitmap is inverted in place when asked and saved at its
            // own size.
            if (ImageNoteType == ImageNoteTypeEnum.None)
            {
                var fBitmap = new FastBitmap(img);
                if (ColorScheme == ImageColorSchemeEnum.Inverted)
                {
                    ImageExtension.InvertImageColor(fBitmap);
                }
                if (DoImageFitAvaliableSpace(freeSpace, fBitmap.Image, _format))
                {
                    using (var file = File.Create(fileName)) fBitmap.Image.Save(file, _format);
                    success = true;
                }
            }

            else
            {
                SizeF stringSize;
                // The screenshot's Graphics is used only to measure the caption so the extra band
                // can be sized; nothing is drawn on img.
                using (var backGraphics = Graphics.FromImage(img))
                {
                    stringSize = backGraphics.MeasureString(ImageNote.Text, ImageNote.Font);
                    backGraphics.Dispose();
                }

                // The band is the measured text height truncated to an int plus 5 pixels: a
                // caption 17.6 pixels high gives a 22-pixel band, so a 480-high capture becomes
                // 502 high.
                var stringHeight = (int) stringSize.Height + 5; // add some spacing
                var newImageHeight = img.Height + stringHeight;
                {
                    using (var newBitmapImage = new Bitmap(img.Width, newImageHeight))
                    {
                        using (var graphicsTemp = Graphics.FromImage(newBitmapImage))
                        {
                            // The band background is black; the separator rule and the caption
                            // text are white.
                            graphicsTemp.Clear(Color.Black);
                            var brush = new SolidBrush(Color.White);
                           
                            switch (ImageNoteType)
                            {
                                case ImageNoteTypeEnum.Footer:
                                    graphicsTemp.DrawImage(img, 0, 0);
                                    // Footer draws the screenshot first and the caption below it.
                                    // Header does the reverse.
                                    graphicsTemp.FillRectangle(brush, 0, img.Height + 1, newBitmapImage.Width, 1);
                                    // With a 480-high capture the 1-pixel rule sits at row 481 and
                                    // the text starts at 484, so the 17.6-pixel text ends inside
                                    // the 502-pixel image.
                                    graphicsTemp.DrawString(ImageNote.Text, ImageNote.Font, brush, 0f, img.Height + 4f); 
                                    break;
                                case ImageNoteTypeEnum.Header:
                                    graphicsTemp.DrawString(ImageNote.Text, ImageNote.Font, brush, 0f, 0f); 
                                    // With 17.6-pixel text the rule is drawn at row 18 and the
                                    // capture starts at row 22, which leaves the same 22-pixel
                                    // band as the footer.
                                    graphicsTemp.FillRectangle(brush, 0, (int)stringSize.Height + 1, newBitmapImage.Width, 1); 
                                    graphicsTemp.DrawImage(img, 0, stringHeight); 
                                    break;
                                default:
                                    // Reached only for note types other than Footer and Header:
                                    // the capture goes at the top and the extra band stays black.
                                    graphicsTemp.DrawImage(img, 0, 0); 
                                    break;
                            }

                            // Inversion runs after compositing, so the caption and band are
                            // inverted too and white text on black becomes black text on white.
                            if (ColorScheme == ImageColorSchemeEnum.Inverted)
                            {
                                var fastBitmapImage = new FastBitmap(newBitmapImage);
                                ImageExtension.InvertImageColor(fastBitmapImage);
                                if (DoImageFitAvaliableSpace(freeSpace, fastBitmapImage.Image, _format))
                                {
                                    using (var file = File.Create(fileName)) fastBitmapImage.Image.Save(file, _format);
                                    success = true;
                                }
                            }
                            else
                            {
                                if (DoImageFitAvaliableSpace(freeSpace, newBitmapImage, _format))
                                {
                                    using (var file = File.Create(fileName)) newBitmapImage.Save(file, _format);
                                    success = true;
                                }
                            }

                            graphicsTemp.Dispose();
                        }
                        newBitmapImage.Dispose();
                    }
                }
            }

            // The bitmap is released after every save, whether or not a file was written, and
            // whether it came from a capture or from the setter.
            _bitmap.Dispose();
            _bitmap = null;

            return success;
        }
        /// <summary>
        /// Returns the free bytes on the drive that holds the path, or -1 when the drive name is
        /// empty or an IOException occurs. Other exception types are not caught here.
        /// </summary>
        private long GetAvaliableSpace(string fileName)
        {
            var freeSpace = -1L;
            try
            {
                var fi = new FileInfo(fileName);
                var driveLetter = fi.GetDriveName();
                if (!string.IsNullOrEmpty(driveLetter))
                {
                    var drive = new OpenNETCF.IO.DriveInfo(driveLetter);
                    freeSpace = drive.AvailableFreeSpace;
                }
            }
            catch (IOException)
            {
                MessageCenter.Instance.ShowMessageBox("Device Not Ready", 
                    "The destination drive is not ready.",  
                    MessageBoxType.OK, new List<string> { "Dismiss" });
            }
            return freeSpace;
        }
        private bool DoImageFitAvaliableSpace(long freeSpace, Image image, ImageFormat format)
        {
            // The size is found by encoding the whole image in memory, so a successful save
            // encodes the image twice: once here and once into the file.
            var fileLen = (long)image.ImageToByteArray(format).Length;
            // Equal sizes pass: a 2,000,000-byte encoding fits in exactly 2,000,000 free bytes.
            if (freeSpace < fileLen)
            {
                MessageCenter.Instance.ShowMessageBox("Not Enough Memory", 
                    "The destination drive is full. Remove files to free up space and try again.",
                    MessageBoxType.OK, new List<string>{ "Dismiss" });
                return false;
            }
            return true;
        }

        public bool TryRecall(string path)
        {
            return true;
        } 

        /// <summary>
        /// Always re-encodes the loaded file in the current ImageType, not its own format. Every
        /// failure, including a missing file, is reported as UnknownFailure with null.
        /// </summary>
        public object Recall(string path, out SaveRecallMessage message)
        {
            try
            {
                if (!File.Exists(path))
                {
                    throw new ArgumentException("Recalling file failed because " + path + " doesn't exist.");
                }
                // File.ReadAllBytes reads the whole file and closes it, so the bitmap is decoded
                // from memory and does not keep the file open.
                using (Image img = new Bitmap(new MemoryStream(File.ReadAllBytes(path))))
                {
                    var value = img.ImageToByteArray(_format);
                    img.Dispose();
                    message = SaveRecallMessage.None;
                    return value;
                }
            }
            catch
            {
                message = SaveRecallMessage.UnknownFailure;
                return null;
            }
        }

        /// <summary>
        /// Same as Recall but discards the message, so the caller gets only the bytes or null.
        /// </summary>
        public object Preview(string path)
        {
            SaveRecallMessage message;
            return Recall(path, out message);
        }
       
        public Bitmap Image
        {
            // The first read captures the full primary screen and caches it; later reads return
            // that same bitmap until Save or the setter replaces it.
            get { return _bitmap ?? (_bitmap = CaptureScreen.Snapshot(new Rectangle(0, 0,
                System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height))); }
            set
            {
                // The previous bitmap is disposed before the new one is stored, so this object
                // owns and later disposes whatever is assigned.
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
                _bitmap = value;
            }
        }

        public ImageColorSchemeEnum ColorScheme { get; set; }

        public IImageNote ImageNote { get; set; }

        /// <summary>
        /// Setting the format also selects the extension Save appends. _format stores any value,
        /// but only Bmp, Jpeg and Gif get their own extension.
        /// </summary>
        public ImageFormat ImageType
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
                if (_format == ImageFormat.Bmp)
                {
                    _fileExtension = SSConstants.FileExtensionStrings[(int) SSEnum.FileExtensionEnum.Bmp];
                }
                else if (_format == ImageFormat.Jpeg)
                {
                    _fileExtension = SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.JPEG];
                }
                else if (_format == ImageFormat.Gif)
                {
                    _fileExtension = SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Gif];
                }
                else // defaults to png
                {
                    _fileExtension = SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Png];
                }
            }
        }

        public ImageNoteTypeEnum ImageNoteType { get; set; }

        public Rectangle ImageArea { get; set; }
        #endregion
    }
}
