/*
 * Carries only the uploaded photo's file name.
 */
namespace Miterex.Shared.Dtos;

public class UpdateFotoDto
{
    public string FileName { get; set; } = string.Empty;
}
