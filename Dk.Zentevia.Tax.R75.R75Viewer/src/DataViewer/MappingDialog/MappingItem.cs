using Dk.Zentevia.Tax.R75.Model.Felter;
using Dk.Zentevia.Tax.R75.Model.Mappings;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.MappingDialog
{
    /// <summary>
    /// A row in the suggestion list; rule-based rows have no mapping, only a field ID.
    /// </summary>
    class MappingItem
    {
        readonly string felt;
        readonly Mapping mapping;
        public MappingItem(Mapping map)
        {
            mapping = map;
            felt = mapping.Felt;
        }

        public MappingItem(string feltid)
        {
            felt = feltid;
        }
        
        public string ShortName
        {
            // Looked up on each read, so the value follows FeltManager.Current.
            get { return FeltManager.Current.GetFeltScreen(Felt); }
        }
        public string Felt
        {
            get { return felt; }
        }

        public string Description
        {
            get { return FeltManager.Current.GetFeltDescription(Felt); }
        }
    }
}
