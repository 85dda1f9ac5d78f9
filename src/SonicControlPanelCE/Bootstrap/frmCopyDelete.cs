/*
 * Lists the instrument's file system in a checked list and copies or deletes the checked entries.
 * The constructor fills the list through ListFiles. Each entry is a path relative to
 * Constants.SystemDirectory, and both button handlers join it back onto that root, or onto the USB
 * drive's root. The label at the bottom is shared status: each step overwrites it with its count
 * or its error.
 */
namespace SonicControlPanelCE.Bootstrap
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// The bootstrap's file dialog: lists the files of the instrument's file system
    /// (Constants.SystemDirectory, with its subfolders), copies the checked ones to the USB drive
    /// (same folders below the drive's root) or deletes them after asking.
    /// </summary>
    public class frmCopyDelete : Form
    {
        private CheckedListBox lstFiles;
        private Button btnCopyToUsb;
        private Button btnDelete;
        private Button btnClose;
        private Label lblStatus;

        public frmCopyDelete()
        {
            this.InitializeComponent();
            this.ListFiles();
        }

        private void InitializeComponent()
        {
            this.lstFiles = new CheckedListBox();
            this.btnCopyToUsb = new Button();
            this.btnDelete = new Button();
            this.btnClose = new Button();
            this.lblStatus = new Label();
            base.SuspendLayout();
            this.lstFiles.CheckOnClick = true;
            this.lstFiles.Location = new Point(8, 8);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new Size(470, 300);
            this.btnCopyToUsb.Location = new Point(486, 8);
            this.btnCopyToUsb.Name = "btnCopyToUsb";
            this.btnCopyToUsb.Size = new Size(110, 41);
            this.btnCopyToUsb.Text = "Copy to USB";
            this.btnCopyToUsb.Click += new EventHandler(this.btnCopyToUsb_Click);
            this.btnDelete.Location = new Point(486, 57);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(110, 41);
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(486, 267);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(110, 41);
            this.btnClose.Text = "Close";
            this.lblStatus.Location = new Point(8, 316);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(588, 20);
            base.CancelButton = this.btnClose;
            base.ClientSize = new Size(604, 342);
            base.Controls.Add(this.lstFiles);
            base.Controls.Add(this.btnCopyToUsb);
            base.Controls.Add(this.btnDelete);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.lblStatus);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmCopyDelete";
            this.Text = "Copy / Delete Files";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The files below the system directory, as paths relative to it.
        /// </summary>
        private void ListFiles()
        {
            // The list is cleared first because a delete calls this again; without it, the
            // surviving files would appear twice.
            this.lstFiles.Items.Clear();
            string root = Constants.SystemDirectory;
            if (!Directory.Exists(root))
            {
                this.lblStatus.Text = root + " not found.";
                return;
            }
            List<string> files = new List<string>();
            SonicControlPanelCE.Utility.Utility.GetFilesRec(root, "*", files);
            // The sort ignores case, so "a.dat" and "B.dat" sort together whatever their capitals.
            files.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                this.lstFiles.Items.Add(Relative(root, file));
            }
            this.lblStatus.Text = files.Count + " files in " + root;
        }

        private static string Relative(string root, string path)
        {
            // A path outside the root falls back to its bare file name. For root "R" and
            // "R\cal\a.dat", the root is stripped and the separator trimmed below, giving
            // "cal\a.dat".
            string relative = path.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? path.Substring(root.Length) : Path.GetFileName(path);
            return relative.TrimStart('\\', '/').Replace('/', '\\');
        }

        private void btnCopyToUsb_Click(object sender, EventArgs e)
        {
            if (this.lstFiles.CheckedItems.Count == 0)
            {
                this.lblStatus.Text = "No files checked.";
                return;
            }
            // The first USB directory that exists wins; the second is tried only when the first is
            // missing.
            string drive = "";
            if (Directory.Exists(SonicControlPanelCE.Utility.Utility.UsbDirectory))
            {
                drive = SonicControlPanelCE.Utility.Utility.UsbDirectory;
            }
            else if (Directory.Exists(SonicControlPanelCE.Utility.Utility.Usb2Directory))
            {
                drive = SonicControlPanelCE.Utility.Utility.Usb2Directory;
            }
            else
            {
                MessageBox.Show("Please connect the USB Drive and try again...", "USB Drive Not Found", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            int copied = 0;
            try
            {
                foreach (string relative in this.lstFiles.CheckedItems)
                {
                    string destination = drive + @"\" + relative;
                    // Everything before the last backslash is the target folder. This always finds
                    // one because a backslash was just inserted: "X" + "\" + "cal\a.dat" gives
                    // folder "X\cal".
                    string folder = destination.Substring(0, destination.LastIndexOf('\\'));
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    // Existing files on the drive are overwritten.
                    File.Copy(Constants.SystemDirectory + relative, destination, true);
                    copied++;
                }
                this.lblStatus.Text = copied + " files copied to " + drive + ".";
            }
            catch (Exception ex)
            {
                // The first failure ends the loop, so the count is the files copied before it.
                this.lblStatus.Text = copied + " files copied.";
                MessageBox.Show(ex.Message, "File Copy Failed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int count = this.lstFiles.CheckedItems.Count;
            if (count == 0)
            {
                this.lblStatus.Text = "No files checked.";
                return;
            }
            // The default button is No, so pressing Enter does not delete.
            if (MessageBox.Show("Delete the " + count + " checked files?", "Delete Files", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            int deleted = 0;
            try
            {
                foreach (string relative in this.lstFiles.CheckedItems)
                {
                    File.Delete(Constants.SystemDirectory + relative);
                    deleted++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "File Delete Failed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            // The list is rebuilt even after a failure, so it shows what is left. The status
            // written by ListFiles is then replaced with the delete count.
            this.ListFiles();
            this.lblStatus.Text = deleted + " files deleted.";
        }
    }
}
