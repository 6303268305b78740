/*
 * Holds fixed group titles and lists of index codes that mark securities fields. DataElement
 * creates a Constants for each element. Its Map checks the element's IndeksKode against all three
 * arrays with Contains, and only while the element has no field yet and the mapping has no rules.
 * On a match, if the current user works under a licence regime without the securities licence, the
 * element takes that mapping's field but stays unselected at certainty 1. Other codes take the
 * normal path, where the field is selected if the element is not empty.
 */
namespace Dk.Zentevia.Tax.R75.Model
{
    /// <summary>
    /// Group names and index codes for securities reports. Codes in these arrays are treated as
    /// securities fields when mapping.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// These names are used as display group titles.
        /// </summary>
        public const string Aktieoplysninger = "Aktieoplysninger";
        /// <summary>
        /// Because these are const, their text is copied into calling code at compile time, so a
        /// changed title reaches other assemblies only when they are rebuilt. The displayed text
        /// can be longer than the identifier, as it is here.
        /// </summary>
        public const string Investeringsforeninger = "Investeringsforeninger og -selskaber";
        /// <summary>
        /// The text keeps the Danish letter æ while the identifier spells it "ae", so the member
        /// name does not match the displayed title.
        /// </summary>
        public const string Renteindtaegter = "Renteindtægter og indestående";
        public const string Obligationer = "Obligationer";
        /// <summary>
        /// "Obligationer" is a prefix of this title, so a StartsWith check would match both groups.
        /// Only exact comparisons keep the two apart.
        /// </summary>
        public const string ObligationerMedSaer = "Obligationer med særlige ejerforhold";

        /// <summary>
        /// The arrays are instance fields, so each Constants instance carries its own copy;
        /// DataElement creates one per element.
        /// </summary>
        public string[] AktieIndekser = new string[]
                                        {
                                            "4700100",
                                            "4700110",
                                            "4700120",
                                            "4700130",
                                            "4700150",
                                            "4700160",
                                            "4700200",
                                            "4700210",
                                            "4700300",
                                            "4700301",
                                            "4700350",
                                            "4700351",
                                            "4700370",
                                            "4700371",
                                            "4700380",
                                            "4700381",
                                            "4700400",
                                            "4700410",
                                            "4700450",
                                            "4700460",
                                            "4700500",
                                            "4700510",
                                            "4700600",
                                            "4700601",
                                            "4700650",
                                            "4700651",
                                            "4700670",
                                            "4700671",
                                            "4700680",
                                            "4700681"
                                        };

        /// <summary>
        /// "4801011" appears twice; Contains is unaffected by the duplicate.
        /// </summary>
        public string[] InvesteringsforeningIndekser = new string[]
                                        {
                                            "4800100",
                                            "4800101",
                                            "4800102",
                                            "4800103",
                                            "4800104",
                                            "4800105",
                                            "4800106",
                                            "4800107",
                                            "4800110",
                                            "4800150",
                                            "4800200",
                                            "4800210",
                                            "4800220",
                                            "4800230",
                                            "4800300",
                                            "4800310",
                                            "4800320",
                                            "4800330",
                                            "4800400",
                                            "4800401",
                                            "4800402",
                                            "4800403",
                                            "4800404",
                                            "4800405",
                                            "4800406",
                                            "4800407",
                                            "4800450",
                                            "4800500",
                                            "4800520",
                                            "4800600",
                                            "4800620",
                                            "4801011",
                                            "4801011",
                                            "4801012",
                                            "4801013",
                                            "4801014",
                                            "4801015",
                                            "4801016",
                                            "4801017",
                                            "4801018",
                                            "4801019",
                                            "4801020",
                                        };

        /// <summary>
        /// Bond index codes that are subject to the securities licence check in Map.
        /// </summary>
        public string[] ObligationIndekser = new string[]
                                        {
                                            "4500108",
                                            "4500109",
                                            "4500503"
                                        };
    }
}
