/*
 * Enumerates three rule outcomes; NotApplicable comes first and so is the default value.
 */
namespace R75Viewer.Model.Mappings
{
  public enum RuleAplliance {
    NotApplicable, Negative, Positive
  }
}
