/*
 * Builds one finalized, read-only EF Core runtime model for MainDbContext and exposes it through
 * Instance. The static constructor creates the model, runs Initialize either inline or on a
 * dedicated thread, and then finalizes it. Initialize works in three passes over 50 entity types.
 * First it creates each type with its properties and keys. Then it links types with foreign keys,
 * and last it attaches annotations such as table names. Foreign keys need both entity types to
 * exist already, so the creation pass must come first. Each *EntityType class supplies the static
 * Create, CreateForeignKeyN and CreateAnnotations methods that these passes call with this model.
 */
#pragma warning disable 219, 612, 618
#nullable disable

namespace JalneTec.RalriTia.DataModel.CompiledModels
{
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Metadata;

    /// <summary>
    /// The attribute ties this model to MainDbContext, so EF Core can use it for that context type.
    /// </summary>
    [DbContext(typeof(MainDbContext))]
    public class MainDbContextModel : RuntimeModel
    {
        /// <summary>
        /// Read once during type initialization. It is true only when the AppContext switch is both
        /// present and set to true. If the switch is unset or false, the model is built on a
        /// separate thread.
        /// </summary>
        private static readonly bool _useOldBehavior31751 =
            System.AppContext.TryGetSwitch("Microsoft.EntityFrameworkCore.Issue31751", out var enabled31751) && enabled31751;

        /// <summary>
        /// The CLR runs this constructor once, before Instance is first used, so every caller sees
        /// the same model, already finalized.
        /// </summary>
        static MainDbContextModel()
        {
            // The model is created through the private constructor, so this is the only place an
            // instance comes into being.
            var model = new MainDbContextModel();

            if (_useOldBehavior31751)
            {
                model.Initialize();
            }
            else
            {
                // The thread is given a stack of 10 * 1024 * 1024 = 10,485,760 bytes, far more
                // than a default thread gets, for the deep work of building 50 entity types.
                var thread = new System.Threading.Thread(RunInitialization, 10 * 1024 * 1024);
                thread.Start();
                // Join blocks the static constructor until Initialize has returned, so
                // FinalizeModel below never runs on a half-built model.
                thread.Join();
                
                // A local function that captures model, so the new thread initializes the same
                // instance that is finalized afterwards.
                void RunInitialization()
                {
                    model.Initialize();
                }
            }

            // Both branches reach this line on the calling thread. FinalizeModel returns a model
            // typed as the interface, so it is cast back before it is stored.
            _instance = (MainDbContextModel)model.FinalizeModel();
        }

        /// <summary>
        /// Assigned only in the static constructor.
        /// </summary>
        private static MainDbContextModel _instance;
        /// <summary>
        /// Callers get the model only as IModel, not as the concrete runtime type.
        /// </summary>
        public static IModel Instance => _instance;

