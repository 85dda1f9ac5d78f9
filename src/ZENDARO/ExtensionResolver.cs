/*
 * Static helpers that turn a stored DPI size into a scale factor and map a path or command-line
 * argument to an integer kind code. GetArgumentKindCode picks one argument, returns 1 for an
 * existing directory and otherwise defers to GetFileKindCode's extension table.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

internal static class ExtensionResolver {
    internal static SizeF DpiSize;

    /// <summary>
    /// 96 is the baseline, so a height of 144 gives 1.5; an unset height of 0 gives 1 instead of 0.
    /// </summary>
    internal static float GetDpiScale() {
      if (DpiSize.Height == 0f) {
        return 1f;
      }

      return DpiSize.Height / 96f;
    }

    /// <summary>
    /// A null or empty path gives 4; otherwise the lowercased extension is matched against grouped
    /// strings, and no match gives 0.
    /// </summary>
    internal static int GetFileKindCode(string path) {
      if (path == null) {
        return 4;
      }

      if (path == string.Empty) {
        return 4;
      }

      string extension = System.IO.Path.GetExtension(path);
      string kind = extension.ToLower();
      if (kind == Strings.gw(1870720404)
          || kind == Strings.gw(1870720385)
          || kind == Strings.gw(1870720637)) {
        return 9;
      }
      if (kind == Strings.gw(1870720630)
          || kind == Strings.gw(1870720611)) {
        return 5;
      }
      if (kind == Strings.gw(1870720607)
          || kind == Strings.gw(1870720584)) {
        return 8;
      }
      if (kind == Strings.gw(1870720580)) {
        return 6;
      }
      if (kind == Strings.gw(1870720561)
          || kind == Strings.gw(1870720554)) {
        return 7;
      }
      if (kind == Strings.gw(1870720551)
          || kind == Strings.gw(1870720531)
          || kind == Strings.gw(1870720524)
          || kind == Strings.gw(1870720761)
          || kind == Strings.gw(1870720754)
          || kind == Strings.gw(1870720750)) {
        return 10;
      }
      return 0;
    }

    internal static int GetArgumentKindCode(string[] args, int index, bool useCurrent) {
      if (args == null) {
        return 4;
      }

      if (args.Length == 0) {
        return 4;
      }

      string path = string.Empty;
      // With useCurrent the element at index is read and must exist; otherwise the next element is
      // read if present, e.g. length 3 and index 2 leave path empty, which is no directory and
      // yields 4.
      if (useCurrent) {
        path = args[index];
      }
      else {
        if (args.Length - 1 >= index + 1) {
          index++;
          path = args[index];
        }
      }
      if (System.IO.Directory.Exists(path) == true) {
        return 1;
      }

      return GetFileKindCode(path);
    }
}
