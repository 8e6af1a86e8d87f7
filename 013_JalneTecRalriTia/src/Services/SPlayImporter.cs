/*
 * Unpacks an SPlay backup zip into a fixed temp folder, reads the bundled `splay.db` SQLite tables
 * into record objects, and converts chosen records into cues, timelines, schedules, input triggers
 * and output events that are persisted through `IStorageManager`. The constructor empties the
 * folder, `OpenBackup` must then extract the archive before any List or Import call, since they
 * all read `splay.db` or `cues/{id}.bin` from it, and `Dispose` removes the folder. Each List
 * method opens its own short-lived connection, logs and swallows errors, and returns whatever rows
 * it read. Imported objects get an external id and code of "SPLAY" plus the source id, which is
 * how timeline events and schedules point at imported cues and playlists through their play codes.
 */
using System.IO.Compression;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models.SPlayBackup;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The folder path is the same for every instance, so creating a second importer deletes whatever
/// the first one extracted, and disposing either removes the shared folder.
/// </summary>
public class SPlayImporter: IDisposable
{
    #region Fields

    private readonly ILogger<SPlayImporter> log;
    /// <summary>
    /// Root of the extracted backup; every database and cue-file path below is built from it.
    /// </summary>
    private readonly string baseFolder;
    private readonly IStorageManager storageManager;
    #endregion
    #region Constructor
    /// <summary>
    /// Recursively deletes any leftover folder and recreates it, so extraction always starts in an
    /// empty directory.
    /// </summary>
    public SPlayImporter(ILogger<SPlayImporter> logger, IStorageManager storageManager)
    {
        log = logger;
        this.storageManager = storageManager;
        baseFolder = Path.Combine(Path.GetTempPath(), "splay-backup");

        if(Directory.Exists(baseFolder))
        {
            Directory.Delete(baseFolder, true);
        }

        Directory.CreateDirectory(baseFolder);
    }
    #endregion
    #region Public Methods

    /// <summary>
    /// Extracts the archive into the base folder and returns that path; the two-argument overload
    /// does not overwrite existing files, so a second extraction into the same folder can fail on
    /// files from the first.
    /// </summary>
    public async Task<string> OpenBackup(string backupFilename)
    {
        await ZipFile.ExtractToDirectoryAsync(backupFilename, baseFolder);

        return baseFolder;
    }

