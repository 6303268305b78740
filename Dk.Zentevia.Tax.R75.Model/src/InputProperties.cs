/*
 * Holds mapping settings, with both mapping types defaulting to "SA", and checks whether each type
 * is set.
 */
namespace Dk.Zentevia.Tax.R75.Model
{
    internal class InputProperties
    {
        public InputProperties()
        {
            this.TaxMappingType = "SA";
            this.VaerdiPapirMappingType = "SA";
        }

        public string MappingFilePath { get; set; }

        public string TaxMappingType { get; set; }

        public string VaerdiPapirMappingType { get; set; }

        /// <summary>
        /// True when either type is non-blank, so it is already true for a fresh instance because
        /// of the defaults.
        /// </summary>
        public bool HasDefinedMappingTypes
        {
            get
            {
                if (this.HasTaxMappingTypeSet || this.HasVaerdipapirTypeSet)
                {
                    return true;
                }

                return false;
            }
        }

        public bool HasTaxMappingTypeSet
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.TaxMappingType))
                {
                    return false;
                }

                return true;
            }
        }

        public bool HasVaerdipapirTypeSet
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.VaerdiPapirMappingType))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The object initializer runs after the constructor, so only TaxMappingType is replaced;
        /// VaerdiPapirMappingType stays "SA", and HasDefinedMappingTypes is still true when
        /// taxMappingType is null or blank.
        /// </summary>
        public static InputProperties ForTaxMappingType(string taxMappingType)
        {
            return new InputProperties { TaxMappingType = taxMappingType };
        }
    }
}