        /// <summary>
        /// The three passes must run in this order: create, then foreign keys, then annotations.
        /// The locals from the first pass are the only handles the later passes use.
        /// </summary>
        private void Initialize()
        {
            // Each Create registers its entity type in this model and returns it. The returned
            // values are kept for the foreign-key and annotation passes.
            var api = ApiEntityType.Create(this);
            var audit = AuditEntityType.Create(this);
            var buttonAppearance = ButtonAppearanceEntityType.Create(this);
            var channelRule = ChannelRuleEntityType.Create(this);
            var colorPalette = ColorPaletteEntityType.Create(this);
            var colorPaletteGroup = ColorPaletteGroupEntityType.Create(this);
            var continuousAction = ContinuousActionEntityType.Create(this);
            var controlSurface = ControlSurfaceEntityType.Create(this);
            var controlSurfaceAssignment = ControlSurfaceAssignmentEntityType.Create(this);
            var controlSurfaceBank = ControlSurfaceBankEntityType.Create(this);
            var controlSurfaceSection = ControlSurfaceSectionEntityType.Create(this);
            var controlValue = ControlValueEntityType.Create(this);
            var cue = CueEntityType.Create(this);
            var cueFadeMask = CueFadeMaskEntityType.Create(this);
            var customMenuSetting = CustomMenuSettingEntityType.Create(this);
            var deviceDetails = DeviceDetailsEntityType.Create(this);
            var effect = EffectEntityType.Create(this);
            var fixtureInstance = FixtureInstanceEntityType.Create(this);
            var fixtureProfile = FixtureProfileEntityType.Create(this);
            var inputMapping = InputMappingEntityType.Create(this);
            var inputTrigger = InputTriggerEntityType.Create(this);
            var installedPlugin = InstalledPluginEntityType.Create(this);
            var midiBinding = MidiBindingEntityType.Create(this);
            var monitoredAttribute = MonitoredAttributeEntityType.Create(this);
            var monitoredDevice = MonitoredDeviceEntityType.Create(this);
            var musicShow = MusicShowEntityType.Create(this);
            var oscBinding = OscBindingEntityType.Create(this);
            var oscClient = OscClientEntityType.Create(this);
            var output = OutputEntityType.Create(this);
            var outputEvent = OutputEventEntityType.Create(this);
            var panel = PanelEntityType.Create(this);
            var pluginSetting = PluginSettingEntityType.Create(this);
            var preset = PresetEntityType.Create(this);
            var role = RoleEntityType.Create(this);
            var satellite = SatelliteEntityType.Create(this);
            var satelliteButton = SatelliteButtonEntityType.Create(this);
            var schedule = ScheduleEntityType.Create(this);
            var scheduleSnooze = ScheduleSnoozeEntityType.Create(this);
            var script = ScriptEntityType.Create(this);
            var sound = SoundEntityType.Create(this);
            var timeline = TimelineEntityType.Create(this);
            var timelineEvent = TimelineEventEntityType.Create(this);
            var timelineTrack = TimelineTrackEntityType.Create(this);
            var triggerAction = TriggerActionEntityType.Create(this);
            var user = UserEntityType.Create(this);
            var userToken = UserTokenEntityType.Create(this);
            var visualizerObject = VisualizerObjectEntityType.Create(this);
            var visualizerPlacement = VisualizerPlacementEntityType.Create(this);
            var visualizerView = VisualizerViewEntityType.Create(this);
            var zone = ZoneEntityType.Create(this);

            // Each call links the first entity type to the second, and both already exist from the
            // pass above. The numeric suffix tells apart several foreign keys declared by one
            // type: ControlSurfaceAssignment has eight, each to a different type. Types that
            // declare no foreign key, such as Api or Audit, have no call here.
            ControlSurfaceEntityType.CreateForeignKey1(controlSurface, oscClient);
            ControlSurfaceAssignmentEntityType.CreateForeignKey1(controlSurfaceAssignment, buttonAppearance);
            ControlSurfaceAssignmentEntityType.CreateForeignKey2(controlSurfaceAssignment, continuousAction);
            ControlSurfaceAssignmentEntityType.CreateForeignKey3(controlSurfaceAssignment, controlSurfaceBank);
            ControlSurfaceAssignmentEntityType.CreateForeignKey4(controlSurfaceAssignment, controlSurface);
            ControlSurfaceAssignmentEntityType.CreateForeignKey5(controlSurfaceAssignment, controlSurfaceSection);
            ControlSurfaceAssignmentEntityType.CreateForeignKey6(controlSurfaceAssignment, midiBinding);
            ControlSurfaceAssignmentEntityType.CreateForeignKey7(controlSurfaceAssignment, oscBinding);
            ControlSurfaceAssignmentEntityType.CreateForeignKey8(controlSurfaceAssignment, triggerAction);
            ControlSurfaceBankEntityType.CreateForeignKey1(controlSurfaceBank, controlSurface);
            ControlSurfaceSectionEntityType.CreateForeignKey1(controlSurfaceSection, controlSurface);
            ControlValueEntityType.CreateForeignKey1(controlValue, continuousAction);
            FixtureInstanceEntityType.CreateForeignKey1(fixtureInstance, fixtureProfile);
            FixtureInstanceEntityType.CreateForeignKey2(fixtureInstance, zone);
            InputTriggerEntityType.CreateForeignKey1(inputTrigger, continuousAction);
            InputTriggerEntityType.CreateForeignKey2(inputTrigger, triggerAction);
            SatelliteButtonEntityType.CreateForeignKey1(satelliteButton, buttonAppearance);
            SatelliteButtonEntityType.CreateForeignKey2(satelliteButton, satellite);
            SatelliteButtonEntityType.CreateForeignKey3(satelliteButton, triggerAction);
            ScheduleEntityType.CreateForeignKey1(schedule, triggerAction);
            TimelineEventEntityType.CreateForeignKey1(timelineEvent, timeline);
            TimelineEventEntityType.CreateForeignKey2(timelineEvent, timelineTrack);
            TimelineTrackEntityType.CreateForeignKey1(timelineTrack, timeline);
            UserEntityType.CreateForeignKey1(user, role);
            UserTokenEntityType.CreateForeignKey1(userToken, user);
            VisualizerObjectEntityType.CreateForeignKey1(visualizerObject, visualizerView);
            VisualizerPlacementEntityType.CreateForeignKey1(visualizerPlacement, visualizerView);

            // Every one of the 50 entity types created above gets exactly one annotation call
            // here.
            ApiEntityType.CreateAnnotations(api);
            AuditEntityType.CreateAnnotations(audit);
            ButtonAppearanceEntityType.CreateAnnotations(buttonAppearance);
            ChannelRuleEntityType.CreateAnnotations(channelRule);
            ColorPaletteEntityType.CreateAnnotations(colorPalette);
            ColorPaletteGroupEntityType.CreateAnnotations(colorPaletteGroup);
            ContinuousActionEntityType.CreateAnnotations(continuousAction);
            ControlSurfaceEntityType.CreateAnnotations(controlSurface);
            ControlSurfaceAssignmentEntityType.CreateAnnotations(controlSurfaceAssignment);
            ControlSurfaceBankEntityType.CreateAnnotations(controlSurfaceBank);
            ControlSurfaceSectionEntityType.CreateAnnotations(controlSurfaceSection);
            ControlValueEntityType.CreateAnnotations(controlValue);
            CueEntityType.CreateAnnotations(cue);
            CueFadeMaskEntityType.CreateAnnotations(cueFadeMask);
            CustomMenuSettingEntityType.CreateAnnotations(customMenuSetting);
            DeviceDetailsEntityType.CreateAnnotations(deviceDetails);
            EffectEntityType.CreateAnnotations(effect);
            FixtureInstanceEntityType.CreateAnnotations(fixtureInstance);
            FixtureProfileEntityType.CreateAnnotations(fixtureProfile);
            InputMappingEntityType.CreateAnnotations(inputMapping);
            InputTriggerEntityType.CreateAnnotations(inputTrigger);
            InstalledPluginEntityType.CreateAnnotations(installedPlugin);
            MidiBindingEntityType.CreateAnnotations(midiBinding);
            MonitoredAttributeEntityType.CreateAnnotations(monitoredAttribute);
            MonitoredDeviceEntityType.CreateAnnotations(monitoredDevice);
            MusicShowEntityType.CreateAnnotations(musicShow);
            OscBindingEntityType.CreateAnnotations(oscBinding);
            OscClientEntityType.CreateAnnotations(oscClient);
            OutputEntityType.CreateAnnotations(output);
            OutputEventEntityType.CreateAnnotations(outputEvent);
            PanelEntityType.CreateAnnotations(panel);
            PluginSettingEntityType.CreateAnnotations(pluginSetting);
            PresetEntityType.CreateAnnotations(preset);
            RoleEntityType.CreateAnnotations(role);
            SatelliteEntityType.CreateAnnotations(satellite);
            SatelliteButtonEntityType.CreateAnnotations(satelliteButton);
            ScheduleEntityType.CreateAnnotations(schedule);
            ScheduleSnoozeEntityType.CreateAnnotations(scheduleSnooze);
            ScriptEntityType.CreateAnnotations(script);
            SoundEntityType.CreateAnnotations(sound);
            TimelineEntityType.CreateAnnotations(timeline);
            TimelineEventEntityType.CreateAnnotations(timelineEvent);
            TimelineTrackEntityType.CreateAnnotations(timelineTrack);
            TriggerActionEntityType.CreateAnnotations(triggerAction);
            UserEntityType.CreateAnnotations(user);
            UserTokenEntityType.CreateAnnotations(userToken);
            VisualizerObjectEntityType.CreateAnnotations(visualizerObject);
            VisualizerPlacementEntityType.CreateAnnotations(visualizerPlacement);
            VisualizerViewEntityType.CreateAnnotations(visualizerView);
            ZoneEntityType.CreateAnnotations(zone);

            // This annotation is stored on the model itself rather than on any entity type.
            AddAnnotation("ProductVersion", "11.0.0");
        }

        /// <summary>
        /// Private, so only the static constructor can build the model. entityTypeCount matches the
        /// 50 Create calls in Initialize. The fixed Guid gives this model the same identity on
        /// every run.
        /// </summary>
        private MainDbContextModel()
            : base(skipDetectChanges: false, modelId: new Guid("0eb64d30-6369-4be1-8a3d-a5d380b495e3"), entityTypeCount: 50)
        {
        }
    }
}
