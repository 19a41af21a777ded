/*
 * Settings a pool gets in Construct: its starting size and which expand method it uses.
 */
using System;

namespace Brisanor.Extensions.Pool
{
    [Serializable]
    public class MemoryPoolSettings
    {
        public int initialSize;
        public PoolExpandMethods expandMethod;
    }

    public enum PoolExpandMethods
    {
        OneAtATime,
        Double,
        Fixed
    }
}
