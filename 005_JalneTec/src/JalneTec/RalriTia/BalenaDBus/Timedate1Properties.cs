/*
 * Holds one snapshot of the org.freedesktop.timedate1 properties, with two bit masks recording
 * which properties were received and which were reported invalidated. ReadFrom builds an instance
 * from an a{sv} dictionary and, for PropertiesChanged bodies, from the trailing list of
 * invalidated names. It sets each value through its property setter so the set mask stays current.
 * The public getters throw for a property that was never set, the nullable view returns null
 * instead, and the changed view reports a property as changed when it was either set or
 * invalidated.
 */
using System;
using Tmds.DBus.Protocol;

namespace JalneTec.RalriTia.BalenaDBus;

#pragma warning disable CS1591

sealed class timedate1Properties : IChangedtimedate1Properties, INullabletimedate1Properties, Itimedate1Properties
{
    /// <summary>
    /// Bit mask of properties that hold a value. Each setter ORs in the property's Flag bit, and
    /// nothing clears it.
    /// </summary>
    private uint __set;
    /// <summary>
    /// Bit mask of properties named in an invalidated list. These carry no value, only the fact
    /// that they changed.
    /// </summary>
    private uint __invalidated;
    /// <summary>
    /// __set must equal this value exactly for AreAllPropertiesSet to hold, so any extra or missing
    /// bit fails the check.
    /// </summary>
    private const uint PropertiesAllSet = 0x7F;
    /// <summary>
    /// Example: a property whose enum value is 5 maps to 1u &lt;&lt; 4 = 0x10; UnknownProperty maps to 0, so
    /// it never matches.
    /// </summary>
    private static uint Flag(timedate1Property property)
        => property == timedate1Property.UnknownProperty ? 0 : 1u << ((int)property - 1);
    #pragma warning disable IDE1006
    private string _Timezone;
    private bool _LocalRTC;
    private bool _CanNTP;
    private bool _NTP;
    private bool _NTPSynchronized;
    private ulong _TimeUSec;
    private ulong _RTCTimeUSec;
    #pragma warning restore IDE1006
    public timedate1Properties() {}
    /// <summary>
    /// SetsRequiredMembers lets CreateUninitialized build an instance without initializing the
    /// required properties, so ReadFrom can fill in only the keys the message contains.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    private timedate1Properties(bool initialize)
    {
    }
    /// <summary>
    /// Guards every public getter, so reading a property absent from the message throws instead of
    /// returning the field's default.
    /// </summary>
    private void EnsureSet(timedate1Property property)
    {
        if (!HasFlag(__set, property))
        {
            throw new InvalidOperationException("Property is not set.");
        }
    }
    #pragma warning disable IDE1006
    public required string Timezone
    {
        get { EnsureSet(timedate1Property.Timezone); return _Timezone; }
        set
        {
            // Storing the value and marking it set happen together, so a setter is the only way a
            // property becomes readable through the getters.
            _Timezone = value;
            __set |= Flag(timedate1Property.Timezone);
        }
    }
    public required bool LocalRTC
    {
        get { EnsureSet(timedate1Property.LocalRTC); return _LocalRTC; }
        set
        {
            _LocalRTC = value;
            __set |= Flag(timedate1Property.LocalRTC);
        }
    }
    public required bool CanNTP
    {
        get { EnsureSet(timedate1Property.CanNTP); return _CanNTP; }
        set
        {
            _CanNTP = value;
            __set |= Flag(timedate1Property.CanNTP);
        }
    }
    public required bool NTP
    {
        get { EnsureSet(timedate1Property.NTP); return _NTP; }
        set
        {
            _NTP = value;
            __set |= Flag(timedate1Property.NTP);
        }
    }
    public required bool NTPSynchronized
    {
        get { EnsureSet(timedate1Property.NTPSynchronized); return _NTPSynchronized; }
        set
        {
            _NTPSynchronized = value;
            __set |= Flag(timedate1Property.NTPSynchronized);
        }
    }
    public required ulong TimeUSec
    {
        get { EnsureSet(timedate1Property.TimeUSec); return _TimeUSec; }
        set
        {
            _TimeUSec = value;
            __set |= Flag(timedate1Property.TimeUSec);
        }
    }
    public required ulong RTCTimeUSec
    {
        get { EnsureSet(timedate1Property.RTCTimeUSec); return _RTCTimeUSec; }
        set
        {
            _RTCTimeUSec = value;
            __set |= Flag(timedate1Property.RTCTimeUSec);
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the property was not received, for callers that handle
    /// partial snapshots.
    /// </summary>
    string? INullabletimedate1Properties.Timezone => IsSet(timedate1Property.Timezone) ? _Timezone : null;
    bool? INullabletimedate1Properties.LocalRTC => IsSet(timedate1Property.LocalRTC) ? _LocalRTC : null;
    bool? INullabletimedate1Properties.CanNTP => IsSet(timedate1Property.CanNTP) ? _CanNTP : null;
    bool? INullabletimedate1Properties.NTP => IsSet(timedate1Property.NTP) ? _NTP : null;
    bool? INullabletimedate1Properties.NTPSynchronized => IsSet(timedate1Property.NTPSynchronized) ? _NTPSynchronized : null;
    ulong? INullabletimedate1Properties.TimeUSec => IsSet(timedate1Property.TimeUSec) ? _TimeUSec : null;
    ulong? INullabletimedate1Properties.RTCTimeUSec => IsSet(timedate1Property.RTCTimeUSec) ? _RTCTimeUSec : null;
    /// <summary>
    /// A property counts as changed whether a new value arrived or it was only invalidated, so this
    /// flag does not mean a value is available.
    /// </summary>
    bool IChangedtimedate1Properties.HasTimezoneChanged => IsSet(timedate1Property.Timezone) || IsInvalidated(timedate1Property.Timezone);
    bool IChangedtimedate1Properties.HasLocalRTCChanged => IsSet(timedate1Property.LocalRTC) || IsInvalidated(timedate1Property.LocalRTC);
    bool IChangedtimedate1Properties.HasCanNTPChanged => IsSet(timedate1Property.CanNTP) || IsInvalidated(timedate1Property.CanNTP);
    bool IChangedtimedate1Properties.HasNTPChanged => IsSet(timedate1Property.NTP) || IsInvalidated(timedate1Property.NTP);
    bool IChangedtimedate1Properties.HasNTPSynchronizedChanged => IsSet(timedate1Property.NTPSynchronized) || IsInvalidated(timedate1Property.NTPSynchronized);
    bool IChangedtimedate1Properties.HasTimeUSecChanged => IsSet(timedate1Property.TimeUSec) || IsInvalidated(timedate1Property.TimeUSec);
    bool IChangedtimedate1Properties.HasRTCTimeUSecChanged => IsSet(timedate1Property.RTCTimeUSec) || IsInvalidated(timedate1Property.RTCTimeUSec);
    #pragma warning restore IDE1006
    /// <summary>
    /// Throws if any property is missing and otherwise returns the same instance, so a nullable
    /// view can be turned back into the fully typed one in one call.
    /// </summary>
    timedate1Properties INullabletimedate1Properties.EnsureAllPropertiesSet()
    {
        EnsureAllPropertiesSet();
        return this;
    }
    public static timedate1Properties CreateUninitialized()
        => new timedate1Properties(false);
    /// <summary>
    /// UnknownProperty always answers false.
    /// </summary>
    private bool HasFlag(uint flags, timedate1Property property)
        => property != timedate1Property.UnknownProperty && (flags & Flag(property)) != 0;
    public bool IsSet(timedate1Property property)
        => HasFlag(__set, property);
    public bool IsInvalidated(timedate1Property property)
        => HasFlag(__invalidated, property);
    /// <summary>
    /// UnknownProperty is ignored rather than recorded.
    /// </summary>
    public void SetInvalidated(timedate1Property property)
    {
        if (property != timedate1Property.UnknownProperty)
        {
            __invalidated |= Flag(property);
        }
    }
    public bool AreAllPropertiesSet()
        => __set == PropertiesAllSet;
    public void EnsureAllPropertiesSet()
    {
        // For example, if Timezone was never received, __set lacks its bit and differs from 0x7F,
        // and the message shows the actual mask in hex.
        if (!AreAllPropertiesSet())
            throw new DBusUnexpectedValueException($"Not all properties have been set (0x{__set:x}).");
    }
    /// <summary>
    /// The reader must be positioned at the a{sv} dictionary. When withInvalidated is true, the as
    /// array of invalidated names must follow directly, as it does in a PropertiesChanged body
    /// after the interface name.
    /// </summary>
    public static timedate1Properties ReadFrom(ref Reader reader, bool withInvalidated)
    {
        var properties = CreateUninitialized();
        // Dictionary entries are aligned like structs, hence the Struct element type for the a{sv}
        // array.
        var dictEnd = reader.ReadArrayStart(DBusType.Struct);
        while (reader.HasNext(dictEnd))
        {
            var key = reader.ReadString();
            switch (key)
            {
                case "Timezone":
                    // Each known key expects the variant's signature to match the listed D-Bus
                    // type (s string, b boolean, t unsigned 64-bit) before the value is read.
                    reader.ReadSignature("s"u8);
                    properties.Timezone = reader.ReadString();
                    break;
                case "LocalRTC":
                    reader.ReadSignature("b"u8);
                    properties.LocalRTC = reader.ReadBool();
                    break;
                case "CanNTP":
                    reader.ReadSignature("b"u8);
                    properties.CanNTP = reader.ReadBool();
                    break;
                case "NTP":
                    reader.ReadSignature("b"u8);
                    properties.NTP = reader.ReadBool();
                    break;
                case "NTPSynchronized":
                    reader.ReadSignature("b"u8);
                    properties.NTPSynchronized = reader.ReadBool();
                    break;
                case "TimeUSec":
                    reader.ReadSignature("t"u8);
                    properties.TimeUSec = reader.ReadUInt64();
                    break;
                case "RTCTimeUSec":
                    reader.ReadSignature("t"u8);
                    properties.RTCTimeUSec = reader.ReadUInt64();
                    break;
                default:
                    // The values of unrecognised keys are still consumed, so the reader stays
                    // aligned on the next entry.
                    reader.ReadVariantValue();
                    break;
            }
        }
        if (withInvalidated)
        {
            var invEnd = reader.ReadArrayStart(DBusType.String);
            while (reader.HasNext(invEnd))
            {
                var key = reader.ReadString();
                // Works on the field by reference, so each case updates the instance's mask
                // directly.
                ref var inv = ref properties.__invalidated;
                switch (key)
                {
                    case "Timezone":
                        inv |= Flag(timedate1Property.Timezone);
                        break;
                    case "LocalRTC":
                        inv |= Flag(timedate1Property.LocalRTC);
                        break;
                    case "CanNTP":
                        inv |= Flag(timedate1Property.CanNTP);
                        break;
                    case "NTP":
                        inv |= Flag(timedate1Property.NTP);
                        break;
                    case "NTPSynchronized":
                        inv |= Flag(timedate1Property.NTPSynchronized);
                        break;
                    case "TimeUSec":
                        inv |= Flag(timedate1Property.TimeUSec);
                        break;
                    case "RTCTimeUSec":
                        inv |= Flag(timedate1Property.RTCTimeUSec);
                        break;
                }
            }
        }
        return properties;
    }
}
#pragma warning restore CS1591
