/*
 * Features a license can restrict; each member's value is its position, from AudioAnalysis at 0 to
 * Timelines at 26.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>A feature that a license may restrict.</summary>
    public enum LicensedFeature
    {
        AudioAnalysis,
        AudioOutput,
        AutomationAdvanced,
        ChannelManipulation,
        ChannelRules,
        controlModule,
        DistributedRig,
        DJConsole,
        InputMerge,
        InternalMetronome,
        LinkedUnits,
        MultiAudioPort,
        MultiChannelSound,
        MultipleUnits,
        MusicMode,
        MusicModeEffects,
        MusicShow,
        Panels,
        PluginLaunch,
        Plugins,
        PluginUpdates,
        Routing,
        SpatialRouting,
        SplitterMag,
        TimecodeChase,
        TimelinePlayback,
        /// <summary>
        /// A feature added anywhere but after this one shifts the value of every member below it.
        /// </summary>
        Timelines
    }
}
