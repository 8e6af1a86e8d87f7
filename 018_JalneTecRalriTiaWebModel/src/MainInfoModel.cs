namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly response-model for all main info screen display data.
    /// </summary>
    public class MainInfoModel
    {

        /// <summary>
        ///   Gets or sets the DNS name of the host machine.
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        ///   Gets or sets the product name for the about screen (usually JalneTec Headless).
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        ///   Gets or sets the product website/info URL for the about screen.
        /// </summary>
        public string ProductUrl { get; set; }

        /// <summary>
        ///   Gets or sets the copyright text for the about screen.
        /// </summary>
        public string Copyright { get; set; }

        /// <summary>
        ///   Gets or sets the manufacturer name of this unit, if available (usually used on the home screen for the unit's manufacturer name).
        /// </summary>
        public string ManufacturerName { get; set; }

        /// <summary>
        ///   Gets or sets the manufacturer's website URL for this unit, if available (usually used on the home screen for the unit's manufacturer website).
        /// </summary>
        public string ManufacturerUrl { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether to show the sample start-up links page or not.
        /// </summary>
        public bool ShowCustomSampleLinks { get; set; }

        /// <summary>
        ///   Gets or sets the URL for the support page.
        /// </summary>
        public string SupportUrl { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the unit has a lighting board attached or not (faked for detection on system level).
        /// </summary>
        public bool HasLighting { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether  this system is operating in develop mode.
        /// </summary>
        public bool IsDevelopment { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the unit is running a white labeled set of HTML resources.
        /// </summary>
        public bool HasWhiteLabel { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the installed license key allows for white-label HTML resources.
        /// </summary>
        public bool HasWhiteLabelLicense { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this unit has a basic license key installed.
        /// </summary>
        public bool IsBasicLicense { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this unit has a custom menu loaded&#160;(generally only
        ///   a white-label Power-User key will have this option).
        /// </summary>
        public bool HasCustomMenu { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the unit offers ambient presets.
        /// </summary>
        public bool HasAmbientPresets { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the unit offers favorites.
        /// </summary>
        public bool HasFavorites { get; set; }

        /// <summary>
        ///   Gets or sets the name of the theme the unit should use for UI (if any).
        /// </summary>
        public string Theme { get; set; }

        /// <summary>
        ///   Gets or sets the text for the name of the show, if any, loaded.
        /// </summary>
        public string ShowName { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the unit has the installed LicenseKey's unit Link button disabled for connecting primary/secondary JalneTec units
        /// </summary>
        public bool HideLinkedUnits { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this unit should not processes any DMX, frame-rate, timing information.
        /// </summary>
        public bool HidePanelFunctionality { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating this unit is a satellite to another JalneTec unit.
        /// </summary>
        public bool IsSatellite { get; set; }

        /// <summary>
        ///   Gets or sets the main unit's address (Edit mode only — never populated when going out to a kiosk) so the editor can display it.
        /// </summary>
        public string MainUnitAddress { get; set; }

        /// <summary>
        ///   Gets or sets the main unit's web landing page URL (Edit mode only) — wired into the upper-right entry-point button's anchor href.
        /// </summary>
        public string MainUnitWebUrl { get; set; }

        /// <summary>
        ///   Gets or sets a tri-state for whether the satellite-to-main WSS connection is live (Edit mode only — locked Kiosks default to disconnected).
        /// </summary>
        public System.Nullable<bool> MainUnitConnected { get; set; }

        /// <summary>
        ///   Gets or sets the last connection error the satellite reported (Edit mode only — usually a human-readable description of why the WSS dial failed: cert mismatch,
        ///   timeout, refused, etc.).
        /// </summary>
        public string MainUnitLastError { get; set; }

        /// <summary>
        ///   Gets or sets a non-empty string when the last successful main-unit connect used a versioned route that does not exactly match this unit's own API version
        ///   (Edit mode only — for the amber dot + tooltip warning).
        /// </summary>
        public string MainUnitVersionWarning { get; set; }

        /// <summary>
        ///   Gets or sets a non-empty message describing a main-unit-address change that has been saved but is waiting on this (linked) unit's own reboot to take effect.
        /// </summary>
        public string LinkedUnitsRestartPending { get; set; }

        /// <summary>
        ///   Gets or sets the address this linked unit's UsMain is currently reconciled to so the linked units webpage can show a "Switching..." pointing at the node the change is heading to.
        /// </summary>
        public string PendingMainUnitAddress { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the Fixtures page/UsFixture (multi-fixture control) should be hidden from the UI for the unit.
        /// </summary>
        public bool HideFixtureFeature { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the Sweeps page/UsMusic (multi-zone music-driven sound-activated scenes) should be hidden from the UI for the unit.
        /// </summary>
        public bool HideMusicFeature { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the multi-zone playback feature should be enabled .
        /// </summary>
        public bool EnableMultiZonePlayback { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this unit offers internet passthrough.
        /// </summary>
        public bool InternetPassthroughEnabled { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this unit is running balena.
        /// </summary>
        public bool IsBalena { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether there are no shows at all in this unit's database (the server's first-launch wizard).
        /// </summary>
        public bool EmptyDatabase { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the operator has previously dismissed the main-menu onboarding overlay (the front-end's once-only-per-device guard).
        ///   The bool "OnboardingDismissed" system-setting value (null/missing = never dismissed).
        /// </summary>
        public bool OnboardingDismissed { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this unit supports control surfaces (a Power User feature; hides the control-surfaces menu entry when off).
        /// </summary>
        public bool HasControlSurfaces { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the optional web component (the downloadable releases page) is installed.
        /// </summary>
        public bool HasReleasesPage { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the packaged Scene system-setting ScenePanelAvailableToGuests is on … the Main home page's Scene-panel toggle focuses on a Guest.
        /// </summary>
        public bool ScenePanelAvailableToGuests { get; set; }
    }
}
