/*
 * Receives GAMEROOM messages from NetMsgCenter and discards them, since OnReceive has an empty
 * body.
 */
using UnityEngine;


public class GameRoomHandler : BaseHandler
{
    public override void OnReceive(int subcode, object value)
    {
       
    }
}
