/*
 * Moves one node of a creature each step using what its muscles posted. UpdateNeuron first runs
 * the node's own NeuralNet on the inputs set by ChangeInputs and gives the result to every
 * connected muscle as its length scale. It then applies gravity or ground friction and steers
 * velocity toward the mean of the posted targets. Finally it advances by a fraction set by the
 * mean posted rigidness and clears both lists for the next step.
 */
using System.Collections.Generic;
using UnityEngine;

public class Neuron 
{
    public float[] Inputs;
    public List<Muscle> ConnectedMuscles = new List<Muscle>();
    public List<Vector3> Targets = new List<Vector3>();
    public List<float> Rigidness = new List<float>();
    public Vector3 velocity;

    //Neural Network
    public NeuralNet NNet;
    //Variables
    public int[] NetLayerCounts;
    public float NetRange = 2f;

    public int Index;
    private float FrictionMax = 60f;
    public float Friction;

    public Vector3 startPosition;
    public Vector3 position;
    public float GroundLocation;

    public Neuron(Vector3 StartPosition, float GroundY, int InputCount)
    {
        Friction = UnityEngine.Random.Range(20f, FrictionMax + 1);
        Inputs = new float[InputCount];
        Targets.Add(position);
        startPosition = StartPosition;
        position = StartPosition;
        // One to three layers of 1 to 9 nodes each, since int Random.Range excludes the top bound.
        NetLayerCounts = new int[UnityEngine.Random.Range(1, 4)];
        for (int i = 0; i < NetLayerCounts.Length; i++)
        {
            NetLayerCounts[i] = UnityEngine.Random.Range(1, 10);
        }
        GroundLocation = GroundY;
        NNet = new NeuralNet(NetLayerCounts, NetRange, InputCount);
    }

    public void UpdateNeuron()
    {
        //Set all muscle target positon changes
        foreach (Muscle m in ConnectedMuscles)
        {
            // All muscles of this neuron get the same value; a muscle shared by two neurons keeps
            // the value set by whichever neuron updates last.
            m.SetScaleFactor(NNet.CalculateNetwork(Inputs));
        }
        //Addition gravity to position
        if (position.y > GroundLocation)
        {
            //Check if at ground
            if (position.y > 0.2f)
            {
                // Above 0.2, gravity adds 0.2 of downward speed per step; between ground and 0.2,
                // the neuron snaps to 0.
                velocity -= Vector3.up / 5;
            }
            else
            {
                position.y = 0;
            }
        }
        else
        {   
            //At ground polish
            position.y = 0;
            // A grounded neuron adds its friction as a negative entry, lowering the mean rigidness
            // and so how far it moves, e.g. muscles of 30 and 40 with friction 50 give
            // (30+40-50)/3/100 ≈ 0.067.
            Rigidness.Add(-Friction);

        }

        velocity += FindTarget(Targets);
        // Caps speed at 1 unit per step.
        if(velocity.magnitude > 1)
        {
            velocity = velocity.normalized;
        }
        // Vector3.Lerp clamps t to 0..1, so a negative mean rigidness leaves the neuron where it
        // is.
        position = Vector3.Lerp(position, position + velocity, (float)FindRigidness(Rigidness));
        position = new Vector3(position.x, position.y, 0);
        Targets.Clear();
        Rigidness.Clear();
        Targets = new List<Vector3>();
        Rigidness = new List<float>();
    }

    public double FindRigidness(List<float> InputRigidness)
    {
        //Find average of rigidness
        
        float newFloat = 0;

        foreach (float count in InputRigidness)
        {
            newFloat += count;
        }
        return newFloat / InputRigidness.Count / 100;
    }
    

    public Vector3 FindTarget(List<Vector3> InputVectors)
    {
        // Find mid point of inputs from the muscles
        Vector3 newVector = Vector3.zero;
        foreach (Vector3 v in InputVectors)
        {
            newVector += v;

        }
        newVector /= InputVectors.Count;
        //diff by position
        newVector -= position;
        //2d connections only
        newVector.z = 0;
        return newVector;

    }

    public void ChangeInputs(float[] IN)
    {
        // Keeps the passed array itself, not a copy.
        Inputs = IN;
    }



}
