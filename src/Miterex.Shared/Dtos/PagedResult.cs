namespace Miterex.Shared.Dtos;

/// <summary>
/// PageSize is the number of items on this page, so a page shorter than asked is the last.
/// </summary>
public class PagedResult<T>
{
    public List<T> Items { get; set; } = new();
    public int PageSize { get; set; }
}
