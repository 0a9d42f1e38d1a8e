/*
 * Invokes the assigned UnityEvent on every frame in which the named input button goes down.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonEvent : MonoBehaviour
{
    public string buttonName;
    public UnityEvent pressACtion;

    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (Input.GetButtonDown(buttonName))
        {
            pressACtion.Invoke();
        }
    }
}
