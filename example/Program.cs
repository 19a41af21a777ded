/*
 * Builds scene one from the example's own classes: an enemy run by a two-node state machine, a
 * genetic manager with three enemies, initializers feeding a hero, a coin pool, a dependency table
 * and audio. It then plays 100 frames, pressing N and firing the alert trigger at set frames.
 * Scene two loads, adds a second music object, mutes the music singleton and plays ten more
 * frames. The local functions at the end build the enemies, the music objects and the enemy graph.
 */
using System.Collections.Generic;
using System.Linq;
using Brisanor.Extensions.Initializer;
using Brisanor.Extensions.Pool;
using Brisanor.StateMachine;
using UnityEngine;
using XNode;

// Plays the engine's part: builds one scene from the scripts' own classes, plays about ten seconds of
// frames, then loads a second scene.

Debug.Log("== scene 1");
var enemy = new GameObject("enemy");
// The enemy stays inactive until its components list and graph are set, so the components awake on
// SetActive(true) with both already in place.
enemy.SetActive(false);
var steps = enemy.AddComponent<EnemySteps>();
var machine = enemy.AddComponent<StateMachineComponent>();
machine.components = new List<MonoBehaviour> { steps };
machine.graph = EnemyGraph();
enemy.SetActive(true);

var genetics = new GameObject("genetics").AddComponent<GeneticManager>();
// Enemy sets thrustForce to 100 + hp * 10, so these three get 200, 160 and 220, and the zero-stat
// BestEnemy starts at 100.
genetics.EnemyPopulation = new List<EnemyController> { Enemy(10, 1), Enemy(6, 4), Enemy(12, 2) };
genetics.BestEnemy = Enemy(0, 0);

var sceneInitializer = new GameObject("scene initializer").AddComponent<SceneInitializer>();
sceneInitializer.datas.Add(ScriptableObject.CreateInstance<LevelData>());
var heroObject = new GameObject("hero");
heroObject.SetActive(false);
heroObject.AddComponent<GameObjectInitializer>().datas.Add(ScriptableObject.CreateInstance<HeroData>());
var hero = heroObject.AddComponent<Hero>();
heroObject.SetActive(true);
// ProjectInitializer.Instance finds or creates the project initializer, so this check works
// although the scene builds none.
Debug.Log($"hero: score held by the scene initializer: {sceneInitializer.fields.Contains(hero.score)}, options by the project initializer: {ProjectInitializer.Instance.fields.Contains(hero.options)}");

var coin = new GameObject("coin");
coin.SetActive(false);
coin.AddComponent<Coin>();
var pool = new CoinPool { poolObject = coin };
pool.Construct(null, new MemoryPoolSettings { initialSize = 2, expandMethod = PoolExpandMethods.Double });
PrintPool("built");
// Three spawns against an initialSize of 2, so the next print shows what the Double expand method
// did.
var coins = new[] { 5, 10, 20 }.Select(x => pool.Spawn(x)).ToList();
PrintPool("3 spawned, values " + string.Join(" ", coins.Select(x => x.value)));
pool.Despawn(coins[0]);
pool.DespawnLast();
PrintPool("2 despawned");

var dependencies = ScriptableObject.CreateInstance<AllDependencies>();
dependencies.allComponents = new[] { "EnemySteps", "Hero", "Score", "Options", "Coin" }.Select(x => (Object)new TextAsset { name = x }).ToList();
dependencies.allData = new[] { "HeroData", "LevelData" }.Select(x => (Object)new TextAsset { name = x }).ToList();
// The lists are filled after CreateInstance, so OnEnable is called by hand to build the dependency
// rows from them.
dependencies.OnEnable();
foreach (var row in dependencies.componentDependencies)
{
    Debug.Log($"dependency: {row.dependencie.name} project {row.project} scene {row.scene}");
}
Debug.Log("dependency data: " + string.Join(", ", dependencies.dataDependencies.Select(x => x.name)));

var audio = new GameObject("audio");
audio.SetActive(false);
var audioManager = audio.AddComponent<AudioManager>();
audioManager.events.source = audio.AddComponent<AudioSource>();
audioManager.events.clips = new[] { 1, 2, 3 }.Select(x => new AudioClip { name = "bubbles" + x }).ToArray();
audio.SetActive(true);
var fish = new GameObject("fish");
fish.AddComponent<ParticleSystem>();
var bubbles = fish.AddComponent<RandomBubbles>();
Music("title");
new GameObject("player").AddComponent<PlayerStatus>();

