/*
 * Draws a text item inside its bounds, either wrapped over several lines or on one unwrapped line,
 * and holds the font, colors, wrap flag and caption it draws with. Setters report a change through
 * SetChanged so the owner can repaint. The font and color setters skip that call when the value is
 * unchanged, while SetWordWrap and SetText always make it. DrawLabel and DrawWithSource paint the
 * border and background, then pass the text to DrawText. DrawText uses DrawMultipleLine, built on
 * WrapLines and GetStringFormat, when wrapping is on, and a single NoWrap DrawString otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class WrappedTextControl : ItemBase
{
    public WrappedTextControl()
    {
        this.SetDrawType( RowItemKind.RowItemText );
    }

    private System.Drawing.Font font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
    public System.Drawing.Font GetFont()
    {
        return this.font;
    }

    public void SetFont(System.Drawing.Font value)
    {
        if (this.font != value)
        {
            this.font = value;
            this.SetChanged();
        }
    }

    /// <summary>
    /// Always true, so the font is written out even when it equals the 8-point sans-serif default.
    /// </summary>
    protected bool ShouldSerializeFont()
    {
        return true;
    }

    private Color fontColor = SystemColors.ControlText;
    public Color GetTextColor()
    {
        return this.fontColor;
    }

    public void SetTextColor(Color value)
    {
        if (this.fontColor != value)
        {
            this.fontColor = value;
            this.SetChanged();
        }
    }

    protected bool ShouldSerializeTextColor()
    {
        return this.fontColor != SystemColors.ControlText;
    }

    private Color backColor = Color.White;
    internal Color GetBackColor()
    {
        return this.backColor;
    }

    internal void SetBackColor(Color value)
    {
        if (this.backColor != value)
        {
            this.backColor = value;
            this.SetChanged();
        }
    }

    protected bool ShouldSerializeBackColor()
    {
        return this.backColor != Color.White;
    }

    private Color borderColor = Color.Transparent;

    /// <summary>
    /// Despite its name, this flag selects wrapping: true sends text through DrawMultipleLine, and
    /// false draws one NoWrap line. Since true is the default, ShouldSerializeWordWrap writes the
    /// flag only when it is false.
    /// </summary>
    private bool ellipsis = true;
    public bool GetWordWrap()
    {
        return this.ellipsis;
    }

    public void SetWordWrap(bool value)
    {
        // Unlike the font and color setters, this always calls SetChanged, even when the value is
        // the same.
        this.ellipsis = value;
        this.SetChanged();
    }

    protected bool ShouldSerializeWordWrap()
    {
        return !this.ellipsis;
    }

    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// Setting the text calls SetChanged, so the owner repaints the new caption.
    /// </summary>
    public void SetText(string value)
    {
        this.text = value;
        this.SetChanged();
    }

    protected bool ShouldSerializeText()
    {
        return this.text != null && this.text.Length > 0;
    }

    /// <summary>
    /// Disposes and clears the font. DrawText checks for a null font, so drawing after disposal
    /// paints only the border and background and no text.
    /// </summary>
    public override void Dispose()
    {
        if (this.font != null)
        {
            this.font.Dispose();
            this.font = null;
        }
        base.Dispose();
    }

    public void DrawLabel(Graphics g, int top)
    {
        this.DrawOutBorderWithBackColor(g, this.GetBounds(), top);
        this.DrawText(g, this.GetItemText(), top);
    }

    /// <summary>
    /// A non-null fileCell supplies the text in place of the item's own text; the border and
    /// background are drawn the same way either way.
    /// </summary>
    public void DrawWithSource(Graphics g, FileCell fileCell, int top)
    {
        this.DrawOutBorderWithBackColor(g, this.GetBounds(), top);

        string text = this.GetItemText();
        if (fileCell != null)
            text = fileCell.GetText();

        this.DrawText(g, text, top);
    }

    internal void DrawText(Graphics g, string text, int top)
    {
        string strText = text;
        if (this.font == null || strText == null || strText.Length == 0)
            return;

        // Nothing is drawn without a font or text. The bounds are shifted down by the caller's top
        // offset before drawing.
        Rectangle rect = this.GetBounds();
        rect.Y += top;

        // A fresh StringFormat carries the alignment, and the NoWrap branch overwrites its
        // FormatFlags so long text stays on one line.
        StringFormat sf = this.GetStringFormat();
        if (this.ellipsis)
        {
            this.DrawMultipleLine(g, this.font, strText, rect, sf);
        }
        else
        {
            sf.FormatFlags = StringFormatFlags.NoWrap;
            SolidBrush brush = BrushCache.GetBrush(fontColor);
            g.DrawString(strText, this.font, brush, rect, sf);
        }
    }

    /// <summary>
    /// 여러줄 문자열 그리기
    /// </summary>
    private void DrawMultipleLine(Graphics g, Font font, string strText, Rectangle mailingRect, StringFormat sf)
    {
        if (strText == null || strText.Length == 0 || mailingRect.Width == 0)
            return;

        // This brush is created for each call and disposed at the end, whereas the single-line
        // path takes its brush from BrushCache.
        SolidBrush textBrush = new SolidBrush(fontColor);
        string[] strArry = WrapLines(g, font, strText, mailingRect.Width);

        SizeF sfSingle = new SizeF(0, 0); // 단일 라인 문자열의 width,height 정보

        // ### 라인별 영역 크기찾기
        float maxWidth = 0; // 문자열중 가장 긴 라인의 width
        float maxHeight = 0; // 문자열중 가장 긴 라인의 height
        // Every line is given the height of the tallest one, so the total block height is that
        // height times the line count.
        for (int i = 0; i < strArry.Length; i++)
        {
            sfSingle = g.MeasureString(strArry[i], font);
            if (maxWidth < sfSingle.Width) maxWidth = sfSingle.Width;
            if (maxHeight < sfSingle.Height) maxHeight = sfSingle.Height;
        }

        // ### 전체 문자열이 표시될 영역크기 계산
        SizeF mailingStrSize = new SizeF(maxWidth, (maxHeight * strArry.Length));

        // ### Y시작 위치 계산
        int startY = mailingRect.Y;
        // Near keeps the top, Center adds half the spare height and Far adds all of it. In a
        // 40-pixel rect with three 12-pixel lines the block is 36 high, so Center starts 2 pixels
        // lower and Far starts 4 pixels lower. When the lines are taller than the rect, the offset
        // turns negative.
        if (sf.LineAlignment != StringAlignment.Near)
        {
            if (sf.LineAlignment == StringAlignment.Center)
                startY += (int)((mailingRect.Height - mailingStrSize.Height) / 2f);
            else
                startY += (int)(mailingRect.Height - mailingStrSize.Height);
        }

        Rectangle rect = new Rectangle(
            mailingRect.X,
            startY,
            mailingRect.Width,
            (int)maxHeight);

        // ### 라인별로 그리기


        Region oldRegion = new Region(mailingRect);
        // Clipping to the item's rect cuts off any line that falls outside it. ResetClip below
        // clears the clip completely rather than restoring one the caller may have set.
        g.Clip = oldRegion;

        rect.Height = (int)maxHeight;
        for (int i = 0; i < strArry.Length; i++)
        {
            // ### 현재 라인 출력시 Y 시작위치
            g.DrawString(strArry[i], font, textBrush, rect, sf);
            // The step is the maximum height truncated to an int, so lines measuring 12.6 advance
            // by 12.
            rect.Y += (int)maxHeight;
        }

        g.ResetClip();
        oldRegion.Dispose();
        oldRegion = null;

        textBrush.Dispose();
        textBrush = null;
    }

    /// <summary>
    /// 문자열을 여러줄로 만들기
    /// </summary>
    public string[] WrapLines(Graphics g, Font font, string strText, int width)
    {
        // Text that already fits within width is returned as a single line untouched, line breaks
        // included; only longer text is reflowed.
        SizeF currSize = g.MeasureString(strText, font);
        if (currSize.Width < width)
            return new string[] { strText };

        // Line breaks, tabs and the other whitespace control characters become spaces, so the
        // lines are rebuilt purely from word boundaries.
        strText = strText.Replace("\r\n", " ");
        strText = strText.Replace("\n", " ");
        strText = strText.Replace("\r", " ");
        strText = strText.Replace("\t", " ");
        strText = strText.Replace("\v", " ");
        strText = strText.Replace("\f", " ");

        string[] strTokens = strText.Split(' ');

        List<string> tmpLines = new List<string>(strText.Length / width);
        string strLine = string.Empty;

        for (int i = 0; i < strTokens.Length; i++)
        {
            // Empty tokens, left by runs of spaces, are skipped.
            if (strTokens[i].Length > 0)
            {
                // Words are added greedily: a word joins the current line while the joined text
                // measures under width, and otherwise the line is stored and the word starts a new
                // one. At width 100, if "alpha beta" measures 80 and "alpha beta gamma" measures
                // 110, the line ends after "beta". A word wider than width is never split and
                // becomes its own overlong line.
                if (g.MeasureString(strLine + " " + strTokens[i], font).Width < width)
                {
                    // Only the very first word is placed without a leading space.
                    if (tmpLines.Count == 0 && strLine.Length == 0)
                        strLine = strTokens[i];
                    else
                        strLine = strLine + " " + strTokens[i];
                }
                else
                {
                    tmpLines.Add(strLine);
                    strLine = strTokens[i];
                }
            }
        }

        // The last, partly filled line is kept.
        if (strLine != string.Empty)
            tmpLines.Add(strLine);

        return tmpLines.ToArray();
    }

    /// <summary>
    /// StringFormat
    /// </summary>
    private StringFormat GetStringFormat()
    {
        StringFormat sf = new StringFormat();
        // The vertical part of the name sets LineAlignment and the horizontal part sets Alignment.
        // A value outside these nine leaves both at StringFormat's default of Near.
        switch (this.GetTextAlign())
        {
            case Alignment.TopLeft:
                sf.LineAlignment = StringAlignment.Near;
                sf.Alignment = StringAlignment.Near;
                break;
            case Alignment.TopCenter:
                sf.LineAlignment = StringAlignment.Near;
                sf.Alignment = StringAlignment.Center;
                break;
            case Alignment.TopRight:
                sf.LineAlignment = StringAlignment.Near;
                sf.Alignment = StringAlignment.Far;
                break;
            case Alignment.MiddleLeft:
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Near;
                break;
            case Alignment.MiddleCenter:
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                break;
            case Alignment.MiddleRight:
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Far;
                break;
            case Alignment.BottomLeft:
                sf.LineAlignment = StringAlignment.Far;
                sf.Alignment = StringAlignment.Near;
                break;
            case Alignment.BottomCenter:
                sf.LineAlignment = StringAlignment.Far;
                sf.Alignment = StringAlignment.Center;
                break;
            case Alignment.BottomRight:
                sf.LineAlignment = StringAlignment.Far;
                sf.Alignment = StringAlignment.Far;
                break;
        }
        return sf;
    }
}
