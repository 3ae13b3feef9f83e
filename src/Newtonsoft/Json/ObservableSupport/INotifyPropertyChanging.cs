/*
 * Contract for objects that raise PropertyChanging before a property value changes.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json.ObservableSupport
{
	public interface INotifyPropertyChanging
	{
		event PropertyChangingEventHandler PropertyChanging;
	}
}
