/*
 * Declares a Visit overload for each of three content element kinds plus the document itself, so
 * one visitor type handles both levels.
 */
namespace R75Viewer.Model {
  /// <summary>
  /// Visitor interface for IndholdElement's
  /// </summary>
  public interface IIndholdElementVisitor {
    void Visit(GruppeIndholdElement gruppeIndholdElement);
    void Visit(SekvensIndholdElement sekvensIndholdElement);
    void Visit(StamdataIndholdElement stamdataIndholdElement);
    void Visit(R75Document r75Document);
  }
}
