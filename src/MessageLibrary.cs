using UnityEngine;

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

public class Message {
    public string listenerType;
    public string methodName;

    /// <summary>
    /// Sends as soon as it is built, so subclasses must set their fields before calling this.
    /// </summary>
    public void register(string type) {
        listenerType = type;
        // Drops the first 7 characters of the type name, which for these classes is "Message":
        // MessageAddCoins becomes "_AddCoins".
        methodName = "_" + GetType().ToString().Substring(7);

        if (MessageController.instance != null) {
            MessageController.instance.Send(this);
        }
    }
}

public class Messages {
}

// MSG ADD COINS
public class MessageAddCoins : Message {
    /// <summary>
    /// Defaults the amount on the ground to 0.
    /// </summary>
    public MessageAddCoins(float iTotalAmount) : this(iTotalAmount, 0) {
    }

    public MessageAddCoins(float iTotalAmount, float iAmountOnGround) {
        this.TotalAmount = iTotalAmount;
        this.AmountOnGround = iAmountOnGround;

        register("MSG_ADD_COIN");
    }

    public float TotalAmount { get; private set; }

    public float AmountOnGround { get; private set; }
}

public class MessageLoadMap : Message {
    public MessageLoadMap(GameObject iSender) {
        this.sender = iSender;

        register("MSG_LOAD_MAP");
    }

    public GameObject sender { get; private set; }
}

public class MessageUpdateActiveCamera : Message {
    public MessageUpdateActiveCamera(ActiveCamera iActiveCamera) {
        this.activeCamera = iActiveCamera;

        register("MSG_UPDATE_ACTIVE_CAMERA");
    }

    public ActiveCamera activeCamera { get; private set; }
}
