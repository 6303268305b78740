/*
 * Declares two callback signatures for reporting changes to data elements.
 */
namespace R75Viewer.Model {
  public delegate void ChangedHandler(DataElement sender, string property);
  public delegate void ElementChangedEventHandler(object sender, ElementChangeEventArgs e);

}
