// The start: builds the scene, runs its frames paced to real time, and reads one tap, call or
// wait from each line of standard input, printing each text set on screen and each log line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var scene = Scene.build(Console.WriteLine);
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();
        scene.start();
        var clock = Stopwatch.StartNew();
        double due = 0;
        while (!EngineLoop.quitRequested)
        {
            if (lines.TryTake(out var line)) { scene.exec(line); continue; }
            if (lines.IsCompleted) break;
            EngineLoop.runFrame();
            due += EngineLoop.frameTime;
            var ahead = due - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }
}
