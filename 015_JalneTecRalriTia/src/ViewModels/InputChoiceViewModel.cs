/*
 * Lists the model's options and sends the chosen one back to the previous page as navigation
 * result data. The constructor fills the bound collection and picks the default option. Choosing
 * an option runs ChooseItemCommand, which navigates back with that option.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JalneTec.RalriTia.Models;
using Microsoft.UI.Xaml.Data;
using System.Collections.ObjectModel;
using UsefulDotNet;
using System.Windows.Input;

namespace JalneTec.RalriTia.ViewModels
{
    [Bindable]
    public class InputChoiceViewModel : ObservableObject
    {
        private readonly InputChoiceModel model;
        private readonly Uno.Extensions.Navigation.INavigator navigator;

        public ObservableCollection<InputOption> SettingItems { get; } = [];

        public InputChoiceViewModel(
            Uno.Extensions.Navigation.INavigator navigator,
            InputChoiceModel model)
        {
            this.navigator = navigator;

            Title = model.Title;
            SubTitle = model.SubTitle;

            // If several options have a Value equal to the model's default, the loop keeps
            // overwriting DefaultOption, so the last match is used. A null model default leaves
            // DefaultOption null.
            SettingItems.Clear();
            foreach (InputOption option in model.Options)
            {
                SettingItems.Add(option);
                if (model.DefaultOption != null && model.DefaultOption.Equals(option.Value))
                {
                    DefaultOption = option;
                }
            }
            this.model = model;
            ChooseItemCommand = new AsyncRelayCommand<InputOption>(ChooseItem);
        }

        public ICommand ChooseItemCommand { get; }
        public InputOption? DefaultOption { get; }
        public string Title { get; }
        public string? SubTitle { get; }

        /// <summary>
        /// A null option is passed back unchanged as the result.
        /// </summary>
        async Task ChooseItem(InputOption? value)
        {
            await navigator.NavigateBackWithResultAsync(this, data: value);
        }
    }
}
