/*
 * Implements IFileDialogs on Android by storing title, description, filter, default extension and
 * flag settings. Of the dialog calls, only OpenFile returns a value, and it echoes its argument;
 * the other three throw NotImplementedException. Filters are kept as one pipe-separated string of
 * label and extension pairs, and both FilterIndex overloads work out positions from that string.
 */
using System;
using System.Linq;
using Android.App;
using Melvato.Core.Common.Services;

namespace TELMELIN.UI.Droid.Services
{
  public class DroidFileDialogs : IFileDialogs
  {
    private string _title;
    private string _description;
    private string _filter;
    private string _defaultextension;
    private int _filterindex                                      = 1;
    private bool _newfolderbutton;
    private bool _overwriteprompt                                = true;

    public void Title(string title)
    {
      _title                                                     = title;
    }

    public void Description(string description)

    {
      _description                                               = description;
    }

    /// <summary>
    /// Adding ("Text", "*.txt") and then ("All", "*.*") builds "Text|*.txt|All|*.*".
    /// </summary>
    public void AddFilter(string label, string extension)
    {
      if (!string.IsNullOrEmpty(_filter))
      {
        _filter                                                  = _filter + "|";
      }
      _filter                                                    += label + "|" +
                                                                    extension;
    }

    public void FilterIndex(int index)
    {
      // The count is the number of pipes divided by two; "Text|*.txt|All|*.*" has three pipes,
      // which gives 1. A null filter makes this call throw, so filters must be added first.
      int filterCount                                            = _filter.Count(f => f == '|') / 2;
      if (index > 0 && index < filterCount)
      {
        _filterindex                                             = index;
      }
      else
      {
        _filterindex = filterCount;
      }
    }

    /// <summary>
    /// Every segment is searched, labels included, and the first hit sets a one-based pair index;
    /// "*.*" at segment 3 gives 3 / 2 + 1 = 2. With no match, the call falls back to
    /// FilterIndex(0), which selects the count. A null or empty extension leaves the index
    /// unchanged.
    /// </summary>
    public void FilterIndex(string extension)
    {
      if (!string.IsNullOrEmpty(extension))
      {
        string[] filters                                         = _filter.Split('|');
        for (int i                                               = 0; i < filters.Length; i++)
        {
          if (filters[i].Contains(extension))
          {
            _filterindex                                         = i / 2 + 1;
            return;
          }
        }
        FilterIndex(0);
      }
    }

    public void DefaultExtension(string extension)
    {
      if (!string.IsNullOrEmpty(extension))
      {
        _defaultextension                                        = extension;
      }
      else
      {
        // An empty or null extension falls back to the match-all pattern.
        _defaultextension = "*.*";
      }
    }

    public void OverwritePrompt(bool value)
    {
      _overwriteprompt                                           = value;
    }

    public void NewFolderButton(bool value)
    {
      _newfolderbutton                                           = value;
    }

    /// <summary>
    /// Only the four strings are reset; the filter index and both flags keep their values.
    /// </summary>
    public void Clear()
    {
      _title                                                     = null;
      _description                                               = null;
      _defaultextension                                          = null;
      _filter                                                    = null;
    }

    public string OpenFile(string filename)
    {
      return filename;
    }

    public string[] OpenFiles(string filename)
    {
      throw new NotImplementedException();
    }

    public string OpenFolder(string path)
    {
      throw new NotImplementedException();
    }

    public string SaveFile(string filename)
    {
      throw new NotImplementedException();
    }
  }
}
