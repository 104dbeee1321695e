/*
 * Base view model that forwards every INavigation member to the navigation of the application's
 * current main page. It looks that navigation up again on each call, so it follows main page
 * changes. When there is no application or main page, the pop methods complete with null, and the
 * push and pop-to-root methods complete without doing anything. Each derived view model also gets
 * its own service instance for server calls.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.Generic;
using MvvmHelpers;
using Micro.Galvevia.Data;

namespace Micro.Galvevia.ViewModels
{
    public abstract class BaseNavigationViewModel : BaseViewModel, INavigation
    {
        protected readonly IMicroService _microService;

        /// <summary>
        /// Every derived view model creates a fresh MicroService here; no instance is shared
        /// between view models.
        /// </summary>
        protected BaseNavigationViewModel()
        {
            _microService = new MicroService();
        }

        /// <summary>
        /// Read anew on every access and null whenever Application.Current or its MainPage is null.
        /// </summary>
        private INavigation _navigation
        {
            get
            {
                return Application.Current?.MainPage?.Navigation;
            }
        }

        public void InsertPageBefore(Page page, Page before)
        {
            _navigation.InsertPageBefore(page, before);
        }

        public async Task<Page> PopAsync()
        {
            // When navigation is null, the null-coalescing fallback awaits a completed task
            // holding null instead of throwing.
            return await (_navigation?.PopAsync() ?? Task.FromResult<Page>(null));
        }

        public async Task<Page> PopAsync(bool animated)
        {
            return await (_navigation?.PopAsync(animated) ?? Task.FromResult<Page>(null));
        }

        public async Task<Page> PopModalAsync()
        {
            return await (_navigation?.PopModalAsync() ?? Task.FromResult<Page>(null));
        }

        public async Task<Page> PopModalAsync(bool animated)
        {
            return await (_navigation?.PopModalAsync(animated) ?? Task.FromResult<Page>(null));
        }

        public async Task PopToRootAsync()
        {
            // The null check comes before the await because awaiting a null task would throw a
            // NullReferenceException.
            if (_navigation != null)
            {
                await _navigation?.PopToRootAsync();
            }
        }

        public async Task PopToRootAsync(bool animated)
        {
            if (_navigation != null)
            {
                await _navigation?.PopToRootAsync(animated);
            }
        }

        public async Task PushAsync(Page page)
        {
            if (_navigation != null)
            {
                await _navigation?.PushAsync(page);
            }
        }

        public async Task PushAsync(Page page, bool animated)
        {
            if (_navigation != null)
            {
                await _navigation?.PushAsync(page, animated);
            }
        }

        public async Task PushModalAsync(Page page)
        {
            if (_navigation != null)
            {
                await _navigation?.PushModalAsync(page);
            }
        }

        public async Task PushModalAsync(Page page, bool animated)
        {
            if (_navigation != null)
            {
                await _navigation?.PushModalAsync(page, animated);
            }
        }

        public void RemovePage(Page page)
        {
            _navigation?.RemovePage(page);
        }

        /// <summary>
        /// Null, not an empty list, when there is no main page.
        /// </summary>
        public IReadOnlyList<Page> ModalStack
        {
            get
            {
                return _navigation?.ModalStack;
            }
        }

        public IReadOnlyList<Page> NavigationStack
        {
            get
            {
                return _navigation?.NavigationStack;
            }
        }

        /// <summary>
        /// Nothing in this class reads or changes the flag; derived classes and callers manage it.
        /// </summary>
        public bool IsInitialized { get; set; }
    }
}
