// Stand-in for the few Json.NET names (old Unity port) that the orphan files in src/Newtonsoft refer to but
// do not contain. Nothing in the game uses them; they only let those files compile.
using System;

namespace Newtonsoft.Json.Converters
{
	// Base of the port's IXmlElement/IXmlDeclaration; src calls no member of it.
	public interface IXmlNode
	{
	}
}

namespace Newtonsoft.Json.ObservableSupport
{
	// Argument of AddingNewEventHandler: the object being added.
	public class AddingNewEventArgs : EventArgs
	{
	}

	public delegate void NotifyCollectionChangedEventHandler(object sender, EventArgs e);

	public delegate void PropertyChangingEventHandler(object sender, EventArgs e);
}
