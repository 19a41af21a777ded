/*
 * Drives StateMachineComponent over small graphs and reads what Steps logs. Each State names a
 * Steps method by its name. The tests expect a node to run its enter states and then repeat its
 * update states. A StateChange whose check type and conditions allow it should run its exit states
 * and move along its output port. The cases cover triggers, wait and instant exits, start and
 * finish checks, and bools read from a field, property or method.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brisanor.StateMachine;
using UnityEngine;
using XNode;
using Xunit;

public class Steps : MonoBehaviour
{
    public List<string> log = new List<string>();
    public bool ready;
    public bool armed;

    public bool Ready => ready;

    public bool IsReady() => ready;

    /// <summary>
    /// The routines log on different sides of their yields: Enter and Arrive log before their one
    /// yield, Patrol only after its yield, and Leave logs and then yields twice.
    /// </summary>
    public IEnumerator Enter()
    {
        log.Add("enter");
        yield return null;
    }

    public IEnumerator Patrol()
    {
        yield return null;
        log.Add("update");
    }

    public IEnumerator Leave()
    {
        log.Add("exit");
        yield return null;
        yield return null;
    }

    public IEnumerator Arrive()
    {
        log.Add("arrive");
        yield return null;
    }
}

public class StateMachineTests : SceneTest
{
    /// <summary>
    /// The state points at Steps through a TextAsset named after the type, and at the method by its
    /// name.
    /// </summary>
    static State Step(string method) => new State { objectData = new TextAsset { name = nameof(Steps) }, lockedMethodName = method };

    static StateMachineNode NewNode(StateMachineGraph graph, string enter, string update)
    {
        var node = ScriptableObject.CreateInstance<StateMachineNode>();
        node.graph = graph;
        node.enterState.states.Add(Step(enter));
        node.updateState.states.Add(Step(update));
        graph.nodes.Add(node);
        return node;
    }

    /// <summary>
    /// Start node A (Enter, then Patrol) leaves through output_0, running Leave, to B (Arrive).
    /// </summary>
    static StateMachineGraph Graph(CheckTypes check, ExitTypes exit, bool allTrue, params ConditionState[] conditions)
    {
        var graph = ScriptableObject.CreateInstance<StateMachineGraph>();
        graph.allComponents.Add(new TextAsset { name = nameof(Steps) });
        graph.triggers.Add(new StateMachineTrigger("go", false));
        var a = NewNode(graph, "Enter", "Patrol");
        var b = NewNode(graph, "Arrive", "Patrol");
        a.startNode = true;
        var change = new Node.StateChange { checkTypes = check, exitTypes = exit, allTrue = allTrue, condition = conditions.ToList() };
        change.exitState.states.Add(Step("Leave"));
        a.stateChange.Add(change);
        // Output ports are named portID plus the index of their StateChange, as the second change
        // added below uses 1; this one leads to B.
        a.ports.values.Add(new NodePort { fieldName = StateMachineStatics.portID + 0, node = a, connections = { new NodePort.Connection { node = b } } });
        return graph;
    }

    static ConditionState Condition(string displayName, string name)
    {
        // The display name carries the kind of bool read, and the theory below expects Field,
        // Property or Method to come out of it.
        var condition = new ConditionState { conditionA = new ConditionValue { conditionDisplayName = displayName, conditionName = name, conditionComponentName = nameof(Steps), comparerIndex = 1 } };
        condition.EvaluateConditionType();
        condition.EvaluateBoolType();
        return condition;
    }

    static StateMachineGraph TriggerGraph(ExitTypes exit = ExitTypes.Wait) => Graph(CheckTypes.OnUpdate, exit, false, Condition("Trigger", "go"));

    /// <summary>
    /// Components and graph are set while the GameObject is inactive, so the machine first wakes
    /// with them in place.
    /// </summary>
    static (StateMachineComponent machine, Steps steps) Run(StateMachineGraph graph, bool ready = false)
    {
        var gameObject = new GameObject("enemy");
        gameObject.SetActive(false);
        var steps = gameObject.AddComponent<Steps>();
        steps.ready = ready;
        var machine = gameObject.AddComponent<StateMachineComponent>();
        machine.components = new List<MonoBehaviour> { steps };
        machine.graph = graph;
        gameObject.SetActive(true);
        return (machine, steps);
    }

    [Fact]
    public void RunsEnterThenUpdatesThenMovesOnItsTransition()
    {
        var asset = TriggerGraph();
        var (machine, steps) = Run(asset);
        // Both machines share one graph asset; the asserts below expect each to work on its own
        // copy of the nodes and triggers, leaving the asset's link and trigger untouched.
        var (other, otherSteps) = Run(asset);
        Play(5);
        Assert.Equal(new[] { "enter", "update", "update", "update" }, steps.log);

        machine.SetTrigger("go");
        Play(4);

        // With the Wait exit, one more update is logged between exit and arrive.
        Assert.Equal(new[] { "enter", "update", "update", "update", "exit", "update", "arrive" }, steps.log);
        Assert.Same(asset.nodes[1], asset.nodes[0].ports.values[0].connections[0].node);
        Assert.NotSame(machine.graph.nodes[1], other.graph.nodes[1]);
        Assert.Same(machine.graph.nodes[1], machine.graph.currentState);
        Assert.Same(other.graph.nodes[0], other.graph.currentState);
        Assert.DoesNotContain("exit", otherSteps.log);
        Assert.False(asset.triggers[0].value);
    }

    [Fact]
    public void InstantExitCancelsTheRunningStepAndSwitchesAtOnce()
    {
        var (instant, instantSteps) = Run(TriggerGraph(ExitTypes.Instant));
        var (waiting, waitingSteps) = Run(TriggerGraph(ExitTypes.Wait));
        Play(3);
        instant.SetTrigger("go");
        waiting.SetTrigger("go");
        Play(1);

        // One frame after the trigger, Instant has already reached B while Wait is still
        // finishing; Wait logs arrive only on the fourth frame after the trigger.
        Assert.Equal(new[] { "exit", "arrive" }, instantSteps.log.TakeLast(2));
        Assert.Equal(new[] { "exit", "update" }, waitingSteps.log.TakeLast(2));
        Play(2);
        Assert.DoesNotContain("arrive", waitingSteps.log);
        Play(1);
        Assert.Equal("arrive", waitingSteps.log.Last());
    }

    [Theory]
    [InlineData(CheckTypes.OnUpdate)]
    [InlineData(CheckTypes.OnStart)]
    public void TransitionWithoutConditionsRunsItsExitOnce(CheckTypes check)
    {
        var graph = Graph(check, ExitTypes.Wait, true);
        var a = graph.nodes[0];
        var c = NewNode(graph, "Enter", "Patrol");
        a.stateChange.Add(new Node.StateChange { checkTypes = CheckTypes.OnFinish });
        a.ports.values.Add(new NodePort { fieldName = StateMachineStatics.portID + 1, node = a, connections = { new NodePort.Connection { node = c } } });
        var (machine, steps) = Run(graph);
        Play(3);
        // The exact log shows that A's Enter never logs, Leave runs once, and the OnFinish change
        // to C, which has no conditions, is never taken.
        Assert.Equal(new[] { "exit", "arrive" }, steps.log);
    }

    [Fact]
    public void TriggersReachOneMachineOrEveryLiveOne()
    {
        var (machine, steps) = Run(TriggerGraph());
        var (other, otherSteps) = Run(TriggerGraph());
        var (gone, goneSteps) = Run(TriggerGraph());
        // Destroyed before any frame, so it must not be listed among the manager's machines.
        Object.Destroy(gone.gameObject);
        Play(3);

        machine.SetTrigger("go");
        // Reset before any frame runs, so the trigger is never seen.
        machine.ResetTrigger("go");
        Play(4);
        Assert.DoesNotContain("exit", steps.log);

        machine.SetGlobalTrigger("go");
        Play(1);
        Assert.Contains("exit", steps.log);
        Assert.Contains("exit", otherSteps.log);
        // The machine's own trigger must be back to false after the transition.
        Assert.False(machine.graph.triggers[0].value);
        Assert.DoesNotContain(gone, StateMachineManager.Instance.allStateMachines);

        other.SetGlobalTrigger("go");
        // A global trigger set from another machine must reach this machine's copy at once,
        // without a frame.
        Assert.True(machine.graph.triggers[0].value);
        other.ResetGlobalTrigger("go");
        Assert.False(machine.graph.triggers[0].value);
    }

    [Theory]
    [InlineData("Steps/ready (Field Boolean)", "ready", BoolTypes.Field)]
    [InlineData("Steps/Ready (Property Boolean)", "Ready", BoolTypes.Property)]
    [InlineData("Steps/IsReady (Method Boolean)", "IsReady", BoolTypes.Method)]
    public void ConditionsReadTheComponentsBool(string displayName, string name, BoolTypes kind)
    {
        var condition = Condition(displayName, name);
        Assert.Equal(kind, condition.conditionA.boolType);
        Assert.Equal(VarTypes.Bool, condition.conditionA.varType);
        // Instant exit: once ready turns true, arrive must be logged within one frame.
        var (machine, steps) = Run(Graph(CheckTypes.OnUpdate, ExitTypes.Instant, false, condition));
        Play(3);
        Assert.DoesNotContain("exit", steps.log);

        steps.ready = true;
        Play(1);
        Assert.Contains("arrive", steps.log);
    }

    [Fact]
    public void AllTrueNeedsEveryConditionAndOtherwiseAnyOne()
    {
        var (all, allSteps) = Run(Graph(CheckTypes.OnUpdate, ExitTypes.Instant, true, Condition("Field Boolean", "ready"), Condition("Field Boolean", "armed")));
        var (any, anySteps) = Run(Graph(CheckTypes.OnUpdate, ExitTypes.Instant, false, Condition("Field Boolean", "ready"), Condition("Field Boolean", "armed")));
        allSteps.ready = anySteps.ready = true;
        // With only ready true, the all-true machine must wait and the any-one machine must move.
        Play(2);
        Assert.DoesNotContain("arrive", allSteps.log);
        Assert.Contains("arrive", anySteps.log);

        allSteps.armed = true;
        Play(1);
        Assert.Contains("arrive", allSteps.log);
    }

    [Theory]
    [InlineData(CheckTypes.OnStart, new[] { "exit", "arrive" })]
    [InlineData(CheckTypes.OnFinish, new[] { "enter", "exit", "arrive" })]
    public void StartAndFinishChecksFireAroundTheEnterSteps(CheckTypes check, string[] expected)
    {
        // ready is already true; OnStart must leave before Enter logs, and OnFinish only after it.
        var (machine, steps) = Run(Graph(check, ExitTypes.Wait, false, Condition("Field Boolean", "ready")), true);
        Play(5);
        Assert.Equal(expected, steps.log.Take(expected.Length));
    }
}
