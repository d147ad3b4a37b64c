/*
 * Sends a gamer-tag change to the server through NameValidatorRPC and turns the server's reply
 * into a success flag plus error text. The owner must call Update each frame to pump the request.
 * A new ValidateUsername call replaces any request still in progress.
 */
using UnityEngine;
using System.Collections;

public class NameValidator
{
    public NameValidatorRPC mNameChecker;

    public void ValidateUsername(string Name, NameValidatorRPC.RpcResponseCallback callback)
    {
        mNameChecker = new NameValidatorRPC(Name, "gamerTag", callback);
        mNameChecker.Init();
    }

    public void Update()
    {
        if (mNameChecker != null)
        {
            mNameChecker.Update();
        }
    }

    /// <summary>
    /// An empty reply means the server was not reached. A "content" entry carries the server's
    /// rejection text. Anything else counts as accepted.
    /// </summary>
    public static bool GetRPCUsernameResponse(Hashtable content, out string error)
    {
        if (content.Count == 0)
        {
            error = "Could not contact the server!";
            return false;
        }
        else if (content.ContainsKey("content"))
        {
            error = (string)content["content"];
            
            return false;
        }
        else
        {
            error = null;
            return true;
        }
    }
}