for (int frame = 1; frame <= 100; frame++)
{
    // From frame 35 the patrol node's OnUpdate check sees the alert trigger; with ExitTypes.Wait
    // the Alarm step runs before Chase starts.
    if (frame == 35)
    {
        Debug.Log("-- the player is seen: trigger alert");
        machine.SetTrigger("alert");
    }
    // Pressed before the frame because Frame clears pressed keys at its end, so
    // Input.GetKeyDown(KeyCode.N) is true only in that frame's Updates: frames 25, 50, 75 and 100.
    if (frame % 25 == 0)
    {
        Engine.Press(KeyCode.N);
    }
    if (frame == 80)
    {
        bubbles.BubbleBubbleBubbles();
    }
    // Each frame lasts 0.1 seconds, so Wait(1f) in EnemySteps spans about ten frames.
    Engine.Frame(0.1f);
    if (frame % 25 == 0)
    {
        var best = genetics.BestEnemy;
        Debug.Log($"genetics: best enemy hp {best.hp}, damageToPlayer {best.damageToPlayer}, thrustForce {best.thrustForce}, age {best.age}");
    }
}

Debug.Log("== scene 2");
// Everything not kept by DontDestroyOnLoad, with the GameObjects under it, is destroyed here.
Engine.LoadScene();
Music("game");
MusicSingleton.Instance.mute = true;
for (int frame = 1; frame <= 10; frame++)
{
    Engine.Frame(0.1f);
}
Debug.Log($"music: {MusicSingleton.Instance.source.clip.name} muted, volume {MusicSingleton.Instance.source.volume}");
Engine.EndPlay();

void PrintPool(string what)
{
    Debug.Log($"pool: {what}: {pool.NumActive} active, {pool.NumInactive} inactive, {pool.NumTotal} total");
}

EnemyController Enemy(float hp, float damageToPlayer)
{
    var enemyController = new GameObject("enemy " + hp).AddComponent<EnemyController>();
    enemyController.hp = hp;
    enemyController.damageToPlayer = damageToPlayer;
    enemyController.thrustForce = 100 + hp * 10;
    return enemyController;
}

void Music(string clip)
{
    var music = new GameObject("music");
    music.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
    music.AddComponent<MusicSingleton>();
}

State Step(string method)
{
    // A step names a coroutine of EnemySteps by class name and method; the same class name is
    // listed in graph.allComponents, and the component itself is in machine.components.
    return new State { objectData = new TextAsset { name = nameof(EnemySteps) }, lockedMethodName = method };
}

StateMachineNode Node(StateMachineGraph graph, string enter, string update)
{
    var node = ScriptableObject.CreateInstance<StateMachineNode>();
    node.graph = graph;
    node.enterState.states.Add(Step(enter));
    node.updateState.states.Add(Step(update));
    graph.nodes.Add(node);
    return node;
}

// Patrol leaves on the trigger "alert", sounding the alarm, for Chase.
StateMachineGraph EnemyGraph()
{
    var graph = ScriptableObject.CreateInstance<StateMachineGraph>();
    graph.allComponents.Add(new TextAsset { name = nameof(EnemySteps) });
    graph.triggers.Add(new StateMachineTrigger("alert", false));
    var patrol = Node(graph, "Wake", "Patrol");
    var chase = Node(graph, "Charge", "Chase");
    patrol.startNode = true;
    var alert = new ConditionState { conditionA = new ConditionValue { conditionDisplayName = "alert (Trigger)", conditionName = "alert" } };
    alert.EvaluateConditionType();
    alert.EvaluateBoolType();
    var change = new Node.StateChange { checkTypes = CheckTypes.OnUpdate, exitTypes = ExitTypes.Wait, condition = { alert } };
    change.exitState.states.Add(Step("Alarm"));
    patrol.stateChange.Add(change);
    // The port is named portID plus 0, the index of patrol's only StateChange, and its connection
    // points to chase as the node that change leads to.
    patrol.ports.values.Add(new NodePort { fieldName = StateMachineStatics.portID + 0, node = patrol, connections = { new NodePort.Connection { node = chase } } });
    return graph;
}
