/*
 * XML declaration node: Version is read-only, while Encoding and Standalone can be set.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace Newtonsoft.Json.Converters
{
	internal interface IXmlDeclaration : IXmlNode
	{
		string Version { get; }
		string Encoding { get; set; }
		string Standalone { get; set; }
	}
}
