/*
 * Tests drive a Scene as the program does, through typed lines to Input, and then read the texts,
 * the slider and the objects left on screen. AssertFiguresOf ties the shown generation's texts to
 * its entry in FitnessOverTime. The last test runs the built program and feeds its standard input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

//Playing through the scene as the start builds it, line by typed line
public class Playing
{
    private static void AssertFiguresOf(Scene s, int generation)
    {
        // Generations on screen count from 1 and entries from 0.
        Vector3 f = s.Controller.FitnessOverTime[generation - 1];
        Assert.Equal("Selected Generation: " + generation, s.UI.SelectedGen.text);
        Assert.Equal(new[] { "Least Fit: " + f.x, "Median Fit: " + f.y, "Most Fit: " + f.z }, new[] { s.UI.LeastFit.text, s.UI.Median.text, s.UI.MostFit.text });
        Assert.True(f.x <= f.y && f.y <= f.z);
    }

    [Fact]
    public void OneGenerationEvolvesAndShowsItsFigures()
    {
        Scene s = new Scene(10);
        // The click takes one frame, and by then the warning already shows evolving.
        s.Input("OneGeneration");
        Assert.Equal("Currently Evolving!", s.UI.Warning.text);
        s.Input("20");
        Assert.Equal("No Evolving Happening", s.UI.Warning.text);
        Assert.Equal("On generation 1 out of 1", s.UI.OnGen.text);
        AssertFiguresOf(s, 1);
    }

    [Fact]
    public void GenerationsRunUntilStoppedAndTheOneUnderWayFinishesScoring()
    {
        Scene s = new Scene(10);
        s.Input("MultipleGeneration");
        //Each frame scores one creature: 12 frames a generation of 10
        s.Input("40");
        Assert.Equal("Currently Evolving!", s.UI.Warning.text);
        s.Input("StopMultipleGeneration");
        // The button's frame, the 40 and the stop's make 42 frames: 3 times 12 plus 6, the pair
        // asserted here.
        Assert.Equal((3, 6f), (s.Controller.CurrentCycle, s.Controller.DataCounter));
        // Stopping leaves the generation under way running until its scoring is done.
        Assert.Equal("Currently Evolving!", s.UI.Warning.text);
        s.Input("20");
        // The remaining frames finish that generation, and DataCounter is back at 0.
        Assert.Equal((3, 0f), (s.Controller.CurrentCycle, s.Controller.DataCounter));
        Assert.Equal("No Evolving Happening", s.UI.Warning.text);
        Assert.Equal("On generation 3 out of 3", s.UI.OnGen.text);
    }

    [Fact]
    public void TheSliderShowsTheChosenGenerationsFigures()
    {
        Scene s = new Scene(10);
        s.Input("OneGeneration");
        s.Input("20");
        s.Input("OneGeneration");
        s.Input("20");
        s.Input("Slider 1");
        AssertFiguresOf(s, 1);
        s.Input("Slider 2");
        AssertFiguresOf(s, 2);
        // The slider clamps 7 to its maxValue, so generation 2's figures stay shown.
        s.Input("Slider 7");
        AssertFiguresOf(s, 2);
    }

    /// <summary>
    /// Drops z, as positions are compared in x and y only.
    /// </summary>
    private static (float, float) At(Vector3 v)
    {
        return (v.x, v.y);
    }

    [Fact]
    public void TheChosenCreatureWalksOnScreenUntilEvolvingStarts()
    {
        Scene s = new Scene(10);
        // Before any generation exists, the select buttons show nothing and create no objects.
        foreach (string button in new[] { "SelectLeastFit", "SelectMeanCreature", "SelectFittest" })
        {
            s.Input(button);
            Assert.False(s.UI.CreatureDisplay.activeSelf);
        }
        Assert.Empty(UnityEngine.Object.Instantiated);

        s.Input("OneGeneration");
        s.Input("20");
        foreach ((string button, int kept) in new[] { ("SelectLeastFit", 0), ("SelectMeanCreature", 1), ("SelectFittest", 2) })
        {
            // Kept creatures are indexed 0 least, 1 median, 2 most fit; a copy is walked beside
            // the shown one to predict its neuron positions.
            Creature expected = s.Controller.CreaturesOverTime[0][kept].Copy();
            float centre = expected.FindCreatureLocation(expected.Neurons.ToArray()).x;
            s.Input(button);
            Creature shown = s.UI.CtoShow;
            Assert.True(s.UI.CreatureDisplay.activeSelf);
            // Instantiated holds just the shown creature's neuron objects, then its muscle
            // objects, so the objects of the creature shown before were destroyed.
            Assert.Equal(shown.NeuronObjects.Concat(shown.MuscleObjects), UnityEngine.Object.Instantiated);
            Assert.Equal(shown.Muscles.Count, shown.MuscleObjects.Count);
            // The camera's x is the creature's centre divided by 4, to four decimal places.
            Assert.Equal(centre / 4, s.Controller.Cam.transform.position.x, 4);
            for (int frame = 0; frame < 2; frame++)
            {
                // The copy steps before the comparison because the click's own frame has already
                // moved the shown creature once, and each "1" moves it once more.
                expected.UpdateCreature();
                Assert.Equal(expected.Neurons.Select(n => At(n.position)), shown.NeuronObjects.Select(o => At(o.transform.position)));
                s.Input("1");
            }
        }

        // Evolving again hides the display and destroys every shown object.
        s.Input("OneGeneration");
        Assert.False(s.UI.CreatureDisplay.activeSelf);
        Assert.Empty(UnityEngine.Object.Instantiated);
    }

    [Fact]
    public void TheProgramReadsTypedLinesUntilQuitGame()
    {
        // The 4 reaches the program as its data size.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " 4");
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        using Process program = Process.Start(start);
        // Update names no button, so it gets the message; QuitGame ends the process with exit code
        // 0 before the last OneGeneration is read, so no second generation shows.
        program.StandardInput.Write("Update\nOneGeneration\n10\nQuitGame\nOneGeneration\n");
        // Closing input lets ReadLine return null if the run goes on.
        program.StandardInput.Close();
        string output = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        Assert.Equal(0, program.ExitCode);
        // A message prints just before the screen, whose first lines are the warning and
        // generation texts.
        Assert.Contains("No button calls 'Update'" + Environment.NewLine + "No Evolving Happening" + Environment.NewLine + "On generation 0 out of 0", output);
        Assert.Contains("On generation 1 out of 1", output);
        Assert.DoesNotContain("out of 2", output);
    }
}
