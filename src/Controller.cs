/*
 * Runs a generational evolution over a fixed-size population of Creature objects. Start fills
 * CreatureList and keeps a parallel SecondGeneration of copies. Repeated EvolveActive calls first
 * simulate each creature in CreatureList for LifeTime steps and record its fitness. Once every
 * slot is scored, the scores are sorted ascending with SecondGeneration kept in step, the lowest,
 * middle and highest are logged, and the lower half is overwritten with mutated copies of the
 * upper half. DataCounter and Evolving carry progress between calls, and CreateObjects,
 * DeleteObjects and DisplayCreature serve the on-screen view of one creature.
 */
using System.Collections.Generic;
using UnityEngine;

public class Controller : MonoBehaviour
{
    //Prefabs
   public GameObject neuronPrefab; 
    public GameObject musclePrefab;

    //Variables
    public int DataSize = 1000;
    /// <summary>
    /// Index of the next creature to score, kept as a float and cast to int when used as an index;
    /// UI treats a non-zero value as a scoring pass in progress.
    /// </summary>
    public float DataCounter;
    public float LifeTime = 900;
    /// <summary>
    /// True while creatures are still being scored; Evolve sets it false after the last slot, and
    /// KillAndEvolve sets it back to true after breeding.
    /// </summary>
    private bool Evolving = true;
 
    public Creature fittest;

    public int CyclesStop;
    public int CurrentCycle;
    private float DataPerFrame = 1;

    //Lists
    private Creature[] SecondGeneration;
    /// <summary>
    /// Holds copies index-aligned with CreatureList, so FitnessList[i] scores SecondGeneration[i];
    /// the heap sort swaps both arrays together to keep that pairing.
    /// </summary>
    private Creature[] CreatureList;
    private float[] FitnessList;
    public List<Vector3> FitnessOverTime = new List<Vector3>();
    public  List<Creature[]> CreaturesOverTime = new List<Creature[]>() ;
    //Heapsort

    private int heapSize;
    //Camera
    public Camera Cam;
    private Vector3 CreatureCamera;

    // Start is called before the first frame update
    void Start()
    {
        CreatureCamera = Cam.transform.position;
        SecondGeneration = new Creature[DataSize];
        FitnessList = new float[DataSize];
        CreatureList = new Creature[DataSize];
        CreateFirstGeneration();
        


    }
    /// <summary>
    /// Each call does one slice of work: with DataSize 1000 and DataPerFrame 1, 1000 calls score
    /// one creature each, the next call flips Evolving, and the call after that breeds, so a
    /// generation takes 1002 calls.
    /// </summary>
    public void EvolveActive()
    {
        if (Evolving)
        {
            Evolve();
        }
        else
        {
            KillAndEvolve();
        }
       
    }

