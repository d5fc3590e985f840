/*
 * Defines the collection-change event; its handler is the delegate declared here, which takes the
 * Specialized event args.
 */
namespace PlatformSupport.Collections.ObjectModel
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, PlatformSupport.Collections.Specialized.NotifyCollectionChangedEventArgs e);
    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
