using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Windows.UI;

namespace JalneTec.RalriTia.Models
{
    /// <summary>
    /// Bindable data item for a network adapter row displayed inside the status popup.
    /// </summary>
    [Bindable]
    public class StatusAdapterItem
    {
        /// <summary>
        /// Shared static brushes are reused by every row, so rows do not allocate brushes per poll.
        /// They are built when the type initializes, so the first row must be created where XAML
        /// objects can be created.
        /// </summary>
        private static readonly Brush ConnectedBrush =
            new SolidColorBrush(ColorHelper.FromArgb(0xFF, 0x43, 0xA0, 0x47));

        /// <summary>
        /// Grey accent for rows whose link is down.
        /// </summary>
        private static readonly Brush DisconnectedBrush =
            new SolidColorBrush(ColorHelper.FromArgb(0xFF, 0x9E, 0x9E, 0x9E));

        /// <summary>
        /// Addresses must not be null, because AddressesText and Signature both read it. An empty
        /// list shows the placeholder text instead.
        /// </summary>
        public StatusAdapterItem(string name, string linkState, bool connected, IReadOnlyList<string> addresses)
        {
            Name = name;
            LinkState = linkState;
            Connected = connected;
            Addresses = addresses;
        }

        public string Name { get; }

        /// <summary>Short description of the link state.</summary>
        public string LinkState { get; }

        /// <summary>True when the link is up.</summary>
        public bool Connected { get; }

        /// <summary>All IPv4 addresses assigned to this adapter. Empty when none are present.</summary>
        public IReadOnlyList<string> Addresses { get; }

        /// <summary>All IPv4 addresses joined for display, or a placeholder when empty.</summary>
        public string AddressesText => Addresses.Count > 0
            ? string.Join(Environment.NewLine, Addresses)
            : "No IPv4 address";

        /// <summary>Brush to use as the row's accent stripe.</summary>
        public Brush LinkBrush => Connected ? ConnectedBrush : DisconnectedBrush;

        /// <summary>Signature used to detect whether the background poll produced a different snapshot.</summary>
        public string Signature => $"{Name}|{LinkState}|{Connected}|{string.Join(",", Addresses)}";
    }
}
