/*
 * Tests evolve the Controller of a Scene with data size 10, calling EvolveActive until
 * CurrentCycle reaches a count, then check FitnessOverTime and CreaturesOverTime. Score walks a
 * copy of a kept creature for the lifetime so its rounded fitness can be set against the recorded
 * figures.
 */
using System.Linq;
using UnityEngine;
using Xunit;

//Evolving through the Controller as the program starts it
public class Evolution
{
    private static Controller Generations(int count)
    {
        Controller c = new Scene(10).Controller;
        while (c.CurrentCycle < count)
        {
            c.EvolveActive();
        }
        return c;
    }

    //Fitness as Evolve scores it and KillAndEvolve records it
    private static float Score(Creature creature, float lifeTime)
    {
        Creature c = creature.Copy();
        // One update per whole step of lifeTime: a LifeTime of 5.5 gives 6 updates, as x runs 0 to
        // 5.
        for (float x = 0; x < lifeTime; x++)
        {
            c.UpdateCreature();
        }
        // Divides by 5 and rounds to two places: a Fitness of 12.345 gives 2.469, then 247 / 100 =
        // 2.47.
        return Mathf.Round(c.Fitness / 5 * 100) / 100;
    }

    [Fact]
    public void OneGenerationRecordsItsFiguresAndCreatures()
    {
        Controller c = Generations(1);
        // Least, median and most fitness sit in x, y and z, in rising order.
        Vector3 figures = Assert.Single(c.FitnessOverTime);
        Assert.True(figures.x <= figures.y && figures.y <= figures.z);
        Creature[] kept = Assert.Single(c.CreaturesOverTime);
        float[] scores = kept.Select(k => Score(k, c.LifeTime)).ToArray();
        Assert.Equal(3, scores.Length);
        // The three kept creatures come least, median, most fit, matching x, a value between, and
        // z.
        Assert.Equal(figures.x, scores[0]);
        Assert.InRange(scores[1], figures.x, figures.z);
        Assert.Equal(figures.z, scores[2]);
    }

    [Fact]
    public void ACopyOfACopyWalksAsTheOriginal()
    {
        // New creatures differ, so twenty are tried.
        for (int i = 0; i < 20; i++)
        {
            Creature original = new Creature();
            Creature copy = original.Copy().Copy();
            for (int step = 0; step < 100; step++)
            {
                original.UpdateCreature();
                copy.UpdateCreature();
            }
            Assert.Equal(original.Fitness, copy.Fitness);
            Assert.Equal(original.Neurons.Select(n => (n.position.x, n.position.y)), copy.Neurons.Select(n => (n.position.x, n.position.y)));
        }
    }

    [Fact]
    public void MostFitNeverDrops()
    {
        Controller c = Generations(5);
        for (int i = 1; i < 5; i++)
        {
            // The most fit figure may stay level but never falls between generations.
            Assert.True(c.FitnessOverTime[i].z >= c.FitnessOverTime[i - 1].z);
        }
    }
}
