/*
 * Entity for one schedule row linked to an optional TriggerAction through a nullable id and
 * reference; each start value (time, mode, offset, date) is required, while EndTime, EndDate and
 * Days are nullable, so a schedule can be open-ended.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Schedule table; the compiled model binds each property by its backing field.
/// </summary>
public class Schedule
{
    [Key]
    public int ScheduleId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public bool Enabled { get; set; }
    public TimeSpan StartTime { get; set; }
    public TimeSpan? EndTime { get; set; }
    public string StartTimeMode { get; set; }
    public string EndTimeMode { get; set; }
    /// <summary>
    /// Offsets are signed ints in minutes, so -30 can be stored as well as 30.
    /// </summary>
    public int StartTimeOffsetMinutes { get; set; }
    public int EndTimeOffsetMinutes { get; set; }
    public DateOnly StartDate { get; set; }
    public DateOnly? EndDate { get; set; }
    public string? Days { get; set; }
    public string? ExternalId { get; set; }
    public bool Favorite { get; set; }
    public int? TriggerActionId { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public TriggerAction? TriggerAction { get; set; }
}
