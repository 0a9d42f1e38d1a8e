/*
 * Quits the application when Escape is pressed.
 */
using UnityEngine;

public class EscapeToQuit : MonoBehaviour {
    void Start() {

    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