    public void DisplayCreature(Creature C)
    {
        // Moves the camera a quarter of the way toward the creature's mean x on each call, leaving
        // camera y and z fixed, so repeated per-frame calls ease it into place.
        Cam.transform.position = Vector3.Lerp(Cam.transform.position,new Vector3(C.FindCreatureLocation(C.Neurons.ToArray()).x, Cam.transform.position.y,Cam.transform.position.z),0.25f);
    }
    public void KillAndEvolve()
    {
        CurrentCycle++;
        DataCounter = 0;
        Evolving = true;
        // Sorting must come first: the recorded entries and the breeding loop below assume index 0
        // holds the lowest score and the last index the highest.
        CheckOrder();
        // Stored in the order lowest, middle, highest; UI reads slots 0, 1 and 2 for its least
        // fit, mean and fittest buttons.
        CreaturesOverTime.Add(new Creature[] { SecondGeneration[0].Copy(), SecondGeneration[SecondGeneration.Length / 2].Copy(), SecondGeneration[SecondGeneration.Length - 1] } );
        // x, y and z hold the lowest score, the mean and the highest score, each rounded to two
        // decimals, e.g. 3.14159 becomes 3.14.
        FitnessOverTime.Add(new Vector3(Mathf.Round(FitnessList[0]*100)/100, Mathf.Round(FindMean(FitnessList) * 100)/100, Mathf.Round(FitnessList[FitnessList.Length - 1] * 100)/100));
        FitnessList = new float[DataSize];
        CreatureList = new Creature[DataSize];



        // With 1000 slots, i runs from 999 down to 501 and writes slots 499 down to 1, so copies
        // of the top half replace the lower half; slots 0 and 500 keep their current creatures.
        for (int i = SecondGeneration.Length - 1; i > SecondGeneration.Length / 2; i--)
        {
            
            
            SecondGeneration[i-SecondGeneration.Length / 2] = SecondGeneration[i].Copy();
            
            
            

            
            
            // Random.Range with int bounds excludes the upper bound, so each copy gets exactly one
            // of the three mutations, with equal odds.
            switch (Random.Range(1, 4))
            {
                case 1:
                    SecondGeneration[i-SecondGeneration.Length / 2].EvolveNeuron();
                    break;

                case 2:
                    SecondGeneration[i-SecondGeneration.Length / 2].MutateRigidness();
                    break;

                case 3:
                    SecondGeneration[i-SecondGeneration.Length / 2].MutateNeurons();

                    break;

                default:
                    break;
            }
        }
        // The next scoring pass reads CreatureList, so it is refilled here with copies; Copy
        // resets Time and Fitness to zero.
        for (int i = 0; i < SecondGeneration.Length; i++)
        {
            CreatureList[i] = SecondGeneration[i].Copy();
        }
    }
    /// <summary>
    /// Tests every adjacent pair for descending order. If any is found, it heap sorts and checks
    /// again, repeating until the scores are ascending.
    /// </summary>
    public void CheckOrder()
    {
        bool check = true;
        //Check through Fitness list
        for (int i = 0; i < FitnessList.Length - 1; i++)
        {
            //If the current index is bigger than the next it is not in order
            if (FitnessList[i] > FitnessList[i + 1])
            {
                check = false;
            }
        }
        //if it is not sorted preform a heapsort
        if (!check)
        {
            FitnessList = PerformHeapSort(FitnessList);
            CheckOrder();
        }
    }
    public float FindMean(float[] f)
    {
        //Get mean value of the list
        float newFloat = 0;

        foreach (float count in f)
        {
            newFloat += count;
        }
        return newFloat / f.Length;
    }
    public void CreateFirstGeneration()
    {
        //Loop and create Creatures
        for (int i = 0; i < CreatureList.Length; i++)
         {
             CreatureList[i] = new Creature();
         }
        CopyElements();
    }
    public void CopyElements()
    {
       //Create two of the same generation
        for (int i = 0; i < CreatureList.Length; i++)
        {
            SecondGeneration[i] = CreatureList[i].Copy();
        }
    }
    /// <summary>
    /// Keeps the first creature whose score is strictly above the running best, which starts at
    /// FitnessList[0]; if no later score exceeds index 0, the freshly made Creature is returned.
    /// </summary>
    public Creature FindFittest()
    {
        //Find most fit from the second generation
        Creature newCreature = new Creature();
        float currentT = FitnessList[0];
        for (int i = 0; i < FitnessList.Length; i++)
        {
            if (FitnessList[i] > currentT)
            {
                newCreature = SecondGeneration[i].Copy();
                currentT = FitnessList[i];
            }
        }
        return newCreature;
       

    }
    public void Evolve()
    {
        //While there is data left in the run
        if (DataCounter < DataSize)
        {
            for (int H = 0; H < DataPerFrame; H++)
            {
                for (float x = 0; x < LifeTime; x++)
                {
                    // Each creature is stepped LifeTime times in a row inside a single call, here
                    // 900 UpdateCreature steps.
                    CreatureList[(int)DataCounter].UpdateCreature();
                }
                // Only the score after the final step counts, since UpdateCreature overwrites
                // Fitness on every step; e.g. a final 4.2 is stored as 0.84.
                FitnessList[(int)DataCounter] = CreatureList[(int)DataCounter].Fitness/5;
                DataCounter++;
            }

            }
        else
        {
            //Set eveloring to false and end
            Evolving = false;
            // Resetting to zero lets the UI's DataCounter != 0 test tell a finished scoring pass
            // from one still in progress.
            DataCounter = 0;
        }

    }
    public void CreateObjects(Creature Crea)
    {
        //Create objects to be used in generation
        for (int i = 0; i < Crea.Neurons.Count; i++)
        {

            // Objects are added in neuron and muscle order, so UpdatePosition can pair
            // NeuronObjects[i] with Neurons[i] and MuscleObjects[i] with Muscles[i].
            Crea.NeuronObjects.Add(Instantiate(neuronPrefab));
        }
        for (int i = 0; i < Crea.Muscles.Count; i++)
        {
            
            Crea.MuscleObjects.Add(Instantiate(musclePrefab));
        }
    }
    public void DeleteObjects(Creature Crea)
    {
        //Move camera back to first creature position
        Cam.transform.position = CreatureCamera;
        //Destroy Neurons
        int n = Crea.Neurons.Count - 1;
        // The loop counts come from Neurons and Muscles, so this expects CreateObjects to have
        // made one object per neuron and per muscle.
        for (int x = n; x > -1; x--)
        {
            Destroy(Crea.NeuronObjects[x]);
            
        }
        Crea.NeuronObjects.Clear();

        //Destroy Muscles
        n = Crea.Muscles.Count- 1;
        for (int x = n; x > -1; x--)
        {
            Destroy(Crea.MuscleObjects[x]);
        }
        Crea.MuscleObjects.Clear();


    }
    #region HEAPSORT

