/*
 * Provides a client proxy for the org.freedesktop.timedate1 D-Bus service on top of
 * Tmds.DBus.Protocol. ObjectFactory builds proxies from a DBusService's connection and bus name.
 * For each call, timedate1 builds a method-call message with a writer taken from that connection,
 * sends it with CallMethodAsync, and decodes the reply with ReadHelpers or
 * timedate1Properties.ReadFrom. Single property reads and whole-set reads go through the standard
 * Properties interface's Get and GetAll. Change notifications arrive through
 * WatchPropertiesChangedAsync.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Tmds.DBus.Protocol;

namespace JalneTec.RalriTia.BalenaDBus
{
	/// <summary>
	/// Extension methods that build proxies sharing the service's connection and bus name; only the
	/// object path differs between the proxies they return.
	/// </summary>
	static class ObjectFactory
	{
		public static Peer CreatePeer (this DBusService service, ObjectPath path)
			=> new Peer (service.Connection, service.Name, path);
		public static Introspectable CreateIntrospectable (this DBusService service, ObjectPath path)
			=> new Introspectable (service.Connection, service.Name, path);
		public static Properties CreateProperties (this DBusService service, ObjectPath path)
			=> new Properties (service.Connection, service.Name, path);
		public static timedate1 Createtimedate1 (this DBusService service, ObjectPath path)
			=> new timedate1 (service.Connection, service.Name, path);
	}

	/// <summary>
	/// Each helper gets a fresh body reader, so it decodes from the start of a reply body.
	/// </summary>
	static class ReadHelpers
	{
		public static string Read_s (Message message)
		{
			return message.GetBodyReader ().ReadString ();
		}
		public static VariantValue Read_v (Message message)
		{
			return message.GetBodyReader ().ReadVariantValue ();
		}
		public static Dictionary<string, VariantValue> Read_aesv (Message message)
		{
			return message.GetBodyReader ().ReadDictionaryOfStringToVariantValue ();
		}
		/// <summary>
		/// Reads a string, then a string-to-variant dictionary, then a string array, in the order
		/// they sit in the body; reordering these reads would misparse the message.
		/// </summary>
		public static (string, Dictionary<string, VariantValue>, string[]) Read_saesvas (Message message)
		{
			var reader = message.GetBodyReader ();
			var arg1 = reader.ReadString ();
			var arg2 = reader.ReadDictionaryOfStringToVariantValue ();
			var arg3 = reader.ReadArrayOfString ();
			return (arg1, arg2, arg3);
		}
		public static string[] Read_as (Message message)
		{
			return message.GetBodyReader ().ReadArrayOfString ();
		}
		/// <summary>
		/// A Properties.Get reply body is a single variant, so the variant's signature "s" is
		/// consumed first to position the reader at the string value.
		/// </summary>
		public static string Read_v_s (Message message)
		{
			var reader = message.GetBodyReader ();
			reader.ReadSignature ("s"u8);
			return reader.ReadString ();
		}
		public static bool Read_v_b (Message message)
		{
			var reader = message.GetBodyReader ();
			reader.ReadSignature ("b"u8);
			return reader.ReadBool ();
		}
		/// <summary>
		/// Same pattern for a 64-bit unsigned value, the type used by TimeUSec and RTCTimeUSec,
		/// which count microseconds (1500000 is 1.5 seconds).
		/// </summary>
		public static ulong Read_v_t (Message message)
		{
			var reader = message.GetBodyReader ();
			reader.ReadSignature ("t"u8);
			return reader.ReadUInt64 ();
		}
	}

	/// <summary>
	/// UnknownProperty is first, so a default-initialised value of this enum (0) names no real
	/// property.
	/// </summary>
	enum timedate1Property
	{
		UnknownProperty,
		Timezone,
		LocalRTC,
		CanNTP,
		NTP,
		NTPSynchronized,
		TimeUSec,
		RTCTimeUSec,
	}

	interface Itimedate1Properties
	{
		string Timezone { get; }
		bool LocalRTC { get; }
		bool CanNTP { get; }
		bool NTP { get; }
		bool NTPSynchronized { get; }
		ulong TimeUSec { get; }
		ulong RTCTimeUSec { get; }
	}

	/// <summary>
	/// Nullable counterpart of the property set, for results that may not hold every property;
	/// AreAllPropertiesSet checks completeness and EnsureAllPropertiesSet yields the non-nullable
	/// form.
	/// </summary>
	interface INullabletimedate1Properties
	{
		string Timezone { get; }
		bool? LocalRTC { get; }
		bool? CanNTP { get; }
		bool? NTP { get; }
		bool? NTPSynchronized { get; }
		ulong? TimeUSec { get; }
		ulong? RTCTimeUSec { get; }
		bool AreAllPropertiesSet ();
		timedate1Properties EnsureAllPropertiesSet ();
	}

	/// <summary>
	/// Adds one flag per property, so a change handler can tell which values a given notification
	/// actually carried.
	/// </summary>
	interface IChangedtimedate1Properties : INullabletimedate1Properties
	{
		bool HasTimezoneChanged { get; }
		bool HasLocalRTCChanged { get; }
		bool HasCanNTPChanged { get; }
		bool HasNTPChanged { get; }
		bool HasNTPSynchronizedChanged { get; }
		bool HasTimeUSecChanged { get; }
		bool HasRTCTimeUSecChanged { get; }
	}

	/// <summary>
	/// Proxy for one timedate1 object; Destination and Path come from the base class and address
	/// every message built here.
	/// </summary>
	internal sealed class timedate1 : DBusObject
	{
		public const string DBusInterfaceName = "org.freedesktop.timedate1";
		public timedate1(DBusConnection connection, string destination, ObjectPath path): base(connection, destination, path)
		{
		}

		/// <summary>
		/// Sends SetTime and completes when the reply arrives; no reply body is read. A relative
		/// call passes an offset in usecUtc rather than an absolute time.
		/// </summary>
		public Task SetTimeAsync (Int64 usecUtc, bool relative, bool interactive)
		{
			return Connection.CallMethodAsync (CreateSetTimeMessage (usecUtc, relative, interactive));
		}

		public Task SetTimezoneAsync (string timezone, bool interactive)
		{
			return Connection.CallMethodAsync (CreateSetTimezoneMessage (timezone, interactive));
		}

		public Task SetLocalRTCAsync (bool localRtc, bool fixSystem, bool interactive)
		{
			return Connection.CallMethodAsync (CreateSetLocalRTCMessage (localRtc, fixSystem, interactive));
		}

		public Task SetNTPAsync (bool useNtp, bool interactive)
		{
			return Connection.CallMethodAsync (CreateSetNTPMessage (useNtp, interactive));
		}

		/// <summary>
		/// ListTimezones takes no arguments; the reply is decoded as a string array.
		/// </summary>
		public Task<string[]> ListTimezonesAsync ()
		{
			return Connection.CallMethodAsync<string[]> (CreateListTimezonesMessage (), static (Message m, object? s) => ReadHelpers.Read_as (m), this);
		}

		/// <summary>
		/// Each getter sends Properties.Get for one property name and unwraps the variant reply
		/// with the matching Read_v_ helper, so the name string and the helper's expected type must
		/// agree.
		/// </summary>
		public Task<string> GetTimezoneAsync () => Connection.CallMethodAsync<string> (CreateGetPropertyMessage ("Timezone"), static (m, _) => ReadHelpers.Read_v_s (m), this);
		public Task<bool> GetLocalRTCAsync () => Connection.CallMethodAsync<bool> (CreateGetPropertyMessage ("LocalRTC"), static (m, _) => ReadHelpers.Read_v_b (m), this);
		public Task<bool> GetCanNTPAsync () => Connection.CallMethodAsync<bool> (CreateGetPropertyMessage ("CanNTP"), static (m, _) => ReadHelpers.Read_v_b (m), this);
		public Task<bool> GetNTPAsync () => Connection.CallMethodAsync<bool> (CreateGetPropertyMessage ("NTP"), static (m, _) => ReadHelpers.Read_v_b (m), this);
		public Task<bool> GetNTPSynchronizedAsync () => Connection.CallMethodAsync<bool> (CreateGetPropertyMessage ("NTPSynchronized"), static (m, _) => ReadHelpers.Read_v_b (m), this);
		public Task<ulong> GetTimeUSecAsync () => Connection.CallMethodAsync<ulong> (CreateGetPropertyMessage ("TimeUSec"), static (m, _) => ReadHelpers.Read_v_t (m), this);
		public Task<ulong> GetRTCTimeUSecAsync () => Connection.CallMethodAsync<ulong> (CreateGetPropertyMessage ("RTCTimeUSec"), static (m, _) => ReadHelpers.Read_v_t (m), this);

		/// <summary>
		/// Both this method and GetNullablePropertiesAsync send GetAll and decode through the same
		/// ReadFrom call; they differ only in the type handed back to the caller.
		/// </summary>
		public Task<timedate1Properties> GetPropertiesAsync ()
		{
			return Connection.CallMethodAsync (CreateGetAllPropertiesMessage (), static (m, _) => ReadMessage_v_Pakv (m), this);
		}
		public Task<INullabletimedate1Properties> GetNullablePropertiesAsync ()
		{
			return Connection.CallMethodAsync (CreateGetAllPropertiesMessage (), static (m, _) => ReadMessage_v_PNakv (m), this);
		}

		/// <summary>
		/// The convenience overloads pass the user's handler as observer state and cast it back
		/// inside a static lambda, avoiding a captured closure; they use ObserverFlags.None.
		/// </summary>
		public ValueTask<IDisposable> WatchPropertiesChangedAsync (Action<IChangedtimedate1Properties> handler, bool emitOnCapturedContext = true)
			=> WatchPropertiesChangedAsync (static (Notification<IChangedtimedate1Properties> n) => ((Action<IChangedtimedate1Properties>)n.State!).Invoke (n.Value), ObserverFlags.None, emitOnCapturedContext, handler);
		public ValueTask<IDisposable> WatchPropertiesChangedAsync (Func<IChangedtimedate1Properties, ValueTask> handler, bool emitOnCapturedContext = true)
			=> WatchPropertiesChangedAsync (static (Notification<IChangedtimedate1Properties> n) => ((Func<IChangedtimedate1Properties, ValueTask>)n.State!).Invoke (n.Value), ObserverFlags.None, emitOnCapturedContext, handler);
		/// <summary>
		/// Subscribes to property-change signals for this destination, path and interface name;
		/// each signal body is decoded by ReadMessage_sa_Pakv_as before the handler runs.
		/// </summary>
		public ValueTask<IDisposable> WatchPropertiesChangedAsync (Action<Notification<IChangedtimedate1Properties>> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
			=> Connection.WatchPropertiesChangedAsync (Destination, Path, DBusInterfaceName, static (m, _) => ReadMessage_sa_Pakv_as (m), handler, flags, emitOnCapturedContext, state);
		public ValueTask<IDisposable> WatchPropertiesChangedAsync (Func<Notification<IChangedtimedate1Properties>, ValueTask> handler, ObserverFlags flags, bool emitOnCapturedContext = true, object? state = null)
			=> Connection.WatchPropertiesChangedAsync (Destination, Path, DBusInterfaceName, static (m, _) => ReadMessage_sa_Pakv_as (m), handler, flags, emitOnCapturedContext, state);

		/// <summary>
		/// The header targets the Properties interface, not timedate1; the body holds two strings,
		/// timedate1's interface name and then the property name, matching signature "ss".
		/// </summary>
		MessageBuffer CreateGetPropertyMessage (string property)
		{
			var writer = Connection.GetMessageWriter ();
			writer.WriteMethodCallHeader (
				destination: Destination,
				path: Path,
				@interface: Properties.DBusInterfaceName,
				signature: "ss",
				member: "Get");
			writer.WriteString (DBusInterfaceName);
			writer.WriteString (property);
			return writer.CreateMessage ();
		}

		/// <summary>
		/// GetAll carries only the interface name, so its signature is a single "s".
		/// </summary>
		MessageBuffer CreateGetAllPropertiesMessage ()
		{
			var writer = Connection.GetMessageWriter ();
			writer.WriteMethodCallHeader (
				destination: Destination,
				path: Path,
				@interface: Properties.DBusInterfaceName,
				signature: "s",
				member: "GetAll");
			writer.WriteString (DBusInterfaceName);
			return writer.CreateMessage ();
		}

		/// <summary>
		/// Writes must follow the "xbb" signature order: the int64 time first, then the relative
		/// flag, then the interactive flag.
		/// </summary>
		MessageBuffer CreateSetTimeMessage (Int64 usecUtc, bool relative, bool interactive)
		{
			var writer = Connection.GetMessageWriter ();
			writer.WriteMethodCallHeader (
				destination: Destination,
				path: Path,
				@interface: DBusInterfaceName,
				member: "SetTime",
				signature: "xbb");
			writer.WriteInt64 (usecUtc);
			writer.WriteBool (relative);
			writer.WriteBool (interactive);
			return writer.CreateMessage ();
		}
		/// <summary>
		/// Body is the zone name string followed by the interactive flag, matching "sb".
		/// </summary>
		MessageBuffer CreateSetTimezoneMessage (string timezone, bool interactive)
		{
			var writer = Connection.GetMessageWriter ();
			writer.WriteMethodCallHeader (
				destination: Destination,
				path: Path,
				@interface: DBusInterfaceName,
				member: "SetTimezone",
				signature: "sb");
			writer.WriteString (timezone);
			writer.WriteBool (interactive);
			return writer.CreateMessage ();
		}
		/// <summary>
		/// Three booleans, written in the same order as the "bbb" signature.
		/// </summary>
		MessageBuffer CreateSetLocalRTCMessage (bool localRtc, bool fixSystem, bool interactive)
		{
			var writer = Connection.GetMessageWriter ();
			writer.WriteMethodCallHeader (
				destination: Destination,
				path: Path,
				@interface: DBusInterfaceName,
				member: "SetLocalRTC",
				signature: "bbb");
			writer.WriteBool (localRtc);
			writer.WriteBool (fixSystem);
			writer.WriteBool (interactive);
			return writer.CreateMessage ();
		}
		/// <summary>
		/// Two booleans, useNtp then interactive, matching "bb".
		/// </summary>
		MessageBuffer CreateSetNTPMessage (bool useNtp, bool interactive)
		{
			var writer = Connection.GetMessageWriter ();
			writer.WriteMethodCallHeader (
				destination: Destination,
				path: Path,
				@interface: DBusInterfaceName,
				member: "SetNTP",
				signature: "bb");
			writer.WriteBool (useNtp);
			writer.WriteBool (interactive);
			return writer.CreateMessage ();
		}
		/// <summary>
		/// No signature is given because the message has no body.
		/// </summary>
		MessageBuffer CreateListTimezonesMessage ()
		{
			var writer = Connection.GetMessageWriter ();
			writer.WriteMethodCallHeader (
				destination: Destination,
				path: Path,
				@interface: DBusInterfaceName,
				member: "ListTimezones");
			return writer.CreateMessage ();
		}

		/// <summary>
		/// GetAll replies have no invalidated list, hence withInvalidated: false.
		/// </summary>
		static timedate1Properties ReadMessage_v_Pakv (Message message)
		{
			var reader = message.GetBodyReader ();
			return timedate1Properties.ReadFrom (ref reader, withInvalidated: false);
		}

		static INullabletimedate1Properties ReadMessage_v_PNakv (Message message)
		{
			var reader = message.GetBodyReader ();
			return timedate1Properties.ReadFrom (ref reader, withInvalidated: false);
		}

		/// <summary>
		/// A property-change signal body begins with the interface name, which is read and
		/// discarded; withInvalidated: true lets ReadFrom also handle the trailing list of
		/// invalidated property names.
		/// </summary>
		static IChangedtimedate1Properties ReadMessage_sa_Pakv_as (Message message)
		{
			var reader = message.GetBodyReader ();
			reader.ReadString (); // interface_name
			return timedate1Properties.ReadFrom (ref reader, withInvalidated: true);
		}
	}
}
