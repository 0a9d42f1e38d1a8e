// The start: builds the level and runs the engine stand-in's player loop in real time, 50 frames
// a second. Each line read sets the keys and buttons held from the next frame on, one line a
// frame; the labels are printed each time they change.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
bool inputEnded = false;
new Thread(() => {
	string line;
	while ((line = Console.ReadLine()) != null) {
		lines.Enqueue(line);
	}
	inputEnded = true;
}) { IsBackground = true }.Start();

Level.Open();
string shown = null;
while (!Engine.quit && !(inputEnded && lines.IsEmpty && Level.current.ended)) {
	Engine.Step();
	if (Level.current.Labels() != shown) {
		Console.WriteLine(shown = Level.current.Labels());
	}
	if (lines.TryDequeue(out string keys)) {
		Input.held = keys.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToHashSet();
	}
	Thread.Sleep((int)(Engine.frameTime * 1000f));
}
