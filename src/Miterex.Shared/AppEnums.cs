/*
 * Defines the fixed value sets shared across the app: Cabo Verde municipalities, the states of a
 * fund operation, and supported currencies. Each member carries a human-readable label through a
 * data-annotation or component-model attribute, for display. Callers read the label by reflection,
 * while the number is what gets stored or sent.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Miterex.Shared;

/// <summary>
/// Has no members beyond a public parameterless constructor, so it holds no state. The enums below
/// are top-level types, not nested in it.
/// </summary>
public class AppEnums
{
    public AppEnums()
    {
    }
}

/// <summary>
/// Numbering starts at 1, so a default or zero value matches no named municipality. Display(Name)
/// holds the accented label, while the member name is an ASCII form of it.
/// </summary>
public enum ConcelhoCaboVerde
{
    [Display(Name = "Tarrafal")] Tarrafal = 1,
    [Display(Name = "São Miguel")] SaoMiguel = 2,
    [Display(Name = "São Salvador do Mundo")] SaoSalvadorDoMundo = 3,
    [Display(Name = "Santa Cruz")] SantaCruz = 4,
    [Display(Name = "São Domingos")] SaoDomingos = 5,
    [Display(Name = "Praia")] Praia = 6,
    [Display(Name = "Ribeira Grande de Santiago")] RibeiraGrandeDeSantiago = 7,
    [Display(Name = "São Lourenço dos Órgãos")] SaoLourencoDosOrgaos = 8,
    [Display(Name = "Santa Catarina")] SantaCatarina = 9,
    [Display(Name = "Brava")] Brava = 10,
    [Display(Name = "São Filipe")] SaoFilipe = 11,
    [Display(Name = "Santa Catarina do Fogo")] SantaCatarinaDoFogo = 12,
    [Display(Name = "Mosteiros")] Mosteiros = 13,
    [Display(Name = "Maio")] Maio = 14,
    [Display(Name = "Boa Vista")] BoaVista = 15,
    [Display(Name = "Sal")] Sal = 16,
    [Display(Name = "Ribeira Brava")] RibeiraBrava = 17,
    [Display(Name = "Tarrafal de São Nicolau")] TarrafalDeSaoNicolau = 18,
    [Display(Name = "São Vicente")] SaoVicente = 19,
    [Display(Name = "Porto Novo")] PortoNovo = 20,
    [Display(Name = "Ribeira Grande")] RibeiraGrande = 21,
    [Display(Name = "Paul")] Paul = 22
}

/// <summary>
/// No explicit values are given, so the members are numbered 0 to 3 in declaration order.
/// Reordering them changes any stored numbers.
/// </summary>
public enum EstadoFundo
{
    [Description("Reservado")] Reservado,
    [Description("Concluido")] Concluido,
    [Description("Cancelado")] Cancelado,
    [Description("Error")] Error
}

/// <summary>
/// Values start at 1, so zero is not a named currency. Description gives a display word, and the
/// member name is the currency code.
/// </summary>
public enum Currency
{
    [Description("Escudo")] ECV = 1,
    [Description("Euro")] EUR = 2,
    [Description("Dolar")] USD = 3
}
