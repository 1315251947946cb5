/*
 * Adds a Set helper that stores a cost and a new list of paths for a destination key, replacing
 * any entry already there.
 */
using System.Collections.Generic;

namespace Dijkstra
{
    public static class ExtensionMethods
    {
        public static void Set(this Dictionary<ushort, KeyValuePair<int, LinkedList<Path>>> Dictionary, ushort destination, int Cost, params Path[] paths)
        {
            // A null paths array gives an empty list, so the stored pair holds a list rather than
            // null.
            LinkedList<Path> list = paths == null ? new LinkedList<Path>() : new LinkedList<Path>(paths);
            Dictionary[destination] = new KeyValuePair<int, LinkedList<Path>>(Cost, list);
        }
    }
}
