/*
 * Decodes action 1204's reply of three strings and an int and passes them straight to
 * SceneManagerFun.JieshouPM instead of storing them.
 */
using UnityEngine;
using EvlaVia;

public class Action1204 : GameAction
{
    ActionResult actionResult;
    SceneManagerFun SMF;

    public Action1204() : base(Actions.Action1204) 
    {
        // Needs an object named SceneManagerFun in the scene when the action is created, the same
        // lookup Action1202 uses.
        SMF = GameObject.Find("SceneManagerFun").GetComponent<SceneManagerFun>();
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {        
    }

    protected override void DecodePackage(NetReader reader)
    {
        string RenName = reader.readString();
        string ZjName = reader.readString();
        string MessageS = reader.readString();
        int WinUserId = reader.getInt();

        SMF.JieshouPM(RenName, ZjName, MessageS, WinUserId);


    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
