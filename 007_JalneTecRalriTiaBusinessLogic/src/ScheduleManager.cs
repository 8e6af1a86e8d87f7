/*
 * Decides which schedule should be active at a given time, starts it through an injected runner
 * and ends instances that are no longer wanted. RefreshScheduler installs the schedule set.
 * CheckSchedules is then called with the current time: it works out a status for every schedule,
 * picks the highest-priority one that is due, starts it, ends other running instances and builds
 * the status text. The runner returns an end delegate, which is kept in a ScheduleInstance until
 * EndSchedule calls it. Statuses written by CheckSchedules are what GetScheduleData reports, and
 * edit mode, blocking, error snooze and global snooze all feed into that pass.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;

using JalneTec.WelvaLio.Contract;

using Humanizer;

namespace JalneTec.RalriTia.BusinessLogic
{
    public class ScheduleManager
    {

        #region Properties
        /// <summary>
        /// Running instances keyed by schedule id. An entry is added only after the runner succeeds
        /// and is removed by EndSchedule.
        /// </summary>
        private readonly Dictionary<int, ScheduleInstance> scheduleInstances = new Dictionary<int, ScheduleInstance>();
        /// <summary>
        /// For trigger-action schedules, the start time of the occurrence last fired, which
        /// FiredForCurrentStart compares against.
        /// </summary>
        private readonly Dictionary<int, DateTime> lastFiredStart = new Dictionary<int, DateTime>();
        private readonly ILogger log;
        private IDictionary<int, JalneTec.RalriTia.BusinessObject.Schedule>? schedules = null;
        /// <summary>
        /// Gets the check time and the schedule to start, and returns the delegate that later ends
        /// it.
        /// </summary>
        private readonly Func<DateTime, Schedule, Task<Func<Task>>> scheduleRunner;
        private readonly ISunTimeProvider? sunTimeProvider;
        private DateTime? snoozeUntil;
        private int? editModelScheduleId;
        private bool blocked = false;

        // ---------------------------------------------------------
        // Schedule error tracking & snooze
        // ---------------------------------------------------------
        private readonly Dictionary<int, DateTime> schedulesInError = new Dictionary<int, DateTime>();

        /// <summary>
        /// Status per schedule id, rebuilt on each CheckSchedules and read by GetScheduleData.
        /// </summary>
        private readonly ConcurrentDictionary<int, ScheduleStatus> scheduleStatuses = new ConcurrentDictionary<int, ScheduleStatus>();
        #endregion Properties

        #region Constructor
        /// <param name="sunTimeProvider">
        /// Source of the device location for sunrise/sunset-anchored schedules.
        /// </param>
        public ScheduleManager(
            ILoggerFactory loggerFactory,
            Func<DateTime, Schedule, Task<Func<Task>>> scheduleRunner,
            ISunTimeProvider? sunTimeProvider = null
            )
        {
            log = loggerFactory.CreateLogger<ScheduleManager>();
            this.scheduleRunner = scheduleRunner;
            this.sunTimeProvider = sunTimeProvider;
        }
        #endregion Constructor

        #region Public Properties
        // ---------------------------------------------------------
        // Public snooze / blocked control
        // ---------------------------------------------------------
        public DateTime? SnoozeUntil
        {
            get => snoozeUntil;
            set => snoozeUntil = value;
        }

        public bool Blocked
        {
            get => blocked;
            set
            {
                // Turning blocking on waits synchronously for every running instance to end; a
                // failing end action surfaces from Wait as an AggregateException. Turning it off
                // only lets the next check resume normally.
                blocked = value;
                if (value)
                    Task.Run(async () => await StopAllRunningSchedules()).Wait();
            }
        }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Replaces the schedules that CheckSchedules works through; running instances of schedules
        /// no longer listed are ended on the next check.
        /// </summary>
        public void RefreshScheduler(IEnumerable<Schedule> schedules)
        {
            // Replaces the whole set; ToDictionary throws ArgumentException if two schedules share
            // a ScheduleId.
            this.schedules = schedules.ToDictionary(x => x.ScheduleId);
            foreach (var schedule in this.schedules.Values)
                schedule.SunTimeProvider = sunTimeProvider;
        }

        public async Task StopAllRunningSchedules()
        {
            // Each instance's end action is awaited in turn through EndSchedule.
            foreach (var scheduleInstance in scheduleInstances)
            {
                await EndSchedule(scheduleInstance.Key, scheduleInstance.Value);
            }
        }

        /// <summary>
        /// Checks all schedules, performs scheduler actions, and returns
        /// a concise status line for the UI/status bar.
        /// </summary>
        public async Task<string?> CheckSchedules(DateTime now)
        {
            // Later steps overwrite this in order: upcoming-start text, then running text, then
            // snooze text, so the last that applies wins.
            var scheduleInfo = (string?)null;

            var scheduleCandiates = new List<Schedule>();

            var schedules = this.schedules?.Values.ToList();
            if (schedules is null)
            {
                // Until RefreshScheduler has run, nothing is evaluated and existing statuses are
                // left as they are.
                return null;
            }

            var usedScheduleIds = new HashSet<int>();
            var today = DateOnly.FromDateTime(now);

            // Status calculation
            foreach (var schedule in schedules.OrderBy(x => x.EffectivePriority).ThenBy(x => x.GetStartTime(today) ?? x.StartTime))
            {
                var scheduleStatus = new ScheduleStatus
                {
                    NextEnd = schedule.NextEnd(now),
                    State = ScheduleStates.NotRunning
                };

                // The finally records the status and marks the id as seen even when a check below
                // exits through continue.
                try
                {
                    if (Blocked)
                    {
                        // Blocking comes before every other check, so while blocked no schedule
                        // becomes a candidate.
                        scheduleStatus.State = ScheduleStates.Blocked;
                        continue;
                    }

                    if (schedule.ScheduleId == editModelScheduleId)
                    {
                        scheduleStatus.State = ScheduleStates.InEditor;
                        continue;
                    }

                    // Error snooze check
                    if (schedulesInError.TryGetValue(schedule.ScheduleId, out var retryAfter) && DateTime.UtcNow < retryAfter)
                    {
                        log.LogDebug("Schedule {ScheduleId} is in error snooze", schedule.ScheduleId);
                        scheduleStatus.State = ScheduleStates.Error;
                        continue;
                    }

                    // Cleanup expired snoozes
                    schedulesInError.Remove(schedule.ScheduleId);

                    if (!schedule.Enabled)
                    {
                        scheduleStatus.State = ScheduleStates.Disabled;
                        continue;
                    }

                    if (schedule.UsesSunTimes)
                    {
                        // A sun-based schedule without a configured location gets Error plus
                        // override text, which the final loop uses verbatim.
                        if (sunTimeProvider is null || !sunTimeProvider.IsConfigured)
                        {
                            scheduleStatus.State = ScheduleStates.Error;
                            scheduleStatus.StatusTextOverride = "Set device location for sunrise/sunset";
                            continue;
                        }
                    }

                    // Running schedules stay candidates too, so the one already running can be
                    // chosen again and kept alive.
                    scheduleCandiates.Add(schedule);

                    if (scheduleInstances.ContainsKey(schedule.ScheduleId) && !schedule.HasEnded(now))
                    {
                        scheduleStatus.State = ScheduleStates.Running;
                        continue;
                    }

                    var nextStart = schedule.NextStart(now);
                    if (nextStart is not null)
                    {
                        // Overwritten on each pass, so the text ends up describing the
                        // highest-priority non-running schedule with a next start.
                        scheduleInfo = "Schedule '" + schedule.Name + "' set to start at " + LanguageHelper.GetDateTime(now, nextStart.Value);
                    }
                    else
                    {
                        scheduleStatus.State = ScheduleStates.Expired;
                    }

                    scheduleStatus.NextStart = nextStart;
                }
                finally
                {
                    scheduleStatuses[schedule.ScheduleId] = scheduleStatus;
                    usedScheduleIds.Add(schedule.ScheduleId);
                }
            }

            // Cleanup unused status
            foreach (var sid in scheduleStatuses.Keys.Where(x => !usedScheduleIds.Contains(x)).ToList())
                scheduleStatuses.Remove(sid, out var _);

            // The highest-priority due candidate. Example: priorities 1 and 5 both due gives a
            // list of [1, 5], so 5 is chosen. A trigger-action schedule already fired for this
            // occurrence is skipped.
            var scheduleToRun = scheduleCandiates
                .LastOrDefault(x =>
                    x.IsTimeToRun(now) &&
                    !FiredForCurrentStart(x, now)); // trigger-action dedup

            if (scheduleToRun is not null)
            {
                // Global snooze suppresses only starting; running instances are still handled
                // below.
                if (snoozeUntil is null || snoozeUntil.Value < now)
                {
                    log.LogInformation("Time to run schedule {ScheduleId}", scheduleToRun.ScheduleId);

                    // The chosen schedule always has a status from the loop above. One already
                    // Running is left as it is rather than started twice.
                    if (scheduleStatuses.TryGetValue(scheduleToRun.ScheduleId, out var schStatus) &&
                        (schStatus.State != ScheduleStates.Running)
                        )
                    {
                        try
                        {
                            var endAction = await scheduleRunner(now, scheduleToRun);

                            // Record the start we fired so we don't re-fire for the same occurrence.
                            var startTime = scheduleToRun.LastStartTime(now);
                            if (startTime is not null)
                            {
                                lastFiredStart[scheduleToRun.ScheduleId] = startTime.Value;
                            }

                            scheduleInstances.Add(scheduleToRun.ScheduleId, new ScheduleInstance
                            {
                                EndAction = endAction,
                            });

                            schStatus.State = ScheduleStates.Running;
                        }
                        catch (Exception ex)
                        {
                            // On failure, no instance is added and the schedule sits out for one
                            // hour in Error.
                            log.LogWarning(ex,
                                "Failed to start schedule {ScheduleId}: {Message}",
                                scheduleToRun.ScheduleId,
                                ex.Message
                            );

                            schedulesInError[scheduleToRun.ScheduleId] = DateTime.UtcNow.AddHours(1);
                            schStatus.State = ScheduleStates.Error;
                        }
                    }
                }
            }

            // End schedules that are no longer valid/running
            foreach (var instance in scheduleInstances.ToList())
            {
                if (scheduleStatuses.TryGetValue(instance.Key, out var schStatus))
                {
                    if (this.schedules?.TryGetValue(instance.Key, out var sch) == true)
                    {
                        if (!ReferenceEquals(sch, scheduleToRun) || instance.Value.HasEnded(sch, now))
                        {
                            await EndSchedule(instance.Key, instance.Value);
                            // A Disabled state is kept so its text still reads Disabled.
                            if (schStatus.State != ScheduleStates.Disabled)
                                schStatus.State = ScheduleStates.NotRunning;
                        }
                    }
                    else
                    {
                        await EndSchedule(instance.Key, instance.Value);
                        if (schStatus.State != ScheduleStates.Disabled)
                            schStatus.State = ScheduleStates.NotRunning;
                    }
                }
            }

            // If any schedule is running show the info
            if (scheduleInstances.Any())
            {
                // The most recently started instance, by its UTC StartTime.
                var scheduleInstance = scheduleInstances.OrderByDescending(x => x.Value.StartTime).First();
                if (this.schedules?.TryGetValue(scheduleInstance.Key, out var schedule) == true)
                {
                    scheduleInfo = "Running schedule '" + schedule.Name + "'";
                    var nextEnd = schedule.NextEnd(now);

                    // A higher-priority candidate starting sooner cuts the shown end time.
                    // Example: running priority 2 ends 18:00 and priority 5 starts 17:30, so 17:30
                    // is shown. A null nextEnd makes the comparison false.
                    foreach (var potentialHigherPriority in scheduleCandiates.Where(x => !ReferenceEquals(x, schedule)))
                    {
                        var nextStart = potentialHigherPriority.NextStart(now);
                        if (nextStart is not null)
                        {
                            if ((nextStart < nextEnd) && (potentialHigherPriority.EffectivePriority > schedule.EffectivePriority))
                            {
                                nextEnd = nextStart.Value;
                            }
                        }
                    }

                    if (nextEnd is not null)
                        scheduleInfo += ", ends at " + nextEnd.Value.ToString("t", CultureInfo.DefaultThreadCurrentUICulture);
                }
            }

            bool snoozed = false;
            if (SnoozeUntil is not null)
            {
                // An active snooze replaces any other info text, and the loop below gives it to
                // every status without an override that isn't Disabled.
                if (SnoozeUntil.Value > now)
                {
                    scheduleInfo = "Schedules snoozed until " + LanguageHelper.GetDateTime(now, SnoozeUntil.Value);
                    snoozed = true;
                }
            }

            foreach (var scheduleStatus in scheduleStatuses.Values)
            {
                // Precedence: override, then Disabled, then snoozed, then NotRunning with its next
                // start, then the humanized state name.
                if (scheduleStatus.StatusTextOverride is not null)
                {
                    scheduleStatus.StatusText = scheduleStatus.StatusTextOverride;
                }
                else
                {
                    if (scheduleStatus.State == ScheduleStates.Disabled)
                    {
                        // Humanize turns the enum member name into readable words.
                        scheduleStatus.StatusText = scheduleStatus.State.Humanize();
                    }
                    else if (snoozed)
                    {
                        scheduleStatus.State = ScheduleStates.Snoozed;
                        scheduleStatus.StatusText = scheduleInfo;
                    }
                    else if (scheduleStatus.State == ScheduleStates.NotRunning)
                    {
                        if (scheduleStatus.NextStart is not null)
                            scheduleStatus.StatusText = "Start at " + LanguageHelper.GetDateTime(now, scheduleStatus.NextStart.Value);
                        else
                            scheduleStatus.StatusText = "Not Running";
                    }
                    else
                    {
                        scheduleStatus.StatusText = scheduleStatus.State.Humanize();
                    }
                }
            }

            return scheduleInfo;
        }

        /// <summary>
        /// True if the trigger-action schedule has already been fired for the
        /// occurrence that's currently in progress (tracked by start time).
        /// </summary>
        private bool FiredForCurrentStart(Schedule schedule, DateTime now)
        {
            // Only trigger-action schedules are deduplicated; the rest can be chosen again on
            // every check while due.
            if (schedule.Action?.Type != TriggerActionTypes.TriggerAction)
            {
                return false;
            }
            if (lastFiredStart.TryGetValue(schedule.ScheduleId, out var fired))
            {
                // If LastStartTime is null, the comparison is false and the schedule can fire
                // again.
                return fired == schedule.LastStartTime(now);
            }
            return false;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Terminates a schedule instance and performs any configured shutdown actions.
        /// </summary>
        /// <param name="scheduleId">Schedule identifier.</param>
        /// <param name="scheduleInstance">Running schedule instance.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        private async Task EndSchedule(int scheduleId, ScheduleInstance scheduleInstance)
        {
            // The finally removes the instance even if the end action throws; the exception still
            // reaches the caller.
            log.LogDebug("Schedule id {ScheduleId} has ended", scheduleId);

            try
            {
                if (scheduleInstance.EndAction is not null)
                {
                    await scheduleInstance.EndAction();
                }
            }
            finally
            {
                scheduleInstances.Remove(scheduleId);
            }
        }

        #endregion Private Methods

        #region Classes

        /// <summary>
        /// Represents a running instance of a schedule.
        /// </summary>
        public class ScheduleInstance
        {
            /// <summary>
            /// Delegates entirely to the schedule, so the instance keeps no end time of its own.
            /// </summary>
            public bool HasEnded(Schedule schedule, DateTime now)
            {
                return schedule.HasEnded(now);
            }

            /// <summary>
            /// Gets the delegate invoked when the schedule ends.
            /// </summary>
            public Func<Task>? EndAction { get; init; }

            /// <summary>
            /// Gets the UTC start time of the instance.
            /// </summary>
            public DateTime StartTime { get; } = DateTime.UtcNow;
        }

        /// <summary>
        /// Clears the edit-mode id whatever the argument is, so the schedule is evaluated normally
        /// on the next check.
        /// </summary>
        public void RemoveScheduleFromEditMode(int scheduleId)
        {
            this.editModelScheduleId = null;
        }

        /// <summary>
        /// Only one schedule can be in edit mode. On the next check it shows InEditor, isn't a
        /// candidate, and any instance of it is ended.
        /// </summary>
        public void SetScheduleInEditMode(int scheduleId)
        {
            this.editModelScheduleId = scheduleId;
        }

        /// <summary>
        /// One entry per listed schedule. State and times keep their defaults for schedules that
        /// have no status yet, such as before the first check.
        /// </summary>
        public IList<ScheduleData> GetScheduleData()
        {
            if (schedules is null)
            {
                return new List<ScheduleData>();
            }
            var result = new List<ScheduleData>();
            foreach (var schedule in this.schedules.Values)
            {
                var data = new ScheduleData(schedule.ScheduleId, schedule.Code, schedule.Name);
                if (scheduleStatuses.TryGetValue(schedule.ScheduleId, out var scheduleStatus))
                {
                    data.State = scheduleStatus.State;
                    data.NextStart = scheduleStatus.NextStart;
                    data.NextEnd = scheduleStatus.NextEnd;
                    data.StatusText = scheduleStatus.StatusText;
                }
                result.Add(data);
            }

            return result;
        }

        /// <summary>
        /// Mutable and shared: CheckSchedules updates the same objects that GetScheduleData copies
        /// from. StatusTextOverride, when set, wins over the computed text.
        /// </summary>
        public class ScheduleStatus
        {
            public ScheduleStates State { get; set; }
            public DateTime? NextStart { get; set; }
            public DateTime? NextEnd { get; set; }
            public string? StatusText { get; set; }
            public string? StatusTextOverride { get; set; }
        }

        #endregion Classes
    }
}
