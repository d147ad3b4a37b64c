using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends every registered function once for each multi-parameter value.
/// </summary>
public class RpcBatchFuncCaller : RpcCaller {
	
	// each entry is another func and a Dictionary that holds all of the key,value pairs
	private Dictionary<string, Dictionary<string,string> > mFuncArgs;
	
	// each entry is string (the key) wich will be the multi paramater name
	// and an array list with multi values
	private Dictionary<string, ArrayList > mMultiParam;

	public RpcBatchFuncCaller() {
		mFuncArgs = new Dictionary<string, Dictionary<string,string> >();
		mMultiParam = new Dictionary<string, ArrayList>();
		mContent = new Hashtable();
	}
	
	public override void SetFunction(string functor)
	{
		// Setting the same function name twice throws here.
		mFuncArgs.Add(functor, new Dictionary<string,string>() );
	}
	
	public void AddParameter(string functor, string Key, string Value) {
		
		if(mFuncArgs.ContainsKey(functor))
		{
			mFuncArgs[functor].Add(Key, Value);
		}
	}
	
	public void AddMultiParameter(string Key, string Value)
	{
		if(mMultiParam.ContainsKey(Key))
		{
			mMultiParam[Key].Add(Value);
		}
		else
		{
			ArrayList vals = new ArrayList();
			vals.Add(Value);
			
			mMultiParam.Add(Key,vals);
		}
	}
	
	protected override string CreateJsonPayload()
	{
		ArrayList funcArray = new ArrayList();
		
		// Functions f and g with id values a and b give f(id=a), g(id=a), f(id=b), g(id=b). With
		// no multi parameters, the payload is an empty array.
		foreach(KeyValuePair<string, ArrayList> kv in mMultiParam)
		{
			for(int i = 0; i < kv.Value.Count; ++i)
			{
				string value = Convert.ToString(kv.Value[i]);
				foreach(KeyValuePair<string, Dictionary<string,string> > funcPair in mFuncArgs )
				{
					Hashtable call = new Hashtable();
					
					call["func"] = funcPair.Key;
					
					//replace the value of the key with the multi val
					funcPair.Value[kv.Key] = value;
					
					call["args"] = new Hashtable( funcPair.Value );

					funcArray.Add(call);
				}
			}
		}
		
		return MiniJSON.JsonEncode(funcArray);
	}
}
