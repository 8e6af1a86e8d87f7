/*
 * Converts timelines, their events and tracks, trigger actions, users, user tokens, user files and
 * visualizer views between business objects and web models. The ...ToWeb methods copy data outward
 * and write enums as upper-case names. The reverse methods parse those names back
 * case-insensitively, and either fall back to a default or throw. Every method takes an optional
 * target: when it is null a fresh object is built, otherwise the given one is overwritten in place
 * so an existing entity can be updated. Timeline merges its child tracks and events by id, handing
 * each added or matched item to TimelineTrack or TimelineEvent.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using TimelineEvent = JalneTec.RalriTia.BusinessObject.TimelineEvent;
using Haukcode.UsefulDotNet;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.RalriTia.WebModel
{
    public static partial class Transform
    {
        /// <summary>
        /// Fills the shared entity fields, copies the timeline's own fields, and converts each
        /// event and track with TimelineEventToWeb and TimelineTrackToWeb.
        /// </summary>
        public static TimelineModel TimelineToWeb(TimeZoneInfo timeZoneInfo, Timeline source, TimelineModel target = null)
        {
            if (target == null) target = new TimelineModel();

            // DataEntityToWeb runs first with the caller's time zone, before any timeline-specific
            // field is set.
            DataEntityToWeb(source, target, timeZoneInfo);

            target.TimelineId = source.TimelineId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.Description = source.Description;
            target.DurationText = source.DurationText;
            // Midpoints round away from zero, so 1234.5 becomes 1235, where the default to-even
            // rounding would give 1234.
            target.DurationMS = Math.Round(source.DurationMS, MidpointRounding.AwayFromZero);
            target.OnlyAdmin = source.OnlyAdmin;
            target.Priority = source.Priority;
            target.GroupId = source.GroupId;
            target.Favorite = source.Favorite;
            target.FadeInDurationMS = source.FadeInDurationMS;
            target.FadeOutDurationMS = source.FadeOutDurationMS;
            target.Loop = source.Loop;
            target.Dimmer = source.Dimmer;
            // Enum names are upper-cased, for example Off becomes "OFF". Timeline parses them back
            // ignoring case, so the round trip keeps the value.
            target.TimecodeChaseMode = source.TimecodeChaseMode.ToString().ToUpper();
            target.TimecodeStreamId = source.TimecodeStreamId;
            target.TimecodeOffsetMS = source.TimecodeOffsetMS;
            target.TimecodeFreewheelMS = source.TimecodeFreewheelMS;
            target.TimecodeOnDropout = source.TimecodeOnDropout.ToString().ToUpper();
            target.TimecodeOnReturn = source.TimecodeOnReturn.ToString().ToUpper();
            target.TimecodeOnStart = source.TimecodeOnStart.ToString().ToUpper();

            // Events keep their source order. Tracks are sorted ascending by SortOrder, and
            // OrderBy is stable, so equal SortOrder values keep their source order.
            target.Events = source.Events.Select(x => TimelineEventToWeb(timeZoneInfo, x)).ToList();
            target.Tracks = source.Tracks.OrderBy(x => x.SortOrder).Select(x => TimelineTrackToWeb(x)).ToList();

            return target;
        }

        /// <summary>
        /// Applies a web model onto a business timeline. TimelineId and DurationText are not read
        /// from the model, so an existing target keeps its own id.
        /// </summary>
        public static Timeline Timeline(TimelineModel source, Timeline target = null)
        {
            if (target == null) target = new Timeline();

            target.Name = source.Name;
            // A null Code is stored as an empty string.
            target.Code = source.Code ?? String.Empty;
            target.Description = source.Description;
            target.OnlyAdmin = source.OnlyAdmin;
            target.DurationMS = source.DurationMS;

            // The event merge below runs whether or not the model has events, so the target list
            // must exist first.
            if (target.Events == null) target.Events = new List<TimelineEvent>();

            target.Priority = source.Priority;
            target.GroupId = source.GroupId;
            target.Favorite = source.Favorite;
            target.FadeInDurationMS = source.FadeInDurationMS;
            target.FadeOutDurationMS = source.FadeOutDurationMS;
            target.Loop = source.Loop;
            target.Dimmer = source.Dimmer;
            // A null or unrecognised mode string falls back to Off, because TryParse returns false
            // for both.
            target.TimecodeChaseMode = Enum.TryParse(source.TimecodeChaseMode, ignoreCase: true, out TimecodeChaseMode tcMode) ? tcMode : TimecodeChaseMode.Off;
            // Stream ids are kept in 0..255, so 300 becomes 255 and -4 becomes 0.
            target.TimecodeStreamId = Math.Clamp(source.TimecodeStreamId, 0, 255);
            // Negative offset and freewheel values become 0, and positive values pass through
            // unchanged.
            target.TimecodeOffsetMS = Math.Max(0, source.TimecodeOffsetMS);
            target.TimecodeFreewheelMS = Math.Max(0, source.TimecodeFreewheelMS);
            // Unparseable dropout, return and start strings fall back to STOP, RESUME and SYNC.
            target.TimecodeOnDropout = Enum.TryParse(source.TimecodeOnDropout, ignoreCase: true, out TimecodeOnDropout tcDropout) ? tcDropout : TimecodeOnDropout.STOP;
            target.TimecodeOnReturn = Enum.TryParse(source.TimecodeOnReturn, ignoreCase: true, out TimecodeOnReturn tcReturn) ? tcReturn : TimecodeOnReturn.RESUME;
            target.TimecodeOnStart = Enum.TryParse(source.TimecodeOnStart, ignoreCase: true, out TimecodeOnStart tcStart) ? tcStart : TimecodeOnStart.SYNC;

            // Both MapImmutableOneToMany calls below receive this flag by reference.
            bool anythingChanged = false;

            // Tracks are merged only when the model sends a track list, so a model without one
            // leaves the target's tracks as they are.
            if (source.Tracks != null)
            {
                if (target.Tracks == null) target.Tracks = new List<TimelineTrack>();
                // Tracks are matched by TimelineTrackId. An added track gets the id
                // Math.Min(modelId, -1): model id 0 or 5 gives -1, and -3 stays -3. A matched
                // track is updated by TimelineTrack. An ArgumentException from TimelineTrack for
                // an invalid type passes out of this method.
                target.Tracks.MapImmutableOneToMany(source.Tracks,
                    (a, b) => a.TimelineTrackId == b.TimelineTrackId,
                    i => { var t = new TimelineTrack { TimelineTrackId = Math.Min(i.TimelineTrackId, -1) }; TimelineTrack(i, t); target.Tracks.Add(t); },
                    d => target.Tracks.Remove(d),
                    ref anythingChanged,
                    (t, s) => TimelineTrack(s, t));
            }

            // Events are matched by TimelineEventId. Unlike tracks, an added event keeps the
            // model's id as it is, and its fields are filled by TimelineEvent. The other two
            // lambdas remove a target event or update a matched one from the model.
            target.Events.MapImmutableOneToMany(
                source.Events,
                (a, b) => a.TimelineEventId == b.TimelineEventId,
                i => { var newEvent = new TimelineEvent { TimelineEventId = i.TimelineEventId }; TimelineEvent(i, newEvent); target.Events.Add(newEvent); },
                d => target.Events.Remove(d),
                ref anythingChanged,
                (t, s) => TimelineEvent(s, t)
                );

            return target;
        }

        /// <summary>
        /// Copies every event field to the model. Enums are written as upper-case names, and the
        /// raw type string is used when the type is Unknown.
        /// </summary>
        public static TimelineEventModel TimelineEventToWeb(TimeZoneInfo timeZoneInfo, TimelineEvent source, TimelineEventModel target = null)
        {
            if (target == null) target = new TimelineEventModel();

            target.TimelineEventId = source.TimelineEventId;
            target.TimestampMS = source.TimestampMS;
            // Round-trip unknown type strings unchanged, so an event type this
            // version doesn't know is not turned into Unknown on the next save.
            target.Type = (source.Type == TimelineEventTypes.Unknown && source.RawType != null)
                ? source.RawType
                : source.Type.ToString().ToUpper();
            target.Enabled = source.Enabled;
            target.PlayCode = source.PlayCode;
            target.Extra = source.Extra;
            target.DurationMS = source.DurationMS;
            target.DurationText = source.DurationText;
            target.TrackId = source.TrackId;
            target.TimelineTrackId = source.TimelineTrackId;
            target.Loop = source.Loop;
            target.FadeInDurationMS = source.FadeInDurationMS;
            target.FadeOutDurationMS = source.FadeOutDurationMS;
            // CueType is nullable, so an event without one sends null rather than a string.
            target.CueType = source.CueType?.ToString().ToUpper();
            target.Dimmer = source.Dimmer;
            target.InPointMS = source.InPointMS;
            target.OutPointMS = source.OutPointMS;
            target.Pan = source.Pan;
            target.PlaybackLayer = source.PlaybackLayer;
            target.Name = source.Name;
            target.ControlValueOperation = source.ControlValueOperation.ToString().ToUpper();
            target.ControlValueSetValue = source.ControlValueSetValue;
            target.ControlValueStepAmount = source.ControlValueStepAmount;
            target.OutputEventOperation = source.OutputEventOperation.ToString().ToUpper();
            target.CompleteLoopOnRelease = source.CompleteLoopOnRelease;
            target.AudioRouting = source.AudioRouting;

            return target;
        }

        /// <summary>
        /// Applies a web event onto a business event. TimelineEventId is not set here, so Timeline
        /// assigns it when it creates a new event.
        /// </summary>
        public static TimelineEvent TimelineEvent(TimelineEventModel source, TimelineEvent target = null)
        {
            if (target == null) target = new TimelineEvent();
            target.TimestampMS = source.TimestampMS;
            // An unknown type string is stored as Unknown with the raw text kept in RawType, so
            // TimelineEventToWeb can send it back unchanged. A recognised type clears RawType, so
            // a stale raw string never overrides it.
            if (Enum.TryParse(source.Type, ignoreCase: true, out TimelineEventTypes parsedType))
            {
                target.Type = parsedType;
                target.RawType = null;
            }
            else
            {
                target.Type = TimelineEventTypes.Unknown;
                target.RawType = source.Type;
            }
            target.Enabled = source.Enabled;
            target.PlayCode = source.PlayCode;
            target.Extra = source.Extra;
            target.FadeInDurationMS = source.FadeInDurationMS;
            target.FadeOutDurationMS = source.FadeOutDurationMS;
            target.Loop = source.Loop;
            target.Dimmer = source.Dimmer;
            target.InPointMS = source.InPointMS;
            target.OutPointMS = source.OutPointMS;
            target.Pan = source.Pan;
            target.PlaybackLayer = source.PlaybackLayer;
            // A null name is stored as an empty string.
            target.Name = source.Name ?? string.Empty;
            // Unparseable operation strings fall back to ADD and DEFAULT instead of throwing.
            target.ControlValueOperation = Enum.TryParse(source.ControlValueOperation, ignoreCase: true, out ControlValueOperation cvOp) ? cvOp : ControlValueOperation.ADD;
            target.ControlValueSetValue = source.ControlValueSetValue;
            target.ControlValueStepAmount = source.ControlValueStepAmount;
            target.OutputEventOperation = Enum.TryParse(source.OutputEventOperation, ignoreCase: true, out OutputEventOperation outputEventOperation) ? outputEventOperation : OutputEventOperation.DEFAULT;
            target.CompleteLoopOnRelease = source.CompleteLoopOnRelease;
            target.AudioRouting = source.AudioRouting;

            // The type decides which duration and track fields apply. Cue, Sound, EndCues and
            // EndAudio keep all three. Comment keeps only the duration. Unknown copies all three
            // unchanged, so the data of an unrecognised type survives. Every other type clears all
            // three.
            switch (target.Type)
            {
                case TimelineEventTypes.Cue:
                case TimelineEventTypes.Sound:
                case TimelineEventTypes.EndCues:
                case TimelineEventTypes.EndAudio:
                    target.DurationMS = source.DurationMS;
                    target.TrackId = source.TrackId;
                    // A TimelineTrackId of 0 means no track and is stored as null, so 0 becomes
                    // null while 7 stays 7.
                    target.TimelineTrackId = source.TimelineTrackId == 0 ? null : source.TimelineTrackId;
                    break;
                case TimelineEventTypes.Comment:
                    target.DurationMS = source.DurationMS;
                    target.TrackId = 0;
                    target.TimelineTrackId = null;
                    break;
                case TimelineEventTypes.Unknown:
                    target.DurationMS = source.DurationMS;
                    target.TrackId = source.TrackId;
                    target.TimelineTrackId = source.TimelineTrackId;
                    break;
                default:
                    target.DurationMS = null;
                    target.TrackId = 0;
                    target.TimelineTrackId = null;
                    break;
            }

            return target;
        }

        /// <summary>
        /// Copies a track to the model, writing its type as an upper-case name.
        /// </summary>
        public static TimelineTrackModel TimelineTrackToWeb(TimelineTrack source, TimelineTrackModel target = null)
        {
            if (target == null) target = new TimelineTrackModel();

            target.TimelineTrackId = source.TimelineTrackId;
            target.Name = source.Name;
            target.Type = source.Type.ToString().ToUpper();
            target.SortOrder = source.SortOrder;

            return target;
        }

        /// <summary>
        /// Applies a web track onto a business track. TimelineTrackId is not set here, so Timeline
        /// assigns it when it adds a track.
        /// </summary>
        public static TimelineTrack TimelineTrack(TimelineTrackModel source, TimelineTrack target = null)
        {
            if (target == null) target = new TimelineTrack();

            // The name is trimmed, and a null name becomes an empty string.
            target.Name = source.Name?.Trim() ?? string.Empty;

            // The parsed type is accepted only if TimelineTracks.IsTrackable allows it. An
            // unparseable or non-trackable string keeps the target's current Type if that one is
            // trackable. Otherwise an ArgumentException is thrown that names the rejected string.
            if (Enum.TryParse<TimelineEventTypes>(source.Type, ignoreCase: true, out var parsed)
                && JalneTec.RalriTia.BusinessObject.TimelineTracks.IsTrackable(parsed))
            {
                target.Type = parsed;
            }
            else if (!JalneTec.RalriTia.BusinessObject.TimelineTracks.IsTrackable(target.Type))
            {
                throw new ArgumentException("Invalid track type: " + source.Type);
            }

            target.SortOrder = source.SortOrder;
            return target;
        }

        /// <summary>
        /// Copies an action to the model. Color is sent only for Blinder, and strobe rate and shape
        /// only for Strobe; every other type gets nulls.
        /// </summary>
        public static TriggerActionModel TriggerActionToWeb(TriggerActionBase source, TriggerActionModel target = null)
        {
            if (target == null) target = new TriggerActionModel();
            target.Type = source.Type.ToString().ToUpper();
            target.PlayCode = source.PlayCode;
            target.Mode = source.Mode.ToString().ToUpper();
            target.AfterTouchDimmer = source.AfterTouchDimmer;
            target.FadeInDurationMS = source.FadeInDurationMS;
            target.FadeOutDurationMS = source.FadeOutDurationMS;
            target.DimmerScale = source.DimmerScale;
            target.Volume = source.Volume;
            target.Priority = source.Priority;
            target.Loop = source.Loop;
            target.RunToCompletion = source.RunToCompletion;
            target.TargetControlSurfaceId = source.TargetControlSurfaceId;
            target.TargetBankIndex = source.TargetBankIndex;
            target.ControlValueOperation = source.ControlValueOperation.ToString().ToUpper();
            target.ControlValueSetValue = source.ControlValueSetValue;
            target.ControlValueStepAmount = source.ControlValueStepAmount;
            target.TargetState = source.TargetState.ToString().ToUpper();
            target.OutputEventOperation = source.OutputEventOperation.ToString().ToUpper();
            target.Color = source.Type == TriggerActionTypes.Blinder ? source.Color : null;
            target.StrobeRateHz = source.Type == TriggerActionTypes.Strobe ? source.StrobeRateHz : (double?)null;
            target.StrobeShape = source.Type == TriggerActionTypes.Strobe ? source.StrobeShape?.ToString().ToUpper() : null;
            return target;
        }

        /// <summary>
        /// Applies a web action onto a business action. Type and Mode use Enum.Parse, so a null or
        /// unknown string throws instead of falling back to a default.
        /// </summary>
        public static TriggerActionBase TriggerAction(TriggerActionModel source, TriggerActionBase target = null)
        {
            if (target == null) target = new TriggerActionBase();

            target.Type = Enum.Parse<TriggerActionTypes>(source.Type, ignoreCase: true);
            target.PlayCode = source.PlayCode;
            target.Mode = Enum.Parse<TriggerActionMode>(source.Mode, ignoreCase: true);
            target.AfterTouchDimmer = source.AfterTouchDimmer;
            target.FadeInDurationMS = source.FadeInDurationMS;
            target.FadeOutDurationMS = source.FadeOutDurationMS;
            target.DimmerScale = source.DimmerScale;
            target.Volume = source.Volume;
            target.Priority = source.Priority;
            target.Loop = source.Loop;
            target.RunToCompletion = source.RunToCompletion;
            target.TargetControlSurfaceId = source.TargetControlSurfaceId;
            target.TargetBankIndex = source.TargetBankIndex;

            // An empty or null operation means ADD. Any other string must parse, or Enum.Parse
            // throws.
            if (string.IsNullOrEmpty(source.ControlValueOperation))
                target.ControlValueOperation = ControlValueOperation.ADD;
            else
                target.ControlValueOperation = Enum.Parse<ControlValueOperation>(source.ControlValueOperation, ignoreCase: true);

            target.ControlValueSetValue = source.ControlValueSetValue;
            target.ControlValueStepAmount = source.ControlValueStepAmount;

            // An empty or null target state means Toggle. Any other unknown string throws.
            if (string.IsNullOrEmpty(source.TargetState))
                target.TargetState = ToggleTargetState.Toggle;
            else
                target.TargetState = Enum.Parse<ToggleTargetState>(source.TargetState, ignoreCase: true);

            // OutputEventOperation is parsed leniently and falls back to DEFAULT.
            target.OutputEventOperation = Enum.TryParse(source.OutputEventOperation, ignoreCase: true, out OutputEventOperation outputEventOperation) ? outputEventOperation : OutputEventOperation.DEFAULT;

            // Color is kept only for Blinder and is trimmed. Blank or whitespace becomes null,
            // so switching type drops a leftover color.
            target.Color = (target.Type == TriggerActionTypes.Blinder && !string.IsNullOrWhiteSpace(source.Color))
                ? source.Color.Trim()
                : (string)null;
            // The rate is kept only when the parsed Type is Strobe. Every other type gets null, so
            // a leftover rate is cleared.
            target.StrobeRateHz = target.Type == TriggerActionTypes.Strobe ? source.StrobeRateHz : (double?)null;
            // Strobe settings exist only for Strobe. An unknown shape string becomes null
            // rather than throwing.
            target.StrobeShape = (target.Type == TriggerActionTypes.Strobe && Enum.TryParse(source.StrobeShape, ignoreCase: true, out StrobeShapes shape))
                ? shape
                : (StrobeShapes?)null;

            return target;
        }

        /// <summary>
        /// Fills the shared entity fields and copies the user to the model. WebAuthMethod is sent
        /// as the upper-case AuthMethod string.
        /// </summary>
        public static UserModel UserToWeb(TimeZoneInfo timeZoneInfo, User source, UserModel target = null)
        {
            if (target == null) target = new UserModel();

            DataEntityToWeb(source, target, timeZoneInfo);

            target.UserId = source.UserId;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.RoleId = source.RoleId;
            target.Pin = source.Pin;
            target.AuthMethod = source.WebAuthMethod.ToString().ToUpper();
            target.HasPassword = source.HasPassword;
            target.AutoLogOffMinutes = source.AutoLogOffMinutes;
            target.SortOrder = source.SortOrder;

            // Tokens are converted only when the user has a token list; otherwise target.Tokens is
            // not assigned.
            if (source.Tokens != null)
            {
                target.Tokens = new List<UserTokenModel>();
                target.Tokens.AddRange(
                    source.Tokens.Select(t => UserTokenToWeb(timeZoneInfo, t))
                );
            }

            return target;
        }

        /// <summary>
        /// Applies a web user onto a business user. HasPassword is not read from the model.
        /// editingOwnUser controls whether Enabled and RoleId are applied.
        /// </summary>
        public static User User(UserModel source, bool editingOwnUser, User target = null)
        {
            if (target == null) target = new User();

            target.Name = source.Name;
            target.Pin = source.Pin;

            // An empty, null or unrecognised auth method string becomes WebAuthMethods.None.
            if (!string.IsNullOrEmpty(source.AuthMethod)
                && Enum.TryParse<WebAuthMethods>(source.AuthMethod, ignoreCase: true, out var authMethod))
            {
                target.WebAuthMethod = authMethod;
            }
            else
            {
                target.WebAuthMethod = WebAuthMethods.None;
            }

            target.AutoLogOffMinutes = source.AutoLogOffMinutes;
            target.SortOrder = source.SortOrder;

            // A user cannot disable or demote themselves, so Enabled/RoleId are
            // left untouched when editing their own record.
            if (!editingOwnUser)
            {
                target.Enabled = source.Enabled;
                target.RoleId = source.RoleId;
            }

            // When the model sends tokens, a freshly built list replaces target.Tokens whole
            // instead of being merged. Each token's id comes from the model through UserToken. A
            // null list leaves the existing tokens in place.
            if (source.Tokens != null)
            {
                var tokens = new List<UserToken>();
                tokens.AddRange(
                    source.Tokens.Select(t => UserToken(t))
                );
                target.Tokens = tokens;
            }

            return target;
        }

        /// <summary>
        /// Copies a user file to the model, with Bytes mapped to Size.
        /// </summary>
        public static UserFileModel UserFileToWeb(UserFile source, UserFileModel target = null)
        {
            if (target == null) target = new UserFileModel();

            target.Filename = source.Filename;
            target.Description = source.Description;
            target.Size = source.Bytes;
            // Each action becomes a key with its upper-case name. Its value is the entry from
            // ActionLabels when one exists, otherwise the action's Humanize text. A null
            // ActionLabels falls through to Humanize because of ?? false. Two actions with the
            // same upper-case name would make ToDictionary throw.
            target.Actions = source.Actions.ToDictionary(x => x.ToString().ToUpper(),
                x => source.ActionLabels?.TryGetValue(x, out var label) ?? false
                    ? label
                    : x.Humanize());

            return target;
        }

        /// <summary>
        /// Fills the shared entity fields and copies the token's id, name, enabled flag and token
        /// value.
        /// </summary>
        public static UserTokenModel UserTokenToWeb(TimeZoneInfo timeZoneInfo, UserToken source, UserTokenModel target = null)
        {
            if (target == null) target = new UserTokenModel();

            DataEntityToWeb(source, target, timeZoneInfo);

            target.UserTokenId = source.UserTokenId;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Token = source.Token;

            return target;
        }

        /// <summary>
        /// Copies every field, including UserTokenId, from the model onto the target token.
        /// </summary>
        public static UserToken UserToken(UserTokenModel source, UserToken target = null)
        {
            if (target == null) target = new UserToken();

            target.UserTokenId = source.UserTokenId;
            target.Name = source.Name;
            target.Enabled = source.Enabled;
            target.Token = source.Token;

            return target;
        }

        /// <summary>
        /// Copies a view's layout fields and converts each placement and object with the matching
        /// ...ToWeb method, keeping their order.
        /// </summary>
        public static VisualizerViewModel VisualizerViewToWeb(VisualizerView source, VisualizerViewModel target = null)
        {
            if (target == null) target = new VisualizerViewModel();

            target.VisualizerViewId = source.VisualizerViewId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.PhotoFileName = source.PhotoFileName;
            target.CanvasAspect = source.CanvasAspect;
            target.BackgroundColor = source.BackgroundColor;
            target.PhotoDarken = source.PhotoDarken;
            target.SortOrder = source.SortOrder;
            target.BoardX = source.BoardX;
            target.BoardY = source.BoardY;
            target.BoardWidth = source.BoardWidth;
            target.BoardHeight = source.BoardHeight;
            target.Placements = source.Placements.Select(p => VisualizerPlacementToWeb(p)).ToList();
            target.Objects = source.Objects.Select(o => VisualizerObjectToWeb(o)).ToList();

            return target;
        }

        /// <summary>
        /// Applies only the scalar layout fields of a web view. PhotoFileName, Placements and
        /// Objects are not read from the model, so an existing target keeps its own.
        /// </summary>
        public static VisualizerView VisualizerView(VisualizerViewModel source, VisualizerView target = null)
        {
            if (target == null) target = new VisualizerView();

            target.VisualizerViewId = source.VisualizerViewId;
            target.Name = source.Name;
            target.Code = source.Code;
            target.CanvasAspect = source.CanvasAspect;
            // An empty background color is stored as null, so a blank value clears any stored
            // color.
            target.BackgroundColor = string.IsNullOrEmpty(source.BackgroundColor) ? null : source.BackgroundColor;
            target.PhotoDarken = source.PhotoDarken;
            target.SortOrder = source.SortOrder;
            target.BoardX = source.BoardX;
            target.BoardY = source.BoardY;
            target.BoardWidth = source.BoardWidth;
            target.BoardHeight = source.BoardHeight;

            return target;
        }
    }
}
