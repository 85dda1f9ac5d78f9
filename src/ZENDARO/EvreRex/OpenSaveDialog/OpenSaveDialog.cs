/*
 * Wraps an OpenSaveDialogForm in a Component that can be placed in the Windows Forms designer.
 * Every public property reads or writes a member of the one private form instance, and ShowDialog
 * shows that same form modally. Settings must therefore be applied before the call, and FileName
 * and FullFileName are read from the form once it returns. The parameterless constructor loads the
 * defaults. The ShouldSerialize and Reset methods, which the designer finds by property name,
 * compare against those same defaults, so only changed settings are written into generated code.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace EvreRex.OpenSaveDialog
{
    public class OpenSaveDialog : System.ComponentModel.Component
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Created with the component and shared by every property and by ShowDialog, so the same
        /// form instance is shown on each ShowDialog call.
        /// </summary>
        private OpenSaveDialogForm dlg = new OpenSaveDialogForm();

        /// <summary>
        /// This is the constructor the designer uses: it registers with the host container and
        /// builds the components container, but it does not run InitializeComponent2, so the
        /// defaults set there are not applied on this path.
        /// </summary>
        public OpenSaveDialog(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public OpenSaveDialog()
        {
            // Defaults go onto the form first. They are the same values the ShouldSerialize
            // methods below treat as unchanged, so editing a default in one place means editing it
            // in the other as well.
            InitializeComponent2();
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

        }
        private void InitializeComponent2()
        {
            this.ColorTheme = ColorThemes.Black;
            this.PromptType = EvreRex.OpenSaveDialog.PromptType.FilesAndFolders;
            this.Text = "Open or Save File";
            this.TextCancel = "Cancel";
            this.TextSelect = "Select";
            this.InitialDirectory = String.Empty;
            this.Filter = "All Files (*.*) | *.*";
            // 0 is Keys.None, which the ShouldSerializeKey methods treat as the default, meaning
            // no shortcut is bound.
            this.KeyCancel = 0;
            this.KeyConfirm = 0;
            this.KeyDirectoryUp = 0;
            this.KeyEnterDirectory = 0;
        }

        
        #endregion

        /// <summary>
        /// Returns the DialogResult the form reports when it closes; the selection is then read
        /// through FileName or FullFileName.
        /// </summary>
        public DialogResult ShowDialog()
        {
            return dlg.ShowDialog();
        }

        /// <summary>
        /// 대화상자 상단에 출력될 제목
        /// </summary>
        public string Text
        {
            get
            {
                // The getter tolerates a missing path panel by returning an empty string.
                if (dlg.PathPanel != null)
                    return dlg.PathPanel.Text;
                return String.Empty;
            }
            set
            {
                dlg.PathPanel.Text = value;
            }
        }

        /// <summary>
        /// 문서 선택 버튼에 출력될 텍스트
        /// </summary>
        public string TextSelect
        {
            get
            {
                return dlg.SelectButton.Text;
            }
            set
            {
                SizeF sizef = new SizeF(0, 0);
                // A Graphics from the form is needed only to measure the caption, and it is
                // disposed at the end of the setter.
                Graphics g = dlg.CreateGraphics();
                sizef = g.MeasureString(value, dlg.Font);
                // The button width becomes the caption's measured width in the dialog font plus 7,
                // and the button is then moved so its right edge sits 3 pixels inside the dialog
                // width. For a caption measuring 40.6 on a 500-pixel dialog, the width is 47 and X
                // is 500 - 47 - 3 = 450, while Y stays as it was.
                this.dlg.SelectButton.Width = (int)sizef.Width + 7;
                dlg.SelectButton.SetLocation(new Point(
                    dlg.Width - dlg.SelectButton.Width - 3, 
                    dlg.SelectButton.GetLocation().Y));
                dlg.SelectButton.Text = value;
                g.Dispose();
            }
        }

        /// <summary>
        /// 문서 선택 취소 버튼에 출력될 텍스트
        /// </summary>
        public string TextCancel
        {
            get
            {
                return dlg.btnCancel.Text;
            }
            set
            {
                SizeF sizef = new SizeF(0, 0);
                Graphics g = dlg.CreateGraphics();
                sizef = g.MeasureString(value, dlg.Font);
                // The cancel button is sized the same way as TextSelect (measured width plus 7),
                // but its position is not touched here.
                this.dlg.btnCancel.Width = (int)sizef.Width + 7;
                dlg.btnCancel.Text = value;
                g.Dispose();
            }
        }

        /// <summary>
        /// 색상 테마
        /// </summary>
        public ColorThemes ColorTheme
        {
            get{return dlg.ThemeChoice;}
            set{dlg.ThemeChoice = value;}
        }
        
        /// <summary>
        /// 초기 폴더
        /// </summary>
        public string InitialDirectory
        {
            get { return dlg.StartDirectory; } 
            set
            {
                dlg.StartDirectory = value;
            }
        }

        /// <summary>
        /// 초기폴더가 루트 폴더인지 여부
        /// </summary>
        public bool IsInitialDirRootDir
        {
            get { return dlg.RootDirFlag; }
            set { dlg.RootDirFlag = value; }
        }

        /// <summary>
        /// 파일 검색 목록
        /// </summary>
        public string Filter
        {
            get { return dlg.FilterText; }
            set
            {
                // Null and empty both store string.Empty, so after this setter the getter returns
                // empty rather than null; any other value reaches the form's FilterText unchanged.
                if (value == null || value == string.Empty)
                {
                    dlg.FilterText = string.Empty;
                }
                else
                {
                    Regex r = new Regex("([\\s\\S]+)\\((.*)\\)\\s*\\|\\s*((\\*|\\.|\\w|;)+)\\s*|");

                    if (r.Matches(value).Count < 0)
                    {
                        throw new NotSupportedException();
                    }
                    else
                    {
                        dlg.FilterText = value;
                    }
                }
            }
        }

        /// <summary>
        /// 파일명, 선택된 파일
        /// </summary>
        public string FileName
        {
            get { return dlg.ResultFileName; }
        }

        /// <summary>
        /// 폴더만, 파일만 설정 선택모드
        /// </summary>
        public PromptType PromptType
        {
            get { return dlg.SelectionMode; }
            set { dlg.SelectionMode = value;}
        }

        /// <summary>
        /// 사용자 정의 스크롤 바 색상
        /// </summary>
        public Color ScrollBarColor
        {
            get { return dlg.ScrollBarColor; }
            set 
            {
                // Writes only on an actual change, so assigning the current color again leaves the
                // form untouched.
                if (dlg.ScrollBarColor != value)
                {
                    this.dlg.ScrollBarColor = value;
                }
            }
        }

        /// <summary>
        /// 사용자 정의 스크롤바 모서리 라운드 지정
        /// </summary>
        public int ScrollBarRadius
        {
            get { return this.dlg.ScrollBarRadius; }
            set
            {
                // Same change-only write as ScrollBarColor.
                if (this.dlg.ScrollBarRadius != value)
                {
                    this.dlg.ScrollBarRadius = value;
                }
            }
        }

        /// <summary>
        /// 사용자 정의 스크롤바 폭
        /// </summary>
        public int ScrollBarWidth
        {
            get { return this.dlg.ScrollBarWidth; }
            set { this.dlg.ScrollBarWidth = value; }
        }

        /// <summary>
        /// 전체 파일명, 선택된 파일, 폴더명을 포함한 전체 파일명을 반환함
        /// </summary>
        public string FullFileName
        {
            get { return this.dlg.SelectedFullName; }
        }

        /// <summary>
        /// 하부폴더로 이동 단축키
        /// </summary>
        public Keys KeyEnterDirectory
        {
            get { return this.dlg.EnterDirectoryKey; }
            set { this.dlg.EnterDirectoryKey = value; }
        }

        /// <summary>
        /// 리스트뷰 타입
        /// </summary>
        public ColumnType ListColumnType
        {
            get
            {
                return dlg.ListColumnType;
            }
            set
            {
                if (dlg.ListColumnType != value)
                {
                    dlg.ListColumnType = value;
                }
            }
        }

        /// <summary>
        /// 상위 폴더로 이동 단축키
        /// </summary>
        public Keys KeyDirectoryUp
        {
            get { return this.dlg.DirectoryUpKey; }
            set { this.dlg.DirectoryUpKey = value; }
        }

        /// <summary>
        /// 선택완료 단축키
        /// </summary>
        public Keys KeyConfirm
        {
            get { return this.dlg.ConfirmKey; }
            set { this.dlg.ConfirmKey = value; }
        }

        /// <summary>
        /// 선택취소 단축키
        /// </summary>
        public Keys KeyCancel
        {
            get { return this.dlg.CancelKey; }
            set { this.dlg.CancelKey = value; }
        }

        /// <summary>
        /// Compares against the literal set in InitializeComponent2. If the two strings drifted
        /// apart, the default would be written out needlessly, and a caption equal to this literal
        /// would not be saved, so it would be replaced by the other default on reload.
        /// </summary>
        protected bool ShouldSerializeText()
        {
            return (this.Text != "Open or Save File");
        }

        protected bool ShouldSerializeTextSelect()
        {
            return (this.TextSelect != "Select");
        }

        /// <summary>
        /// The default scroll bar color depends on the current ColorTheme. Black and Blue each have
        /// a fixed color, repeated in ResetScrollBarColor, and any other theme has no default, so
        /// its color is always serialized.
        /// </summary>
        protected bool ShouldSerializeScrollBarColor()
        {
            switch (this.ColorTheme)
            {
                case ColorThemes.Black:
                    return this.ScrollBarColor != Color.FromArgb(158, 158, 158);
                case ColorThemes.Blue:
                    return this.ScrollBarColor != Color.FromArgb(107, 134, 160);
            }
            return true;
        }

        public void ResetScrollBarColor()
        {
            switch (this.ColorTheme)
            {
                // For a theme without a listed color, a reset leaves the current scroll bar color
                // as it is.
                default:
                    break;

                case ColorThemes.Black:
                    this.ScrollBarColor = Color.FromArgb(158, 158, 158);
                    break;
                case ColorThemes.Blue:
                    this.ScrollBarColor = Color.FromArgb(107, 134, 160);
                    break;
            }
        }

        /// <summary>
        /// OneColumn matches the default in ShouldSerializeListColumnType, just as
        /// ResetPromptType's FilesAndFolders matches ShouldSerializePromptType.
        /// </summary>
        public void ResetListColumnType()
        {
            this.ListColumnType = ColumnType.OneColumn;
        }

        public void ResetPromptType()
        {
            this.PromptType = PromptType.FilesAndFolders;
        }

        protected bool ShouldSerializeTextCancel()
        {
            return (this.TextCancel != "Cancel");
        }

        protected bool ShouldSerializeColorTheme()
        {
            return (this.ColorTheme != ColorThemes.Black);
        }

        protected bool ShouldSerializeInitialDirectory()
        {
            return (this.InitialDirectory != String.Empty);
        }

        protected bool ShouldSerializeFilter()
        {
            return (this.Filter != "All Files (*.*) | *.*");
        }

        protected bool ShouldSerializePromptType()
        {
            return (this.PromptType != PromptType.FilesAndFolders);
        }

        /// <summary>
        /// The four key checks treat 0 (Keys.None) as the default assigned in InitializeComponent2,
        /// so only shortcuts that are actually bound are serialized.
        /// </summary>
        protected bool ShouldSerializeKeyEnterDirectory()
        {
            return (this.KeyEnterDirectory != 0);
        }

        protected bool ShouldSerializeListColumnType()
        {
            return (this.ListColumnType != ColumnType.OneColumn);
        }

        protected bool ShouldSerializeKeyDirectoryUp()
        {
            return (this.KeyDirectoryUp != 0);
        }
    
        protected bool ShouldSerializeKeyConfirm()
        {
            return (this.KeyConfirm != 0);
        }

        protected bool ShouldSerializeKeyCancel()
        {
            return (this.KeyCancel != 0);
        }
    }
}
