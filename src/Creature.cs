/*
 * Models one walker as nodes (Neuron) linked by segments (Muscle), where each neuron owns a small
 * neural net that sets the lengths of its muscles. The constructor picks random counts, scatters
 * the neurons around Base, lowers the shape so its lowest neuron sits at y 0, and links pairs with
 * muscles. Copy rebuilds the same body and weights for breeding. UpdateCreature advances one step:
 * muscles post targets to their neurons, fitness is measured, then each neuron runs its net and
 * moves. UpdatePosition mirrors the result onto GameObjects created elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class Creature 
{
    #region Comments
    //Values to be inputted inside the neural network
    /*
     * Time
     * Fitness
     * Neuron x1
     * Neuron y1
     * Neuron x velocity
     * Neuron y velocity
     * .....
     **/
    //Every amount of neurons and muscles
    #endregion
    
    //Creature counters
    public float NeuronCount;
    public float MuscleCount;
    
    //Variables
    public float Ground = 0;
    public float SpawnLimit;
    public float Time;
    public float Fitness;
    public float StartingX;
    public float collectiveY;
    public int InputAmount;

    //Holding lists
    public List<Neuron> Neurons = new List<Neuron>();
    public List<Muscle> Muscles = new List<Muscle>();
    public Vector3 Base = new Vector3(0, 5, 0);

    public Vector3 creatureLocation = Vector3.zero;

    //Holding of the objects
    public List<GameObject> NeuronObjects = new List<GameObject>();
    public List<GameObject> MuscleObjects = new List<GameObject>();
    public Creature()
    {
        //Set variables
        SpawnLimit = UnityEngine.Random.Range(4, 6);
        NeuronCount = UnityEngine.Random.Range(3, 7);
        // Float range, so MuscleCount can be fractional: with 4 neurons it lies between 4 and 7.
        // CreateMuscle compares its pair count against this value.
        MuscleCount = NeuronCount + UnityEngine.Random.Range(0, 1f + (NeuronCount - 3) * 2);
        // Two inputs (Time, Fitness) plus four per neuron (x, y, x velocity, y velocity), matching
        // the list UpdateCreature builds; 3 neurons give 14.
        InputAmount = (((int)NeuronCount) * 4) + 2;

        //Create creature functions
        CreateNeurons();
        //Record starting position
        StartingX = Neurons[0].position.x;

        //Find minimum y value
        float minY = Neurons[0].position.y;
        // StartingX ends as the leftmost neuron's x, the zero point for Fitness, and minY as the
        // lowest neuron's y.
        foreach(Neuron Nr in Neurons)
        {
            if(Nr.position.x < StartingX)
            {
                StartingX = Nr.position.x;
            }
            if (Nr.position.y < minY)
            {
                minY = Nr.position.y;
            }
        }
        //Push neurons non lesser than -0
        foreach (Neuron Nr in Neurons)
        {
            // Shifting every neuron by minY puts the lowest one exactly on y 0 without changing
            // any distance, so muscle rest lengths are unaffected.
            Nr.position.y -= minY;
        }
        //Connect the neurons where they stand
        CreateMuscle();
    }

    /// <summary>
    /// Starts from a freshly randomized Creature and then replaces its counters, neurons and
    /// muscles, so only the copied fields carry over. Time and Fitness restart at zero, and the
    /// GameObject lists are new and empty, so the copy has no scene objects.
    /// </summary>
    public Creature Copy()
    {
        Creature newCreature = new Creature();
        //Copy Counters
        newCreature.NeuronCount = NeuronCount;
        newCreature.MuscleCount = MuscleCount;
        newCreature.InputAmount = InputAmount;
        newCreature.StartingX = StartingX;
        //Create and fill lists
        newCreature.Neurons = new List<Neuron>();
        newCreature.Muscles = new List<Muscle>();
        newCreature.Time = 0;
        newCreature.Fitness = 0;

        //Copy Variables
        newCreature.SpawnLimit = SpawnLimit;
        newCreature.creatureLocation = creatureLocation;
        newCreature.Ground = Ground;
        newCreature.Base = Base;


        //Remake Objects
        newCreature.NeuronObjects = new List<GameObject>();
        newCreature.MuscleObjects = new List<GameObject>();

        //Copy Neurons
        for (int i = 0; i < Neurons.Count; i++)
        {
            // New neurons take the source positions but start with zero velocity and a fresh
            // random net, whose layers are then cleared and rebuilt below.
            newCreature.Neurons.Add(new Neuron(new Vector3(Neurons[i].position.x, Neurons[i].position.y, Neurons[i].position.z), newCreature.Ground, newCreature.InputAmount));
            // This assigns the source's layer-count array itself, so both neurons refer to the
            // same array.
            newCreature.Neurons[i].NetLayerCounts = Neurons[i].NetLayerCounts;
            newCreature.Neurons[i].NNet.ArrayOfLayers.Clear();
            // Each weight row is sized the way NeuralNet builds it: InputAmount for the first
            // layer, then the previous layer's node count. Rows are filled value by value, so
            // later mutation of the copy leaves the source unchanged.
            for(int a = 0; a < Neurons[i].NNet.ArrayOfLayers.Count;a++)
            {
                newCreature.Neurons[i].NNet.ArrayOfLayers.Add(new float[Neurons[i].NNet.ArrayOfLayers[a].Length][]);
                 for(int v = 0; v < newCreature.Neurons[i].NNet.ArrayOfLayers[a].Length; v++)
                {
                    int numberTop = 0;
                    if (a == 0)
                    {
                        numberTop = InputAmount;
                    }
                    else
                    {
                        numberTop = newCreature.Neurons[i].NNet.ArrayOfLayers[a - 1].Length;
                    }
                    newCreature.Neurons[i].NNet.ArrayOfLayers[a][v] = new float[numberTop];
                     for (int s = 0; s < newCreature.Neurons[i].NNet.ArrayOfLayers[a][v].Length; s++)
                     {
                         newCreature.Neurons[i].NNet.ArrayOfLayers[a][v][s] = Neurons[i].NNet.ArrayOfLayers[a][v][s];
                     }

                }
            }
            // Index must be set before the muscles are built, since muscles find their ends
            // through these indexes.
            newCreature.Neurons[i].Index = i;
            newCreature.Neurons[i].Friction = Neurons[i].Friction;
         
        }
        //Copy muscles
        for (int i = 0; i < Muscles.Count; i++)
        {
            // Endpoints are looked up through the source's index1 and index2, so the copy links
            // the same pair; the Muscle constructor recomputes BaseLength from the copied
            // positions.
            newCreature.Muscles.Add(new Muscle(newCreature.Neurons[Muscles[i].index1], newCreature.Neurons[Muscles[i].index2]));
           
            newCreature.Neurons[Muscles[i].index1].ConnectedMuscles.Add(newCreature.Muscles[i]);
            newCreature.Neurons[Muscles[i].index2].ConnectedMuscles.Add(newCreature.Muscles[i]);
            newCreature.Muscles[i].MuscleIndex = i;
            // Overwrites the random rigidness that the Muscle constructor chose.
            newCreature.Muscles[i].Rigidness = Muscles[i].Rigidness;
        }
        return newCreature;
    }

    public void MutateNeurons()
    {
        foreach (Neuron n in Neurons)
        {
            // Int bounds, so friction becomes a whole number from 20 to 60.
            n.Friction = UnityEngine.Random.Range(20, 61);
        }
    }

    public void MutateRigidness()
    {
        foreach (Muscle m in Muscles)
        {
           
            m.UpdateRigidness();
        }
    }
    public void CreateNeurons()
    {
        //Create the creatures neurons and push apart
        for(int i = 0; i < NeuronCount; i++)
        {
            Neurons.Add(new Neuron(new Vector3(Base.x + UnityEngine.Random.Range(-SpawnLimit, SpawnLimit) , Base.y +UnityEngine.Random.Range(-SpawnLimit,SpawnLimit), Base.z + UnityEngine.Random.Range(-SpawnLimit, SpawnLimit))
            , Ground, InputAmount));
            Neurons[i].Index = i;
        }
    }

    public void CreateMuscle()
    {
        //Connect the neurons to together with muscles to the right amount needed
        float numberCounter = 0;
        
        // Walks each neuron pair once (i < x) and counts it; a muscle is added only while the
        // count is below MuscleCount. For example, 4 neurons with MuscleCount 5.5 link the first 5
        // of 6 pairs, while 3 neurons with MuscleCount exactly 3 get 2 muscles.
        for(int i = 0; i < NeuronCount; i++)
        {

            for(int x = i + 1; x < NeuronCount; x++)
            {
                //Loop through the count and create a muscle until the max is reached
                numberCounter++;
               if(numberCounter < MuscleCount)
                {
                    Muscles.Add(new Muscle(Neurons[i], Neurons[x]));
                    Neurons[i].ConnectedMuscles.Add(Muscles[Muscles.Count - 1]);
                    Neurons[x].ConnectedMuscles.Add(Muscles[Muscles.Count - 1]);
                    Muscles[Muscles.Count-1].MuscleIndex = Muscles.Count-1;
                }

            }

            
        }
    }

    /// <summary>
    /// Order matters: the muscles first post targets and rigidness into each neuron's lists, which
    /// UpdateNeuron then consumes and clears.
    /// </summary>
    public void UpdateCreature()
    {
        //Update the muscles and then the neurons
        foreach (Muscle M in Muscles)
        {
            
            M.UpdateNodes();
        }
        // Fitness is how far the leftmost neuron has moved right of its start, e.g. a leftmost x
        // of 7.2 against StartingX 3.0 gives 4.2.
        Fitness = CreatureLocation(Neurons.ToArray()) - StartingX;
        Time++;

        List<float> InputValues = new List<float>();
        InputValues.Add(Time);
        InputValues.Add(Fitness);
        // Values are appended in neuron order, four per neuron, so each input weight of a net
        // always lines up with the same neuron and field.
        foreach(Neuron nr in Neurons)
        {
            InputValues.Add(nr.position.x);
            InputValues.Add(nr.position.y);
            InputValues.Add(nr.velocity.x);
            InputValues.Add(nr.velocity.y);
        }

        for(int i = 0; i < Neurons.Count; i++)
        {
        
            // Each neuron gets its own array from ToArray.
            Neurons[i].ChangeInputs(InputValues.ToArray());
            Neurons[i].UpdateNeuron();
        }
        collectiveY = 0;

        foreach(Neuron nr in Neurons)
        {
            collectiveY += nr.position.y;
        }
        collectiveY /= Neurons.Count;
        //Stop points
        if(collectiveY <= 0)
        {
            // When the mean neuron height is at or below ground level, the step's fitness counts
            // as 0; if this is the final step, that becomes the creature's score.
            Fitness = 0;
        }

    }
    /// <summary>
    /// Needs CreateObjects to have filled the object lists. Each muscle object is centred between
    /// its ends, stretched on its y axis to a quarter of their distance, and turned so its up axis
    /// runs along the muscle.
    /// </summary>
    public void UpdatePosition()
    {
        //Update the gameobject positons from variable positions
        for(int i = 0; i < Muscles.Count; i++)
        {
         
            MuscleObjects[i].transform.position = Muscles[i].MidPoint(Muscles[i].ConnectedCoordOne,Muscles[i].ConnectedCoordTwo);
            MuscleObjects[i].transform.localScale = new Vector3(0.15f,Vector3.Distance(Muscles[i].ConnectedCoordOne,Muscles[i].ConnectedCoordTwo)*0.25f,1);

            MuscleObjects[i].transform.up = (Muscles[i].ConnectedCoordOne - Muscles[i].ConnectedCoordTwo).normalized;
        }
        for (int i = 0; i < Neurons.Count; i++)
        {
           
            NeuronObjects[i].transform.position = Neurons[i].position;
        }
    }

    /// <summary>
    /// Returns the smallest neuron x, starting from 100, so 100 comes back when no neuron lies at
    /// or left of x 100.
    /// </summary>
    public float CreatureLocation(Neuron[] InputNeurons)
    {
        float currentX = 100;

        foreach(Neuron N in InputNeurons)
        {
            //Get the least value of x in the neuron base on screen
            if(N.position.x <= currentX)
            {
                currentX = N.position.x;
            }
        }
        return currentX;
    }
    public void EvolveNeuron()
    {
        for (int i = 0; i < Neurons.Count; i++)
        {
            // Each call nudges every weight of every neuron's net by a random step between -1 and
            // 1.
            Neurons[i].NNet.Evolve();
        }
    }

    /// <summary>
    /// Mean of the neuron positions; the camera follow uses its x.
    /// </summary>
    public Vector3 FindCreatureLocation(Neuron[] Input)
    {
        Vector3 currentLocation = Vector3.zero;
        //Add all neuron locations and divide by number of them
        foreach(Neuron N in Input)
        {
            currentLocation += N.position;
        }
        return currentLocation / Input.Length;
    }
}
