/*
 * Fills a read-only summary panel from a master-data element: the tax year label, the person's
 * name, the personal number split by a dash and the address lines stacked one per line.
 */
using System.Windows.Controls;
using Dk.Zentevia.Tax.R75.Model;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer
{
    /// <summary>
    /// Interaction logic for StamdataViewer.xaml
    /// </summary>
    public partial class StamdataViewer : UserControl
    {
        private StamdataIndholdElement _element;

        public StamdataViewer()
        {
            InitializeComponent();
        }

        public void Populate(StamdataIndholdElement stamdataElement)
        {
            _element = stamdataElement;
            Year.Text = "Skatteåret " + _element.AarIdentifikator;
            PersonName.Text = _element.PersonNavn;
            // Cpr needs at least 10 characters, or Substring throws; for example, "abcdefghij" is
            // shown as "abcdef-ghij".
            Cpr.Text = _element.Cpr.Substring(0, 6) + "-" + _element.Cpr.Substring(6, 4);
            string adresse = "";
            foreach (string line in _element.Adresse.AdresseLinjer)
            {
                // Each line, including the last one, ends with CRLF.
                adresse += line + "\r\n";
            }
            Address.Text = adresse;
        }
    }
}
