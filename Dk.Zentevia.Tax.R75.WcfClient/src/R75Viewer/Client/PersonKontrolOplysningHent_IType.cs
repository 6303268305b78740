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
  [XmlType(Namespace = "urn:oio:skat:personskat:ws:1.0.0")]
  [DesignerCategory("code")]
  [DebuggerStepThrough]
  public class PersonKontrolOplysningHent_IType : INotifyPropertyChanged
  {
    private HovedOplysningerType hovedOplysningerField;
    private PersonKontrolOplysningHent_ITypePersonAar personAarField;
    private string virksomhedSENummerIdentifikatorField;
    private PropertyChangedEventHandler propertyChangedField;

    [XmlElement(Namespace = "http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/", Order = 0)]
    public HovedOplysningerType HovedOplysninger
    {
      get
      {
        return this.hovedOplysningerField;
      }
      set
      {
        this.hovedOplysningerField = value;
        this.RaisePropertyChanged(nameof (HovedOplysninger));
      }
    }

    [XmlElement(Order = 1)]
    public PersonKontrolOplysningHent_ITypePersonAar PersonAar
    {
      get
      {
        return this.personAarField;
      }
      set
      {
        this.personAarField = value;
        this.RaisePropertyChanged(nameof (PersonAar));
      }
    }

    [XmlElement(Namespace = "http://rep.oio.dk/skat.dk/motor/class/virksomhed/xml/schemas/20080401/", Order = 2)]
    public string VirksomhedSENummerIdentifikator
    {
      get
      {
        return this.virksomhedSENummerIdentifikatorField;
      }
      set
      {
        this.virksomhedSENummerIdentifikatorField = value;
        this.RaisePropertyChanged(nameof (VirksomhedSENummerIdentifikator));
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
