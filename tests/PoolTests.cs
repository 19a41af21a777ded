/*
 * Checks MonoMemoryPool through BulletPool, which stamps a damage value on each bullet it hands
 * out. A pool is built from an inactive prefab and its settings. The tests then spawn and despawn,
 * and read the active, inactive and total counts. The last test checks the StateMachineManager
 * singleton across scene loads.
 */
using System;
using Brisanor.Extensions.Pool;
using UnityEngine;
using Xunit;

public class Bullet : MonoBehaviour
{
    public int damage;
}

public class BulletPool : MonoMemoryPool<int, Bullet>
{
    protected override void Reinitialize(int damage, Bullet item)
    {
        item.damage = damage;
    }
}

public class PoolTests : SceneTest
{
    static BulletPool Pool(int initialSize, PoolExpandMethods expandMethod)
    {
        var prefab = new GameObject("bullet");
        // The prefab stays inactive, so its Bullet never wakes, and pooled copies are expected to
        // start hidden.
        prefab.SetActive(false);
        prefab.AddComponent<Bullet>();
        var pool = new BulletPool { poolObject = prefab };
        pool.Construct(null, new MemoryPoolSettings { initialSize = initialSize, expandMethod = expandMethod });
        return pool;
    }

    [Fact]
    public void SpawnShowsAnItemAndDespawnHidesIt()
    {
        var pool = Pool(2, PoolExpandMethods.OneAtATime);
        Assert.Equal(2, pool.NumInactive);
        Assert.All(pool.InactiveItems, x => Assert.False(x.gameObject.activeSelf));

        var bullet = pool.Spawn(7);
        Assert.True(bullet.gameObject.activeSelf);
        Assert.Equal(7, bullet.damage);
        Assert.Equal((1, 1), (pool.NumActive, pool.NumInactive));

        pool.Despawn(bullet);
        Assert.False(bullet.gameObject.activeSelf);
        pool.Spawn(1);
        // Through IMemoryPool, two DespawnLast calls must return both spawned bullets.
        IMemoryPool items = pool;
        items.DespawnLast();
        items.DespawnLast();
        Assert.Equal((0, 2), (items.NumActive, items.NumInactive));
        Assert.Equal(typeof(Bullet), items.ItemType);
    }

    [Theory]
    [InlineData(PoolExpandMethods.OneAtATime, 3)]
    [InlineData(PoolExpandMethods.Double, 4)]
    public void EmptyPoolGrows(PoolExpandMethods expandMethod, int total)
    {
        // Two items at start; the third spawn finds the pool empty, which adds one item (3 in all)
        // or doubles it to 4.
        var pool = Pool(2, expandMethod);
        pool.Spawn(1);
        pool.Spawn(1);
        pool.Spawn(1);
        Assert.Equal(total, pool.NumTotal);
    }

    [Fact]
    public void FixedPoolRefusesToGrow()
    {
        var pool = Pool(1, PoolExpandMethods.Fixed);
        pool.Spawn(1);
        // A Fixed pool must throw InvalidOperationException when empty and make nothing new.
        Assert.Throws<InvalidOperationException>(() => pool.Spawn(1));
        Assert.Equal(1, pool.NumTotal);
    }

    [Fact]
    public void ReturningAnItemTwiceIsRefused()
    {
        var pool = Pool(1, PoolExpandMethods.OneAtATime);
        var bullet = pool.Spawn(1);
        pool.Despawn(bullet);
        // xUnit's Assert.Throws matches the exact type, so the second return must throw Exception
        // itself, not a subtype.
        Assert.Throws<Exception>(() => pool.Despawn(bullet));
    }

    [Fact]
    public void SingletonIsTheScenesOrANewOneKeptAcrossLoads()
    {
        var placed = new GameObject("manager").AddComponent<StateMachineManager>();
        Assert.Same(placed, StateMachineManager.Instance);

        Engine.LoadScene();
        Assert.True(placed);
        Assert.Same(placed, StateMachineManager.Instance);

        // Destroy acts at once in this test engine, so Instance must then make a new manager, and
        // only that one may exist.
        UnityEngine.Object.Destroy(placed.gameObject);
        var made = StateMachineManager.Instance;
        Assert.True(made);
        Assert.NotSame(placed, made);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<StateMachineManager>());
    }
}
