/*
 * Fills the control's text fields from a stamdata element, which Populate also keeps in a field;
 * Populate must run after the constructor has loaded the controls.
 */
using System.Windows;
using System.Windows.Controls;
using R75Viewer.Model;

namespace R75Viewer.DataViewer
{
    /// <summary>
    /// Interaction logic for StamdataViewer.xaml
    /// </summary>
    public partial class StamdataViewer : UserControl
    {
        StamdataIndholdElement element;
        public StamdataViewer()
        {
            InitializeComponent();

        }

        public void Populate(StamdataIndholdElement stamdataElement)
        {
            element = stamdataElement;

            Year.Text = "Skatteåret " + element.AarIdentifikator;
            PersonName.Text = element.PersonNavn;
            // Cpr needs at least ten characters or Substring throws; "ABCDEFGHIJ" shows as
            // "ABCDEF-GHIJ".
            Cpr.Text = element.Cpr.Substring(0,6) + "-" + element.Cpr.Substring(6,4);
            string s = "";
            foreach (string line in element.Adresse.AdresseLinjer)
            {
                // Every line, including the last, gets a trailing CRLF, and an empty list leaves
                // the address blank.
                s += line + "\r\n";
            }
            Address.Text = s;
        }
    }
}
