/*
 * Lets callers ask the shell to show a view chosen by its interface type.
 */
using Elroto.Tools.SystemCheck.Views.Implementations;
using Elroto.Tools.SystemCheck.Views.Interfaces;

namespace Elroto.Tools.SystemCheck
{
    public interface IShellCtrl
    {
        ISCView ShowView(System.Type reqViewInterface);
    }
}
