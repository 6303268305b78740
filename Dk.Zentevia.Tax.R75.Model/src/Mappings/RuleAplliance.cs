/*
 * Three outcomes. NotApplicable comes first, so it is the default value.
 */
namespace Dk.Zentevia.Tax.R75.Model.Mappings
{
    public enum RuleAplliance
    {
        NotApplicable, Negative, Positive
    }
}
