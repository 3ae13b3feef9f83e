/*
 * Delegate for the adding-new event, taking the sender and an AddingNewEventArgs.
 */
#region Usings
#endregion Usings

namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
