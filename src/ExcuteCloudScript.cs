/*
 * Wraps one PlayFab Cloud Script call: the constructor stores a function name and string
 * parameters, and Send runs that function on the live revision, passes the result to the caller
 * and logs any error.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;


public class ExcuteCloudScript
{
    string functionName;
    Dictionary<string, string> param;

    public ExcuteCloudScript(string functionName, Dictionary<string, string> param)
    {
        this.functionName = functionName;
        this.param = param;
    }

    public void Send(Action<ExecuteCloudScriptResult> result)
    {
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest()
        {
            FunctionName = functionName,
            FunctionParameter = param,
            GeneratePlayStreamEvent = true,
            RevisionSelection = CloudScriptRevisionOption.Live
        }, result, OnError);
    }
    void OnError(PlayFabError err)
    {
        UnityEngine.Debug.Log(err);
    }
}
