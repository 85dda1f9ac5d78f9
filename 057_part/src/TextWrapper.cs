using System.Collections.Generic;
using System.Drawing;
using EvreRex.TextViewer;

namespace EvreRex.TextViewerInternals;

internal sealed class TextWrapper
{
	/// <summary>
	/// Splits on every occurrence of the delimiter and always adds the remainder, so the result is
	/// never empty. Adjacent delimiters give empty entries, and an empty delimiter is not handled.
	/// </summary>
	internal static string[] SplitByDelimiter(string text, string delimiter)
	{
		List<string> list = new List<string>();
		string str = text;
		int num = str.IndexOf(delimiter);
		while (num > -1)
		{
			list.Add(str.Substring(0, num));
			str = str.Remove(0, num + delimiter.Length);
			num = str.IndexOf(delimiter);
		}
		list.Add(str);
		return list.ToArray();
	}
	internal static string[] WrapMultiline(Graphics graphics, Font font, string text, int maxWidth)
	{
		List<string> list = new List<string>();
		string[] array = SplitByDelimiter(text, EncodedStrings.Get(-236460486));
		foreach (string part in array)
		{
			string[] array2 = WrapParagraph(graphics, font, part, maxWidth);
			list.AddRange(array2);
		}
		return list.ToArray();
	}
	internal static string[] WrapParagraph(Graphics graphics, Font font, string text, int maxWidth)
	{
		List<string> list = new List<string>();
		string[] array = SplitByDelimiter(text, EncodedStrings.Get(-236460541));
		foreach (string part in array)
		{
			string[] array2 = WrapLine(graphics, font, part, maxWidth);
			list.AddRange(array2);
		}
		return list.ToArray();
	}
	private static string[] WrapLine(Graphics graphics, Font font, string line, int maxWidth)
	{
		// Lines that already fit are returned unchanged, before any whitespace is normalized.
		if (graphics.MeasureString(line, font).Width < (float)maxWidth)
		{
			return new string[1] { line };
		}
		line = line.Replace('\n', ' ');
		line = line.Replace('\r', ' ');
		line = line.Replace('\t', ' ');
		line = line.Replace(EncodedStrings.Get(-236460533), EncodedStrings.Get(-236460525));
		line = line.Replace(EncodedStrings.Get(-236461671), EncodedStrings.Get(-236460516));
		string source = line;
		char[] separators = new char[1] { ' ' };
		string[] array = source.Split(separators);
		List<string> list = new List<string>();
		string text = string.Empty;
		string[] array2 = array;
		foreach (string text2 in array2)
		{
			// Skips the empty pieces left by runs of spaces.
			if (text2.Length <= 0)
			{
				continue;
			}
			SizeF size = graphics.MeasureString(text + EncodedStrings.Get(-236460315) + text2, font);
			if (size.Width < (float)maxWidth)
			{
				if (list.Count == 0 && text.Length == 0)
				{
					text = text2;
				}
				else
				{
					text = text + EncodedStrings.Get(-236460315) + text2;
				}
				continue;
			}
			// A word too wide to fit on an empty line is broken character by character into chunks
			// that each fit; the last chunk becomes the current line.
			if (text == string.Empty)
			{
				string text3 = text2;
				while (true)
				{
					string text4 = string.Empty;
					for (int j = 0; j < text3.Length; j++)
					{
						size = graphics.MeasureString(text4 + text3[j], font);
						if (size.Width > (float)maxWidth)
						{
							break;
						}
						text4 += text3[j];
					}
					// If not even one character fits, wrapping stops and the whole normalized line
					// is returned as one entry, which also prevents an endless loop.
					if (text4.Length == 0)
					{
						return new string[1] { line };
					}
					list.Add(text4);
					text3 = text3.Remove(0, text4.Length);
					size = graphics.MeasureString(text3, font);
					if (size.Width <= (float)maxWidth)
					{
						break;
					}
				}
				text = text3;
			}
			else
			{
				// The current line is full, so it is flushed and the word that did not fit starts
				// the next line, broken up the same way if it is still too wide.
				list.Add(text);
				size = graphics.MeasureString(text2, font);
				if (size.Width > (float)maxWidth)
				{
					string text5 = text2;
					while (true)
					{
						string text6 = string.Empty;
						for (int num = 0; num < text5.Length; num++)
						{
							size = graphics.MeasureString(text6 + text5[num], font);
							if (size.Width > (float)maxWidth)
							{
								break;
							}
							text6 += text5[num];
						}
						if (text6.Length == 0)
						{
							return new string[1] { line };
						}
						list.Add(text6);
						text5 = text5.Remove(0, text6.Length);
						size = graphics.MeasureString(text5, font);
						if (size.Width <= (float)maxWidth)
						{
							break;
						}
					}
					text = text5;
				}
				else
				{
					text = text2;
				}
			}
		}
		// Flushes the last partial line.
		if (text != string.Empty)
		{
			list.Add(text);
		}
		return list.ToArray();
	}
}
