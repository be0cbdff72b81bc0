// The start: does the host's part. Registers the build scenes, loads scene 0, then runs the
// commands read from standard input until its end or Application.Quit.
using UnityEngine;
using UnityEngine.SceneManagement;

bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene(0);
string line;
while (!quit && (line = System.Console.ReadLine()) != null) Commands.Run(line);
