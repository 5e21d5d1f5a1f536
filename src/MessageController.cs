using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

/*
 * HOW TO USE
 * 
 * Create a class that inherits from the Message class and override with your own variables
 * Your custom class need to have a registered function that calls the "register(Message name)" function
 * Create XBEHAVE dictionary "CREATE MESSAGE"
 * Include the Messages.XBEHAVE in this behavior
 * Create a create Message condition in behavior that calls CREATE MESSAGE dictionary
 * Create group that will listen to that message 
 * Call a dictionary to return on done
 *      Reason: for some reason the dictionary is listening to it's own incoming message and creates infinite loop
 *      The suggested dictionary to use is "Wait for sequence of events"
 * 
 */

[AddComponentMenu("Library/Messenger")]
public class MessageController : MonoBehaviour {
    public static MessageController instance;
    private Hashtable listeners = new Hashtable();

    /// <summary>
    /// The first instance is kept; later copies destroy their own objects.
    /// </summary>
    void Awake() {
        if (instance == null) {
            // If this messenger is the first, that means its the one we want to have in memory
            instance = this;
        }
        else {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this); // A non-static function needs to be attached to a gameobject to be DontDestroyOnLoad
    }

    // We use reflection to get a messages method names
    // message list need to register a listener to listen in order to call methods
    // can only listen 1 gameObject to 1 message
    public void Listen(string listenerType, GameObject go) {
        if (listeners[listenerType] == null) {
            listeners[listenerType] = new ArrayList();
        }

        ArrayList list = (ArrayList) listeners[listenerType];
        if (!list.Contains(go)) {
            list.Add(go);
        }
    }

    // We use reflection to get the messages method names
    // gameObject needs to register a listener to get the messages
    public void Listen(string listenerType, Component component) {
        Listen(listenerType, component.gameObject);
    }

    // A gameObject this when reset in inspector. This creates an error as it stops listening to something it never listened. 
    // So this function doesn't have to ignore it
    public void StopListen(string listenerType, GameObject go) {
        ArrayList list = (ArrayList) listeners[listenerType];
        if (list != null) {
            list.Remove(go);
        }
    }

    /// <summary>
    /// Calls a method named after the message on every listener; listeners without it are skipped.
    /// </summary>
    public void Send(Message msg) {
        ArrayList list = (ArrayList) listeners[msg.listenerType];
        if (list != null) {
            for (int i = 0; i < list.Count; i++) {
                GameObject go = (GameObject) list[i];
                // A destroyed object compares equal to null; removing it and stepping i back keeps
                // the next entry from being skipped.
                if (go != null) {

                    go.SendMessage(msg.methodName, msg, SendMessageOptions.DontRequireReceiver);
                }
                else { // object was destroyed, but not removed from our list. Get rid of the old reference.
                    list.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
