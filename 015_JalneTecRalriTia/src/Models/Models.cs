using System.Collections.Generic;

namespace JalneTec.RalriTia.Models
{
    /// <summary>
    /// Represents a list of setting items that can be populated and disposed of when the settings page is closed.
    /// </summary>
    /// <details>
    /// The pattern here is that the SettingsList is created the first time the populator is run and 
    /// disposed when the settings page is closed. This allows the settings page to be populated asynchronously and only when needed, 
    /// rather than loading all settings items at once.
    /// </details>
    public class SettingsList : IDisposable
    {
        /// <summary>
        /// Gets or sets the title displayed at the top of the settings page.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the subtitle displayed below the title on the settings page.
        /// </summary>
        public string SubTitle { get; set; }

        /// <summary>
        /// Gets the collection of setting items in this list.
        /// </summary>
        public List<SettingItem> Items { get; private set; }

        /// <summary>
        /// Gets or sets the callback invoked when the settings list is disposed (i.e., when the settings page is closed).
        /// </summary>
        public Action SettingsClosed { get; set; }

        /// <summary>
        /// Gets or sets a reference to the <see cref="SettingsListPopulator"/> that created this list.
        /// </summary>
        public SettingsListPopulator Parent { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsList"/> class with an empty items collection.
        /// </summary>
        public SettingsList()
        {
            // Start with an empty list so populators can append right away and RefreshAllValues
            // never meets a null collection.
            Items = new List<SettingItem>();
        }

        /// <summary>
        /// Disposes the settings list by invoking the <see cref="SettingsClosed"/> callback.
        /// </summary>
        public void Dispose()
        {
            // Disposing only raises SettingsClosed and clears nothing, so Items, Parent and the
            // callback stay usable; a second Dispose raises the callback again.
            SettingsClosed?.Invoke();
        }

        /// <summary>
        /// Invokes <see cref="SettingItem.RefreshAllValues"/> for every item in the list.
        /// </summary>
        public void RefreshAllValues()
        {
            // Items are refreshed in list order. An item whose RefreshAllValues is null is skipped
            // rather than throwing.
            foreach (var item in Items)
            {
                item.RefreshAllValues?.Invoke();
            }
        }
    }

    /// <summary>
    /// Builds a SettingsList on demand through a caller-supplied getter and keeps the latest result
    /// in Current.
    /// </summary>
    public class SettingsListPopulator
    {
        /// <summary>
        /// The getter receives this populator, so it can read ActivityPath or Current while it
        /// builds the list.
        /// </summary>
        public Func<SettingsListPopulator, Task<SettingsList>> Getter { get; private set; }

        /// <summary>
        /// Only Populate assigns this here; it stays null until the first Populate finishes.
        /// </summary>
        public SettingsList Current { get; set; }

        public string ActivityPath { get; set; }

        /// <summary>
        /// A null getter is accepted here; the failure surfaces only when Populate runs.
        /// </summary>
        public SettingsListPopulator(Func<SettingsListPopulator, Task<SettingsList>> getter)
        {
            Getter = getter;
        }

        /// <summary>
        /// Invokes the configured getter to build the <see cref="SettingsList"/> and assigns it as <see cref="Current"/>.
        /// </summary>
        /// <returns>The populated <see cref="SettingsList"/>.</returns>
        /// <exception cref="InvalidOperationException">Thrown when no getter has been configured.</exception>
        public async Task<SettingsList> Populate()
        {
            // Fail with a clear message instead of a NullReferenceException from the invoke below.
            if (Getter is null)
            {
                throw new InvalidOperationException("Getter is null");
            }
            
            // If the getter throws or its task faults, the exception propagates and Current keeps
            // its previous value.
            var res = await Getter.Invoke(this);
            // Each call replaces Current without disposing the previous list, so its
            // SettingsClosed callback is not raised by this step.
            Current = res;
            return res;
        }
    }
}
