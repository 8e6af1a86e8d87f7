/*
 * Defines the obsolete user levels and the permission catalogue that session permission checks
 * take as input. Each permission carries a fixed integer; some also carry Description text, and
 * one carries a RestrictivePermission marker.
 */
using System;
using System.ComponentModel;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Marked Obsolete, so references to UserLevels are flagged at build time; its members have no
    /// explicit numbers, so Standard is 0.
    /// </summary>
    [Obsolete]
    public enum UserLevels
    {
        Standard,
        Admin,
        Operator
    }
    
    /// <summary>
    /// Every member has an explicit number, 0 through 69 with no gaps, so reordering or renaming
    /// members leaves their integer values unchanged.
    /// </summary>
    public enum UserPermissions
    {
        /// <summary>
        /// Unknown is 0, so a default-initialized UserPermissions value reads as Unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Only some members carry a Description; the rest, such as ChangeCustomMenu, have no text
        /// beyond their member name.
        /// </summary>
        [Description("Allow access to items set for 'Only Admins'")]
        AccessOnlyAdminItems = 1,
        ChangeCustomMenu = 2,
        ChangeNetworkSettings = 3,
        ChangeOutputSettings = 4,
        ChangePluginSettings = 5,
        ChangePreferenceSettings = 6,
        ChangeScreenUnlockPin = 7,
        ChangeSystemSettings = 8,
        ChangeUserSettings = 9,
        CreateCloudBackup = 10,
        CreateDemoData = 11,
        CreateLocalBackup = 12,
        DeleteCue = 13,
        DeletePreset = 14,
        DeleteSchedule = 15,
        DeleteSound = 16,
        DeleteUser = 17,
        [Description("Allow Device Operations")]
        DeviceOperations = 18,
        DownloadLogs = 19,
        EditCue = 20,
        EditCueFadeMasks = 21,
        EditFixtures = 22,
        EditPreset = 23,
        [Description("Edit Control Surfaces and OSC Clients")]
        EditControlSurfaces = 24,
        EditSchedule = 25,
        EditSound = 26,
        EditUser = 27,
        [Description("Access File Explorer")]
        FileExplorer = 28,
        FileExplorerDelete = 29,
        FileExplorerDownload = 30,
        FileExplorerRename = 31,
        FileExplorerMove = 32,
        FileExplorerUpload = 33,
        FileExplorerUploadTransfer = 34,
        FileExplorerAction = 35,
        [Description("Allow user to ignore `Custom Menu Only`")]
        OverrideCustomMenuOnly = 36,
        ProcessCues = 37,
        Record = 38,
        RestoreCloudBackup = 39,
        RestoreLocalBackup = 40,
        SnoozeSchedules = 41,
        [Description("Allow to Start/Stop output")]
        StartStopOutput = 42,
        UpgradeSoftware = 43,
        UserManagement = 44,
        EditInputTrigger = 45,
        DeleteInputTrigger = 46,
        DeleteTimeline = 47,
        EditTimeline = 48,
        EditOutputEvent = 49,
        DeleteOutputEvent = 50,
        EditOutput = 51,
        DeleteOutput = 52,
        /// <summary>
        /// Unlike the granting entries, CustomMenuOnly is marked restrictive: holding it limits the
        /// user to the custom menu, while OverrideCustomMenuOnly (36) lets a user ignore that
        /// limit.
        /// </summary>
        [RestrictivePermission]
        [Description("Restrict user to only see custom menu *")]
        CustomMenuOnly = 53,

        ManageAmbientPresets = 54,
        ManipulatePlayback = 55,
        EditZones = 56,
        ViewAuditLog = 57,
        EditControlValue = 58,
        DeleteControlValue = 59,
        EditScript = 60,
        DeleteScript = 61,
        EditChannelRules = 62,
        EditEffect = 63,
        DeleteEffect = 64,
        [Description("Edit visualizer views and placements (Live view needs no permission)")]
        EditVisualizer = 65,
        [Description("Remote Screen: view and control the touchscreen from the web UI, and see the VNC login")]
        RemoteScreen = 66,
        [Description("Scene Panel: save color and dimmer adjustments back into the scene's preset")]
        SaveScenePanel = 67,
        [Description("Channel Tester: send test levels to a slot's channels")]
        ChannelTester = 68,
        /// <summary>
        /// EditLinkedUnits (69) is the highest value, so the next new permission would take 70.
        /// </summary>
        [Description("Linked Units: set up a Satellite Unit that controls a Main Unit")]
        EditLinkedUnits = 69,
    }
}
