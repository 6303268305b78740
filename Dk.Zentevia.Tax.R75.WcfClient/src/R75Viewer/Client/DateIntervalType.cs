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
  [XmlType(Namespace = "http://rep.oio.dk/xkom.dk/xml/schemas/2007/09/01/")]
  [DesignerCategory("code")]
  [DebuggerStepThrough]
  public class DateIntervalType : INotifyPropertyChanged
  {
    private object[] itemsField;
    private ItemsChoiceType[] itemsElementNameField;
    private PropertyChangedEventHandler propertyChangedField;

    [XmlElement("DurationMeasure", typeof (string), DataType = "duration", Order = 0)]
    [XmlElement("EndDate", Type = typeof (DateTime), DataType = "date", Namespace = "http://rep.oio.dk/xkom.dk/xml/schemas/2007/04/15/", Order = 0)]
    [XmlChoiceIdentifier("ItemsElementName")]
    [XmlElement("StartDate", Type = typeof (DateTime), DataType = "date", Namespace = "http://rep.oio.dk/xkom.dk/xml/schemas/2006/09/01/", Order = 0)]
    public object[] Items
    {
      get
      {
        return this.itemsField;
      }
      set
      {
        this.itemsField = value;
        this.RaisePropertyChanged(nameof (Items));
      }
    }

    [XmlIgnore]
    [XmlElement("ItemsElementName", Order = 1)]
    public ItemsChoiceType[] ItemsElementName
    {
      get
      {
        return this.itemsElementNameField;
      }
      set
      {
        this.itemsElementNameField = value;
        this.RaisePropertyChanged(nameof (ItemsElementName));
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
