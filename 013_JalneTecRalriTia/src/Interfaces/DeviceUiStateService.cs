using System.Collections.Generic;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Application UI context: navigation stack, live view models and the current page and view model.
/// </summary>
public sealed class DeviceUiState
{
    /// <summary>
    /// Defaults to an empty array, so a state built without setting the stack enumerates as empty
    /// rather than null.
    /// </summary>
    public IReadOnlyList<DeviceUiStackItem> NavigationStack { get; init; } = Array.Empty<DeviceUiStackItem>();
    public IReadOnlyList<DeviceUiViewModel> LiveViewModels { get; init; } = Array.Empty<DeviceUiViewModel>();
    /// <summary>
    /// Stays null unless an initializer sets it.
    /// </summary>
    public string? CurrentPage { get; init; }
    public string? CurrentViewModel { get; init; }
}

/// <summary>
/// One entry in the navigation stack.
/// </summary>
public sealed record DeviceUiStackItem(
    string View,
    string ViewModel,
    int? ViewModelId,
    bool IsDialog);
