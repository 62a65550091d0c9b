/*
 * Two shared string-to-integer lookups. They have no initializers, so both stay null until
 * assigned.
 */
using System.Collections.Generic;
using System.Net.Sockets;

namespace EditorDomHelpers
{
    internal class ResourceIndexes
    {
        internal static Dictionary<string, int> PrimaryIndex;
        internal static Dictionary<string, int> SecondaryIndex;
    }
}
