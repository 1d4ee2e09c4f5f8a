using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//Does the engine's part: builds the scene, calls Start and Update as the engine does,
//turns typed lines into frames, slider drags and button clicks, and prints the screen
public class Scene
{
    public Controller Controller = new Controller();
    public UI UI = new UI();
    public Dictionary<string, Action> Buttons;

    public Scene(int? dataSize)
    {
        //The inspector's fields of the Controller
        Controller.DataSize = dataSize ?? Controller.DataSize;
        Controller.Cam = new Camera();
        Controller.Cam.transform.position = new Vector3(0, 5, -10);
        //Missing art: blank prefabs
        Controller.neuronPrefab = new GameObject();
        Controller.musclePrefab = new GameObject();

        //The inspector's fields of the UI
        UI.C = Controller;
        // minValue is set before value because the slider clamps value against its bounds when it
        // is assigned.
        UI.Slider = new Slider { minValue = 1, value = 1 };
        UI.Warning = new TextMeshProUGUI();
        UI.OnGen = new TextMeshProUGUI();
        UI.SelectedGen = new TextMeshProUGUI();
        UI.useless = new TextMeshProUGUI();
        UI.GenerationSliderCount = new TextMeshProUGUI();
        UI.LeastFit = new TextMeshProUGUI();
        UI.Median = new TextMeshProUGUI();
        UI.MostFit = new TextMeshProUGUI();
        UI.B1 = new GameObject();
        UI.B2 = new GameObject();
        UI.B3 = new GameObject();
        UI.CreatureDisplay = new GameObject();
        // Starts hidden, so the screen's Shown line leaves it out until a creature is selected.
        UI.CreatureDisplay.SetActive(false);

        //What each button calls when clicked
        Buttons = new Dictionary<string, Action>
        {
            ["OneGeneration"] = UI.OneGeneration,
            ["MultipleGeneration"] = UI.MultipleGeneration,
            ["StopMultipleGeneration"] = UI.StopMultipleGeneration,
            ["SelectFittest"] = UI.SelectFittest,
            ["SelectMeanCreature"] = UI.SelectMeanCreature,
            ["SelectLeastFit"] = UI.SelectLeastFit,
            ["OnStart"] = UI.OnStart,
            ["QuitGame"] = UI.QuitGame,
        };
        // Start runs only after every field above is set, as the engine fills inspector fields
        // before Start.
        Call("Start");
    }

    //Calls the method of that name on each behaviour that has one, public or not
    private void Call(string name)
    {
        // Controller always goes before UI, for both Start and Update.
        foreach (MonoBehaviour behaviour in new MonoBehaviour[] { Controller, UI })
        {
            // A behaviour without the method is skipped; NonPublic finds private Start and Update
            // too.
            behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    public void Frame()
    {
        Call("Update");
    }

    //N lets N frames pass, "Slider N" drags the slider to N, a button's method clicks it; the last two take one frame
    public string Input(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A number of 0 or less, negatives included, runs no frame.
        if (words.Length == 1 && int.TryParse(words[0], out int frames))
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
            return null;
        }
        // InvariantCulture makes "Slider 1.5" parse the same under any locale.
        if (words.Length == 2 && words[0] == "Slider" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        {
            // The slider clamps this into minValue..maxValue, so a number past the last generation
            // selects the last one.
            UI.Slider.value = value;
        }
        else if (words.Length == 1 && Buttons.TryGetValue(words[0], out Action click))
        {
            click();
        }
        else
        {
            // An unknown line returns before Frame, so no frame passes.
            return "No button calls '" + line + "'";
        }
        // One frame after a drag or click lets the behaviours react before the screen is printed.
        Frame();
        return null;
    }

    public string Screen()
    {
        List<string> lines = new List<string> { UI.Warning.text, UI.OnGen.text, UI.SelectedGen.text, "Slider: " + UI.useless.text + " to " + UI.GenerationSliderCount.text, UI.LeastFit.text, UI.Median.text, UI.MostFit.text };
        Dictionary<string, GameObject> shown = new Dictionary<string, GameObject> { ["B1"] = UI.B1, ["B2"] = UI.B2, ["B3"] = UI.B3, ["CreatureDisplay"] = UI.CreatureDisplay };
        lines.Add("Shown: " + string.Join(" ", shown.Where(s => s.Value.activeSelf).Select(s => s.Key)));
        // CtoShow is read only while a creature is shown.
        if (UI.ShowingCreature)
        {
            lines.Add("Neurons:" + Positions(UI.CtoShow.NeuronObjects));
            lines.Add("Muscles:" + Positions(UI.CtoShow.MuscleObjects));
        }
        return string.Join(Environment.NewLine, lines);
    }

    private static string Positions(List<GameObject> objects)
    {
        // F2 with InvariantCulture always gives two decimals and a point: x 1.5, y 0 prints "
        // (1.50, 0.00)".
        return string.Concat(objects.Select(o => string.Format(CultureInfo.InvariantCulture, " ({0:F2}, {1:F2})", o.transform.position.x, o.transform.position.y)));
    }
}
