/*
 * Defines the risk levels, which here hold only Safe, valued 1 and labelled "Seguro".
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum NivelRisk
    {
        [Description("Seguro")]
        Safe = 1,
    }
}
