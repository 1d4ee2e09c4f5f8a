using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fully connected layers stored as ArrayOfLayers[layer][node][weight].
/// </summary>
public class NeuralNet
{
    public List<float[][]> ArrayOfLayers = new List<float[][]>();

    public NeuralNet(int[] LayersCount, float Range, int InputCount)
    {
        //Layers
        for (int i = 0; i < LayersCount.Length; i++)
        {
            //Create Nodes
            ArrayOfLayers.Add(new float[LayersCount[i]][]);
            

            for (int k = 0; k < ArrayOfLayers[i].Length; k++)
            {
                int numberTop = 0;
                //Check for edge case
                if(i == 0)
                {
                    numberTop = InputCount;
                }
                else
                {
                    numberTop = ArrayOfLayers[i - 1].Length;
                }
                ArrayOfLayers[i][k] = new float[numberTop];
                //Set values randomly
                for (int l = 0; l < ArrayOfLayers[i][k].Length; l++)
                {
                    // Range 2 gives Random.Range(-200, 201) / 100, a weight between -2 and 2.01.
                    ArrayOfLayers[i][k][l] = (UnityEngine.Random.Range(-Range * 100, (Range * 100) + 1)) / 100;
                    
                }

            }

        }
    }


    /// <summary>
    /// Inputs must have as many entries as the first layer has weights per node. The sum of the
    /// last layer is divided by the input count, e.g. 22 inputs summing to 0.6 give about 0.027.
    /// </summary>
    public float CalculateNetwork(float[] Inputs)
    {
        //2D to be multiple in case if dimensions needed to be changed
        
        //Take off inputs
        float[] newInput = Inputs;
        float CollectedValues = 0;

        //Loop through layers
        foreach(float[][] layerArray in ArrayOfLayers)
        {
            List<float> fulllist = new List<float>();

            //Loop through arrows 
            foreach(float[] subLayerArray in layerArray)
            {
                //Write how much progress add outcome list to fulllist
                fulllist.Add(MultiplyInputs(newInput,subLayerArray));
                
            }
            //Make all new inputs the new array
            newInput = fulllist.ToArray();
        }
        //Add values up
        for(int i = 0; i < newInput.Length; i++)
        {

            CollectedValues += newInput[i];
        }

        //return amount divided by length
        return CollectedValues / Inputs.Length;
    }
        

    public float MultiplyInputs(float[] Inputs, float[] Weights)
    {
        //MULTIPLY INPUS BY WEIGHTS (Like sigmoid function)
        float ClusterOfValues = 0;
        for (int i = 0; i < Inputs.Length; i++)
        {
            ClusterOfValues += Inputs[i] * Weights[i];
           
        }

        // m is the mean weighted input and the result lies between -1 and 1, e.g. m = -1 gives
        // 1/1.5 - 1, about -0.33.
        return (1 / (0.5f + Mathf.Pow(2, -((ClusterOfValues / Inputs.Length) + 1)))) - 1; 
    }

    public void Evolve()
    {
        //Make small adjustments to the weights
        for (int i = 0; i < ArrayOfLayers.Count; i++)
        {
            //Layers
            for (int k = 0; k < ArrayOfLayers[i].Length; k++)
            {
                //Nodes
                for (int l = 0; l < ArrayOfLayers[i][k].Length; l++)
                {
                    // Shifts each weight by -1.00 to 1.00 in steps of 0.01.
                    ArrayOfLayers[i][k][l] = ArrayOfLayers[i][k][l] + (UnityEngine.Random.Range(-100, 101) / 100f);
                }

            }

        }
    }

}
