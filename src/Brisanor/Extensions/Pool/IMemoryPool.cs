/*
 * The pool members that need no type parameter: the counts, the item type and DespawnLast.
 */
using System;

namespace Brisanor.Extensions.Pool
{
    public interface IMemoryPool
    {
        int NumTotal { get; }
        int NumActive { get; }
        int NumInactive { get; }

        Type ItemType { get; }

        void DespawnLast();
    }
}
