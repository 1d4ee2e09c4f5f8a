/*
 * Tests check single parts with fixed inputs: a new Creature's shape, the ranges that mutations
 * keep, NeuralNet's layer sizes and output bounds, and the targets, scale and friction of Muscle
 * and Neuron. MuscleOnGround builds a muscle of length 4 between two neurons on the ground, and
 * Weights flattens every neuron's network so that EvolveNeuron's changes can be compared weight by
 * weight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//The rules that evolving and watching a creature rest on, part by part
public class Rules
{
    [Fact]
    public void NewCreatureHasThreeToSixJoinedNeuronsOnTheGround()
    {
        for (int i = 0; i < 100; i++)
        {
            Creature c = new Creature();
            // Each neuron joins at least one muscle, the lowest neuron is at y 0, and InputAmount
            // is 4 per neuron plus 2: 5 neurons give 22.
            Assert.InRange(c.Neurons.Count, 3, 6);
            Assert.All(c.Neurons, n => Assert.NotEmpty(n.ConnectedMuscles));
            Assert.Equal(0, c.Neurons.Min(n => n.position.y));
            Assert.Equal(c.Neurons.Count * 4 + 2, c.InputAmount);
        }
    }

    [Fact]
    public void MutationsKeepTheirBounds()
    {
        // Mutations are random, so the bounds are tried on 100 creatures.
        for (int i = 0; i < 100; i++)
        {
            Creature c = new Creature();
            c.MutateNeurons();
            Assert.All(c.Neurons, n => Assert.InRange(n.Friction, 20, 60));
            c.MutateRigidness();
            Assert.All(c.Muscles, m => Assert.InRange(m.Rigidness, 1, 50));

            float[] before = Weights(c);
            c.EvolveNeuron();
            float[] after = Weights(c);
            // Weights keep the same order before and after, so each moves by at most 1, with slack
            // for float rounding.
            Assert.All(before.Zip(after), w => Assert.InRange(w.Second - w.First, -1.0001f, 1.0001f));
        }
    }

    private static float[] Weights(Creature c)
    {
        // Neurons, then layers, then weight arrays, flattened in that order.
        return c.Neurons.SelectMany(n => n.NNet.ArrayOfLayers).SelectMany(l => l).SelectMany(w => w).ToArray();
    }

    [Fact]
    public void NeuralNetLayersFollowTheCounts()
    {
        NeuralNet net = new NeuralNet(new[] { 3, 5 }, 2, 7);
        Assert.Equal(new[] { 3, 5 }, net.ArrayOfLayers.Select(l => l.Length));
        // First-layer weight arrays take the third argument, 7; each later layer's take the number
        // of neurons in the layer before, 3.
        Assert.All(net.ArrayOfLayers[0], w => Assert.Equal(7, w.Length));
        Assert.All(net.ArrayOfLayers[1], w => Assert.Equal(3, w.Length));
        // Starting weights lie within -2 to 2, with slack above 2.
        Assert.All(net.ArrayOfLayers.SelectMany(l => l).SelectMany(w => w), w => Assert.InRange(w, -2, 2.01f));
    }

    [Fact]
    public void MultiplyInputsIsBoundedAndZeroForZeroInputs()
    {
        NeuralNet net = new NeuralNet(new[] { 1 }, 2, 3);
        // Zero inputs give 0 whatever the weights; large inputs and weights still give a value
        // within -1 to 1.
        Assert.Equal(0, net.MultiplyInputs(new float[3], new[] { 1f, -2f, 2f }));
        Assert.InRange(net.MultiplyInputs(new[] { 1000f, 1000f }, new[] { 2f, 2f }), -1, 1);
        Assert.InRange(net.MultiplyInputs(new[] { -1000f, 1000f }, new[] { 2f, -2f }), -1, 1);
    }

    private static Muscle MuscleOnGround()
    {
        // The two neurons stand 4 apart on the x axis at height 0.
        Neuron a = new Neuron(new Vector3(0, 0, 0), 0, 14);
        Neuron b = new Neuron(new Vector3(4, 0, 0), 0, 14);
        b.Index = 1;
        return new Muscle(a, b);
    }

    [Fact]
    public void ScaleFactorIsOneAtOneAndStaysWithinHalfAndOneAndAHalf()
    {
        Muscle m = MuscleOnGround();
        m.SetScaleFactor(1);
        // An input of 1 gives a scale of exactly 1, and inputs from -1000 to 1000 stay within 0.5
        // to 1.5.
        Assert.Equal(1, m.ScaleFactor);
        foreach (float input in new[] { -1000f, -3f, 5f, 1000f })
        {
            m.SetScaleFactor(input);
            Assert.InRange(m.ScaleFactor, 0.5f, 1.5f);
        }
    }

    [Fact]
    public void MuscleTargetIsHalfItsLengthFromItsMiddleAndNeverBelowTheGround()
    {
        Muscle m = MuscleOnGround();
        Vector3 above = m.CalculateTarget(new Vector3(2, 5, 0));
        // From the middle (2, 0), a point above gives a target 2 up, half the length of 4; a point
        // below is held at y 0.
        Assert.Equal((2f, 2f), (above.x, above.y));
        Vector3 below = m.CalculateTarget(new Vector3(2, -5, 0));
        Assert.Equal((2f, 0f), (below.x, below.y));
    }

    [Fact]
    public void NeuronTargetIsTheMeanLessItsPositionAndRigidnessTheMeanPerHundred()
    {
        Neuron n = new Neuron(new Vector3(1, 2, 3), 0, 14);
        Vector3 target = n.FindTarget(new List<Vector3> { new Vector3(2, 2, 2), new Vector3(4, 6, 8) });
        // The mean (3, 4, 5) less the position (1, 2, 3) gives 2 in x and y, and z comes out 0.
        Assert.Equal((2f, 2f, 0f), (target.x, target.y, target.z));
        // Rigidness 10 and 30 have a mean of 20, and per hundred that is 0.2.
        Assert.Equal(0.2, n.FindRigidness(new List<float> { 10, 30 }), 6);
    }

    [Fact]
    public void FrictionHoldsANeuronOnTheGround()
    {
        Neuron n = new Neuron(new Vector3(3, 0, 0), 0, 14);
        n.velocity = new Vector3(1, 0, 0);
        n.UpdateNeuron();
        // A neuron on the ground moving sideways at 1 stays at x 3 after an update.
        Assert.Equal((3f, 0f), (n.position.x, n.position.y));
    }
}
