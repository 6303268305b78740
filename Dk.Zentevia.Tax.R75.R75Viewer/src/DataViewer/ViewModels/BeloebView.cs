/*
 * Presents an amount data element as a grid row, overriding base-row members to supply its text,
 * alignment, colours and an editable factor. FinalValue is worked out from the element's own
 * amount and factor each time it is read. Setting Factor writes through to the element and raises
 * change notices for both the factor and the final value, so the grid can refresh both cells.
 */
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Felter;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.ViewModels
{
    using System.Windows;
    using System.Windows.Media;

    public class BeloebView : SimpleViewRow
    {
        private readonly BeloebData _dataElement;

        private Brush _infoColorBrush;

        private Brush _infoColorBrushSelected;

        internal BeloebView(BeloebData data)
            : base(data)
        {
            _dataElement = data;
        }

        public override string KvalifikatorTekst
        {
            get
            {
                // Gives "BE - " followed by the qualifier code, a slash and the qualifier text.
                return "BE - " + _dataElement.KvalifikatorKode + "/"
                       + this._dataElement.KvalifikatorTekst;
            }
        }

        public override string ElementValue
        {
            get
            {
                // N0 uses the current culture with no decimals; Beloeb 12345 with ValutaKode "DKK"
                // shows as "DKK 12,345" under comma grouping.
                var result = _dataElement.Beloeb.ToString("N0");

                if (!string.IsNullOrEmpty(_dataElement.ValutaKode))
                {
                    result = _dataElement.ValutaKode + " " + result;
                }

                return result;
            }
        }

        public override string ValueText
        {
            get
            {
                return _dataElement.Beloeb.ToString("N0");
            }
        }

        public override bool DisplayFactor
        {
            get
            {
                return true;
            }
        }

        public override decimal Factor
        {
            get
            {
                return _dataElement.Factor;
            }

            set
            {
                _dataElement.Factor = value;
                // FinalValue depends on Factor, so both names are raised.
                this.OnPropertyChanged(FactorName);
                this.OnPropertyChanged(FinalValueName);
            }
        }

        public override string FinalValue
        {
            get
            {
                // Example: factor 2 and amount 12345 give "24,690".
                var final = _dataElement.Factor * this._dataElement.Beloeb;

                return final.ToString("N0");
            }
        }

        public override string InfoText
        {
            get
            {
                var info = FeltManager.Current.GetFeltDescription(this.Felt);
                return info;
            }
        }

        public override bool SetInfoColor
        {
            get
            {
                return true;
            }
        }

        public override Brush InfoColor
        {
            get
            {
                // Each brush is created on first use and cached on this row; a selected row gets a
                // lighter grey than an unselected one.
                if (this.IsSelected)
                {
                    return _infoColorBrushSelected
                           ?? (_infoColorBrushSelected = new SolidColorBrush(
                                   Color.FromArgb(255, 230, 230, 230)));
                }

                return this._infoColorBrush
                       ?? (this._infoColorBrush = new SolidColorBrush(Color.FromArgb(255, 190, 190, 190)));
            }
        }

        public override Visibility TargetFeltVisibility
        {
            get
            {
                // A collapsed target hides the field control, and SekvensViewer checks this value
                // before opening the dialog on Ctrl+Enter.
                if (this._dataElement.NotMapped)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public override TextAlignment ValueAlignment
        {
            get
            {
                return TextAlignment.Right;
            }
        }

        public override Thickness ValuePadding
        {
            get
            {
                // Adds 10 units of padding on the left only.
                return new Thickness(10, 0, 0, 0);
            }
        }
    }
}
