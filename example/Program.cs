// Plays the engine's part for the game's first scene, "init": it creates the scene's objects,
// runs frames, delivers the ready message that the scene wires to the loader, and prints each
// scene the game loads.
using System;
using Common;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

var frames = 0;
SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name + " (after " + frames + " frames)");

SceneManager.LoadScene("init");
new GameObject("GameLoader").AddComponent<GameLoader>();
new GameObject("Navigation").AddComponent<Navigation>();
var loader = new GameObject("Loader").AddComponent<WaitForMe>();

Host.RunFrames(1);
frames++;
loader.Ready();
Host.RunFrames(1);
frames++;

Console.WriteLine("Frames run: " + frames);
return Host.Exceptions.Count == 0 ? 0 : 1;
