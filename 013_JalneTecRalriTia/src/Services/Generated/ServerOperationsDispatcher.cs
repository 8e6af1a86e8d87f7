/*
 * Routes a remote call, named by a string and carrying an untyped argument array, to the matching
 * method on an IServerOperations instance, and returns that method's result as an object.
 * CanHandle only answers whether a name is known and never reads arguments. Dispatch does the
 * work: it matches the name, turns each positional slot of args into the parameter type through
 * RemotingArg.Arg, fills any slot the caller left out with a default, awaits the call and returns
 * the result. Operations without a result come back as null. The two switches hold separate lists
 * of names, so a new operation must be added to both, or a name that CanHandle accepts will reach
 * the exception at the end of Dispatch.
 */
using System;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using static JalneTec.RalriTia.BusinessObject.EffectGenerator;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services.Generated
{
    /// <summary>
    /// Has no fields, so each call depends only on the operation name, the argument array and the
    /// ops object passed in.
    /// </summary>
    public static class ServerOperationsDispatcher
    {
        /// <summary>
        /// Returns true for the names listed in the switch and false for anything else. That
        /// includes null and names that differ only in letter case, because a C# switch on a string
        /// compares ordinally. It never calls RemotingArg or ops, so it costs only a string match
        /// and can be run before deciding whether to send a call here.
        /// </summary>
        public static bool CanHandle(string operation)
        {
            // Each name has its own case that returns true. The compiler rejects duplicate labels,
            // so a name can appear only once, and the order of the cases never changes the
            // outcome. A new entry must use exactly the spelling of the matching case in Dispatch,
            // or the two methods will disagree about that name.
            switch (operation)
            {
                // "GetNextCueCode" must be sent with this exact spelling and case:
                // "getnextcuecode" falls to the default branch below and yields false.
                case "GetNextCueCode": return true;
                case "GetCueCount": return true;
                case "HasAnyCues": return true;
                case "HasAnySounds": return true;
                case "CloneCue": return true;
                case "GetCue": return true;
                case "GetCueByCode": return true;
                case "SaveCue": return true;
                case "GetSound": return true;
                case "GetSoundByCode": return true;
                case "SaveSound": return true;
                case "GetTimelineByCode": return true;
                case "GetPresetByCode": return true;
                case "ListPresets": return true;
                case "ListOutputs": return true;
                case "GetOutputEventByCode": return true;
                case "ActivateOutputEvent": return true;
                case "ListOutputEvents": return true;
                case "ListInputTriggers": return true;
                case "ListInputMappings": return true;
                case "ListCueFadeMasks": return true;
                case "ListChannelRules": return true;
                case "ListSchedules": return true;
                case "AddSnoozedSchedule": return true;
                case "ResumeSnoozedSchedules": return true;
                case "GetScheduleSnooze": return true;
                case "GetFixtureProfileIdFromExternalId": return true;
                case "GetUser": return true;
                case "GetUserFromToken": return true;
                case "ListLoginUsers": return true;
                case "GetRole": return true;
                case "ListApis": return true;
                case "AuthenticatePin": return true;
                case "AuthenticateApi": return true;
                case "TryAuthenticateApi": return true;
                case "RecordApiKeyUse": return true;
                case "CreateApiKey": return true;
                case "ListApiKeys": return true;
                case "SetNewPin": return true;
                case "SetNewPassword": return true;
                case "ResetAdminLogin": return true;
                case "ListControlSurfaces": return true;
                case "GetControlSurface": return true;
                case "SaveControlSurface": return true;
                case "DeleteControlSurface": return true;
                case "ListOscClients": return true;
                case "GetOscClient": return true;
                case "SaveOscClient": return true;
                case "DeleteOscClient": return true;
                case "ListMonitoredDevices": return true;
                case "GetMonitoredDevice": return true;
                case "SaveMonitoredDevice": return true;
                case "DeleteMonitoredDevice": return true;
                case "ListMonitoredAttributes": return true;
                case "ListMonitoredAttributesForDevice": return true;
                case "GetMonitoredAttribute": return true;
                case "SaveMonitoredAttribute": return true;
                case "DeleteMonitoredAttribute": return true;
                case "ListAudits": return true;
                case "GetAuditCount": return true;
                case "DeleteSoftDeleted": return true;
                case "GetOutput": return true;
                case "GetOutputByCode": return true;
                case "GetNextOutputCode": return true;
                case "SaveOutput": return true;
                case "DeleteOutput": return true;
                case "ListZones": return true;
                case "GetZone": return true;
                case "GetNextZoneCode": return true;
                case "SaveZone": return true;
                case "DeleteZone": return true;
                case "ListEffects": return true;
                case "GetEffect": return true;
                case "GetEffectByCode": return true;
                case "GetNextEffectCode": return true;
                case "SaveEffect": return true;
                case "DeleteEffect": return true;
                case "CloneEffect": return true;
                case "ListColorPalettes": return true;
                case "GetColorPalette": return true;
                case "GetColorPaletteByCode": return true;
                case "GetNextColorPaletteCode": return true;
                case "SaveColorPalette": return true;
                case "DeleteColorPalette": return true;
                case "CloneColorPalette": return true;
                case "ListColorPaletteGroups": return true;
                case "GetColorPaletteGroup": return true;
                case "GetNextColorPaletteGroupCode": return true;
                case "SaveColorPaletteGroup": return true;
                case "DeleteColorPaletteGroup": return true;
                case "CloneColorPaletteGroup": return true;
                case "ImportColorPalettes": return true;
                case "ListMusicShows": return true;
                case "GetMusicShow": return true;
                case "GetMusicShowByCode": return true;
                case "GetNextMusicShowCode": return true;
                case "SaveMusicShow": return true;
                case "DeleteMusicShow": return true;
                case "CloneMusicShow": return true;
                case "GetInputMapping": return true;
                case "SaveInputMapping": return true;
                case "DeleteInputMapping": return true;
                case "GetFullUser": return true;
                case "ListUsers": return true;
                case "SaveUser": return true;
                case "DeleteUser": return true;
                case "ListRoles": return true;
                case "SaveRole": return true;
                case "DeleteRole": return true;
                case "GetApi": return true;
                case "SaveApi": return true;
                case "DeleteApi": return true;
                case "GetInputTrigger": return true;
                case "GetNextInputTriggerCode": return true;
                case "SaveInputTrigger": return true;
                case "DeleteInputTrigger": return true;
                case "GetInputTriggerCount": return true;
                case "HasAnyInputTriggers": return true;
                case "GetOutputEvent": return true;
                case "GetNextOutputEventCode": return true;
                case "SaveOutputEvent": return true;
                case "DeleteOutputEvent": return true;
                case "GetOutputEventCount": return true;
                case "HasAnyOutputEvents": return true;
                case "TestOutputEvent": return true;
                case "GetControlValue": return true;
                case "GetControlValueByCode": return true;
                case "ListControlValues": return true;
                case "GetNextControlValueCode": return true;
                case "SaveControlValue": return true;
                case "DeleteControlValue": return true;
                case "ApplyControlValue": return true;
                case "GetScript": return true;
                case "GetScriptByCode": return true;
                case "ListScripts": return true;
                case "GetNextScriptCode": return true;
                case "SaveScript": return true;
                case "DeleteScript": return true;
                case "GetScriptStoreJson": return true;
                case "SaveScriptStoreJson": return true;
                case "RegisterInstalledPlugin": return true;
                case "ListInstalledPlugins": return true;
                case "GetInstalledPluginSettingsJson": return true;
                case "SaveInstalledPluginSettingsJson": return true;
                case "GetInstalledPluginStateJson": return true;
                case "SaveInstalledPluginStateJson": return true;
                case "SetInstalledPluginAvailableVersion": return true;
                case "SetInstalledPluginAutoUpdate": return true;
                case "SetInstalledPluginEnabled": return true;
                case "DeleteInstalledPlugin": return true;
                case "GetSchedule": return true;
                case "GetScheduleByCode": return true;
                case "GetNextScheduleCode": return true;
                case "SaveSchedule": return true;
                case "DeleteSchedule": return true;
                case "CloneSchedule": return true;
                case "GetTimeline": return true;
                case "GetNextTimelineCode": return true;
                case "GetTimelineCount": return true;
                case "HasAnyTimelines": return true;
                case "ListTimelines": return true;
                case "SaveTimeline": return true;
                case "DeleteTimeline": return true;
                case "CloneTimeline": return true;
                case "GetFixtureInstance": return true;
                case "GetFixtureProfile": return true;
                case "GetNextFixtureInstanceCode": return true;
                case "ListFixtureInstances": return true;
                case "ListFixtureInstancesInZone": return true;
                case "ListFixtureProfiles": return true;
                case "GetFixtureCount": return true;
                case "SaveFixtureProfile": return true;
                case "SaveEditedFixtureProfile": return true;
                case "SaveFixtureInstance": return true;
                case "SaveFixtureInstances": return true;
                case "DeleteFixtureInstance": return true;
                case "DeleteFixtureProfile": return true;
                case "CloneFixture": return true;
                case "SplitFixture": return true;
                case "CombineFixtures": return true;
                case "ExportFixtureProfile": return true;
                case "ImportFixtureProfile": return true;
                case "GetCueFadeMask": return true;
                case "SaveCueFadeMask": return true;
                case "DeleteCueFadeMask": return true;
                case "CloneCueFadeMask": return true;
                case "GetChannelRule": return true;
                case "SaveChannelRule": return true;
                case "DeleteChannelRule": return true;
                case "CloneChannelRule": return true;
                case "ListVisualizerViews": return true;
                case "GetVisualizerView": return true;
                case "SaveVisualizerView": return true;
                case "DeleteVisualizerView": return true;
                case "SaveVisualizerPlacements": return true;
                case "SaveVisualizerObjects": return true;
                case "UpdateVisualizerViewPhoto": return true;
                case "GetSoundUsage": return true;
                case "GetNextSoundCode": return true;
                case "GetSoundCount": return true;
                case "ListSounds": return true;
                case "DeleteSound": return true;
                case "CloneSound": return true;
                case "UpdateSoundDetails": return true;
                case "CreateSoundBackup": return true;
                case "DeleteCue": return true;
                case "ListCues": return true;
                case "CreateCueBackup": return true;
                case "GetPreset": return true;
                case "GetNextPresetCode": return true;
                case "GetCopyPresetCode": return true;
                case "GetPresetCount": return true;
                case "HasAnyPresets": return true;
                case "HasAnyEnabledFixtures": return true;
                case "ApplyPlaybackFader": return true;
                case "MusicModeTurnOn": return true;
                case "MusicModeTurnOff": return true;
                case "MusicModeToggle": return true;
                case "MusicModeSelect": return true;
                case "MusicModeSetStyle": return true;
                case "MusicStartBlinder": return true;
                case "MusicStopBlinder": return true;
                case "MusicStartStrobe": return true;
                case "MusicStopStrobe": return true;
                case "SavePreset": return true;
                case "DeletePreset": return true;
                case "ClonePreset": return true;
                case "CreatePresetBackup": return true;
                case "GetPluginSetting": return true;
                case "SavePluginSetting": return true;
                case "ListCustomMenuSettings": return true;
                case "SaveCustomMenuSettings": return true;
                case "ListPanels": return true;
                case "GetPanelByCode": return true;
                case "SavePanel": return true;
                case "DeletePanel": return true;
                case "HasAnyFavorites": return true;
                case "CreateBackup": return true;
                case "CreateBackupStream": return true;
                case "EstimateBackup": return true;
                case "CloudBackup": return true;
                case "CreateDatabaseSnapshot": return true;
                case "FadeMasterDimmer": return true;
                case "FadeZoneDimmer": return true;
                case "SetGlobalEffect": return true;
                case "SetZoneEffect": return true;
                case "SetGlobalEffectById": return true;
                case "SetZoneEffectById": return true;
                case "FadeToState": return true;
                case "FadeToPreset": return true;
                case "GetFixtureState": return true;
                case "StopFilePlayback": return true;
                case "StopAll": return true;
                case "StopSoundPlayback": return true;
                case "StopAllTimelines": return true;
                case "GetFixtureControlData": return true;
                case "ListFixtureControlData": return true;
                case "ReleaseFixtureControl": return true;
                case "ListDeviceMonitorEntries": return true;
                case "GetAllFixtureFunctions": return true;
                case "GetFixtureFunctions": return true;
                case "UpdateFixtureControl": return true;
                case "FadeFixtureControl": return true;
                case "FadeOutCue": return true;
                case "FadeOutSound": return true;
                case "StopCueIfPlaying": return true;
                case "StopSoundIfPlaying": return true;
                case "PlayCue": return true;
                case "PlaySound": return true;
                case "PlayTimeline": return true;
                // An unknown or null name returns false here instead of throwing, so the question
                // can be asked without any exception handling.
                default: return false;
            }
        }

        /// <summary>
        /// Arguments are positional: args[0] feeds the first parameter, args[1] the second, and so
        /// on, each passed through RemotingArg.Arg with that parameter's type. A slot at or beyond
        /// args.Length gets the default written in that case, so a short array is accepted.
        /// Trailing elements past the last parameter are ignored. A null args array throws
        /// NullReferenceException at the first case that reads args.Length. Because the method is
        /// async, every exception, including the NotSupportedException at the end, reaches the
        /// caller through the returned Task rather than synchronously.
        /// </summary>
        public static async Task<object> Dispatch(string operation, object[] args, IServerOperations ops)
        {
            // ops is not checked. A null ops fails with NullReferenceException at the member call,
            // and the async method stores that in the returned Task. The default branch never
            // touches ops, so an unknown name still reports NotSupportedException even when ops is
            // null.
            switch (operation)
            {
                // Cases with no parameters never read args, so Dispatch("GetNextCueCode", null,
                // ops) runs without error. The awaited value is converted to object on return: a
                // value-type result is boxed, and a reference result is passed through as it is.
                case "GetNextCueCode":
                    return await ops.GetNextCueCode();
                case "GetCueCount":
                    return await ops.GetCueCount();
                // A result of this kind comes back boxed inside object. The caller has to unbox it
                // with the exact type the interface method declares; a cast to another numeric
                // type throws InvalidCastException.
                case "HasAnyCues":
                    return await ops.HasAnyCues();
                case "HasAnySounds":
                    return await ops.HasAnySounds();
                // The id comes from args[0]. With an empty array the call becomes ops.CloneCue(0),
                // so an id left out by the caller reaches ops as 0 and is not reported here as an
                // error.
                case "CloneCue":
                    return await ops.CloneCue(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetCue":
                    return await ops.GetCue(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                // String slots fall back to default(string), which is null. For example,
                // Dispatch("GetCueByCode", new object[0], ops) calls ops.GetCueByCode(null), and
                // what happens next is decided inside ops.
                case "GetCueByCode":
                    return await ops.GetCueByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                // The Cue passed on is whatever RemotingArg.Arg<Cue> returns for args[0]. With no
                // slot the fallback is default(Cue): null if Cue is a reference type, all-zero
                // fields if it is a struct.
                case "SaveCue":
                    return await ops.SaveCue(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Cue>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Cue));
                case "GetSound":
                    return await ops.GetSound(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetSoundByCode":
                    return await ops.GetSoundByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "SaveSound":
                    return await ops.SaveSound(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Sound>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Sound));
                case "GetTimelineByCode":
                    return await ops.GetTimelineByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetPresetByCode":
                    return await ops.GetPresetByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                // This case has three optional slots: a string, then two bools that each fall back
                // to false. With args = { "abc" } the call is ops.ListPresets("abc", false,
                // false); with args = { "abc", true } it is ops.ListPresets("abc", true, false). A
                // slot cannot be skipped, so setting the third flag means sending the second one
                // too.
                case "ListPresets":
                    return await ops.ListPresets(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string), args.Length > 1 ? RemotingArg.Arg<bool>(args[1]) : false, args.Length > 2 ? RemotingArg.Arg<bool>(args[2]) : false);
                case "ListOutputs":
                    return await ops.ListOutputs();
                case "GetOutputEventByCode":
                    return await ops.GetOutputEventByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                // The second slot falls back to default(OutputEventOperation), which is the zero
                // value if that type is an enum or struct. Sending only the code therefore runs
                // the operation with that zero value; there is no separate "absent" state.
                case "ActivateOutputEvent":
                    return await ops.ActivateOutputEvent(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string), args.Length > 1 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.OutputEventOperation>(args[1]) : default(JalneTec.RalriTia.BusinessObject.OutputEventOperation));
                case "ListOutputEvents":
                    return await ops.ListOutputEvents();
                case "ListInputTriggers":
                    return await ops.ListInputTriggers();
                case "ListInputMappings":
                    return await ops.ListInputMappings();
                case "ListCueFadeMasks":
                    return await ops.ListCueFadeMasks();
                case "ListChannelRules":
                    return await ops.ListChannelRules();
                case "ListSchedules":
                    return await ops.ListSchedules();
                // This operation has no result. Its task is awaited so that completion and any
                // exception are observed before null is returned. A missing slot becomes
                // default(DateTime), which equals DateTime.MinValue with Kind Unspecified.
                case "AddSnoozedSchedule":
                    await ops.AddSnoozedSchedule(args.Length > 0 ? RemotingArg.Arg<System.DateTime>(args[0]) : default(System.DateTime));
                    // The cast to object gives this branch the same return type as the
                    // value-returning branches. A caller cannot tell a no-result operation from
                    // one whose result was null by this return value alone; it has to know which
                    // kind the name refers to.
                    return (object)null;
                case "ResumeSnoozedSchedules":
                    await ops.ResumeSnoozedSchedules();
                    return (object)null;
                // This case takes the same DateTime fallback as AddSnoozedSchedule above, but it
                // returns the method's result instead of null, so the two DateTime cases differ in
                // what the caller receives.
                case "GetScheduleSnooze":
                    return await ops.GetScheduleSnooze(args.Length > 0 ? RemotingArg.Arg<System.DateTime>(args[0]) : default(System.DateTime));
                case "GetFixtureProfileIdFromExternalId":
                    return await ops.GetFixtureProfileIdFromExternalId(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetUser":
                    return await ops.GetUser(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetUserFromToken":
                    return await ops.GetUserFromToken(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "ListLoginUsers":
                    return await ops.ListLoginUsers();
                case "GetRole":
                    return await ops.GetRole(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                // The nullable bool falls back to null, not false. An empty args array therefore
                // sends null to ops.ListApis, unlike the plain bool slots elsewhere in this
                // switch, which default to false.
                case "ListApis":
                    return await ops.ListApis(args.Length > 0 ? RemotingArg.Arg<bool?>(args[0]) : default(bool?));
                case "AuthenticatePin":
                    return await ops.AuthenticatePin(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "AuthenticateApi":
                    return await ops.AuthenticateApi(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "TryAuthenticateApi":
                    return await ops.TryAuthenticateApi(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                // An id sent as args[0] is converted to int. With nothing sent,
                // ops.RecordApiKeyUse(0) is awaited and the caller receives null either way.
                case "RecordApiKeyUse":
                    await ops.RecordApiKeyUse(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CreateApiKey":
                    return await ops.CreateApiKey(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string), args.Length > 1 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ApiTypes>(args[1]) : default(JalneTec.RalriTia.BusinessObject.ApiTypes));
                case "ListApiKeys":
                    return await ops.ListApiKeys();
                // The second slot uses a literal null instead of default(string). Both give the
                // same null reference, so the two spellings mixed through this switch behave
                // identically. With args = { 7 } the call is ops.SetNewPin(7, null).
                case "SetNewPin":
                    await ops.SetNewPin(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                    return (object)null;
                case "SetNewPassword":
                    await ops.SetNewPassword(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                    return (object)null;
                // This case returns the method's result, while the SetNew cases just above return
                // null. Its string slot falls back to null, and its AuditSources slot to that
                // type's default value.
                case "ResetAdminLogin":
                    return await ops.ResetAdminLogin(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.AuditSources>(args[1]) : default(JalneTec.RalriTia.BusinessObject.AuditSources));
                case "ListControlSurfaces":
                    return await ops.ListControlSurfaces();
                case "GetControlSurface":
                    return await ops.GetControlSurface(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveControlSurface":
                    return await ops.SaveControlSurface(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ControlSurface>(args[0]) : default(JalneTec.RalriTia.BusinessObject.ControlSurface));
                // Delete cases like this one are awaited for completion only and return null, and
                // an empty args array sends id 0. DeletePanel and DeleteSoftDeleted further down
                // differ: they return the method's result.
                case "DeleteControlSurface":
                    await ops.DeleteControlSurface(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListOscClients":
                    return await ops.ListOscClients();
                case "GetOscClient":
                    return await ops.GetOscClient(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveOscClient":
                    return await ops.SaveOscClient(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.OscClient>(args[0]) : default(JalneTec.RalriTia.BusinessObject.OscClient));
                case "DeleteOscClient":
                    await ops.DeleteOscClient(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListMonitoredDevices":
                    return await ops.ListMonitoredDevices();
                case "GetMonitoredDevice":
                    return await ops.GetMonitoredDevice(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveMonitoredDevice":
                    return await ops.SaveMonitoredDevice(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.MonitoredDeviceInfo>(args[0]) : default(JalneTec.RalriTia.BusinessObject.MonitoredDeviceInfo));
                case "DeleteMonitoredDevice":
                    await ops.DeleteMonitoredDevice(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListMonitoredAttributes":
                    return await ops.ListMonitoredAttributes();
                // The device key is a string taken from args[0] and becomes null when absent. An
                // integer id sent in that slot is not matched to GetMonitoredAttribute below; it
                // goes through RemotingArg.Arg<string> like any other value.
                case "ListMonitoredAttributesForDevice":
                    return await ops.ListMonitoredAttributesForDevice(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetMonitoredAttribute":
                    return await ops.GetMonitoredAttribute(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveMonitoredAttribute":
                    return await ops.SaveMonitoredAttribute(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.MonitoredAttributeInfo>(args[0]) : default(JalneTec.RalriTia.BusinessObject.MonitoredAttributeInfo));
                case "DeleteMonitoredAttribute":
                    await ops.DeleteMonitoredAttribute(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListAudits":
                    return await ops.ListAudits(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetAuditCount":
                    return await ops.GetAuditCount();
                // Unlike most Delete cases, this one returns the method's result. With no
                // argument, the DateTime passed to ops is DateTime.MinValue.
                case "DeleteSoftDeleted":
                    return await ops.DeleteSoftDeleted(args.Length > 0 ? RemotingArg.Arg<System.DateTime>(args[0]) : default(System.DateTime));
                case "GetOutput":
                    return await ops.GetOutput(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetOutputByCode":
                    return await ops.GetOutputByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetNextOutputCode":
                    return await ops.GetNextOutputCode();
                case "SaveOutput":
                    return await ops.SaveOutput(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Output>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Output));
                case "DeleteOutput":
                    await ops.DeleteOutput(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListZones":
                    return await ops.ListZones();
                case "GetZone":
                    return await ops.GetZone(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextZoneCode":
                    return await ops.GetNextZoneCode();
                case "SaveZone":
                    return await ops.SaveZone(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Zone>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Zone));
                case "DeleteZone":
                    await ops.DeleteZone(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListEffects":
                    return await ops.ListEffects();
                case "GetEffect":
                    return await ops.GetEffect(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetEffectByCode":
                    return await ops.GetEffectByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetNextEffectCode":
                    return await ops.GetNextEffectCode();
                case "SaveEffect":
                    return await ops.SaveEffect(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Effect>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Effect));
                case "DeleteEffect":
                    await ops.DeleteEffect(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneEffect":
                    return await ops.CloneEffect(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "ListColorPalettes":
                    return await ops.ListColorPalettes();
                case "GetColorPalette":
                    return await ops.GetColorPalette(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetColorPaletteByCode":
                    return await ops.GetColorPaletteByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetNextColorPaletteCode":
                    return await ops.GetNextColorPaletteCode();
                case "SaveColorPalette":
                    return await ops.SaveColorPalette(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ColorPalette>(args[0]) : default(JalneTec.RalriTia.BusinessObject.ColorPalette));
                case "DeleteColorPalette":
                    await ops.DeleteColorPalette(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneColorPalette":
                    return await ops.CloneColorPalette(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "ListColorPaletteGroups":
                    return await ops.ListColorPaletteGroups();
                case "GetColorPaletteGroup":
                    return await ops.GetColorPaletteGroup(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextColorPaletteGroupCode":
                    return await ops.GetNextColorPaletteGroupCode();
                case "SaveColorPaletteGroup":
                    return await ops.SaveColorPaletteGroup(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ColorPaletteGroup>(args[0]) : default(JalneTec.RalriTia.BusinessObject.ColorPaletteGroup));
                case "DeleteColorPaletteGroup":
                    await ops.DeleteColorPaletteGroup(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneColorPaletteGroup":
                    return await ops.CloneColorPaletteGroup(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                // Both slots are typed as IList of their element type. A missing slot becomes
                // null, not an empty list, so with args = { palettes } the second argument
                // reaching ops.ImportColorPalettes is null.
                case "ImportColorPalettes":
                    return await ops.ImportColorPalettes(args.Length > 0 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPalette>>(args[0]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPalette>), args.Length > 1 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPaletteGroup>>(args[1]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPaletteGroup>));
                case "ListMusicShows":
                    return await ops.ListMusicShows();
                case "GetMusicShow":
                    return await ops.GetMusicShow(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetMusicShowByCode":
                    return await ops.GetMusicShowByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetNextMusicShowCode":
                    return await ops.GetNextMusicShowCode();
                case "SaveMusicShow":
                    return await ops.SaveMusicShow(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.MusicShow>(args[0]) : default(JalneTec.RalriTia.BusinessObject.MusicShow));
                case "DeleteMusicShow":
                    await ops.DeleteMusicShow(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneMusicShow":
                    return await ops.CloneMusicShow(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetInputMapping":
                    return await ops.GetInputMapping(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveInputMapping":
                    return await ops.SaveInputMapping(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.InputMapping>(args[0]) : default(JalneTec.RalriTia.BusinessObject.InputMapping));
                case "DeleteInputMapping":
                    await ops.DeleteInputMapping(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "GetFullUser":
                    return await ops.GetFullUser(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "ListUsers":
                    return await ops.ListUsers();
                case "SaveUser":
                    return await ops.SaveUser(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.User>(args[0]) : default(JalneTec.RalriTia.BusinessObject.User));
                case "DeleteUser":
                    await ops.DeleteUser(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListRoles":
                    return await ops.ListRoles();
                case "SaveRole":
                    return await ops.SaveRole(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Role>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Role));
                case "DeleteRole":
                    await ops.DeleteRole(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "GetApi":
                    return await ops.GetApi(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveApi":
                    return await ops.SaveApi(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Api>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Api));
                case "DeleteApi":
                    await ops.DeleteApi(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "GetInputTrigger":
                    return await ops.GetInputTrigger(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextInputTriggerCode":
                    return await ops.GetNextInputTriggerCode();
                case "SaveInputTrigger":
                    return await ops.SaveInputTrigger(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.InputTrigger>(args[0]) : default(JalneTec.RalriTia.BusinessObject.InputTrigger));
                case "DeleteInputTrigger":
                    await ops.DeleteInputTrigger(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "GetInputTriggerCount":
                    return await ops.GetInputTriggerCount();
                case "HasAnyInputTriggers":
                    return await ops.HasAnyInputTriggers();
                case "GetOutputEvent":
                    return await ops.GetOutputEvent(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextOutputEventCode":
                    return await ops.GetNextOutputEventCode();
                case "SaveOutputEvent":
                    return await ops.SaveOutputEvent(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.OutputEvent>(args[0]) : default(JalneTec.RalriTia.BusinessObject.OutputEvent));
                case "DeleteOutputEvent":
                    await ops.DeleteOutputEvent(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "GetOutputEventCount":
                    return await ops.GetOutputEventCount();
                case "HasAnyOutputEvents":
                    return await ops.HasAnyOutputEvents();
                case "TestOutputEvent":
                    return await ops.TestOutputEvent(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetControlValue":
                    return await ops.GetControlValue(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetControlValueByCode":
                    return await ops.GetControlValueByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "ListControlValues":
                    return await ops.ListControlValues();
                case "GetNextControlValueCode":
                    return await ops.GetNextControlValueCode();
                case "SaveControlValue":
                    return await ops.SaveControlValue(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ControlValue>(args[0]) : default(JalneTec.RalriTia.BusinessObject.ControlValue));
                case "DeleteControlValue":
                    await ops.DeleteControlValue(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                // Eight positional slots map in this order: ControlValueCommandKind, string,
                // nullable ControlValueOperation, string, two nullable doubles, bool and string.
                // Missing trailing slots become, in order, the kind's default, null, null, null,
                // null, null, false and null. For args = { kind, "code" } the call is
                // ApplyControlValue(kind, "code", null, null, null, null, false, null). Nothing
                // here matches by name, so reordering the interface parameters means reordering
                // these slots too.
                case "ApplyControlValue":
                    await ops.ApplyControlValue(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.Services.LinkedUnits.ControlValueCommandKind>(args[0]) : default(JalneTec.RalriTia.Services.LinkedUnits.ControlValueCommandKind), args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null, args.Length > 2 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ControlValueOperation?>(args[2]) : default(JalneTec.RalriTia.BusinessObject.ControlValueOperation?), args.Length > 3 ? RemotingArg.Arg<string>(args[3]) : null, args.Length > 4 ? RemotingArg.Arg<double?>(args[4]) : default(double?), args.Length > 5 ? RemotingArg.Arg<double?>(args[5]) : default(double?), args.Length > 6 ? RemotingArg.Arg<bool>(args[6]) : false, args.Length > 7 ? RemotingArg.Arg<string>(args[7]) : null);
                    return (object)null;
                case "GetScript":
                    return await ops.GetScript(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetScriptByCode":
                    return await ops.GetScriptByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "ListScripts":
                    return await ops.ListScripts();
                case "GetNextScriptCode":
                    return await ops.GetNextScriptCode();
                case "SaveScript":
                    return await ops.SaveScript(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Script>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Script));
                case "DeleteScript":
                    await ops.DeleteScript(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "GetScriptStoreJson":
                    return await ops.GetScriptStoreJson(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveScriptStoreJson":
                    // The int key comes first and the string payload second. With args = { 3 } the
                    // call is ops.SaveScriptStoreJson(3, null), so a payload left out arrives as
                    // null, not as an empty string.
                    await ops.SaveScriptStoreJson(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                    return (object)null;
                case "RegisterInstalledPlugin":
                    return await ops.RegisterInstalledPlugin(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.InstalledPlugin>(args[0]) : default(JalneTec.RalriTia.BusinessObject.InstalledPlugin));
                case "ListInstalledPlugins":
                    return await ops.ListInstalledPlugins();
                case "GetInstalledPluginSettingsJson":
                    return await ops.GetInstalledPluginSettingsJson(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "SaveInstalledPluginSettingsJson":
                    // Both slots are strings with null fallbacks. Swapping the two in the caller
                    // is not detected here, because both convert through RemotingArg.Arg<string>.
                    await ops.SaveInstalledPluginSettingsJson(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                    return (object)null;
                case "GetInstalledPluginStateJson":
                    return await ops.GetInstalledPluginStateJson(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "SaveInstalledPluginStateJson":
                    await ops.SaveInstalledPluginStateJson(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                    return (object)null;
                case "SetInstalledPluginAvailableVersion":
                    await ops.SetInstalledPluginAvailableVersion(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                    return (object)null;
                case "SetInstalledPluginAutoUpdate":
                    // The second slot is a nullable bool and falls back to null. In
                    // SetInstalledPluginEnabled just below, the slot is a plain bool that falls
                    // back to false. Omitting the flag therefore sends null in one case and false
                    // in the other.
                    await ops.SetInstalledPluginAutoUpdate(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<bool?>(args[1]) : default(bool?));
                    return (object)null;
                case "SetInstalledPluginEnabled":
                    await ops.SetInstalledPluginEnabled(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<bool>(args[1]) : false);
                    return (object)null;
                case "DeleteInstalledPlugin":
                    // This case has the same single string slot as the Get cases above it, but it
                    // returns null after awaiting, not a result.
                    await ops.DeleteInstalledPlugin(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                    return (object)null;
                case "GetSchedule":
                    return await ops.GetSchedule(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetScheduleByCode":
                    return await ops.GetScheduleByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetNextScheduleCode":
                    return await ops.GetNextScheduleCode();
                case "SaveSchedule":
                    return await ops.SaveSchedule(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Schedule>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Schedule));
                case "DeleteSchedule":
                    await ops.DeleteSchedule(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneSchedule":
                    return await ops.CloneSchedule(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetTimeline":
                    return await ops.GetTimeline(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextTimelineCode":
                    return await ops.GetNextTimelineCode();
                case "GetTimelineCount":
                    return await ops.GetTimelineCount();
                case "HasAnyTimelines":
                    return await ops.HasAnyTimelines();
                case "ListTimelines":
                    // A string and a bool; with args = { "x" } the call is ops.ListTimelines("x",
                    // false). The same two-slot shape is used by ListSounds and ListCues further
                    // down.
                    return await ops.ListTimelines(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string), args.Length > 1 ? RemotingArg.Arg<bool>(args[1]) : false);
                case "SaveTimeline":
                    return await ops.SaveTimeline(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Timeline>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Timeline));
                case "DeleteTimeline":
                    await ops.DeleteTimeline(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneTimeline":
                    return await ops.CloneTimeline(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetFixtureInstance":
                    return await ops.GetFixtureInstance(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetFixtureProfile":
                    return await ops.GetFixtureProfile(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextFixtureInstanceCode":
                    return await ops.GetNextFixtureInstanceCode();
                case "ListFixtureInstances":
                    return await ops.ListFixtureInstances();
                case "ListFixtureInstancesInZone":
                    // A missing zone slot becomes null rather than 0, so omitting the argument and
                    // sending 0 reach ops as different values.
                    return await ops.ListFixtureInstancesInZone(args.Length > 0 ? RemotingArg.Arg<int?>(args[0]) : default(int?));
                case "ListFixtureProfiles":
                    return await ops.ListFixtureProfiles();
                case "GetFixtureCount":
                    return await ops.GetFixtureCount();
                case "SaveFixtureProfile":
                    return await ops.SaveFixtureProfile(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.FixtureProfile>(args[0]) : default(JalneTec.RalriTia.BusinessObject.FixtureProfile));
                case "SaveEditedFixtureProfile":
                    // The second slot is a list of FixtureProfileModeRename and becomes null when
                    // absent. With args = { profile } the call is
                    // ops.SaveEditedFixtureProfile(profile, null).
                    return await ops.SaveEditedFixtureProfile(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.FixtureProfile>(args[0]) : default(JalneTec.RalriTia.BusinessObject.FixtureProfile), args.Length > 1 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureProfileModeRename>>(args[1]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureProfileModeRename>));
                case "SaveFixtureInstance":
                    return await ops.SaveFixtureInstance(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.FixtureInstance>(args[0]) : default(JalneTec.RalriTia.BusinessObject.FixtureInstance));
                case "SaveFixtureInstances":
                    // Three list slots: fixture instances, a list of ints, then zones. Each
                    // becomes null when absent, so args = { instances } yields
                    // ops.SaveFixtureInstances(instances, null, null). The slots are matched only
                    // by position.
                    return await ops.SaveFixtureInstances(args.Length > 0 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureInstance>>(args[0]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureInstance>), args.Length > 1 ? RemotingArg.Arg<System.Collections.Generic.IList<int>>(args[1]) : default(System.Collections.Generic.IList<int>), args.Length > 2 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Zone>>(args[2]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Zone>));
                case "DeleteFixtureInstance":
                    await ops.DeleteFixtureInstance(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "DeleteFixtureProfile":
                    await ops.DeleteFixtureProfile(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneFixture":
                    return await ops.CloneFixture(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SplitFixture":
                    return await ops.SplitFixture(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "CombineFixtures":
                    // A missing array becomes null, not an empty int[]; ReleaseFixtureControl
                    // below follows the same rule.
                    return await ops.CombineFixtures(args.Length > 0 ? RemotingArg.Arg<int[]>(args[0]) : default(int[]));
                case "ExportFixtureProfile":
                    return await ops.ExportFixtureProfile(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "ImportFixtureProfile":
                    return await ops.ImportFixtureProfile(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetCueFadeMask":
                    return await ops.GetCueFadeMask(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveCueFadeMask":
                    return await ops.SaveCueFadeMask(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.CueFadeMask>(args[0]) : default(JalneTec.RalriTia.BusinessObject.CueFadeMask));
                case "DeleteCueFadeMask":
                    await ops.DeleteCueFadeMask(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneCueFadeMask":
                    return await ops.CloneCueFadeMask(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetChannelRule":
                    return await ops.GetChannelRule(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveChannelRule":
                    return await ops.SaveChannelRule(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ChannelRule>(args[0]) : default(JalneTec.RalriTia.BusinessObject.ChannelRule));
                case "DeleteChannelRule":
                    await ops.DeleteChannelRule(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneChannelRule":
                    return await ops.CloneChannelRule(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "ListVisualizerViews":
                    return await ops.ListVisualizerViews();
                case "GetVisualizerView":
                    return await ops.GetVisualizerView(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "SaveVisualizerView":
                    return await ops.SaveVisualizerView(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.VisualizerView>(args[0]) : default(JalneTec.RalriTia.BusinessObject.VisualizerView));
                case "DeleteVisualizerView":
                    await ops.DeleteVisualizerView(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "SaveVisualizerPlacements":
                    // The int comes first, then a list of VisualizerPlacement. With only the int
                    // sent, the list argument is null. SaveVisualizerObjects just below has the
                    // same shape with VisualizerObject elements.
                    await ops.SaveVisualizerPlacements(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.VisualizerPlacement>>(args[1]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.VisualizerPlacement>));
                    return (object)null;
                case "SaveVisualizerObjects":
                    await ops.SaveVisualizerObjects(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.VisualizerObject>>(args[1]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.VisualizerObject>));
                    return (object)null;
                case "UpdateVisualizerViewPhoto":
                    // The int comes first, then a string that falls back to null. The result is
                    // discarded and null is returned after the await completes.
                    await ops.UpdateVisualizerViewPhoto(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                    return (object)null;
                case "GetSoundUsage":
                    return await ops.GetSoundUsage(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextSoundCode":
                    return await ops.GetNextSoundCode();
                case "GetSoundCount":
                    return await ops.GetSoundCount();
                case "ListSounds":
                    return await ops.ListSounds(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string), args.Length > 1 ? RemotingArg.Arg<bool>(args[1]) : false);
                case "DeleteSound":
                    await ops.DeleteSound(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CloneSound":
                    return await ops.CloneSound(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "UpdateSoundDetails":
                    await ops.UpdateSoundDetails(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "CreateSoundBackup":
                    // The nullable int falls back to null, not 0. CreateCueBackup and
                    // CreatePresetBackup follow the same rule, so sending nothing and sending 0
                    // give ops different values.
                    return await ops.CreateSoundBackup(args.Length > 0 ? RemotingArg.Arg<int?>(args[0]) : default(int?));
                case "DeleteCue":
                    await ops.DeleteCue(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ListCues":
                    return await ops.ListCues(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string), args.Length > 1 ? RemotingArg.Arg<bool>(args[1]) : false);
                case "CreateCueBackup":
                    return await ops.CreateCueBackup(args.Length > 0 ? RemotingArg.Arg<int?>(args[0]) : default(int?));
                case "GetPreset":
                    return await ops.GetPreset(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "GetNextPresetCode":
                    return await ops.GetNextPresetCode();
                case "GetCopyPresetCode":
                    return await ops.GetCopyPresetCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "GetPresetCount":
                    return await ops.GetPresetCount();
                case "HasAnyPresets":
                    return await ops.HasAnyPresets();
                case "HasAnyEnabledFixtures":
                    return await ops.HasAnyEnabledFixtures();
                case "ApplyPlaybackFader":
                    // Five slots: ContinuousActionTarget, string, double, string, int. Missing
                    // ones become the target's default, null, 0.0, null and 0. With args = {
                    // target, "code", 0.75 } the call is ApplyPlaybackFader(target, "code", 0.75,
                    // null, 0).
                    await ops.ApplyPlaybackFader(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.ContinuousActionTarget>(args[0]) : default(JalneTec.RalriTia.BusinessObject.ContinuousActionTarget), args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null, args.Length > 2 ? RemotingArg.Arg<double>(args[2]) : default(double), args.Length > 3 ? RemotingArg.Arg<string>(args[3]) : null, args.Length > 4 ? RemotingArg.Arg<int>(args[4]) : default(int));
                    return (object)null;
                case "MusicModeTurnOn":
                    await ops.MusicModeTurnOn(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null);
                    return (object)null;
                case "MusicModeTurnOff":
                    await ops.MusicModeTurnOff();
                    return (object)null;
                case "MusicModeToggle":
                    await ops.MusicModeToggle(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null);
                    return (object)null;
                case "MusicModeSelect":
                    await ops.MusicModeSelect(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null);
                    return (object)null;
                case "MusicModeSetStyle":
                    // This Music case returns a value, while its neighbours return null. Its slots
                    // are a string, three nullable doubles and a bool. With args = { "style" } the
                    // call is MusicModeSetStyle("style", null, null, null, false); a double left
                    // out is null rather than 0.0.
                    return await ops.MusicModeSetStyle(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<double?>(args[1]) : default(double?), args.Length > 2 ? RemotingArg.Arg<double?>(args[2]) : default(double?), args.Length > 3 ? RemotingArg.Arg<double?>(args[3]) : default(double?), args.Length > 4 ? RemotingArg.Arg<bool>(args[4]) : false);
                case "MusicStartBlinder":
                    // A string, a plain double and an int. With args = { "c" } the call is
                    // MusicStartBlinder("c", 0.0, 0). The int defaults to 0, which is also what
                    // MusicStopBlinder receives from an empty array.
                    await ops.MusicStartBlinder(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<double>(args[1]) : default(double), args.Length > 2 ? RemotingArg.Arg<int>(args[2]) : default(int));
                    return (object)null;
                case "MusicStopBlinder":
                    await ops.MusicStopBlinder(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "MusicStartStrobe":
                    // The third slot converts to StrobeShapes and falls back to that type's
                    // default. With args = { "c", 2.0 } the call is MusicStartStrobe("c", 2.0,
                    // default(StrobeShapes)).
                    await ops.MusicStartStrobe(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : null, args.Length > 1 ? RemotingArg.Arg<double>(args[1]) : default(double), args.Length > 2 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.StrobeShapes>(args[2]) : default(JalneTec.RalriTia.BusinessObject.StrobeShapes));
                    return (object)null;
                case "MusicStopStrobe":
                    await ops.MusicStopStrobe();
                    return (object)null;
                case "SavePreset":
                    return await ops.SavePreset(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.Preset>(args[0]) : default(JalneTec.RalriTia.BusinessObject.Preset));
                case "DeletePreset":
                    await ops.DeletePreset(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "ClonePreset":
                    return await ops.ClonePreset(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "CreatePresetBackup":
                    return await ops.CreatePresetBackup(args.Length > 0 ? RemotingArg.Arg<int?>(args[0]) : default(int?));
                case "GetPluginSetting":
                    return await ops.GetPluginSetting(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "SavePluginSetting":
                    // The key slot is written as default(string) and the value slot as null. Both
                    // give null, so args = { "k" } calls ops.SavePluginSetting("k", null).
                    return await ops.SavePluginSetting(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string), args.Length > 1 ? RemotingArg.Arg<string>(args[1]) : null);
                case "ListCustomMenuSettings":
                    return await ops.ListCustomMenuSettings();
                case "SaveCustomMenuSettings":
                    // The single slot is an IList of CustomMenuSettingData. An absent slot sends
                    // null, not an empty list.
                    return await ops.SaveCustomMenuSettings(args.Length > 0 ? RemotingArg.Arg<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.CustomMenuSettingData>>(args[0]) : default(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.CustomMenuSettingData>));
                case "ListPanels":
                    return await ops.ListPanels();
                case "GetPanelByCode":
                    return await ops.GetPanelByCode(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "SavePanel":
                    return await ops.SavePanel(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.PanelData>(args[0]) : default(JalneTec.RalriTia.BusinessObject.PanelData));
                // Unlike most Delete cases, DeletePanel returns the method's result instead of
                // null.
                case "DeletePanel":
                    return await ops.DeletePanel(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "HasAnyFavorites":
                    return await ops.HasAnyFavorites();
                case "CreateBackup":
                    // CreateBackup and CreateBackupStream take the same single slot, and both fall
                    // back to default(BackupDestinationTypes) when args is empty.
                    return await ops.CreateBackup(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.BackupDestinationTypes>(args[0]) : default(JalneTec.RalriTia.BusinessObject.BackupDestinationTypes));
                case "CreateBackupStream":
                    return await ops.CreateBackupStream(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.BackupDestinationTypes>(args[0]) : default(JalneTec.RalriTia.BusinessObject.BackupDestinationTypes));
                case "EstimateBackup":
                    return await ops.EstimateBackup();
                case "CloudBackup":
                    return await ops.CloudBackup();
                case "CreateDatabaseSnapshot":
                    return await ops.CreateDatabaseSnapshot(args.Length > 0 ? RemotingArg.Arg<string>(args[0]) : default(string));
                case "FadeMasterDimmer":
                    // The time comes first and the level second. An empty args array calls
                    // FadeMasterDimmer(null, 0.0), so a level left out reaches ops as 0.0.
                    // FadeZoneDimmer below adds a zone id in front and shifts both slots by one.
                    await ops.FadeMasterDimmer(args.Length > 0 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[0]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 1 ? RemotingArg.Arg<double>(args[1]) : default(double));
                    return (object)null;
                case "FadeZoneDimmer":
                    // The slot order is zone id, nullable Milliseconds, double. With args = { 2 }
                    // the call is FadeZoneDimmer(2, null, 0.0).
                    await ops.FadeZoneDimmer(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[1]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 2 ? RemotingArg.Arg<double>(args[2]) : default(double));
                    return (object)null;
                case "SetGlobalEffect":
                    // The nullable GeneratorType falls back to null, so an empty args array calls
                    // SetGlobalEffect(null).
                    await ops.SetGlobalEffect(args.Length > 0 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.EffectGenerator.GeneratorType?>(args[0]) : default(JalneTec.RalriTia.BusinessObject.EffectGenerator.GeneratorType?));
                    return (object)null;
                case "SetZoneEffect":
                    // The zone id comes before the nullable GeneratorType, so the generator is
                    // read from args[1] here and from args[0] in SetGlobalEffect.
                    await ops.SetZoneEffect(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.EffectGenerator.GeneratorType?>(args[1]) : default(JalneTec.RalriTia.BusinessObject.EffectGenerator.GeneratorType?));
                    return (object)null;
                case "SetGlobalEffectById":
                    await ops.SetGlobalEffectById(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                    return (object)null;
                case "SetZoneEffectById":
                    // Two int slots, zone first, then effect id. Both default to 0, so args = { 4
                    // } calls SetZoneEffectById(4, 0).
                    await ops.SetZoneEffectById(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<int>(args[1]) : default(int));
                    return (object)null;
                case "FadeToState":
                    // The time slot comes first and the FixtureState second; a missing state
                    // becomes default(FixtureState).
                    await ops.FadeToState(args.Length > 0 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[0]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 1 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.FixtureState>(args[1]) : default(JalneTec.RalriTia.BusinessObject.FixtureState));
                    return (object)null;
                case "FadeToPreset":
                    // Five slots: preset id, nullable Milliseconds, bool, two nullable doubles.
                    // With args = { 5 } the call is FadeToPreset(5, null, false, null, null).
                    await ops.FadeToPreset(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[1]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 2 ? RemotingArg.Arg<bool>(args[2]) : false, args.Length > 3 ? RemotingArg.Arg<double?>(args[3]) : default(double?), args.Length > 4 ? RemotingArg.Arg<double?>(args[4]) : default(double?));
                    return (object)null;
                case "GetFixtureState":
                    return await ops.GetFixtureState();
                case "StopFilePlayback":
                    // The only slot is a bool that falls back to false, so an empty args array
                    // calls StopFilePlayback(false).
                    await ops.StopFilePlayback(args.Length > 0 ? RemotingArg.Arg<bool>(args[0]) : false);
                    return (object)null;
                case "StopAll":
                    await ops.StopAll();
                    return (object)null;
                case "StopSoundPlayback":
                    await ops.StopSoundPlayback();
                    return (object)null;
                case "StopAllTimelines":
                    // This case takes no arguments and returns null after the await. It ignores
                    // args entirely, like StopAll and StopSoundPlayback above.
                    await ops.StopAllTimelines();
                    return (object)null;
                case "GetFixtureControlData":
                    return await ops.GetFixtureControlData(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "ListFixtureControlData":
                    return await ops.ListFixtureControlData();
                case "ReleaseFixtureControl":
                    // A missing array becomes null, so an empty args array calls
                    // ReleaseFixtureControl(null).
                    await ops.ReleaseFixtureControl(args.Length > 0 ? RemotingArg.Arg<int[]>(args[0]) : default(int[]));
                    return (object)null;
                case "ListDeviceMonitorEntries":
                    return await ops.ListDeviceMonitorEntries();
                case "GetAllFixtureFunctions":
                    // An empty args array sends false. The single-id form, GetFixtureFunctions
                    // just below, takes an int from args[0] instead.
                    return await ops.GetAllFixtureFunctions(args.Length > 0 ? RemotingArg.Arg<bool>(args[0]) : false);
                case "GetFixtureFunctions":
                    return await ops.GetFixtureFunctions(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int));
                case "UpdateFixtureControl":
                    // The id comes first and the FixtureModifier second. FadeFixtureControl below
                    // inserts a nullable Milliseconds between them, so there the modifier moves
                    // from args[1] to args[2].
                    await ops.UpdateFixtureControl(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.FixtureModifier>(args[1]) : default(JalneTec.RalriTia.BusinessObject.FixtureModifier));
                    return (object)null;
                case "FadeFixtureControl":
                    // With args = { 8, null, modifier } the call is FadeFixtureControl(8,
                    // RemotingArg.Arg<Milliseconds?>(null), modifier). With args = { 8 } it is
                    // FadeFixtureControl(8, null, default(FixtureModifier)).
                    await ops.FadeFixtureControl(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[1]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 2 ? RemotingArg.Arg<JalneTec.RalriTia.BusinessObject.FixtureModifier>(args[2]) : default(JalneTec.RalriTia.BusinessObject.FixtureModifier));
                    return (object)null;
                case "FadeOutCue":
                    // The only slot is a nullable Milliseconds, so an empty args array calls
                    // FadeOutCue(null). FadeOutSound below uses the same shape.
                    await ops.FadeOutCue(args.Length > 0 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[0]) : default(JalneTec.WelvaLio.Contract.Milliseconds?));
                    return (object)null;
                case "FadeOutSound":
                    await ops.FadeOutSound(args.Length > 0 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[0]) : default(JalneTec.WelvaLio.Contract.Milliseconds?));
                    return (object)null;
                case "StopCueIfPlaying":
                    // The id comes first, then the nullable time. With args = { 6 } the call is
                    // StopCueIfPlaying(6, null).
                    await ops.StopCueIfPlaying(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[1]) : default(JalneTec.WelvaLio.Contract.Milliseconds?));
                    return (object)null;
                case "StopSoundIfPlaying":
                    await ops.StopSoundIfPlaying(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[1]) : default(JalneTec.WelvaLio.Contract.Milliseconds?));
                    return (object)null;
                case "PlayCue":
                    // Eight slots: int, int, nullable Milliseconds, nullable Milliseconds, int,
                    // nullable Milliseconds, bool, nullable double. With args = { 9 } the call is
                    // PlayCue(9, 0, null, null, 0, null, false, null). Any slot after the first
                    // one that matters must still be sent in order, because the positions are
                    // fixed.
                    return await ops.PlayCue(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<int>(args[1]) : default(int), args.Length > 2 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[2]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 3 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[3]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 4 ? RemotingArg.Arg<int>(args[4]) : default(int), args.Length > 5 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[5]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 6 ? RemotingArg.Arg<bool>(args[6]) : false, args.Length > 7 ? RemotingArg.Arg<double?>(args[7]) : default(double?));
                case "PlaySound":
                    // This case has the same eight-slot layout as PlayCue except slot 4, which
                    // converts through RemotingArg.Arg<Speakers?> and falls back to null instead
                    // of 0. An argument array built for PlayCue is therefore not interchangeable
                    // with this one at that position.
                    return await ops.PlaySound(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<int>(args[1]) : default(int), args.Length > 2 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[2]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 3 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[3]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 4 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Speakers?>(args[4]) : default(JalneTec.WelvaLio.Contract.Speakers?), args.Length > 5 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[5]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 6 ? RemotingArg.Arg<bool>(args[6]) : false, args.Length > 7 ? RemotingArg.Arg<double?>(args[7]) : default(double?));
                case "PlayTimeline":
                    // The third slot is a TimelinePlayOptions that falls back to null. With args =
                    // { 1 } the call is PlayTimeline(1, null, null).
                    return await ops.PlayTimeline(args.Length > 0 ? RemotingArg.Arg<int>(args[0]) : default(int), args.Length > 1 ? RemotingArg.Arg<JalneTec.WelvaLio.Contract.Milliseconds?>(args[1]) : default(JalneTec.WelvaLio.Contract.Milliseconds?), args.Length > 2 ? RemotingArg.Arg<JalneTec.RalriTia.Models.TimelinePlayOptions>(args[2]) : null);
                default:
                    // The message is the operation name followed by the interface name. A null
                    // operation concatenates as an empty string, so the message then starts with "
                    // is not part of". Because this runs inside the async method, the exception
                    // surfaces only when the returned Task is awaited or inspected.
                    throw new System.NotSupportedException(operation + " is not part of " + "global::JalneTec.RalriTia.Interfaces.IServerOperations");
            }
        }
    }
}
