// Stand-in for Haukcode.UsefulDotNet's ListMerger: brings a target collection in line with a
// source list. Target items that match no source item are handed to remove, source items that
// match no target item to add, and each matched pair to update. changed is set when anything
// was added or removed; update reports its own changes through the caller's flag.
namespace Haukcode.UsefulDotNet;

public static class ListMerger
{
    public static void MapImmutableOneToMany<TTarget, TSource>(
        this IEnumerable<TTarget> target,
        IEnumerable<TSource> source,
        Func<TTarget, TSource, bool> match,
        Action<TSource> add,
        Action<TTarget> remove,
        ref bool changed,
        Action<TTarget, TSource> update)
    {
        // Both sides are copied first, since add and remove usually change the target itself.
        var sourceItems = (source ?? []).ToList();
        var targetItems = (target ?? []).ToList();

        foreach (var t in targetItems.Where(t => !sourceItems.Any(s => match(t, s))).ToList())
        {
            targetItems.Remove(t);
            remove(t);
            changed = true;
        }

        foreach (var s in sourceItems)
        {
            var index = targetItems.FindIndex(t => match(t, s));
            if (index >= 0)
            {
                update(targetItems[index], s);
            }
            else
            {
                add(s);
                changed = true;
            }
        }
    }
}
