/*
 * Evolves sets of enemy stats with a generic genetic algorithm over float genes. On start it
 * builds one DNA per scene enemy, copies that enemy's stats into its genes, and passes that list,
 * the per-gene generators, the fitness callback and the tuning values to the algorithm. Each press
 * of N runs one generation and writes the best genes onto a single enemy. CreateGenes and
 * Gene2Enemy use the same gene order: index 0 is hp, 11 is damageToPlayer, 12 is age.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneticManager : MonoBehaviour
{
    public List<EnemyController> EnemyPopulation;

    /// <summary>
    /// Starting population built by CreateGenes; its count follows EnemyPopulation, not
    /// populationSize.
    /// </summary>
    private List<DNA<float>> EnemyDNAPop;
    /// <summary>
    /// Gene2Enemy writes into this without a null check, so it needs a value before N is pressed.
    /// </summary>
    public EnemyController BestEnemy;

    private GeneticAlgorithm<float> ga;
    private System.Random random;

    [Header("Genetic Algorithm")]
    [SerializeField] private float[] options = new float[13];

    [SerializeField] private int populationSize = 200;
    [SerializeField] private float mutationRate = 0.01f;
    [SerializeField] private int elitism = 5;

    private void Start()
    {
        random = new System.Random();
        // Must run before the algorithm is built, because the list it fills is passed into the
        // constructor.
        CreateGenes();
        // The generators are passed in gene order, GetRandomFloat through GetRandomFloat12,
        // matching the field order in Gene2Enemy.
        ga = new GeneticAlgorithm<float>(
            populationSize, options.Length, random,
            GetRandomFloat, GetRandomFloat1, GetRandomFloat2, GetRandomFloat3,
            GetRandomFloat4, GetRandomFloat5, GetRandomFloat6, GetRandomFloat7,
            GetRandomFloat8, GetRandomFloat9, GetRandomFloat10, GetRandomFloat11, GetRandomFloat12,
            FitnessFunction, elitism, EnemyDNAPop, mutationRate);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            ga.NewGeneration();
            Gene2Enemy(ga.BestGenes);
        }
    }

    /// <summary>
    /// Reads fixed indices 0 to 12, so the array needs at least 13 entries.
    /// </summary>
    private void Gene2Enemy(float[] gene)
    {
        BestEnemy.hp = gene[0];
        BestEnemy.maxTravelDist = gene[1];
        BestEnemy.thrustForce = gene[2];
        BestEnemy.movDuration = gene[3];
        BestEnemy.rotDuration = gene[4];
        BestEnemy.flankRate = gene[5];
        BestEnemy.maxVariance = gene[6];
        BestEnemy.minVariance = gene[7];
        BestEnemy.bulletSpeed = gene[8];
        BestEnemy.bulletTravelDist = gene[9];
        BestEnemy.bulletDamage = gene[10];
        BestEnemy.damageToPlayer = gene[11];
        BestEnemy.age = gene[12];
    }

    private float GetRandomFloat()
    {
        // Returns 0, while every other generator draws from a fixed range.
        return 0.0f;
    }

    private float GetRandomFloat1()
    {
        // The float overload of Range includes both ends, so values lie from 0.1 to 5.0 inclusive.
        return UnityEngine.Random.Range(0.1f, 5.0f);
    }

    private float GetRandomFloat2()
    {
        return UnityEngine.Random.Range(0.1f, 1.0f);
    }

    private float GetRandomFloat3()
    {
        return UnityEngine.Random.Range(100.0f, 800.0f);
    }   

    private float GetRandomFloat4()
    {
        return UnityEngine.Random.Range(0.1f, 1.0f);
    }

    private float GetRandomFloat5()
    {
        return UnityEngine.Random.Range(0.1f, 1.0f);
    }

    private float GetRandomFloat6()
    {
        return UnityEngine.Random.Range(1.0f, 5.0f);
    }

    private float GetRandomFloat7()
    {
        return UnityEngine.Random.Range(0.1f, 1.0f);
    }

    private float GetRandomFloat8()
    {
        return UnityEngine.Random.Range(0.1f, 2.9f);
    }

    private float GetRandomFloat9()
    {
        return UnityEngine.Random.Range(0.1f, 2.9f);
    }

    private float GetRandomFloat10()
    {
        return UnityEngine.Random.Range(0.1f, 2.9f);
    }

    private float GetRandomFloat11()
    {
        return UnityEngine.Random.Range(0.1f, 2.9f);
    }

    private float GetRandomFloat12()
    {
        return UnityEngine.Random.Range(0.1f, 2.9f);
    }

    /// <summary>
    /// Scores the DNA at this population index. The score is 0 when gene 0 (hp) is not positive,
    /// and otherwise hp plus gene 11 (damageToPlayer). For example, hp 3 and damage 1.5 give 4.5,
    /// and hp 0 gives 0 whatever the damage.
    /// </summary>
    private float FitnessFunction(int index)
    {
        DNA<float> dna = ga.Population[index];
        if (dna.Genes[0] <= 0)
        {
            return 0;
        }

        return dna.Genes[0] + dna.Genes[11];
    }

    private void CreateGenes()
    {
        EnemyDNAPop = new List<DNA<float>>();

        for (int i = 0; i < EnemyPopulation.Count; i++)
        {
            // Each DNA gets the same generators and fitness callback as the algorithm. Its genes
            // are then overwritten below with this enemy's current stats.
            EnemyDNAPop.Add(new DNA<float>(options.Length, random, GetRandomFloat, GetRandomFloat1, GetRandomFloat2, GetRandomFloat3,
            GetRandomFloat4, GetRandomFloat5, GetRandomFloat6, GetRandomFloat7,
            GetRandomFloat8, GetRandomFloat9, GetRandomFloat10, GetRandomFloat11, GetRandomFloat12, FitnessFunction, false));

            for (int j = 0; j < options.Length; j++)
            {
                // Each index maps to the same field that Gene2Enemy writes back. An index above 12
                // matches no case and keeps whatever the DNA constructor set.
                switch (j)
                {
                    case 0:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].hp;
                        break;
                    case 1:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].maxTravelDist;
                        break;
                    case 2:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].thrustForce;
                        break;
                    case 3:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].movDuration;
                        break;
                    case 4:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].rotDuration;
                        break;
                    case 5:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].flankRate;
                        break;
                    case 6:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].maxVariance;
                        break;
                    case 7:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].minVariance;
                        break;
                    case 8:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].bulletSpeed;
                        break;
                    case 9:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].bulletTravelDist;
                        break;
                    case 10:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].bulletDamage;
                        break;
                    case 11:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].damageToPlayer;
                        break;
                    case 12:
                        EnemyDNAPop[i].Genes[j] = EnemyPopulation[i].age;
                        break;
                }
            }

        }
    }
}
