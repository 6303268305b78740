using System.ComponentModel;
using Dk.Zentevia.Tax.R75.Model.DataElementer;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.ViewModels
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Grid row for one data element of a sequence. Changes made to the element elsewhere (the
    /// header check box, a master element) are shown through PropertyChanged.
    /// </summary>
    public class SimpleViewRow : INotifyPropertyChanged, IDataErrorInfo
    {
        public const string FactorName = "Factor";
        public const string FinalValueName = "FinalValue";

        private readonly DataElement _dataElement;
        private string _value;
        private bool _settingValue;
        private bool _isSelected;

        public SimpleViewRow(DataElement dataElement)
        {
            _dataElement = dataElement;
            _dataElement.Changed += DataElementChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An amount gets a BeloebView; every other kind a plain row. Null gives null.
        /// </summary>
        public static SimpleViewRow ResolveViewOrNull(DataElement dataElement)
        {
            if (dataElement == null)
            {
                return null;
            }

            var beloebData = dataElement as BeloebData;
            return beloebData != null ? new BeloebView(beloebData) : new SimpleViewRow(dataElement);
        }

        public DataElement DataElement
        {
            get { return _dataElement; }
        }

        public bool? Valgt
        {
            get { return _dataElement.Valgt; }
            set { _dataElement.Valgt = value ?? false; }
        }

        public bool? OverrideWarning
        {
            get { return _dataElement.OverrideWarning; }
            set { _dataElement.OverrideWarning = value ?? false; }
        }

        public string Felt
        {
            get { return _dataElement.Felt; }
            set { _dataElement.Felt = value; }
        }

        /// <summary>
        /// A slave element follows its master's field, factor and selection, so it is not edited
        /// here.
        /// </summary>
        public bool ReadOnly
        {
            get { return _dataElement.IsSlave; }
        }

        public bool FactorEditable
        {
            get { return DisplayFactor && !ReadOnly; }
        }

        public int Certainty
        {
            get { return _dataElement.Certainty; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(InfoColor));
            }
        }

        public string Nummer
        {
            get { return _dataElement.IndeksKode; }
        }

        public string Navn
        {
            get { return _dataElement.IndeksTekst; }
        }

        public string OriginalValue
        {
            get { return ValueText; }
        }

        /// <summary>
        /// The value after the factor. Entering a number for a row with a factor sets the factor
        /// that gives it; text that is not a number stays as typed and makes the row invalid.
        /// </summary>
        public string Value
        {
            get { return _value ?? (DisplayFactor ? FinalValue : ValueText); }
            set
            {
                _value = value;
                decimal original;
                if (DisplayFactor && !ReadOnly && IsValid && decimal.TryParse(_dataElement.Value, out original) && original != 0)
                {
                    _settingValue = true;
                    try
                    {
                        Factor = decimal.Parse(value) / original;
                    }
                    finally
                    {
                        _settingValue = false;
                    }
                }
                OnPropertyChanged(nameof(Value));
            }
        }

        public bool IsValid
        {
            get { return string.IsNullOrEmpty(this[nameof(Value)]); }
        }

        public string this[string columnName]
        {
            get
            {
                decimal number;
                if (columnName == nameof(Value) && _value != null && DisplayFactor && !decimal.TryParse(_value, out number))
                {
                    return "Værdien er ikke et tal";
                }
                return null;
            }
        }

        public string Error
        {
            get { return null; }
        }

        public virtual string KvalifikatorTekst
        {
            get { return _dataElement.KvalifikatorKode + "/" + _dataElement.KvalifikatorTekst; }
        }

        public virtual string ElementValue
        {
            get { return _dataElement.IdentifikationsText(); }
        }

        public virtual string ValueText
        {
            get { return ElementValue; }
        }

        public virtual bool DisplayFactor
        {
            get { return false; }
        }

        public virtual decimal Factor
        {
            get { return _dataElement.Factor; }
            set { _dataElement.Factor = value; }
        }

        public virtual string FinalValue
        {
            get { return ""; }
        }

        public virtual string InfoText
        {
            get { return ""; }
        }

        public virtual bool SetInfoColor
        {
            get { return false; }
        }

        public virtual Brush InfoColor
        {
            get { return null; }
        }

        public virtual Visibility TargetFeltVisibility
        {
            get { return _dataElement.NotMapped ? Visibility.Collapsed : Visibility.Visible; }
        }

        public virtual TextAlignment ValueAlignment
        {
            get { return TextAlignment.Left; }
        }

        public virtual Thickness ValuePadding
        {
            get { return new Thickness(0); }
        }

        /// <summary>
        /// Puts back the element's original field and a factor of 1, so the value is the original.
        /// </summary>
        public void RevertToOriginal()
        {
            _value = null;
            Felt = _dataElement.FeltOrig;
            Factor = 1;
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Drops text that is not a number, so the value shown is the element's again.
        /// </summary>
        public void RevertIfInvalid()
        {
            if (!IsValid)
            {
                _value = null;
                OnPropertyChanged(nameof(Value));
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void DataElementChanged(object sender, string property)
        {
            if (!_settingValue)
            {
                _value = null;
            }
            // Null refreshes every binding of the row.
            OnPropertyChanged(null);
        }
    }
}
