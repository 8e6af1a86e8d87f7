// Stand-in for the NSKeyedUnarchiver library, which no package registry serves. It really unarchives an
// NSKeyedArchiver property list (read with plist-cil): starting at one key of "$top", every UID reference into
// "$objects" is followed, and the objects become plain .NET values: dictionaries (with "$class" resolved to its
// "$classname"/"$classes" dictionary), object arrays, strings ("$null" stays as that marker), long, double, bool,
// byte[] and DateTime.
using System;
using System.Collections.Generic;
using Claunia.PropertyList;

namespace NSKeyedUnarchiver
{
    public static class Unarchiver
    {
        /// <summary>Resolves the object that the archive's "$top" holds under <paramref name="topKey"/>.</summary>
        public static object DeepParse(NSObject root, string topKey)
        {
            if (root is not NSDictionary archive ||
                !archive.TryGetValue("$objects", out var objectsValue) || objectsValue is not NSArray objects ||
                !archive.TryGetValue("$top", out var topValue) || topValue is not NSDictionary top)
                throw new FormatException("Not a keyed archive: $objects or $top is missing");

            if (!top.TryGetValue(topKey, out var start))
                throw new KeyNotFoundException($"The archive has no top-level object '{topKey}'");

            return new Resolver(objects).Resolve(start);
        }

        private sealed class Resolver
        {
            private readonly NSArray objects;
            private readonly Dictionary<ulong, object> resolved = new();

            public Resolver(NSArray objects) => this.objects = objects;

            public object Resolve(NSObject value)
            {
                if (TryGetUid(value, out var uid))
                    return ResolveReference(uid);

                switch (value)
                {
                    case NSDictionary dictionary:
                        var result = new Dictionary<string, object>();
                        Fill(result, dictionary);
                        return result;
                    case NSArray array:
                        var items = new object[array.Count];
                        for (int i = 0; i < items.Length; i++)
                            items[i] = Resolve(array[i]);
                        return items;
                    case NSSet set:
                        var members = set.AllObjects();
                        var setItems = new object[members.Length];
                        for (int i = 0; i < setItems.Length; i++)
                            setItems[i] = Resolve(members[i]);
                        return setItems;
                    case NSString text:
                        return text.Content;
                    case NSNumber number:
                        if (number.isBoolean())
                            return number.ToBool();
                        if (number.isInteger())
                            return number.ToLong();
                        return number.ToDouble();
                    case NSData data:
                        return data.Bytes;
                    case NSDate date:
                        return date.Date;
                    default:
                        return null;
                }
            }

            private object ResolveReference(ulong uid)
            {
                if (resolved.TryGetValue(uid, out var known))
                    return known;
                if (uid >= (ulong)objects.Count)
                    throw new FormatException($"The archive refers to object {uid}, but holds only {objects.Count}");

                var target = objects[(int)uid];
                if (target is NSDictionary dictionary && !TryGetUid(target, out _))
                {
                    // Registered before its members are resolved, so references back to it end in the same object.
                    var result = new Dictionary<string, object>();
                    resolved[uid] = result;
                    Fill(result, dictionary);
                    return result;
                }

                var value = Resolve(target);
                resolved[uid] = value;
                return value;
            }

            private void Fill(Dictionary<string, object> result, NSDictionary dictionary)
            {
                foreach (var entry in dictionary)
                    result[entry.Key] = Resolve(entry.Value);
            }

            /// <summary>A UID is binary-only; the XML form writes it as a dictionary holding only "CF$UID".</summary>
            private static bool TryGetUid(NSObject value, out ulong uid)
            {
                switch (value)
                {
                    case UID reference:
                        uid = reference.ToUInt64();
                        return true;
                    case NSDictionary { Count: 1 } dictionary when dictionary.TryGetValue("CF$UID", out var number) && number is NSNumber n:
                        uid = (ulong)n.ToLong();
                        return true;
                    default:
                        uid = 0;
                        return false;
                }
            }
        }
    }
}
