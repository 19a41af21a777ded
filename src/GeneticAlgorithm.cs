/*
 * Runs generations over a list of DNA: NewGeneration scores every DNA, sorts the list best first,
 * copies the top elitism into a new list and fills it to populationSize with mutated crossover
 * children of roulette-chosen parents. BestGenes is the gene array of the best DNA from the last
 * scoring.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Each generation keeps the elitism fittest DNA and fills the rest with mutated children of parents
/// drawn in proportion to their fitness.
/// </summary>
public class GeneticAlgorithm<T>
{
    public List<DNA<T>> Population { get; private set; }
    public T[] BestGenes { get; private set; }

    private int populationSize;
    private int elitism;
    private float mutationRate;
    private float fitnessSum;
    private System.Random random;

    public GeneticAlgorithm(int populationSize, int dnaSize, System.Random random,
        Func<T> getRandomGene, Func<T> getRandomGene1, Func<T> getRandomGene2, Func<T> getRandomGene3,
        Func<T> getRandomGene4, Func<T> getRandomGene5, Func<T> getRandomGene6, Func<T> getRandomGene7,
        Func<T> getRandomGene8, Func<T> getRandomGene9, Func<T> getRandomGene10, Func<T> getRandomGene11, Func<T> getRandomGene12,
        Func<int, float> fitnessFunction, int elitism, List<DNA<T>> population, float mutationRate)
    {
        this.populationSize = populationSize;
        this.random = random;
        this.elitism = elitism;
        this.mutationRate = mutationRate;
        // This is the caller's list itself, not a copy, so the first NewGeneration sorts it in
        // place; later generations replace Population with new lists.
        Population = population;
        BestGenes = new T[dnaSize];
    }

    public void NewGeneration()
    {
        CalculateFitness();
        Population.Sort((a, b) => b.Fitness.CompareTo(a.Fitness));

        var newPopulation = new List<DNA<T>>();

        for (int i = 0; i < populationSize; i++)
        {
            // Elites are kept unmutated; with elitism 2 and populationSize 10, places 2 to 9 are
            // children.
            if (i < elitism && i < Population.Count)
            {
                newPopulation.Add(Population[i]);
            }
            else
            {
                var child = ChooseParent().Crossover(ChooseParent());
                child.Mutate(mutationRate);
                newPopulation.Add(child);
            }
        }

        Population = newPopulation;
    }

    private void CalculateFitness()
    {
        fitnessSum = 0;
        // Needs at least one DNA. Scoring runs before the sort, so each index the fitness function
        // gets is the DNA's place before this generation's sort.
        var best = Population[0];

        for (int i = 0; i < Population.Count; i++)
        {
            fitnessSum += Population[i].CalculateFitness(i);

            if (Population[i].Fitness > best.Fitness)
            {
                best = Population[i];
            }
        }

        BestGenes = best.Genes;
    }

    private DNA<T> ChooseParent()
    {
        // Roulette pick: with fitnesses 3 and 1 the sum is 4, and a draw below 3 picks the first
        // DNA, 75% of the time. If every fitness is 0, no DNA is picked in the loop and the
        // fallback draws uniformly.
        double randomNumber = random.NextDouble() * fitnessSum;

        foreach (var dna in Population)
        {
            if (randomNumber < dna.Fitness)
            {
                return dna;
            }

            randomNumber -= dna.Fitness;
        }

        return Population[random.Next(Population.Count)];
    }
}
