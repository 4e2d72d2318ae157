/*
 * Lists client device kinds with implicit values 0, 1 and 2, so Web is the default value.
 */
using System.ComponentModel;

namespace Miterex.Shared;

public enum TipoDevice
{
    [Description("Web")]
    Web,
    [Description("Android")]
    Android,
    [Description("iOS")]
    iOS
}
