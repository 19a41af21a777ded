/*
 * Checks the genetic code two ways: through GeneticManager, which copies the best enemy's genes
 * onto BestEnemy when N is pressed, and directly on GeneticAlgorithm, whose next generation must
 * keep the fittest member and redraw the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneticTests : SceneTest
{
    static EnemyController Enemy(float hp, float damageToPlayer, float age)
    {
        var enemy = new GameObject("enemy").AddComponent<EnemyController>();
        enemy.hp = hp;
        enemy.damageToPlayer = damageToPlayer;
        enemy.age = age;
        enemy.thrustForce = 200;
        return enemy;
    }

    [Fact]
    public void EachNCopiesTheBestGenesOntoBestEnemy()
    {
        var manager = new GameObject("genetics").AddComponent<GeneticManager>();
        // The sums of hp and damage are 6, 11 and 10, and the test expects the 8 and 3 enemy to
        // win, so hp alone does not decide.
        manager.EnemyPopulation = new List<EnemyController> { Enemy(5, 1, 1), Enemy(8, 3, 2), Enemy(9, 1, 3) };
        manager.BestEnemy = Enemy(0, 0, 0);
        Play(1);
        Assert.Equal(0, manager.BestEnemy.hp);

        Engine.Press(KeyCode.N);
        Play(1);
        Assert.Equal((8f, 3f, 2f, 200f), (manager.BestEnemy.hp, manager.BestEnemy.damageToPlayer, manager.BestEnemy.age, manager.BestEnemy.thrustForce));

        for (int i = 0; i < 5; i++)
        {
            Engine.Press(KeyCode.N);
            Play(1);
            // Later presses must never give back a pair below that best sum of 11.
            Assert.True(manager.BestEnemy.hp + manager.BestEnemy.damageToPlayer >= 11);
        }
    }

    [Fact]
    public void EliteAreKeptAndMutationDrawsEachGeneFromItsOwnGenerator()
    {
        var random = new System.Random(1);
        // Generator i always returns i, so a redrawn gene at position i reads i; fitness reads ga
        // through the closure, which holds null until the algorithm is built below.
        var g = Enumerable.Range(0, 13).Select(i => (Func<float>)(() => i)).ToArray();
        GeneticAlgorithm<float> ga = null;
        Func<int, float> fitness = index => ga.Population[index].Genes[0];
        var population = Enumerable.Range(0, 3).Select(x => new DNA<float>(13, random, g[0], g[1], g[2], g[3], g[4], g[5], g[6], g[7], g[8], g[9], g[10], g[11], g[12], fitness, false)).ToList();
        population[0].Genes[0] = 3;
        population[1].Genes[0] = 9;
        population[2].Genes[0] = 5;
        var best = population[1];
        // The test expects ten members, the member with gene 9 kept first, and every other member
        // redrawn gene by gene.
        ga = new GeneticAlgorithm<float>(10, 13, random, g[0], g[1], g[2], g[3], g[4], g[5], g[6], g[7], g[8], g[9], g[10], g[11], g[12], fitness, 1, population, 1f);

        ga.NewGeneration();

        Assert.Same(best, ga.Population[0]);
        Assert.Equal(best.Genes, ga.BestGenes);
        Assert.Equal(10, ga.Population.Count);
        Assert.All(ga.Population.Skip(1), x => Assert.Equal(Enumerable.Range(0, 13).Select(i => (float)i), x.Genes));
    }
}
