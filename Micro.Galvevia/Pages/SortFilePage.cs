/*
 * Shows a popup for choosing how the stored file list is sorted, by date or by name. On OK, a
 * changed choice is saved, the list is read from its JSON form in Settings, reordered, written
 * back, and the view model reloads its items if it can; either button then closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Models;
using Micro.Galvevia.ViewModels;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Micro.Galvevia.Pages
{
	public partial class SortFilePage : PopupPage
	{
		protected MainViewModel ViewModel
        {
            get { return BindingContext as MainViewModel; }
        }

		public SortFilePage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

		    // An OrderBy of 0 selects date; any other value selects name.
		    if (Settings.OrderBy == 0) radDate.IsChecked = true;
		    else radName.IsChecked = true;
		}

		async void OK_OnClicked(object sender, EventArgs e)
		{
		    // Date maps to 0 and name to 1, matching the check in OnAppearing.
		    var orderBy = radDate.IsChecked ? 0 : 1;

		    if (Settings.OrderBy != orderBy)
		    {
		        Settings.OrderBy = orderBy;
		        var fileItems = JsonConvert.DeserializeObject<List<FileItem>>(Settings.FileList);
                // Order 0 puts the newest CreatedDate first; order 1 sorts by OutputFileName, then
                // FileName.
                if (Settings.OrderBy == 0) fileItems = fileItems.OrderByDescending(p => p.CreatedDate).ToList();
		        else if (Settings.OrderBy == 1) fileItems = fileItems.OrderBy(p => p.OutputFileName).ThenBy(p => p.FileName).ToList();
		        Settings.FileList = JsonConvert.SerializeObject(fileItems);

		        // The reload runs only when the command can execute.
		        if (ViewModel.CanExcecuteLoadFileItemCommand()) await ViewModel.ExecuteLoadFileItemCommand();
		    }

		    await PopupNavigation.PopAsync();
		}

		async void Cancel_OnClicked(object sender, EventArgs e)
		{
		    await PopupNavigation.PopAsync();
		}
	}
}
