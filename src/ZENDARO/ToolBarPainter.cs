/*
 * Paints toolbar parts: a rounded cursor rectangle, and a tool's image and text, each inside a
 * rectangle inset by margins. The constructor picks one scale factor, either a fixed 2x2 or the
 * size passed in, and it scales the cursor border width and corner radius. When useScale is set,
 * it also scales image size. Images are drawn only after SetPngImages has supplied a collection;
 * until then DrawTool draws text alone.
 */
using System;
using System.Drawing;
using EvreRex.Common;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using EvreRex.ToolBar;

internal sealed class ToolBarPainter
{
	private PngImageCollection	m_ImageList;
	internal	bool						useScale=true;
	internal	bool						useFixedScale=true;
#region Cursor
	/// <summary>
	/// Stays 1x1 when the parameterless constructor is used, so border width, radius and image
	/// sizes are unscaled.
	/// </summary>
	private	SizeF m_fSizeForCursorCreating = new SizeF(1,1);
	#region Constructors
	public ToolBarPainter()
	{

	}
	public ToolBarPainter(SizeF aSizeToLoadImages,bool bUseScale,bool bUseFixedScale)
	{
		useScale=bUseScale;
		useFixedScale=bUseFixedScale;
		if (useFixedScale)
		{
			m_fSizeForCursorCreating = new SizeF(2,2);
			// This is a static value, so it changes the scale for every Margins in the program,
			// not just this painter.
			EvreRex.Common.Layout.Margins.ScaleFactor = new SizeF(2,2);
		}
		else
		{
			m_fSizeForCursorCreating = aSizeToLoadImages;
		}
		
	}
	#endregion Constructors
	public PngImageCollection GetPngImages()
	{
		return m_ImageList;
	}
	public void SetPngImages(PngImageCollection aImageList)
	{
		m_ImageList = aImageList;
	}
#region Cursor


	//draws cursor without any images
	public void DrawCursor (Graphics aGraphics,Rectangle aRect,CursorSettings aensReplacementSettings, GradientFillDirection direction)
	{
		RectangleF rect1 = Cursor_CalculateRectF(aRect,aensReplacementSettings.Margins);
		float nRadius = Cursor_CalculateRadius(aensReplacementSettings.CursorRadius);
		Rectangle	rect2 = new Rectangle((int)rect1.X,(int)rect1.Y,(int)rect1.Width,(int)rect1.Height);
		DrawingHelper.SetSmoothingMode (System.Drawing.Drawing2D.SmoothingMode.AntiAlias);
		if (aensReplacementSettings.UseGradient)
		{
			DrawingHelper.FillRoundedRect (aGraphics, rect2,nRadius, aensReplacementSettings.CursorBackground,
				aensReplacementSettings.BorderColor,1*m_fSizeForCursorCreating.Width,direction);
		}
		else
		{
			// Without a gradient, a temporary InkColor is built so that FillRoundedRect still gets
			// colors, with CursorColor in both Color1 and Color4.
			InkColor oInkColor = new InkColor();
			oInkColor.Color1 = aensReplacementSettings.CursorColor;
			oInkColor.Color4 = oInkColor.Color1;
			DrawingHelper.FillRoundedRect (aGraphics, rect2,nRadius, oInkColor,
				aensReplacementSettings.BorderColor,1*m_fSizeForCursorCreating.Width,direction);
		}

	}
	
	

#endregion Cursor
	//Draw single tool and its text on the given Graphics
	public void DrawTool (Graphics aGraphics,Rectangle aRect, int nImageIndex,Font font,Color clrFontColor,Tool aTool)
	{
		// The image and text rectangles are both derived from the same aRect, each with its own
		// tool margins.
		Rectangle rectImg = Cursor_CalculateRect (aRect, aTool.ImageMargins);
		//paint tool's image
		Tool_DrawImage(aGraphics,rectImg,nImageIndex,aTool.StretchImage,aTool.ImageAlignment);
		rectImg = Cursor_CalculateRect (aRect, aTool.TextMargins);
		//paint it's text
		EvreRex.Common.TextRenderer.TextWrapper.DrawText(aGraphics,rectImg,aTool.Text,font,clrFontColor,aTool.TextAlignment );
	}

