/*
 * Breaks text into display lines that fit a pixel width when drawn with a given Graphics and Font.
 * WrapMultiline splits on one delimiter, and WrapParagraph splits on another. Each resulting piece
 * goes to WrapLine, which fills lines word by word using MeasureString and cuts any word too wide
 * for a line into character chunks.
 */
using System.Collections.Generic;
using System.Drawing;
using EvreRex.TextViewer;

namespace EvreRex.TextViewerInternals;

internal sealed class TextWrapper
{
	/// <summary>
	/// Splits at every occurrence and keeps empty pieces, so "a,,b" on "," gives "a", "", "b", and
	/// text without the delimiter gives a one-element array.
	/// </summary>
	internal static string[] SplitByDelimiter(string text, string delimiter)
	{
		List<string> list = new List<string>();
		string rest = text;
		int index = rest.IndexOf(delimiter);
		while (index > -1)
		{
			list.Add(rest.Substring(0, index));
			rest = rest.Remove(0, index + delimiter.Length);
			index = rest.IndexOf(delimiter);
		}
		list.Add(rest);
		return list.ToArray();
	}
	internal static string[] WrapMultiline(Graphics graphics, Font font, string text, int maxWidth)
	{
		List<string> list = new List<string>();
		string[] paragraphs = SplitByDelimiter(text, EncodedStrings.Get(-236460486));
		foreach (string part in paragraphs)
		{
			list.AddRange(WrapParagraph(graphics, font, part, maxWidth));
		}
		return list.ToArray();
	}
	internal static string[] WrapParagraph(Graphics graphics, Font font, string text, int maxWidth)
	{
		List<string> list = new List<string>();
		string[] lines = SplitByDelimiter(text, EncodedStrings.Get(-236460541));
		foreach (string part in lines)
		{
			list.AddRange(WrapLine(graphics, font, part, maxWidth));
		}
		return list.ToArray();
	}
	private static string[] WrapLine(Graphics graphics, Font font, string line, int maxWidth)
	{
		// A line already narrower than maxWidth is returned as is, skipping the whitespace
		// replacement below.
		if (graphics.MeasureString(line, font).Width < (float)maxWidth)
		{
			return new string[1] { line };
		}
		line = line.Replace('\n', ' ');
		line = line.Replace('\r', ' ');
		line = line.Replace('\t', ' ');
		line = line.Replace(EncodedStrings.Get(-236460533), EncodedStrings.Get(-236460525));
		line = line.Replace(EncodedStrings.Get(-236461671), EncodedStrings.Get(-236460516));
		char[] separators = new char[1] { ' ' };
		// Repeated spaces leave empty entries, which the loop skips.
		string[] words = line.Split(separators);
		List<string> list = new List<string>();
		string text = string.Empty;
		foreach (string word in words)
		{
			if (word.Length <= 0)
			{
				continue;
			}
			SizeF size = graphics.MeasureString(text + EncodedStrings.Get(-236460315) + word, font);
			if (size.Width < (float)maxWidth)
			{
				// Only the very first word of the line is taken without a leading separator.
				if (list.Count == 0 && text.Length == 0)
				{
					text = word;
				}
				else
				{
					text = text + EncodedStrings.Get(-236460315) + word;
				}
				continue;
			}
			// An empty current line means this word overflows on its own. It is cut into chunks
			// that each fit, and the remaining part that fits becomes the current line.
			if (text == string.Empty)
			{
				string rest = word;
				while (true)
				{
					string chunk = string.Empty;
					for (int j = 0; j < rest.Length; j++)
					{
						size = graphics.MeasureString(chunk + rest[j], font);
						if (size.Width > (float)maxWidth)
						{
							break;
						}
						chunk += rest[j];
					}
					// If not even one character fits, wrapping stops and returns the whole
					// normalized line as a single entry, dropping chunks already collected.
					if (chunk.Length == 0)
					{
						return new string[1] { line };
					}
					list.Add(chunk);
					rest = rest.Remove(0, chunk.Length);
					size = graphics.MeasureString(rest, font);
					if (size.Width <= (float)maxWidth)
					{
						break;
					}
				}
				text = rest;
			}
			else
			{
				// The filled line is emitted, and the word starts a new one, after being chunked
				// if it is wider than maxWidth by itself.
				list.Add(text);
				size = graphics.MeasureString(word, font);
				if (size.Width > (float)maxWidth)
				{
					string rest = word;
					while (true)
					{
						string chunk = string.Empty;
						for (int i = 0; i < rest.Length; i++)
						{
							size = graphics.MeasureString(chunk + rest[i], font);
							if (size.Width > (float)maxWidth)
							{
								break;
							}
							chunk += rest[i];
						}
						if (chunk.Length == 0)
						{
							return new string[1] { line };
						}
						list.Add(chunk);
						rest = rest.Remove(0, chunk.Length);
						size = graphics.MeasureString(rest, font);
						if (size.Width <= (float)maxWidth)
						{
							break;
						}
					}
					text = rest;
				}
				else
				{
					text = word;
				}
			}
		}
		// The last partial line is added unless it is empty.
		if (text != string.Empty)
		{
			list.Add(text);
		}
		return list.ToArray();
	}
}
