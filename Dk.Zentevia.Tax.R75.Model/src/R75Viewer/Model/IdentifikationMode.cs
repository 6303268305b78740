using System.Linq;

namespace R75Viewer.Model {
  /// <summary>
  /// Every document may have different levels of identification.
  /// This is an ORDERED list of levels from least specific to most specific.
  /// The Wost specific level will ALWAYS exist.
  /// </summary>
  public enum IdentifikationMode {
    /// <summary>
    /// Declaration order is the specificity order, so do not reorder these values.
    /// </summary>
    Alle, Navn, Identifikator
  }
}
