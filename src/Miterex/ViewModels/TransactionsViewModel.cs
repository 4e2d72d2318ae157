/*
 * Shows the account's transactions as a list paged 20 at a time from IConta. Refresh returns to
 * page 1 and replaces Items, while LoadMore requests the next page and appends it. IsRefreshing,
 * IsLoadingMore and HasMoreItems gate both commands, so LoadMore never runs during a refresh or
 * after the last page.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using Miterex.Services;
using Miterex.Shared.Dtos;

namespace Miterex.ViewModels
{
    public partial class TransactionsViewModel : ObservableObject
    {
        private readonly IConta contaService;

        /// <summary>
        /// Bound by the view; only a refresh clears it, so pages accumulate across LoadMore calls.
        /// </summary>
        public ObservableCollection<TransationDto> Items { get; }

        [ObservableProperty]
        bool isRefreshing;

        [ObservableProperty]
        bool isLoadingMore;

        private int _pageNumber;
        private const int PageSize = 20;

        [ObservableProperty]
        bool hasMoreItems;

        public TransactionsViewModel(IConta _conta)
        {
            contaService = _conta;
            Items = [];
            _pageNumber = 1;
            hasMoreItems = true;
        }

        public async Task InitializeAsync()
        {
            await RefreshAsync();
        }

        [RelayCommand]
        private async Task RefreshAsync()
        {
            if (IsRefreshing)
                return;

            try
            {
                IsRefreshing = true;

                // Reset paging
                _pageNumber = 1;
                HasMoreItems = true;

                // Afterwards HasMoreItems stays true only if the response reports a page size of
                // exactly 20; any other value stops LoadMore.
                var response = await contaService.GetTransationsAsync(_pageNumber, PageSize);

                // Cleared only once the response arrives, so a failed request leaves the old list
                // shown.
                Items.Clear();

                // Update observable collection
                foreach (var item in response.Items)
                    Items.Add(item);

                // Determine if there are more items to load
                HasMoreItems = response.PageSize == PageSize;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        [RelayCommand]
        private async Task LoadMoreAsync()
        {
            if (IsLoadingMore || IsRefreshing || !HasMoreItems)
                return;

            // An empty list means no first page was loaded, so nothing is appended before a
            // refresh.
            if (Items.Count == 0)
                return;

            try
            {
                IsLoadingMore = true;

                // Advanced before the request and set back if it fails. A refresh resets it to 1.
                _pageNumber++;

                var response = await contaService.GetTransationsAsync(_pageNumber, PageSize);

                // Add new items
                foreach (var item in response.Items)
                    Items.Add(item);

                // Determine if there are more items to load
                HasMoreItems = response.PageSize == PageSize;
            }
            catch (Exception)
            {
                // Rolling back lets the next attempt ask for the same page; the exception still
                // reaches the caller.
                _pageNumber--;
                throw;
            }
            finally
            {
                IsLoadingMore = false;
            }
        }
    }
}
