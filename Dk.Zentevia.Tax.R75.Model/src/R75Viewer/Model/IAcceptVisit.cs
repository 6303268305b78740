using System;

namespace R75Viewer.Model {
  /// <summary>
  /// Marking interface for classes that acceppts visits of TVisitor type.
  /// </summary>
  /// <typeparam name="TVisitor">Type of the visitor</typeparam>
  public interface IAcceptVisit<in TVisitor> {
    /// <summary>
    /// Because of the in modifier, an acceptor of a base visitor type can be used where a derived
    /// visitor type is expected.
    /// </summary>
    void Accept(TVisitor visitor);
  }
}
