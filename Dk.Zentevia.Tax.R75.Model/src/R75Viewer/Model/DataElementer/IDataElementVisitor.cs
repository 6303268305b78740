/*
 * Declares one Visit overload for each of seven data element types, so an implementation supplies
 * per-type handling and overload resolution picks the matching method.
 */
namespace R75Viewer.Model.DataElementer {
  /// <summary>
  /// Visitor interface for DataElement's
  /// </summary>
  public interface IDataElementVisitor {
    void Visit(BeloebData beloebData);
    void Visit(IdentifikationData identifikationData);
    void Visit(KvantumData kvantumData);
    void Visit(MarkeringData markeringData);
    void Visit(PeriodeData periodeData);
    void Visit(ProcentData procentData);
    void Visit(ReferenceData referenceData);
  }
}
