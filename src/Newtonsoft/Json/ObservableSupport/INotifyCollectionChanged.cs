/*
 * Contract for objects that raise CollectionChanged when their collection's contents change.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json.ObservableSupport
{
	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}
}
