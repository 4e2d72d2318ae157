/*
 * Lists commission kinds; unlike most enums here, values start at 0, so Fixo is also the default
 * value.
 */
using System.ComponentModel;

namespace Miterex.Shared
{
    public enum TipoComissao
    {
        [Description("Fixo")]
        Fixo = 0,
        [Description("Percentagem")]
        Percentual = 1,
        [Description("Mensal")]
        Mensal = 2
    }
}
