/*
 * Drives the evolution and the stats panel from the interface. Buttons set MakeOneGen or
 * MakeMultipleGen, and Update calls Controller.EvolveActive each frame until the requested
 * generation count is reached, then refreshes the text and slider. The slider picks a finished
 * generation; its recorded least fit, middle or fittest creature can be copied, given scene
 * objects and stepped frame by frame. Starting either evolution mode removes any creature on show.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class UI : MonoBehaviour
{
    public Controller C;
    /// <summary>
    /// Target generation count; OneGeneration raises it by one, and Update raises it to match
    /// Controller.CurrentCycle.
    /// </summary>
    public float CurrentGeneration;
    public TextMeshProUGUI GenerationSliderCount;

    //Multiple or one gen
    public bool MakeOneGen;
    public bool MakeMultipleGen;

    //Evolve Check
    public bool Active;

    //Slider
    public Slider Slider;
    public TextMeshProUGUI SelectedGen;
    
    //UI Text
    public TextMeshProUGUI Warning;
    public TextMeshProUGUI useless;
    public TextMeshProUGUI OnGen;

    //Stats
    public TextMeshProUGUI LeastFit;
    public TextMeshProUGUI Median;
    public TextMeshProUGUI MostFit;

    //Displaying the creature
    public Creature CtoShow;
    public bool ShowingCreature;

    //Allow displaying buttons
    public GameObject B1;
    public GameObject B2;
    public GameObject B3;
    public GameObject CreatureDisplay;

    public void OnStart()
    {
        CurrentGeneration = 1;
    }
    public void MultipleGeneration()
    {
        //Active multiple generation loop
        MakeMultipleGen = true;
    }
    public void StopMultipleGeneration()
    {
        //Disable multiple generation loop
        MakeMultipleGen = false;
    }
    /// <summary>
    /// Raises the target first, so Update keeps evolving until the Controller's cycle count catches
    /// up.
    /// </summary>
    public void OneGeneration()
    {
        //Enable single generation loop
        CurrentGeneration++;
        MakeOneGen = true;

    }
    public void Update()
    {
        //If been told to show a creature it will
        if(ShowingCreature)
        {
            ShowCreature(CtoShow);
        }
        //Depending on the bool it will evolve a generation
        if (MakeOneGen)
        {
            // Keeps going until KillAndEvolve has raised CurrentCycle to the target, then clears
            // the flag.
            if (C.CurrentCycle < CurrentGeneration)
            {
                C.EvolveActive();
                Active = true;
            }
            else
            {
                MakeOneGen = false;
                Active = false;
            }

        }
        if (MakeMultipleGen)
        {
            C.EvolveActive();
            Active = true;
        }
        else if(!MakeMultipleGen && C.DataCounter != 0)
        {
            // With multiple-generation mode off, a scoring pass already under way (DataCounter
            // non-zero) still runs on until Evolve resets the counter; in one-generation mode this
            // can add a second EvolveActive call in the same frame.
            C.EvolveActive();
            Active = true;
        }
        else if(!MakeOneGen)
        {
            Active = false;
        }
        if(CurrentGeneration < C.CurrentCycle)
        {
            // Stops the displayed target from falling behind when multiple generations run past
            // it.
            CurrentGeneration = C.CurrentCycle;
        }
        //Update UI
        UpdateUI();

        //Check if the creature display is rendered
        if (MakeMultipleGen || MakeOneGen)
        {
            // While either mode runs, the creature display is hidden and any shown creature's
            // objects are destroyed; the Select methods also refuse to show one during that time.
            CreatureDisplay.SetActive(false);
            
            
            if(ShowingCreature)
            {
                C.DeleteObjects(CtoShow);
                ShowingCreature = false;
            }
        }
        //Prevent weird UI bugs
        if(CurrentGeneration == 0)
        {
            // CurrentGeneration stays 0 until OnStart sets it to 1, and the display buttons are
            // hidden while it is 0.
            B1.SetActive(false);
            B2.SetActive(false);
            B3.SetActive(false);
        }
        else
        {
            B1.SetActive(true);
            B2.SetActive(true);
            B3.SetActive(true);
        }




    }
    public void UpdateUI()
    {
        //Update info at the top of the UI
        if (!Active)
        {
            Warning.text = "No Evolving Happening";
        }
        else
        {
            Warning.text = "Currently Evolving!";
        }
        SelectedGen.text = "Selected Generation: " + Slider.value;
        // The slider range follows the number of finished generations, since each value maps to
        // FitnessOverTime[value - 1].
        Slider.maxValue = C.CurrentCycle;
       
        OnGen.text = "On generation " + C.CurrentCycle + " out of " + CurrentGeneration;

        //Check if Generations are active for later error prvention
        //Update generation stats if so
        if(C.CurrentCycle > 0)
        {
            //Show fitness stats
            useless.text = "Gen 1";
            GenerationSliderCount.text = "Gen " + C.CurrentCycle;
            // The stored vector's x, y and z are the lowest, mean and highest scores for that
            // generation; the Median label shows the mean.
            LeastFit.text = "Least Fit: " + C.FitnessOverTime[((int)Slider.value) - 1].x;
            Median.text = "Median Fit: " + C.FitnessOverTime[((int)Slider.value) - 1].y;
            MostFit.text = "Most Fit: " + C.FitnessOverTime[((int)Slider.value) - 1].z;
        }
        else
        {
            //Else display none error
            GenerationSliderCount.text = "Gen " + C.CurrentCycle;
            useless.text = "Gen " + C.CurrentCycle;
            LeastFit.text = "Least Fit: ";
            Median.text = "Median Fit: ";
            MostFit.text = "Most Fit: ";
        }

    }
    public void QuitGame()
    {
    
        Application.Quit();
    }

    #region Showing Creature
    public void SelectMeanCreature()
    {
        
        //Show the mean creature
        if (ShowingCreature == true)
        {
            // Any shown creature's objects are destroyed before a new one is picked, so only one
            // set exists at a time.
            C.DeleteObjects(CtoShow);
            ShowingCreature = false;
        }
        if (Slider.value > 0 && MakeMultipleGen == false && MakeOneGen == false) 
        {
            CreatureDisplay.SetActive(true);
            // Slot 1 of a recorded generation is the middle-ranked creature; it is copied so that
            // stepping it for display leaves the record unchanged.
            CtoShow = C.CreaturesOverTime[((int)Slider.value) - 1][1].Copy();
            ShowingCreature = true;
            C.CreateObjects(CtoShow);
        }
        
    }
    public void SelectFittest()
    {
        
        //Show fittest creature
        if(ShowingCreature == true)
        {
            C.DeleteObjects(CtoShow);
            ShowingCreature = false;
        }
        if (Slider.value > 0 && MakeMultipleGen == false && MakeOneGen == false)
        {
            CreatureDisplay.SetActive(true);
            // Slot 2 is the highest-scoring creature of that generation.
            CtoShow = C.CreaturesOverTime[((int)Slider.value) - 1][2].Copy();
            ShowingCreature = true;
            C.CreateObjects(CtoShow);
        }
    }

    public void SelectLeastFit()
    {
        //Show least fit creature
        if (ShowingCreature == true)
        {
            C.DeleteObjects(CtoShow);
            ShowingCreature = false;
        }
        if (Slider.value > 0 && MakeMultipleGen == false && MakeOneGen == false)
        {
            CreatureDisplay.SetActive(true);
            // Slot 0 is the lowest-scoring creature of that generation.
            CtoShow = C.CreaturesOverTime[((int)Slider.value) - 1][0].Copy();
            ShowingCreature = true;
            C.CreateObjects(CtoShow);
        }

    }
    /// <summary>
    /// Called each frame from Update: eases the camera toward the creature, advances it one
    /// simulation step, and moves its objects to match.
    /// </summary>
    public void ShowCreature(Creature Cr)
    {
        //Visualise the creatures
        C.DisplayCreature(Cr);
        Cr.UpdateCreature();
        Cr.UpdatePosition();
    }
    #endregion





}
