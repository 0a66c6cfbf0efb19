/*
 * Drives a Task that wraps a counting coroutine through pause, resume, stop and natural
 * completion. steps is static and is therefore reset before use. Finished reports true for a
 * manual Stop and false when the coroutine runs out.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class TaskTests
{
    static int steps;

    static IEnumerator Count(int n)
    {
        for (int i = 0; i < n; i++) { steps++; yield return null; }
    }

    [Fact]
    public void TaskRunsPausesResumesAndReportsHowItFinished()
    {
        World.Start("none");
        steps = 0;
        bool? manual = null;
        var task = new Task(Count(100));
        task.Finished += m => manual = m;
        World.RunUntil(() => steps >= 3);
        task.Pause();
        int paused = steps;
        // Ten loop steps with a condition that never holds show that a paused task does not
        // advance.
        World.RunUntil(() => false, 10);
        Assert.Equal(paused, steps);
        Assert.True(task.Paused);
        task.Unpause();
        World.RunUntil(() => steps > paused + 2);
        task.Stop();
        World.RunUntil(() => manual != null, 5);
        Assert.True(manual);
        Assert.False(task.Running);

        manual = null;
        var done = new Task(Count(2));
        done.Finished += m => manual = m;
        // Count(2) ends on its own within the limit, so Finished reports false.
        Assert.True(World.RunUntil(() => manual != null, 10));
        Assert.False(manual);
    }
}
