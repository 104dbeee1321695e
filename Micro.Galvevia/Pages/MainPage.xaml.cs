/*
 * Lets the user pick a PDF, uploads it to a web service, has the service compress it, downloads
 * the result into the app's root folder and records it in a JSON list kept in Settings. A tap on
 * the add button checks the conversion quota and either opens the purchase popup or runs the
 * picker. The picker publishes the chosen item as a message, and the subscription made in the
 * constructor starts the conversion. That conversion places a placeholder row at the top of
 * containerNewItem and chains UploadFile, ConvertFile and DownloadFile, each finding its controls
 * by child index in that row. Every final outcome goes through RefreshListView, which saves the
 * item, drops the placeholder and reloads the view model's list; ads and a rate prompt are shown
 * around this.
 */
using FormsToolkit;
using Micro.Galvevia.Helpers;
using Micro.Galvevia.Interfaces;
using Micro.Galvevia.IAP;
using Micro.Galvevia.Models;
using Micro.Galvevia.Renderers.Admob;
using Micro.Galvevia.Renderers.Views;
using Micro.Galvevia.ViewModels;
using Newtonsoft.Json;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Micro.Galvevia.Pages
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Null when BindingContext is not a MainViewModel; OnAppearing and the handlers use it
        /// without a check, so a MainViewModel must be bound before the page appears.
        /// </summary>
        protected MainViewModel ViewModel => BindingContext as MainViewModel;

        public MainPage()
        {
            InitializeComponent();

            // The toolbar item handler AddItem_Clicked routes here too, so both entry points go
            // through the quota check in AddButtonClicked.
            fab.Clicked += AddButtonClicked;

            // Any existing subscription for the key is removed before subscribing, so building the
            // page again does not leave an earlier handler firing as well.
            MessagingService.Current.Unsubscribe(Constants.MessageKeys.Purchased);

            // After a purchase this goes straight to the picker and skips CanPerformConvert,
            // because the purchase is what unlocked the conversion.
            MessagingService.Current.Subscribe(Constants.MessageKeys.Purchased, async (service) =>
            {
                await PerformAddButton();
            });


            MessagingService.Current.Unsubscribe(Constants.MessageKeys.ConversionSelected);

            // Any sender of this key with a FileItem starts an upload on this page;
            // PerformAddButton is the sender within this page.
            MessagingService.Current.Subscribe<FileItem>(Constants.MessageKeys.ConversionSelected, async (service, item) =>
            {
                await ConversionTypeSelected(item);
            });
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();



                // The flag lives on the view model, so loading and adding the banner run once per
                // view model even when the page appears again; without it each return to the page
                // would stack another banner.
                if (ViewModel.IsInitialized)
                    return;

                ViewModel.IsInitialized = true;


                // A missing connection only warns; the list still loads from local settings.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    await DisplayAlert("No Internet Connection", "No Internet connection. Make sure Wi-Fi or cellular data is turned on, then try again", "OK");
                }

                if (ViewModel.CanExcecuteLoadFileItemCommand())
                {
                    await ViewModel.ExecuteLoadFileItemCommand();
                }

                // Awaited before the HasAds check; if it throws, the banner is skipped and the
                // catch below shows the message.
                await IAPHelper.EnsureDataLoaded();

                if (Settings.HasAds)
                {
                    var admobView = new AdMobView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.End,
                        AdSize = AdSizeEx.SmartBanner,
                        AdUnitId = AdmobId.AdsSmallBanner
                    };
                    // Appended as the last child of stackMainLayout, and with End vertical options
                    // it sits at the bottom.
                    stackMainLayout.Children.Add(admobView);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Only on the root page: returning true consumes the back press while the alert is
            // open, and the app closes only when the user picks Yes, which makes task.Result true.
            if (Navigation.NavigationStack.Count == 1)
            {
                DisplayAlert("Quit", "Are you sure you want to quit the app?", "Yes", "No")
                    .ContinueWith(task =>
                    {
                        if (task.Result)
                        {
                            DependencyService.Get<IDevice>().Close();
                        }
                    });
                return true;
            }

            // Deeper pages keep the default back behaviour.
            return base.OnBackButtonPressed();
        }

        private void AddItem_Clicked(object sender, EventArgs e)
        {
            AddButtonClicked(sender, e);
        }

        /// <summary>
        /// The popup shares this page's view model, so a sort chosen there acts on the same list.
        /// </summary>
        private async void SortFiles_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.PushAsync(new SortFilePage
            {
                BindingContext = ViewModel
            });
        }

        private async void ClearHistory_Clicked(object sender, EventArgs e)
        {
            try
            {
                var result = await DisplayAlert("Clear all",
                                                "Are you sure you want to delete all converted files?",
                                                "Yes", "No");
                if (!result)
                    return;

                // Deletes every file in the root folder, not only the ones listed in
                // Settings.FileList.
                var fileList = await DependencyService.Get<IFileService>().RootFolder.GetFilesAsync();
                foreach (var file in fileList)
                {
                    await file.DeleteAsync();
                }

                // The stored list is reset only after all deletes succeed; if one throws, the list
                // stays as it was and the error is shown.
                Settings.FileList = JsonConvert.SerializeObject(new List<FileItem>());

                if (ViewModel.CanExcecuteLoadFileItemCommand())
                {
                    await ViewModel.ExecuteLoadFileItemCommand();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private void Purchase_Clicked(object sender, EventArgs e)
        {
            // The push runs once, 0.1 seconds later, because the timer callback returns false.
            Device.StartTimer(TimeSpan.FromSeconds(0.1), () =>
            {
                Navigation.PushAsync(new PurchasePage
                {
                    BindingContext = new CartViewModel()
                });

                return false;
            });
        }

        private void ExploreApps_OnClicked(object sender, EventArgs e)
        {
            // Device.OnPlatform takes the iOS, Android and Windows values in that order.
            Device.OpenUri(new Uri(Device.OnPlatform(
                Constants.AppInfo.iOSPublisherUrl,
                Constants.AppInfo.AndroidPublisherUrl,
                Constants.AppInfo.WindowPublisherUrl)));
        }

        private void RateUs_Clicked(object sender, EventArgs e)
        {
            // Once the user rates from the menu, ShouldShowRateApp always returns false, since it
            // checks CanShowRateApp first.
            Settings.CanShowRateApp = false;

            Device.OpenUri(new Uri(Device.OnPlatform(
                Constants.AppInfo.iOSUrl,
                Constants.AppInfo.AndroidUrl,
                Constants.AppInfo.WindowUrl)));
        }

        private async void AddButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // When the quota blocks the conversion the purchase popup opens, and a completed
                // purchase comes back through the Purchased message.
                if (!CanPerformConvert())
                {
                    await PopupNavigation.PushAsync(new ConfirmPurchase());
                    return;
                }

                await PerformAddButton();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var listView = (ListView)sender;
                // Clearing the selection lets the same row be tapped again and removes the
                // highlight.
                listView.SelectedItem = null;

                var selectedFileItem = e.Item as FileItemModel;


                // If the tapped item is not a FileItemModel, a null path is passed to OpenFile.
                DependencyService.Get<IFileService>().OpenFile(selectedFileItem?.FilePath, true);
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
            }
        }

        private async void ItemLongClicked(object sender, object item)
        {
            try
            {
                // The long-pressed item must be a FileItemModel; anything else is ignored, and
                // errors while opening the popup are swallowed.
                var selectedFileItem = item as FileItemModel;
                if (selectedFileItem == null)
                    return;

                await PopupNavigation.PushAsync(new FileOptionPage(selectedFileItem)
                {
                    BindingContext = ViewModel
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Retry: the tapped IconView's Tag holds the item Id. The stored item is removed from the
        /// list and the list reloaded, then a copy with a new Id and Init status runs through the
        /// same chain as a new conversion, without a quota check.
        /// </summary>
        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var btnConvert = sender as IconView;
            var id = btnConvert?.Tag;
            var fileList = JsonConvert.DeserializeObject<List<FileItem>>(Settings.FileList);
            var fileItem = fileList.FirstOrDefault(p => p.Id == id);

            fileList.Remove(fileItem);
            Settings.FileList = JsonConvert.SerializeObject(fileList);

            await ViewModel.ExecuteLoadFileItemCommand();

            var selectedFileItem = new FileItem
            {
                Id = Guid.NewGuid().ToString().Replace("-", ""),
                CreatedDate = DateTime.Now,
                FileName = fileItem.FileName,
                FilePath = fileItem.FilePath,
                FileExtension = fileItem.FileExtension,
                OutputFileExtension = fileItem.OutputFileExtension,
                FileStatus = FileStatus.Init
            };

            Settings.LastConverted = DateTime.UtcNow;
            var newItem = CreateNewItem(selectedFileItem);
            await UploadFile(newItem, selectedFileItem);
        }

        private async Task PerformAddButton()
        {
            // A cancelled pick returns null and nothing happens; the extension is still checked
            // below as well as the MIME filter.
            var data = await CrossFilePicker.Current.PickFile(new[] {"application/pdf"});
            if (data == null)
                return;

            var ext = Path.GetExtension(data.FilePath);
            if (!FileExtensions.IsPdf(ext))
            {
                "You must select a PDF(.pdf) file".ToToast(ToastNotificationType.Info);
                return;
            }

            var selectedFileItem = new FileItem
            {
                Id = Guid.NewGuid().ToString().Replace("-", ""),
                CreatedDate = DateTime.Now,
                FileName = data.FileName,
                FilePath = data.FilePath,
                FileExtension = ext?.ToLower(),
                OutputFileExtension = ".pdf",
                FileStatus = FileStatus.Init
            };

            // The item goes out as a message rather than a direct call, and the constructor's
            // subscription passes it to ConversionTypeSelected.
            MessagingService.Current.SendMessage(Constants.MessageKeys.ConversionSelected, selectedFileItem);
        }

        private bool CanPerformConvert()
        {
            if (Settings.IsUnlimited)
                return true;

            // Allowed once more than four hours have passed: last conversion at 10:00 UTC and now
            // 13:59 gives 3h59m and false; at 14:01 it is true. Exactly four hours is still false.
            if (DateTime.Now.ToUniversalTime() - Settings.LastConverted.ToUniversalTime() > TimeSpan.FromHours(4))
                return true;

            return false;
        }

        private async Task ConversionTypeSelected(FileItem selectedFileItem)
        {
            // Stamped before the upload starts, so a failed conversion still uses up the four-hour
            // window.
            Settings.LastConverted = DateTime.UtcNow;
            var newItem = CreateNewItem(selectedFileItem);
            await UploadFile(newItem, selectedFileItem);
        }

        /// <summary>
        /// Builds the placeholder row: container, then Frame, then a row with left, center and
        /// right columns. The center column holds the name label and the status label. The right
        /// column holds an AbsoluteLayout with the ring, the percent label and the spinner.
        /// UploadFile, ConvertFile and DownloadFile find these controls by index, so reordering
        /// children makes them return early or fail.
        /// </summary>
        private StackLayout CreateNewItem(FileItem fileItem)
        {
            var container = new StackLayout
            {
                Padding = new Thickness(0,0,0, 5),
                Spacing = 0
            };

            var frame = new Frame
            {
                OutlineColor = Color.Accent,
                Padding = 0
            };

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = 0
            };

            var leftColumn = new StackLayout
            {
                WidthRequest = 40,
                HeightRequest = 60,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The faded icon marks the row as still in progress.
            var image = new Image
            {
                Source = fileItem.GetProcessingIcon(),
                Opacity = 0.3,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            leftColumn.Children.Add(image);

            var centerColumn = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var label = new Label
            {
                Text = Path.GetFileNameWithoutExtension(fileItem.FileName),
                HeightRequest = 32,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalTextAlignment = TextAlignment.End,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            var status = new Label
            {
                Text = fileItem.GetProgressStatus(),
                HeightRequest = 28,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            centerColumn.Children.Add(label);
            centerColumn.Children.Add(status);

            var rightColumn = new StackLayout
            {
                WidthRequest = 60,
                HeightRequest = 60,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var absoluteLayout = new AbsoluteLayout()
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var circleProgress = new CircularProgress
            {
                WidthRequest = 40,
                HeightRequest = 40,
                Indeterminate = false,
                Progress = 0,
                ProgressColor = ColorEx.Primary,
                ProgressBackgroundColor = Color.Gray
            };
            // Proportional bounds (0,0,1,1) with all flags make each of the three children fill
            // the whole 40x40 layout, so the percent text and spinner sit over the ring in the
            // same spot.
            AbsoluteLayout.SetLayoutBounds(circleProgress, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(circleProgress, AbsoluteLayoutFlags.All);

            var progress = new Label
            {
                Text = "0%",
                TextColor = Color.Gray,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(progress, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(progress, AbsoluteLayoutFlags.All);

            // Running but hidden; ConvertFile only toggles its visibility to show it during
            // conversion.
            var loading = new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = false,
                Color = ColorEx.Primary
            };
            AbsoluteLayout.SetLayoutBounds(loading, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.All);

            absoluteLayout.Children.Add(circleProgress);
            absoluteLayout.Children.Add(progress);
            absoluteLayout.Children.Add(loading);
            rightColumn.Children.Add(absoluteLayout);

            row.Children.Add(leftColumn);
            row.Children.Add(centerColumn);
            row.Children.Add(rightColumn);
            frame.Content = row;
            container.Children.Add(frame);

            // Inserted at index 0 so the newest conversion is on top; it stays until
            // RefreshListView removes it.
            containerNewItem.Children.Insert(0, container);

            return container;
        }

        private async Task UploadFile(StackLayout element, FileItem fileItem)
        {
            try
            {
                // Set before reading the status text, so GetProgressStatus and its color reflect
                // the Uploading stage.
                fileItem.FileStatus = FileStatus.Uploading;

                // Path: Frame, then row, then Children[2] (right column), then Children[0] (the
                // AbsoluteLayout).
                var layout = (((element.Children[0] as Frame)?.Content as StackLayout)?.Children[2] as StackLayout)?.Children[0] as AbsoluteLayout;
                var circleProgress = layout?.Children[0] as CircularProgress;
                var lblProgress = layout?.Children[1] as Label;
                var loading = layout?.Children[2] as ActivityIndicator;

                // If a control is missing, the method returns without uploading and without
                // RefreshListView, so the placeholder row stays as it is.
                if (circleProgress == null || lblProgress == null || loading == null)
                    return;

                circleProgress.IsVisible = true;
                lblProgress.IsVisible = true;
                loading.IsVisible = false;

                // Path: Frame, then row, then Children[1] (center column), then Children[1] (the
                // status label).
                var lblStatus = (((element.Children[0] as Frame)?.Content as StackLayout)?.Children[1] as StackLayout)?.Children[1] as Label;
                if (lblStatus == null)
                    return;

                lblStatus.Text = fileItem.GetProgressStatus();
                lblStatus.TextColor = fileItem.GetProgressStatusColor();

                // A new instance per upload keeps these handlers tied to this row only.
                var webClient = DependencyService.Get<IWebClientEx>(DependencyFetchTarget.NewInstance);
                webClient.UploadProgressChanged += (sender, args) =>
                {
                    // Clamped so a reported 104 shows as 100%.
                    lblProgress.Text = $"{Math.Min(args.ProgressPercentage, 100)}%";
                    circleProgress.Progress = Math.Min(args.ProgressPercentage, 100);
                };
                webClient.UploadFileCompleted += async (sender, args) =>
                {
                    lblStatus.Text = "File is uploaded";
                    lblProgress.Text = "0%";
                    circleProgress.Progress = 0;

                    // UserState carries the server-side name of the uploaded file, which is passed
                    // to ConvertFile; an empty value is treated as a failed upload.
                    if (string.IsNullOrEmpty(args.UserState.ToString()))
                    {
                        fileItem.FileStatus = FileStatus.UploadFailed;
                        await RefreshListView(element, fileItem);
                    }
                    else
                    {
                        await ConvertFile(element, fileItem, args.UserState.ToString());
                    }
                };
                var device = DependencyService.Get<IDevice>();
                // Fills the URL's six placeholders in order: platform, device id, model, OS
                // version, package name and app version, each escaped so spaces or slashes cannot
                // break the query.
                var url = string.Format(Constants.ServiceUrl.UploadFileUrl, new[] { CrossDeviceInfo.Current.Platform.ToString(), CrossDeviceInfo.Current.Id,
                    CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Version, device.PackageName, device.Version.ToString() }.Select(Uri.EscapeDataString).ToArray());
                await webClient.UploadFile(new[] {fileItem.FilePath}, url);
            }
            catch (Exception)
            {
                // Exceptions while preparing or starting the upload mark it failed and save the
                // item, so the placeholder turns into a failed list entry.
                fileItem.FileStatus = FileStatus.UploadFailed;
                await RefreshListView(element, fileItem);
            }
        }

        private async Task ConvertFile(StackLayout element, FileItem fileItem, string uploadedFileName)
        {
            try
            {
                fileItem.FileStatus = FileStatus.Converting;

                var layout = (((element.Children[0] as Frame)?.Content as StackLayout)?.Children[2] as StackLayout)?.Children[0] as AbsoluteLayout;
                var circleProgress = layout?.Children[0] as CircularProgress;
                var lblProgress = layout?.Children[1] as Label;
                var loading = layout?.Children[2] as ActivityIndicator;

                if (circleProgress == null || lblProgress == null || loading == null)
                    return;

                // Compression reports no progress, so the ring and percent are swapped for the
                // spinner.
                circleProgress.IsVisible = false;
                lblProgress.IsVisible = false;
                loading.IsVisible = true;


                var lblStatus = (((element.Children[0] as Frame)?.Content as StackLayout)?.Children[1] as StackLayout)?.Children[1] as Label;
                if (lblStatus == null)
                    return;

                lblStatus.Text = fileItem.GetProgressStatus();
                lblStatus.TextColor = fileItem.GetProgressStatusColor();

                string convertedFileName;
                try
                {
                    // Returns the name of the compressed file on the server.
                    convertedFileName = await ViewModel.CompressFile(uploadedFileName);
                }
                catch (Exception)
                {
                    // A thrown error and an empty result both end in ConvertFailed below.
                    convertedFileName = null;
                }
                if(string.IsNullOrEmpty(convertedFileName))
                {
                    fileItem.FileStatus = FileStatus.ConvertFailed;
                    await RefreshListView(element, fileItem);
                }
                else
                {
                    await DownloadFile(element, fileItem, convertedFileName);
                }
            }
            catch (Exception)
            {
                fileItem.FileStatus = FileStatus.ConvertFailed;
                await RefreshListView(element, fileItem);
            }
        }

        private async Task DownloadFile(StackLayout element, FileItem fileItem, string convertedFileName)
        {
            try
            {
                // The status is set first so the label text and color below reflect the
                // Downloading stage.
                fileItem.FileStatus = FileStatus.Downloading;

                var layout = (((element.Children[0] as Frame)?.Content as StackLayout)?.Children[2] as StackLayout)?.Children[0] as AbsoluteLayout;
                var circleProgress = layout?.Children[0] as CircularProgress;
                var lblProgress = layout?.Children[1] as Label;
                var loading = layout?.Children[2] as ActivityIndicator;

                if (circleProgress == null || lblProgress == null || loading == null)
                    return;

                circleProgress.IsVisible = true;
                lblProgress.IsVisible = true;
                loading.IsVisible = false;

                var lblStatus = (((element.Children[0] as Frame)?.Content as StackLayout)?.Children[1] as StackLayout)?.Children[1] as Label;
                if (lblStatus == null)
                    return;

                lblStatus.Text = fileItem.GetProgressStatus();
                lblStatus.TextColor = fileItem.GetProgressStatusColor();

                var webClient = DependencyService.Get<IWebClientEx>(DependencyFetchTarget.NewInstance);
                webClient.DownloadProgressChanged += (sender, args) =>
                {
                    // Convert.ToInt32 rounds to the nearest even on halves: 99.5 gives 100 and
                    // 98.5 gives 98.
                    lblProgress.Text = $"{Convert.ToInt32(Math.Min(args.Percentage, 100))}%";
                    circleProgress.Progress = Convert.ToInt32(Math.Min(args.Percentage, 100));
                };

                webClient.DownloadFileCompleted += async (sender, args) =>
                {
                    lblStatus.Text = "File is downloaded";
                    lblProgress.Text = "0%";
                    circleProgress.Progress = 0;

                    // An empty byte array is treated as a failed download.
                    if (args.DataArray.Length != 0)
                    {
                        // Named after the source file with the output extension, so "report.pdf"
                        // becomes "report.pdf"; GenerateUniqueName picks another name if that
                        // exists, and file.Name records the one actually used.
                        var file = await DependencyService.Get<IFileService>().RootFolder
                            .CreateFileAsync(
                                Path.GetFileNameWithoutExtension(fileItem.FileName) + fileItem.OutputFileExtension,
                                CreationCollisionOption.GenerateUniqueName);
                        // The whole download is written in one call, and the using block disposes
                        // the stream.
                        using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                            stream.Write(args.DataArray, 0, args.DataArray.Length);

                        fileItem.FileStatus = FileStatus.Done;
                        fileItem.OutputFileName = file.Name;
                        fileItem.OutputFilePath = file.Path;
                        // Stored as text such as "1.5 MB" from DisplayFileSize.
                        fileItem.OutputFileSize = DisplayFileSize(args.DataArray);

                        await RefreshListView(element, fileItem);

                        // Each completed conversion shows either the rate popup or an
                        // interstitial, never both.
                        if (ShouldShowRateApp())
                        {
                            Settings.LastShowRateApp = DateTime.UtcNow;
                            // The counter restarts at 0, so the next prompt needs at least three
                            // counted opens again.
                            Settings.AppOpenCount = 0;
                            await PopupNavigation.PushAsync(new RateAppPage());
                        }
                        else
                        {
                            if (Settings.HasAds)
                            {
                                var interstitial = DependencyService.Get<IAdmobInterstitial>();
                                interstitial.Show();
                            }
                        }
                    }
                    else
                    {
                        fileItem.FileStatus = FileStatus.DownloadFailed;
                        await RefreshListView(element, fileItem);
                    }
                };

                // The server-side converted name is escaped into the download URL's single
                // placeholder.
                var url = string.Format(Constants.ServiceUrl.DownloadFileUrl, Uri.EscapeDataString(convertedFileName));
                await webClient.DownloadFile(url);

            }
            catch (Exception)
            {
                fileItem.FileStatus = FileStatus.DownloadFailed;
                await RefreshListView(element, fileItem);
            }
        }

        /// <summary>
        /// Saves the item only if its Id is not already stored, so repeated calls cannot duplicate
        /// it. Items go in at index 0, keeping the stored list newest first. The placeholder is
        /// removed only in that branch, and the view model list is reloaded every time.
        /// </summary>
        private async Task RefreshListView(StackLayout element, FileItem fileItem)
        {
            var data = JsonConvert.DeserializeObject<List<FileItem>>(Settings.FileList);
            if (data.All(p => p.Id != fileItem.Id))
            {
                data.Insert(0, fileItem);
                Settings.FileList = JsonConvert.SerializeObject(data);
                containerNewItem.Children.Remove(element);
            }

            await ViewModel.ExecuteLoadFileItemCommand();
        }

        /// <summary>
        /// Divides by 1024 until under 1024 or at TB: 1,572,864 bytes gives 1536, then 1.5, so "1.5
        /// MB"; 1023 bytes stays "1023 B". The "0.##" format shows up to two decimals in the
        /// current culture.
        /// </summary>
        private string DisplayFileSize(byte[] dataArray)
        {
            string[] sizes = { "B", "KB", "MB", "GB", "TB" };
            double len = dataArray.Length;
            int order = 0;
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len = len / 1024;
            }

            return $"{len:0.##} {sizes[order]}";
        }

        /// <summary>
        /// If prompts are allowed, the first one shows as soon as LastShowRateApp is still
        /// MinValue. Later ones need more than three days since the last prompt and at least three
        /// app opens: 2 days ago gives false whatever the count, while 4 days with a count of 3
        /// gives true.
        /// </summary>
        private bool ShouldShowRateApp()
        {
            if (Settings.CanShowRateApp)
            {
                if (Settings.LastShowRateApp == DateTime.MinValue)
                    return true;

                if (DateTime.UtcNow - Settings.LastShowRateApp.ToUniversalTime() > TimeSpan.FromDays(3))
                {
                    if (Settings.AppOpenCount >= 3)
                        return true;
                }
            }

            return false;
        }
    }
}
