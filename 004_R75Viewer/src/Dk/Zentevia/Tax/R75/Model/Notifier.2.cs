namespace Dk.Zentevia.Tax.R75.Model
{
    /// <summary>
    /// Event signature used when a report element changes.
    /// </summary>
    public delegate void ElementChangedEventHandler( object sender, ElementChangeEventArgs e );

    public delegate void NotifyEventHandler<in TArgs>( TArgs e );
}
