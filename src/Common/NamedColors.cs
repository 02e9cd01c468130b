/*
 * Builds an observable collection of the values in NamedColor.NamedColors the first time Colors is
 * read, then returns that same collection on every later read.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace BRINOFEN.Common
{
  public class NamedColors
  {
    /// <summary>
    /// Static, so every instance shares one list.
    /// </summary>
    static ObservableCollection<NamedColor> colors;

    public NamedColors()
    {
    }

    public ObservableCollection<NamedColor> Colors
    {
      get
      {
        if (colors == null)
        {
          colors = new ObservableCollection<NamedColor>();
          foreach (KeyValuePair<string, NamedColor> c in NamedColor.NamedColors)
            colors.Add(c.Value);
        }
        return colors;
      }
    }
  }
}
