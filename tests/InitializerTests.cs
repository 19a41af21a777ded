/*
 * Checks the injection helpers through Player, whose Initialize asks for three data assets and one
 * field component. The tests expect data to be found on the GameObject's own initializer first,
 * then the SceneInitializer, then ProjectInitializer.Instance. A missing field is expected to be
 * made once, on the initializer its attribute names.
 */
using System.Linq;
using Brisanor.Extensions.DATA;
using Brisanor.Extensions.Initializer;
using UnityEngine;
using Xunit;

public class Speed : BaseDATAScriptableObject
{
}

public class Armour : BaseDATAScriptableObject
{
}

public class Range : BaseDATAScriptableObject
{
}

public class Wallet : BaseFieldComponent
{
}

/// <summary>
/// Score and Settings carry a mark and Wallet none; a missing one is expected on the scene's, the
/// project's or the asking GameObject's own initializer to match.
/// </summary>
[SceneInject]
public class Score : BaseFieldComponent
{
}

[ProjectInject]
public class Settings : BaseFieldComponent
{
}

public class Player : BaseComponent
{
    public Speed speed;
    public Armour armour;
    public Range range;
    public Wallet wallet;
    public int initialized;

    /// <summary>
    /// Counts its calls so the reinitialize test can see Initialize run exactly once each time.
    /// </summary>
    public override void Initialize()
    {
        initialized++;
        InitializeData(ref speed);
        InitializeData(ref armour);
        InitializeData(ref range);
        InitializeField(ref wallet);
    }
}

public class InitializerTests : SceneTest
{
    static T Data<T>(DATAInitializer initializer) where T : BaseDATAScriptableObject
    {
        var data = ScriptableObject.CreateInstance<T>();
        initializer.datas.Add(data);
        return data;
    }

    /// <summary>
    /// The initializer is added before Player, and both wake when the GameObject is activated, in
    /// the order they were added.
    /// </summary>
    static (Player player, GameObjectInitializer initializer) PlacePlayer()
    {
        var gameObject = new GameObject("player");
        gameObject.SetActive(false);
        var initializer = gameObject.AddComponent<GameObjectInitializer>();
        var player = gameObject.AddComponent<Player>();
        gameObject.SetActive(true);
        return (player, initializer);
    }

    [Fact]
    public void DataIsSearchedOnItsOwnInitializerThenTheSceneThenTheProject()
    {
        var scene = new GameObject("scene").AddComponent<SceneInitializer>();
        var gameObject = new GameObject("player");
        gameObject.SetActive(false);
        var own = gameObject.AddComponent<GameObjectInitializer>();
        var player = gameObject.AddComponent<Player>();
        // Speed sits on the own initializer and the scene, Armour on the scene and the project,
        // Range only on the project; the nearest copy must win each time.
        var speed = Data<Speed>(own);
        Data<Speed>(scene);
        var armour = Data<Armour>(scene);
        Data<Armour>(ProjectInitializer.Instance);
        var range = Data<Range>(ProjectInitializer.Instance);
        gameObject.SetActive(true);

        Assert.Same(speed, player.speed);
        Assert.Same(armour, player.armour);
        Assert.Same(range, player.range);
        Assert.Same(player.wallet, own.fields.Single());
        // No Wallet exists anywhere, so one must be made, registered in own.fields and placed on
        // the GameObject held in own.components.
        Assert.Same(own.components, player.wallet.gameObject);
    }

    [Fact]
    public void MissingFieldIsCreatedOnceWhereItsMarkSays()
    {
        var scene = new GameObject("scene").AddComponent<SceneInitializer>();
        var (player, own) = PlacePlayer();

        var score = own.GetField<Score>();
        var settings = own.GetField<Settings>();

        Assert.Same(scene.components, score.gameObject);
        Assert.Same(ProjectInitializer.Instance.components, settings.gameObject);
        Assert.Same(own.components, player.wallet.gameObject);
        Assert.Same(score, own.GetField<Score>());
        Assert.Same(settings, own.GetField<Settings>());
        Assert.Same(player.wallet, own.GetField<Wallet>());
        // Repeated GetField calls must return the first instance, so the scene holds one field,
        // not two.
        Assert.Single(scene.fields);
    }

    [Fact]
    public void EachReinitializeRunsInitializeOnce()
    {
        var (player, initializer) = PlacePlayer();
        Assert.Equal(1, player.initialized);

        for (int i = 2; i <= 4; i++)
        {
            initializer.ReinitializeChilds();
            Assert.Equal(i, player.initialized);
        }
    }

    [Fact]
    public void DependencyListFlagsEachComponentScript()
    {
        new GameObject("status").AddComponent<PlayerStatus>();
        var dependencies = ScriptableObject.CreateInstance<AllDependencies>();
        dependencies.allComponents = new[] { nameof(Score), nameof(Settings), nameof(Wallet) }.Select(x => (Object)new TextAsset { name = x }).ToList();
        var speed = new TextAsset { name = nameof(Speed) };
        dependencies.allData.Add(speed);

        // Called again by hand because CreateInstance already sent OnEnable before the lists above
        // were filled.
        dependencies.OnEnable();

        // Score is marked for the scene, Settings for the project and Wallet not at all, giving
        // the three expected flag pairs in list order.
        Assert.Equal(new[] { (true, false), (false, true), (false, false) }, dependencies.componentDependencies.Select(x => (x.scene, x.project)));
        Assert.Same(dependencies.allComponents[1], dependencies.componentDependencies[1].dependencie);
        Assert.Equal(new Object[] { speed }, dependencies.dataDependencies);
    }
}
