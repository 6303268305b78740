/*
 * Internal string constants, each a short lowercase key; none is referenced in this file, and
 * changing a value affects every reference to the constant.
 */
namespace Dk.Zentevia.Tax.R75.Model
{
    internal class Names
    {
        internal const string Flt = "flt";
        internal const string Cert = "cert";
        internal const string Ucfg = "ucfg";
        internal const string Ccfg = "ccfg";
        internal const string Map = "map";
        internal const string Cpr = "cpr";
        internal const string Aar = "aar";
        internal const string Cache = "cache";
        internal const string Out = "out";
        internal const string Production = "production";
        internal const string SeNummer = "se_nummer";
    }
}
