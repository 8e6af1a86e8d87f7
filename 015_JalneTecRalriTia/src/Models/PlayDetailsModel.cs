/*
 * Bindable playback state for the view: each setter stores its value through SetProperty and, when
 * the value actually changes, raises notifications for computed properties that read it. Duration
 * and position are nullable milliseconds; the percentage, visibility and formatted text are all
 * derived from them and the player status. Set the duration before the position, because a
 * position above a known duration is dropped.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using JalneTec.RalriTia.Common;
using JalneTec.WelvaLio.Contract;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace JalneTec.RalriTia.Models;

[Bindable]
public class PlayDetailsModel : ObservableObject
{
    private string? outputContent;
    public string? OutputContent
    {
        get { return outputContent; }
        set
        {
            SetProperty(ref outputContent, value);
        }
    }
    private double? playerDurationMS;
    public double? PlayerDurationMS
    {
        get { return playerDurationMS; }
        set
        {
            // PlayerDurationText is computed rather than stored, so it has to be announced here.
            if (SetProperty(ref playerDurationMS, value))
            {
                OnPropertyChanged(nameof(PlayerDurationText));
            }
        }
    }

    private PlayerStatuses playerStatus;
    public PlayerStatuses PlayerStatus
    {
        get { return playerStatus; }
        set
        {
            // The position text carries a status suffix, so it is re-announced when the status
            // changes.
            if (SetProperty(ref playerStatus, value))
            {
                OnPropertyChanged(nameof(PlayerPositionText));
            }
        }
    }

    public string PlayerDurationText => LanguageHelper.GetDuration(PlayerDurationMS);

    private double? playerPositionMS;
    public double? PlayerPositionMS
    {
        get { return playerPositionMS; }
        set
        {
            // A lifted comparison with a null on either side is false, so null values and an
            // unknown duration pass. With a duration of 5000, a value of 6000 is dropped silently
            // and the old position stays.
            if (value > playerDurationMS)
                return; // don't set position beyond duration
            if (SetProperty(ref playerPositionMS, value))
            {
                OnPropertyChanged(nameof(PlayerPositionText));
                OnPropertyChanged(nameof(PlayerPositionInt));
                // A null position collapses the display, and any set value shows it.
                PlayerPositionVisible = value == null ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }

    private Visibility playerPositionVisible;
    public Visibility PlayerPositionVisible
    {
        get { return playerPositionVisible; }
        set
        {
            SetProperty(ref playerPositionVisible, value);
        }
    }

    public string PlayerPositionText
    {
        get
        {
            var baseString = LanguageHelper.GetDuration(PlayerPositionMS);
            // Only Paused and Holding add a suffix; every other status gives the bare time.
            if (PlayerStatus == PlayerStatuses.Paused)
            {
                baseString += " (paused)";
            }
            else if (PlayerStatus == PlayerStatuses.Holding)
            {
                baseString += " (holding)";
            }
            return baseString;
        }
    }

    /// <summary>
    /// This is the position as a whole percent of the duration, null when either is missing or the
    /// duration is not positive. For example, 2500 of 10000 gives 25, and the cast truncates, so
    /// 999 of 1000 gives 99.
    /// </summary>
    public int? PlayerPositionInt => (PlayerPositionMS == null || PlayerDurationMS == null || PlayerDurationMS.Value <= 0) ? null :
        (int)((PlayerPositionMS.Value / PlayerDurationMS.Value) * 100.0);

    private string? outputType;
    public string? OutputType
    {
        get { return outputType; }
        set
        {
            SetProperty(ref outputType, value);
        }
    }

    /// <summary>
    /// This exposes the protected notifier so outside code can raise a change for any property
    /// name.
    /// </summary>
    public void OnPropertyChange(string propertyName) => OnPropertyChanged(propertyName);
}
