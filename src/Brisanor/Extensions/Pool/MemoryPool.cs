/*
 * Spawn variants for pools whose items take zero to five arguments. Each Spawn takes an item from
 * MemoryPoolBase.GetInternal, passes its arguments and the item to the Reinitialize of the same
 * arity, and returns the item. Reinitialize thus runs on every spawn, after the item is taken and
 * before the caller gets it.
 */
namespace Brisanor.Extensions.Pool
{
    /// <summary>
    /// Spawn hands its parameters and the item to Reinitialize, which does nothing by default.
    /// </summary>
    public abstract class MemoryPool<TValue> : MemoryPoolBase<TValue>
    {
        public TValue Spawn()
        {
            var item = GetInternal();
            Reinitialize(item);
            return item;
        }

        protected virtual void Reinitialize(TValue item)
        {
        }
    }

    /// <summary>
    /// For example, Spawn(5) on a MemoryPool&lt;int, T&gt; calls Reinitialize(5, item) and then
    /// returns that item.
    /// </summary>
    public abstract class MemoryPool<TParam1, TValue> : MemoryPoolBase<TValue>
    {
        public TValue Spawn(TParam1 param1)
        {
            var item = GetInternal();
            Reinitialize(param1, item);
            return item;
        }

        /// <summary>
        /// Empty by default, so without an override the arguments are dropped and the item keeps
        /// whatever state it already held.
        /// </summary>
        protected virtual void Reinitialize(TParam1 param1, TValue item)
        {
        }
    }

    /// <summary>
    /// Same order as the one-argument pool; only the number of arguments passed on grows, with the
    /// item always last.
    /// </summary>
    public abstract class MemoryPool<TParam1, TParam2, TValue> : MemoryPoolBase<TValue>
    {
        public TValue Spawn(TParam1 param1, TParam2 param2)
        {
            var item = GetInternal();
            Reinitialize(param1, param2, item);
            return item;
        }

        protected virtual void Reinitialize(TParam1 param1, TParam2 param2, TValue item)
        {
        }
    }

    public abstract class MemoryPool<TParam1, TParam2, TParam3, TValue> : MemoryPoolBase<TValue>
    {
        public TValue Spawn(TParam1 param1, TParam2 param2, TParam3 param3)
        {
            var item = GetInternal();
            Reinitialize(param1, param2, param3, item);
            return item;
        }

        protected virtual void Reinitialize(TParam1 param1, TParam2 param2, TParam3 param3, TValue item)
        {
        }
    }

    public abstract class MemoryPool<TParam1, TParam2, TParam3, TParam4, TValue> : MemoryPoolBase<TValue>
    {
        public TValue Spawn(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4)
        {
            var item = GetInternal();
            Reinitialize(param1, param2, param3, param4, item);
            return item;
        }

        protected virtual void Reinitialize(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TValue item)
        {
        }
    }

    public abstract class MemoryPool<TParam1, TParam2, TParam3, TParam4, TParam5, TValue> : MemoryPoolBase<TValue>
    {
        public TValue Spawn(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5)
        {
            var item = GetInternal();
            Reinitialize(param1, param2, param3, param4, param5, item);
            return item;
        }

        protected virtual void Reinitialize(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5, TValue item)
        {
        }
    }
}
