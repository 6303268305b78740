using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;

namespace R75Viewer.Client
{
  [GeneratedCode("System.Xml", "4.0.30319.18408")]
  [Serializable]
  [XmlType(Namespace = "http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/")]
  [DesignerCategory("code")]
  [DebuggerStepThrough]
  public class HovedOplysningerType : INotifyPropertyChanged
  {
    private string transaktionIdentifikatorField;
    private DateTime transaktionTidField;
    private bool transaktionTidFieldSpecified;
    private PropertyChangedEventHandler propertyChangedField;

    [XmlElement(Order = 0)]
    public string TransaktionIdentifikator
    {
      get
      {
        return this.transaktionIdentifikatorField;
      }
      set
      {
        this.transaktionIdentifikatorField = value;
        this.RaisePropertyChanged(nameof (TransaktionIdentifikator));
      }
    }

    [XmlElement(Order = 1)]
    public DateTime TransaktionTid
    {
      get
      {
        return this.transaktionTidField;
      }
      set
      {
        this.transaktionTidField = value;
        this.RaisePropertyChanged(nameof (TransaktionTid));
      }
    }

    [XmlIgnore]
    public bool TransaktionTidSpecified
    {
      get
      {
        return this.transaktionTidFieldSpecified;
      }
      set
      {
        this.transaktionTidFieldSpecified = value;
        this.RaisePropertyChanged(nameof (TransaktionTidSpecified));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        PropertyChangedEventHandler oldValue = this.propertyChangedField;
        PropertyChangedEventHandler comparand;
        do
        {
          comparand = oldValue;
          oldValue = Interlocked.CompareExchange(ref this.propertyChangedField, (PropertyChangedEventHandler) Delegate.Combine(comparand, value), comparand);
        }
        while (oldValue != comparand);
      }
      remove
      {
        PropertyChangedEventHandler oldValue = this.propertyChangedField;
        PropertyChangedEventHandler comparand;
        do
        {
          comparand = oldValue;
          oldValue = Interlocked.CompareExchange(ref this.propertyChangedField, (PropertyChangedEventHandler) Delegate.Remove(comparand, value), comparand);
        }
        while (oldValue != comparand);
      }
    }

    protected void RaisePropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler changedEventHandler = this.propertyChangedField;
      if (changedEventHandler == null)
        return;
      changedEventHandler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
