/*
 * Scene-only classes for the example: EnemySteps holds the coroutines the enemy graph names, two
 * data assets and two injected field components feed the Hero, and CoinPool writes each spawned
 * coin's value.
 */
using System.Collections;
using Brisanor.Extensions.DATA;
using Brisanor.Extensions.Initializer;
using Brisanor.Extensions.Pool;
using UnityEngine;

// The classes that only the example's scene defines: the enemy's steps, data assets, fields and a
// pooled coin.

public class EnemySteps : MonoBehaviour
{
    public IEnumerator Wake()
    {
        Debug.Log("enemy: wakes up");
        yield return null;
    }

    public IEnumerator Patrol()
    {
        Debug.Log("enemy: patrols");
        yield return Wait(1f);
    }

    public IEnumerator Alarm()
    {
        Debug.Log("enemy: sounds the alarm");
        yield return Wait(0.5f);
    }

    public IEnumerator Charge()
    {
        Debug.Log("enemy: charges");
        yield return null;
    }

    public IEnumerator Chase()
    {
        Debug.Log("enemy: chases the player");
        yield return Wait(1f);
    }

    IEnumerator Wait(float seconds)
    {
        // Counts game time, not frames: with a 0.1 second deltaTime, Wait(1f) yields about ten
        // times and Wait(0.5f) about five, and float sums can add one more.
        for (float time = 0; time < seconds; time += Time.deltaTime)
        {
            yield return null;
        }
    }
}

public class HeroData : BaseDATAScriptableObject
{
    public float speed = 4f;
}

public class LevelData : BaseDATAScriptableObject
{
    public int level = 1;
}

[SceneInject]
public class Score : BaseFieldComponent
{
    public int points;
}

[ProjectInject]
public class Options : BaseFieldComponent
{
}

public class Hero : BaseComponent
{
    public HeroData hero;
    public LevelData level;
    public Score score;
    public Options options;

    /// <summary>
    /// Each helper takes its field by ref so it can assign it; the log reads hero and level, so
    /// both data assets have to be set by then.
    /// </summary>
    public override void Initialize()
    {
        InitializeData(ref hero);
        InitializeData(ref level);
        InitializeField(ref score);
        InitializeField(ref options);
        Debug.Log($"hero: initialized with speed {hero.speed} and level {level.level}");
    }
}

public class Coin : MonoBehaviour
{
    public int value;
}

public class CoinPool : MonoMemoryPool<int, Coin>
{
    protected override void Reinitialize(int value, Coin item)
    {
        item.value = value;
    }
}
