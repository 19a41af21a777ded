/*
 * Holds one candidate's genes and fitness for GeneticAlgorithm, with one random generator per gene
 * position. Fitness is set only by CalculateFitness, which passes the DNA's population index to
 * the shared fitness function. Crossover clones this DNA, so the child shares random, generators
 * and fitness function and keeps this parent's Fitness until it is recalculated.
 */
using System;

/// <summary>
/// Genes of one individual; gene i is always drawn from generator i.
/// </summary>
public class DNA<T>
{
    public T[] Genes { get; private set; }
    public float Fitness { get; private set; }

    private System.Random random;
    private Func<T>[] getRandomGenes;
    private Func<int, float> fitnessFunction;

    public DNA(int size, System.Random random,
        Func<T> getRandomGene, Func<T> getRandomGene1, Func<T> getRandomGene2, Func<T> getRandomGene3,
        Func<T> getRandomGene4, Func<T> getRandomGene5, Func<T> getRandomGene6, Func<T> getRandomGene7,
        Func<T> getRandomGene8, Func<T> getRandomGene9, Func<T> getRandomGene10, Func<T> getRandomGene11, Func<T> getRandomGene12,
        Func<int, float> fitnessFunction, bool shouldInitGenes)
    {
        // size may be at most 13, the number of generators; a larger size makes the fill or Mutate
        // index past them.
        Genes = new T[size];
        this.random = random;
        getRandomGenes = new[] { getRandomGene, getRandomGene1, getRandomGene2, getRandomGene3,
            getRandomGene4, getRandomGene5, getRandomGene6, getRandomGene7,
            getRandomGene8, getRandomGene9, getRandomGene10, getRandomGene11, getRandomGene12 };
        this.fitnessFunction = fitnessFunction;

        // Without shouldInitGenes the genes keep default(T) until set.
        if (shouldInitGenes)
        {
            for (int i = 0; i < Genes.Length; i++)
            {
                Genes[i] = getRandomGenes[i]();
            }
        }
    }

    /// <summary>
    /// index is this DNA's place in the algorithm's Population, which the fitness function reads.
    /// </summary>
    public float CalculateFitness(int index)
    {
        Fitness = fitnessFunction(index);
        return Fitness;
    }

    public DNA<T> Crossover(DNA<T> otherParent)
    {
        var child = (DNA<T>)MemberwiseClone();
        child.Genes = new T[Genes.Length];

        for (int i = 0; i < Genes.Length; i++)
        {
            // Even odds per gene: NextDouble below 0.5 takes this parent's gene.
            child.Genes[i] = random.NextDouble() < 0.5 ? Genes[i] : otherParent.Genes[i];
        }

        return child;
    }

    public void Mutate(float mutationRate)
    {
        for (int i = 0; i < Genes.Length; i++)
        {
            // mutationRate 0 changes nothing and 1 redraws every gene; at 0.1 each gene is redrawn
            // about one time in ten.
            if (random.NextDouble() < mutationRate)
            {
                Genes[i] = getRandomGenes[i]();
            }
        }
    }
}
