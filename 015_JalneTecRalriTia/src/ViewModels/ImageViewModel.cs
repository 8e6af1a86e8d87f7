/*
 * Shows one image with a title and returns from the page on any selector press. The constructor
 * copies the title and image path from the model and builds the image source from the path. Short
 * and long presses both run the back command, which asks the navigator to go back or home.
 */
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using System.Reactive.Concurrency;

namespace JalneTec.RalriTia.ViewModels
{
    [Bindable]
    public class ImageViewModel : BaseViewModel, IItemSelector
    {
        public ImageViewModel(
            ILogger<ImageViewModel> logger,
            IScheduler scheduler,
            IIoManager ioManager,
            IMyNavigator navigator,
            IConfigManager configManager,
            PortOperationManager portOperationManager,
            IStorageManager storageManager,
            IMenuFocusManager menuFocusManager,
            IMenuManager menuManager,
            IOutputManager outputManager,
            ISessionManager sessionManager,
            ImageModel imageModel)
        : base(
              logger,
              scheduler,
              ioManager,
              configManager,
              portOperationManager,
              sessionManager,
              storageManager,
              menuFocusManager,
              menuManager,
              outputManager,
              navigator)
        {
            // Both selector handlers call Execute on this command, which starts the navigation
            // without awaiting it, so they return a completed task at once.
            BackCommand = new AsyncRelayCommand(async () =>
            {
                await navigator.NavigateBackOrHomeAsync(this);
            });

            Title = imageModel.Title;
            Image = "file://" + imageModel.ImagePath;
        }

        public string Title { get; set; }
        public string Image { get; set; }

        public Task SelectorPressedShort(DependencyObject focusItem)
        {
            BackCommand.Execute(null);
            return Task.CompletedTask;
        }

        public Task SelectorPressedLong(DependencyObject focusItem)
        {
            BackCommand.Execute(null);
            return Task.CompletedTask;
        }
    }
}