    /// <summary>
    /// Reads every row of `cues` by column ordinal, so the SELECT column order must stay in step
    /// with the indices below. Frames, file and config may be NULL; the other columns are read as
    /// non-null, and a NULL there throws, which the catch logs, leaving only the rows read before
    /// it.
    /// </summary>
    public IList<SPlayCueRecord> ListCues()
    {
        log.LogInformation("Listing cues from `splay.db`");

        //Define the connection string
        var dbFilename = Path.Combine(baseFolder, "splay.db");
        // The path is interpolated straight into the connection string with no other options, so
        // the default open mode applies.
        var connectionString = $"Data Source={dbFilename}";
        
        //Define the query
        var query = "SELECT id, name, type, duration, frames, file, config, last_modified, edited FROM cues";
        
        // The list lives outside the try so that a failure while opening, querying or reading
        // still returns the rows gathered so far (possibly none) instead of propagating the
        // exception.
        using(var connection = new SqliteConnection(connectionString))
        {
            var list = new List<SPlayCueRecord>();
            
            try
            {
                //Open the connection
                connection.Open();

                //Create a command
                using(var command = new SqliteCommand(query, connection))
                {
                    using(var reader = command.ExecuteReader())
                    {
                        //Log each columns type
                        for(var x = 0; x < reader.FieldCount; x++)
                        {
                            // Trace-level schema dump, useful for checking how a given backup
                            // stores each column before the typed getters below are applied to it.
                            log.LogTrace("Column {i}: {Name} type: {Type}", x, reader.GetName(x), reader.GetDataTypeName(x));
                        }
                        while (reader.Read())
                        {
                            // The stored type integer is cast straight to `SPlayCueTypes` without
                            // validation; `ImportCue` later accepts only Flat and Dynamic.
                            var record = new SPlayCueRecord
                            {
                                Id = reader.GetInt32(0),
                                Name = reader.GetString(1),
                                Type = (SPlayCueTypes)reader.GetInt32(2),
                                DurationMS = reader.GetDouble(3),
                                Frames = reader.IsDBNull(4) ? null : reader.GetString(4),
                                File = reader.IsDBNull(5) ? null : reader.GetString(5),
                                Config = reader.IsDBNull(6) ? null : reader.GetString(6),
                                LastModified = reader.GetDateTime(7),
                                Edited = reader.GetInt32(8)
                            };
                            list.Add(record);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.LogError(ex, "An error occurred while reading cues from SPlay database: {Message}", ex.Message);
            }
            finally
            {
                // Closing alone returns the connection to the pool; clearing the pool releases the
                // database file so the folder can later be deleted by `Dispose` or by the next
                // constructor.
                connection.Close();
                SqliteConnection.ClearPool(connection);
            }
            return list;
        }
    }
    
    /// <summary>
    /// Returns settings keyed by their name column, using the default case-sensitive string
    /// comparer, so callers look them up with the exact stored name such as "UDP" or "OSC".
    /// </summary>
    public IDictionary<string, SPlaySettingRecord> ListSettings()
    {
        log.LogInformation("Listing settings from `splay.db`");

        //Define the connection string
        var dbFilename = Path.Combine(baseFolder, "splay.db");
        var connectionString = $"Data Source={dbFilename}";
        
        //Define the query
        var query = "SELECT id, name, value FROM settings";
        
        using(var connection = new SqliteConnection(connectionString))
        {
            var list = new Dictionary<string,SPlaySettingRecord>();
            
            try
            {
                //Open the connection
                connection.Open();

                //Create a command
                using(var command = new SqliteCommand(query, connection))
                {
                    using(var reader = command.ExecuteReader())
                    {
                        //Log each columns type
                        for(var x = 0; x < reader.FieldCount; x++)
                        {
                            log.LogTrace("Column {i}: {Name} type: {Type}", x, reader.GetName(x), reader.GetDataTypeName(x));
                        }
                        while (reader.Read())
                        {
                            var record = new SPlaySettingRecord
                            {
                                Id = reader.GetInt32(0),
                                Name = reader.GetString(1),
                                Value = reader.IsDBNull(2) ? null : reader.GetString(2)
                            };
                            // `Add` throws on a repeated name, which the catch logs and ends the
                            // read: rows A, B, A leave a dictionary holding the first A and B
                            // only.
                            list.Add(record.Name, record);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.LogError(ex, "An error occurred while reading settings from SPlay database: {Message}", ex.Message);
            }
            finally
            {
                connection.Close();
                SqliteConnection.ClearPool(connection);
            }
            return list;
        }
    }

    /// <summary>
    /// Reads every schedule row; all text columns are taken as non-null, and `ImportSchedule` later
    /// uses only the id, name and the JSON in `schedule_value`.
    /// </summary>
    public IList<SPlayScheduleRecord> ListSchedules()
    {
        log.LogInformation("Listing schedules from `splay.db`");

        //Define the connection string
        var dbFilename = Path.Combine(baseFolder, "splay.db");
        var connectionString = $"Data Source={dbFilename}";
        
        //Define the query
        var query = "SELECT id, name, playlist_id, status, loop_count, frequency, start_time, end_time, schedule_time, schedule_value, created_date, last_modified FROM schedules";
        
        using(var connection = new SqliteConnection(connectionString))
        {
            var list = new List<SPlayScheduleRecord>();
            
            try
            {
                //Open the connection
                connection.Open();

                //Create a command
                using(var command = new SqliteCommand(query, connection))
                {
                    using(var reader = command.ExecuteReader())
                    {
                        //Log each columns type
                        for(var x = 0; x < reader.FieldCount; x++)
                        {
                            log.LogTrace("Column {i}: {Name} type: {Type}", x, reader.GetName(x), reader.GetDataTypeName(x));
                        }
                        while (reader.Read())
                        {
                            // Unlike `last_modified`, `created_date` is read as text and parsed
                            // with `DateTime.Parse` under the current culture; an unparseable
                            // value throws, gets logged, and stops the read at that row.
                            var record = new SPlayScheduleRecord
                            {
                                Id = reader.GetInt32(0),
                                Name = reader.GetString(1),
                                PlaylistId = reader.GetInt32(2),
                                Status = reader.GetInt32(3),
                                LoopCount = reader.GetInt32(4),
                                Frequency = reader.GetString(5),
                                StartTime = reader.GetString(6),
                                EndTime = reader.GetString(7),
                                ScheduleTime = reader.GetString(8),
                                ScheduleValue = reader.GetString(9),
                                Created = DateTime.Parse(reader.GetString(10)),
                                LastModified = reader.GetDateTime(11)
                            };
                            list.Add(record);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.LogError(ex, "An error occurred while reading schedules from SPlay database: {Message}", ex.Message);
            }
            finally
            {
                connection.Close();
                SqliteConnection.ClearPool(connection);
            }
            return list;
        }
    }

    /// <summary>
    /// Reads every playlist row; `group` and `order` are bracketed because they are SQL keywords
    /// and would otherwise break the query.
    /// </summary>
    public IList<SPlayPlaylistRecord> ListPlaylists()
    {
        log.LogInformation("Listing playlists from `splay.db`");

        //Define the connection string
        var dbFilename = Path.Combine(baseFolder, "splay.db");
        var connectionString = $"Data Source={dbFilename}";
        
        //Define the query
        var query = "SELECT id, name, loop, duration, priority, [group], start_trigger, [order], intensity, timeline, last_modified FROM playlists";
        
        using(var connection = new SqliteConnection(connectionString))
        {
            var list = new List<SPlayPlaylistRecord>();
            
            try
            {
                //Open the connection
                connection.Open();

                //Create a command
                using(var command = new SqliteCommand(query, connection))
                {
                    using(var reader = command.ExecuteReader())
                    {
                        //Log each columns type
                        for(var x = 0; x < reader.FieldCount; x++)
                        {
                            log.LogTrace("Column {i}: {Name} type: {Type}", x, reader.GetName(x), reader.GetDataTypeName(x));
                        }
                        while (reader.Read())
                        {
                            // Duration is kept as read; `ImportTimeline` treats it as seconds, and
                            // `StartTrigger` and `Timeline` hold JSON text that is parsed there.
                            var record = new SPlayPlaylistRecord
                            {
                                Id = reader.GetInt32(0),
                                Name = reader.GetString(1),
                                Loop = reader.GetInt32(2),
                                Duration = reader.GetDouble(3),
                                Priority = reader.GetInt32(4),
                                Group = reader.GetInt32(5),
                                StartTrigger = reader.GetString(6),
                                Order = reader.GetInt32(7),
                                Intensity = reader.GetInt32(8),
                                Timeline = reader.GetString(9),
                                LastModified = reader.GetDateTime(10),
                            };
                            list.Add(record);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.LogError(ex, "An error occurred while reading playlists from SPlay database: {Message}", ex.Message);
            }
            finally
            {
                connection.Close();
                SqliteConnection.ClearPool(connection);
            }
            return list;
        }
    }
    
    /// <summary>
    /// Reads every row of `controls`; a type of 0 is imported as an input trigger and 1 as an
    /// output event, and the `action` and `event` columns carry the JSON each of those imports
    /// parses.
    /// </summary>
    public IList<SPlayControl> ListControls()
    {
        log.LogInformation("Listing events from `splay.db`");
        
        //Define the connection string
        var dbFilename = Path.Combine(baseFolder, "splay.db");
        var connectionString = $"Data Source={dbFilename}";
        
        //Define the query
        var query = "SELECT id, name, type, direction, protocol, event, action, cmd, param, value, priority, list_links, last_modified, edited FROM controls";
        
        using(var connection = new SqliteConnection(connectionString))
        {
            var list = new List<SPlayControl>();
            
            try
            {
                //Open the connection
                connection.Open();

                //Create a command
                using(var command = new SqliteCommand(query, connection))
                {
                    using(var reader = command.ExecuteReader())
                    {
                        //Log each columns type
                        for(var x = 0; x < reader.FieldCount; x++)
                        {
                            log.LogTrace("Column {i}: {Name} type: {Type}", x, reader.GetName(x), reader.GetDataTypeName(x));
                        }
                        while (reader.Read())
                        {
                            // Only `list_links` may be NULL; `priority` is read as text even
                            // though other tables read their priority as an integer.
                            var record = new SPlayControl
                            {
                                Id = reader.GetInt32(0),
                                Name = reader.GetString(1),
                                Type = reader.GetInt32(2),
                                Direction = reader.GetInt32(3),
                                Protocol = reader.GetString(4),
                                Event = reader.GetString(5),
                                Action = reader.GetString(6),
                                Cmd = reader.GetString(7),
                                Param = reader.GetString(8),
                                Value = reader.GetString(9),
                                Priority = reader.GetString(10),
                                ListLinks = reader.IsDBNull(11) ? null : reader.GetString(11),
                                LastModified = reader.GetDateTime(12),
                                Edited = reader.GetInt32(13)
                            };
                            list.Add(record);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                log.LogError(ex, "An error occurred while reading controls from SPlay database: {Message}", ex.Message);
            }
            finally
            {
                connection.Close();
                SqliteConnection.ClearPool(connection);
            }
            return list;
        }
    }
    
    /// <summary>
    /// Converts one cue record into a stored cue, using the binary frame file `cues/{id}.bin` from
    /// the extracted backup. Any type other than Flat or Dynamic throws `NotImplementedException`;
    /// the returned cue is null when a flat cue yields no usable frame data.
    /// </summary>
    public async Task<Cue> ImportCue(SPlayCueRecord cueRecord)
    {
        if(cueRecord.Type == SPlayCueTypes.Flat || cueRecord.Type == SPlayCueTypes.Dynamic)
        {
            // The config JSON supplies the channel window; a range other than 0–511 only triggers
            // a warning, and the values are still passed on to storage unchanged.
            var snapshot = JsonConvert.DeserializeObject<SPlayDynamicCueConfig>(cueRecord.Config);
            
            log.LogDebug("ChStart {ChStart}, ChStop {ChStop}", snapshot.ChStart, snapshot.ChStop);
            if(snapshot.ChStart != 0 || snapshot.ChStop != 511)
            {
                log.LogWarning("Unsupported ChStart/ChStop");
            }
            
            var cueFilename = Path.Combine(baseFolder, "cues", $"{cueRecord.Id}.bin");
            var fileReader = new SPlayCueFileReader(cueFilename);

            Cue cue = null;
            
            //For flat cues, simply capture a single frame
            if(cueRecord.Type == SPlayCueTypes.Flat)
            {
                //Capture Data
                Dictionary<int, byte[]> data = new();

                // Scans the whole file, and later frames for a universe replace earlier ones:
                // frames for universes 1, 2, 1 leave universe 1 holding the third frame's data and
                // universe 2 the second's.
                while(fileReader.DataAvailable)
                {
                    var packet = fileReader.ReadFrame();

                    if(packet is not null && packet.Content is DmxDataFrame frame)
                    {
                        // Frames with null or empty data are skipped, so a file of only empty
                        // frames leaves the dictionary empty and no snapshot is saved.
                        if(frame.Data?.Length > 0)
                        {
                            data[frame.UniverseId] = frame.Data;
                        }
                    }
                }

                if(data.Count > 0)
                {
                    // The code "SPLAY{id}" matches the play code that `GetEvents` builds for
                    // timeline cue events, which is how imported timelines find this cue.
                    cue = await storageManager.SaveCueSnapshot(data, cueRecord.Name, $"SPLAY{cueRecord.Id}", snapshot.ChStart, snapshot.ChStop);
                }

                fileReader.Dispose();
            }
            //For dynamic cues, simply stream the data
            else if(cueRecord.Type == SPlayCueTypes.Dynamic)
            {
                // The open reader is handed to the storage manager along with the filename, which
                // reads the frames itself; it is not disposed in this method.
                cue = await storageManager.ImportCue(cueFilename, cueRecord.Name, fileReader, $"SPLAY{cueRecord.Id}", snapshot.ChStart, snapshot.ChStop);
            }

            if(cue != null)
            {
                log.LogInformation("Imported cue {Name} as cue id {InternalCueId}", cueRecord.Name, cue.CueId);
            }
            
            return cue;
        }
        throw new NotImplementedException($"Unsupported cue type: {cueRecord.Type}");
    }
        
    /// <summary>
    /// Builds and saves a timeline from a playlist record by parsing its timeline and start-trigger
    /// JSON; any unsupported cue or event type in the JSON throws before anything is saved.
    /// </summary>
    public async Task<Timeline> ImportTimeline(SPlayPlaylistRecord playlistRecord)
    {
        var timelineObj = JsonConvert.DeserializeObject<SPlayTimeline>(playlistRecord.Timeline);
        var basicTrigger = JsonConvert.DeserializeObject<SPlayTrigger>(playlistRecord.StartTrigger);
        // Reads the controls table again with its own connection; the result goes only to the
        // event overload of `GetEvents`.
        var cueList = ListControls();
        // Duration is converted from seconds to milliseconds (12.5 becomes 12500). The priority
        // cast keeps only the low 8 bits, so a priority of 300 would become 44; values are
        // expected in 0–255.
        var timeline = new JalneTec.RalriTia.BusinessObject.Timeline
        {
            Name = playlistRecord.Name,
            ExternalId = $"SPLAY{playlistRecord.Id}",
            DurationMS = playlistRecord.Duration * 1000.0,
            FadeInDurationMS = basicTrigger.FadeIn,
            FadeOutDurationMS = basicTrigger.FadeOut,
            OnlyAdmin = basicTrigger.HideFromHome,
            Loop = playlistRecord.Loop,
            Priority = (byte)playlistRecord.Priority,
            GroupId = playlistRecord.Group
        };
        // Using the external id as the code lets a schedule whose play code is "SPLAY{playlist
        // id}" start this timeline.
        timeline.Code = timeline.ExternalId;
        
        //Add Events
        var events = new List<TimelineEvent>();
        // The four cue tracks are numbered 1 to 4 to match the track objects created below; events
        // from the event track are added without a track id.
        events.AddRange(GetEvents(timelineObj.Track1.Cues, 1));
        events.AddRange(GetEvents(timelineObj.Track2.Cues, 2));
        events.AddRange(GetEvents(timelineObj.Track3.Cues, 3));
        events.AddRange(GetEvents(timelineObj.Track4.Cues, 4));
        events.AddRange(GetEvents(timelineObj.Event.Events, cueList));
        timeline.Events = events;
        
        //Add Tracks
        timeline.Tracks = Enumerable.Range(1, 4)
            .Select(n => new TimelineTrack
            {
                TimelineTrackId = -n,
                Name = $"Track {n}",
                Type = TimelineEventTypes.CUE,
                SortOrder = n - 1
            }).ToList();

        // The timeline is saved with its events and tracks attached, then returned.
        await storageManager.SaveTimeline(timeline);
        
        return timeline;
    }

    /// <summary>
    /// Maps timeline cue items to CUE events on the given track. Types 0 and 1 are treated
    /// identically; any other type throws and aborts the whole timeline import.
    /// </summary>
    private IList<TimelineEvent> GetEvents(IEnumerable<SPlayCue> input, int trackId)
    {
        var output = new List<TimelineEvent>();

        foreach(var item in input)
        {
            switch(item.Type)
            {
                case 0:
                case 1:
                    // A missing fade object gives zero fade-in and fade-out, and each event plays
                    // its cue once.
                    var newEvent = new TimelineEvent
                    {
                        DurationMS = item.Duration,
                        Enabled = true,
                        TimestampMS = item.Start,
                        Type = TimelineEventTypes.CUE,
                        PlayCode = $"SPLAY{item.CueId}",
                        FadeInDurationMS = item.Fade?.In ?? 0,
                        FadeOutDurationMS = item.Fade?.Out ?? 0,
                        TrackId = trackId,
                        TimelineTrackId = -trackId,
                        Loop = 1
                    };
                    
                    output.Add(newEvent);
                    
                    break;
                default:
                    throw new NotImplementedException($"Unhandled type: {item.Type}");
            }
        }

        return output;
    }
    /// <summary>
    /// Maps event-track items to CONTROL events with no track. Only type 7 is supported and any
    /// other throws; the control list parameter is not read in the body.
    /// </summary>
    private IList<TimelineEvent> GetEvents(IEnumerable<SPlayEvent> input, IEnumerable<SPlayControl> controls)
    {
        var output = new List<TimelineEvent>();

        foreach(var item in input)
        {
            switch(item.Type)
            {
                case 7:
                    // The enabled flag follows the item's active flag, and the play code uses the
                    // same "SPLAY" prefix pattern as the codes given to imported controls.
                    var newEvent = new TimelineEvent
                    {
                        Enabled = item.Active,
                        TimestampMS = item.Start,
                        Type = TimelineEventTypes.CONTROL,
                        PlayCode = $"SPLAY{item.EventId}",
                    };
                    
                    output.Add(newEvent);
                    
                    break;
                default:
                    throw new NotImplementedException($"Unhandled type: {item.Type}");
            }
        }

        return output;
    }
    
    /// <summary>
    /// Builds and saves a schedule entirely from the JSON in `ScheduleValue`; the record itself
    /// supplies only the id (for the external id) and the name used in the log. Unsupported
    /// frequency, start-time or end-time types throw before anything is saved.
    /// </summary>
    public async Task<Schedule> ImportSchedule(SPlayScheduleRecord scheduleRecord)
    {
        var scheduleConfig = JsonConvert.DeserializeObject<SPlayScheduleConfig>(scheduleRecord.ScheduleValue);

        // `DateOnly.Parse` uses the current culture. Only a status of 1 enables the schedule, and
        // the PLAY action points at the timeline code built by `ImportTimeline` from the playlist
        // id.
        var schedule = new JalneTec.RalriTia.BusinessObject.Schedule
        {
            StartDate = DateOnly.Parse(scheduleConfig.StartTime),
            Enabled = scheduleConfig.Status == 1,
            Name = scheduleConfig.Name,
            Action = new TriggerActionBase
            {
                Type = TriggerActionTypes.PLAY,
                PlayCode = $"SPLAY{scheduleConfig.PlaylistId}",
                Loop = scheduleConfig.LoopCount
            },
            ExternalId = $"SPLAY{scheduleRecord.Id}"
        };
        schedule.Code = schedule.ExternalId;

        // The frequency is itself a JSON string nested inside the config JSON, so it is parsed in
        // a second step.
        var frequency = JsonConvert.DeserializeObject<SPlayFrequency>(scheduleConfig.Frequency);
        switch(frequency.Type)
        {
            case 2: //Once
                //Intentionally Empty
                break;
            case 3: //Days of the week
                // Day names are matched case-insensitively, so "monday" becomes Monday; names that
                // do not parse are skipped, and because `Enum.TryParse` also accepts numbers, "1"
                // becomes Monday too. An empty or missing list leaves `Days` unchanged.
                if(frequency.Value?.Dates?.Count > 0)
                {
                    foreach(var item in frequency.Value.Dates)
                    {
                        if(Enum.TryParse<DayOfWeek>(item, true, out var dayOfWeek))
                        {
                            schedule.Days.Add(dayOfWeek);
                        }
                    }
                }
                break;
            default:
                throw new NotImplementedException($"Unsupported frequency type: {frequency.Type}");
        }

        var startTime = JsonConvert.DeserializeObject<SPlayDateTime>(scheduleConfig.ScheduleTime);
        // Only type 1 is supported; its value is parsed as a time of day, so "18:30" becomes 18
        // hours 30 minutes.
        if(startTime.Type == 1)
        {
            schedule.StartTime = TimeSpan.Parse(startTime.Value);
        }
        else
        {
            throw new NotImplementedException($"Unsupported schedule type: {startTime.Type}");
        }

        var endTime = JsonConvert.DeserializeObject<SPlayDateTime>(scheduleConfig.EndTime);
        if(endTime.Type == 1)
        {
            var endDate= DateOnly.Parse(endTime.Value);
            // An end date equal to the start date is not stored, so a one-day schedule keeps its
            // end date unset rather than ending on the day it starts.
            if(endDate != schedule.StartDate)
            {
                schedule.EndDate = endDate;
            }
        }
        else
        {
            throw new NotImplementedException($"Unsupported end time type: {endTime.Type}");
        }
        
        // The schedule is saved before the log reads its id.
        await storageManager.SaveSchedule(schedule);
        
        log.LogInformation("Imported schedule {Name} as schedule id {InternalScheduleId}", scheduleRecord.Name, schedule.ScheduleId);

        return schedule;
    }
    
    /// <summary>
    /// Converts a type-0 control into a stored input trigger by mapping its protocol string
    /// (matched case-sensitively) and its action JSON onto trigger fields; any other control type
    /// throws `ArgumentException` and any unknown protocol throws `ArgumentOutOfRangeException`.
    /// </summary>
    public async Task<InputTrigger> ImportInputTrigger(SPlayControl controlRecord)
    {
        if(controlRecord.Type != 0 )
        {
            throw new ArgumentException("Only event type 0 (trigger) can be imported as input triggers");
        }

        var actionConfig = JsonConvert.DeserializeObject<SPlayActionConfig>(controlRecord.Action);
        // Settings are read only to find the listening port for UDP and OSC triggers; this opens
        // the database again for every call.
        var settingsList = ListSettings();

        InputTrigger? inputTrigger = null;

        switch(controlRecord.Protocol)
        {
            case "din":
                // The input port is 0-based in the source and becomes a 1-based universe id (port
                // 0 becomes 1). The threshold must parse as a byte, so "300" or a non-number
                // throws.
                inputTrigger = new InputTrigger
                {
                    Type = TriggerTypes.GPIO,
                    UniverseId = actionConfig.Port + 1,
                    Threshold = byte.Parse(actionConfig.Data)
                };
                break;
            case "udp":
                inputTrigger = new InputTrigger
                {
                    Type = TriggerTypes.UDP,
                    StartPayload = actionConfig.Value
                };

                // If the backup has no "UDP" setting, the trigger keeps whatever port
                // `InputTrigger` defaults to.
                if(settingsList.TryGetValue("UDP", out var udpSettings))
                {
                    var udpSettingsObj = Newtonsoft.Json.Linq.JObject.Parse(udpSettings.Value);
                    inputTrigger.Port = (int)udpSettingsObj["port"];
                }
                break;
            case "osc":
                // OSC triggers start on payload "1" and stop on "0"; the port comes from the "OSC"
                // setting when present.
                inputTrigger = new InputTrigger
                {
                    Type = TriggerTypes.OSC,
                    Address = actionConfig.Address,
                    StartPayload = "1",
                    StopPayload = "0"
                };
                
                if(settingsList.TryGetValue("OSC", out var oscSettings))
                {
                    var oscSettingsObj = Newtonsoft.Json.Linq.JObject.Parse(oscSettings.Value);
                    inputTrigger.Port = (int)oscSettingsObj["port"];
                }
                break;
            case "artnet":
                // Source channels are 0-based and become 1-based (channel 0 becomes 1); Art-Net
                // and sACN universes are kept as is, and the trigger fires when the value exceeds
                // the threshold.
                inputTrigger = new InputTrigger
                {
                    Type = TriggerTypes.ARTNET,
                    UniverseId = actionConfig.Universe,
                    Channel = actionConfig.Channel + 1,
                    Threshold = byte.Parse(actionConfig.Value),
                    DmxTriggerMode = WelvaLio.Contract.DmxTriggerModes.GreaterThanThreshold
                };
                break;
            case "sacn":
                inputTrigger = new InputTrigger
                {
                    Type = TriggerTypes.SACN,
                    UniverseId = actionConfig.Universe,
                    Channel = actionConfig.Channel + 1,
                    Threshold = byte.Parse(actionConfig.Value),
                    DmxTriggerMode = WelvaLio.Contract.DmxTriggerModes.GreaterThanThreshold
                };
                break;
            case "dmx":
                // For DMX512 the universe is also shifted to 1-based, unlike Art-Net and sACN.
                inputTrigger = new InputTrigger
                {
                    Type = TriggerTypes.DMX512,
                    UniverseId = actionConfig.Universe + 1,
                    Channel = actionConfig.Channel + 1,
                    Threshold = byte.Parse(actionConfig.Value),
                    DmxTriggerMode = WelvaLio.Contract.DmxTriggerModes.GreaterThanThreshold
                };
                break;
            case "rs232":
                inputTrigger = new InputTrigger
                {
                    Type = TriggerTypes.RS232,
                    StartPayload = actionConfig.Data
                };
                break;
            default:
                throw new ArgumentOutOfRangeException($"Unknown protocol {controlRecord.Protocol}");
        }
        
        // Fields shared by every protocol are set after the switch; reaching here means a branch
        // assigned the trigger, since the default branch throws.
        inputTrigger.Enabled = true;
        inputTrigger.Name = controlRecord.Name;
        inputTrigger.ExternalId = $"SPLAY{controlRecord.Id}";
        inputTrigger.Code = inputTrigger.ExternalId;
        
        await storageManager.SaveInputTrigger(inputTrigger);
        
        log.LogInformation("Imported Input Trigger {Name} as id {InternalInputTriggerId}", controlRecord.Name, inputTrigger.InputTriggerId);
        
        return inputTrigger;
    }
    
    /// <summary>
    /// Converts a type-1 control into a stored output event by parsing its event JSON and mapping
    /// its protocol (matched case-sensitively); any other control type throws `ArgumentException`
    /// and any unknown protocol throws `ArgumentOutOfRangeException`.
    /// </summary>
    public async Task<OutputEvent> ImportOutputEvent(SPlayControl controlRecord)
    {
        if(controlRecord.Type != 1)
        {
            throw new ArgumentException("Only event type 1 (event) can be imported as output events");
        }
        
        var eventConfig = JsonConvert.DeserializeObject<SPlayEventConfig>(controlRecord.Event);

        OutputEvent? outputEvent = null;
        
        switch(controlRecord.Protocol)
        {
            case "udp":
                // The UDP output sends the configured value to the given IP and port.
                outputEvent = new OutputEvent
                {
                    Type = OutputEventTypes.UDP,
                    Destination = eventConfig.Ip,
                    Port = eventConfig.Port,
                    Payload = eventConfig.Value
                };
                break;
            case "rs232":
                outputEvent = new OutputEvent
                {
                    Type = OutputEventTypes.RS232,
                    Payload = eventConfig.Data
                };
                break;
            // Relay controls are stored as RS232 output events carrying the value field as their
            // payload, where rs232 controls carry the data field.
            case "relay":
                outputEvent = new OutputEvent
                {
                    Type = OutputEventTypes.RS232,
                    Payload = eventConfig.Value
                };
                break;
            case "artnet":
                // Art-Net, sACN and DMX controls all become SACN output events with 1-based
                // channels; only the DMX branch also shifts the universe up by one.
                outputEvent = new OutputEvent
                {
                    Type = OutputEventTypes.SACN,
                    UniverseId = eventConfig.Universe,
                    Channel = eventConfig.Channel + 1,
                    Payload = eventConfig.Value
                };
                break;
            case "sacn":
                outputEvent = new OutputEvent
                {
                    Type = OutputEventTypes.SACN,
                    UniverseId = eventConfig.Universe,
                    Channel = eventConfig.Channel + 1,
                    Payload = eventConfig.Value
                };
                break;
            case "dmx":
                outputEvent = new OutputEvent
                {
                    Type = OutputEventTypes.SACN,
                    UniverseId = eventConfig.Universe + 1,
                    Channel = eventConfig.Channel + 1,
                    Payload = eventConfig.Value
                };
                break;
            default:
                throw new ArgumentOutOfRangeException($"Unknown protocol {controlRecord.Protocol}");
        }

        // As in the input-trigger import, every imported event is enabled and gets "SPLAY{id}" as
        // both external id and code.
        outputEvent.Enabled = true;
        outputEvent.Name = controlRecord.Name;
        outputEvent.ExternalId = $"SPLAY{controlRecord.Id}";
        outputEvent.Code = outputEvent.ExternalId;
        
        await storageManager.SaveOutputEvent(outputEvent);
        
        log.LogInformation("Imported Output Event {Name} as id {InternalOutputEventId}", controlRecord.Name, outputEvent.OutputEventId);
        
        return outputEvent;
    }

    #endregion

    /// <summary>
    /// Recursively removes the extracted backup; since the folder path is shared, calling this
    /// twice, or after another instance removed the folder, throws `DirectoryNotFoundException`.
    /// </summary>
    public void Dispose()
    {
        Directory.Delete(baseFolder, true);
    }
}
