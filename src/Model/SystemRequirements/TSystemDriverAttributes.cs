/*
 * Lists four system driver attribute names; the file also imports the WMI query and management
 * namespaces.
 */
using System.Management;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
	/// <summary>
	/// https://msdn.microsoft.com/en-us/library/aa391575.aspx
	/// </summary>
    enum TSystemDriverAttributes
	{
		DisplayName,
		Name,
		PathName,
		Description,
	}
}