	#region Helper functions
	private RectangleF Cursor_CalculateRectF (Rectangle rect,Margins aensReplacementSettingsMargins)
	{
		Rectangle rect2=Cursor_CalculateRect(rect,aensReplacementSettingsMargins);
		return new RectangleF (rect2.X,rect2.Y,rect2.Width,rect2.Height);
	}
	private Rectangle Cursor_CalculateRect (Rectangle rect,Margins aensReplacementSettingsMargins)
	{
		
		Rectangle rct;
		rct = new Rectangle();
		rct.X = rect.X + aensReplacementSettingsMargins.Left;
		rct.Y = rect.Y + aensReplacementSettingsMargins.Top;
		// Example: rect X=10, Width=100, Left=3, Right=3 gives X=13 and Width=10+100-13-3=94.
		// Margins larger than the rectangle give a negative size.
		rct.Width = rect.X+rect.Width - rct.X - aensReplacementSettingsMargins.Right;
		rct.Height= rect.Y+rect.Height- rct.Y  - aensReplacementSettingsMargins.Bottom;
		return rct;
	}
	
	#region Tools
	private void Tool_DrawImage (Graphics aTargetGraphics,Rectangle aDrawRectangle, int nImageIndex,bool bStretchImage,
		Alignment   aImageAlighnemnt)
	{
		// A negative index means the tool has no image; an empty or negative-size rectangle has
		// nothing to paint into.
		if ((nImageIndex<0) || (aDrawRectangle.Height<=0) || (aDrawRectangle.Width<=0 ) )
		{
			return;
		}
		if ((GetPngImages()==null) || (nImageIndex>=GetPngImages().Count))
		{
			return;
		}
		// With useScale off, images keep their natural pixel size.
		SizeF fSizeToLoadImages = (useScale ? m_fSizeForCursorCreating : new SizeF (1,1));
		PngImage objImage = GetPngImages()[nImageIndex];
		
		int nNewWidth = (int)(objImage.Size.Width * fSizeToLoadImages.Width);
		int nNewHeight = (int)(objImage.Size.Height * fSizeToLoadImages.Height);
		Rectangle rect = AlignRectangle (aDrawRectangle,
			nNewWidth,nNewHeight, 
			bStretchImage,
			aImageAlighnemnt);
		//turn on Clipping
		Region clip = new Region (aDrawRectangle);
		// The clip keeps an image that is larger than its rectangle, or offset outside it, from
		// painting past aDrawRectangle.
		aTargetGraphics.Clip = clip;

		objImage.Draw(aTargetGraphics, rect);
		aTargetGraphics.ResetClip();
		//free clip region
		clip.Dispose();
		clip=null;
	}
	#endregion Tools
	/// <summary>
	/// Stretching returns the whole rectangle. Otherwise the image keeps its size and is offset,
	/// e.g. width 50 with a 30-wide TopCenter image gives nDx=10. Any alignment without a case,
	/// such as TopLeft, keeps both offsets at 0. An image bigger than rect gets negative offsets.
	/// </summary>
	protected Rectangle AlignRectangle(Rectangle rect, int nImageActualWidth, int nImageActualHeigh,
		bool bStretchImage,Alignment aImageAlighnment)	
	{
		if (bStretchImage)
		{
			return rect;
		}
		Rectangle rct;
		int nDx =0;int nDy=0;
		switch(aImageAlighnment)
		{
			case Alignment.TopCenter:
				nDx = (rect.Width-nImageActualWidth)/2;
				break;
			case Alignment.TopRight:
				nDx = rect.Width-nImageActualWidth;
				break;
			case Alignment.CenterLeft:
				nDy = (rect.Height-nImageActualHeigh)/2;
				break;
			case Alignment.Center:
				nDx = (rect.Width-nImageActualWidth)/2;
				nDy = (rect.Height-nImageActualHeigh)/2;
				break;
			case Alignment.CenterRight:
				nDx = rect.Width-nImageActualWidth;
				nDy = (rect.Height-nImageActualHeigh)/2;
				break;
			case Alignment.BottomLeft:
				nDy = rect.Height-nImageActualHeigh;
				break;
			case Alignment.BottomCenter:
				nDx = (rect.Width-nImageActualWidth)/2;
				nDy = rect.Height-nImageActualHeigh;
				break;	
			case Alignment.BottomRight:	
				nDx = rect.Width-nImageActualWidth;
				nDy = rect.Height-nImageActualHeigh;
				break;
		}
		rct =new  Rectangle(rect.X+nDx,rect.Y+nDy,nImageActualWidth,nImageActualHeigh);
		return rct;
	}
	private float Cursor_CalculateRadius (int nRadius)
	{
		// Example: radius 5 with the fixed 2x2 scale gives 10.
		return (m_fSizeForCursorCreating.Width*nRadius);
	}
	#endregion Helper functions
#endregion  Cursor
}
