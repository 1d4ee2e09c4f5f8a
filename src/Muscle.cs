/*
 * Joins two neurons and turns a target length into pull on them. Each step, UpdateNodes reads both
 * neuron positions and sets CurrentLength from BaseLength times the ScaleFactor supplied by the
 * neurons' nets. It then pushes a target point and its Rigidness into each neuron's lists for the
 * neuron to act on. Finally it moves its own centre, holding it near an end that touches the
 * ground.
 */
using UnityEngine;

public class Muscle
{
    //Variables
    public float BaseLength;
    public float ScaleFactor;
    public float CurrentLength;
    public float Rigidness;
    public Vector3 location;
    public Vector3 ConnectedCoordOne;
    public Vector3 ConnectedCoordTwo;
    public int index1;
    public int index2;
    public int MuscleIndex;
    public Vector3 startPosition;
    public GameObject muscleObject;
    public Neuron NeuronClass1;
    public Neuron NeuronClass2;
    public float maxRigid = 50;
    public Muscle( Neuron FirstNeuron, Neuron SecondNeuron)
    {

        muscleObject = null;
        ScaleFactor = 1;
        NeuronClass1 = FirstNeuron;
        NeuronClass2 = SecondNeuron;
        BaseLength = Vector3.Distance(NeuronClass1.position, NeuronClass2.position);
        CurrentLength = BaseLength;
        // Float Random.Range, so rigidness falls between 1 and 50.
        Rigidness = UnityEngine.Random.Range(1, maxRigid);
        //Get Neuron Coords
        ConnectedCoordOne = NeuronClass1.position;
        ConnectedCoordTwo = NeuronClass2.position;
        //Get location
        location = MidPoint(NeuronClass1.position, NeuronClass2.position);
        //Get points on creation
        startPosition = location;
        // index1 and index2 copy the neurons' Index values so Creature.Copy can relink the same
        // pair.
        index1 = NeuronClass1.Index;
        index2 = NeuronClass2.Index;

    }

    public void UpdateRigidness()
    {
        // Change the rigidness of the muscle
        Rigidness = UnityEngine.Random.Range(1, maxRigid);
    }
    public void UpdateNodes()
    {
        //Update neuron coordinates
        ConnectedCoordOne = NeuronClass1.position;
        ConnectedCoordTwo = NeuronClass2.position;

        // ScaleFactor was set by the neurons in the previous step, since neurons update after
        // muscles.
        CurrentLength = BaseLength * ScaleFactor;
        //Record Muscles Rigidness
        NeuronClass1.Rigidness.Add(Rigidness);
        NeuronClass2.Rigidness.Add(Rigidness);

        //Tell Neurons target locations
        NeuronClass1.Targets.Add(CalculateTarget(ConnectedCoordOne));
        // Targets use the centre from the previous step, because location is only moved below,
        // after they are computed.
        NeuronClass2.Targets.Add(CalculateTarget(ConnectedCoordTwo));

        //Bottoms out muscles
        if (ConnectedCoordOne.y <= 0 && ConnectedCoordTwo.y > 0)
        {
             // With only end one on the ground, the centre eases toward the point half a length up
             // the muscle from that end, closing Rigidness/100 of the gap each step (0.01 to 0.5).
             location = Vector3.Lerp(location, ConnectedCoordOne + (ConnectedCoordTwo - ConnectedCoordOne).normalized * (CurrentLength / 2), Rigidness / 100);
        }  
        else if(ConnectedCoordOne.y > 0 && ConnectedCoordTwo.y <= 0)
        {
            location = Vector3.Lerp(location, ConnectedCoordTwo + (ConnectedCoordOne - ConnectedCoordTwo).normalized * (CurrentLength / 2), Rigidness / 100);
        }
        else 
        {
            location = MidPoint(ConnectedCoordOne,ConnectedCoordTwo);
        }
        //Stops muscles from making neurons 3D
        location = new Vector3(location.x, location.y, 0);

    }

    /// <summary>
    /// Maps the net output into 0.5 to 1.5: an input of 1 gives 1.0, and an input of 3 gives
    /// 1/(1+0.25)+0.5 = 1.3.
    /// </summary>
    public void SetScaleFactor(float Input)
    {
        //Sigmoid function
        ScaleFactor = (1 / (1 + Mathf.Pow(2, -(Input - 1)))) + 0.5f;
    }
    public Vector3 CalculateTarget(Vector3 Target)
    {
        
        // The target is the point half of CurrentLength from the centre toward the given end, so
        // the two targets together describe a muscle of CurrentLength; y is clamped so it never
        // lies below ground.
        Vector3 endLocation = location + (Target - location).normalized * (CurrentLength/2);

        if(endLocation.y <= 0)
        {
            endLocation.y = 0;
        }
        return endLocation;
        
    }

    public Vector3 MidPoint(Vector3 pos1, Vector3 pos2)
    {
        

        return new Vector3((pos1.x + pos2.x)/2, (pos1.y + pos2.y)/2 , (pos1.z + pos2.z) / 2);
    }






}