  private void BuildHeap(float[] arr)
    {
        // heapSize is the last index still in the heap, not a count; Heapify tests the children
        // against it inclusively.
        heapSize = arr.Length - 1;

        for(int i = heapSize/2 ;i >= 0; i--)
        {
            Heapify(arr, i);
        }
    }

    private void Swap(float[] arr, int x, int y)
    {
        //Swap fitness and creature of same indexes
        var tmp = arr[x];
        arr[x] = arr[y];
        arr[y] = tmp;

        // Every fitness swap moves the matching creatures too, so after sorting FitnessList[i]
        // still belongs to SecondGeneration[i].
        Creature newCreature = SecondGeneration[x].Copy();
        SecondGeneration[x] = SecondGeneration[y].Copy();
        SecondGeneration[y] = newCreature.Copy();
    }

    private void Heapify(float[] arr, int index)
    {
        //Heapify using fitness values
        int leftChild = 2* index;
        int rightChild = 2* index + 1;

        //Start at beginning
        int currentLargest = index;

        // Picks the largest of the node and its in-heap children, swaps it up, then continues down
        // the branch that received the smaller value.
        if(leftChild <= heapSize && arr[leftChild] > arr[index])
        {
            currentLargest = leftChild;
        }

        if(rightChild <= heapSize && arr[rightChild] > arr[currentLargest])
        {
            currentLargest = rightChild;
        }

        if(currentLargest != index)
        {
            Swap(arr, index, currentLargest);
            Heapify(arr, currentLargest);
        }
    }

    public float[] PerformHeapSort(float[] arr)
    {
        BuildHeap(arr);

        for(int i = arr.Length-1; i >= 0; i--)
        {
            // Moves the current root, the largest value left in the heap, to position i, then
            // shrinks the heap so it stays there.
            Swap(arr, 0, i);
            heapSize -= 1;
            Heapify(arr, 0);
        }

        return arr;
    }
    #endregion

}
